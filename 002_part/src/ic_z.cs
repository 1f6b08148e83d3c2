/*
 * Holds the program's shared runtime state and a large set of helpers. Other objects read and
 * write its fields directly: configuration, session, language texts, GUI resources and error text.
 * Its methods turn that state into SQL fragments, file paths, process launches and display-width
 * measurements. Both constructors run set() to build version strings, machine names and the sql
 * and socket helpers; the two-argument constructor also creates fonts, brushes and the two login
 * fields. option() and lang() then load settings and texts from files, and set_db_soft passes the
 * database kind to db_o before SQL is built. Failing helpers mostly leave a message in err_s and
 * return false or the code 5 or 9, so callers read err_s right after a failure. Several SQL and
 * alias builders dereference program_o, so it must be assigned before they run.
 */
using System;
using System.Collections;

public class ic_z
{
    public int sw_cgi;
    public string VERSION_S;
    public string SERVICE_NAME_S;
    public readonly int COMMIT = 0;
    /// <summary>
    /// process_i adds the person, permission, name, admin level and pass arguments only when
    /// sw_security differs from this value; sw_security itself is passed along as ZZZZ_ARG_ADMIN.
    /// </summary>
    public readonly int SECURITY_OFF = 0;
    /// <summary>
    /// Set in set() to "I" followed by ic_version.version1, and used as the prefix of the service
    /// name and of file names such as the menu, language and halt files.
    /// </summary>
    public string IV_S;
    public string[] parameter_sx;
    public bool sw_click_b;
    public int sw_exe;
    /// <summary>
    /// Cursor into prog_s shared by prog_left, prog_word and prog_skip; each call continues from
    /// where the previous one stopped, so their order matters.
    /// </summary>
    public int prog;
    public int sw_setup;
    public int sw_security;
    public int sw_job_use;
    public int sw_return_sql;
    public int scroll_x_now;
    public int x_now;
    public int scroll_y_now;
    public int y_now;
    public int timer;
    public int sw_beep;
    public int sw_beep_udp;
    public int sql_limit;
    public int sql_count_123;
    public int split_count;
    public string prog_s;
    public string prog_save_s;
    public string computer_s;
    public string os_drive_s;
    public string os_ver_s;
    /// <summary>
    /// job_program checks this right after each menu query and treats 0 as a missing menu row.
    /// </summary>
    public int db_record_cnt;
    public int db_column_cnt;
    public int db_affected_cnt;
    /// <summary>
    /// Returned by error_log and server_halt_exe; within this class only server_halt_exe assigns
    /// it, and only the value 5, so once set it keeps that value for both methods.
    /// </summary>
    private int rc;
    public readonly int FOCUS_OFF_TO_ON = 0;
    public readonly int SW_OFF = 0;
    public ic_program_list program_list_o;
    /// <summary>
    /// The current program object; set_alias, set_alias_name, edit and job_program dereference it,
    /// so it must be assigned before any of them is called. sql_permission catches the exception
    /// instead and falls back to "ZZZZ".
    /// </summary>
    public ic_program program_o;
    public ic_sql sql_o;
    /// <summary>
    /// window_begin sets this to 9 when no window slot from 00 to 99 could be claimed.
    /// </summary>
    public int sw_err;
    public int sw_exit;
    /// <summary>
    /// use_job clears this on every call that does work; a call with i_sw 0 does nothing while it
    /// is 0, so setting it to non-zero requests one more counter update.
    /// </summary>
    public int sw_use_job;
    public ic_socket socket_o;
    /// <summary>
    /// Kind code that kind_code returns for non-spacing (combining) marks; form_length gives it
    /// width 0, and the width and position helpers attach such marks to a neighbouring character.
    /// </summary>
    public readonly int UNION = 0;
    public bool sw_on_listbox_b;
    public ic_paint mouse_paint_o;
    public ic_sc sc_o;
    /// <summary>
    /// title_bar writes the caption into this form, so it needs the two-argument constructor.
    /// </summary>
    public ic_form form_o;
    public int font_height;
    public int x_font;
    public int y_font;
    public int sw_keyboard;
    public int sw_on_keyboard;
    public int form_x_desktop;
    public int form_y_desktop;
    /// <summary>
    /// The txt_ indexes below point into lang_name_a and lang_a and are filled by lang(); lang
    /// returns false at the first missing key, so after a successful call each one is a valid
    /// index.
    /// </summary>
    public int txt_xx_1;
    public int txt_ok_0;
    public int txt_ok_1;
    public int txt_ok_2;
    public int txt_ok_3;
    public int txt_ng_1;
    public int txt_xx_none;
    public int txt_ng_none;
    public int txt_ng_same;
    public int txt_ng_xxxx;
    public int txt_ng_find;
    public int txt_ng_data;
    public int txt_person;
    /// <summary>
    /// Unlike the indexes around it, txt_person_cnt and txt_password_cnt hold display widths in
    /// half-width cells, measured by form_length in lang() and used there to place the login
    /// fields.
    /// </summary>
    public int txt_person_cnt;
    public int txt_password;
    public int txt_password_cnt;
    public int txt_run;
    public int txt_not_found;
    public int txt_start_0;
    public int txt_start_1;
    public int txt_start_2;
    public int txt_start_3;
    /// <summary>
    /// WHITE and the colour constants further down are positions in brush_ox and in color_s; the
    /// same index selects the brush and its letter.
    /// </summary>
    public readonly int WHITE = 0;
    /// <summary>
    /// Created by the two-argument constructor and replaced by lang() when the language file has a
    /// FONT entry.
    /// </summary>
    public System.Drawing.Font font_o;
    public System.Drawing.Brush[] brush_ox;
    public System.Drawing.Graphics graphics_o;
    public int db_reacord_cnt;
    public int db_attr_cnt;
    /// <summary>
    /// Created only by the two-argument constructor; window_begin opens the slot file through it
    /// and window_end closes it.
    /// </summary>
    private ic_write window_write_o;
    public ic_listbox listbox_o;
    /// <summary>
    /// StringFormat that draw_string passes to every DrawString call; created in set().
    /// </summary>
    private System.Drawing.StringFormat sf_o;
    public string cgi_info_s = string.Empty;
    public string cgi_info_begin_s = string.Empty;
    public string cgi_info_job_s = string.Empty;
    public string cgi_info_end_s = string.Empty;
    public readonly string[] command_sx = new string[] { "BACK", "BAT_SERVER", "BEEP", "COMMAND", "COMPUTE", "COMPUTE_CUT", "COPY_FILE", "COPY_TABLE", "CREATE_INDEX", "CREATE_OBJECT", "CREATE_TABLE", "CREATE_TABLE1", "CREATE_TABLE2", "DIR", "DIR_NEXT", "DIR_DIR", "DIR_DIR_NEXT", "DROP_INDEX", "DROP_OBJECT", "DROP_TABLE", "ERASE_FILE", "ERROR", "EXE", "EXE_I", "EXE_WAIT", "EXIT", "EXIT2", "EXIT3", "EXPORT", "IMPORT", "SQL_FILE", "SQL_FILE2", "GRANT", "GRANT_PERMISSION", "REVOKE_PERMISSION", "IF", "IF_FILE", "IF_TABLE", "INSERT", "INSERT_FILE", "JUMP", "MESSAGE", "LINK_SET", "NOP", "PROGRAM", "OUTPUT", "OUTPUT_CLEAR", "PROGRAM", "READ1_OPEN", "READ2_OPEN", "READ1_NEXT", "READ2_NEXT", "READ1_CLOSE", "READ2_CLOSE", "RECEIVE", "RECEIVE_BEEP", "REPLACE_ALL", "REPLACE_ALL2", "REPLACE_PART", "REPLACE_PART_ADD", "REPLACE_PART_CHANGE", "REPLACE_PART_CANCEL", "SERVER_BAT", "SEND", "SERVER_BAT", "SERVER_GET", "SERVER_PUT", "SET", "SET_DICTIONARY", "SET_TABLE", "SLEEP", "SMTP", "SMTP_MAIL", "SPLIT_CHAR", "SPLIT_FORM", "SQL", "SQL_REAL_TEST", "SQL_SET", "SQL1", "SQL2", "SQL1_NEXT", "SQL2_NEXT", "SQL1_FIRST", "SQL2_FIRST", "TIMER", "TIMER_BEEP", "WRITE1_OPEN", "WRITE2_OPEN", "WRITE1", "WRITE2", "WRITE1_CLOSE", "WRITE2_CLOSE" };
    public readonly int SERVICE_PORT_NO = 65432;
    /// <summary>
    /// The two-argument constructor copies X_MAX and Y_MAX into form_x_desktop and form_y_desktop.
    /// </summary>
    public readonly int X_MAX = 80;
    public readonly int Y_MAX = 25;
    public readonly int ROLLBACK = 1;
    public readonly int SECURITY_ADMIN = 5;
    public readonly int SECURITY_ON = 1;
    public char head_c = 'N';
    /// <summary>
    /// Either "INP" or "OUT": read_program sets "OUT" in menu mode, and job_program derives it from
    /// the menu kind, giving "INP" only for kind "INPUT".
    /// </summary>
    public string inp_out_s = "INP";
    public string receive_lang_s = string.Empty;
    public string receive_system_s = string.Empty;
    public string receive_job_s = string.Empty;
    public string receive_person_s = string.Empty;
    public string receive_computer_name_s = string.Empty;
    public string receive_s = string.Empty;
    public string receive_sw_s = "0";
    /// <summary>
    /// Holds the person and password input fields added by the two-argument constructor; lang()
    /// sets their column positions from the label widths.
    /// </summary>
    public ArrayList security_a = new ArrayList();
    /// <summary>
    /// DIR_S is the path separator and OS_S a letter appended to some file names; for example
    /// lang() with lang_s "JA" and version1 9 opens i_path_s + "BIN/I9LANGJAU.TXT".
    /// </summary>
    public readonly string DIR_S = "/";
    public readonly string OS_S = "U";
    public readonly string RM_S = "RM";
    public int sw_program = -1;
    public int sw_mouse = -1;
    /// <summary>
    /// Default timeouts; exe_param_s below holds the same two numbers as "30/600" and is passed on
    /// to child processes.
    /// </summary>
    public int timeout_connect = 30;
    public int timeout_sql = 600;
    public string path_s = string.Empty;
    public string setup_s = string.Empty;
    /// <summary>
    /// Ten-character job code; job_program splits it 4/2/2/2 into ZZZZ_MENU0 to ZZZZ_MENU3, so it
    /// must be at least 10 characters long. The menu0_s to menu3_s defaults hold the same split.
    /// </summary>
    public string job_s = "ZZZZ000000";
    public string hh_s = string.Empty;
    public string mm_s = string.Empty;
    /// <summary>
    /// menu_check skips its permission and security tests only when this is exactly "ZZZZ";
    /// job_program overwrites it with the value stored for the menu.
    /// </summary>
    public string menu_permission_s = "ZZZZ";
    public string lang_s = "JA";
    public string lang_system_s = string.Empty;
    /// <summary>
    /// test_s switches behaviour: job_program filters on ZZZZ_TEST=' ' only for "REAL", error_log
    /// writes its database row only for "REAL", use_job does nothing for "TEST", set_password needs
    /// "REAL", and server_tmp_path ends with it.
    /// </summary>
    public string real_test_s = "REAL";
    public string test_s = "REAL";
    public string server_name_s = string.Empty;
    public string system_s = string.Empty;
    public string system_name_s = string.Empty;
    public string db_s = string.Empty;
    public string err_s = string.Empty;
    public string err2_s = string.Empty;
    public string err3_s = string.Empty;
    public string scroll_s = string.Empty;
    /// <summary>
    /// trace writes to this file name; trace_add_s starts at "OT" so the first write replaces the
    /// file, then trace switches it to "ADD" so later lines are appended.
    /// </summary>
    public string trace_s = "_TRACE.TXT";
    public string trace_add_s = "OT";
    /// <summary>
    /// "1" traces every call to trace, "0" only calls with i_sw 1, and any other value turns
    /// tracing off.
    /// </summary>
    public string sw_trace_s = string.Empty;
    public string exe_name_s = string.Empty;
    public string exe_option_s = string.Empty;
    public string exe_param_s = "30/600";
    public string exe_path_s = string.Empty;
    public string password_s = string.Empty;
    public string job_name_s = string.Empty;
    public string title_s = string.Empty;
    public string menu_kind_s = "INPUT";
    public string password_check_s = "ng";
    public string password64_check_s = "NG";
    public string db_soft_s = string.Empty;
    public string password_test_s = string.Empty;
    public string password_real_s = string.Empty;
    public string menu_security_s = "A";
    public string password_link_s = string.Empty;
    public string instance_s = string.Empty;
    public string registry_key_s = string.Empty;
    public string x_s = string.Empty;
    public string set_s = string.Empty;
    public string trim_s = string.Empty;
    public string db_error_s = string.Empty;
    public string registry_s = string.Empty;
    public string permission_s = string.Empty;
    /// <summary>
    /// Defaults to one space rather than empty; use_job writes "?" only for an empty person, so
    /// this default is stored as a blank name.
    /// </summary>
    public string person_s = " ";
    public string person_name_s = string.Empty;
    public string sql_s = string.Empty;
    public string sql_program_s = string.Empty;
    /// <summary>
    /// datetime_edit orders the date year-month-day for "Y", month-day-year for "M" and
    /// day-month-year for any other value; date_sep_s is the separator it uses in mode 1.
    /// </summary>
    public string date_ymd_s = "Y";
    public string date_sep_s = "-";
    /// <summary>
    /// Each check2_ string is a comma-separated run of code and label entries, code first; several
    /// lists start with an empty code whose label is the default choice.
    /// </summary>
    public readonly string check2_type1_decimal_s = "+,{Numeric}.[0-9],-,{Numeric}-.[0-9]";
    public readonly string check2_type2_decimal_s = ",Normal,C,No Comma,Z,Display 0";
    public readonly string check2_type1_nchar_s = "/,All,*,All+IME,!,Full All,N,Name[0-9A-Z_(Japanese)],:,File Name(Japanese),J,Japanese Only";
    /// <summary>
    /// sql_nchar treats a field whose type1 code starts with one of these characters, or whose
    /// type2 code is in type2_nchar_s, as a national-character column and adds db_o.n_s before its
    /// literal.
    /// </summary>
    public readonly string type1_nchar_s = "/*!N:J";
    public readonly string check2_type1_char_s = ",Default(ASCII)[^`~{}]],9,[0-9],A,[0-9A-Z],B,BarCode39,C,[0-9A-Z] or -,D,Date(8),H,ASCII ALL,I,File Name,M,Name[0-9A-Z_],S,String(ASCII)[^`~{}]],T,DateTime(17),U,Upper(ASCII)[^ `~{}]],V,(ASCII)[^ ],Z,[A-Z]";
    public readonly string check2_type1_float_s = "F,Float";
    public readonly string check2_type1_int_s = "+,{Numeric}[0-9],-,{Numeric}-[0-9]";
    public readonly string check2_type1_datetime_s = "E,DateTime";
    public readonly string check2_type2_nchar_s = ",Normal,I,[^IO],L,[a-z],K,Kana,*,Display *,X,[^{}]";
    public readonly string type2_nchar_s = "K";
    public readonly string check2_type2_char_s = ",Normal,I,[^IO],L,[a-z],*,Display *,X,[^{}]";
    public string begin_program_s = "NOT";
    public string page_sw_s = string.Empty;
    public char prog_c = ' ';
    public int db_cancel = -1;
    /// <summary>
    /// common_a is filled by common_set and common_counter, fix_a and sw_a by init_fix and init_sw,
    /// and lang_name_a and lang_a are parallel lists of language keys and texts built by lang().
    /// </summary>
    public ArrayList common_a = new ArrayList();
    public ArrayList fix_a = new ArrayList();
    public ArrayList sw_a = new ArrayList();
    public ArrayList person_a = new ArrayList();
    public ArrayList lang_a = new ArrayList();
    public ArrayList lang_name_a = new ArrayList();
    public ArrayList program_a = new ArrayList();
    public ArrayList program_name_a = new ArrayList();
    /// <summary>
    /// Focus states; sw_focus starts at FOCUS_START (-2).
    /// </summary>
    public readonly int FOCUS_START = -2;
    public readonly int FOCUS_OFF = -1;
    public readonly int FOCUS_ON_TO_ON = 1;
    public readonly int FOCUS_MOUSE_MOVE = 2;
    public readonly int SW_ON = 1;
    public readonly int SW_ERROR = 5;
    public readonly int SW_ABORT = 9;
    /// <summary>
    /// Created by its field initializer, which runs before either constructor body, so set_db and
    /// sql_char can use it as soon as construction ends.
    /// </summary>
    public ic_db db_o = new ic_db();
    /// <summary>
    /// read_program loads the menu file for 'M' and reads the job's programs from the database for
    /// any other value.
    /// </summary>
    public char program_c = 'M';
    public string window_s = "00";
    public string pass_date_s = string.Empty;
    /// <summary>
    /// Kind codes returned by kind_code; form_length maps them to half-width cells as HALF 1, FULL
    /// 2, KANA 1 and SURROGATE 2.
    /// </summary>
    public readonly int HALF = 1;
    public readonly int FULL = 2;
    public readonly int KANA = 3;
    public readonly int SURROGATE = 4;
    public int sw_focus = -2;
    public int font_org_i = 12;
    public string text_s = string.Empty;
    public string time_s = string.Empty;
    public string font_org_s = "MS Gothic";
    public string font_s = "MS Gothic";
    public string menu0_s = "ZZZZ";
    public string menu1_s = "00";
    public string menu2_s = "00";
    public string menu3_s = "00";
    /// <summary>
    /// These colour indexes match the order of brush_ox in the two-argument constructor and the
    /// letters of color_s, so BACKCOLOR 2 is the system Control colour brush.
    /// </summary>
    public readonly int LIGHTGRAY = 1;
    public readonly int BACKCOLOR = 2;
    public readonly int DARKGRAY = 3;
    public readonly int BLACK = 4;
    public readonly int YELOW = 5;
    public readonly int RED = 6;
    public readonly int GREEN = 7;
    public readonly int BLUE = 8;
    private string window_file_s = string.Empty;
    /// <summary>
    /// Letter n of this string selects brush_ox[n]; its 11 letters match the 11 brushes created by
    /// the two-argument constructor.
    /// </summary>
    private readonly string color_s = "WLNDXYRGBEP";
    /// <summary>
    /// log_file keeps the first file name it receives here and ignores the names passed on later
    /// calls; log_add_s holds the write mode for the next entry.
    /// </summary>
    private string log_file_s = string.Empty;
    private string log_add_s = "OT";

    /// <summary>
    /// Runs only set(), so brush_ox, font_o, window_write_o and form_o stay null; brush,
    /// window_begin and title_bar need the two-argument constructor.
    /// </summary>
    public ic_z()
    {
        set();
    }

    /// <summary>
    /// Runs set() first and then creates the GUI resources, the window slot writer and the two
    /// login fields.
    /// </summary>
    public ic_z(ic_sc i_sc_o, ic_form i_form_o)
    {
        set();
        window_write_o = new ic_write(this);
        form_x_desktop = X_MAX;
        form_y_desktop = Y_MAX;
        sc_o = i_sc_o;
        form_o = i_form_o;
        font_o = new System.Drawing.Font(font_org_s, (float)font_org_i);
        font_s = font_org_s;
        // Index order must match color_s and the colour constants, since brush() looks the letter
        // up in color_s and returns the brush at the same position.
        brush_ox = new System.Drawing.Brush[11];
        brush_ox[0] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));
        brush_ox[1] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(224, 224, 224));
        brush_ox[2] = new System.Drawing.SolidBrush(System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control));
        brush_ox[3] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, 128, 128));
        brush_ox[4] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0));
        brush_ox[5] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 128));
        brush_ox[6] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 128, 192));
        brush_ox[7] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, 255, 128));
        brush_ox[8] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, 192, 255));
        brush_ox[9] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 191, 127));
        brush_ox[10] = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(192, 128, 255));
        // The two login fields start without a column; lang() sets their column positions once it
        // has measured the PERSON and PASSWORD label texts.
        security_a.Add(new ic_data("ZZZZ_PERSON", string.Empty, "S", 2, 0, 8, 8, 1, this));
        security_a.Add(new ic_data("ZZZZ_PASSWORD", string.Empty, "S", 2, 0, 16, 16, 1, this));
    }

    /// <summary>
    /// Fills the identity fields shared by both constructors and creates the sql, socket and
    /// StringFormat helpers; sql_o receives this instance, so it can read the fields set above it.
    /// </summary>
    private void set()
    {
        VERSION_S = string.Empty + ic_version.version1 + "." + ic_version.version2;
        IV_S = "I" + ic_version.version1;
        SERVICE_NAME_S = IV_S + "SRVC";
        server_name_s = Environment.MachineName.ToUpper();
        // computer_s is the upper-cased machine name with '-' replaced by '_', so "web-01" becomes
        // "WEB_01".
        computer_s = server_name_s.Replace('-', '_');
        os_drive_s = "/home";
        os_ver_s = Environment.OSVersion.ToString();
        // The executable name is the command line up to its first space, with surrounding double
        // quotes trimmed; with no space the whole command line is used.
        int space_ix = Environment.CommandLine.IndexOf(' ');
        if (-1 == space_ix)
        {
            exe_name_s = Environment.CommandLine.Trim(new char[] { '"' });
        }
        else
        {
            exe_name_s = Environment.CommandLine.Substring(0, space_ix).Trim(new char[] { '"' });
        }
        exe_path_s = Environment.CurrentDirectory;
        sql_o = new ic_sql(this);
        socket_o = new ic_socket();
        sf_o = new System.Drawing.StringFormat();
    }

    /// <summary>
    /// Linear search of color_s for the letter; a letter not in color_s falls back to the BACKCOLOR
    /// brush instead of failing.
    /// </summary>
    public System.Drawing.Brush brush(char i_color_c)
    {
        for (int ix = 0; color_s.Length > ix; ix++)
        {
            if (i_color_c == color_s[ix])
            {
                return brush_ox[ix];
            }
        }
        return brush_ox[BACKCOLOR];
    }

    /// <summary>
    /// Strips one leading '&amp;' and one trailing '.', so "&amp;T1." gives "T1"; inputs such as
    /// "&amp;" or "." give an empty string.
    /// </summary>
    public string alias(string i_alias_s)
    {
        int begin = 0;
        int end = 0;
        if (i_alias_s.StartsWith("&"))
        {
            begin = 1;
        }
        if (i_alias_s.EndsWith("."))
        {
            end = 1;
        }
        return i_alias_s.Substring(begin, i_alias_s.Length - begin - end);
    }

    /// <summary>
    /// For "X.NAME" returns the part before the first dot with one leading 'S' removed, so
    /// "SX.NAME" gives "X"; a name without a dot gets the current table alias from program_o.
    /// </summary>
    public string set_alias(string i_name_s)
    {
        string[] names = i_name_s.Split(new char[] { '.' });
        if (1 == names.Length)
        {
            return program_o.table_alias_s;
        }
        return !names[0].Trim().StartsWith("S") ? names[0].Trim() : names[0].Trim().Substring(1);
    }

    /// <summary>
    /// Counts the leading '@', '*', '&amp;' and '#' marks of the field's alias into the ref
    /// counters and stops at the first other character. The rest, minus one trailing '.', is the
    /// alias, so "@@&amp;T1." gives o_at 2, o_amp 1 and "T1". An empty rest falls back to set_alias
    /// on the field name.
    /// </summary>
    public string alias(ref int o_sya, ref int o_at, ref int o_ast, ref int o_amp, ic_data i_data_o)
    {
        o_sya = o_ast = o_at = o_amp = 0;
        int ix = 0;
        for (; i_data_o.alias_s.Length > ix; ix++)
        {
            if ('@' == i_data_o.alias_s[ix])
            {
                o_at++;
            }
            else if ('*' == i_data_o.alias_s[ix])
            {
                o_ast++;
            }
            else if ('&' == i_data_o.alias_s[ix])
            {
                o_amp++;
            }
            else if ('#' == i_data_o.alias_s[ix])
            {
                o_sya++;
            }
            else
            {
                break;
            }
        }
        string alias_s = i_data_o.alias_s.Substring(ix, i_data_o.alias_s.Length - ix - (i_data_o.alias_s.EndsWith(".") ? 1 : 0));
        if (string.Empty == alias_s)
        {
            alias_s = set_alias(i_data_o.name_s);
        }
        return string.Empty != alias_s ? alias_s : set_alias(i_data_o.name_s);
    }

    /// <summary>
    /// Builds one WHERE condition for a field. Numeric, float and datetime types default to
    /// "&gt;=", and other types to LIKE in mode "L" (value followed by '%'). mark2_c 'O' forces
    /// "=", a non-empty mark3_s is used as the operator itself, and mark3_s "L", "I" or "E" selects
    /// LIKE with that mode. A char field "SX.CODE" holding "AB" with no marks gives "X.CODE LIKE
    /// 'AB%'", with db_o.n_s before the quote when the field is a national-character type.
    /// </summary>
    public string set_where(ic_data i_data_o)
    {
        string op_s;
        string like_s = string.Empty;
        if (equal(i_data_o.type1_s[0], '+', '-', 'F'))
        {
            op_s = ">=";
        }
        else if ('E' == i_data_o.type1_s[0])
        {
            op_s = ">=";
        }
        else
        {
            op_s = " LIKE ";
            like_s = "L";
        }
        if ('O' == i_data_o.mark2_c)
        {
            op_s = "=";
            like_s = string.Empty;
        }
        if (string.Empty != i_data_o.mark3_s)
        {
            op_s = i_data_o.mark3_s;
            like_s = string.Empty;
        }
        if (equal(i_data_o.mark3_s, "L", "I", "E"))
        {
            op_s = " LIKE ";
            like_s = i_data_o.mark3_s;
        }
        // The left side comes from set_alias_name and the right side from sql_data, which adds the
        // quotes and the '%' wildcards for the chosen LIKE mode.
        return set_alias_name(i_data_o.name_s) + op_s + sql_data(i_data_o, like_s);
    }

    /// <summary>
    /// Qualifies a column with its table alias: a bare name gets program_o.table_alias_s, and a
    /// dotted name keeps its first part (one leading 'S' removed) and its last part, so "T.A.CODE"
    /// gives "T.CODE".
    /// </summary>
    public string set_alias_name(string i_name_s)
    {
        string[] names = i_name_s.Split(new char[] { '.' });
        if (1 == names.Length)
        {
            return program_o.table_alias_s + "." + i_name_s.Trim();
        }
        return (!names[0].Trim().StartsWith("S") ? names[0].Trim() : names[0].Trim().Substring(1)) + "." + names[names.Length - 1].Trim();
    }

    public string check_and(string i_check_s, string i_check63_s, string i_check64_s, string i_check65_s, string i_check66_s)
    {
        // The first check string is dropped for LISTBOX21, LISTBOX22 and SECTION2. The rest are
        // joined with no separator and trimmed, so an empty result yields no " AND(...)" at all.
        string check_s = ((!equal(i_check_s, "LISTBOX21", "LISTBOX22", "SECTION2") ? i_check63_s : string.Empty) + i_check64_s + i_check65_s + i_check66_s).Trim();
        return string.Empty != check_s ? " AND(" + check_s + ")" : string.Empty;
    }

    public void beep()
    {
        System.Media.SystemSounds.Beep.Play();
    }

    /// <summary>
    /// Returns 0 on success and 5 with the directory in err_s when SetCurrentDirectory throws.
    /// </summary>
    public int change_dir(string i_s)
    {
        try
        {
            System.IO.Directory.SetCurrentDirectory(i_s);
        }
        catch
        {
            err_s = "CHANGE_DIR{" + i_s + "}";
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Computes a modulo-43 check character. Each input character, upper-cased, contributes its
    /// position in code_s, so "AB" gives 10 + 11 = 21 and returns "L". Any character outside code_s
    /// makes the result empty.
    /// </summary>
    public string code39(string i_s)
    {
        string code_s = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        int pos;
        int sum = 0;
        foreach (char input_c in i_s)
        {
            if (-1 != (pos = code_s.IndexOf(char.ToUpper(input_c))))
            {
                sum += pos;
            }
            else
            {
                return string.Empty;
            }
        }
        if (43 <= sum)
        {
            sum %= 43;
        }
        return code_s[sum].ToString();
    }

    /// <summary>
    /// Inserts thousands separators into the integer part of a number string and keeps the sign and
    /// decimals as they are. "1234567.89" starts with count = 7 % 3 = 1, so a comma follows the
    /// first digit and then every third digit until the '.', giving "1,234,567.89". "-1234" gives
    /// "-1,234". Inputs of three or fewer integer digits are returned unchanged.
    /// </summary>
    public string comma(string i_s)
    {
        string out_s = string.Empty;
        int ix = i_s.LastIndexOf('.');
        if (-1 == ix)
        {
            ix = i_s.Length;
        }
        if (1 < i_s.Length && '-' == i_s[0])
        {
            ix--;
        }
        // count is the number of commas needed; only when it is positive does it become the size
        // of the first digit group, 3 when the integer length is a multiple of 3.
        int count = (ix - 1) / 3;
        if (0 < count)
        {
            count = ix % 3;
            if (0 == count)
            {
                count = 3;
            }
            for (ix = 0; i_s.Length > ix; ix++)
            {
                out_s += i_s[ix];
                // Reaching the last character or the character before '.' sets count to -1, which
                // stops further commas so decimals stay ungrouped.
                if (ix + 1 == i_s.Length || '.' == i_s[ix + 1])
                {
                    count = -1;
                }
                if (-1 != count && '-' != i_s[ix])
                {
                    count--;
                }
                if (0 == count)
                {
                    out_s += ",";
                    count = 3;
                }
            }
        }
        else
        {
            out_s = i_s;
        }
        return out_s;
    }

    /// <summary>
    /// Runs the text through "sh -i -c" and waits for it to finish; process returns 5, with the
    /// message in err_s, when ".." path segments are present or the start fails.
    /// </summary>
    public int command(string i_s)
    {
        return process("sh", "-i -c \"" + i_s + "\"", true);
    }

    /// <summary>
    /// Returns false with a reason in err_s, or true. When menu_permission_s is not "ZZZZ", i_sw 1
    /// is refused outright and other calls need menu_security_s "A". Separately, i_sw 0 needs
    /// menu_kind_s "INPUT", and menu_security_s "X" is refused in every case.
    /// </summary>
    public bool menu_check(string i_s, int i_sw)
    {
        if ("ZZZZ" != menu_permission_s)
        {
            if (1 == i_sw)
            {
                err_s = "(" + i_s + ") _MENU_PERMISSION != 'ZZZZ'";
                return false;
            }
            if ("A" != menu_security_s)
            {
                err_s = "(" + i_s + ")_MENU_SECURYTY != 'A'";
                return false;
            }
        }
        if (0 == i_sw && "INPUT" != menu_kind_s)
        {
            err_s = "(" + i_s + ") _MENU_KIND != 'INPUT'";
            return false;
        }
        if ("X" == menu_security_s)
        {
            err_s = "(" + i_s + ") _MENU_SECURITY = 'X'";
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds a "_COUNTER" entry and then edits element 0, so common_a must be empty beforehand for
    /// the new entry to be the one that gets the 3-wide "+" type.
    /// </summary>
    public void common_counter()
    {
        common_a.Add(new ic_data("_COUNTER", this));
        ((ic_data)common_a[0]).length0 = 3;
        ((ic_data)common_a[0]).length1 = 3;
        ((ic_data)common_a[0]).type1_s = "+";
    }

    /// <summary>
    /// Updates the data of the entry named i_1_s, or appends a new one when no entry has that name,
    /// and returns the entry; names match case-sensitively.
    /// </summary>
    public ic_data common_set(string i_1_s, string i_2_s)
    {
        for (int ix = 0; common_a.Count > ix; ix++)
        {
            if (i_1_s == ((ic_data)common_a[ix]).name_s)
            {
                ((ic_data)common_a[ix]).data_s = i_2_s;
                return (ic_data)common_a[ix];
            }
        }
        common_a.Add(new ic_data(i_1_s, i_2_s, string.Empty, this));
        return (ic_data)common_a[common_a.Count - 1];
    }

    /// <summary>
    /// Splits at the first '=': "Lang = ja" gives name "LANG" and value "ja". Without '=' the whole
    /// text, trimmed and upper-cased, becomes the name, the value is empty and false is returned.
    /// </summary>
    public bool name_value(ref string o_name_s, ref string o_value_s, string i_s)
    {
        int ix;
        if (-1 == (ix = i_s.IndexOf('=')))
        {
            o_name_s = i_s.Trim().ToUpper();
            o_value_s = string.Empty;
            return false;
        }
        o_name_s = i_s.Substring(0, ix).Trim().ToUpper();
        o_value_s = i_s.Substring(ix + 1).Trim();
        return true;
    }

    /// <summary>
    /// Compares two values by type and sets o_s to "=", "&lt;" or "&gt;", or leaves "?" on a parse
    /// failure. It returns 9 when either value fails to parse, 0 when the switch for the found
    /// relation is 1, and 1 otherwise. For example "10" and "9" of type '+' give o_s "&gt;" and
    /// return 0 when i_sw_great is 1.
    /// </summary>
    public int compare(ref string o_s, string i_1_s, char i_type_c, int i_sw_great, int i_sw_equal, int i_sw_less, string i_2_s)
    {
        decimal decimal1 = 0m;
        decimal decimal2 = 0m;
        double double1 = 0d;
        double double2 = 0d;
        int result;
        o_s = "?";
        if (equal(i_type_c, '+', '-'))
        {
            // Both sides are parsed with type '-' so negatives are accepted, and empty text counts
            // as 0 through to_decimal.
            if (!to_decimal(ref decimal1, i_1_s, '-', 1))
            {
                return 9;
            }
            if (!to_decimal(ref decimal2, i_2_s, '-', 1))
            {
                return 9;
            }
            result = decimal1 == decimal2 ? 0 : (decimal1 < decimal2 ? -1 : 1);
        }
        else if ('F' == i_type_c)
        {
            if (!to_double(ref double1, i_1_s, 1))
            {
                return 9;
            }
            if (!to_double(ref double2, i_2_s, 1))
            {
                return 9;
            }
            result = double1 == double2 ? 0 : (double1 < double2 ? -1 : 1);
        }
        else
        {
            // Text comparison ignores trailing spaces and orders by code unit, not by culture.
            i_1_s = i_1_s.TrimEnd();
            i_2_s = i_2_s.TrimEnd();
            result = i_1_s == i_2_s ? 0 : (0 > string.CompareOrdinal(i_1_s, i_2_s) ? -1 : 1);
        }
        if (0 == result)
        {
            o_s = "=";
            return 1 == i_sw_equal ? 0 : 1;
        }
        if (0 > result)
        {
            o_s = "<";
            return 1 == i_sw_less ? 0 : 1;
        }
        o_s = ">";
        return 1 == i_sw_great ? 0 : 1;
    }

    /// <summary>
    /// Fills i_a with the fields of one line. Kinds ending in "CSV" split at commas outside double
    /// quotes; any other kind splits at tabs with no unquoting. For a,"b,c", the result is "a",
    /// "b,c" and a final empty field. An empty line gives one empty field.
    /// </summary>
    public void csv_in(ArrayList i_a, string i_s, string i_kind_s)
    {
        int pos;
        int start;
        int quote = 0;
        i_a.Clear();
        i_kind_s = i_kind_s.ToUpper();
        if (i_kind_s.EndsWith("CSV"))
        {
            start = pos = 0;
            for (; ; )
            {
                if (i_s.Length <= pos || (',' == i_s[pos] && 0 == quote))
                {
                    string item_s = i_s.Substring(start, pos - start).Trim();
                    // Each CSV field is trimmed, loses one pair of surrounding quotes, and has
                    // doubled quotes collapsed to one.
                    if (1 < item_s.Length && '"' == item_s[0] && '"' == item_s[item_s.Length - 1])
                    {
                        item_s = item_s.Substring(1, item_s.Length - 2);
                    }
                    item_s = item_s.Replace("\"\"", "\"");
                    i_a.Add(item_s);
                    if (i_s.Length <= pos)
                    {
                        break;
                    }
                    start = pos + 1;
                    // A comma at the very end adds one empty trailing field, which the loop would
                    // otherwise never reach.
                    if (i_s.Length <= start)
                    {
                        i_a.Add(string.Empty);
                        break;
                    }
                }
                else if ('"' == i_s[pos])
                {
                    quote = 0 == quote ? 1 : 0;
                }
                pos++;
            }
        }
        else
        {
            foreach (string item_s in i_s.Split(new char[] { '\t' }))
            {
                i_a.Add(item_s);
            }
        }
    }

    /// <summary>
    /// Returns one field ready for output and sets o_s to the separator to write after it. CR and
    /// LF become '?' so a field never breaks the line. In CSV mode a field containing a comma or a
    /// quote is quoted with inner quotes doubled, so say "hi" becomes "say ""hi""" inside quotes.
    /// </summary>
    public string csv_out(ref string o_s, string i_s, string i_kind_s)
    {
        i_kind_s = i_kind_s.ToUpper();
        i_s = i_s.Replace('\r', '?').Replace('\n', '?');
        if (i_kind_s.EndsWith("CSV"))
        {
            o_s = ",";
            if (-1 != i_s.IndexOfAny(",\"".ToCharArray()))
            {
                return "\"" + i_s.Replace("\"", "\"\"") + "\"";
            }
        }
        else
        {
            o_s = "\t";
        }
        return i_s;
    }

    /// <summary>
    /// Normalises an 8-character yyyymmdd date. Non-digits become '0', the month is clamped to 01
    /// to 12 and the day to the month's last day, with February 29 allowed only in leap years.
    /// "20230231" becomes "20230228", and "abc" becomes "00000101". A tens digit above 3 becomes
    /// day 30 even in long months.
    /// </summary>
    public string date(string i_s)
    {
        char[] date_c = new char[] { '0', '0', '0', '0', '0', '0', '0', '0' };
        for (int ix = 0; 8 > ix && i_s.Length > ix; ix++)
        {
            if ('0' <= i_s[ix] && '9' >= i_s[ix])
            {
                date_c[ix] = i_s[ix];
            }
        }
        // Month digits: a tens digit above 1 becomes 1, month 1x is capped at 12, and month 00
        // becomes 01.
        if ('1' < date_c[4])
        {
            date_c[4] = '1';
        }
        if ('1' == date_c[4])
        {
            if ('2' < date_c[5])
            {
                date_c[5] = '2';
            }
        }
        else if ('0' == date_c[5])
        {
            date_c[5] = '1';
        }
        // Day tens above 2 become 29 for February and 30 otherwise; day 31 then becomes 30 for
        // months 04, 06, 09 and 11 and stays 31 for the others.
        if ('2' < date_c[6])
        {
            if ('0' == date_c[4] && '2' == date_c[5])
            {
                date_c[6] = '2';
                date_c[7] = '9';
            }
            else
            {
                date_c[6] = '3';
            }
        }
        if ('0' == date_c[6])
        {
            if ('0' == date_c[7])
            {
                date_c[7] = '1';
            }
        }
        else if ('3' == date_c[6] && '0' < date_c[7])
        {
            if (equal(date_c[5], '4', '6', '9') || ('1' == date_c[4] && '1' == date_c[5]))
            {
                date_c[7] = '0';
            }
            else
            {
                date_c[7] = '1';
            }
        }
        // Leap test on the 4-digit year: divisible by 400, or by 4 but not by 100; other years
        // turn February 29 into 28.
        if ('0' == date_c[4] && '2' == date_c[5] && '2' == date_c[6] && '9' == date_c[7])
        {
            int year = Convert.ToInt32(new string(date_c).Substring(0, 4));
            if (!(0 == year % 400 || (0 != year % 100 && 0 == year % 4)))
            {
                date_c[7] = '8';
            }
        }
        return new string(date_c);
    }

    /// <summary>
    /// With i_i 0 the result is compact, "yyyyMMddHHmmssfff"; any other value gives "yyyy-MM-dd
    /// HH:mm:ss.fff". An exact midnight with zero milliseconds drops the time part, leaving only
    /// the date.
    /// </summary>
    public string datetime(DateTime i_o, int i_i)
    {
        string date_sep_s = string.Empty;
        string space_s = string.Empty;
        string time_sep_s = string.Empty;
        string dot_s = string.Empty;
        if (0 != i_i)
        {
            date_sep_s = "-";
            space_s = " ";
            time_sep_s = ":";
            dot_s = ".";
        }
        return i_o.Year.ToString("d4") + date_sep_s + i_o.Month.ToString("d2") + date_sep_s + i_o.Day.ToString("d2") + (0 == i_o.Hour && 0 == i_o.Minute && 0 == i_o.Second && 0 == i_o.Millisecond ? string.Empty : space_s + i_o.Hour.ToString("d2") + time_sep_s + i_o.Minute.ToString("d2") + time_sep_s + i_o.Second.ToString("d2") + dot_s + i_o.Millisecond.ToString("d3"));
    }

    /// <summary>
    /// Reformats a compact "yyyyMMdd[HHmm[ss[fff]]]" string for display or SQL. i_sw 0 adds no
    /// separators, 1 uses date_sep_s, and 2 uses '-' and forces year-first order. With date_ymd_s
    /// "D" and i_sw 1, "20240315" becomes "15-03-2024". Input shorter than 8 characters is returned
    /// as given.
    /// </summary>
    public string datetime_edit(string i_s, int i_sw)
    {
        string edit_s = string.Empty;
        string sep_s = string.Empty;
        string space_s = string.Empty;
        string colon_s = string.Empty;
        string dot_s = string.Empty;
        if (0 != i_sw)
        {
            sep_s = 1 != i_sw ? "-" : date_sep_s;
            space_s = " ";
            colon_s = ":";
            dot_s = ".";
        }
        if (8 > i_s.Length)
        {
            return i_s;
        }
        if ("Y" == date_ymd_s || 2 == i_sw)
        {
            edit_s = string.Empty + i_s[0] + i_s[1] + i_s[2] + i_s[3] + sep_s + i_s[4] + i_s[5] + sep_s + i_s[6] + i_s[7];
        }
        else if ("M" == date_ymd_s)
        {
            edit_s = string.Empty + i_s[4] + i_s[5] + sep_s + i_s[6] + i_s[7] + sep_s + i_s[0] + i_s[1] + i_s[2] + i_s[3];
        }
        else
        {
            edit_s = string.Empty + i_s[6] + i_s[7] + sep_s + i_s[4] + i_s[5] + sep_s + i_s[0] + i_s[1] + i_s[2] + i_s[3];
        }
        // Time parts are added only when their digits are present: HH:mm after 12 characters, :ss
        // after 14 and .fff after 17.
        if (11 < i_s.Length)
        {
            edit_s = edit_s + space_s + i_s[8] + i_s[9] + colon_s + i_s[10] + i_s[11];
        }
        if (13 < i_s.Length)
        {
            edit_s = edit_s + colon_s + i_s[12] + i_s[13];
        }
        if (16 < i_s.Length)
        {
            edit_s = edit_s + dot_s + i_s[14] + i_s[15] + i_s[16];
        }
        return edit_s;
    }

    /// <summary>
    /// Returns 5 with "(..) found" in err_s when the text contains "../" or "..\", and 0 otherwise;
    /// process runs this on both of its arguments.
    /// </summary>
    public int dot_dot_check(string i_s)
    {
        if (-1 != i_s.IndexOf("..\\") || -1 != i_s.IndexOf("../"))
        {
            err_s = "(..) found";
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Returns the trimmed text after the last '.', or the whole trimmed text when there is no dot,
    /// because LastIndexOf's -1 plus 1 is 0.
    /// </summary>
    public string dot_string(string i_s)
    {
        return i_s.Substring(i_s.LastIndexOf('.') + 1).Trim();
    }

    /// <summary>
    /// Number of code units drawn as one glyph at i_i: 2 for a surrogate, otherwise 1 plus any
    /// combining marks that follow.
    /// </summary>
    public int draw_string_len(string i_s, int i_i)
    {
        if (SURROGATE == kind_code(i_s[i_i]))
        {
            return 2;
        }
        int len = 1;
        while (i_i + len < i_s.Length && UNION == kind_code(i_s[i_i + len]))
        {
            len++;
        }
        return len;
    }

    public void text_renderer(System.Drawing.Graphics i_g, string i_s, System.Drawing.Font i_f, System.Drawing.Color i_color, float i_x, float i_y, float i_xx, float i_yy)
    {
        // NoPrefix keeps '&' as a literal character instead of a mnemonic underline.
        System.Windows.Forms.TextRenderer.DrawText(i_g, i_s, i_f, new System.Drawing.Rectangle((int)i_x, (int)i_y, (int)i_xx, (int)i_yy), i_color, System.Windows.Forms.TextFormatFlags.NoPrefix);
    }

    /// <summary>
    /// Replaces each ?name? placeholder with the value that program_o.set_data returns for that
    /// name. Values inside single quotes pass through sql_string, so 'O'Neil' becomes 'O''Neil'. On
    /// failure it keeps going, copies the placeholder through unchanged, and stores the first error
    /// message in err_s before returning false.
    /// </summary>
    public bool edit(ref string o_s, string i_s)
    {
        bool ok_b = true;
        int start = 0;
        int ix;
        int quote = 0;
        string name_s = string.Empty;
        string value_s = string.Empty;
        string err_msg_s = string.Empty;
        o_s = string.Empty;
        char type_c = ' ';
        for (ix = 0; i_s.Length > ix; ix++)
        {
            if ('\'' == i_s[ix])
            {
                quote = 0 == quote ? 1 : 0;
            }
            else if ('?' == i_s[ix])
            {
                o_s = o_s + i_s.Substring(start, ix - start);
                start = ix;
                // A '?' with no closing partner stops the scan; the unconsumed text, from the
                // opening '?' on, is appended after the loop.
                if (-1 == (ix = i_s.IndexOf('?', start + 1)))
                {
                    if (string.Empty == err_msg_s)
                    {
                        err_msg_s = "? not Even";
                    }
                    ok_b = false;
                    break;
                }
                name_s = i_s.Substring(start + 1, ix - start - 1);
                if (string.Empty == name_s || !program_o.set_data(ref value_s, ref type_c, name_s))
                {
                    if (string.Empty == err_msg_s)
                    {
                        if (string.Empty == name_s)
                        {
                            err_msg_s = "data name is space";
                        }
                        else
                        {
                            err_msg_s = err_s;
                        }
                    }
                    ok_b = false;
                    o_s = o_s + i_s.Substring(start, ix - start + 1);
                }
                else
                {
                    // An empty numeric value becomes "0", and an empty value placed directly
                    // between two quotes becomes one space, so the SQL never holds an empty
                    // literal.
                    if (string.Empty == value_s && equal(type_c, '+', '-'))
                    {
                        value_s = "0";
                    }
                    if (string.Empty == value_s && 0 < o_s.Length && '\'' == o_s[o_s.Length - 1] && ix + 1 < i_s.Length && '\'' == i_s[ix + 1])
                    {
                        value_s = " ";
                    }
                    o_s = o_s + (1 != quote ? value_s : sql_string(value_s));
                }
                start = ix + 1;
                if (start >= i_s.Length)
                {
                    break;
                }
            }
        }
        if (start < i_s.Length)
        {
            o_s = o_s + i_s.Substring(start);
        }
        if (!ok_b)
        {
            err_s = err_msg_s;
        }
        return ok_b;
    }

    public bool equal_left(string i_1_s, string i_2_s)
    {
        int index = 0;
        return equal_left(ref index, i_1_s, i_2_s);
    }

    /// <summary>
    /// Skips characters up to and including space from o_index, then tests case-insensitively
    /// whether the rest starts with i_1_s. On success o_index moves past the match. For example, "
    /// select x" with "SELECT" moves o_index from 0 to 8. Only whitespace left returns false.
    /// </summary>
    public bool equal_left(ref int o_index, string i_1_s, string i_2_s)
    {
        int ix = o_index;
        for (; ; )
        {
            if (i_2_s.Length <= ix)
            {
                return false;
            }
            if (' ' < i_2_s[ix])
            {
                break;
            }
            ix++;
        }
        if (!i_2_s.Substring(ix).ToUpper().StartsWith(i_1_s.ToUpper()))
        {
            return false;
        }
        o_index = ix + i_1_s.Length;
        return true;
    }

    /// <summary>
    /// Loads fix_a through sql_o.select_etc with the "@" selector; any non-zero result is reported
    /// as false.
    /// </summary>
    public bool init_fix()
    {
        if (0 != sql_o.select_etc(fix_a, "@"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true when the named entry was added or its data changed, and false when it already
    /// held the same data.
    /// </summary>
    public bool set_name_data(ArrayList i_a, string i_name_s, string i_data_s)
    {
        ic_data data_o = new ic_data();
        if (get_name(ref data_o, i_a, i_name_s))
        {
            if (i_data_s == data_o.data_s)
            {
                return false;
            }
            data_o.data_s = i_data_s;
            return true;
        }
        i_a.Add(new ic_data(i_name_s, i_data_s, string.Empty, this));
        return true;
    }

    public bool get_name_add(ref ic_data o_data_o, ArrayList i_a, string i_name_s)
    {
        int index = 0;
        return get_name(ref index, ref o_data_o, i_a, i_name_s, 1);
    }

    public bool get_name_add(ref int o_i, ref ic_data o_data_o, ArrayList i_a, string i_name_s)
    {
        return get_name(ref o_i, ref o_data_o, i_a, i_name_s, 1);
    }

    public bool get_name(ref ic_data o_data_o, ArrayList i_a, string i_name_s)
    {
        int index = 0;
        return get_name(ref index, ref o_data_o, i_a, i_name_s, 0);
    }

    public bool get_name(ref int o_i, ref ic_data o_data_o, ArrayList i_a, string i_name_s)
    {
        return get_name(ref o_i, ref o_data_o, i_a, i_name_s, 0);
    }

    /// <summary>
    /// Linear search from o_i for an exact name match, so a caller can resume after a previous hit
    /// by passing o_i + 1. With i_sw 1 a missing name is appended, and o_i is left equal to the new
    /// entry's index. Without it, o_data_o becomes null and o_i becomes -1.
    /// </summary>
    private bool get_name(ref int o_i, ref ic_data o_data_o, ArrayList i_a, string i_name_s, int i_sw)
    {
        while (i_a.Count > o_i)
        {
            if (i_name_s == ((ic_data)i_a[o_i]).name_s)
            {
                o_data_o = (ic_data)i_a[o_i];
                return true;
            }
            o_i++;
        }
        if (1 == i_sw)
        {
            i_a.Add(o_data_o = new ic_data(i_name_s, string.Empty, string.Empty, this));
            return true;
        }
        o_data_o = null;
        o_i = -1;
        return false;
    }

    /// <summary>
    /// Loads sw_a through sql_o.select_etc with the "%" selector, like init_fix does for fix_a.
    /// </summary>
    public bool init_sw()
    {
        if (0 != sql_o.select_etc(sw_a, "%"))
        {
            return false;
        }
        return true;
    }

    public bool find_char(char i_c, string i_s)
    {
        return -1 != i_s.IndexOf(i_c);
    }

    /// <summary>
    /// Searches from o_i for i_find_s outside single quotes and outside parentheses. Two whitespace
    /// or control characters match each other, so " AND " also matches tab-separated text. On a
    /// match o_i moves past it and any following whitespace, and that position is returned. -1 is
    /// returned when nothing follows, including a match at the very end.
    /// </summary>
    public int find_string(ref int o_i, string i_s, string i_find_s)
    {
        int depth = 0;
        int quote = 0;
        while (i_s.Length > o_i)
        {
            if ('\'' == i_s[o_i])
            {
                quote = 0 == quote ? 1 : 0;
            }
            if (0 == quote)
            {
                if ('(' == i_s[o_i])
                {
                    depth++;
                }
                if (')' == i_s[o_i])
                {
                    depth--;
                }
                if (0 == depth)
                {
                    int ix;
                    for (ix = 0; i_find_s.Length > ix; ix++)
                    {
                        if (ix + o_i >= i_s.Length || (i_find_s[ix] != i_s[ix + o_i] && (' ' < i_find_s[ix] || ' ' < i_s[ix + o_i])))
                        {
                            break;
                        }
                    }
                    if (i_find_s.Length <= ix)
                    {
                        o_i += ix;
                        while (i_s.Length > o_i && ' ' >= i_s[o_i])
                        {
                            o_i++;
                        }
                        break;
                    }
                }
            }
            o_i++;
        }
        if (i_s.Length > o_i)
        {
            return o_i;
        }
        return -1;
    }

    /// <summary>
    /// Width in half-width cells for one character: combining mark 0, Latin-1 and half-width kana
    /// 1, other characters and surrogates 2.
    /// </summary>
    public int form_length(char i_c)
    {
        int kind = kind_code(i_c);
        if (3 > kind)
        {
            return kind;
        }
        if (3 == kind)
        {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// When i_c is a surrogate, the caller's index is also moved past the second half of the pair,
    /// so callers looping by index count a pair once.
    /// </summary>
    public int form_length(ref int i_i, char i_c)
    {
        if (char.IsSurrogate(i_c))
        {
            i_i++;
        }
        return form_length(i_c);
    }

    public int form_length(string i_s)
    {
        return form_length(i_s, i_s.Length);
    }

    /// <summary>
    /// Sums the widths of the first i_i code units; the string "aあ" gives 1 + 2 = 3.
    /// </summary>
    public int form_length(string i_s, int i_i)
    {
        int width = 0;
        for (int ix = 0; i_i > ix && i_s.Length > ix; ix++)
        {
            width += form_length(ref ix, i_s[ix]);
        }
        return width;
    }

    public int form_position(string i_s, int i_i)
    {
        int length = 0;
        return form_position_sub(ref length, i_s, i_i);
    }

    /// <summary>
    /// Walks characters until the accumulated width reaches i_i and returns the code-unit index
    /// reached, with the width in i_length. Surrogate pairs advance by 2, and other characters also
    /// take along any combining marks that follow them.
    /// </summary>
    public int form_position_sub(ref int i_length, string i_s, int i_i)
    {
        int ix;
        i_length = ix = 0;
        while (i_s.Length > ix && i_i > i_length)
        {
            int before = ix;
            i_length += form_length(ref ix, i_s[ix]);
            if (ix == before)
            {
                ix++;
                while (ix < i_s.Length && UNION == kind_code(i_s[ix]))
                {
                    ix++;
                }
            }
            else
            {
                ix++;
            }
        }
        return ix;
    }

    /// <summary>
    /// Returns 1 when width i_i falls inside a double-width character and 0 when it lands on a
    /// boundary or the text runs out. For "あb" and i_i 1, the first step already reaches width 2,
    /// so the result is 1.
    /// </summary>
    public int form_position_code(string i_s, int i_i)
    {
        int length = 0;
        int position = form_position_sub(ref length, i_s, i_i);
        if (length == i_i || i_s.Length == position)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Rebuilds program_name_a and program_a. Menu mode ('M') loads the menu file through sc_o;
    /// other modes resolve the job's menu row and run the UNION query that job_program builds. An
    /// empty program list is an error.
    /// </summary>
    public bool read_program()
    {
        program_name_a.Clear();
        program_a.Clear();
        if ('M' == program_c)
        {
            inp_out_s = "OUT";
            if (!sc_o.program(sc_o.path_s + "BIN" + DIR_S + IV_S + "_MENU.TXT"))
            {
                return false;
            }
        }
        else
        {
            if (!job_program())
            {
                return false;
            }
            if (0 != sql_o.sql_dbo_zzzz(program_a, sql_program_s))
            {
                return false;
            }
        }
        if (0 == program_a.Count)
        {
            err_s = "PROGRAM IS NULL";
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resolves job_s to its menu row and builds sql_program_s, a UNION query over the program rows
    /// of the job and its copies. Permission, security, kind and name come from the first row. The
    /// query's first column is the index in program_name_a, so ORDER BY 1,2 sorts by that index and
    /// then by sequence.
    /// </summary>
    public bool job_program()
    {
        sql_program_s = string.Empty;
        string union_s = string.Empty;
        sql_s = "SELECT ZZZZ_COPY1,ZZZZ_COPY2,ZZZZ_COPY3,ZZZZ_COPY4,ZZZZ_COPY5,ZZZZ_PERMISSION,ZZZZ_SECURITY,ZZZZ_PROGRAM_KIND,ZZZZ_MENU FROM " + sql_o.m_real_dbo_zzzz() + "_I_MENU_TABLE WHERE ZZZZ_LANG='" + space(sql_string(lang_s)) + "' AND ZZZZ_MENU0='" + sql_string(job_s.Substring(0, 4)) + "' AND ZZZZ_MENU1='" + sql_string(job_s.Substring(4, 2)) + "' AND ZZZZ_MENU2='" + sql_string(job_s.Substring(6, 2)) + "' AND ZZZZ_MENU3='" + sql_string(job_s.Substring(8, 2)) + "'" + ("REAL" != test_s ? string.Empty : " AND ZZZZ_TEST=' '") + " AND Z_CANCEL IS NULL";
        if (0 != sql_o.sql_dbo_zzzz(sql_s))
        {
            return false;
        }
        if (0 == db_record_cnt)
        {
            err_s = "MENU NOT FOUND(" + job_s + ")";
            return false;
        }
        program_o.job_permission_default_s = menu_permission_s = (string)sql_o.sql_a[5];
        menu_security_s = (string)sql_o.sql_a[6];
        menu_kind_s = (string)sql_o.sql_a[7];
        inp_out_s = "INPUT" != menu_kind_s ? "OUT" : "INP";
        job_name_s = (string)sql_o.sql_a[8];
        program_name_a.Add(job_s);
        int count = 0;
        // A row whose second copy column is "ZZZZZZZZZZ" redirects to the menu named in its first
        // copy column, and that row is queried next. At most five redirects are followed; the next
        // one fails with an error.
        while ("ZZZZZZZZZZ" == (string)sql_o.sql_a[1])
        {
            string copy_s = ((string)sql_o.sql_a[0]).Trim();
            program_name_a.Add(copy_s);
            sql_s = "SELECT ZZZZ_COPY1,ZZZZ_COPY2,ZZZZ_COPY3,ZZZZ_COPY4,ZZZZ_COPY5,ZZZZ_PERMISSION,ZZZZ_SECURITY,ZZZZ_PROGRAM_KIND,ZZZZ_MENU FROM " + sql_o.m_real_dbo_zzzz() + "_I_MENU_TABLE WHERE ZZZZ_LANG='" + space(sql_string(lang_s)) + "' AND ZZZZ_MENU0='" + sql_string(copy_s.Substring(0, 4)) + "' AND ZZZZ_MENU1='" + sql_string(copy_s.Substring(4, 2)) + "' AND ZZZZ_MENU2='" + sql_string(copy_s.Substring(6, 2)) + "' AND ZZZZ_MENU3='" + sql_string(copy_s.Substring(8, 2)) + "'" + ("REAL" != test_s ? string.Empty : " AND ZZZZ_TEST=' '") + " AND Z_CANCEL IS NULL";
            if (0 != sql_o.sql_dbo_zzzz(sql_s))
            {
                return false;
            }
            if (0 == db_record_cnt)
            {
                err_s = "MENU NOT FOUND(" + copy_s + "(" + job_s + "))";
                return false;
            }
            if (5 <= count)
            {
                err_s = "MENU 'ZZZZZZZZZZ' 5 OVER (" + copy_s + "(" + job_s + "))";
                return false;
            }
            count++;
        }
        // The five copy columns of the last row read are added after the job and its redirect
        // names; empty ones keep their slot but get no SELECT below.
        for (int ix = 0; ix < 5; ix++)
        {
            program_name_a.Add(((string)sql_o.sql_a[ix]).Trim());
        }
        for (int ix = 0; ix < program_name_a.Count; ix++)
        {
            if (string.Empty != (string)program_name_a[ix])
            {
                sql_program_s = sql_program_s + union_s + "SELECT '" + ix + "',ZZZZ_SEQ,ZZZZ_PROGRAM FROM " + sql_o.m_real_dbo_zzzz() + "_I_PROGRAM_TABLE WHERE ZZZZ_JOB='" + sql_string((string)program_name_a[ix]) + "' AND Z_CANCEL IS NULL";
                union_s = " UNION ";
            }
        }
        sql_program_s += " ORDER BY 1,2";
        return true;
    }

    /// <summary>
    /// Loads key=value lines from the language file for lang_s into the parallel lists lang_name_a
    /// and lang_a, where the text before the first '=' is the key. An optional FONT entry
    /// "name,size" replaces the font, and a size that fails to parse keeps the old size. Each
    /// required key is then looked up and its index stored in a txt_ field; the first missing key
    /// returns false with the key and the file in err_s.
    /// </summary>
    public bool lang(string i_path_s)
    {
        ic_read reader = new ic_read(this);
        int read_rc;
        int ix;
        string file_s = i_path_s + "BIN" + DIR_S + IV_S + "LANG" + lang_s + OS_S + ".TXT";
        string prefix_s = "Tool lang file not found(";
        string suffix_s = "=) ";
        if (!reader.open(file_s, string.Empty))
        {
            return false;
        }
        while (0 == (read_rc = reader.read()))
        {
            if (-1 != (ix = reader.data_s.IndexOf('=')))
            {
                lang_name_a.Add(reader.data_s.Substring(0, ix));
                lang_a.Add(reader.data_s.Substring(ix + 1));
            }
        }
        reader.close();
        // The read loop stops at the first non-zero result, and only 1 counts as a normal end; any
        // other code is a read failure.
        if (1 != read_rc)
        {
            return false;
        }
        if (-1 != (ix = lang_name_a.IndexOf("FONT", 0)))
        {
            string[] fonts = ((string)lang_a[ix]).Split(new char[] { ',' });
            if (0 < fonts.Length)
            {
                font_org_s = fonts[0];
            }
            if (1 < fonts.Length)
            {
                try
                {
                    font_org_i = Convert.ToInt32(fonts[1]);
                }
                catch (Exception)
                {
                }
            }
            font_o = new System.Drawing.Font(font_org_s, (float)font_org_i);
            font_s = font_org_s;
        }
        if (-1 == (txt_start_0 = lang_name_a.IndexOf("START_0", 0)))
        {
            err_s = prefix_s + "SATRT_0" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_start_1 = lang_name_a.IndexOf("START_1", 0)))
        {
            err_s = prefix_s + "SATRT_1" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_start_2 = lang_name_a.IndexOf("START_2", 0)))
        {
            err_s = prefix_s + "SATRT_2" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_start_3 = lang_name_a.IndexOf("START_3", 0)))
        {
            err_s = prefix_s + "SATRT_3" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_xx_1 = lang_name_a.IndexOf("XX_1", 0)))
        {
            err_s = prefix_s + "XX_1" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ok_0 = lang_name_a.IndexOf("OK_0", 0)))
        {
            err_s = prefix_s + "OK_0" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ok_1 = lang_name_a.IndexOf("OK_1", 0)))
        {
            err_s = prefix_s + "OK_1" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ok_2 = lang_name_a.IndexOf("OK_2", 0)))
        {
            err_s = prefix_s + "OK_2" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ok_3 = lang_name_a.IndexOf("OK_3", 0)))
        {
            err_s = prefix_s + "OK_3" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_1 = lang_name_a.IndexOf("NG_1", 0)))
        {
            err_s = prefix_s + "NG_1" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_xx_none = lang_name_a.IndexOf("XX_NONE", 0)))
        {
            err_s = prefix_s + "XX_NONE" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_none = lang_name_a.IndexOf("NG_NONE", 0)))
        {
            err_s = prefix_s + "NG_NONE" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_same = lang_name_a.IndexOf("NG_SAME", 0)))
        {
            err_s = prefix_s + "NG_SAME" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_xxxx = lang_name_a.IndexOf("NG_XXXX", 0)))
        {
            err_s = prefix_s + "NG_XXXX" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_find = lang_name_a.IndexOf("NG_FIND", 0)))
        {
            err_s = prefix_s + "NG_FIND" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_ng_data = lang_name_a.IndexOf("NG_DATA", 0)))
        {
            err_s = prefix_s + "NG_DATA" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_run = lang_name_a.IndexOf("RUN", 0)))
        {
            err_s = prefix_s + "RUN" + suffix_s + file_s;
            return false;
        }
        if (-1 == (txt_person = lang_name_a.IndexOf("PERSON", 0)))
        {
            err_s = prefix_s + "PERSON" + suffix_s + file_s;
            return false;
        }
        // The person field starts 5 cells after its label width. The password field starts after
        // both label widths plus 15 cells, so a 4-cell person label and an 8-cell password label
        // give columns 9 and 27.
        txt_person_cnt = 0 > txt_person ? 0 : form_length((string)lang_a[txt_person]);
        ((ic_data)security_a[0]).column = txt_person_cnt + 5;
        if (-1 == (txt_password = lang_name_a.IndexOf("PASSWORD", 0)))
        {
            err_s = prefix_s + "PASSWORD" + suffix_s + file_s;
            return false;
        }
        txt_password_cnt = 0 > txt_password ? 0 : form_length((string)lang_a[txt_password]);
        ((ic_data)security_a[1]).column = txt_person_cnt + txt_password_cnt + 15;
        if (-1 == (txt_not_found = lang_name_a.IndexOf("NOT_FOUND", 0)))
        {
            err_s = prefix_s + "NOT_FOUND" + suffix_s + file_s;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the text for a language key, or empty when the key is unknown; texts of keys
    /// starting with "MSG_" lose their first character.
    /// </summary>
    public string lang_find(string i_s)
    {
        int ix;
        if (-1 != (ix = lang_name_a.IndexOf(i_s, 0)))
        {
            if (i_s.StartsWith("MSG_"))
            {
                return ((string)lang_a[ix]).Substring(1);
            }
            return (string)lang_a[ix];
        }
        return string.Empty;
    }

    /// <summary>
    /// Value of one hexadecimal digit in either case, or -1 for any other character.
    /// </summary>
    public int hex(char i_c)
    {
        if ('0' <= i_c && '9' >= i_c)
        {
            return Convert.ToInt32(i_c.ToString());
        }
        switch (char.ToUpper(i_c))
        {
            case 'A':
                return 10;
            case 'B':
                return 11;
            case 'C':
                return 12;
            case 'D':
                return 13;
            case 'E':
                return 14;
            case 'F':
                return 15;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Writes one timestamped line to a file in the shared MESSAGE folder, with "? " in front when
    /// i_err is 9. The first call fixes the file name and writes in the current mode, and later
    /// calls append. A call with i_err 0 switches back to "OT", which replaces the file.
    /// </summary>
    public void log_file(int i_err, string i_msg_s, string i_file_s)
    {
        if (string.Empty == log_file_s)
        {
            log_file_s = i_file_s;
        }
        else
        {
            log_add_s = "ADD";
        }
        if (0 == i_err)
        {
            log_add_s = "OT";
        }
        ic_write writer = new ic_write(this);
        if (writer.open(server_share_path() + DIR_S + "MESSAGE" + DIR_S + log_file_s, log_add_s, "UTF-8"))
        {
            writer.write((9 == i_err ? "? " : "  ") + datetime(DateTime.Now, 1) + " " + i_msg_s);
            writer.close();
        }
    }

    /// <summary>
    /// Traces the message with line breaks turned into spaces. Only in REAL mode does it also
    /// insert a row into the error table, cutting the message so its display width stays at or
    /// below 49998 cells. The value returned is the rc field, not the result of the insert.
    /// </summary>
    public int error_log(string i_msg_s)
    {
        trace(0, i_msg_s.Replace('\r', ' ').Replace('\n', ' '));
        if ("REAL" != test_s)
        {
            return 0;
        }
        int ix;
        int width = 0;
        for (ix = 0; ix < i_msg_s.Length; ix++)
        {
            int start = ix;
            int len = form_length(ref ix, i_msg_s[ix]);
            // On overflow ix is reset to the start of the character that did not fit, so a
            // surrogate pair is never split by the Substring below.
            if (49998 < width + len)
            {
                ix = start;
                break;
            }
            width += len;
        }
        sql_o.sql_dbo_zzzz("INSERT INTO " + sql_o.m_real_dbo_zzzz() + "_I_ERROR_TABLE(" + z_insert_name() + ",ZZZZ_JOB,ZZZZ_COMPUTER,ZZZZ_ERROR) VALUES(" + z_insert_value() + "," + sql_char(job_s) + "," + sql_char(computer_s) + "," + sql_char(i_msg_s.Substring(0, ix)) + ")");
        return rc;
    }

    /// <summary>
    /// Computes a modulo-11 check digit. Weights cycle 2 to 7, starting with 2 at the rightmost
    /// character. "123" gives 1×4 + 2×3 + 3×2 = 16, 16 % 11 = 5 and the digit "6". Sums with
    /// remainder 0 or 1 return "0". Non-digit characters are folded to a digit through their low
    /// four bits.
    /// </summary>
    public string digit11(string i_s)
    {
        char digit_c;
        int sum = 0;
        int weight = (i_s.Length - 1) % 6 + 2;
        for (int ix = 0; ix < i_s.Length; ix++, weight--)
        {
            if (1 == weight)
            {
                weight = 7;
            }
            digit_c = (char)((i_s[ix] & 15) | 48);
            if ('9' < digit_c)
            {
                digit_c = (char)(digit_c & 55);
            }
            sum += weight * Convert.ToInt32(digit_c.ToString());
        }
        sum %= 11;
        if (0 == sum || 1 == sum)
        {
            return "0";
        }
        return Convert.ToString(11 - sum);
    }

    /// <summary>
    /// Successor of the first character only: digits and ASCII letters step by one and wrap 9 to 0,
    /// z to a and Z to A. Other characters are returned as they are, and an empty string stays
    /// empty.
    /// </summary>
    public string next(string i_s)
    {
        if (0 == i_s.Length)
        {
            return string.Empty;
        }
        if ('9' == i_s[0])
        {
            return "0";
        }
        if ('z' == i_s[0])
        {
            return "a";
        }
        if ('Z' == i_s[0])
        {
            return "A";
        }
        if (('0' <= i_s[0] && '9' > i_s[0]) || ('a' <= i_s[0] && 'z' > i_s[0]) || ('A' <= i_s[0] && 'Z' > i_s[0]))
        {
            return ((char)(i_s[0] + 1)).ToString();
        }
        return i_s[0].ToString();
    }

    /// <summary>
    /// Reads the first line of the file i_1_s + i_2_s as 11 tab-separated settings. It stores them
    /// in order, so system_s is set before set_db_soft passes it on to db_o. Success also needs the
    /// 11th field to pass ic_password.pwd32check; otherwise err_s names the file and false is
    /// returned. exe_option_s is set before the file is opened, so it changes even on failure.
    /// </summary>
    public bool option(string i_1_s, string i_2_s)
    {
        string[] items;
        ic_read reader = new ic_read(this);
        exe_option_s = exe_param_s + " " + i_2_s;
        if (!reader.open(i_1_s + i_2_s, string.Empty))
        {
            return false;
        }
        if (0 != reader.read())
        {
            reader.close();
            return false;
        }
        reader.close();
        items = reader.data_s.Split(new char[] { '\t' });
        if (11 == items.Length)
        {
            lang_system_s = items[0];
            server_name_s = items[1];
            system_s = items[2];
            set_db_soft(items[3]);
            setup_s = items[4];
            instance_s = items[5];
            system_name_s = items[6];
            password_real_s = items[7];
            password_test_s = items[8];
            password_link_s = items[9];
            if (ic_password.pwd32check(items[10], this))
            {
                return true;
            }
        }
        err_s = i_1_s + i_2_s + " NG";
        return false;
    }

    /// <summary>
    /// Computes a modulo-10 check digit in which the rightmost character always gets weight 3 and
    /// weights alternate 3 and 1 leftward. "12" gives 1×1 + 2×3 = 7 and returns "3". Non-digits
    /// count as 0, and empty input gives empty output.
    /// </summary>
    public string jan(string i_s)
    {
        int len = i_s.Length;
        if (1 > len)
        {
            return string.Empty;
        }
        int sum = 0;
        int weight = 1 == len % 2 ? 3 : 1;
        foreach (char digit_c in i_s)
        {
            int digit;
            if ('0' > digit_c || '9' < digit_c)
            {
                digit = 0;
            }
            else
            {
                digit = digit_c - '0';
            }
            sum += digit * weight;
            weight = 3 == weight ? 1 : 3;
        }
        sum %= 10;
        sum = 10 - sum;
        if (10 == sum)
        {
            sum = 0;
        }
        return Convert.ToString(sum);
    }

    /// <summary>
    /// Classifies one UTF-16 code unit. Up to 255 counts as half width. After that come non-spacing
    /// marks, then code points 65377 to 65439 as KANA, then surrogate halves. Everything else
    /// counts as full width. The order matters because the first matching test wins.
    /// </summary>
    public int kind_code(char i_c)
    {
        if (255 >= i_c)
        {
            return HALF;
        }
        if (System.Globalization.UnicodeCategory.NonSpacingMark == char.GetUnicodeCategory(i_c))
        {
            return UNION;
        }
        if (65377 <= i_c && 65439 >= i_c)
        {
            return KANA;
        }
        if (char.IsSurrogate(i_c))
        {
            return SURROGATE;
        }
        return FULL;
    }

    /// <summary>
    /// Starts another instance of this executable with the language, options, program argument and
    /// test mode, without waiting. When security is on, it adds person, permission, name and admin
    /// level, plus a pass value derived through ic_password.pwd15. The values are escaped by
    /// arg_set and quoted. The time component is the HHmmss slice of the compact timestamp.
    /// </summary>
    public int process_i(string i_1_s, string i_2_s, string i_test_s)
    {
        return process(exe_name_s, lang_s + " " + exe_option_s + " " + i_1_s + " " + i_test_s + " " + (SECURITY_OFF != sw_security ? "\"ZZZZ_ARG_PERSON=" + arg_set(person_s) + "\" \"ZZZZ_ARG_PERMISSION=" + arg_set(permission_s) + "\" \"ZZZZ_ARG_PERSON_NAME=" + arg_set(person_name_s) + "\" ZZZZ_ARG_ADMIN=" + sw_security + "  \"ZZZZ_ARG_PASS=" + arg_set(ic_password.pwd15(permission_s + sw_security, setup_s, ic_password.pwd15(computer_s, system_s, person_s + pass_date_s + datetime(DateTime.Now, 0).Substring(8, 6)) + i_1_s)) + "\" " : string.Empty) + i_2_s, false);
    }

    /// <summary>
    /// Rejects arguments containing ".." path segments, replaces CR and LF with spaces, and starts
    /// the process, waiting for it to exit when i_b is true. Returns 0, or 5 with the message in
    /// err_s.
    /// </summary>
    public int process(string i_1_s, string i_2_s, bool i_b)
    {
        if (0 != dot_dot_check(i_1_s))
        {
            return 5;
        }
        if (0 != dot_dot_check(i_2_s))
        {
            return 5;
        }
        try
        {
            System.Diagnostics.Process process_o = System.Diagnostics.Process.Start(i_1_s.Replace('\r', ' ').Replace('\n', ' '), i_2_s.Replace('\r', ' ').Replace('\n', ' '));
            if (i_b)
            {
                process_o.WaitForExit();
            }
        }
        catch (Exception e)
        {
            err_s = "exe(" + i_1_s + ")" + e.Message;
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Tests whether prog_s continues with i_s at the shared cursor prog and moves the cursor past
    /// it on success.
    /// </summary>
    public bool prog_left(string i_s)
    {
        return equal_left(ref prog, i_s, prog_s);
    }

    /// <summary>
    /// Reads the text up to the next delimiter from i_s into o_s and moves prog past the delimiter,
    /// which is left in prog_c; prog_skip does the same without keeping the text.
    /// </summary>
    public bool prog_word(ref string o_s, string i_s)
    {
        return word(ref o_s, ref prog, ref prog_c, prog_s, i_s, 1);
    }

    public bool prog_skip(string i_s)
    {
        string word_s = string.Empty;
        return word(ref word_s, ref prog, ref prog_c, prog_s, i_s, 0);
    }

    /// <summary>
    /// Builds the server file folder from os_drive_s and system_s, so system "ABC" gives
    /// "/home/I/FILE/ABC.I"; server_tmp_path appends the test mode, as in "/home/I/TMP/ABC.I/REAL".
    /// </summary>
    public string server_file_path()
    {
        return os_drive_s + DIR_S + "I" + DIR_S + "FILE" + DIR_S + system_s + ".I";
    }

    public string server_tmp_path()
    {
        return os_drive_s + DIR_S + "I" + DIR_S + "TMP" + DIR_S + system_s + ".I" + DIR_S + test_s;
    }

    public string server_share_path()
    {
        return os_drive_s + DIR_S + "I" + DIR_S + "FILE" + DIR_S + "SHARE";
    }

    /// <summary>
    /// Starts the menu executable from the server BIN folder with the halt script, passing the file
    /// and colour as arguments, without waiting. On failure it sets rc to 5 and returns it.
    /// </summary>
    public int server_halt_exe(string i_color_s, string i_file_s)
    {
        string bin_s = os_drive_s + DIR_S + "I" + DIR_S + "BIN" + DIR_S;
        try
        {
            System.Diagnostics.Process.Start(bin_s + IV_S + "MENU" + OS_S + ".EXE", lang_system_s + " " + exe_param_s + " " + bin_s + IV_S + "_HALT.TXT ZZZZ_ARG_FILE=" + i_file_s + " ZZZZ_ARG_COLOR=" + i_color_s);
        }
        catch (Exception e)
        {
            err_s = "(HALT=" + i_file_s + ")" + e.Message;
            rc = 5;
        }
        return rc;
    }

    /// <summary>
    /// Cuts text to at most i_i cells and pads it with spaces to exactly i_i cells. "あいう" (6 cells)
    /// with i_i 5 becomes "あい" plus one space, because a double-width character cannot be half
    /// kept.
    /// </summary>
    public string fix_form_length(string i_s, int i_i)
    {
        string fit_s = set_form_length(i_s, i_i);
        return fit_s.PadRight(fit_s.Length + i_i - form_length(fit_s));
    }

    /// <summary>
    /// Returns the longest prefix whose display width does not exceed i_i, never cutting a
    /// surrogate pair.
    /// </summary>
    public string set_form_length(string i_s, int i_i)
    {
        int width = 0;
        if (string.Empty != i_s)
        {
            for (int ix = 0; ix < i_s.Length; ix++)
            {
                int start = ix;
                int len = form_length(ref ix, i_s[ix]);
                if (width + len > i_i)
                {
                    return i_s.Substring(0, start);
                }
                width += len;
            }
        }
        return i_s;
    }

    /// <summary>
    /// The first character of the database software name becomes db_s, with "M" for an empty name;
    /// set_db then passes both to db_o.
    /// </summary>
    public void set_db_soft(string i_db_soft_s)
    {
        db_soft_s = i_db_soft_s;
        db_s = 0 != db_soft_s.Length ? db_soft_s.Substring(0, 1) : "M";
        set_db();
    }

    /// <summary>
    /// Reconfigures db_o and calls sql_o.sql_close with COMMIT, so a change of database kind goes
    /// through here before new SQL is run.
    /// </summary>
    public void set_db()
    {
        db_o.set(db_s, system_s, db_soft_s);
        sql_o.sql_close(COMMIT, 0);
    }

    /// <summary>
    /// Only for job ZZZZ010540 in REAL mode on the configured server, it replaces the *REAL*,
    /// *TEST* and *LINK* markers in i_s with values from ic_password.pwddb.
    /// </summary>
    public void set_password(ref string i_s)
    {
        if ("ZZZZ010540" == job_s && "REAL" == test_s && server_name_s == Environment.MachineName.ToUpper())
        {
            i_s = i_s.Replace("*REAL*", ic_password.pwddb(password_real_s, "_PASSWORD_REAL", this, "OUT"));
            i_s = i_s.Replace("*TEST*", ic_password.pwddb(password_test_s, "_PASSWORD_TEST", this, "OUT"));
            i_s = i_s.Replace("*LINK*", ic_password.pwddb(password_link_s, "_PASSWORD_LINK", this, "OUT"));
        }
    }

    /// <summary>
    /// Quotes an escaped SQL text literal and uses one space for empty input, so "" gives "' '" and
    /// "O'K" gives "'O''K'".
    /// </summary>
    public string set_char(string i_s)
    {
        return "'" + space(sql_string(i_s)) + "'";
    }

    /// <summary>
    /// Same literal as set_char with db_o.n_s in front, for national-character columns.
    /// </summary>
    public string sql_char(string i_s)
    {
        return db_o.n_s + set_char(i_s);
    }

    public string sql_string(string i_s)
    {
        // Doubles single quotes; for db_s "P" it also doubles backslashes, so "a\b" becomes "a\\b"
        // there and stays as it is elsewhere.
        return "P" != db_s ? i_s.Replace("'", "''") : i_s.Replace("'", "''").Replace("\\", "\\\\");
    }

    /// <summary>
    /// Turns a field's data into an SQL literal. Numeric types with no LIKE mode are left unquoted,
    /// and values made only of '0', '+', '-' and '.' become 0, so "-0.00" gives 0. Datetimes are
    /// quoted in mode-2 format, and other empty values become one space. LIKE modes add '%': "L"
    /// after, "E" before and "I" on both sides, so "AB" in mode "I" gives '%AB%'.
    /// </summary>
    public string sql_data(ic_data i_data_o, string i_s)
    {
        int ix;
        string quote_s = "'";
        string value_s = i_data_o.data_s;
        if (string.Empty == i_s && equal(i_data_o.type1_s, "+", "-", "F"))
        {
            quote_s = string.Empty;
            if (string.Empty == i_data_o.data_s)
            {
                value_s = "0";
            }
            for (ix = 0; ix < value_s.Length; ix++)
            {
                if ('0' != value_s[ix] && '+' != value_s[ix] && '-' != value_s[ix] && '.' != value_s[ix])
                {
                    break;
                }
            }
            if (ix == value_s.Length)
            {
                value_s = "0";
            }
        }
        else if ("E" == i_data_o.type1_s)
        {
            value_s = datetime_edit(value_s, 2);
            quote_s = "'";
        }
        else if (string.Empty == i_s && string.Empty == i_data_o.data_s)
        {
            value_s = " ";
        }
        else
        {
            value_s = sql_string(value_s);
        }
        // db_o.n_s is prefixed only to quoted literals of national-character fields, as sql_nchar
        // decides.
        return ("'" == quote_s && string.Empty != sql_nchar(i_data_o) ? db_o.n_s : string.Empty) + quote_s + (equal(i_s, "I", "E") ? "%" : string.Empty) + value_s + (equal(i_s, "L", "I") ? "%" : string.Empty) + quote_s;
    }

    public string sql_nchar(ic_data i_data_o)
    {
        return -1 != type1_nchar_s.IndexOf(i_data_o.type1_s[0]) || -1 != type2_nchar_s.IndexOf(i_data_o.type2_c) ? db_o.n_s : string.Empty;
    }

    /// <summary>
    /// Returns the current program's job permission, or "ZZZZ" when reading it throws, for example
    /// while program_o is still null.
    /// </summary>
    public string sql_permission()
    {
        string permission;
        try
        {
            permission = program_o.job_permission_s;
        }
        catch (Exception)
        {
            permission = "ZZZZ";
        }
        return permission;
    }

    /// <summary>
    /// Maps an upper-case database type name to a type code: DECIMAL and INT give "-", FLOAT and
    /// DOUBLE give "F", DATETIME, DATE and TIMESTAMP give "E", and anything else gives one space.
    /// Matching is exact and case-sensitive.
    /// </summary>
    public string type(string i_type_s)
    {
        string[] decimal_sx = new string[3];
        string[] float_sx = new string[2];
        string[] datetime_sx = new string[3];
        decimal_sx[0] = "DECIMAL";
        decimal_sx[1] = "INT";
        float_sx[0] = "FLOAT";
        float_sx[1] = "DOUBLE";
        datetime_sx[0] = "DATETIME";
        datetime_sx[1] = "DATE";
        datetime_sx[2] = "TIMESTAMP";
        if (-1 != Array.IndexOf<string>(decimal_sx, i_type_s))
        {
            return "-";
        }
        if (-1 != Array.IndexOf<string>(float_sx, i_type_s))
        {
            return "F";
        }
        if (-1 != Array.IndexOf<string>(datetime_sx, i_type_s))
        {
            return "E";
        }
        return " ";
    }

    /// <summary>
    /// Finds the next character from i_char_s outside single-quoted spans, starting at o_index, and
    /// moves o_index past it. With sw_set 1, the trimmed text before it goes to o_s. "A='x,y',B"
    /// with "," gives o_s "A='x,y'", o_char_c ',' and o_index 8. When none is found, o_index goes
    /// to the end, o_char_c to '\0', o_s gets the rest, and false is returned with err_s set.
    /// </summary>
    public bool word(ref string o_s, ref int o_index, ref char o_char_c, string i_s, string i_char_s, int sw_set)
    {
        char[] find_c = (i_char_s + "'").ToCharArray();
        int start = o_index;
        while (i_s.Length > o_index && -1 != (o_index = i_s.IndexOfAny(find_c, o_index)))
        {
            if ('\'' != i_s[o_index])
            {
                if (1 == sw_set)
                {
                    o_s = i_s.Substring(start, o_index - start).Trim();
                }
                o_char_c = i_s[o_index];
                o_index++;
                return true;
            }
            o_index++;
            // An opening quote jumps to its closing quote; an unclosed quote ends the search as
            // not found.
            if (i_s.Length <= o_index || -1 == (o_index = i_s.IndexOf('\'', o_index)))
            {
                break;
            }
            o_index++;
        }
        o_index = i_s.Length;
        o_char_c = '\0';
        if (1 == sw_set)
        {
            o_s = start >= i_s.Length ? string.Empty : i_s.Substring(start);
        }
        err_s = "'" + i_char_s + "' not found";
        return false;
    }

    /// <summary>
    /// Builds the window caption from the window slot, the number of open programs, job, system,
    /// server, language, optional job name and title, and version, then shows it on form_o.
    /// </summary>
    public void title_bar()
    {
        text_s = window_s + " " + program_list_o.a.Count.ToString() + "/" + job_s + "/" + system_s + "/" + server_name_s + "/" + lang_s + " " + (string.Empty != job_name_s ? "(" + job_name_s + ")" : string.Empty) + (string.Empty != title_s ? "[" + title_s + "]" : string.Empty) + " I VER " + VERSION_S;
        form_o.Text = text_s;
    }

    /// <summary>
    /// Empty text is 0 and valid. Parse failures return false, and so do negatives unless i_type_c
    /// is '-', which also resets o_d to 0. err_s is written only when i_sw is 1. Parsing uses
    /// Convert.ToDecimal with the current culture's number format.
    /// </summary>
    public bool to_decimal(ref decimal o_d, string i_s, char i_type_c, int i_sw)
    {
        o_d = 0m;
        if (string.Empty == i_s)
        {
            return true;
        }
        try
        {
            o_d = Convert.ToDecimal(i_s);
        }
        catch (Exception)
        {
            if (1 == i_sw)
            {
                err_s = "(" + i_s + ") Not Decimal";
            }
            return false;
        }
        if ('-' != i_type_c && 0m > o_d)
        {
            if (1 == i_sw)
            {
                err_s = "(" + i_s + ") Minus";
            }
            o_d = 0m;
            return false;
        }
        return true;
    }

    public bool to_double(ref double o_e, string i_s, int i_sw)
    {
        o_e = 0d;
        if (string.Empty == i_s)
        {
            return true;
        }
        try
        {
            o_e = Convert.ToDouble(i_s);
        }
        catch (Exception)
        {
            if (1 == i_sw)
            {
                err_s = "(" + i_s + ") not FLOAT(double)";
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Like to_decimal but for int, and it always writes err_s on failure. Type '0' also rejects
    /// zero, and empty text becomes 0, which passes unless the type is '0'.
    /// </summary>
    public bool to_int(ref int o_i, string i_s, char i_type_c)
    {
        o_i = 0;
        if (string.Empty != i_s)
        {
            try
            {
                o_i = Convert.ToInt32(i_s);
            }
            catch (Exception)
            {
                err_s = "(" + i_s + ") not int";
                return false;
            }
        }
        if ('-' != i_type_c && 0 > o_i)
        {
            err_s = "(" + i_s + ") Minus";
            o_i = 0;
            return false;
        }
        if ('0' == i_type_c && 0 == o_i)
        {
            err_s = "(" + i_s + ") Zero";
            o_i = 0;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the first line of the file in o_data_s with the reader's result code, or 5 when the
    /// file cannot be opened.
    /// </summary>
    public int read(string i_file_s, string i_encoding_s, ref string o_data_s)
    {
        int read_rc;
        ic_read reader = new ic_read(this);
        o_data_s = string.Empty;
        if (!reader.open(i_file_s, i_encoding_s))
        {
            return 5;
        }
        read_rc = reader.read();
        o_data_s = reader.data_s;
        reader.close();
        return read_rc;
    }

    /// <summary>
    /// Appends to the trace file according to sw_trace_s; the first write of the run replaces the
    /// file, and later writes append.
    /// </summary>
    public void trace(int i_sw, string i_s)
    {
        if ("1" == sw_trace_s || ("0" == sw_trace_s && 1 == i_sw))
        {
            write(trace_s, trace_add_s, "UTF-8", i_s);
            trace_add_s = "ADD";
        }
    }

    /// <summary>
    /// Adds one use to this month's counter row for the job, computer and person. It first inserts
    /// a row with count 0 when none exists, so the UPDATE always finds one, and clears Z_CANCEL. It
    /// returns 5 if either statement fails and skips the work in TEST mode.
    /// </summary>
    public int use_job(int i_sw)
    {
        string where_s;
        string table_s = sql_o.m_real_dbo_zzzz() + "_I_USE_TABLE";
        if (0 == i_sw && 0 == sw_use_job)
        {
            return 0;
        }
        sw_use_job = 0;
        if ("TEST" == test_s)
        {
            return 0;
        }
        where_s = " WHERE ZZZZ_YEAR_MONTH=" + db_o.sql_yyyymm_s + " AND ZZZZ_JOB='" + space(sql_string(job_s)) + "' AND ZZZZ_COMPUTER='" + space(sql_string(computer_s)) + "' AND ZZZZ_PERSON='" + (string.Empty != person_s ? sql_string(person_s) : "?") + "'";
        if (0 != sql_o.sql_dbo_zzzz("INSERT INTO  " + table_s + "(Z_ADD,ZZZZ_YEAR_MONTH,ZZZZ_JOB,ZZZZ_COMPUTER,ZZZZ_PERSON,ZZZZ_USE)SELECT " + db_o.date_value_s + "," + db_o.sql_yyyymm_s + ",'" + space(sql_string(job_s)) + "','" + space(sql_string(computer_s)) + "','" + (string.Empty != person_s ? sql_string(person_s) : "?") + "',0 " + db_o.from_dual_s + " WHERE NOT EXISTS(SELECT ZZZZ_YEAR_MONTH FROM " + table_s + where_s + ")"))
        {
            return 5;
        }
        if (0 != sql_o.sql_dbo_zzzz("UPDATE " + table_s + " SET ZZZZ_USE=ZZZZ_USE+1,Z_CANCEL=NULL" + where_s))
        {
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Claims the first window slot from 00 to 99. A slot is free when its "$WINDOWnn$.$$$" file
    /// cannot be opened for reading, so read returns 5, and it can be opened for writing. The
    /// writer keeps the file open until window_end. When no slot is free, err_s is set and sw_err
    /// becomes 9.
    /// </summary>
    public bool window_begin()
    {
        string data_s = string.Empty;
        for (int ix = 0; 100 > ix; ix++)
        {
            string window_no_s = ix.ToString("d2");
            string file_s = "$WINDOW" + window_no_s + "$.$$$";
            if (1 < read(file_s, string.Empty, ref data_s) && window_write_o.open(file_s, string.Empty, string.Empty))
            {
                window_s = window_no_s;
                window_file_s = file_s;
                return true;
            }
        }
        err_s = "window 99 orver";
        sw_err = 9;
        return false;
    }

    /// <summary>
    /// Cancels socket receiving, then closes and deletes the claimed slot file when one was
    /// claimed, ignoring delete errors so shutdown continues.
    /// </summary>
    public void window_end()
    {
        socket_o.receive_cancel();
        if (string.Empty != window_file_s)
        {
            window_write_o.close();
            try
            {
                System.IO.File.Delete(window_write_o.file_s);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Opens, writes one line and closes; returns false when the open fails and otherwise the
    /// result of the write.
    /// </summary>
    public bool write(string i_file_s, string i_append_s, string i_encoding_s, string i_data_s)
    {
        bool ok_b;
        ic_write writer = new ic_write(this);
        if (!writer.open(i_file_s, i_append_s, i_encoding_s))
        {
            return false;
        }
        ok_b = writer.write(i_data_s);
        writer.close();
        return ok_b;
    }

    /// <summary>
    /// Column definitions for the audit columns of a new table. Z_CANCEL and Z_CHANGE use db_o's
    /// null clause, while Z_ADD defaults to db_o.date_value_s and is NOT NULL. Each date has a
    /// CHAR(8) person column, followed by Z_LAST_COMPUTER CHAR(15) and Z_LAST_JOB CHAR(10).
    /// </summary>
    public string z_create()
    {
        return z_create("CANCEL") + "," + z_create("CHANGE") + "," + z_create("ADD") + ",Z_LAST_COMPUTER" + z_char("15") + ",Z_LAST_JOB" + z_char("10");
    }

    private string z_char(string i_s)
    {
        return " CHAR(" + i_s + ") DEFAULT ' ' NOT NULL";
    }

    /// <summary>
    /// Column list "Z_ADD,Z_ADD_PERSON,Z_LAST_COMPUTER,Z_LAST_JOB"; z_insert_value produces its
    /// values in the same order, so the two must change together.
    /// </summary>
    public string z_insert_name()
    {
        return z_z("ADD", string.Empty) + "," + z_last(string.Empty);
    }

    public string z_insert_value()
    {
        return db_o.date_value_s + ",'" + space(sql_string(person_s)) + "','" + space(sql_string(computer_s)) + "','" + space(sql_string(job_s)) + "'";
    }

    /// <summary>
    /// Builds audit assignments for an UPDATE. "ADD_CHANGE1" gives the column names only,
    /// "ADD_CHANGE2" the value expressions only, and other "ADD_CHANGE" texts give name=value
    /// pairs. Their CASE expressions, on the row prefixed by i_o_s, keep the add date and person of
    /// a live row and stamp a change, while a cancelled row is treated as newly added. Any other
    /// i_s, such as "CHANGE", stamps Z_&lt;i_s&gt; and its person; "ADD" also clears Z_CANCEL and
    /// Z_CHANGE. All modes end with the last computer and job.
    /// </summary>
    public string z_update(string i_s, string i_o_s)
    {
        int kind = 0;
        string eq_s = "=";
        if ("ADD_CHANGE1" == i_s)
        {
            kind = 1;
            eq_s = string.Empty;
        }
        else if ("ADD_CHANGE2" == i_s)
        {
            kind = 2;
            eq_s = string.Empty;
        }
        else if (i_s.StartsWith("ADD_CHANGE"))
        {
            kind = 3;
        }
        return (0 != kind
            ? (2 != kind ? "Z_CANCEL" : string.Empty) + eq_s + (1 != kind ? "CAST(NULL AS " + db_o.sql_datetime_s + ")" : string.Empty)
                + "," + (2 != kind ? "Z_ADD" : string.Empty) + eq_s + (1 != kind ? "CASE WHEN " + i_o_s + "Z_CANCEL IS NULL THEN " + i_o_s + "Z_ADD ELSE " + db_o.date_value_s + " END" : string.Empty)
                + "," + (2 != kind ? "Z_ADD_PERSON" : string.Empty) + eq_s + (1 != kind ? "CASE WHEN " + i_o_s + "Z_CANCEL IS NULL THEN " + i_o_s + "Z_ADD_PERSON ELSE '" + space(sql_string(person_s)) + "' END" : string.Empty)
                + "," + (2 != kind ? "Z_CHANGE" : string.Empty) + eq_s + (1 != kind ? "CASE WHEN " + i_o_s + "Z_CANCEL IS NULL THEN " + db_o.date_value_s + " ELSE " + i_o_s + "Z_CHANGE END" : string.Empty)
                + "," + (2 != kind ? "Z_CHANGE_PERSON" : string.Empty) + eq_s + (1 != kind ? "CASE WHEN " + i_o_s + "Z_CANCEL IS NULL THEN '" + space(sql_string(person_s)) + "' ELSE " + i_o_s + "Z_CHANGE_PERSON END" : string.Empty)
            : ("ADD" == i_s ? "Z_CANCEL=CAST(NULL AS " + db_o.sql_datetime_s + "),Z_CHANGE=CAST(NULL AS " + db_o.sql_datetime_s + ")," : string.Empty) + "Z_" + i_s + "=" + db_o.date_value_s + ",Z_" + i_s + "_PERSON='" + space(sql_string(person_s)) + "'")
            + "," + (2 != kind ? "Z_LAST_COMPUTER" : string.Empty) + eq_s + (1 != kind ? "'" + space(sql_string(computer_s)) + "'" : string.Empty)
            + "," + (2 != kind ? "Z_LAST_JOB" : string.Empty) + eq_s + (1 != kind ? "'" + space(sql_string(job_s)) + "'" : string.Empty);
    }

    private string z_last(string i_sep_s)
    {
        return i_sep_s + "Z_LAST_COMPUTER" + i_sep_s + "," + i_sep_s + "Z_LAST_JOB" + i_sep_s;
    }

    private string z_z(string i_s, string i_sep_s)
    {
        return i_sep_s + "Z_" + i_s + i_sep_s + "," + i_sep_s + "Z_" + i_s + "_PERSON" + i_sep_s;
    }

    /// <summary>
    /// Lists all eight audit column names with i_sep_s around each name, so a quote separator gives
    /// "Z_CANCEL","Z_CANCEL_PERSON" and so on.
    /// </summary>
    public string z_all_name(string i_sep_s)
    {
        return z_z("CANCEL", i_sep_s) + "," + z_z("CHANGE", i_sep_s) + "," + z_z("ADD", i_sep_s) + "," + z_last(i_sep_s);
    }

    private string z_create(string i_s)
    {
        return "Z_" + i_s + " " + db_o.sql_datetime_s + " " + ("ADD" != i_s ? db_o.sql_null_s : "DEFAULT " + db_o.date_value_s + " NOT NULL") + ",Z_" + i_s + "_PERSON" + z_char("8");
    }

    /// <summary>
    /// Replaces an empty string with one space; the SQL builders wrap escaped values with this so a
    /// literal is never ''.
    /// </summary>
    private string space(string i_s)
    {
        return string.Empty != i_s ? i_s : " ";
    }

    /// <summary>
    /// Keeps only the text before the first space, changing the caller's string in place.
    /// </summary>
    public void space_cut(ref string i_s)
    {
        int ix;
        if (-1 != (ix = i_s.IndexOf(' ')))
        {
            i_s = i_s.Substring(0, ix);
        }
    }

    /// <summary>
    /// Escapes characters that would disturb a command line into '#' codes, so a"b becomes a#qb.
    /// '#' is encoded first so the later codes are not escaped again, and arg_get reverses the
    /// order, decoding "#c" last.
    /// </summary>
    public string arg_set(string i_s)
    {
        return i_s.Replace("#", "#c").Replace("\"", "#q").Replace("%", "#p").Replace("!", "#e").Replace("`", "#a").Replace("\\", "#y");
    }

    public string arg_get(string i_s)
    {
        return i_s.Replace("#q", "\"").Replace("#p", "%").Replace("#e", "!").Replace("#a", "`").Replace("#y", "\\").Replace("#c", "#");
    }

    /// <summary>
    /// Subtracts one second from an "HHmmss" string with borrows, so "120000" gives "115959" and
    /// "000000" wraps to "235959". Text that fails to parse is returned unchanged.
    /// </summary>
    public string before_one_sec(string i_s)
    {
        int hour;
        int minute;
        int second;
        try
        {
            second = Convert.ToInt32(i_s.Substring(4, 2));
            if (0 < second)
            {
                second--;
                i_s = i_s.Substring(0, 4) + second.ToString("D2");
            }
            else
            {
                minute = Convert.ToInt32(i_s.Substring(2, 2));
                if (0 < minute)
                {
                    minute--;
                    i_s = i_s.Substring(0, 2) + minute.ToString("D2") + "59";
                }
                else
                {
                    hour = Convert.ToInt32(i_s.Substring(0, 2));
                    if (0 < hour)
                    {
                        hour--;
                    }
                    else
                    {
                        hour = 23;
                    }
                    i_s = hour.ToString("D2") + "5959";
                }
            }
        }
        catch (Exception)
        {
        }
        return i_s;
    }

    /// <summary>
    /// For type2 '*' it masks trimmed text character by character: half-width and kana become '*',
    /// full-width and surrogate pairs become '＊', and combining marks are dropped, so the mask
    /// keeps the text's display width. Other types return the text as given.
    /// </summary>
    public string set_display(char i_type2_c, string i_s)
    {
        if ('*' == i_type2_c)
        {
            string display_s = string.Empty;
            i_s = i_s.Trim();
            for (int ix = 0; ix < i_s.Length; ix++)
            {
                int kind = kind_code(i_s[ix]);
                if (equal(kind, 1, 3))
                {
                    display_s += "*";
                }
                else if (equal(kind, 2, 4))
                {
                    display_s += "＊";
                }
                if (4 == kind)
                {
                    ix++;
                }
            }
            return display_s;
        }
        return i_s;
    }

    /// <summary>
    /// Counts characters so that a surrogate pair is one. Combining marks are taken together with
    /// the character after them, so "e" + U+0301 + "x" counts 2.
    /// </summary>
    public int unicode_length(string i_s)
    {
        int count = 0;
        int ix = 0;
        while (ix < i_s.Length)
        {
            if (char.IsSurrogate(i_s[ix]))
            {
                ix++;
            }
            else
            {
                while (ix < i_s.Length && UNION == kind_code(i_s[ix]))
                {
                    ix++;
                }
            }
            ix++;
            count++;
        }
        return count;
    }

    /// <summary>
    /// Returns up to i_len characters starting at 1-based character position i_pos. A surrogate
    /// pair or a character with its trailing combining marks counts as one. i_len -1 returns the
    /// rest, and a position past the end returns empty. With i_sw 0 the code-unit length must also
    /// stay within i_len, so the character that would overflow it is left out.
    /// </summary>
    public string set_unicode(string i_s, int i_pos, int i_len, int i_sw)
    {
        int count = 1;
        int ix = 0;
        for (; count < i_pos && ix < i_s.Length; ix++, count++)
        {
            if (char.IsSurrogate(i_s[ix]))
            {
                ix++;
            }
            while (ix + 1 < i_s.Length && UNION == kind_code(i_s[ix + 1]))
            {
                ix++;
            }
        }
        if (ix >= i_s.Length)
        {
            return string.Empty;
        }
        if (-1 == i_len)
        {
            return i_s.Substring(ix);
        }
        int start = ix;
        int last = ix;
        int taken = 0;
        while (taken < i_len && ix < i_s.Length)
        {
            if (char.IsSurrogate(i_s[ix]))
            {
                ix += 2;
            }
            else
            {
                ix++;
                while (ix < i_s.Length && UNION == kind_code(i_s[ix]))
                {
                    ix++;
                }
            }
            if (0 == i_sw && i_len < ix - start)
            {
                ix = last;
                break;
            }
            taken++;
            if (taken == i_len)
            {
                break;
            }
            last = ix;
        }
        if (ix > i_s.Length)
        {
            ix = i_s.Length;
        }
        return i_s.Substring(start, ix - start);
    }

    /// <summary>
    /// An empty name gives the platform default encoding; an unknown name returns null with err_s
    /// set, so callers must check for null.
    /// </summary>
    public System.Text.Encoding encoding(string i_s)
    {
        if (string.Empty == i_s)
        {
            return System.Text.Encoding.Default;
        }
        try
        {
            return System.Text.Encoding.GetEncoding(i_s);
        }
        catch (ArgumentException)
        {
            err_s = "Encoding(" + i_s + ") Error";
        }
        return null;
    }

    /// <summary>
    /// Splits at commas outside single quotes and keeps the quotes in the items, so "a,'b,c',d"
    /// gives a, 'b,c' and d. A trailing comma adds no empty item, and empty input gives an empty
    /// list.
    /// </summary>
    public ArrayList split_comma(string i_s)
    {
        ArrayList items = new ArrayList();
        int start = 0;
        int quote = 0;
        for (int ix = 0; ix < i_s.Length; ix++)
        {
            if ('\'' == i_s[ix])
            {
                quote = 0 != quote ? 0 : 1;
            }
            if (1 == quote)
            {
                continue;
            }
            if (',' == i_s[ix])
            {
                items.Add(i_s.Substring(start, ix - start));
                start = ix + 1;
            }
        }
        if (start < i_s.Length)
        {
            items.Add(i_s.Substring(start));
        }
        return items;
    }

    /// <summary>
    /// Draws one character at a time on a fixed cell grid so that wide and narrow characters line
    /// up. A cell width of 0 is replaced by one tenth of the width of ten X characters. Each
    /// character advances form_length cells, and combining marks advance 0 and are drawn at the
    /// previous x over their base character. Drawing exceptions are ignored so one bad glyph does
    /// not stop the line.
    /// </summary>
    public void draw_string(System.Drawing.Graphics i_g, float i_width, string i_s, System.Drawing.Font i_f, System.Drawing.Brush i_b, float i_x, float i_y)
    {
        string char_s;
        float before_x = i_x;
        if (0f == i_width)
        {
            i_width = i_g.MeasureString("XXXXXXXXXX", i_f).Width / 10f;
        }
        for (int ix = 0; i_s.Length > ix; ix++)
        {
            char_s = string.Empty + i_s[ix];
            if (char.IsSurrogate(i_s[ix]) && i_s.Length > ix + 1)
            {
                ix++;
                char_s += i_s[ix];
            }
            try
            {
                i_g.DrawString(char_s, i_f, i_b, UNION != kind_code(char_s[0]) ? i_x : before_x, i_y, sf_o);
            }
            catch (Exception)
            {
            }
            before_x = i_x;
            i_x += form_length(char_s[0]) * i_width;
        }
    }

    /// <summary>
    /// The equal overloads test whether the first argument equals any of the others, for strings
    /// with ordinal ==, chars and ints, with two to ten arguments.
    /// </summary>
    public bool equal(string i_s, string ix1_s)
    {
        return i_s == ix1_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s)
    {
        return i_s == ix1_s || i_s == ix2_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s, string ix8_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s;
    }

    public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s, string ix8_s, string ix9_s)
    {
        return i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s || i_s == ix9_s;
    }

    public bool equal(char i_c, char ix1_c)
    {
        return i_c == ix1_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c)
    {
        return i_c == ix1_c || i_c == ix2_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c, char ix8_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c;
    }

    public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c, char ix8_c, char ix9_c)
    {
        return i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c || i_c == ix9_c;
    }

    public bool equal(int i, int ix1)
    {
        return i == ix1;
    }

    public bool equal(int i, int ix1, int ix2)
    {
        return i == ix1 || i == ix2;
    }

    public bool equal(int i, int ix1, int ix2, int ix3)
    {
        return i == ix1 || i == ix2 || i == ix3;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7, int ix8)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7 || i == ix8;
    }

    public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7, int ix8, int ix9)
    {
        return i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7 || i == ix8 || i == ix9;
    }
}
