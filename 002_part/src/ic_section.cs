/*
 * Interprets a data item's command script. section() expands the $$, $- and $+ counter
 * placeholders and records every TAG: position. It then reads commands written NAME{opt1}{opt2}...
 * and dispatches them through switches grouped by option count, reading a further option only when
 * no earlier group matched. Within a group ended by ';', a success skips the remaining commands
 * and a soft failure passes control to the next one. Options are held in opt1_s...opt6_s, and
 * edit_s with edit and edit_c lets edit_word walk the first option. set_name points w_data_o at an
 * item before w_data_set stores into it, and split_data prepares the PROGRAM lists that program()
 * turns into SQL.
 */
using System;

public class ic_section
{
  /// <summary>
  /// These are the four states held by w_if_nest in section(). IF leaves IF_TRUE or IF_FALSE, and
  /// the next command header turns that into IF_RUN or IF_SKIP. IF_SKIP lasts until a ';' resets it
  /// to IF_RUN. Example: in "IF{..}A{..}B{..};" a false condition skips both A and B. A true
  /// condition runs A, and B then runs only when A fails softly.
  /// </summary>
  private const int IF_TRUE = -1;//condition true: the following section is executed
  private const int IF_RUN = 0;//sections are executed
  private const int IF_SKIP = 1;//sections are skipped until ';'
  private const int IF_FALSE = 2;//condition false: the following section is skipped
  public ic_z z;//control class (library)
  /// <summary>
  /// This is the item the next w_data_set writes to. set_name or the _DATA branch of SET must point
  /// it at the right item first, because every store goes to whatever it currently holds.
  /// </summary>
  private ic_data w_data_o;//SET{...}'s data {@type1,@type2,@length0,@length1,@length2}
  /// <summary>
  /// This kind comes back from set_name with the item: "WORK", "KEEP", "COMMON", "SW", or the kind
  /// reported by find_name. w_data_set uses it to decide whether to redisplay the item, save
  /// data_save_s, or persist keep storage.
  /// </summary>
  private string w_kind_s;//SET{...}'s data definition name
  /// <summary>
  /// set_name sets this to true whenever _COUNTER is resolved. At L_NEXT section() sees it, reads
  /// the counter back from common_a[0], re-expands the script and clears the flag again.
  /// </summary>
  private bool sw_counter_b = true;//sw for '_COUNTER'
  /// <summary>
  /// This value is placed into the $$, $- and $+ placeholders, and section() starts it at 1 on
  /// every run.
  /// </summary>
  private int counter = 1;//'_COUNTER's counter
  /// <summary>
  /// These are the digit counts of counter, counter-1 and counter+1 after the latest expansion. A
  /// change in any of them means the expanded script changed length before the read position.
  /// Example: counter 9 to 10 makes "$$" grow from one digit to two.
  /// </summary>
  private int counter_len_0 = 1;//digits of "$$"
  private int counter_len_m = 1;//digits of "$-"
  private int counter_len_p = 1;//digits of "$+"
  /// <summary>
  /// These hold the counts from the expansion before, so section() can compare old and new lengths
  /// while it moves z.prog.
  /// </summary>
  private int counter_len_old_0 = 1;//stock before
  private int counter_len_old_m = 1;//stock before
  private int counter_len_old_p = 1;//stock before
  /// <summary>
  /// SET treats these names as system settings rather than data items. A bare name found here skips
  /// set_name and is handled by the switches on w_left_s. A listed name with no case there ends in
  /// "PROGRAM MISS".
  /// </summary>
  private readonly string[] reserv_sx =//_system's define name
  {
    "_JOB_PERMISSION",
    "_SQL_PERMISSION",
    "_WMI",
    "_CLICK",
    "_CODE",
    "_CODE39",
    "_DATE",
    "_DIGIT11",
    "_EDIT",
    "_DATETIME",
    "_EDIT_ERROR",
    "_ENVIRONMENT",
    "_SPACE",
    "_ESC",
    "_RETURN_SQL",
    "_JAN",
    "_NEXT",
    "_REAL_TEST",
    "_TRACE",
    "_JOB",
    "_HEAD",
    "_TITLE",
    "_PASSWORD",
    "_SQL_LIMIT",
    "_PAGE_SW",
    "_LOGIN_PASSWORD",
    "_LOGIN_ID",
    "_UPPER",
    "_LOWER",
    "_X",
    "_SET",
    "_DATA",
    "_TRIM"
  };
  /// <summary>
  /// SET accepts these setup settings only while program_c is 'F'. For any other job kind the
  /// assignment goes to L_SET_NG.
  /// </summary>
  private readonly string[] reserv2_sx =//_Setup's define data
  {
    "_SETUP",
    "_DB_SOFT",
    "_INSTANCE",
    "_SYSTEM",
    "_SYSTEM_NAME",
    "_PASSWORD_LINK",
    "_PASSWORD_REAL",
    "_PASSWORD_TEST",
    "_PASSWORD64_CHECK",
    "_REGISTRY",
    "_REGISTRY_WRITE",
    "_LANG_SYSTEM",
    "_PERSON"
  };
  /// <summary>
  /// WRITE1_OPEN and WRITE2_OPEN refuse file names containing these characters while program_c is
  /// 'T', so such jobs can only give a plain file name.
  /// </summary>
  private readonly char[] file_cx = //special charactor
  {
      ':','/','\\'
  };
  /// <summary>
  /// These hold the edited option texts of the current command, filled in order by prog_edit1 and
  /// prog_edit2. A higher option is only read when no earlier option group matched the command, so
  /// these fields can still hold values from an earlier command. program() and replace() read them
  /// directly.
  /// </summary>
  private string opt1_s = "";//opt's string
  private string opt2_s = "";//opt's string
  private string opt3_s = "";//opt's string
  private string opt4_s = "";//opt's string
  private string opt5_s = "";//opt's string
  private string opt6_s = "";//opt's string
  /// <summary>
  /// edit_s is the edited text of the option parsed last, and edit is the cursor into it.
  /// prog_edit1 and prog_edit2 reset edit to 0, so a command that walks its first option with
  /// edit_word must be handled before a second option is read. This is why SQL_SET points edit_s
  /// back at opt1_s.
  /// </summary>
  private string edit_s;//section string
  private int edit;//instance number after '='
  /// <summary>
  /// These are the column names and parallel SQL values for PROGRAM. split_data fills key_sx with
  /// key_a and data_sx with data_a, so entry i of a value list belongs to name i, and sql_insert,
  /// sql_data and program() rely on that pairing. A single empty string stands for "no names".
  /// </summary>
  private string[] key_sx = { "" };//program()
  private string[] data_sx = { "" };//program()
  private System.Collections.ArrayList key_a = new System.Collections.ArrayList();//program()
  private System.Collections.ArrayList data_a = new System.Collections.ArrayList();//program()
  /// <summary>
  /// These flags come from the letters E, P and N after PROGRAM's operation digit. The PROGRAM case
  /// clears and sets them before calling program().
  /// </summary>
  private bool sw_e_program_b = false;//program()
  private bool sw_p_program_b = false;//program()
  private bool sw_n_program_b = false;//program()
  private bool sw_data_b = false;//program()
  /// <summary>
  /// This is the start of the current command in z.prog_s. L_ERROR_NAME uses it to put the failing
  /// command and the rest of the script into err3_s.
  /// </summary>
  private int prog_cmd = 0;//stock program's z.prog before
  /// <summary>
  /// This is the delimiter that ended the last edit_word. Callers branch on it: ',' means another
  /// item follows and '}' means the option is finished.
  /// </summary>
  private char edit_c;//section's leftcode
  /// <summary>
  /// cmd_s is the command name in upper case as written, used in messages and in menu_check. cmd2_s
  /// is the same name without a DBO_, LOGIN_ or OUT_ prefix, and it is what the switches test.
  /// </summary>
  private string cmd_s;//Menu's section name
  private string cmd2_s;//Menu's section name
  /// <summary>
  /// This user is passed with every SQL call of the current command. It is set to "DBO", "LOGIN" or
  /// "OUT" by the command prefix, and otherwise to z.inp_out_s.
  /// </summary>
  private string usr_s;//
  /// <summary>
  /// IF_FILE and INSERT_FILE use this reader, which is kept apart from program_o.read1_o and
  /// read2_o that scripts open themselves.
  /// </summary>
  private ic_read read_o;//
  //
  public ic_section(ic_z i_z)//constructor
  {
    z = i_z;
    read_o = new ic_read(z);
  }
  //
  //INSERT section create
  public string sql_insert()
  {
    // Builds the column list and the VALUES part of PROGRAM's INSERT. The prefix from
    // z_insert_name and z_insert_value comes first, then the key columns, then the data columns
    // when sw_data_b is set, in the same order in both halves. Example: key_sx {A,B} without data
    // gives "(prefix,A,B)VALUES(prefix values,key_a[0],key_a[1])", with each name passed through
    // dot_string.
    int i;
    string sql_s = "(" + z.z_insert_name();
    for (i = 0; i < key_sx.Length; i++)
    {
      sql_s += "," + z.dot_string(key_sx[i]);
    }
    if (sw_data_b)
    {
      for (i = 0; i < data_sx.Length; i++)
      {
        sql_s += "," + z.dot_string(data_sx[i]);
      }
    }
    sql_s += ")VALUES(" + z.z_insert_value();
    for (i = 0; i < key_a.Count; i++)
    {
      sql_s += "," + (string)key_a[i];
    }
    if (sw_data_b)
    {
      for (i = 0; i < data_a.Count; i++)
      {
        sql_s += "," + (string)data_a[i];
      }
    }
    return sql_s + ")";
  }
  //
  //program execute
  public int program()
  {
    // Runs PROGRAM{table}{keys}{data}{operation}. Operation 0 copies the first matching row's data
    // columns into the data names, 1 cancels matching rows, 2 adds a row and 3 changes one. The
    // letters E, P and N change what a missing, cancelled or plural match means. The method first
    // SELECTs by the keys, then either returns or issues one UPDATE or INSERT, and returns that
    // statement's sql_usr result, 1 on a count error, or z.NORMAL.
    const int PROG = 3;
    string sql_s; 
    // Slot 3 of the row cursors is also the slot SQL_SET uses, so a PROGRAM run rewinds it.
    z.program_o.sql_cnt_ix[PROG] = 0;
    // Only Z_CANCEL is selected unless the operation is 0 and data names were given. Because &&
    // binds tighter than ||, the test reads "digit is not 0, or data_sx is just the empty
    // placeholder".
    if (opt4_s[0] != '0' || System.String.Empty == data_sx[0] && data_sx.Length == 1)//other than ZZZZ0123
    {
      // The Z_CANCEL IS NULL filter is left out only for operations 1 to 3 without P. In that case
      // a cancelled row is still found, and its Z_CANCEL value, read later from sql_a[0], tells it
      // apart from an active row.
      sql_s = "SELECT Z_CANCEL FROM " + opt1_s + z.db_o.lock1_s + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + (opt4_s[0] != '0' && !sw_p_program_b ? "" : " AND Z_CANCEL IS NULL") + z.db_o.lock2_s;
    }
    else
    {
      sql_s = "SELECT " + sql_data("", ",", data_sx) + " FROM " + opt1_s + z.db_o.lock1_s + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + (opt4_s[0] != '0' && !sw_p_program_b ? "" : " AND Z_CANCEL IS NULL") + z.db_o.lock2_s;
    }
    // A failed SELECT ends PROGRAM with 1 before any change is made.
    if (z.sql_o.sql_usr(sql_s, usr_s) != 0)
    {//SQL ERROR
      return(1);
    }
    z.program_o.sql_record_cnt_ix[PROG] = z.db_record_cnt;
    // Operation 0 writes nothing to the table. Each data name is looked up again with set_name and
    // receives column i of the result, or an empty string when no row matched. Example: data "A,B"
    // with one matching row stores sql_a[0] in A and sql_a[1] in B.
    if (opt4_s[0] == '0')
    {//Number recording and END(ZZZZ0122)
      if (System.String.Empty == data_sx[0] && data_sx.Length == 1)
      {//Only ZZZZ0122
        return(z.NORMAL);
      }
      for (int i = 0; i < data_sx.Length; i++)
      {
        if (!set_name(ref w_data_o, ref w_kind_s, data_sx[i].Trim())){
          return z.ERROR;
        }
        if (w_data_set(z.db_record_cnt != 0 ? (string)z.sql_o.sql_a[i] : "") != z.NORMAL)
        {//DATA SET ERROR 
          return(z.ERROR);
        }
      }
      return(z.NORMAL);
    }
    //
    if (sw_n_program_b)
    {//Execute when unsuccessful
      // With N, finding nothing to do counts as success. A missing or cancelled row ends
      // operations 1 and 3, and an active row ends operation 2. The record count is tested first
      // so that sql_a[0] is only read when a row exists.
      if (z.db_record_cnt == 0 || "" != (string)z.sql_o.sql_a[0])
      {
        if (z.equal(opt4_s[0], '1', '3'))
        {//	CANCEL=ON 1
          return(z.NORMAL);
        }
      }
      else
      {
        if (opt4_s[0] == '2')
        {//	ALL
          return(z.NORMAL);
        }
      }
    }
    // Without P, more than one matching row is an error. For operation 2, an active existing row
    // is also an error unless E is given. err_s reports the count, e.g. "DATA COUNT[2]".
    if (!sw_p_program_b)
    {//Plural(missing at ZZZZ0120)
      if (1 < z.db_record_cnt || 0 < z.db_record_cnt && opt4_s[0] == '2' && !sw_e_program_b && "" == (string)z.sql_o.sql_a[0])
      {
        z.err_s = "DATA COUNT[" + z.db_record_cnt + "]";
        return(1);
      }
    }
    // A missing or cancelled row is an error for operations 1 and 3 unless E is given. With E,
    // operation 1, and operation 3 with P, return success without writing. Operation 3 with E
    // alone goes on to write the row.
    if (z.db_record_cnt == 0 || "" != (string)z.sql_o.sql_a[0])
    {
      if (z.equal(opt4_s[0], '1', '3'))
      {//	CANCEL=ON 3
        if (!sw_e_program_b)
        {
          z.err_s = "DATA COUNT[0]";
          return(1);
        }
        else
        {//CANCEL=ON(not kind) do not upgrade
          if (opt4_s[0] == '1' || opt4_s[0] == '3' && sw_p_program_b && sw_e_program_b)
          {//Plural(ZZZZ0128/0129) do not upgrade
            return(z.NORMAL);
          }
        }
      }
    }
    //
    if (opt4_s[0] == '1')
    {//CANCEL=ON 4
      sql_s = "UPDATE " + opt1_s + " SET " + z.z_update("CANCEL", "") + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + " AND Z_CANCEL IS NULL";
    }
    else
    {
      // When no row matched, operation 2 and operation 3 with E insert the keys and data as a new
      // row.
      if (z.db_record_cnt == 0)
      {
        if ((opt4_s[0] == '2' || opt4_s[0] == '3' && sw_e_program_b))
        {
          sql_s = "INSERT INTO " + opt1_s + sql_insert();
        }
        else
        {
          sql_s = "UPDATE " + opt1_s + " SET " + z.z_update("ADD_CHANGE_PROGRAM", "") + (!sw_data_b ? "" : sql_data(",", ",", data_sx, "=", data_a))
              + sql_data(" WHERE ", " AND ", key_sx, "=", key_a)
              + (opt4_s[0] != '3' || !sw_p_program_b ? "" : " AND Z_CANCEL IS NULL")
              + (!sw_data_b ? "" : sql_data(" AND(", " OR ", data_sx, "<>", data_a) + " OR Z_CANCEL IS NOT NULL)");
        }
      }
      else
      {
        // An existing row gets the data values and the z_update change columns. When data names
        // were given, only a row where some data column differs or the row is cancelled qualifies,
        // so an unchanged active row is not rewritten. With operation 3 and P, only active rows
        // qualify. Operation 2 reaches this UPDATE for a cancelled row.
        sql_s = "UPDATE " + opt1_s + " SET " + z.z_update("ADD_CHANGE_PROGRAM", "") + (!sw_data_b ? "" : sql_data(",", ",", data_sx, "=", data_a))
            + sql_data(" WHERE ", " AND ", key_sx, "=", key_a)
            + (opt4_s[0] != '3' || !sw_p_program_b ? "" : " AND Z_CANCEL IS NULL")
            + (!sw_data_b ? "" : sql_data(" AND(", " OR ", data_sx, "<>", data_a) + " OR Z_CANCEL IS NOT NULL)");
      }
    }
    //
    return z.sql_o.sql_usr(sql_s, usr_s);
  }
  
  //
  //{..}:section command editing
  private bool prog_edit1(ref string o_s, ref string o_org_s, bool i_b)
  { 
    // Reads the first option up to '}' into o_org_s, the raw text kept in opt_org_sx[1]. z.edit
    // turns it into o_s, and for HEAD and BODY (i_b) z.edit receives a lower-cased copy. Setting
    // edit_s and resetting the cursor makes this option the one edit_word walks next. o_s is
    // emptied first, so a failed read leaves an empty option.
    bool b = true;
    //
    edit = 0;
    o_s = "";
    if (b = z.prog_word(ref o_org_s, "}"))
    {
      b = z.edit(ref o_s, !i_b ? o_org_s : o_org_s.ToLower());
    } 
    edit_s = o_s;
    //
    return b;
  }
  //
  //{..}:section command editing two
  private bool prog_edit2(ref string o_s, ref string o_org_s){
    // Reads one further option, which must start right at '{'. If reading fails and cmd2_s is not
    // listed in z.command_sx, the message becomes "COMMAND[..] NOT FOUND". An unknown command
    // falls through every earlier switch and is only reported here, once its next option cannot be
    // read.
    bool b = true;
    //
    edit = 0;
    o_s = "";
    //
    if (!(b = z.prog_left("{")))
    {
      z.err_s = "'{' NOT FOUND[" + cmd_s + "]";
    }
    else if (b = z.prog_word(ref o_org_s, "}"))
    {
         b = z.edit(ref o_s, o_org_s);
    }
    //
    edit_s = o_s;
    //
    if (!b && System.Array.IndexOf(z.command_sx, cmd2_s) == -1)
    {
      z.err_s = "COMMAND[" + cmd_s + "] NOT FOUND";
    }
    //
    return b;
  }
  //
  //program{} separate to name and data 
  private bool split_data(ref string[] o_name_sx, System.Collections.ArrayList o_data_a, string i_s){
    // Splits a comma list of names, with line breaks removed. For each name it stores the SQL
    // value z.sql_data gives for the item that find_name returns. Names are trimmed only for the
    // lookup. o_data_a is cleared first so a second PROGRAM does not append to the first one's
    // values. The first unknown name stops with an error.
    ic_data data_o = new ic_data();
    string o_body_s = "";
    //
    //
    o_name_sx = i_s.Replace(System.Environment.NewLine, "").Split(',');
    //
    o_data_a.Clear();
    //
    for (int i = 0; i < o_name_sx.Length; i++)
    {
      if (!z.program_o.find_name(ref data_o, ref o_body_s, o_name_sx[i].Trim()))
      {
        z.err_s = "NAME [" + o_name_sx[i].Trim() + "] NOT FOUND";
        return false;
      }
      o_data_a.Add(z.sql_data(data_o, ""));
    }
    //
    return true;
  }
  //
  //make SQL sentense
  private string sql_data(string i_sep1_s, string i_sep2_s, string[] i_name_sx, string i_pat_s, System.Collections.ArrayList i_data_a)
  {
    // Joins name/value pairs, putting i_sep1_s before the first pair, i_sep2_s before the others,
    // and i_pat_s between each name and value. Example: (" WHERE ", " AND ", {A,B}, "=", {x,y})
    // gives " WHERE A=x AND B=y", with the names passed through dot_string. i_data_a needs at
    // least as many entries as there are names; no names gives "".
    int i;
    string sql_s = "";
    //
    for (i = 0; i < i_name_sx.Length; i++)
    {
      sql_s += (i != 0 ? i_sep2_s : i_sep1_s) + z.dot_string(i_name_sx[i]) + i_pat_s + i_data_a[i];
    }
    return sql_s;

  }
  //
  //make SQL sentense
  private string sql_data(string i_sep1_s, string i_sep2_s, string[] i_name_sx)
  {
    // Does the same join without values. Example: ("", ",", {A,B}) yields the column list "A,B"
    // for a SELECT.
    int i;
    string sql_s = "";
    //
    for (i = 0; i < i_name_sx.Length; i++)
    {
      sql_s += (i != 0 ? i_sep2_s : i_sep1_s) + z.dot_string(i_name_sx[i]);
    }
    return sql_s;

  }
  //
  //Divide edit_s into =
  public bool edit_left(string i_s){
    // Matches i_s at the cursor in edit_s through z.equal_left. It is used for the second
    // character of operators such as "+=", "<=" or "!=".
    return z.equal_left(ref edit, i_s, edit_s);
  }
  //
  //Dividing edit_s into , }
  private bool edit_word(ref string o_s, string i_s){
    // Reads the next word of edit_s up to any character of i_s and puts the delimiter found into
    // edit_c. The appended "}" gives the last word a terminator.
    return z.word(ref o_s, ref edit, ref edit_c, edit_s + "}", i_s, 1);
  }
  //
  //{..}->{.}
  private bool set_data(ref string o_s, ref char o_c, string i_s)
  {
    // Resolves an option word into the value a command uses, with a character output that IF later
    // hands to z.compare.
    return z.program_o.set_data(ref o_s, ref o_c, i_s);
  }
  //
  private bool set_name(ref ic_data o_data_o, ref string o_kind_s, string i_s)
  {
    // Finds or creates the data item for a name, trying in order: _COUNTER, an existing name
    // through find_name, a new work item for names starting with W, then the prefixes '#'
    // (common), '%' (switch area) and '!' (keep storage). Names starting with '@', anything else,
    // and the empty string end in an error. Example: an undefined "W2" becomes a work item with
    // length2 2 and type1 "-".
    if (System.String.Empty == i_s){
    }
    else if ("_COUNTER" == i_s)
    {//= SET{_COUNTER3}
      // Marks the counter as touched, so section() re-expands the placeholders at its next L_NEXT.
      sw_counter_b = true;
      o_data_o = (ic_data)z.common_a[0];
      o_kind_s = "WORK";
      return true;
    }
    else if (z.program_o.find_name(ref o_data_o, ref o_kind_s, i_s))
    {
      return true;
    }
    else if (Char.ToUpper(i_s[0]) == 'W')
    {//working storage = new set work's storage name if top is 'W'
      // Every call appends a new work item, so the find_name test above must come first for an
      // existing W name to be reused.
      z.program_o.work_a.Add(new ic_data(i_s, z));
      o_data_o = (ic_data)z.program_o.work_a[z.program_o.work_a.Count - 1];
      if (i_s.Length > 1)
      {
        // The second character fixes the type. A digit becomes length2 with type1 "-", and 'E' or
        // 'F' becomes type1. A one-letter "W" keeps the defaults of ic_data.
        if ('0' <= i_s[1] && '9' >= i_s[1])
        {//Number
          o_data_o.length2 = Convert.ToInt32(i_s.Substring(1, 1));
          o_data_o.type1_s = "-";
        }
        else if (z.equal(i_s[1], 'E', 'F'))
        {//Number
          o_data_o.type1_s = System.String.Empty + i_s[1];
        }
      }
      o_kind_s = "WORK";
      return true;
    }
    else if (i_s.Length >= 2)
    {
      //
      if (i_s.StartsWith("#"))
      {//common storage
        // Common storage is refused in 'T' jobs unless sw_cgi is set. The name is passed on
        // without its '#'.
        if (z.program_c == 'T' && z.sw_cgi == 0)
        {
          z.err_s = "TIME JOB DATA NAME [" + i_s + "] NG";
          return false;
        }
        o_data_o = z.common_set(i_s.Substring(1),"");
        o_kind_s = "COMMON";
        return true;
      }
      else if (i_s.StartsWith("%"))
      {//SW Save area
        // The name without '%' is looked up in z.sw_a and added there when missing.
        z.get_name_add(ref o_data_o, z.sw_a, i_s.Substring(1));// generated if it doesn't exist 
        o_kind_s = "SW";
        return true;
      }
      else if (i_s.StartsWith("!"))
      {//keeped storage
        // Keep storage is refused in 'T' jobs and in STOP... kinds. Every keep name shares the
        // single object common_a[1], which is renamed here. Its value must therefore be stored,
        // with w_data_set calling set_keep, before the next keep name is resolved.
        if (z.program_c == 'T')
        {
          z.err_s = "TIME JOB DATA NAME [" + i_s + "] NG";
          return false;
        }
        if (z.program_o.now_kind_s.StartsWith("STOP"))
        {
          z.err_s = "STOP_... DATA NAME [" + i_s + "] NG";
          return false;
        }
        o_data_o = (ic_data)z.common_a[1];
        o_data_o.name_s = i_s;
        o_kind_s = "KEEP";
        return true;
      }
      else if (i_s.StartsWith("@"))
      {//reserved
        z.err_s = "DATA NAME SET [" + i_s + "] NG";
        return false;
      }
    }
    z.err_s = "DATA NAME [" + i_s + "] NOT FOUND";
    return false;
  }
  //--------------------
  //{..}: section execution
  public int section()
  {
    // Runs the script of the current item now_a[now_cnt] with kind "?", the kind for which L_END
    // also clears receive_sw_s.
    return (section("?",(ic_data)z.program_o.now_a[z.program_o.now_cnt]));
  }
  //--------------------
  //{..}: section execution
  public int section(string i_kind_s, ic_data i_data_o)
  {
    //SQL result storage area
    System.Collections.ArrayList if_sql_a = new System.Collections.ArrayList();
    //INSERT_FILE: csv data
    System.Collections.ArrayList csv_a = new System.Collections.ArrayList();
    //INSERT_FILE: column types
    System.Collections.ArrayList type_a = new System.Collections.ArrayList();
    //JUMP:JUMP TAG storage area
    System.Collections.ArrayList jump_name_a = new System.Collections.ArrayList();
    //JUMP:Z.prog storage area
    System.Collections.ArrayList jump_prog_a = new System.Collections.ArrayList();
    //UPDATE: values
    System.Collections.ArrayList value_a;
    //
    char[] c_s = { ' ', ' ' };// 
    // section() runs the script of i_data_o. It returns z.NORMAL when the script ends normally and
    // 1 after an error or abort, with z.sw_err set. LINK_SET with an unknown name instead returns
    // z.ERROR without setting sw_err. c only receives set_data's character output in SPLIT_FORM.
    char c = ' ';
    //
    bool sw_edit_b = false;
    //
    bool sw_keyin_b = false;//_PASSWORD64_CHECK OK: key-in of _PASSWORD permitted
    //
    bool sw_then_not_b = false;
    //
    int i = 0;
    int j = 0;
    int k = 0;
    int l = 0;//SPLIT_FORM width
    int w = 0;//result
    int reserv = 0;//reserved name index
    int quote = 0;//SPLIT_CHAR: in quotes
    int sw_char = 0;//character found
    int sql_no = 0;//SQL1, SQL2, SQL_SET
    int column = 0;//column count
    int w_error = 0;//SET error
    // q selects which set_data character z.compare receives: 0 for the left operand's, 1 for the
    // right operand's.
    int q = 0;
    int m = 0;
    int port = 0;//SMTP port
    string w_org_s = "";
    string w_left_s = "";
    string w_data_s = "";
    string w_out_s = "";
    string w_right_s = "";
    string w_name_s = "";
    string w_server_s = "";
    string w_param_s = "";
    string w_error_s = "";
    string names_s = "";//INSERT_FILE column names
    string value_s = "";//INSERT_FILE fixed values
    string values_s = "";//INSERT_FILE values
    string sep_s = "";
    string s = "";
    string[] name_sx;
    string[] update_sx;
    System.Net.Mail.MailMessage mail_o;
    System.Net.Mail.SmtpClient smtp_o;
    // The state starts as IF_RUN so the first command runs.
    int w_if_nest = IF_RUN;
    //z.pog initialize
    for (i = 1; i < 7; i++)
    {
      // Slots 1 to 6 are cleared so display text from a previous run is not carried over, and
      // reading starts at the beginning of the script.
      z.program_o.text_sx[i] = System.String.Empty;
      z.program_o.opt_org_sx[i] = System.String.Empty;
    }
    z.prog = 0;
    prog_cmd = 0;
    //
    //get command row
    if ("CLICK" == i_kind_s)
    {
      // A CLICK run executes click_s; every other kind runs section1_s followed by section2_s.
      s = i_data_o.click_s;
    }
    else
    {
      s = i_data_o.section1_s + i_data_o.section2_s;
    }
    // An empty script skips the whole interpreter and ends through L_NORMAL.
    if (System.String.Empty == s)
    {
    }
    else
    {
      //
      counter = 1;
      // Each run starts with counter 1 and _COUNTER holding "1". The jump to L_COUNTER expands the
      // placeholders once without reading the counter back.
      sw_counter_b = true;
      ((ic_data)z.common_a[0]).data_s = "1";
      goto L_COUNTER;
    // A command finished normally, so the remaining commands up to ';' are skipped. In
    // "A{..}B{..};", B is an alternative that runs only when A fails softly.
    L_FOLLOWING:
      w_if_nest = IF_SKIP;//skip until ';'
    // Re-expansion is only needed after _COUNTER was resolved; otherwise reading continues at
    // L_TAG. The new counter is read from common_a[0], and a value z.to_int rejects restarts the
    // counter at 1.
    L_NEXT:
      if (!sw_counter_b)
      {
        goto L_TAG;
      }
      sw_counter_b = false;
      if (!z.to_int(ref counter, ((ic_data)z.common_a[0]).data_s, '+'))
      {
        counter = 1;
      }
    // Computes the digit counts of the three placeholder values for the current counter.
    L_COUNTER:
      counter_len_0 = (System.String.Empty + counter).Length;
      counter_len_m = (System.String.Empty + (counter - 1)).Length;
      counter_len_p = (System.String.Empty + (counter + 1)).Length;
      //
      if (z.prog != 0)
      {//at the second
        // z.prog points into the previous expansion, so it must move when a digit count changed. i
        // walks the unexpanded script, j the old expansion and k the new one. Each placeholder
        // before z.prog adds its old length to j and its new length to k. Example: counter 9 to 10
        // with one "$$" before z.prog moves z.prog one place to the right.
        if (counter_len_0 != counter_len_old_0 || counter_len_m != counter_len_old_m || counter_len_p != counter_len_old_p)
        {
          i = j = k =  0;
          //Correction because z.prog position changes due to digit increase
          while (j < z.prog)
          {
            // The i + 1 < s.Length test keeps a '$' at the very end from reading past the script.
            if (s[i] == '$' && i + 1 < s.Length)
            {//Includes at the end of S
              if (s[i + 1] == '$')
              {//$$
                i++;
                j += counter_len_old_0 - 1;
                k += counter_len_0 - 1;
              }
              else if (s[i + 1] == '-')
              {//$-
                i++;
                j += counter_len_old_m - 1;
                k += counter_len_m - 1;
              }
              else if (s[i + 1] == '+')
              {//$+
                i++;
                j += counter_len_old_p - 1;
                k += counter_len_p - 1;
              }
            }
            i++;//before z.prog
            j++;//after z.prog
            k++;//new z.prog
          }
          z.prog = k;//store moved z.prog
          // Tag positions shift as well, so clearing sw_edit_b forces L_TAG to scan them again.
          sw_edit_b = false;
        }
      }
      // The expansion always starts from the unexpanded script s, so repeated expansions do not
      // compound. "$$" is replaced first. Example: counter 5 turns "$$", "$-" and "$+" into "5",
      // "4" and "6".
      z.prog_s = s.Replace("$$", System.String.Empty + counter).Replace("$-", System.String.Empty + (counter - 1)).Replace("$+", System.String.Empty + (counter + 1));
      counter_len_old_0 = counter_len_0;
      counter_len_old_m = counter_len_m;
      counter_len_old_p = counter_len_p;
    // On the first pass, and after each expansion that moved text, every word ended by ':' is
    // recorded as an upper-case tag together with the position just after the colon. The read
    // position is saved and restored around the scan. An empty tag name aborts.
    L_TAG:
      if (!sw_edit_b)
      {
        // {...: Load jump TAG
        i = z.prog;
        jump_name_a.Clear();
        jump_prog_a.Clear();
        z.prog = 0;
        while (z.prog_word(ref cmd_s, "{}:;*"))
        {
          if (z.prog_c == ':')
          {
            if (System.String.Empty != cmd_s)
            {
              jump_name_a.Add(cmd_s.ToUpper());
              jump_prog_a.Add(z.prog);
            }
            else
            {
              z.err_s = "TAG is null";
              goto L_ABORT;
            }
          }
        }
        sw_edit_b = true; //{...: Loading jump TAG is complete
        z.prog = i;
      }
      // The position is kept before reading, so an error can show the command from its start.
      prog_cmd = z.prog;//hold the command head position for the error
      // When no further word is found, an empty or line-break-only remainder ends the script
      // normally. Other leftover text falls to the "COMMAND[..]" abort.
      if (!z.prog_word(ref cmd_s, "{:;*"))
      {
        if (z.equal(cmd_s,System.String.Empty,System.Environment.NewLine))
        {
          goto L_NORMAL;
        }
      }
      else
      {
        cmd_s = cmd_s.ToUpper();
        // Words ended by ':' or '*' are not commands and are passed over.
        if (z.equal(z.prog_c, ':', '*'))
        {
          goto L_NEXT;
        }
        // A ';' closes the group and lets commands run again. A ';' while an IF result is still
        // pending aborts, because an IF must be followed by a command in the same group.
        if (z.prog_c == ';')
        {
          if (z.equal(w_if_nest, IF_TRUE, IF_FALSE))
          {
            z.err_s = "IF...{...}; SEMICOLON FOUND";
            goto L_ABORT;
          }
          w_if_nest = IF_RUN;
        }
        // Text ending in anything other than '{' is only allowed when it is empty or a line break.
        // Otherwise the script aborts with that text as the message.
        if (z.prog_c != '{')
        {
          if (z.equal(cmd_s,System.String.Empty,"\n"))
          {
            goto L_NEXT;
          }
          z.err_s = cmd_s;
          goto L_ABORT;
        }
        if (System.String.Empty == cmd_s)
        {
          z.err_s = "COMMAND IS SPACE {" + z.prog_s.Substring(z.prog);
          goto L_ABORT;
        }
        // The pending IF result now applies to this command: true runs it, and false turns into
        // skipping until ';'.
        if (w_if_nest == IF_TRUE)
        {//this section is executed
          w_if_nest = IF_RUN;
        }
        else if (w_if_nest == IF_FALSE)
        {//this section is skipped
          w_if_nest = IF_SKIP;
        }
        // If the previous command was marked for display, its raw option texts are copied into
        // text_sx here, before this command's parsing overwrites opt_org_sx.
        if (z.program_o.sw_text_b)
        {
          for (m = 1; m < 7; m++)
          {
            z.program_o.text_sx[m] = z.program_o.opt_org_sx[m];
          }
        }
        // The first option is read and edited for every command, including one that will be
        // skipped.
        if (!prog_edit1(ref opt1_s, ref z.program_o.opt_org_sx[1], z.equal(cmd_s, "HEAD", "BODY")))
        {
          goto L_ABORT;
        }
        // Only executed commands are traced.
        if (w_if_nest == IF_RUN)
        {
          z.trace(0,cmd_s + "{" + opt1_s + "}");
        }
        //
        //GROUP EXECUTE setting
        if (cmd_s.Length > 4 && cmd_s.StartsWith("DBO_"))
        {//GROUP EXECUTE setting DBO_xxxxxx
          // A DBO_, LOGIN_ or OUT_ prefix selects the SQL user and requires menu_check to pass. An
          // unprefixed command uses z.inp_out_s and skips the check through L_USR. Because of the
          // length tests, a bare prefix such as "DBO_" is left whole and later fails as an unknown
          // command.
          usr_s = "DBO";
          cmd2_s = cmd_s.Substring(4);
        }
        else if (cmd_s.Length > 6 && cmd_s.StartsWith("LOGIN_"))
        {//GROUP EXECUTE setting LOGIN_xxxxxx
          usr_s = "LOGIN";
          cmd2_s = cmd_s.Substring(6);
        }
        else if (cmd_s.Length > 4 && cmd_s.StartsWith("OUT_"))
        {//GROUP EXECUTE setting OUT_xxxxxx
          usr_s = "OUT";
          cmd2_s = cmd_s.Substring(4);
        }
        else
        {
          cmd2_s = cmd_s;
          usr_s = z.inp_out_s;
          goto L_USR;
        }
        if (!z.menu_check(cmd_s + "{", 0))
        {
          goto L_ABORT;
        }
      L_USR:
        //
        if (cmd2_s.StartsWith("REPLACE"))
        {
          // For REPLACE commands, o_o_s becomes the qualifier replace() puts before output-table
          // columns. It is the table name plus '.' when db_s is "P", and the alias "O." otherwise.
          z.program_o.o_o_s = ("P" == z.db_s ? opt1_s : "O") + ".";
        }
        //
        if (System.String.Empty == cmd2_s)
        {
          z.err_s = "COMMAND IS SPACE " + z.prog_s.Substring(z.prog);
          goto L_ABORT;
        }
        // Commands are displayed by default; a command that should not appear sets this back to
        // false in its case.
        z.program_o.sw_text_b = true;//display the cmd2_s name
        //
        //***** 1 OPTION *****************************
        switch (cmd2_s)
        {
          //SET{...}:
          case "SET":
            // SET{name=value,...} handles each assignment in turn until '}'. The first failing
            // data store is remembered in w_error and w_error_s, the remaining assignments still
            // run, and that stored failure becomes the command result at the end.
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w_error = z.SW_OFF;
            w_error_s = "";
            // Reads the target name up to '=' or '+'; a '+' means "+=", which appends to the
            // current value.
            if (!edit_word(ref w_left_s, "+="))
            {//get: left region = data(Register name)
              goto L_ABORT;
            }
            while (true)
            {
              w_right_s = System.String.Empty;
              // A reserved system name skips the lookup. reserv keeps its index, and -1 later
              // marks an ordinary data item.
              if ((reserv = Array.IndexOf(reserv_sx, w_left_s.ToUpper())) != -1)
              {//system: reserved definition name
              }
              else
              {
                if ((reserv = Array.IndexOf(reserv2_sx, w_left_s.ToUpper())) != -1)
                {//setup: reserved definition name
                  if (z.program_c == 'F')
                  {//SETUP{...}
                    goto L_SET_DATA;
                  }
                  goto L_SET_NG;
                }
                //
                if ((i = w_left_s.IndexOf('@', 1)) != -1)
                {
                  // A '@' after the first character splits the target into a name and an
                  // attribute. Example: "A@COLOR" gives the name "A" and the attribute "@COLOR".
                  w_right_s = w_left_s.Substring(i);
                  w_name_s = w_left_s.Substring(0, i);
                }
                else
                {
                  w_name_s = w_left_s;
                }
                //
                if ("_DATA" == w_name_s)
                {
                  // With an attribute, _DATA targets the item whose script is running.
                  w_data_o = i_data_o;
                  w_kind_s = z.program_o.now_kind_s;
                } else if (!set_name(ref w_data_o, ref w_kind_s, w_name_s))
                {
                  goto L_ABORT;
                }
                // A store without an attribute into a DATA-kind item is refused, unless program_s
                // is "NOT", the running kind is DATA, START, SQL or STOP..., or this is a COLOR
                // run. On success the target is renamed to the item's real name for the later
                // switches and the trace.
                if ("NOT" != z.program_o.program_s && "DATA" == w_kind_s && "DATA" != z.program_o.now_kind_s && "START" != z.program_o.now_kind_s && "SQL" != z.program_o.now_kind_s && !z.program_o.now_kind_s.StartsWith("STOP") && "COLOR" != i_kind_s && System.String.Empty == w_right_s)
                {
                  z.err_s = "SET NG[" + w_data_o.name_s + "]";
                  goto L_ABORT;
                }
                //
                w_left_s = w_data_o.name_s;
              }
            L_SET_DATA:
              w_data_s = System.String.Empty;
              // For "+=" the '=' must follow, and the item's current data becomes the start of the
              // new value.
              if (edit_c == '+')
              {//left region data is added
                if (!edit_left("="))
                {
                  goto L_ABORT;
                }
                w_data_s = w_data_o.data_s;//the original data
              }
              else
              {
                w_data_s = System.String.Empty;
              }
              //
              while (true){
                // Collects the value. Pieces joined by '+' are resolved through set_data and
                // concatenated, and the loop stops at ',' or '}' with the last piece still held in
                // w_org_s. Example: "A=X+Y" resolves X, then Y, and the full value becomes X's
                // value followed by Y's.
                if (!edit_word(ref w_org_s, "+,}"))
                {//separate by "," or +...get a value
                  goto L_ABORT;
                }
                //
                if (!set_data(ref w_org_s, ref c_s[0], w_org_s))
                {
                  goto L_ABORT;
                }
                if (edit_c != '+')
                {//Separated until "}
                  break;
                }
                //
                w_data_s += w_org_s;
              }
              //
              switch (w_left_s.ToUpper())
              {
                // These settings are handled before the value is completed, so they see only the
                // last '+' piece, w_org_s. _PASSWORD also receives the earlier pieces separately.
                case "_JOB_PERMISSION":
                  // Both permission settings need menu_check to pass with mode 1. L_END restores
                  // job_permission_s to its default when the run ends.
                  if (!z.menu_check("_JOB_PERMISSIN", 1))
                  {
                    goto L_ABORT;
                  }
                  w_out_s = z.program_o.job_permission_s = w_org_s;
                  goto L_SET_TRACE;
                case "_SQL_PERMISSION":
                  if (!z.menu_check("_SQL_PERMISSIN", 1))
                  {
                    goto L_ABORT;
                  }
                  w_out_s = z.program_o.sql_permission_s = w_org_s;
                  goto L_SET_TRACE;
                case "_UPPER"://SET{_UPPER{@NAME}} only
                  w_out_s = z.program_o.upper_s = w_org_s.ToUpper();
                  goto L_SET_TRACE;
                case "_LOWER"://SET{_LOWER{@NAME}} only
                  w_out_s = z.program_o.lower_s = w_org_s.ToLower();
                  goto L_SET_TRACE;
                case "_PERSON":
                  w_out_s = z.person_s = w_org_s;
                  goto L_SET_TRACE;
                case "_PASSWORD":
                  // The password can be set only after _PASSWORD64_CHECK returned "OK" earlier in
                  // this same run (sw_keyin_b is local to the run), or in the two listed jobs.
                  // Otherwise password_s is emptied. ic_password.pwd receives the earlier pieces
                  // and the last piece separately.
                  if (sw_keyin_b || z.equal(z.job_s, "ZZZZ010121", "ZZZZ010124"))
                  {
                    w_out_s = z.password_s = ic_password.pwd(w_data_s,z.setup_s,w_org_s);
                  }
                  else
                  {
                    w_out_s = z.password_s = System.String.Empty;
                  }
                  goto L_SET_TRACE;
                case "_LANG_SYSTEM":
                  w_out_s = z.lang_system_s = w_org_s;
                  goto L_SET_TRACE;
              }
              // Completes the value with its last piece.
              w_data_s += w_org_s;
              // For an ordinary data item without an attribute, the value is stored, and a failure
              // is only recorded in w_error, so later assignments still run.
              if (reserv == -1)
              {
                //
                if (System.String.Empty == w_right_s)
                {//KIND:SET
                  if (w_data_set(w_data_s) != z.NORMAL && z.SW_OFF == w_error)
                  {
                    w_error = z.SW_ERROR;
                    w_error_s = z.err_s;
                  }
                  goto L_SET_NEXT;
                }
                //KIND&KIND2:SET{.ZZZ@...}
                w_out_s = w_data_s;
                // An attribute store changes a property of the item instead of its data. An
                // unknown attribute aborts with "<attribute> NG".
                switch (w_right_s.ToUpper())
                {
                  //Set data changing
                  case "@MARK2":
                    // @MARK2 accepts only empty, " ", "/", "!" or "O", and never for an item whose
                    // mark2_c is 'N'. An empty value is stored as ' '.
                    if (w_data_o.mark2_c == 'N' || !z.equal(w_data_s,System.String.Empty," ","/","!","O"))
                    {
                      z.err_s = "SET{..@MARK2 NG";
                      goto L_ABORT;
                    }
                    w_out_s = (System.String.Empty != w_data_s) ? w_data_s : " ";
                    w_data_o.mark2_c = w_out_s[0];
                    goto L_SET_TRACE;
                  case "@MARK3":
                    // @MARK3 accepts empty or one of the comparison operators; " " is stored as
                    // empty.
                    if (!z.equal(w_data_s,System.String.Empty," ","=","<",">","<=",">=","<>"))
                    {
                      z.err_s = "SET{..@MARK3 NG";
                      goto L_ABORT;
                    }
                    w_out_s = (" " != w_data_s) ? w_data_s : System.String.Empty;
                    w_data_o.mark3_s = w_out_s;
                    goto L_SET_TRACE;
                  case "@TYPE1":
                    w_out_s = (System.String.Empty != w_data_s) ? w_data_s : " ";
                    w_data_o.type1_s = w_out_s;
                    goto L_SET_TRACE;
                  case "@TYPE2":
                    // @TYPE2 keeps the first character only when it fits type1: "ZC" for "+" or
                    // "-" items, "LK*" for others. Anything else, and an empty value, gives ' '.
                    // Example: type1 "-" with "Z" stores 'Z', and with "L" stores ' '.
                    w_out_s = (System.String.Empty != w_data_s) ? (z.find_char(w_data_s[0], !z.find_char(w_data_o.type1_s[0], "+-") ? "LK*" : "ZC") ? w_data_s : " ") : " ";
                    w_data_o.type2_c = w_out_s[0];
                    goto L_SET_TRACE;
                  case "@LENGTH0":
                    // Lengths 0 and 1 can only be set on items whose name starts with "W". Length2
                    // is refused for "+" and "-" items.
                    if (!w_data_o.name_s.StartsWith("W"))
                    {
                      z.err_s = "SET{..@LENGTH0 NG";
                      goto L_ABORT;
                    }
                    if (!z.to_int(ref w_data_o.length0, w_data_s, '+'))
                    {
                      goto L_ABORT;
                    }
                    goto L_SET_TRACE;
                  case "@LENGTH1":
                    if (!w_data_o.name_s.StartsWith("W"))
                    {
                      z.err_s = "SET{..@LENGTH1 NG";
                      goto L_ABORT;
                    }
                    if (!z.to_int(ref w_data_o.length1, w_data_s, '+'))
                    {
                      goto L_ABORT;
                    }
                    goto L_SET_TRACE;
                  case "@LENGTH2":
                    if (z.equal(w_data_o.type1_s,"+","-"))
                    {
                      z.err_s = "SET{..@LENGTH2 NG";
                      goto L_ABORT;
                    }
                    else if (!z.to_int(ref w_data_o.length2, w_data_s, '+'))
                    {
                      goto L_ABORT;
                    }
                    goto L_SET_TRACE;
                  case "@COLOR":
                    // Colour changes apply only to SET and DATA kinds and redisplay the item.
                    // Other kinds accept the attribute without effect.
                    if (z.equal(w_kind_s,"SET","DATA"))
                    {
                      w_data_o.color(w_data_s, z);
                      z.program_o.display(z.A_DATA, w_data_o, w_kind_s);//changed allow COLOR area
                    }
                    goto L_SET_TRACE;
                  case "@WHERE":
                    w_data_o.where_s = w_data_s;
                    goto L_SET_TRACE;
                }
                z.err_s = w_right_s + " NG";
                goto L_ABORT;
              }
              // Reserved system settings receive the whole assembled value in w_data_s. A reserved
              // name with no case here ends in "PROGRAM MISS".
              switch (w_left_s.ToUpper())
              {
                case "_CLICK"://_CLICK=1{}{}{}  SELECT(SELECT DATA)
                  w_out_s = w_data_s;
                  z.program_o.keyboard_o.auto(1, w_data_s);
                  // Only a CLICK run raises sw_click_b.
                  if ("CLICK" == i_kind_s)
                  {
                    z.sw_click_b = true;
                  }
                  goto L_SET_TRACE;
                case "_CODE"://_CODE=1{}{}{}
                  // An empty value gives code "1"; otherwise only the first character's kind code
                  // is kept.
                  w_out_s = z.program_o.code_s = (System.String.Empty != w_data_s ? System.String.Empty + z.kind_code(w_data_s[0]) : "1");
                  goto L_SET_TRACE;
                case "_CODE39"://_CODE39=1{}{}{}
                  w_out_s = z.program_o.code39_s = z.code39(w_data_s);
                  goto L_SET_TRACE;
                case "_DIGIT11"://CHECK DIGIT11
                  w_out_s = z.program_o.digit11_s = z.digit11(w_data_s);
                  goto L_SET_TRACE;
                case "_DATE"://_DATE=0322 2003.03.22{}{}{}
                  w_out_s = z.program_o.date_s = z.date(w_data_s);
                  goto L_SET_TRACE;
                case "_EDIT":
                  if (!z.edit(ref w_out_s, w_data_s))
                  {
                    goto L_ABORT;
                  }
                  z.program_o.edit_s = w_out_s;
                  goto L_SET_TRACE;
                case "_EDIT_ERROR":
                  z.edit(ref w_out_s, w_data_s);
                  z.program_o.edit_error_s = w_out_s;
                  goto L_SET_TRACE;
                case "_ENVIRONMENT":
                  // Environment.GetEnvironmentVariable returns null for an undefined variable, and
                  // the trace shows that as an empty string.
                  z.program_o.environment_s = w_out_s = System.Environment.GetEnvironmentVariable(w_data_s);
                  goto L_SET_TRACE;
                case "_ESC":
                  z.program_o.sw_esc_b = "1" == w_data_s;
                  w_out_s = w_data_s;
                  goto L_SET_TRACE;
                case "_RETURN_SQL":
                  z.sw_return_sql = ("1" == w_data_s ? 1 : 0);
                  w_out_s = w_data_s;
                  goto L_SET_TRACE;
                case "_SPACE"://control characters to space
                  w_out_s = System.String.Empty;
                  // Every character below the space character becomes a space. Example: "A\tB"
                  // becomes "A B".
                  for (k = 0; k < w_data_s.Length; k++)
                  {
                    w_out_s += (' ' <= w_data_s[k] ? w_data_s[k] : ' ');
                  }
                  z.program_o.space_s = w_out_s;
                  goto L_SET_TRACE;
                case "_JAN"://_JAN=4912345678904{}{}{}
                  w_out_s = z.program_o.jan_s = z.jan(w_data_s);
                  goto L_SET_TRACE;
                case "_NEXT":
                  w_out_s = z.program_o.next_s = z.next(w_data_s);
                  goto L_SET_TRACE;
                case "_REAL_TEST":
                  // "ALTER" swaps test_s between REAL and TEST and reinitialises, but only in the
                  // one listed job. Other values need a ZZZZ01 or ZZZZ99 job, setup mode, or
                  // "ZZZZ" permission. Then "REAL" selects REAL only when test_s is REAL, and
                  // anything else selects TEST. L_END resets real_test_s to test_s, so the choice
                  // lasts for this run only.
                  if ("ALTER" == w_data_s)
                  {
                    if ("ZZZZ010220" == z.job_s)
                    {
                      if ("REAL" == z.test_s)
                      {
                        w_out_s = z.real_test_s = z.test_s = "TEST";
                      }
                      else
                      {
                        w_out_s = z.real_test_s = z.test_s = "REAL";
                      }
                      z.init_fix();
                    }
                  }
                  else if (z.job_s.StartsWith("ZZZZ01") || z.job_s.StartsWith("ZZZZ99") || z.sw_setup == 1 || "ZZZZ" == z.menu_permission_s)
                  {
                    if ("REAL" == w_data_s)
                    {
                      if ("REAL" == z.test_s)
                      {
                        w_out_s = z.real_test_s = "REAL";
                      }
                    }
                    else
                    {
                      w_out_s = z.real_test_s = "TEST";
                    }
                  }
                  goto L_SET_TRACE;
                case "_SQL_LIMIT":
                  // The limit waits in sql_limit_org until the next SQL1, SQL2, SQL_FILE or
                  // SQL_FILE2 copies it to z.sql_limit and clears it.
                  z.to_int(ref z.program_o.sql_limit_org, w_data_s, '+');
                  w_out_s = w_data_s;
                  goto L_SET_TRACE;
                case "_TRACE":
                  // Tracing only switches on a real change between "0" and "1"; any other request
                  // traces an empty value.
                  if ("0" == z.sw_trace_s && "1" == w_data_s){//PREPARED
                    w_out_s = z.sw_trace_s = "1";
                  }else if ("1" == z.sw_trace_s && "0" == w_data_s){//PREPARED
                    w_out_s = z.sw_trace_s = "0";
                  }else{
                    w_out_s = System.String.Empty;
                  }
                  goto L_SET_TRACE;
                case "_TRIM":
                  z.trim_s = w_data_s.Trim();
                  goto L_SET_TRACE;
                case "_JOB":
                  // _JOB is allowed only in 'M' and 'F' jobs and aborts elsewhere. _HEAD and
                  // _TITLE are ignored outside those jobs without an error.
                  if (z.equal(z.program_c, 'M', 'F'))
                  {
                    w_out_s = z.job_s = w_data_s;
                    z.title_bar();
                  }
                  else
                  {
                    z.err_s = "_JOB NG";
                    goto L_ABORT;
                  }
                  goto L_SET_TRACE;
                case "_HEAD":
                  if (z.equal(z.program_c, 'M', 'F'))
                  {
                    w_out_s = z.job_name_s = w_data_s;
                    z.title_bar();
                  }
                  goto L_SET_TRACE;
                case "_PAGE_SW":
                  w_out_s = z.page_sw_s = w_data_s;
                  goto L_SET_TRACE;
                case "_TITLE":
                  if (z.equal(z.program_c, 'M', 'F'))
                  {
                    w_out_s = z.title_s = w_data_s;
                    z.title_bar();
                    z.program_o.display("[" + z.title_s + "]", 1, 28, 34, z.head_c);
                  }
                  goto L_SET_TRACE;
                case "_SETUP":
                  // This setting is ignored outside setup mode, like the three password links
                  // below.
                  if (z.sw_setup == 1)
                  {
                    w_out_s = z.setup_s = w_data_s;
                  }
                  goto L_SET_TRACE;
                case "_DB_SOFT":
                  w_out_s = w_data_s;
                  z.set_db_soft(w_out_s);
                  goto L_SET_TRACE;
                case "_INSTANCE":
                  w_out_s = z.instance_s = w_data_s;
                  // After the instance changes, the open SQL session is closed with COMMIT.
                  z.sql_o.sql_close(z.COMMIT, 0);
                  goto L_SET_TRACE;
                case "_LOGIN_PASSWORD":
                  w_out_s = z.program_o.login_password_s = w_data_s;
                  goto L_SET_TRACE;
                case "_LOGIN_ID":
                  w_out_s = z.program_o.login_id_s = w_data_s;
                  goto L_SET_TRACE;
                case "_SYSTEM":
                  // Changing the system also reloads the database settings and rebuilds
                  // exe_option_s from the parameters, the server name and the system name with the
                  // ".i" suffix.
                  w_out_s = z.system_s = w_data_s;
                  z.set_db();
                  z.title_bar();
                  z.exe_option_s = z.exe_param_s + " " + z.server_name_s + "_" + z.system_s + ".i";
                  goto L_SET_TRACE;
                case "_SYSTEM_NAME":
                  w_out_s = z.system_name_s = w_data_s;
                  goto L_SET_TRACE;
                case "_PASSWORD_LINK":
                  if (z.sw_setup == 1)
                  {
                    w_out_s = z.password_link_s = ic_password.pwddb(w_data_s, w_left_s, z, "IN");
                  }
                  else
                  {
                    w_out_s = System.String.Empty;
                  }
                  goto L_SET_TRACE;
                case "_PASSWORD_REAL":
                  if (z.sw_setup == 1)
                  {
                    w_out_s = z.password_real_s = ic_password.pwddb(w_data_s, w_left_s, z, "IN");
                  }
                  else
                  {
                    w_out_s = System.String.Empty;
                  }
                  goto L_SET_TRACE;
                case "_PASSWORD_TEST":
                  if (z.sw_setup == 1)
                  {
                    w_out_s = z.password_test_s = ic_password.pwddb(w_data_s, w_left_s, z, "IN");
                  }
                  else
                  {
                    w_out_s = System.String.Empty;
                  }
                  goto L_SET_TRACE;
                case "_PASSWORD64_CHECK":
                  // Outside setup mode, or with an empty value, the check is "NG". "OK" unlocks
                  // _PASSWORD for the rest of this run.
                  w_out_s = z.password64_check_s = (z.sw_setup != 1 || System.String.Empty == w_data_s) ? "NG" : ic_password.pwd64(w_data_s, z);
                  if ("OK" == z.password64_check_s)
                  {
                    sw_keyin_b = true;
                  }
                  goto L_SET_TRACE;
                case "_DATETIME":
                  w_out_s = z.program_o.datetime_s = z.datetime_edit(w_data_s, 2);
                  goto L_SET_TRACE;
                case "_X":
                  w_out_s = z.x_s = w_data_s;
                  goto L_SET_TRACE;
                case "_SET":
                  w_out_s = z.set_s = w_data_s;
                  goto L_SET_TRACE;
              }
              // No case matched the reserved name.
              z.err_s = "PROGRAM MISS [" + w_left_s.ToUpper() + "]";
              goto L_ABORT;
            L_SET_TRACE:
              z.trace(0,w_left_s + w_right_s.ToUpper() + "=\"" + w_out_s + "\"");
            // At '}' the command ends with the remembered result. Otherwise the next target is
            // read, and an empty target name goes straight to L_SET_DATA, storing again into the
            // item resolved last.
            L_SET_NEXT:
              if (edit_c == '}')
              {
                w = w_error;
                z.err_s = w_error_s;
                goto L_RESULT;
              }
              if (!edit_word(ref w_left_s, "+="))
              {
                goto L_ABORT;
              }
              if (System.String.Empty == w_left_s)
              {
                goto L_SET_DATA;
              }
            }
          //
          //IF
          case "IF":
            // IF{left op right,...} tries its comma-separated conditions in turn, and the first
            // true one makes IF true, so they act as OR. Inside a skipped group, IF sets IF_FALSE
            // so the command after it is skipped as well.
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              w_if_nest = IF_FALSE;
              goto L_NEXT;
            }
            sw_then_not_b = false;
            // A leading '!' that is not part of "!=" is stepped over, because '!' is also an
            // operator delimiter for edit_word. It is put back in front of the word afterwards.
            // The length test keeps the two characters after it in range.
            if (edit_s.Length > edit + 2 && edit_s[edit] == '!' && edit_s[edit + 1] != '=')
            {//from "!""
              edit++;
              sw_then_not_b = true;
            }
            if (!edit_word(ref w_org_s, "=><!"))
            {
              goto L_ABORT;
            }
            if (sw_then_not_b)
            {
              w_org_s = "!" + w_org_s;
            }
            //
            while (true)
            {
              // set_data gives the left value and puts its character in c_s[0].
              if (!set_data(ref w_left_s, ref c_s[0], w_org_s))
              {
                goto L_ABORT;
              }
              //
              q = 0;
              // When the left word, after an optional '$', starts with '#', '!' or '@', the right
              // operand's character c_s[1] is used for the comparison instead of the left one's.
              if (w_org_s.Length > 1)
              {
                if (w_org_s[0] == '$')
                {
                  j = 1;
                }
                else
                {
                  j = 0;
                }
                if (z.equal(w_org_s[j], '#', '!', '@'))
                {
                  q = 1;
                }
              }
              //
              while (true)
              {
                // The operator becomes three flags: i for greater, j for equal and k for less.
                // "!<" sets greater and equal, "!>" equal and less, and "!=" greater and less. "="
                // or "==" sets equal. "<" sets less, plus greater for "<>" or equal for "<=". ">"
                // sets greater, plus less for "><" or equal for ">=". The flags are handed to
                // z.compare.
                i = 0;
                j = 0;
                k = 0;
                //sign decision and following data read
                if (edit_c == '!')
                {
                  if (edit_left("<"))
                  {
                    i = j = 1;
                  }
                  else if (edit_left(">"))
                  {
                    j = k = 1;
                  }
                  else if (edit_left("="))
                  {
                    i = k = 1;
                  }
                  else
                  {
                    goto L_ABORT;
                  }
                }
                else if (edit_c == '=')
                {
                  j = 1;
                  if (edit_left("="))
                  {
                    j = 1;
                  }
                }
                else if (edit_c == '<')
                {
                  k = 1;
                  if (edit_left(">"))
                  {
                    i = 1;
                  }
                  else if (edit_left("="))
                  {
                    j = 1;
                  }
                }
                else
                {
                  i = 1;
                  if (edit_left("<"))
                  {
                    k = 1;
                  }
                  else if (edit_left("="))
                  {
                    j = 1;
                  }
                }
                // The right operand runs to ',' or '}' and is resolved with its character in
                // c_s[1].
                if (!edit_word(ref w_org_s, ",}"))
                {
                  goto L_ABORT;
                }
                if (!set_data(ref w_data_s, ref c_s[1], w_org_s))
                {
                  goto L_ABORT;
                }
                //
                w = z.compare(ref w_out_s, w_left_s, c_s[q], i, j, k, w_data_s);
                z.trace(0,System.String.Empty + c_s[q] + "\"" + w_left_s.Replace("\"","\"\"") + "\"" + w_out_s + "\"" + w_data_s.Replace("\"","\"\"") + "\"");
                //
                if (w == z.NORMAL)
                {//condition true: the following section is executed
                  w_if_nest = IF_TRUE;
                  goto L_NEXT;
                }
                if (w == z.ERROR)
                {//COMPARE ERROR
                  goto L_ABORT;
                }
                if (edit_c == '}')
                {//condition false: the following section is skipped
                  w_if_nest = IF_FALSE;
                  goto L_NEXT;
                }
                //from "!""
                sw_then_not_b = false;
                // After ',' the next left word is read. An empty word keeps the previous left
                // value, so "A=1,=2" compares A with 1 and then with 2.
                if (edit_s.Length > edit + 2 && edit_s[edit] == '!' && edit_s[edit + 1] != '=')
                {
                  edit++;
                  sw_then_not_b = true;
                }
                if (!edit_word(ref w_org_s, "=><!"))
                {
                  goto L_ABORT;
                }
                if (sw_then_not_b)
                {
                  w_org_s = "!" + w_org_s;
                }
                if (w_org_s != System.String.Empty)
                {
                  break;
                }
              }
            }
          //
          //JUMP
          case "JUMP":
            z.program_o.sw_text_b = false;//non-display
            // The empty-tag check runs even inside a skipped group.
            if (System.String.Empty == opt1_s)
            {
              z.err_s = "JUMP TAG SPACE";
              goto L_ABORT;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.ToUpper();
            for (i = 0; jump_name_a.Count > i; i++)
            {//only forward, so that the program does not loop infinitely
              // After the jump w_if_nest is still IF_RUN, so the command after the tag runs even
              // though no ';' was passed.
              if (opt1_s == (string)jump_name_a[i] && (int)jump_prog_a[i] > z.prog)
              {
                z.prog = (int)jump_prog_a[i];
                goto L_NEXT;
              }
            }
            z.err_s = "TAG [" + opt1_s + "] NOT FOUND";
            goto L_ABORT;
          //
          //BACK
          case "BACK":
            z.program_o.sw_text_b = false;//non-display
            if (System.String.Empty == opt1_s)
            {
              z.err_s = "BACK TAG SPACE";
              goto L_ABORT;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.ToUpper();
            // BACK searches backwards for the nearest earlier tag of that name. Repeating BACK
            // forms a loop that the script itself must end, for example through an IF or a
            // READ1_NEXT that reaches end of file.
            for (i = jump_name_a.Count - 1; 0 <= i; i--)
            {
              if (opt1_s == (string)jump_name_a[i] && (int)jump_prog_a[i] < z.prog)
              {
                z.prog = (int)jump_prog_a[i];
                goto L_NEXT;
              }
            }
            z.err_s = "TAG [" + opt1_s + "] NOT FOUND";
            goto L_ABORT;
          //
          //COMPUTE
          case "COMPUTE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // COMPUTE rounds integer results to length2 decimals, while COMPUTE_CUT truncates
            // them; compute() does both.
            w = compute(z.COMPUTE_DECIMAL);
            goto L_RESULT;
          //
          //COMPUTE_CUT
          case "COMPUTE_CUT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = compute(z.COMPUTE_INTEGER);
            goto L_RESULT;
          //
          //EXIT
          case "EXIT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // An empty EXIT ends the script, and "_END" selects the last program of
            // program_list_o. "+1" sets sw_program to -2. "-n" counts back from the number of
            // programs but never goes below 0, and a plain n up to that number selects n. Example:
            // with 5 programs, "-2" gives 3 and "-9" gives 0. Other numbers abort with "EXIT
            // NUMBER". Text that is not a number goes to program_o.exit with sw_exit 1.
            if (System.String.Empty == opt1_s)
            {
              goto L_NORMAL;
            }
            if ("_END" == opt1_s)
            {
              z.sw_program = z.program_list_o.a.Count - 1;
              goto L_NORMAL;
            }
            if (z.equal(opt1_s[0], '-', '+'))
            {
              i = 1;
            }
            else
            {
              i = 0;
            }
            try
            {
              i = Convert.ToInt32(opt1_s.Substring(i));
              if (opt1_s[0] == '+')
              {
                if (i == 1)//1 only
                {
                  z.sw_program = -2;
                  goto L_NORMAL;
                }
              }
              else if (opt1_s[0] == '-')
              {
                z.sw_program=z.program_list_o.a.Count - i;
                if (0 > z.sw_program)
                {
                  z.sw_program = 0;
                }
                goto L_NORMAL;
              }
              else if (i <= z.program_list_o.a.Count)
              {
                z.sw_program = i;
                goto L_NORMAL;
              }
              z.err_s = "EXIT NUMBER [" + i + "]";
            }
            catch (Exception) {
              goto L_EXIT;
            }
            goto L_ABORT;
          L_EXIT:
            if (!z.program_o.exit(opt1_s, cmd2_s))
            {
              goto L_ABORT;
            }
            z.sw_exit = 1;
            goto L_NORMAL;
          //
          //EXIT2
          case "EXIT2":
            // EXIT2 and EXIT3 always go through program_o.exit and differ only in the sw_exit
            // value they leave, 2 or 3.
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (!z.program_o.exit(opt1_s, cmd2_s))
            {
              goto L_ABORT;
            }
            z.sw_exit = 2;
            goto L_NORMAL;
          //
          //EXIT3
          case "EXIT3":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (!z.program_o.exit(opt1_s, cmd2_s))
            {
              goto L_ABORT;
            }
            z.sw_exit = 3;
            goto L_NORMAL;
          //
          //SQL
          case "SQL":
            // Free SQL is refused in menu jobs. The affected row count is kept in sql_count_123,
            // and a failure is traced at L_KIND.
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.sql_o.sql_usr(opt1_s, usr_s);
            z.sql_count_123 = z.db_affected_cnt;
            goto L_KIND;
          //
          //SQL1 TABLE
          case "SQL1":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // SQL1 and SQL2 fill their own result lists through L_SQL, and SQL1_NEXT and SQL2_NEXT
            // later read those lists row by row.
            sql_no = 1;
            if_sql_a = z.program_o.sql1_a;
            goto L_SQL;
          //SQL1_MENU ZZZZ_TABLE FOR MENU
          case "SQL1_MENU":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The menu level is read from job_s, which needs at least eight characters. "00" at
            // characters 4-5 (counting from 0) means level one, "00" at 6-7 means level two, and
            // anything else means level three. w_left_s picks the first selected column and
            // w_data_s the filter on the menu columns.
            if ("00" == z.job_s.Substring(4, 2))
            {
              w_left_s = "1";
              w_data_s = "<='" + opt1_s + "' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3='00'";
            }
            else if ("00" == z.job_s.Substring(6, 2))
            {//JOB#
              w_left_s = "2";
              w_data_s = "='" + z.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2<='" + opt1_s + "' AND ZZZZ_MENU3='00'";
            }
            else
            {
              w_left_s = "3";
              w_data_s = "='" + z.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2 in('00','" + z.job_s.Substring(6, 2) + "') AND ZZZZ_MENU3<='" + opt1_s + "'";
            }
            //
            w_out_s = "SELECT ZZZZ_MENU" + w_left_s + ",ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY,"
                + (z.SECURITY_OFF != z.sw_security ? "CASE WHEN ZZZZ_SECURITY IN('X',' ') THEN '-' WHEN 'ZZZZ'='" + z.permission_s + "' AND '" + z.SECURITY_ADMIN + "'='" + z.sw_security + "' THEN '-' WHEN ZZZZ_SECURITY='A' THEN (CASE WHEN '" + z.SECURITY_ADMIN + "'='" + z.sw_security + "' AND  ZZZZ_PERMISSION IN('ZZZZ','" + z.permission_s + "') THEN '-' ELSE '+' END) WHEN ZZZZ_SECURITY='P' AND '" + z.SECURITY_OFF + "'<>'" + z.sw_security + "' OR '" + z.SECURITY_ADMIN + "'='" + z.sw_security + "' AND ZZZZ_PERMISSION IN('ZZZZ','" + z.permission_s + "') OR EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z.db_o.c_s + "ZZZZ_MENU1" + z.db_o.c_s + "ZZZZ_MENU2" + z.db_o.c_s + "ZZZZ_MENU3=ZZZZ_JOB AND ZZZZ_PERSON='" + z.person_s + "' AND X2.Z_CANCEL IS NULL"
                   + " AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z.db_o.date8_select_s + ") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z.db_o.date8_select_s + ")"
                   + ") OR EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z.db_o.c_s + "ZZZZ_MENU1" + z.db_o.c_s + "ZZZZ_MENU2" + z.db_o.c_s + "ZZZZ_MENU3=ZZZZ_JOB "
                   + " AND X2.Z_CANCEL IS NULL AND EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZ_GROUP=X2.ZZZZ_GROUP AND X3.ZZZZ_PERSON='" + z.person_s + "' AND X3.Z_CANCEL IS NULL AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z.db_o.date8_select_s + ") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z.db_o.date8_select_s + ")))"
                   + " THEN '-' ELSE '+' END " : "'='")
                + "FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_MENU_TABLE X1 WHERE ZZZZ_LANG='" + z.lang_s + "' AND (ZZZZ_MENU0='" + z.job_s.Substring(0, 4) + "' AND (ZZZZ_MENU1" +
                   w_data_s + " OR ZZZZ_MENU1='00' AND ZZZZ_MENU2='00')" +
                   "OR ZZZZ_MENU0='" + z.job_s.Substring(0, 4) + "' AND ZZZZ_MENU1='00' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3 IN('98','99')) AND ZZZZ_TEST in(' '" + (z.equal(z.test_s,"REAL") ? "" : ",'TEST'") + ") AND Z_CANCEL IS NULL ORDER BY 2,3,4";
            //
            opt1_s = w_out_s;
            //
            sql_no = 1;
            // The query returns the menu rows of the job's first four characters in the current
            // language: the menu columns plus a seventh column. When sw_security is not
            // SECURITY_OFF, that column is '-' or '+', derived from ZZZZ_SECURITY, the permission
            // and the dated security job and group tables. Otherwise it is '='. TEST rows are
            // included unless test_s is REAL. The rows go to sql1_a for SQL1_NEXT.
            if_sql_a = z.program_o.sql1_a;
            z.program_o.sw_sql_ix[sql_no] = 1;//Arrangement with SQL
            z.program_o.sql_cnt_ix[sql_no] = 0;
            w = z.sql_o.sql_dbo_zzzz(if_sql_a, opt1_s);
            z.program_o.sql_record_cnt_ix[sql_no] = z.db_record_cnt;
            z.program_o.sql_column_cnt_ix[sql_no] = z.db_column_cnt;
            goto L_RESULT;
          //
          //SQL1_FIRST
          case "SQL1_FIRST":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // SQL1_FIRST only rewinds the row cursor of an earlier SQL1; without one it fails
            // through L_NOT_USE.
            if (z.program_o.sw_sql_ix[1] != 1)
            {
              goto L_NOT_USE;
            }
            sql_no = 1;
            z.program_o.sql_cnt_ix[sql_no] = 0;
            goto L_NEXT;
          //
          //SQL1_NEXT
          case "SQL1_NEXT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.sw_sql_ix[1] != 1)
            {
              goto L_NOT_USE;
            }
            sql_no = 1;
            if_sql_a = z.program_o.sql1_a;
            goto L_SQL_NEXT;
          //
          //SQL2 TABLE
          case "SQL2":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            sql_no = 2;
            if_sql_a = z.program_o.sql2_a;
            goto L_SQL;
          //
          //SQL2_FIRST
          case "SQL2_FIRST":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.sw_sql_ix[2] != 1)
            {
              goto L_NOT_USE;
            }
            sql_no = 2;
            z.program_o.sql_cnt_ix[sql_no] = 0;
            goto L_NEXT;
          //
          //SQL2_NEXT
          case "SQL2_NEXT":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.sw_sql_ix[2] != 1)
            {
              goto L_NOT_USE;
            }
            sql_no = 2;
            if_sql_a = z.program_o.sql2_a;
            goto L_SQL_NEXT;
          case "DROP_TABLE":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            // The table name must be one word. This check, like the menu check, runs even when the
            // group is being skipped.
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.sql_o.sql_usr("DROP TABLE " + opt1_s, usr_s);
            // These database error codes are treated as an absent table: the error is cleared and
            // the drop counts as done.
            if (z.equal(z.db_error_s,"M3701","P_NOT_EXIST","I-204","O942"))
            {//absence
              z.db_error_s = System.String.Empty;
              w = z.NORMAL;
            }
            goto L_KIND;
          //
          //SLEEP
          case "SLEEP":
            z.program_o.sw_text_b = false;//non-display
            // The number is checked even in a skipped group, and its value is in seconds.
            if (!z.to_int(ref j,opt1_s, '+'))
            {
              z.err_s = "[" + opt1_s + "] NOT NUMERIC";
              goto L_ABORT;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            System.Threading.Thread.Sleep(j * 1000);//msec
            goto L_NEXT;
          //
          //CHANGE_DIR
          case "CHANGE_DIR":
            // CHANGE_DIR is allowed only in 'F' jobs, and an empty option means z.path_s.
            if (z.program_c != 'F')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.change_dir(opt1_s== System.String.Empty ? z.path_s : opt1_s);
            goto L_RESULT;
          //
          //COMMAND
          case "COMMAND":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The command text first goes through z.set_password, and line breaks become spaces so
            // it stays one command line.
            z.set_password(ref opt1_s);
            w = z.command(opt1_s.Replace('\n', ' ').Replace('\r', ' '));
            z.sc_o.Refresh();
            //
            goto L_RESULT;
          //
          //DIR
          case "DIR":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // A failed open gives ERROR_READ, which L_RESULT treats as a soft failure, so the next
            // command of the group can run.
            if (z.program_o.dir_o.open(opt1_s == System.String.Empty ? z.path_s : opt1_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_READ;
            }
            goto L_RESULT;
          //
          //DIR_DIR
          case "DIR_DIR":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.dir_dir_o.open(opt1_s == System.String.Empty ? z.path_s : opt1_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_READ;
            }
            goto L_RESULT;
          //
          //DIR_DIR_NEXT
          case "DIR_DIR_NEXT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // When no entry is left, execution continues with the next command of the group. An
            // entry is stored in the single allowed name, and the rest of the group is skipped. A
            // ',' means a second name and aborts.
            if (!z.program_o.dir_dir_o.next())
            {
              goto L_NEXT;
            }
            if (!edit_word(ref w_left_s, ",}"))
            {
              goto L_ABORT;
            }
            if (edit_c == ',')
            {
              z.err_s = ", found";
              goto L_ABORT;
            }
            if (System.String.Empty != w_left_s)
            {
              if (!set_name(ref w_data_o, ref w_kind_s, w_left_s))
              {
                goto L_ABORT;
              }
              w_data_set(z.program_o.dir_dir_o.dir_s);
            }
            goto L_FOLLOWING;
          //
          //DIR_NEXT
          case "DIR_NEXT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // This works like DIR_DIR_NEXT but with up to two names: the file name first, then its
            // last write time. An empty name skips that value.
            if (!z.program_o.dir_o.next())
            {
              goto L_NEXT;
            }
            if (!edit_word(ref w_left_s, ",}"))
            {
              goto L_ABORT;
            }
            if (System.String.Empty != w_left_s)
            {
              if (!set_name(ref w_data_o, ref w_kind_s, w_left_s))
              {
                goto L_ABORT;
              }
              w_data_set(z.program_o.dir_o.file_s);
            }
            if (edit_c == '}')
            {
              goto L_FOLLOWING;
            }
            if (!edit_word(ref w_left_s, ",}"))
            {
              goto L_ABORT;
            }
            if (edit_c == ',')
            {
              z.err_s = ", found";
              goto L_ABORT;
            }
            if (System.String.Empty != w_left_s)
            {
              if (!set_name(ref w_data_o, ref w_kind_s, w_left_s))
              {
                goto L_ABORT;
              }
              w_data_set(z.program_o.dir_o.last_write_time_s);
            }
            goto L_FOLLOWING;
          //
          //ERASE_FILE
          case "ERASE_FILE":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            //
            try
            {
              // The file name is relative to z.path_s, and a failure is soft.
              System.IO.File.Delete(z.path_s + z.DIR_S + opt1_s);
            }
            catch (Exception o_exception)
            {
              z.err_s = o_exception.Message;
              goto L_ERROR;
            }
            goto L_FOLLOWING;
          //
          //ERROR
          case "ERROR":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // ERROR ends the script with result 1 and SW_ERROR, keeping the current err_s when no
            // text is given and without setting err2_s or err3_s.
            if (opt1_s != System.String.Empty)
            {
              z.err_s = opt1_s;
            }
            z.sw_err = z.SW_ERROR;
            goto L_RETURN1;
          //
          //IF_FILE
          case "IF_FILE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              w_if_nest = IF_FALSE;
              goto L_NEXT;
            }
            // The condition is true when read_o can open the file, which is then closed again at
            // once.
            if (read_o.open(opt1_s, System.String.Empty))
            {
              read_o.close();
              w_if_nest = IF_TRUE;
              goto L_NEXT;
            }
            w_if_nest = IF_FALSE;
            goto L_NEXT;
          //
          case "IF_NAME":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              w_if_nest = IF_FALSE;
              goto L_NEXT;
            }
            // set_data with the extra argument 1 serves only as a test here; no value is stored.
            if (z.program_o.set_data(ref w_left_s, ref c_s[0], opt1_s, 1))
            {//data name is defined
              w_if_nest = IF_TRUE;
              goto L_NEXT;
            }
            w_if_nest = IF_FALSE;
            goto L_NEXT;
          //IF_TABLE
          case "IF_TABLE":
            z.program_o.sw_text_b = false;//non-display
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              w_if_nest = IF_FALSE;
              goto L_NEXT;
            }
            // A get_table result of z.NORMAL means the table exists, and table_found leaves a
            // "TABLE FOUND" message. A result of 1 means the table is absent, and any other result
            // aborts.
            if ((w = z.sql_o.get_table(opt1_s,0,usr_s)) == z.NORMAL)
            {//NORMAL
              z.sql_o.table_a.Clear();
              table_found(opt1_s);
              w_if_nest = IF_TRUE;
              goto L_NEXT;
            }
            if (w == 1)
            {//no existence
              w_if_nest = IF_FALSE;
              goto L_NEXT;
            }
            goto L_ABORT;
          //
          //MAKE_DIR
          case "MAKE_DIR":
            // MAKE_DIR is allowed only in 'F' jobs. Directory.CreateDirectory also creates missing
            // parent directories and does nothing when the directory already exists.
            if (z.program_c != 'F')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            try
            {
              System.IO.Directory.CreateDirectory(opt1_s);
            }
            catch (Exception o_exception)
            {
              z.err_s = o_exception.Message;
              goto L_ERROR;
            }
            goto L_FOLLOWING;
          //
          //MESSAGE
          case "MESSAGE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Without text, the current err_s is shown, which lets a group's alternative report
            // why the previous command failed.
            z.program_o.display_msg(opt1_s != System.String.Empty ? opt1_s.Replace('\n', ' ').Replace('\r', ' ') : z.err_s);
            goto L_NEXT;
          //
          //NOP
          case "NOP":
            z.program_o.sw_text_b = false;//non-display
            goto L_NEXT;
          //
          //OUTPUT_CLEAR
          case "OUTPUT_CLEAR":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            output_clear();
            goto L_NEXT;
          //
          //OUTPUT
          case "OUTPUT":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Each OUTPUT appends one row to sql0_a, and OUTPUT_CLEAR empties it.
            w = output();
            goto L_KIND;
          //
          //READ1_CLOSE
          case "READ1_CLOSE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.program_o.read1_o.close();
            goto L_NEXT;
          //
          //READ1_NEXT
          case "READ1_NEXT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // When a record was stored, the rest of the group is skipped. End of file continues
            // with the next command of the group. A read or store error ends the script with
            // SW_ERROR, and other results abort.
            if ((w = read(z.program_o.read1_o)) == z.NORMAL){//NORMAL
              goto L_FOLLOWING;
            }
            else if (w == z.EXIT_DATA_NAME)
            {
              goto L_NEXT;
            }
            else if (w == z.ERROR_READ)
            {
              goto L_ERROR2;
            }
            goto L_ABORT;
          //
          //READ2_CLOSE
          case "READ2_CLOSE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.program_o.read2_o.close();
            goto L_NEXT;
          //
          //READ2_NEXT
          case "READ2_NEXT":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if ((w = read(z.program_o.read2_o)) == z.NORMAL)
            {//NORMAL
              goto L_FOLLOWING;
            }
            if (w == z.EXIT_DATA_NAME)
            {
              goto L_NEXT;
            }
            else if (w == z.ERROR_READ)
            {
              goto L_ERROR2;
            }
            goto L_ABORT;
          //
          //SET_DICTIONARY
          case "SET_DICTIONARY":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.sql_o.set_dictionary(z.program_o.table_a, opt1_s);
            goto L_RESULT;
          //SQL_REAL_TEST
          case "SQL_REAL_TEST":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if ((w = z.sql_o.sql_usr(opt1_s, usr_s)) != z.NORMAL)
            {
              goto L_KIND;
            }
            z.sql_count_123 = z.db_affected_cnt;
            // When both test_s and real_test_s are REAL, the raw text in text_sx[1] is edited
            // again while real_test_s reads TEST, and that statement runs as well. real_test_s is
            // then set back to REAL.
            if ("REAL" == z.test_s && "REAL" == z.real_test_s)
            {
              z.real_test_s = "TEST";
              if (!z.edit(ref opt1_s, z.program_o.text_sx[1]))
              {
                goto L_ABORT;
              }
              w = z.sql_o.sql_usr(opt1_s, usr_s);
              z.real_test_s = "REAL";
              goto L_KIND;
            }
            goto L_KIND;
          //
          //TIMER
          case "TIMER":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            try
            {
              i = Convert.ToInt32(opt1_s);
            }
            catch (Exception o_exception)
            {
              z.err_s = cmd_s + "{" + opt1_s + "}" + o_exception.Message;
              goto L_ERROR;
            }
            // The option is in seconds. TIMER_BEEP sets sw_beep to 1 and then runs this case.
            z.sc_o.timer(i*1000);
            goto L_NEXT;
          //
          //TIMER_BEEP
          case "TIMER_BEEP":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.sw_beep = 1;
            goto case "TIMER";
          //
          //WRITE_SYSTEM
          case "WRITE_SYSTEM":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // WRITE_SYSTEM acts only in setup mode and only when the server's .CFG file can be
            // opened. The .I file is opened in either case, but the tab-separated settings line is
            // written only when pwd64 accepts the first option. Every outcome counts as success.
            if (z.sw_setup != 1)
            {
              goto L_FOLLOWING;
            }
            if (!z.program_o.read1_o.open(z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S + z.server_name_s + "_" + z.system_s + ".CFG", System.String.Empty))
            {
              goto L_FOLLOWING;
            }
            z.program_o.read1_o.close();
            if (!z.program_o.write1_o.open(z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S + z.server_name_s + "_" + z.system_s + ".I", System.String.Empty, System.String.Empty))
            {
              goto L_FOLLOWING;
            }
            if ("OK" == ic_password.pwd64(opt1_s, z))
            {
              z.program_o.write1_o.write(z.lang_s + "\t" + z.server_name_s + "\t" + z.system_s + "\t" + z.db_soft_s + "\t" + z.setup_s + "\t" + z.instance_s + "\t" + z.system_name_s + "\t" + z.password_real_s + "\t" + z.password_test_s + "\t" + z.password_link_s + "\t" + ic_password.pwd32set(opt1_s, z));
            }
            z.program_o.write1_o.close();
            goto L_FOLLOWING;
          //
          //WRITE1
          case "WRITE1":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // ERROR_WRITE is a soft failure; other failures abort.
            if ((w = write(z.program_o.write1_o)) == z.NORMAL)
            {//NORMAL
              goto L_FOLLOWING;
            }
            if (w == z.ERROR_WRITE)
            {//ERROR_WRITE
              goto L_ERROR;
            }
            goto L_ABORT;
          //
          //WRITE1_CLOSE
          case "WRITE1_CLOSE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.program_o.write1_o.close();
            goto L_NEXT;
          //
          //WRITE2
          case "WRITE2":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if ((w = write(z.program_o.write2_o)) == z.NORMAL)
            {
              goto L_FOLLOWING;
            }
            if (w == z.ERROR_WRITE)
            {
              goto L_ERROR;
            }
            goto L_ABORT;
          //
          //WRITE2_CLOSE
          case "WRITE2_CLOSE":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.program_o.write2_o.close();
            goto L_NEXT;
          //
          //SERVER_PUT
          case "SERVER_PUT":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // SERVER_PUT sends no server name and uses the first option as the parameter; L_SERVER
            // then uses "TMP".
            w_server_s = System.String.Empty;
            w_param_s = opt1_s;
            goto L_SERVER;
          //
          //RECEIVE
          case "RECEIVE":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Any pending receive is cancelled first. The channel number must be 1 to 99 and is
            // sent as two digits, e.g. 7 as "07". RECEIVE_BEEP sets sw_beep to 2 and then runs
            // this case.
            z.socket_o.receive_cancel();
            try
            {
              i = Convert.ToInt32(opt1_s);
            }
            catch (Exception o_exception)
            {
              z.err_s = cmd_s + "{" + opt1_s + "}" + o_exception.Message;
              goto L_ERROR;
            }
            if (1 > i || 99 < i)
            {
              z.err_s = cmd_s + "{" + opt1_s + "} Number";
              goto L_ERROR;
            }
            if (z.socket_o.receive(i.ToString("D2"), z) != z.NORMAL)
            {
              goto L_ERROR;
            }
            goto L_FOLLOWING;
          //
          //RECEIVE_BEEP
          case "RECEIVE_BEEP":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.sw_beep = 2;
            goto case "RECEIVE";
          //
          //BEEP
          case "BEEP":
            z.program_o.sw_text_b = false;//non-display
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            z.beep();
            goto L_NEXT;
        }
        //
        //***** 2 OPTIONS *****************************
        if (!prog_edit2(ref opt2_s, ref z.program_o.opt_org_sx[2]))
        {
          goto L_ABORT;
        }
        // Every case above leaves with a goto, so only commands with two or more options, or
        // unknown commands, get here.
        switch (cmd2_s)
        {
          case "SQL_SET":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The query in the second option runs into sql3_a. A failure without db_error_s is a
            // soft result, and one with it aborts. On success, edit_s is pointed back at the first
            // option, with edit still 0 from prog_edit2, and its names receive the first row
            // through L_SQL_FIRST.
            w = z.sql_o.sql_usr(z.program_o.sql3_a, opt2_s, usr_s);
            z.program_o.sql_column_cnt_ix[3] = z.db_column_cnt;
            if (w != z.NORMAL)
            {
              if (System.String.Empty == z.db_error_s)
              {
                goto L_KIND;
              }
              goto L_ABORT;
            }
            if_sql_a = z.program_o.sql3_a;
            sql_no = 3;
            edit_s = opt1_s;
            goto L_SQL_FIRST;
          //
          //BAT_SERVER{ OPT1 = [BAT FILE NAME]
          //          { OPT2 = [PARAMETER]
          case "BAT_SERVER":
            // BAT_SERVER is allowed only in 'T' jobs. The command line is the server's BAT
            // directory plus the batch name, then lang_system, real/test, system, job and the
            // parameter, with line breaks turned into spaces.
            if (z.program_c != 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.command(z.server_file_path() + z.DIR_S + "BAT" + z.DIR_S + opt1_s.Replace('\n', ' ').Replace('\r', ' ') + " " + z.lang_system_s + " " + z.real_test_s + " " + z.system_s + " " + z.job_s + " " + opt2_s.Replace('\n', ' ').Replace('\r', ' '));
            goto L_RESULT;
          //
          //COPY_FILE{ OPT1 = [NEW FILE NAME]
          //         { OPT2 = [EXISTING FILE NAME]
          case "COPY_FILE":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            try
            {
              // File.Copy takes the source first, so the second option is the source and the first
              // option is the target; an existing target is overwritten.
              System.IO.File.Copy(opt2_s, opt1_s, true);//overwrite
            }
            catch (Exception o_exception)
            {
              z.err_s = o_exception.Message;
              goto L_ERROR;
            }
            goto L_FOLLOWING;
          //
          //DROP_OBJECT{ OPT1 = [OBJECT NAME]
          //           { OPT2 = [OBJECT TYPE]
          case "DROP_OBJECT":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            opt1_s = opt1_s.Trim();
            if (System.String.Empty == opt1_s)
            {
              goto L_OBJECT;
            }
            // A space is allowed in the name only inside parentheses: "F(A, B)" passes but "A B"
            // does not. j tracks whether the scan is inside them.
            j = 0;
            for (i = 0; i < opt1_s.Length; i++)
            {
              if (j == 0 && opt1_s[i] == ' ')
              {
                goto L_OBJECT;
              }
              else if (opt1_s[i] == '(')
              {
                j = 1;
              }
              else if (opt1_s[i] == ')')
              {
                j = 0;
              }
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // These are the accepted object types; CREATE_OBJECT checks the same list.
            if ("VIEW" != opt2_s && "FUNCTION" != opt2_s && "PROCEDURE" != opt2_s && "TRIGGER" != opt2_s && "FUNC" != opt2_s && "PROC" != opt2_s && "TRIG" != opt2_s)
            {
              z.err_s = "OBJECT [" + opt2_s + "]";
              goto L_ERROR;
            }
            w = z.sql_o.drop_object(opt1_s, opt2_s, usr_s);
            if (z.equal(z.db_error_s,"M3701","P_NOT_EXIST","I-204","O942"))
            {//absence
              w = z.NORMAL;
            }
            goto L_KIND;
          //
          //DROP_INDEX{ OPT1 = [TABLE NAME]
          //          { OPT2 = [INDEX VALUE]
          case "DROP_INDEX":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Without a second option a single index is dropped, and these error codes count as
            // absent. Otherwise the option must be a number up to 9, which is passed to
            // drop_index.
            if (System.String.Empty == opt2_s)
            {//one index
              w = z.sql_o.drop_index(opt1_s, 1, usr_s);
              if (z.equal(z.db_error_s,"M3701","P_NOT_EXIST","O1418"))
              {//absence
                w = z.NORMAL;
              }
              goto L_KIND;
            }
            //plural index
            if (!z.to_int(ref i, opt2_s, '+'))
            {
              goto L_ERROR;
            }
            if (9 < i)
            {
              z.err_s = "INDEX [" + opt2_s + "]";
              goto L_ERROR;
            }
            w = z.sql_o.drop_index(opt1_s, i, 1, usr_s);
            goto L_KIND;
          //
          //EXE{ OPT1 = [PROGRAM]
          //   { OPT2 = [PARAMETER]
          case "EXE":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.process(opt1_s, opt2_s, false);
            goto L_RESULT;
          case "EXE_I":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.process_i(opt1_s, opt2_s, z.test_s);
            goto L_RESULT;
          case "EXE_WAIT":
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = z.process(opt1_s, opt2_s, true);
            goto L_RESULT;
          //
          //INSERT{ OPT1 = [TABLE NAME]
          //      { OPT2 = [DATA NAMES]
          case "INSERT":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            // The table name must be one word.
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = insert(opt1_s, opt2_s);
            goto L_KIND;
          case "READ1_OPEN":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.read1_o.open(opt1_s, opt2_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_READ;
            }
            goto L_RESULT;
          case "READ2_OPEN":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.program_o.read2_o.open(opt1_s, opt2_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_READ;
            }
            goto L_RESULT;
          //
          //SERVER_BAT{ OPT1 = [BAT FILE NAME]
          //          { OPT2 = [PARAMETER]
          case "SERVER_BAT":
            // SERVER_BAT is refused in 'M' and 'F' jobs, and line breaks in its parameter become
            // spaces.
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (z.program_c == 'F')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w_server_s = opt1_s;
            w_param_s = opt2_s.Replace('\n', ' ').Replace('\r', ' ');    //OPT2 line erasure
            goto L_SERVER;
          //
          //SERVER_GET{ OPT1 = [GETTING FILE NAME]
          //          { OPT2 = [GETTING SOURCE]
          case "SERVER_GET":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (z.program_c == 'F')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w_server_s = opt1_s;
            w_param_s = opt2_s;
            goto L_SERVER;
          case "SET_TABLE":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The table name goes through z.alias. The already edited second option passes through
            // z.edit once more before set_table registers it under "&" plus the name.
            opt1_s = z.alias(opt1_s.Trim());
            z.edit(ref opt2_s, opt2_s);
            w = z.sql_o.set_table(z.program_o.table_a, "&" + opt1_s, opt2_s, usr_s);
            goto L_RESULT;
        }
        //
        //***** 3 OPTIONS *****************************
        if (!prog_edit2(ref opt3_s, ref z.program_o.opt_org_sx[3]))
        {
          goto L_ABORT;
        }
        // Only commands with three or more options, or unknown commands, get here, and the third
        // option is read only now.
        switch (cmd2_s)
        {
          case "CREATE_TABLE1":
          case "CREATE_TABLE":
          case "CREATE_TABLE2":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            // The three CREATE_TABLE spellings share one call, which receives cmd2_s to tell them
            // apart.
            w = z.sql_o.create_table(opt1_s, opt2_s, opt3_s, System.String.Empty, usr_s, cmd2_s);
            goto L_KIND;
          case "COPY_TABLE":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            // Reads the source table's definition and creates the target from it. Unless the third
            // option is "NOT", it then copies all rows with one INSERT ... SELECT built by
            // link_set. A non-blank third option also passes the "I" flag.
            if ((w = z.sql_o.get_table(opt2_s, 1, usr_s)) != z.NORMAL)
            {
              goto L_KIND;
            }
            if ((w = z.sql_o.create_table(opt1_s, System.String.Empty, usr_s)) != z.NORMAL)
            {
              goto L_KIND;
            }
            if ("NOT" != opt3_s)
            {
              w = z.sql_o.sql_usr("INSERT INTO " + opt1_s + " " + z.sql_o.link_set("SELECT * FROM", opt2_s, !z.equal(opt3_s, System.String.Empty, " ") ? "I" : System.String.Empty, opt3_s), usr_s);
            }
            goto L_KIND;
          case "GRANT":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The third option must be empty, "PUBLIC" or "LINK".
            if ("PUBLIC" != opt3_s && System.String.Empty != opt3_s && "LINK" != opt3_s)
            {
              z.err_s = "GRANT{}{}{" + opt3_s + "}";
              goto L_ERROR;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            z.sql_o.define_table(opt1_s, usr_s);
            w = z.sql_o.grant_all(opt1_s, opt2_s, opt3_s, usr_s, 1);
            goto L_KIND;
          case "CREATE_OBJECT":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_OBJECT;
            }
            if ("VIEW" != opt2_s && "FUNCTION" != opt2_s && "PROCEDURE" != opt2_s && "TRIGGER" != opt2_s && "FUNC" != opt2_s && "PROC" != opt2_s && "TRIG" != opt2_s)
            {
              z.err_s = "OBJECT [" + opt2_s + "]";
              goto L_ERROR;
            }
            w = z.sql_o.create_object(opt1_s, opt2_s, opt3_s, System.String.Empty, usr_s);
            goto L_KIND;
          case "SEND":
            if (z.program_c == 'F')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            try
            {
              i = Convert.ToInt32(opt1_s);
            }
            catch (Exception o_exception)
            {
              z.err_s = cmd_s + "{" + opt1_s + "}" + o_exception.Message;
              goto L_ERROR;
            }
            if (1 > i || 99 < i)
            {
              z.err_s = cmd_s + "{" + opt1_s + "} Number";
              goto L_ERROR;
            }
            // The channel must be 1 to 99. The script waits three seconds after the send, whether
            // it worked or not.
            if (z.socket_o.send(i.ToString("D2"), opt2_s, opt3_s, z) != z.NORMAL)
            {
              System.Threading.Thread.Sleep(3000);
              goto L_ERROR;
            }
            System.Threading.Thread.Sleep(3000);
            goto L_FOLLOWING;
          //
          //SPLIT_CHAR{ OPT1 = [DATA NAME]
          //          { OPT2 = [DATA]
          //          { OPT3 = [SEPARATORS]
          case "SPLIT_CHAR":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Splits the second option into items named after the first option followed by 1, 2,
            // 3..., counted in z.split_count. The third option lists the separators, and a space
            // is used when it is empty. Text between single quotes is not split, and the quotes
            // stay in the item. Example: "a, b,,c" with "," stores a, b, an empty item and c.
            z.split_count = 0;
            if (System.String.Empty == opt3_s)
            {
              opt3_s = " ";
            }
            if (System.String.Empty == opt1_s)
            {
              z.err_s = "DATA NAME IS SPACE";
              goto L_ERROR;
            }
            // i scans and j marks the item start. sw_char tells whether anything other than a
            // leading space was seen, so leading spaces outside quotes move j forward.
            i = j = sw_char = quote = 0;
            while (true)
            {
              if (i >= opt2_s.Length)
              {
                w_data_s = System.String.Empty;
              }
              else
              {
                while (true)
                {
                  if (i < opt2_s.Length && opt2_s[i] == '\'')
                  {
                    if (quote == 0)
                    {
                      sw_char = quote = 1;
                    }
                    else
                    {
                      quote = 0;
                    }
                  }
                  // An item ends at a separator outside quotes, or at the end of the text, and is
                  // trimmed.
                  if (i >= opt2_s.Length || quote == 0 && opt3_s.IndexOf(opt2_s[i]) != -1)
                  {
                    if (i >= j)
                    {
                      w_data_s = opt2_s.Substring(j, i - j).Trim();
                    }
                    j = i = i + 1;
                    sw_char = 0;
                    break;
                  }
                  if (quote == 0 && sw_char == 0 && opt2_s[i] == ' ')
                  {
                    j = i + 1;
                  }
                  else
                  {
                    sw_char = 1;
                  }
                  i++;
                }
              }
              // With the plain space separator, empty items are dropped, so runs of spaces create
              // none. With other separators, a trailing separator yields a final empty item.
              if (" " != opt3_s || System.String.Empty != w_data_s)
              {
                if (!set_name(ref w_data_o, ref w_kind_s, opt1_s + (++z.split_count)))
                {
                  goto L_ERROR;
                }
                if (w_data_set(w_data_s) != z.NORMAL)
                {
                  goto L_ERROR;
                }
              }
              if (i >= opt2_s.Length)
              {
                goto L_FOLLOWING;
              }
            }
          //
          //SPLIT_FORM{ OPT1 = [DATA NAME]
          //          { OPT2 = [DATA]
          //          { OPT3 = [WIDTH]
          case "SPLIT_FORM":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // Cuts the second option into pieces no longer than the width in the third option,
            // which is 80 when empty. Both the character count and the display width from
            // z.form_length are limited. A surrogate pair advances two chars, and following
            // UNION-kind chars stay with their base char.
            z.split_count = 0;
            i = 0;
            if (System.String.Empty == opt3_s)
            {
              opt3_s = "80";
            }
            if (!set_data(ref w_org_s, ref c, opt3_s))
            {
              goto L_ERROR;
            }
            if (!z.to_int(ref l, w_org_s, '+'))
            {
              goto L_ERROR;
            }
            if (System.String.Empty == opt1_s)
            {
              z.err_s = "DATA NAME IS SPACE";
              goto L_ERROR;
            }
            while (true)
            {
              k = 0;
              m = j = i;
              for (; i < opt2_s.Length; i = m)
              {
                k += z.form_length(opt2_s[m]);
                if (m < opt2_s.Length && z.SURROGATE == z.kind_code(opt2_s[m]))
                {
                  m += 2;
                }
                else
                {
                  m++;
                  while (m < opt2_s.Length && z.UNION == z.kind_code(opt2_s[m]))
                  {
                    m++;
                  }
                }
                // The test runs before i takes the new m, so the char that overflows starts the
                // next piece. Example: width 4 and "ABCDEF", each char of width 1, give "ABCD"
                // then "EF".
                if (m - j > l || k > l)
                {
                  break;
                }
              }
              // A single character wider than the limit leaves an empty piece, which is an error.
              // Empty input stores one empty item.
              if (i == j)
              {
                if (opt2_s.Length != 0)
                {
                  z.err_s = "length==0 found";
                  goto L_ERROR;
                }
                w_data_s = System.String.Empty;
              }
              else
              {
                w_data_s = opt2_s.Substring(j, i - j);
              }
              if (!set_name(ref w_data_o, ref w_kind_s, opt1_s + (++z.split_count)))
              {
                goto L_ERROR;
              }
              if (w_data_set(w_data_s) != z.NORMAL)
              {
                goto L_ERROR;
              }
              if (i >= opt2_s.Length)
              {
                goto L_FOLLOWING;
              }
            }
          case "WRITE1_OPEN":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // In 'T' jobs, ':', '/' and '\' are refused in the file name, and the mode must be
            // empty, "ADD" or "OT".
            if (z.program_c == 'T' && opt1_s.IndexOfAny(file_cx) != -1)
            {
              z.err_s = "FILENAME (" + new string(file_cx) + ") FOUND";
              goto L_ERROR;
            }
            if (!z.equal(opt2_s, System.String.Empty, "ADD", "OT"))
            {
              z.err_s = "(Space) or ADD or OT";
              goto L_ERROR;
            }
            if (z.program_o.write1_o.open(opt1_s, opt2_s, opt3_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_WRITE;
            }
            goto L_RESULT;
          case "WRITE2_OPEN":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (!z.equal(opt2_s, System.String.Empty, "ADD", "OT"))
            {
              z.err_s = "(Space) or ADD or OT";
              goto L_ERROR;
            }
            if (z.program_c == 'T' && opt1_s.IndexOfAny(file_cx) != -1)
            {
              z.err_s = "FILENAME (" + new string(file_cx) + ") FOUND";
              goto L_ERROR;
            }
            if (z.program_o.write2_o.open(opt1_s, opt2_s, opt3_s))
            {
              w = z.NORMAL;
            }
            else
            {
              w = z.ERROR_WRITE;
            }
            goto L_RESULT;
        }
        //
        //***** 4 OPTIONS *****************************
        if (!prog_edit2(ref opt4_s, ref z.program_o.opt_org_sx[4]))
        {
          goto L_ABORT;
        }
        // Only commands with four or more options, or unknown commands, get here.
        switch (cmd2_s)
        {
          case "CREATE_INDEX":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            z.sql_o.define_table(opt1_s, usr_s);
            w = z.sql_o.create_index(opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
            goto L_KIND;
          case "SQL_FILE":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (!z.equal(opt2_s, System.String.Empty, "ADD", "OT"))
            {
              z.err_s = "(Space) or ADD or OT";
              goto L_ERROR;
            }
            // The pending _SQL_LIMIT applies to this export only. SQL_FILE builds the file name
            // from job_s, hh_s, mm_s and the first option, while SQL_FILE2 uses the first option
            // as given and is refused in 'T' jobs.
            z.sql_limit = z.program_o.sql_limit_org;
            z.program_o.sql_limit_org = 0;
            w = z.sql_o.sql(z.sql_o.sql_a, "FILE", z.real_test_s, usr_s, System.String.Empty, opt4_s, z.job_s + z.hh_s + z.mm_s + opt1_s, opt2_s, opt3_s);
            z.program_o.file_record_cnt = z.db_record_cnt;
            z.program_o.file_column_cnt = z.db_column_cnt;
            goto L_KIND;
          case "SQL_FILE2":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (z.program_c == 'T')
            {
              goto L_JOB_NG;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (!z.equal(opt2_s, System.String.Empty, "ADD", "OT"))
            {
              z.err_s = "(Space) or ADD or OT";
              goto L_ERROR;
            }
            z.sql_limit = z.program_o.sql_limit_org;
            z.program_o.sql_limit_org = 0;
            w = z.sql_o.sql(z.sql_o.sql_a, "FILE2", z.real_test_s, usr_s, System.String.Empty, opt4_s, opt1_s, opt2_s, opt3_s);
            z.program_o.file_record_cnt = z.db_record_cnt;
            z.program_o.file_column_cnt = z.db_column_cnt;
            goto L_KIND;
          case "REVOKE_PERMISSION":
          case "GRANT_PERMISSION":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // The fourth option must be empty or "LNK", and the third option is required.
            if (System.String.Empty != opt4_s && "LNK" != opt4_s)
            {
              z.err_s = cmd_s + "{}{}{}{" + opt4_s + "}";
              goto L_ERROR;
            }
            if (System.String.Empty == opt3_s)
            {
              z.err_s = cmd_s + "{}{}{" + opt3_s + "}";
              goto L_ERROR;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            z.sql_o.define_table(opt1_s, usr_s);
            w = z.sql_o.grant_permission(cmd2_s, opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
            goto L_KIND;
          //
          //INSERT_FILE{ OPT1 = [TABLE NAME]
          //           { OPT2 = [DATA NAMES]
          //           { OPT3 = [FILE NAME]
          //           { OPT4 = [FILE OPTION]
          case "INSERT_FILE":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (System.String.Empty == opt1_s)
            {
              z.err_s = cmd_s + "{} TABLE NAME IS NULL";
              goto L_ERROR;
            }
            if (System.String.Empty == opt2_s)
            {
              z.err_s = cmd_s + "{.}{} DATA NAME IS NULL";
              goto L_ERROR;
            }
            if (System.String.Empty == opt3_s)
            {
              z.err_s = cmd_s + "{.}{.}{} FILE NAME IS NULL";
              goto L_ERROR;
            }
            // Each name in the second option must be a column of the table. Its type is kept in
            // type_a at the same index as the file column, and an empty name leaves null so that
            // file column is skipped. Example: names "A,,B" load file columns 1 and 3 into A and
            // B.
            name_sx = opt2_s.Split(',');
            names_s = System.String.Empty;
            value_s = System.String.Empty;
            type_a.Clear();
            if ((w = z.sql_o.get_table(opt1_s, 0, usr_s)) != z.NORMAL)
            {
              goto L_KIND;
            }
            sw_char = 0;
            foreach (string name_s in name_sx)
            {
              w_name_s = name_s.Trim();
              if (System.String.Empty == w_name_s)
              {
                type_a.Add(null);
              }
              else
              {
                for (i = 0; ; i += 2)
                {
                  if (z.sql_o.table_a.Count <= i)
                  {
                    z.err_s = cmd_s + "{} TABLE DATA NAME [" + w_name_s + "] NOT FOUND";
                    goto L_ERROR;
                  }
                  if (w_name_s == (string)z.sql_o.table_a[i])
                  {
                    type_a.Add(z.type((string)z.sql_o.table_a[i + 1]));
                    names_s += (System.String.Empty != names_s ? "," : System.String.Empty) + w_name_s;
                    sw_char = 1;
                    break;
                  }
                }
              }
            }
            // At least one real column name is required.
            if (sw_char == 0)
            {
              z.err_s = cmd_s + "{.}{} DATA NAME IS NULL";
              goto L_ERROR;
            }
            // The columns Z_ADD, Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB, when the table has
            // them, get the current date, person, computer and job, with ' ' for an empty value.
            // value_s starts with ',' because these values follow the file values.
            for (i = 0; z.sql_o.table_a.Count > i; i += 2)
            {
              if ("Z_ADD" == (string)z.sql_o.table_a[i])
              {
                names_s += (System.String.Empty != names_s ? "," : System.String.Empty) + (string)z.sql_o.table_a[i];
                value_s += "," + z.db_o.date_value_s;
              }
              else if ("Z_ADD_PERSON" == (string)z.sql_o.table_a[i])
              {
                names_s += (System.String.Empty != names_s ? "," : System.String.Empty) + (string)z.sql_o.table_a[i];
                value_s += ",'" + (System.String.Empty != z.person_s ? z.person_s : " ") + "'";
              }
              else if ("Z_LAST_COMPUTER" == (string)z.sql_o.table_a[i])
              {
                names_s += (System.String.Empty != names_s ? "," : System.String.Empty) + (string)z.sql_o.table_a[i];
                value_s += ",'" + (System.String.Empty != z.computer_s ? z.computer_s : " ") + "'";
              }
              else if ("Z_LAST_JOB" == (string)z.sql_o.table_a[i])
              {
                names_s += (System.String.Empty != names_s ? "," : System.String.Empty) + (string)z.sql_o.table_a[i];
                value_s += ",'" + (System.String.Empty != z.job_s ? z.job_s : " ") + "'";
              }
            }
            z.sql_o.table_a.Clear();
            if (!read_o.open(opt3_s, opt4_s))
            {
              goto L_ERROR;
            }
            // One INSERT runs per record. " " and "E" columns get quoted text, with ' ' or NULL
            // respectively for an empty field. Other columns must hold a number and get 0 when
            // empty. The first failing record stops the load.
            while ((w = read_o.read()) == z.NORMAL)
            {
              z.csv_in(csv_a, read_o.data_s, opt3_s);
              values_s = sep_s = System.String.Empty;
              for (i = 0; type_a.Count > i; i++)
              {
                if (null == type_a[i])
                {//skipped column
                  continue;
                }
                if (z.equal((string)type_a[i], " ", "E"))
                {
                  values_s += sep_s + (csv_a.Count > i && System.String.Empty != (string)csv_a[i] ? z.sql_char((string)csv_a[i]) : "E" != (string)type_a[i] ? "' '" : "NULL");
                }
                else
                {
                  if (csv_a.Count > i && System.String.Empty != (string)csv_a[i] && !numeric_literal((string)csv_a[i]))
                  {
                    z.err_s = cmd_s + "{} DATA [" + (string)csv_a[i] + "] NOT NUMERIC";
                    read_o.close();
                    goto L_ERROR;
                  }
                  values_s += sep_s + (csv_a.Count > i && System.String.Empty != (string)csv_a[i] ? (string)csv_a[i] : "0");
                }
                sep_s = ",";
              }
              if ((w = z.sql_o.sql_usr("INSERT INTO " + opt1_s + "(" + names_s + ")VALUES(" + values_s + value_s + ")", usr_s)) != z.NORMAL)
              {
                read_o.close();
                goto L_ERROR;
              }
            }
            type_a.Clear();
            z.sql_o.sql_a.Clear();
            read_o.close();
            // Only the end-of-file result counts as a successful load.
            if (w != z.EXIT_DATA_NAME)
            {
              goto L_ERROR;
            }
            goto L_FOLLOWING;
          //
          //PROGRAM{ OPT1 = [TABLE NAME]
          //       { OPT2 = [KEY NAMES]
          //       { OPT3 = [DATA NAMES]
          //       { OPT4 = [OPERATION 0-3 + E,P,N]
          case "PROGRAM":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            sw_e_program_b = sw_p_program_b = sw_n_program_b = false;
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (System.String.Empty == opt2_s)
            {
              z.err_s = "KEY IS SPACE";
              goto L_ERROR;
            }
            // The name lists are reset to their placeholders. Without a third option there are no
            // data columns, and operation 3 is refused.
            key_sx = new string[] { System.String.Empty };
            data_sx = new string[] { System.String.Empty };
            if (System.String.Empty == opt3_s)
            {
              sw_data_b = false;
              if (System.String.Empty != opt4_s && opt4_s[0] == '3')
              {
                z.err_s = "DATA IS SPACE [CHANGE]";
                goto L_ERROR;
              }
            }
            else
            {
              sw_data_b = true;
            }
            // The operation is a digit 0-3 followed by up to two letters: E (not with 0), P (only
            // with 1 or 3) and N. Example: "3EP" is valid, while "2P" and "0E" are rejected.
            if (System.String.Empty == opt4_s || opt4_s[0] != '0' && opt4_s[0] != '1' && opt4_s[0] != '2' && opt4_s[0] != '3' || 3 < opt4_s.Length)
            {
              z.err_s = "OPERATION{" + opt4_s + "} NG";
              goto L_ERROR;
            }
            for (i = 1; i < opt4_s.Length; i++)
            {
              if (opt4_s[i] == 'E' && opt4_s[0] != '0')
              {
                sw_e_program_b = true;
              }
              else if (opt4_s[i] == 'P' && z.equal(opt4_s[0], '1', '3'))
              {
                sw_p_program_b = true;
              }
              else if (opt4_s[i] == 'N')
              {
                sw_n_program_b = true;
              }
              else
              {
                z.err_s = "OPERATION{" + opt4_s[i] + "} NG";
                goto L_ERROR;
              }
            }
            if (!split_data(ref key_sx, key_a, opt2_s))
            {
              goto L_ERROR;
            }
            if (sw_data_b && !split_data(ref data_sx, data_a, opt3_s))
            {
              goto L_ERROR;
            }
            w = program();
            goto L_KIND;
          //
          //UPDATE{ OPT1 = [TABLE NAME]
          //      { OPT2 = [DATA NAMES]
          //      { OPT3 = [VALUES]
          //      { OPT4 = [FROM]
          case "UPDATE":
            opt1_s = opt1_s.Trim();
            if (opt1_s.IndexOf(' ') != -1 || System.String.Empty == opt1_s)
            {
              goto L_TABLE;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            // An empty second, third or fourth option is refused.
            if (z.equal(System.String.Empty, opt2_s, opt3_s, opt4_s))
            {
              z.err_s = "NULL";
              goto L_ERROR;
            }
            update_sx = opt2_s.Split(',');
            value_a = z.split_comma(opt3_s);
            sep_s = " ";
            // Names are split on every ',' but values through z.split_comma, and the two counts
            // must match.
            if (update_sx.Length != value_a.Count)
            {
              z.err_s = "name_count=" + update_sx.Length + ",values_count=" + value_a.Count;
              goto L_ERROR;
            }
            // For db_s "O" and "I" the shape is "UPDATE t O SET(names)=(SELECT values FROM
            // from)WHERE EXISTS(...)". For "P" it is "UPDATE t O SET a=x,b=y FROM from", and for
            // "M" it is "UPDATE O SET a=x,b=y FROM t O,from".
            w_org_s = "UPDATE" + ("M" != z.db_s ? " " + opt1_s : System.String.Empty) + " O SET" + (z.equal(z.db_s, "O", "I") ? "(" + opt2_s + ")=(SELECT " + opt3_s + " FROM " + opt4_s + ")WHERE EXISTS(SELECT " + opt3_s + " FROM " + opt4_s + ")" : System.String.Empty);
            if (z.equal(z.db_s, "P", "M"))
            {
              for (i = 0; i < update_sx.Length; i++)
              {
                w_org_s += sep_s + update_sx[i] + "=" + value_a[i];
                sep_s = ",";
              }
              w_org_s += " FROM ";
              if ("M" == z.db_s)
              {
                w_org_s += opt1_s + " O,";
              }
              w_org_s += opt4_s;
            }
            w = z.sql_o.sql_usr(w_org_s, usr_s);
            z.sql_count_123 = z.db_affected_cnt;
            goto L_KIND;
        }
        //
        //***** 5 OPTIONS *****************************
        if (!prog_edit2(ref opt5_s, ref z.program_o.opt_org_sx[5]))
        {
          goto L_ABORT;
        }
        // Stores the link_set result straight into the named item's data without w_data_set, so
        // the item is not traced or redisplayed. An unknown name ends the run with z.ERROR without
        // setting sw_err.
        if ("LINK_SET" == cmd2_s)
        {
          if (!set_name(ref w_data_o, ref w_kind_s, opt1_s))
          {
            w = z.ERROR;
            goto L_END;
          }
          w_data_o.data_s = z.sql_o.link_set(opt2_s, opt3_s, opt4_s, opt5_s);
          goto L_NEXT;
        }
        // "*O*." in the fifth option becomes the o_o_s qualifier.
        if (cmd2_s.StartsWith("REPLACE"))
        {
          opt5_s = opt5_s.Replace("*O*.", z.program_o.o_o_s);
        }
        //
        //***** 6 OPTIONS *****************************
        if (!prog_edit2(ref opt6_s, ref z.program_o.opt_org_sx[6]))
        {
          goto L_ABORT;
        }
        // Only six-option commands remain at this point.
        switch (cmd2_s)
        {
          case "REPLACE_ALL":
          case "REPLACE_ALL2":
          case "REPLACE_PART":
          case "REPLACE_PART2":
          case "REPLACE_PART_ADD":
          case "REPLACE_PART_ADD2":
          case "REPLACE_PART_CHANGE":
          case "REPLACE_PART_CHANGE2":
          case "REPLACE_PART_CANCEL":
            if (z.program_c == 'M')
            {
              goto L_MENU;
            }
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            w = replace();
            goto L_KIND;
          //
          //SMTP{ OPT1 = [SERVER]
          //    { OPT2 = [PORT]
          //    { OPT3 = [TO(;...)]
          //    { OPT4 = [FROM]
          //    { OPT5 = [SUBJECT]
          //    { OPT6 = [BODY]
          case "SMTP":
            if (w_if_nest != IF_RUN)
            {
              goto L_NEXT;
            }
            if (z.equal(System.String.Empty, opt3_s, opt4_s))
            {
              z.err_s = "NULL";
              goto L_ERROR;
            }
            // An empty server or port is taken from ZZZZ_SMTP_SERVER or ZZZZ_SMTP_PORT in z.fix_a.
            // Server and addresses are lower-cased, and subject and body get "*(TEST)*" in front
            // outside REAL.
            if (System.String.Empty == opt1_s)
            {
              i = 0;
              if (!z.program_o.find_name(ref i, ref w_data_o, "ZZZZ_SMTP_SERVER", z.fix_a))
              {
                z.err_s = "@ZZZZ_SMTP_SERVER NOT FOUND";
                goto L_ERROR;
              }
              opt1_s = w_data_o.data_s.ToLower();
            }
            opt1_s = opt1_s.ToLower();
            port = 0;
            if (System.String.Empty == opt2_s)
            {
              i = 0;
              if (!z.program_o.find_name(ref i, ref w_data_o, "ZZZZ_SMTP_PORT", z.fix_a))
              {
                z.err_s = "@ZZZZ_SMTP_PORT NOT FOUND";
                goto L_ERROR;
              }
              opt2_s = w_data_o.data_s.ToLower();
            }
            try
            {
              port = Convert.ToInt32(opt2_s);
            }
            catch (Exception)
            {
              z.err_s = "PORT NOT NUMERIC";
              goto L_ERROR;
            }
            opt3_s = opt3_s.ToLower();
            opt4_s = opt4_s.ToLower();
            if ("REAL" != z.real_test_s)
            {
              opt5_s = "*(TEST)*" + opt5_s;
              opt6_s = "*(TEST)*" + opt6_s;
            }
            // The user confirms the mail in a message box, and Cancel counts as success.
            if (System.Windows.Forms.MessageBox.Show("To=" + opt3_s + "\nFrom=" + opt4_s + "\nSubject=" + opt5_s + "\nBody=" + opt6_s, "SMTP", System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
            {
              goto L_FOLLOWING;
            }
            i = 0;
            // Recipients are split on ';' and empty entries are skipped. Each recipient gets its
            // own MailMessage and SmtpClient, and the first failure stops the loop. Example:
            // "a;b;" sends two mails.
            while (true)
            {
              j = opt3_s.IndexOf(';', i);
              w_org_s = (j != -1 ? opt3_s.Substring(i, j - i) : opt3_s.Substring(i)).Trim();
              try
              {
                if (System.String.Empty != w_org_s)
                {
                  mail_o = new System.Net.Mail.MailMessage(opt4_s, w_org_s, opt5_s, opt6_s);
                  smtp_o = new System.Net.Mail.SmtpClient(opt1_s, port);
                  smtp_o.Send(mail_o);
                }
              }
              catch (Exception o_exception)
              {
                z.err_s = o_exception.Message;
                goto L_ERROR;
              }
              i = j + 1;
              if (j == -1 || opt3_s.Length <= i)
              {
                break;
              }
            }
            goto L_FOLLOWING;
        }
        z.err_s = "NG COMMAND[" + cmd_s + "]";
        goto L_ABORT;
        //
        //server communication
      L_SERVER:
        if (w_server_s.IndexOf(' ') != -1)
        {
          z.err_s = "SPACE FOUND [" + w_server_s + "]";
          goto L_ERROR;
        }
        //PATH_CHECK - non-zero in the presence of ".."
        if (z.dot_dot_check(w_server_s) != z.NORMAL)
        {
          goto L_ERROR;
        }
        if (z.dot_dot_check(w_param_s) != z.NORMAL)
        {
          goto L_ERROR;
        }
        // An empty server name, as from SERVER_PUT, becomes "TMP".
        if (System.String.Empty == w_server_s)
        {
          w_server_s = "TMP";
        }
        // client receives cmd2_s with the language, real/test, system, job, server name, parameter
        // and paths. A failure is soft.
        if (z.socket_o.client(cmd2_s, z.lang_system_s, z.real_test_s, z.system_s, z.job_s, w_server_s, w_param_s, z.server_name_s, z.path_s, z) != z.NORMAL)
        {
          goto L_ERROR;
        }
        goto L_FOLLOWING;
        //
        //SQL1, SQL2 execute
      L_SQL:
        z.program_o.sw_sql_ix[sql_no] = 1;
        // The pending _SQL_LIMIT is used for this query and cleared, and the row cursor restarts
        // at 0.
        z.sql_limit = z.program_o.sql_limit_org;
        z.program_o.sql_limit_org = 0;
        z.program_o.sql_cnt_ix[sql_no] = 0;
        w = z.sql_o.sql_usr(if_sql_a, opt1_s, usr_s);
        z.program_o.sql_record_cnt_ix[sql_no] = z.db_record_cnt;
        z.program_o.sql_column_cnt_ix[sql_no] = z.db_column_cnt;
        goto L_RESULT;
        //
        //SQL result to data names
      L_SQL_FIRST:
        z.program_o.sql_cnt_ix[sql_no] = 0;
      // Reads one row of the flat, row-major result list into the names of the first option. Each
      // name takes the next column, an empty name skips one, and names beyond the column count get
      // "". When no row is left, err_s gets the not-found text and the next command of the group
      // runs.
      L_SQL_NEXT:
        column = 0;
      L_SQL_COLUMN:
        if (if_sql_a.Count <= z.program_o.sql_cnt_ix[sql_no])
        {
          z.err_s = (string)z.lang_a[z.txt_not_found];
          goto L_NEXT;
        }
        if (!edit_word(ref w_org_s, ",}"))
        {
          goto L_ABORT;
        }
        if (System.String.Empty != w_org_s && !set_name(ref w_data_o, ref w_kind_s, w_org_s))
        {
          goto L_ABORT;
        }
        column++;
        if (if_sql_a.Count <= z.program_o.sql_cnt_ix[sql_no] || column > z.program_o.sql_column_cnt_ix[sql_no])
        {
          w_data_s = System.String.Empty;
        }
        else
        {
          w_data_s = (string)if_sql_a[z.program_o.sql_cnt_ix[sql_no]++];
        }
        if (System.String.Empty != w_org_s && w_data_set(w_data_s) != z.NORMAL)
        {
          goto L_ABORT;
        }
        if (edit_c == ',')
        {
          goto L_SQL_COLUMN;
        }
        // When there are fewer names than columns, the cursor skips the rest of the row so the
        // next read starts on a row boundary. Example: with 3 columns, names "A,B" leave the
        // cursor at 2, and it is moved to 3.
        if (column < z.program_o.sql_column_cnt_ix[sql_no])
        {
          z.program_o.sql_cnt_ix[sql_no] += z.program_o.sql_column_cnt_ix[sql_no] - column;
        }
        goto L_FOLLOWING;
        //
      L_NOT_USE:
        z.err_s = "NG " + cmd_s + "{";
        goto L_ABORT;
        //
      L_SET_NG:
        z.err_s = "SET{" + w_left_s + "=...} NG";
        goto L_ABORT;
        //
      L_JOB_NG:
        if (z.program_c == 'M')
        {
          // The message names the job kind that refuses the command.
          z.err_s = "MENU JOB NG COMMAND[" + cmd_s + "]";
        }
        else if (z.program_c == 'T')
        {
          z.err_s = "TIME JOB NG COMMAND[" + cmd_s + "]";
        }
        else
        {
          z.err_s = "FILE JOB NG COMMAND[" + cmd_s + "]";
        }
        goto L_ABORT;
      }
      // Reached when prog_word finds no command delimiter and non-blank text remains.
      z.err_s = "COMMAND[" + cmd_s + "]";
      goto L_ABORT;
      //
    L_KIND:
      if (w != z.NORMAL)
      {
        // Failed SQL-style results are traced with the database error before the common result
        // handling.
        z.trace(0,"db_error=" + z.db_error_s);
      }
    // Common result handling: z.NORMAL skips the rest of the group, z.ERROR aborts, and any other
    // value is a soft failure handled at L_ERROR.
    L_RESULT:
      if (w == z.NORMAL)
      {//NORMAL end: skip until ';'
        goto L_FOLLOWING;
      }
      if (w == z.ERROR)
      {
        goto L_ABORT;
      }
    // After a soft failure, execution continues with the next command when a '{' appears before
    // the next ';'; this is how a group lists alternatives. With no command left, the failure
    // becomes SW_ERROR when control_ix[C_ERROR] is 1, and an abort otherwise. Example: in
    // "SQL{..}MESSAGE{..};", MESSAGE runs only when SQL fails softly.
    L_ERROR:
      w = z.NORMAL;
      //a following section before ';' is executed instead
      for (i = z.prog; z.prog_s.Length > i; i++)
      {
        if (z.prog_s[i] == ';')
        {
          break;
        }
        if (z.prog_s[i] == '{')
        {
          goto L_NEXT;
        }
      }
      if (z.program_o.control_ix[z.program_o.C_ERROR] == 1)
      {
        goto L_ERROR2;
      }
      goto L_ABORT;
      //
    L_TABLE:
      z.err_s = "TABLE NAME SPACE FOUND [" + cmd_s + "{" + opt1_s + "}]";
      goto L_ABORT;
      //
    L_OBJECT:
      z.err_s="OBJECT NAME SPACE FOUND [" + cmd_s + "{" + opt1_s + "}]";
      goto L_ABORT;
      //
    L_MENU:
      z.err_s = "MENU NOT USE (" + cmd_s + "{})";
    // An abort sets SW_ABORT, and a soft error sets SW_ERROR. Both record the item name in err2_s
    // and return 1. Unless a database error is set or the run is CGI, they also put the failed
    // command and the rest of the script in err3_s.
    L_ABORT:
      z.sw_err = z.SW_ABORT;
      goto L_ERROR_NAME;
    L_ERROR2:
      z.sw_err = z.SW_ERROR;
    L_ERROR_NAME:
      z.err2_s = "[" + i_data_o.name_s + "]";
      if (System.String.Empty == z.db_error_s && z.sw_cgi == 0)
      {
        z.err3_s = z.prog_s.Substring(prog_cmd);//the command terminated
      }
    L_RETURN1:
      w = 1;
      goto L_END;
    }
    //
  L_NORMAL:
    w = z.NORMAL;
    z.err_s = System.String.Empty;
  // Every exit passes here. job_permission_s returns to its default and real_test_s to test_s, so
  // _JOB_PERMISSION and _REAL_TEST settings last for one run only.
  L_END:
    z.program_o.job_permission_s = z.program_o.job_permission_default_s;
    //
    z.real_test_s = z.test_s;
    //
    if ("?" == i_kind_s)
    {
      z.receive_sw_s = System.String.Empty;
    }
    return (w);
  }
  
  //compute, compute_cut
  private int compute(int i_compute_cut)
  {
    // Performs COMPUTE{target=a op b,...} or COMPUTE{target op= b}, where each assignment has one
    // operator (+, -, *, /) and two operands and w_data_set stores the result. Types "+" and "-"
    // use decimal arithmetic with length2 places. Type "F" uses double. Other types use decimal
    // with keta 0 and i_compute_cut replaced by -1. Syntax errors return z.ERROR; conversion,
    // division and store failures return z.ERROR_COMPUTE.
    string s = "";
    string w_data_s = "";
    char xc;
    decimal d1 = new decimal(0);
    decimal d2 = new decimal(0);
    double f1 = 0;
    double f2 = 0;
    char c = ' ';
    char w_q = ' ';
    //
    //=
    if (!edit_word(ref s, "+-*=/"))
    {
      return z.ERROR;
    }
  L_NEXT:
    while(true)
    {
      // Each target is resolved first, so an undefined W name is created here as a work item.
      if (!set_name(ref w_data_o, ref w_kind_s, s))
      {
        return z.ERROR;
      }
      while(true)
      {
        int keta;
        if (z.equal(w_data_o.type1_s,"+","-"))
        {//Int
          c = w_data_o.type1_s[0];
          keta = w_data_o.length2;
        }    
        else//float
        {
          keta = 0;
          i_compute_cut = -1;
          if ("F" == w_data_o.type1_s)
          {
            c = w_data_o.type1_s[0];
          }
          else
          {
            c = '+';
          }
        }
        //
        if (edit_c == '=')
        {//=
          // After '=', the first operand is read up to the operator and resolved; e.g. "A=B*2"
          // uses B's value. After an operator, as in "A+=1", the '=' must follow and the target's
          // current data is the first operand.
          if (!edit_word(ref s, "+*-/"))
          {
            return z.ERROR;
          }
          if (!set_data(ref s, ref w_q, s))
          {
            return z.ERROR;
          }
        }
        else
        {//data
          s = w_data_o.data_s;
          //
          if (!edit_left("="))
          {
            return z.ERROR;
          }
        }
        // The operator that ended the first operand decides the operation.
        xc = edit_c;
        //
        if (c == 'F')
        {
          if (!z.to_double(ref f1, s, z.COMPUTE_INTEGER))
          {
            return z.ERROR_COMPUTE;
          }
        }
        else
        {
          // The first operand is converted with the target's sign character c, the second always
          // with '-'.
          if (!z.to_decimal(ref d1, s, c, z.COMPUTE_INTEGER))
          {
            return z.ERROR_COMPUTE;
          }
        }
        //
        if (!edit_word(ref s, ",}"))
        {
          return z.ERROR;
        }
        if (!set_data(ref s, ref w_q, s))
        {
          return z.ERROR;
        }
        if (c == 'F')
        {
          if (!z.to_double(ref f2, s, z.COMPUTE_INTEGER))
          {
            return z.ERROR_COMPUTE;
          }
          if (xc == '+')
          {
            f1 += f2;
          }
          else if (xc == '-')
          {
            f1 -= f2;
          }
          else if (xc == '*')
          {
            f1 *= f2;
          }
          else if (xc == '/')
          {
            // Double division by zero gives infinity or NaN, and ToString stores that text.
            f1 /= f2;
          }
          w_data_s = f1.ToString();
        }
        else
        {
          if (!z.to_decimal(ref d2, s, '-', z.COMPUTE_INTEGER))
          {
            return z.ERROR_COMPUTE;
          }
          if (xc == '+')
          {
            d1 += d2;
          }
          else if (xc == '-')
          {
            d1 -= d2;
          }
          else if (xc == '*')
          {
            d1 *= d2;
          }
          else if (xc == '/')
          {
            // For decimals, a zero divisor returns ERROR_COMPUTE with "DIVIDE BY ZERO", because
            // decimal division would otherwise throw.
            if (d2 == 0)
            {
              z.err_s = "DIVIDE BY ZERO";
              return z.ERROR_COMPUTE;
            }
            d1 /= d2;
          }
          if (i_compute_cut == z.COMPUTE_DECIMAL)
          {
            // Decimal.Round rounds half to even by default: with keta 0, 2.5 becomes 2 and 3.5
            // becomes 4.
            d1 = System.Decimal.Round(d1, keta);
          }
          w_data_s = System.String.Empty + d1;
          // Truncation works on the text. With keta 1, "12.345" is cut after the first decimal to
          // "12.3"; with keta 0 it becomes "12".
          if (i_compute_cut == z.COMPUTE_INTEGER)
          {
            int i;
            if ((i = w_data_s.IndexOf('.')) != -1)
            {
              if (0 < keta)
              {
                i = Math.Min(i + keta + 1, w_data_s.Length);
              }
              w_data_s = w_data_s.Substring(0, i);
            }
          }
        }
        //
        if (w_data_set(w_data_s) != z.NORMAL)
        {
          return z.ERROR_COMPUTE;
        }
        //
        if (edit_c == '}')
        {
          return z.NORMAL;
        }
        //
        if (!edit_word(ref s, "+*-/="))
        {
          break;
        }
        // An empty next word gives the same target another operation; otherwise L_NEXT resolves
        // the new target.
        if (s != System.String.Empty)
        {
          goto L_NEXT;
        }
      }
      break;
    }
    return z.ERROR;
  }
  //
  //{.}: read
  private int read(ic_read read_o)
  {
    // Reads one record from the given reader and stores its CSV fields, parsed according to the
    // file name, into the comma-separated names of the current option. Name n takes field n, an
    // empty name skips a field, and missing fields give "". Example: names "A,,B" with fields
    // x,y,z store x in A and z in B. End of file returns EXIT_DATA_NAME, read and store failures
    // return ERROR_READ, and name errors return z.ERROR.
    string str_s = "";
    string data_s = "";
    int i;
    int j = 0;
    //
    System.Collections.ArrayList o_a = new System.Collections.ArrayList(); 
    //
    if ((i = read_o.read()) != z.NORMAL)
    {
      if (i == z.EXIT_DATA_NAME)
      {//end of file
        return z.EXIT_DATA_NAME;
      }
      else
      {//reading error: file non-existent
        return z.ERROR_READ;
      }
    }
    //
    z.csv_in(o_a, read_o.data_s, read_o.file_s);
    //
    while (true)
    {
      if (!edit_word(ref str_s, ",}"))
      {
        return z.ERROR;
      }
      if (str_s != System.String.Empty)
      {
        if (!set_name(ref w_data_o, ref w_kind_s, str_s))
        {
          return z.ERROR;
        }
        if (j < o_a.Count)
        {
          data_s = (string)o_a[j];
        }
        else
        {
          data_s = System.String.Empty;
        }
        if (w_data_set(data_s) != z.NORMAL)
        {//DATA SET ERROR
          return z.ERROR_READ;
        }
      }
      if (edit_c != ',')
      {
        break;
      }
      j++;
    }
    return z.NORMAL;
  }
  
  //replace
  private int replace()
  {
    // Brings output table opt1_s (alias O) in line with input table opt2_s (alias I), matching on
    // the keys in opt3_s and copying the data columns in opt4_s. opt5_s filters output rows and
    // opt6_s input rows. Up to three statements run in order, cancel, change and add, each chosen
    // by cmd2_s. The first failing statement's result is returned.
    string sql_s;
    string[] keys_s;
    string[] data_sx = { "" };
    string sw_s;
    string where1_s = "";
    string where2_s = "";
    int i = z.NORMAL;
    //
    if (System.String.Empty == opt1_s)
    {
      z.err_s = "OUTPUT TABLE NAME IS NULL";
      return(1);
    }
    //
    if (System.String.Empty == opt2_s)
    {
      z.err_s = "INPUT TABLE NAME IS NULL";
      return(1);
    }
    //
    if (System.String.Empty == opt3_s)
    {
      z.err_s = "KEYS NAME IS NULL";
      return(1);
    }
    //
    //
    keys_s = opt3_s.Split(',');
    //
    if (System.String.Empty != opt4_s)
    {
      data_sx = opt4_s.Split(',');
    }
    //
    if (System.String.Empty != opt5_s)
    {
      where1_s = " AND (" + opt5_s + ")";
    }
    if (System.String.Empty != opt6_s)
    {
      where2_s = " AND (" + opt6_s + ")";
    }
    //
    //
    if (z.equal(cmd2_s,"REPLACE_PART2","REPLACE_PART_ADD","REPLACE_PART_ADD2","REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2"))
    {
    }
    else
    {
      //
      //cancel the records that are deleted
      sql_s =
              "UPDATE " + ("M" == z.db_s ? "" : opt1_s + " ") + ("P" == z.db_s ? "" : "O ") + " SET " + z.z_update("CANCEL", System.String.Empty) + 
              ("M" == z.db_s ? " FROM " + opt1_s + " O" : "") + 
              " WHERE" + (!z.equal(cmd2_s, "REPLACE_ALL","REPLACE_ALL2") ? "" : " NOT") + " EXISTS(SELECT " + keys_s[0] + " FROM " + opt2_s + " I";
        //key match
        sw_s = " WHERE ";
        // The cancel step is skipped for REPLACE_PART2 and the ADD and CHANGE variants. Active
        // output rows within opt5_s are cancelled when REPLACE_ALL or REPLACE_ALL2 finds no
        // matching input row, or when REPLACE_PART or REPLACE_PART_CANCEL finds a matching
        // cancelled one. For REPLACE_ALL, only active input rows count as matches.
        foreach (string key_s in keys_s)
        {
          sql_s += sw_s + z.program_o.o_o_s + key_s + "=I." + key_s;
          sw_s = " AND ";
        }
        //
        if (z.equal(cmd2_s,"REPLACE_PART","REPLACE_PART_CANCEL"))
        {
          sql_s += " AND I.Z_CANCEL IS NOT NULL";
        } else if (z.equal(cmd2_s,"REPLACE_ALL"))
        {
          sql_s += " AND I.Z_CANCEL IS NULL";
        }
        //
        sql_s += where2_s + ")AND " + z.program_o.o_o_s + "Z_CANCEL IS NULL" + where1_s;
        //
        if ((i = z.sql_o.sql_usr(sql_s, usr_s)) != z.NORMAL)
        { 
          goto L_NORMAL;
        }
        // REPLACE_PART_CANCEL stops after the cancel step.
        if ("REPLACE_PART_CANCEL" == cmd2_s)
        {
          goto L_NORMAL;
        }
      }
    //allocated change/addition
    sql_s = "UPDATE " + ("M" == z.db_s ? "" : opt1_s + " ") + ("P" == z.db_s ? "" : "O ") + "SET ";
    // In the change step, matched output rows take the input's data columns and the z_update
    // change columns. For db_s "M" and "P" this is UPDATE ... FROM with a join; other databases
    // use SET(columns)=(SELECT ...) with a correlated subquery and WHERE EXISTS.
    if (z.equal(z.db_s,"M","P"))
    {
      sql_s += z.z_update("ADD_CHANGE", z.program_o.o_o_s);
      if (System.String.Empty != opt4_s.Trim())
      {
        foreach (string data_s in data_sx)
        {
          sql_s += "," + data_s + "=I." + data_s;
        }
      }
      sw_s = " FROM " + ("P" == z.db_s ? "" : opt1_s + " O,") + opt2_s + " I WHERE ";
    }
    else
    {
      sql_s = sql_s +
              "(" + z.z_update("ADD_CHANGE1", z.program_o.o_o_s);
      if (System.String.Empty != opt4_s.Trim())
      {
        foreach (string data_s in data_sx)
        {
          sql_s += "," + data_s;
        }
      }
      sql_s = sql_s +
              ")=(SELECT " + z.z_update("ADD_CHANGE2", z.program_o.o_o_s);
      if (System.String.Empty != opt4_s.Trim())
      {
        foreach (string data_s in data_sx)
        {
          sql_s += ",I." + data_s;
        }
      }
      sw_s = " FROM " + opt2_s + " I WHERE ";
      //key match
      foreach (string key_s in keys_s)
      {
        sql_s += sw_s + z.program_o.o_o_s + key_s + "=I." + key_s;
        sw_s = " AND ";
      }
      sw_s = where2_s + ") WHERE EXISTS(SELECT 'X' FROM " + opt2_s + " I WHERE ";
    }
    //key match
    foreach (string key_s in keys_s)
    {
      sql_s += sw_s + z.program_o.o_o_s + key_s + "=I." + key_s;
      sw_s = " AND ";
    }
    
    // Only rows where some data column differs, counting NULL against non-NULL as a difference, or
    // where the output row is cancelled are changed. Without data columns, only cancelled rows are
    // updated.
    if (System.String.Empty != opt4_s.Trim()) {
      sw_s = " AND(";
      foreach (string data_s in data_sx) {
        sql_s = sql_s + sw_s + z.program_o.o_o_s + data_s + "<>I." + data_s + " OR " + z.program_o.o_o_s + data_s + 
                  " IS NULL AND I." + data_s + " IS NOT NULL OR " + z.program_o.o_o_s + data_s + " IS NOT NULL AND I." + data_s + " IS NULL";
        sw_s = " OR ";
      }
      sql_s = sql_s + " OR " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL)";
    } else {
      sql_s = sql_s + " AND " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL";
    }
    // Without the "2" suffix, only active input rows are used.
    if (!cmd2_s.EndsWith("2")) {
      sql_s += " AND I.Z_CANCEL IS NULL";
    }
    sql_s = sql_s + where2_s + (z.equal(z.db_s, "M", "P") ? "" : ")") + where1_s;
    //
    if (z.equal(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
    {
      // CHANGE variants touch only active output rows, and ADD variants only cancelled ones.
      sql_s = sql_s + " AND " + z.program_o.o_o_s + "Z_CANCEL IS NULL";
    } else if (z.equal(cmd2_s, "REPLACE_PART_ADD", "REPLACE_PART_ADD2"))
    {
      sql_s = sql_s + " AND " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL";
    }
    //
    if ((i = z.sql_o.sql_usr(sql_s, usr_s)) != z.NORMAL)
    {
      goto L_NORMAL;
    }
    //
    //addition
    //
    if (z.equal(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2","REPLACE_PART_CANCEL"))
    { goto L_NORMAL;
    }
    // The add step is skipped for the CHANGE variants and REPLACE_PART_CANCEL. Input rows whose
    // keys have no output row are inserted with the z_insert prefix, the keys and the data
    // columns.
    sql_s = "INSERT INTO " + opt1_s + "(" + z.z_insert_name() + "," + opt3_s + (System.String.Empty == opt4_s ? "" : "," + opt4_s) + ")SELECT " + z.z_insert_value() + "," + opt3_s + (System.String.Empty == opt4_s ? "" : "," + opt4_s) + " FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + keys_s[0] + " FROM " + opt1_s;
    //key match
    sw_s = ("P" == z.db_s ? "" : " O") + " WHERE ";
    foreach (string key_s in keys_s)
    {
      sql_s += sw_s + z.program_o.o_o_s + key_s + "=I." + key_s;
      sw_s = " AND ";
    }
    sql_s += ")";
    if (!cmd2_s.EndsWith("2"))
    {
      sql_s += "AND I.Z_CANCEL IS NULL";
    }
    sql_s += where2_s;
    //
    i = z.sql_o.sql_usr(sql_s, usr_s);
    //
    L_NORMAL:
    return(i);
  }
  //
  //SET{.???=} and beam set
  private int w_data_set(string i_s)
  {
    // Stores i_s into w_data_o through its set method and traces the result. Unless set returns
    // z.ERROR, items other than WORK and KEEP are redisplayed. A SET-kind item stored outside a
    // SET run also gets data_save_s, and a KEEP item is persisted under its name without the '!'.
    // The set result is returned unchanged.
    int i = 0;
    i = w_data_o.set(i_s, z);
    z.trace(0,w_data_o.name_s + "=\"" + w_data_o.data_s.Replace("\"", "\"\"") + "\"");
    //
    if (i != z.ERROR)
    {
      if ("WORK" != w_kind_s && "KEEP" != w_kind_s)
      {
        z.program_o.display(z.A_DATA, w_data_o, w_kind_s);
      }
      if ("SET" == w_kind_s && "SET" != z.program_o.now_kind_s)
      {
        w_data_o.data_save_s = w_data_o.data_s;
      }
      //
      if ("KEEP" == w_kind_s)
      {
        z.program_o.set_keep(w_data_o.name_s.Substring(1), i_s);
      }
    }
    return (i);
  }
  //
  //output clear
  private int output_clear()
  {
    // Empties sql0_a, the list OUTPUT appends rows to, and resets its counters.
    z.program_o.output_record_cnt = z.NORMAL;
    z.program_o.output_column_cnt = z.NORMAL;
    z.program_o.sql0_a.Clear();
    return z.NORMAL;
  }
  //
  //output
  private int output()
  {
    // Resolves each comma-separated word of the current option and appends it to sql0_a, so the
    // list holds rows one after another. output_column_cnt ends as the width of this row, and
    // output_record_cnt counts the rows.
    string s = "";
    string s_q = "";
    char c = ' ';
    //
    z.program_o.output_column_cnt = 0;
    //
    while (true)
    {
      if (!edit_word(ref s, ",}"))
      {
        return z.ERROR;
      }
      if (!set_data(ref s_q, ref c, s))//data decision
      {
        return z.ERROR;
      }
      z.program_o.sql0_a.Add(s_q);
      z.program_o.output_column_cnt++;
      if(edit_c != ',')
      {
        break;
      }
    }
    z.program_o.output_record_cnt++;
    return z.NORMAL;
  }
  //
  //write
  private int write(ic_write i_write_o)
  {
    // Builds one line from the option's comma-separated values, each converted by z.csv_out for
    // the target file. org_s, filled by csv_out, is placed before the next value, so three values
    // give v1, org_s, v2, org_s, v3. A failed write returns ERROR_WRITE.
    string name_s = "";
    string data_s = "";
    string org_s = "";
    string data_out_s = "";
    string s = "";
    char c = ' ';
    //
    while (true)
    {
      if (!edit_word(ref name_s, ",}"))
      {
        return z.ERROR;
      }
      if (!set_data(ref data_s, ref c, name_s))
      {
        return z.ERROR;
      }
      data_out_s += s + z.csv_out(ref org_s, data_s, i_write_o.file_s);
      s = org_s;
      if (edit_c != ',')
      {
        break;
      }
    }
    //
    if (!i_write_o.write(data_out_s))
    {
      return (z.ERROR_WRITE);
    }
    //
    return (z.NORMAL);
  }
  //
  //number written in plain decimal or exponent form
  private static bool numeric_literal(string i_s)
  {
    // Decides what INSERT_FILE may put unquoted into SQL: a decimal.TryParse success, or a finite
    // double, using invariant culture and NumberStyles.Float. That style allows a sign, a decimal
    // point, an exponent and surrounding spaces, but no thousands separator. Example: "-1.5" and
    // "2E3" pass, while "1,000", "NaN" and "Infinity" fail.
    decimal d;
    double f;
    return decimal.TryParse(i_s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)
        || double.TryParse(i_s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) && !double.IsNaN(f) && !double.IsInfinity(f);
  }
  //
  private void table_found(string i_s)
  {
    // Leaves a "TABLE FOUND" message and sets db_error_s to db_o.found_s after IF_TABLE has found
    // the table.
    z.err_s = "TABLE FOUND [" + i_s + "]";
    z.db_error_s = z.db_o.found_s;
  }
  //
  //INSERT created command run
  public int insert(string i_table_s, string i_datas_s)
  {
    //
    string sql_s = "";
    // Builds and runs INSERT INTO table(prefix,names)VALUES(prefix values,item values) for
    // INSERT{table}{names}. The names are split on ',' and used as written, without trimming, both
    // as columns and for find_name. The first unknown name returns z.ERROR before any SQL runs.
    string[] s_name_sx;
    ic_data data_o = new ic_data();
    string body_s = "";
    int i;
    //
    sql_s = "INSERT INTO " + i_table_s + "(" + z.z_insert_name();
    //
    s_name_sx = i_datas_s.Split(',');
    //
    i = 0;
    for (; i < s_name_sx.Length; i++)
    {
      sql_s += "," + z.dot_string(s_name_sx[i]);
    }
    sql_s += ")VALUES(" + z.z_insert_value();
    //
    i = 0;
    for (; i < s_name_sx.Length; i++)
    {
      if (!z.program_o.find_name(ref data_o, ref body_s, s_name_sx[i]))
      {
        return z.ERROR ;
      }
      sql_s += "," + z.sql_data(data_o, "");
    }
    sql_s += ")";
    //
    return z.sql_o.sql_usr(sql_s, usr_s);
  }
}
