/*
 * Interprets a section script: commands of the form NAME{opt}{opt}... separated by ';', taken from
 * a data item's section or click text, with $$, $- and $+ replaced by a loop counter. section()
 * moves through the script with z.prog as its cursor. It reads options one brace pair at a time
 * and dispatches on the command name once enough options have been read, so commands are grouped
 * by how many options they take. In a chain such as A{..}B{..}; a success skips to the next ';', a
 * failure falls through to the next command, and IF drives the same skip state. Option texts and
 * the edit cursor live in fields that compute, read, write, replace and program consume, and
 * results reach named data through set_name and w_data_set.
 */
using System;
using System.Collections;

public class ic_section{
    public ic_z z;
    private ic_data w_data_o;
    private ic_read read_o;
    /// <summary>
    /// Set when _COUNTER is named as a target. The next pass through LOOP1 then rereads counter
    /// from common_a[0] and rebuilds the script text from key_s.
    /// </summary>
    private bool sw_counter_b=true;
    /// <summary>
    /// True when PROGRAM received data names in its third option. sql_insert and program add data
    /// columns and values only when it is set.
    /// </summary>
    private bool sw_data_b=false;
    /// <summary>
    /// Flags from the letters after the PROGRAM operation digit: E (not allowed with 0), P (only
    /// with 1 or 3) and N. program() uses them to decide when a missing, cancelled or existing row
    /// is an error or a quiet no-op.
    /// </summary>
    private bool sw_e_program_b;
    private bool sw_p_program_b;
    private bool sw_n_program_b;
    /// <summary>
    /// Counter substituted for $$ in the script; $- and $+ receive counter-1 and counter+1.
    /// </summary>
    private int counter=1;
    /// <summary>
    /// Digit counts of counter, counter-1 and counter+1, now and at the previous substitution. A
    /// difference means the rebuilt text has shifted, so z.prog must be remapped.
    /// </summary>
    private int counter_len_0=1;
    private int counter_len_m=1;
    private int counter_len_p=1;
    private int counter_len_old_0=1;
    private int counter_len_old_m=1;
    private int counter_len_old_p=1;
    /// <summary>
    /// Cursor into edit_s shared by edit_word and edit_left. prog_edit1 and prog_edit2 reset it to
    /// 0 for each new option.
    /// </summary>
    private int edit=0;
    /// <summary>
    /// Script position where the current command starts; EXIT15 reports the script text from here
    /// onward.
    /// </summary>
    private int prog_cmd=0;
    private string edit_s;
    /// <summary>
    /// Delimiter that ended the last edit_word. Callers read it to tell whether another item
    /// follows (',' or '+') or the option has ended ('}').
    /// </summary>
    private char edit_c='\0';
    private string w_kind_s;
    private string cmd_s;
    private string cmd2_s;
    /// <summary>
    /// Expanded texts of the current command's options one to six. A command that reads fewer
    /// options leaves the higher fields holding values from an earlier command.
    /// </summary>
    private string opt1_s="";
    private string opt2_s="";
    private string opt3_s="";
    private string opt4_s="";
    private string opt5_s="";
    private string opt6_s="";
    /// <summary>
    /// SQL user for the command: DBO, LOGIN or OUT when the command has that prefix, otherwise
    /// z.inp_out_s.
    /// </summary>
    private string usr_s;
    /// <summary>
    /// PROGRAM key and data column names, parallel to the SQL values in key_a and data_a. Each
    /// array starts as one empty string, which program() reads as "no data names".
    /// </summary>
    private string[] key_sx=new string[1];
    private string[] data_sx=new string[1];
    private ArrayList key_a=new ArrayList();
    private ArrayList data_a=new ArrayList();
    /// <summary>
    /// Reserved SET targets accepted in every job. Their index stays in int1, which sends SET to
    /// the action switch instead of writing a data item.
    /// </summary>
    private readonly string[] reserv_sx={"_JOB_PERMISSION","_SQL_PERMISSION","_WMI","_CLICK","_CODE","_CODE39","_DATE","_DIGIT11","_EDIT","_DATETIME","_EDIT_ERROR","_ENVIRONMENT","_SPACE","_ESC","_RETURN_SQL","_JAN","_NEXT","_REAL_TEST","_TRACE","_JOB","_HEAD","_TITLE","_PASSWORD","_SQL_LIMIT","_PAGE_SW","_LOGIN_PASSWORD","_LOGIN_ID","_UPPER","_LOWER","_X","_SET","_DATA","_TRIM"};
    /// <summary>
    /// Reserved SET targets accepted only when z.program_c is 'F'; in any other job SET reports
    /// ERROR12.
    /// </summary>
    private readonly string[] reserv2_sx={"_SETUP","_DB_SOFT","_INSTANCE","_SYSTEM","_SYSTEM_NAME","_PASSWORD_LINK","_PASSWORD_REAL","_PASSWORD_TEST","_PASSWORD64_CHECK",
        "_REGISTRY","_REGISTRY_WRITE","_LANG_SYSTEM","_PERSON"};
    /// <summary>
    /// Characters that a 'T' job may not use in WRITE1_OPEN and WRITE2_OPEN file names.
    /// </summary>
    private readonly char[] file_cx={':','/','\\'};

    /// <summary>
    /// Fills key_sx and data_sx with one empty name, so program() sees no data columns before
    /// PROGRAM has run. Also creates the reader used by IF_FILE and INSERT_FILE.
    /// </summary>
    public ic_section(ic_z i_z){
        key_sx[0]="";
        data_sx[0]="";
        z=i_z;
        read_o=new ic_read(z);
    }
    /// <summary>
    /// Builds the column list and VALUES list for PROGRAM's INSERT. The
    /// z_insert_name/z_insert_value columns come first, then the keys, then the data columns when
    /// sw_data_b is set. Names and values stay aligned because split_data fills key_sx with key_a
    /// and data_sx with data_a together. For example, key K and data D give "(&lt;insert
    /// names&gt;,K,D)VALUES(&lt;insert values&gt;,k,d)", with the names passed through
    /// z.dot_string.
    /// </summary>
    public string sql_insert(){
        int x1;
        string d1;

        d1="("+z.z_insert_name();
        for(x1=0;key_sx.Length>x1;x1++) d1=d1+","+z.dot_string(key_sx[x1]);
        if(sw_data_b){
            for(x1=0;data_sx.Length>x1;x1++) d1=d1+","+z.dot_string(data_sx[x1]);
        }
        d1=d1+")VALUES("+z.z_insert_value();
        for(x1=0;key_a.Count>x1;x1++) d1=d1+","+(string)key_a[x1];
        if(sw_data_b){
            for(x1=0;data_a.Count>x1;x1++) d1=d1+","+(string)data_a[x1];
        }
        return d1+")";
    }
    /// <summary>
    /// Runs the PROGRAM operation whose first opt4_s char is 0 to 3 against table opt1_s. It
    /// selects the rows matching the keys and stores the record count in SQL slot 3. Operation 0
    /// copies the selected data into the data names; 1 to 3 issue at most one UPDATE or INSERT.
    /// Returns 0 on success or when nothing needs doing, 1 on an SQL or row-count error, and 9 when
    /// a data name cannot be set.
    /// </summary>
    public int program(){
        string x1;
        int t1=3;

        // t1 starts at 3 to address SQL slot 3; it is reused below as the column index.
        z.program_o.sql_cnt_ix[t1]=0;
        // Operations 1 to 3, and 0 without data names, only need Z_CANCEL to learn whether a row
        // exists and whether it is cancelled. Operation 0 with data names selects those columns
        // instead. The Z_CANCEL IS NULL filter is always added for 0, and for 1 to 3 only when P
        // is set.
        if('0'!=opt4_s[0] || (""==data_sx[0] && 1==data_sx.Length)) x1="SELECT Z_CANCEL FROM "+opt1_s+z.db_o.lock1_s+sql_data(" WHERE "
            ," AND ",key_sx,"=",key_a)+('0'!=opt4_s[0] && false==sw_p_program_b?"":" AND Z_CANCEL IS NULL")+z.db_o.lock2_s;
        else x1="SELECT "+sql_data("",",",data_sx)+" FROM "+opt1_s+z.db_o.lock1_s+sql_data(" WHERE "," AND ",key_sx,"=",key_a)
            +('0'!=opt4_s[0] && false==sw_p_program_b?"":" AND Z_CANCEL IS NULL")+z.db_o.lock2_s;
        if(0!=z.sql_o.sql_usr(x1,usr_s)) return 1;
        z.program_o.sql_record_cnt_ix[t1]=z.db_record_cnt;
        if('0'==opt4_s[0]){
            // Operation 0 without data names only runs the query. With data names, each name
            // receives the matching column of the first row, or "" when no row came back.
            if(""==data_sx[0] && 1==data_sx.Length) return 0;
            for(t1=0;t1<data_sx.Length;t1++){
                if(set_name(ref w_data_o,ref w_kind_s,data_sx[t1].Trim())==false) return 9;
                if(0!=w_data_set(z.db_record_cnt==0?"":(string)z.sql_o.sql_a[t1])) return 9;
            }
        }else{
            // N flag: with no active row, operations 1 and 3 end quietly with 0; with an active
            // row, operation 2 ends quietly. Nothing is changed or duplicated in those cases.
            if(true==sw_n_program_b){
                if(0==z.db_record_cnt || ""!=(string)z.sql_o.sql_a[0]){
                    if(z.equal(opt4_s[0],'1','3')==true) return 0;
                }else if('2'==opt4_s[0]) return 0;
            }
            // Without P, more than one matching row is an error. Adding (2) over an existing
            // active row is also an error unless E is set.
            if(false==sw_p_program_b && (1<z.db_record_cnt
                    || 0<z.db_record_cnt && '2'==opt4_s[0] && false==sw_e_program_b && ""==(string)z.sql_o.sql_a[0])){
                z.err_s="DATA COUNT["+z.db_record_cnt+"]"; return 1;
            }
            // With no row or only a cancelled row, operations 1 and 3 fail unless E is set. With
            // E, operation 1 stops here, and 3 stops only when P is also set; otherwise 3
            // continues to the INSERT or UPDATE below.
            if((0==z.db_record_cnt || ""!=(string)z.sql_o.sql_a[0]) && z.equal(opt4_s[0],'1','3')){
                if(false==sw_e_program_b){z.err_s="DATA COUNT[0]";return 1;}
                if('1'==opt4_s[0] || ('3'==opt4_s[0]&&true==sw_p_program_b&&true==sw_e_program_b)) return 0;
            }
            // Operation 1 updates the active key rows through z_update("CANCEL",""). A missing row
            // is inserted for 2, or for 3 with E. Every other case updates the data columns,
            // restricted to rows whose data differ from the new values or that are cancelled, so
            // identical active rows are left alone.
            if('1'==opt4_s[0]) x1="UPDATE "+opt1_s+" SET "+z.z_update("CANCEL","")
                    +sql_data(" WHERE "," AND ",key_sx,"=",key_a)+" AND Z_CANCEL IS NULL";
            else if(0==z.db_record_cnt && ('2'==opt4_s[0] || ('3'==opt4_s[0]&&true==sw_e_program_b)))
                x1="INSERT INTO "+opt1_s+sql_insert();
            else x1="UPDATE "+opt1_s+" SET "+z.z_update("ADD_CHANGE_PROGRAM","")+(sw_data_b?sql_data(",",",",data_sx,"=",data_a):"")
                    +sql_data(" WHERE "," AND ",key_sx,"=",key_a)+('3'==opt4_s[0] && true==sw_p_program_b?" AND Z_CANCEL IS NULL":"")
                    +(sw_data_b?sql_data(" AND("," OR ",data_sx,"<>",data_a)+" OR Z_CANCEL IS NOT NULL)":"");
            // The result of the single write statement is the method's result.
            return z.sql_o.sql_usr(x1,usr_s);
        }
        return 0;
    }
    /// <summary>
    /// Reads the first option up to '}' and keeps its raw text in o_org_s. It expands that text
    /// through z.edit into o_s and edit_s, lowercasing it first when i_b is true (HEAD and BODY
    /// pass true). edit is reset so the next edit_word starts at the beginning.
    /// </summary>
    private bool prog_edit1(ref string o_s,ref string o_org_s,bool i_b){
        bool t1;

        t1=true; edit=0; o_s="";
        if(true==(t1=z.prog_word(ref o_org_s,"}"))) t1=z.edit(ref o_s,(true==i_b?o_org_s.ToLower():o_org_s)); edit_s=o_s;
        return t1;
    }
    /// <summary>
    /// Reads one more option. The next script character must be '{', then the text up to '}' is
    /// expanded the same way prog_edit1 does it.
    /// </summary>
    private bool prog_edit2(ref string o_s,ref string o_org_s){
        bool t1;

        t1=true; edit=0; o_s="";
        if(false==(t1=z.prog_left("{")))
            z.err_s="'{' NOT FOUND["+cmd_s+"]";
        else if(true==(t1=z.prog_word(ref o_org_s,"}")))
            t1=z.edit(ref o_s,o_org_s);
        edit_s=o_s;
        // When reading fails and cmd2_s is not in z.command_sx, the message becomes COMMAND NOT
        // FOUND. An unknown word is therefore reported at the point where its option parsing runs
        // out.
        if(false==t1)if(-1==Array.IndexOf(z.command_sx,cmd2_s)) z.err_s="COMMAND["+cmd_s+"] NOT FOUND";
        return t1;
    }
    /// <summary>
    /// Splits a comma list into o_name_sx and fills o_data_a with one SQL value per name from
    /// z.sql_data. It stops with false at the first name that find_name cannot resolve. Line breaks
    /// are removed before splitting; names keep their spaces in o_name_sx and are trimmed only for
    /// the lookup.
    /// </summary>
    private bool split_data(ref string[] o_name_sx,ArrayList o_data_a,string i_s){
        ic_data w_data_o=new ic_data();
        string w_kind_s="";
        int x1;

        o_name_sx=i_s.Replace(Environment.NewLine,"").Split(',');
        o_data_a.Clear();
        for(x1=0;x1<o_name_sx.Length;x1++){
            if(z.program_o.find_name(ref w_data_o,ref w_kind_s,o_name_sx[x1].Trim())==false){
                z.err_s="NAME ["+o_name_sx[x1].Trim()+"] NOT FOUND"; return false;
            }
            o_data_a.Add(z.sql_data(w_data_o,""));
        }
        return true;
    }
    /// <summary>
    /// Joins name/value pairs: the first pair gets i_sep1_s and the rest get i_sep2_s, each written
    /// as dot_string(name)+i_pat_s+value. Example: (" WHERE "," AND ",{A,B},"=",{1,2}) gives "
    /// WHERE A=1 AND B=2", with the names as dot_string returns them. i_data_a needs at least as
    /// many entries as i_name_sx.
    /// </summary>
    private string sql_data(string i_sep1_s,string i_sep2_s,string[] i_name_sx,string i_pat_s,ArrayList i_data_a){
        int x1;
        string w_data_s="";

        for(x1=0;x1<i_name_sx.Length;x1++) w_data_s=w_data_s+(0==x1?i_sep1_s:i_sep2_s)
            +z.dot_string(i_name_sx[x1])+i_pat_s+i_data_a[x1];
        return w_data_s;
    }
    /// <summary>
    /// The same joining without values, used for the SELECT column list and the INSERT column list.
    /// </summary>
    private string sql_data(string i_sep1_s,string i_sep2_s,string[] i_name_sx){
        int x1;
        string w_data_s="";

        for(x1=0;x1<i_name_sx.Length;x1++) w_data_s=w_data_s+(0==x1?i_sep1_s:i_sep2_s)
            +z.dot_string(i_name_sx[x1]);
        return w_data_s;
    }
    /// <summary>
    /// Tests i_s against edit_s at cursor edit, which z.equal_left receives by reference. IF, SET
    /// and compute use it to read an operator's second character or a required '='.
    /// </summary>
    public bool edit_left(string i_s){
        return z.equal_left(ref edit,i_s,edit_s);
    }
    /// <summary>
    /// Reads the next item of the expanded option into o_s, stopping at any character in i_s, and
    /// leaves that stopper in edit_c. The appended "}" guarantees that the last item ends at '}',
    /// which every caller treats as the end of the list.
    /// </summary>
    private bool edit_word(ref string o_s,string i_s){
        return z.word(ref o_s,ref edit,ref edit_c,edit_s+"}",i_s,1);
    }
    /// <summary>
    /// Resolves a value expression through program_o. The character placed in o_c is what IF later
    /// passes to z.compare.
    /// </summary>
    private bool set_data(ref string o_s,ref char o_c,string i_s){
        return z.program_o.set_data(ref o_s,ref o_c,i_s);
    }
    /// <summary>
    /// Finds or creates the data item named i_s and reports its kind. The order is: _COUNTER,
    /// program names, names starting with W or w (new work item), then names of two or more
    /// characters starting with #, % or !. Empty names, one-character names and names starting with
    /// @ fail with z.err_s set.
    /// </summary>
    private bool set_name(ref ic_data o_data_o,ref string o_kind_s,string i_s){
        if(""==i_s){}
        else if("_COUNTER"==i_s){
            // Naming _COUNTER arms sw_counter_b, so the counter and the script text are rebuilt at
            // the next LOOP1, after the new value has been written.
            sw_counter_b=true;o_data_o=(ic_data)z.common_a[0];o_kind_s="WORK";
            return true;
        }else if(z.program_o.find_name(ref o_data_o,ref o_kind_s,i_s)==true) return true;
        else if('W'==char.ToUpper(i_s[0])){
            z.program_o.work_a.Add(new ic_data(i_s,z));
            o_data_o=(ic_data)z.program_o.work_a[z.program_o.work_a.Count-1];
            if(1<i_s.Length) if('0'<=i_s[1] && '9'>=i_s[1]){
                o_data_o.length2=Convert.ToInt32(i_s.Substring(1,1));
                o_data_o.type1_s="-";
            }else if(z.equal(i_s[1],'E','F')) o_data_o.type1_s=""+i_s[1];
            o_kind_s="WORK";
            return true;
        }else if(1>=i_s.Length){}
        else if(i_s.StartsWith("#")){
            // '#' names map to common data through z.common_set. In 'T' jobs this is allowed only
            // when z.sw_cgi is not 0.
            if('T'==z.program_c) if(0==z.sw_cgi){
                z.err_s="TIME JOB DATA NAME ["+i_s+"] NG"; return false;
            }
            o_data_o=z.common_set(i_s.Substring(1),"");o_kind_s="COMMON";
            return true;
        }else if(i_s.StartsWith("%")){
            // '%' names are looked up or added in z.sw_a without the prefix.
            z.get_name_add(ref o_data_o,z.sw_a,i_s.Substring(1));o_kind_s="SW";
            return true;
        }else if(i_s.StartsWith("!")){
            // '!' names reuse the one shared common_a[1] item, renamed to the requested name;
            // w_data_set then persists the value through set_keep. They are refused in 'T' jobs
            // and while the current kind starts with STOP.
            if('T'==z.program_c){
                z.err_s="TIME JOB DATA NAME ["+i_s+"] NG"; return false;
            }
            if(true==z.program_o.now_kind_s.StartsWith("STOP")){
                z.err_s="STOP_... DATA NAME ["+i_s+"] NG"; return false;
            }
            o_data_o=(ic_data)z.common_a[1];o_data_o.name_s=i_s;o_kind_s="KEEP";
            return true;
        }else if(i_s.StartsWith("@")){
            // Names starting with '@' can be read elsewhere but never used as targets here.
            z.err_s="DATA NAME SET ["+i_s+"] NG"; return false;
        }
        z.err_s="DATA NAME ["+i_s+"] NOT FOUND";
        return false;
    }
    /// <summary>
    /// Runs the section of the current item now_a[now_cnt] with kind "?", which also clears
    /// z.receive_sw_s at exit.
    /// </summary>
    public int section(){
        return section("?",(ic_data)z.program_o.now_a[z.program_o.now_cnt]);
    }
    /// <summary>
    /// Interprets one script and returns 0 when it ends normally and 1 after an error, with
    /// z.sw_err set to SW_ABORT or SW_ERROR; a LINK_SET target that cannot be found returns 9. The
    /// flow is a goto state machine: LOOP0 builds prog_s, LOOP9 scans the tags, then each command
    /// is parsed and dispatched by option count. LOOP8 marks success, LOOP1 continues, ERROR10
    /// looks for an alternative command, and EXIT14 restores shared settings before returning.
    /// </summary>
    public int section(string i_kind_s,ic_data i_data_o){
        ArrayList w_sql_a=new ArrayList();
        ArrayList w_data_a=new ArrayList();
        ArrayList type_a=new ArrayList();
        ArrayList tag_names_a=new ArrayList();
        ArrayList tag_prog_a=new ArrayList();
        ArrayList value_a;
        // space_c[0] and space_c[1] receive the characters that set_data reports for the left and
        // right IF operands.
        char[] space_c={' ',' '};
        char c1=' ';
        bool count_b=false;
        bool sw_password_b=false;
        bool bool1_b=false;
        int int1=0;
        // Chain state. 0 runs the next command and 1 skips commands until ';'. IF sets -1 for true
        // and 2 for false; the next '{' command turns these into 0 and 1.
        int int2=0;
        int int3=0;
        int int4=0;
        int int5=0;
        int int6=0;
        int int7=0;
        // Status code of the last command, read by the EXIT labels: 0 success, 9 abort, anything
        // else goes through ERROR10.
        int int8=0;
        int int9=0;
        int int10=0;
        int int12=0;
        // SQL buffer slot 1, 2 or 3 used by EXIT10 to EXIT13.
        int int13=0;
        int port_i=0;
        object value1_o;
        string key_s="";
        string str1="";
        string str2="";
        string str3="";
        string str5="";
        string str6="";
        string str7="";
        string str8="";
        string str9="";
        string str10="";
        string str11="";
        string str12="";
        string[] strar1;
        string[] name_sx;
        ic_read read1_o;

        // Clears the raw and shown option texts of any previous run, so text_sx starts empty.
        for(int1=1;6>=int1;int1++){
            z.program_o.text_sx[int1]="";z.program_o.opt_org_sx[int1]="";
        }
        z.prog=0; prog_cmd=0;
        // A CLICK run uses the item's click_s; every other kind runs section1_s followed by
        // section2_s. An empty script ends at once with 0.
        if("CLICK"==i_kind_s) key_s=i_data_o.click_s;
        else key_s=i_data_o.section1_s+i_data_o.section2_s;
        if(""==key_s) goto EXIT7;
        // Starts the counter at 1 and jumps past LOOP1, so the first build does not reread
        // _COUNTER.
        counter=1;sw_counter_b=true;((ic_data)z.common_a[0]).data_s="1";
        goto LOOP0;
    // Success target: after a command completes, the rest of its chain is skipped up to the next
    // ';'.
    LOOP8:
        int2=1;
    LOOP1:
        if(false==sw_counter_b) goto LOOP9;
        sw_counter_b=false;
        // Rereads the counter after a SET wrote _COUNTER; a value that to_int rejects resets it to
        // 1.
        if(false==z.to_int(ref counter,((ic_data)z.common_a[0]).data_s,'+')) counter=1;
    // The digit lengths of the three substituted values decide whether the rebuilt prog_s is
    // shifted relative to the old one.
    LOOP0:
        counter_len_0=(counter+"").Length;counter_len_m=((counter-1)+"").Length;counter_len_p=((counter+1)+"").Length;
        // When a length changed and parsing is already under way, z.prog is mapped from the old
        // text to the new one by walking key_s. int8 counts old characters and int9 new ones; each
        // two-character placeholder adds its old and new length minus one. Example: key "A$$;B",
        // counter 9 to 10, z.prog 2 in "A9;B". After 'A' both are 1; "$$" brings int8 to 2 and
        // int9 to 3. z.prog becomes 3, the ';' in "A10;B".
        if(0!=z.prog && (counter_len_0!=counter_len_old_0 || counter_len_m!=counter_len_old_m || counter_len_p!=counter_len_old_p)){
            int8=int9=0;
            for(int1=int8;z.prog>int8;int1++,int8++,int9++){
                if('$'==key_s[int1] && int1+1<key_s.Length){
                    if('$'==key_s[int1+1]){
                        int1++;int8+=counter_len_old_0-1;int9+=counter_len_0-1;
                    }else if('-'==key_s[int1+1]){
                        int1++;int8+=counter_len_old_m-1;int9+=counter_len_m-1;
                    }else if('+'==key_s[int1+1]){
                        int1++;int8+=counter_len_old_p-1;int9+=counter_len_p-1;
                    }
                }
            }
            // count_b is cleared so the tag table is rebuilt, because tag positions have moved
            // too.
            z.prog=int9;count_b=false;
        }
        // All three placeholders are replaced on every pass; other '$' sequences stay as written.
        z.prog_s=key_s.Replace("$$",counter+"").Replace("$-",(counter-1)+"").Replace("$+",(counter+1)+"");
        counter_len_old_0=counter_len_0; counter_len_old_m=counter_len_m; counter_len_old_p=counter_len_p;
    LOOP9:
        if(false==count_b){
            // Scans the whole script once per build and records each "name:" tag in upper case,
            // with the position just after its colon, for JUMP and BACK. An empty tag name aborts.
            // z.prog is saved and restored around the scan.
            int1=z.prog;
            tag_names_a.Clear();tag_prog_a.Clear();z.prog=0;
            while(z.prog_word(ref cmd_s,"{}:;*")) if(':'==z.prog_c) if(""!=cmd_s){
                tag_names_a.Add(cmd_s.ToUpper());tag_prog_a.Add(z.prog);
            }else{z.err_s="TAG is null";goto EXIT2;}
            count_b=true;z.prog=int1;
        }
        prog_cmd=z.prog;
        // Reads the next command word up to '{', ':', ';' or '*'. Failing with nothing or only a
        // line break left is the normal end of the script.
        if(false==z.prog_word(ref cmd_s,"{:;*")){
            if(true==z.equal(cmd_s,"",Environment.NewLine)) goto EXIT7;
            z.err_s="COMMAND["+cmd_s+"]";
            goto EXIT2;
        }
        cmd_s=cmd_s.ToUpper();
        // Tags ending in ':' and words ending in '*' are passed over without running anything.
        if(true==z.equal(z.prog_c,':','*')) goto LOOP1;
        // A ';' closes a chain and resets int2 to 0. Reaching ';' straight after an IF (state -1
        // or 2) is an error, because the IF had no command to guard.
        if(';'==z.prog_c) {
            if(true==z.equal(int2,-1,2)){
                z.err_s="IF...{...}; SEMICOLON FOUND";
                goto EXIT2;
            }
            int2=0;
        }
        // A word not followed by '{' must be empty or a line break; any other stray text aborts.
        if('{'!=z.prog_c){
            if(true==z.equal(cmd_s,"","\n")) goto LOOP1;
            z.err_s=cmd_s;
            goto EXIT2;
        }
        if(""==cmd_s){
            z.err_s="COMMAND IS SPACE {"+z.prog_s.Substring(z.prog);
            goto EXIT2;
        }
        // Turns the IF result into the state for this command: true (-1) runs it, false (2) skips
        // it and the rest of its chain.
        if(-1==int2) int2=0;
        else if(2==int2) int2=1;
        // Before the new command overwrites opt_org_sx, the previous command's raw options are
        // copied to text_sx, but only when that command left sw_text_b set. Commands that clear
        // the flag leave text_sx unchanged.
        if(true==z.program_o.sw_text_b){for(int1=1;int1<7;int1++) z.program_o.text_sx[int1]=z.program_o.opt_org_sx[int1];}
        // HEAD and BODY have their first option lowercased before expansion.
        if(false==prog_edit1(ref opt1_s,ref z.program_o.opt_org_sx[1],z.equal(cmd_s,"HEAD","BODY"))) goto EXIT2;
        // Only commands that will actually run are traced.
        if(0==int2) z.trace(0,cmd_s+"{"+opt1_s+"}");
        // DBO_, LOGIN_ and OUT_ prefixes choose the SQL user and must pass menu_check. Plain
        // commands use z.inp_out_s and skip that check.
        if(4<cmd_s.Length && "DBO_"==cmd_s.Substring(0,4)){
            usr_s="DBO"; cmd2_s=cmd_s.Substring(4);
        }else if(6<cmd_s.Length && "LOGIN_"==cmd_s.Substring(0,6)){
            usr_s="LOGIN"; cmd2_s=cmd_s.Substring(6);
        }else if(4<cmd_s.Length && "OUT_"==cmd_s.Substring(0,4)){
            usr_s="OUT"; cmd2_s=cmd_s.Substring(4);
        }else{cmd2_s=cmd_s;usr_s=z.inp_out_s;goto SKIP1;}
        if(false==z.menu_check(cmd_s+"{",0)) goto EXIT2;
    SKIP1:;
        // REPLACE commands set the alias prefix used in their generated SQL: the table name for
        // database type P, otherwise "O.".
        if(cmd2_s.StartsWith("REPLACE")) z.program_o.o_o_s=("P"==z.db_s?opt1_s:"O")+".";
        if(""==cmd2_s){
            z.err_s="COMMAND IS SPACE "+z.prog_s.Substring(z.prog);
            goto EXIT2;
        }
        // Set for every command; commands whose options must not reach text_sx clear it in their
        // own case.
        z.program_o.sw_text_b=true;
        switch(cmd2_s){
        // SET{name=value,name+=value,...} assigns values from left to right, and '+' joins several
        // parts. A failed assignment is remembered in int12/str7 while the remaining ones still
        // run; the first failure is reported when '}' is reached.
        case "SET":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            int12=z.SW_OFF;str7="";
            if(false==edit_word(ref str6,"+=")) goto EXIT2;
        LOOP2:
            str11="";
            // int1 keeps the reserved index (0 or more) for reserved names and becomes -1 for data
            // names. This decides the branch taken after the value has been read.
            if(-1!=(int1=Array.IndexOf(reserv_sx,str6.ToUpper()))){
            }else if(-1!=(int1=Array.IndexOf(reserv2_sx,str6.ToUpper()))){
                if('F'==z.program_c) goto LOOP3;
                goto ERROR12;
            }else{
                // An '@' after the first character splits an attribute such as @TYPE1 from the
                // name. A leading '@' stays in the name, and set_name refuses it.
                if(-1!=(int3=str6.IndexOf('@',1))){
                    str11=str6.Substring(int3);str12=str6.Substring(0,int3);
                }else str12=str6;
                // _DATA targets the item whose section is running, with the current kind.
                if("_DATA"==str12){
                    w_data_o=i_data_o;w_kind_s=z.program_o.now_kind_s;
                }else if(false==set_name(ref w_data_o,ref w_kind_s,str12)) goto EXIT2;
                // Outside the DATA, START, SQL, STOP and COLOR contexts, and unless program_s is
                // NOT, a DATA item may only have attributes set, not its value.
                if("NOT"!=z.program_o.program_s && "DATA"==w_kind_s && "DATA"!=z.program_o.now_kind_s
                    && "START"!=z.program_o.now_kind_s && "SQL"!=z.program_o.now_kind_s
                    && false==z.program_o.now_kind_s.StartsWith("STOP") && "COLOR"!=i_kind_s)
                    if(""==str11){
                        z.err_s="SET NG["+w_data_o.name_s+"]";goto EXIT2;
                    }
                str6=w_data_o.name_s;
            }
        LOOP3:
            str9="";
            // For "+=" the target's current value starts the result and the '=' is consumed.
            if('+'==edit_c){
                if(false==edit_left("=")) goto EXIT2;str9=w_data_o.data_s;
            }else str9="";
            // Reads the parts separated by '+' through set_data. All parts except the last collect
            // in str9, and the last stays in str8, because some reserved names take str9 and str8
            // as two separate arguments.
            for(;;){
                if(false==edit_word(ref str8,"+,}"))goto EXIT2;
                if(false==set_data(ref str8,ref space_c[0],str8)) goto EXIT2;
                if('+'!=edit_c) break;
                str9=str9+str8;
            }
            // Reserved names that use the two-argument form: str9 holds everything before the last
            // '+' and str8 the last part, e.g. _WMI=path+property or _REGISTRY=subkey+value.
            switch(str6.ToUpper()){
            case "_JOB_PERMISSION":
                if(false==z.menu_check("_JOB_PERMISSIN",1)) goto EXIT2;
                str10=z.program_o.job_permission_s=str8;
                goto ERROR4;
            case "_SQL_PERMISSION":
                if(false==z.menu_check("_SQL_PERMISSIN",1)) goto EXIT2;
                str10=z.program_o.sql_permission_s=str8;
                goto ERROR4;
            case "_WMI":
                // A failing WMI lookup yields an empty string rather than an error.
                try{str10=new System.Management.ManagementObject(str9)[str8].ToString();}catch(Exception){str10="";}
                z.program_o.wmi_s=str10;
                goto ERROR4;
            case "_REGISTRY":
                try{
                // Reads a value under HKEY_LOCAL_MACHINE; any exception aborts the section. The
                // subkey is kept in registry_key_s for a later _REGISTRY_WRITE.
                Microsoft.Win32.RegistryKey key1=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(str9);
                z.registry_s=str10=key1.GetValue(str8).ToString();
                if(null==(object)str10) z.registry_s=str10="";
                }catch(Exception e1){
                    z.err_s=e1.Message;
                    goto EXIT2;
                }
                z.registry_key_s=str9;
                goto ERROR4;
            case "_REGISTRY_WRITE":
                // Registry writes are allowed only in setup mode and go to the subkey of the last
                // _REGISTRY. The value is stored as an int when Convert.ToInt32 accepts it,
                // otherwise as text.
                if(1!=z.sw_setup){
                    z.err_s="NOT SETUP";
                    goto EXIT2;
                }
                str10=str9+"+"+str8;
                try{
                    value1_o=Convert.ToInt32(str8);
                }catch(Exception){
                    value1_o=str8;
                }
                try{
                Microsoft.Win32.RegistryKey key1=Microsoft.Win32.Registry.LocalMachine.CreateSubKey(z.registry_key_s);
                key1.SetValue(str9,value1_o);
                }catch(Exception e1){
                    z.err_s=e1.Message;
                    goto EXIT2;
                }
                goto ERROR4;
            case "_UPPER":
                z.program_o.upper_s=str10=str8.ToUpper();
                goto ERROR4;
            case "_LOWER":
                z.program_o.lower_s=str10=str8.ToLower();
                goto ERROR4;
            case "_PERSON":
                z.person_s=str10=str8;
                goto ERROR4;
            case "_PASSWORD":
                // The password is computed only after _PASSWORD64_CHECK returned OK earlier in
                // this same run (sw_password_b is local to section), or for two fixed job codes.
                // Otherwise the result is empty.
                if(true==sw_password_b || z.equal(z.job_s,"ZZZZ010121","ZZZZ010124")){
                    z.password_s=str10=ic_password.pwd(str9,z.setup_s,str8);
                }else{
                    z.password_s=str10="";
                }
                goto ERROR4;
            case "_LANG_SYSTEM":
                z.lang_system_s=str10=str8;
                goto ERROR4;
            }
            // From here on, str9 is the full concatenation of all the parts.
            str9=str9+str8;
            // A data name without an attribute stores the value through w_data_set. The loop
            // continues with the next assignment even when storing fails.
            if(-1==int1){
                if(""==str11){
                    if(0!=w_data_set(str9) && z.SW_OFF==int12){
                        int12=z.SW_ERROR;str7=z.err_s;
                    }
                    goto ERROR3;
                }
                str10=str9;
                // Each attribute is checked before it is stored; str10 is the value that the trace
                // shows.
                switch(str11.ToUpper()){
                case "@MARK2":
                    // @MARK2 accepts only "", " ", "/", "!" or "O", and not on items whose mark2_c
                    // is N. An empty value is stored as a space.
                    if('N'==w_data_o.mark2_c || false==z.equal(str9,"",
                            " ","/","!","O")){z.err_s="SET{..@MARK2 NG"; goto EXIT2;}
                    str10=(""==str9?" ":str9);
                    w_data_o.mark2_c=str10[0];
                    break;
                case "@MARK3":
                    // @MARK3 accepts a comparison operator, an empty value or a space. A space is
                    // stored as empty.
                    if(false==z.equal(str9,"",
                            " ","=","<",">","<=",">=","<>")){z.err_s="SET{..@MARK3 NG"; goto EXIT2;}
                    str10=(" "==str9?"":str9);
                    w_data_o.mark3_s=str10;
                    break;
                case "@TYPE1":
                    str10=(""==str9?" ":str9);
                    w_data_o.type1_s=str10;
                    break;
                case "@TYPE2":
                    // @TYPE2 keeps the first character only if it is in the set chosen by type1's
                    // first character (ZC when that is '+' or '-', otherwise LK*). Anything else,
                    // including empty, becomes a space.
                    str10=(""==str9?" ":(true==z.find_char(str9[0],z.find_char(w_data_o.type1_s[0],"+-")?"ZC":"LK*")?str9:" "));
                    w_data_o.type2_c=str10[0];
                    break;
                case "@LENGTH0":
                    // length0 and length1 can be set only on names starting with W.
                    if("W"!=w_data_o.name_s.Substring(0,1)){z.err_s="SET{..@LENGTH0 NG"; goto EXIT2;}
                    if(false==z.to_int(ref w_data_o.length0,str9,'+')) goto EXIT2;
                    break;
                case "@LENGTH1":
                    if("W"!=w_data_o.name_s.Substring(0,1)){z.err_s="SET{..@LENGTH1 NG"; goto EXIT2;}
                    if(false==z.to_int(ref w_data_o.length1,str9,'+')) goto EXIT2;
                    break;
                case "@LENGTH2":
                    // length2 is refused when type1 is '+' or '-'.
                    if(true==z.equal(w_data_o.type1_s,"+","-")){z.err_s="SET{..@LENGTH2 NG"; goto EXIT2;}
                    if(false==z.to_int(ref w_data_o.length2,str9,'+')) goto EXIT2;
                    break;
                case "@COLOR":
                    // @COLOR is applied and redrawn only for SET and DATA items outside 'T' jobs;
                    // otherwise it is ignored without an error.
                    if(true==z.equal(w_kind_s,"SET","DATA") && 'T'!=z.program_c){
                        w_data_o.color(str9,z);
                        z.program_o.display(2,w_data_o,w_kind_s);
                    }
                    break;
                case "@WHERE":
                    w_data_o.where_s=str9;
                    break;
                default:
                    z.err_s=str11+" NG"; goto EXIT2;
                }
                goto ERROR4;
            }
            // Actions for reserved names that take the whole concatenated value.
            switch(str6.ToUpper()){
            case "_CLICK":
                str10=str9;
                // _CLICK passes the value to keyboard_o.auto, and inside a CLICK run also sets
                // z.sw_click_b.
                z.program_o.keyboard_o.auto(1,str9);
                if("CLICK"==i_kind_s) z.sw_click_b=true;
                break;
            case "_CODE":
                // _CODE stores kind_code of the first character, or "1" for an empty value.
                str10=z.program_o.code_s=(""==str9?"1":z.kind_code(str9[0])+"");
                break;
            case "_CODE39":
                str10=z.program_o.code39_s=z.code39(str9);
                break;
            case "_DIGIT11":
                str10=z.program_o.digit11_s=z.digit11(str9);
                break;
            case "_DATE":
                str10=z.program_o.date_s=z.date(str9);
                break;
            case "_EDIT":
                if(false==z.edit(ref str10,str9)) goto EXIT2;
                z.program_o.edit_s=str10;
                break;
            case "_EDIT_ERROR":
                z.edit(ref str10,str9);
                z.program_o.edit_error_s=str10;
                break;
            case "_ENVIRONMENT":
                z.program_o.environment_s=str10=Environment.GetEnvironmentVariable(str9);
                break;
            case "_ESC":
                // _ESC and _RETURN_SQL are switched on only by the exact value "1"; any other
                // value switches them off.
                z.program_o.sw_esc_b="1"==str9;
                str10=str9;
                break;
            case "_RETURN_SQL":
                z.sw_return_sql="1"==str9?1:0;
                str10=str9;
                break;
            case "_SPACE":
                str10="";
                for(int1=0;int1<str9.Length;int1++){
                    // _SPACE turns every character below ' ', such as tab or a line break, into a
                    // space.
                    str10=str10+(' '>str9[int1]?' ':str9[int1]);
                }
                z.program_o.space_s=str10;
                break;
            case "_JAN":
                z.program_o.jan_s=str10=z.jan(str9);
                break;
            case "_NEXT":
                z.program_o.next_s=str10=z.next(str9);
                break;
            case "_REAL_TEST":
                // ALTER toggles test_s between REAL and TEST, but only for one fixed job code.
                // Other values change real_test_s only for the listed job prefixes, in setup mode
                // or with ZZZZ permission: REAL only when test_s is already REAL, and any other
                // value sets TEST. EXIT14 resets real_test_s from test_s.
                if("ALTER"==str9){
                    if("ZZZZ010220"==z.job_s){
                        z.real_test_s=z.test_s=str10=("REAL"==z.test_s?"TEST":"REAL");z.init_fix();
                    }
                }else if(z.job_s.StartsWith("ZZZZ01") || z.job_s.StartsWith("ZZZZ99") || 1==z.sw_setup || "ZZZZ"==z.menu_permission_s)
                    if("REAL"==str9){
                        if("REAL"==z.test_s) z.real_test_s=str10="REAL";
                    }else z.real_test_s=str10="TEST";
                break;
            case "_SQL_LIMIT":
                z.to_int(ref z.program_o.sql_limit_org,str9,'+');
                str10=str9;
                break;
            case "_TRACE":
                // _TRACE reports only an actual change; a value equal to the current setting
                // leaves str10 empty.
                if("0"==z.sw_trace_s && "1"==str9) z.sw_trace_s=str10="1";
                else if("1"==z.sw_trace_s && "0"==str9) z.sw_trace_s=str10="0";
                else str10="";
                break;
            case "_TRIM":
                z.trim_s=str9.Trim();
                break;
            case "_JOB":
                // _JOB is refused outside 'M' and 'F' jobs, whereas _HEAD and _TITLE are simply
                // skipped there.
                if(true==z.equal(z.program_c,'M','F')){
                    z.job_s=str10=str9;
                    z.title_bar();
                }else{z.err_s="_JOB NG"; goto EXIT2;}
                break;
            case "_HEAD":
                if(true==z.equal(z.program_c,'M','F')){
                    z.job_name_s=str10=str9;
                    z.title_bar();
                }
                break;
            case "_PAGE_SW":
                z.page_sw_s=str10=str9;
                break;
            case "_TITLE":
                if(true==z.equal(z.program_c,'M','F')){
                    z.title_s=str10=str9;
                    z.title_bar();
                    z.program_o.display("["+z.title_s+"]",1,28,34,z.head_c);
                }
                break;
            case "_SETUP":
                if(1==z.sw_setup) z.setup_s=str10=str9;
                break;
            case "_DB_SOFT":
                str10=str9;
                z.set_db_soft(str10);
                break;
            case "_INSTANCE":
                z.instance_s=str10=str9;
                // _INSTANCE also closes the open SQL connection through sql_close with z.COMMIT.
                z.sql_o.sql_close(z.COMMIT,0);
                break;
            case "_LOGIN_PASSWORD":
                z.program_o.login_password_s=str10=str9;
                break;
            case "_LOGIN_ID":
                z.program_o.login_id_s=str10=str9;
                break;
            case "_SYSTEM":
                z.system_s=str10=str9;
                z.set_db();
                z.title_bar();
                // _SYSTEM reloads the database settings, refreshes the title and rebuilds
                // exe_option_s from exe_param_s, the server name and the system name, ending in
                // ".i".
                z.exe_option_s=z.exe_param_s+" "+z.server_name_s+"_"+z.system_s+".i";
                break;
            case "_SYSTEM_NAME":
                z.system_name_s=str10=str9;
                break;
            case "_PASSWORD_LINK":
                // The three stored passwords are converted by pwddb only in setup mode; otherwise
                // nothing is stored and the trace shows an empty value.
                if(1==z.sw_setup) z.password_link_s=str10=ic_password.pwddb(str9,str6,z,"IN");
                else str10="";
                break;
            case "_PASSWORD_REAL":
                if(1==z.sw_setup) z.password_real_s=str10=ic_password.pwddb(str9,str6,z,"IN");
                else str10="";
                break;
            case "_PASSWORD_TEST":
                if(1==z.sw_setup) z.password_test_s=str10=ic_password.pwddb(str9,str6,z,"IN");
                else str10="";
                break;
            case "_PASSWORD64_CHECK":
                // The check runs only in setup mode with a non-empty value; otherwise the result
                // is NG. An OK result enables _PASSWORD for the rest of this run.
                z.password64_check_s=str10=(1==z.sw_setup && ""!=str9?ic_password.pwd64(str9,z):"NG");
                if("OK"==z.password64_check_s) sw_password_b=true;
                break;
            case "_DATETIME":
                z.program_o.datetime_s=str10=z.datetime_edit(str9,2);
                break;
            case "_X":
                z.x_s=str10=str9;
                break;
            case "_SET":
                z.set_s=str10=str9;
                break;
            default:
                z.err_s="PROGRAM MISS ["+str6.ToUpper()+"]";
                goto EXIT2;
            }
        // Common trace for reserved and attribute assignments.
        ERROR4:
            z.trace(0,str6+str11.ToUpper()+"=\""+str10+"\"");
        // At '}' SET ends: int8 carries int12 (SW_OFF, or SW_ERROR after a failed store) and str7
        // the first failure's message to EXIT3. Otherwise the next name is read.
        ERROR3:
            if('}'==edit_c){
                int8=int12;z.err_s=str7;goto EXIT3;
            }
            if(false==edit_word(ref str6,"+=")) goto EXIT2;
            // An empty name before '=' or '+=' assigns again to the previous target.
            if(""==str6) goto LOOP3;
            goto LOOP2;
        // IF{a=b,c<d} is true as soon as any comparison gets 0 back from z.compare; a leading '!'
        // not followed by '=' is kept on the left operand. Inside a skipped chain IF only sets
        // state 2, so the skipping continues.
        case "IF":
            z.program_o.sw_text_b=false;
            if(0!=int2) {int2=2;goto LOOP1;}
            bool1_b=false;
            if(edit_s.Length>edit+2 && '!'==edit_s[edit] && '='!=edit_s[edit+1]){edit++;bool1_b=true;}
            if(false==edit_word(ref str7,"=><!")) goto EXIT2;
            if(true==bool1_b) str7="!"+str7;
        LOOP4:
            if(false==set_data(ref str6,ref space_c[0],str7)) goto EXIT2;
            int10=0;
            if(1<str7.Length){
                // int10 chooses which operand's set_data character goes to compare. It is the
                // right one when the left name, after an optional '$', starts with #, ! or @.
                if('$'==str7[0]) int4=1;else int4=0;
                if(true==z.equal(str7[int4],'#','!','@')) int10=1;
            }
            for(;;){
                // int5, int6 and int7 stand for greater, equal and less, and each operator sets a
                // combination. ">=" sets int5 and int6, "<>" sets int5 and int7, "!<" gives the
                // same as ">=", and "!=" the same as "<>". A plain '>' lands in the last branch.
                int5=int6=int7=0;
                if('!'==edit_c){
                    if(true==edit_left("<")){
                        int5=int6=1;goto ERROR7;
                    }else if(true==edit_left(">")){
                        int6=int7=1;goto ERROR7;
                    }else if(true==edit_left("=")){
                        int5=int7=1;goto ERROR7;
                    }else goto EXIT2;
                }else if('='==edit_c){
                    int6=1;
                }else if('<'==edit_c){
                    int7=1;
                    if(true==edit_left(">")){
                        int5=1; goto ERROR7;
                    }
                }else{
                    int5=1;
                    if(true==edit_left("<")){
                        int7=1;goto ERROR7;
                    }
                }
                if(true==edit_left("=")) {int6=1;}
            ERROR7:;
                if(false==edit_word(ref str7,",}")) goto EXIT2;
                if(false==set_data(ref str1,ref space_c[1],str7)) goto EXIT2;
                int8=z.compare(ref str3,str6,space_c[int10],int5,int6,int7,str1);
                z.trace(0,space_c[int10]+"\""+str6.Replace("\"","\"\"")+"\""+str3+"\""+str1.Replace("\"","\"\"")+"\"");
                // Result 0 makes the IF true and 9 aborts. Reaching '}' without a true comparison
                // makes it false; otherwise the next comparison is read.
                if(0==int8){int2=-1;goto LOOP1;}
                if(9==int8) goto EXIT2;
                if('}'==edit_c){int2=2;goto LOOP1;}
                bool1_b=false;
                if(edit_s.Length>edit+2 && '!'==edit_s[edit] && '='!=edit_s[edit+1]){edit++;bool1_b=true;}
                if(false==edit_word(ref str7,"=><!")) goto EXIT2;
                if(true==bool1_b) str7="!"+str7;
                if(""!=str7) goto LOOP4;
            }
        // JUMP goes to the first tag of that name after the current position; tag names are
        // compared in upper case.
        case "JUMP":
            z.program_o.sw_text_b=false;
            if(""==opt1_s){z.err_s="JUMP TAG SPACE";goto EXIT2;}
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.ToUpper();
            for(int1=0;tag_names_a.Count>int1;int1++)
                if(opt1_s==(string)tag_names_a[int1] && (int)tag_prog_a[int1]>z.prog){
                    z.prog=(int)tag_prog_a[int1];goto LOOP1;
                }
            z.err_s="TAG ["+opt1_s+"] NOT FOUND";goto EXIT2;
        // BACK goes to the nearest tag of that name before the current position, searching the
        // table from its end.
        case "BACK":
            z.program_o.sw_text_b=false;
            if(""==opt1_s){z.err_s="BACK TAG SPACE";goto EXIT2;}
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.ToUpper();
            for(int1=tag_names_a.Count-1;0<=int1;int1--)
                if(opt1_s==(string)tag_names_a[int1] && (int)tag_prog_a[int1]<z.prog){
                    z.prog=(int)tag_prog_a[int1];goto LOOP1;
                }
            z.err_s="TAG ["+opt1_s+"] NOT FOUND";goto EXIT2;
        case "COMPUTE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // COMPUTE rounds decimal results and COMPUTE_CUT truncates them; both return their
            // status to EXIT3.
            int8=compute(0);goto EXIT3;
        case "COMPUTE_CUT":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            int8=compute(1);goto EXIT3;
        case "EXIT":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // An empty EXIT ends normally, and _END selects the last program in the list. "+1"
            // sets sw_program to -2; "-n" counts back from the list size with a floor of 0; "n"
            // must not exceed the list size. Example with 5 programs: "-2" gives 3. Text that is
            // not a number goes to program_o.exit and sets sw_exit to 1.
            if(""==opt1_s) goto EXIT7;
            if("_END"==opt1_s){z.sw_program=z.program_list_o.a.Count-1;goto EXIT7;}
            if(z.equal(opt1_s[0],'-','+')) int1=1; else int1=0;
            try{int1=Convert.ToInt32(opt1_s.Substring(int1));
                if('+'==opt1_s[0]){
                    if(1!=int1) goto ERROR8;
                    z.sw_program=-2;goto EXIT7;
                }
                if('-'==opt1_s[0]){z.sw_program=z.program_list_o.a.Count-int1;if(0>z.sw_program) z.sw_program=0;}
                else{
                    if(int1>z.program_list_o.a.Count) goto ERROR8;
                    z.sw_program=int1;
                }
                goto EXIT7;
            ERROR8:
                z.err_s="EXIT NUMBER ["+int1+"]";
            }
            catch(Exception){goto ERROR9;}
            goto EXIT2;
        ERROR9:
            if(false==z.program_o.exit(opt1_s,cmd2_s)) goto EXIT2;
            z.sw_exit=1;goto EXIT7;
        case "EXIT2":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            if(false==z.program_o.exit(opt1_s,cmd2_s)) goto EXIT2;
            z.sw_exit=2;goto EXIT7;
        case "EXIT3":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            if(false==z.program_o.exit(opt1_s,cmd2_s)) goto EXIT2;
            z.sw_exit=3;goto EXIT7;
        case "SQL":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            // Runs opt1_s as one statement and keeps the affected row count in sql_count_123.
            int8=z.sql_o.sql_usr(opt1_s,usr_s);z.sql_count_123=z.db_affected_cnt;
            goto EXIT6;
        case "SQL1":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            // SQL1 and SQL2 load a result set into their buffers at EXIT10, for later FIRST and
            // NEXT commands.
            int13=1;w_sql_a=z.program_o.sql1_a;
            goto EXIT10;
        case "SQL1_MENU":
            if(0!=int2) goto LOOP1;
            // Chooses the menu level from job_s. If characters 4-5 are 00 it lists level 1 entries
            // up to opt1_s; if characters 6-7 are 00, level 2 under the job's level 1; otherwise
            // level 3 entries. The last column is '-' or '+' from the security rules, or '=' when
            // security is off. TEST rows are included unless test_s is REAL.
            if("00"==z.job_s.Substring(4,2)){
                str9="1";str10="<='"+opt1_s+"' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3='00'";
            }else if("00"==z.job_s.Substring(6,2)){
                str9="2";str10="='"+z.job_s.Substring(4,2)+"' AND ZZZZ_MENU2<='"+opt1_s+"' AND ZZZZ_MENU3='00'";
            }else {
                str9="3";str10="='"+z.job_s.Substring(4,2)+"' AND ZZZZ_MENU2 in('00','"+z.job_s.Substring(6,2)+"') AND ZZZZ_MENU3<='"+opt1_s+"'";
            }
            opt1_s=
                "SELECT ZZZZ_MENU"+str9+",ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY,"
                +(z.SECURITY_OFF!=z.sw_security?
                    "CASE WHEN ZZZZ_SECURITY IN('X',' ') THEN '-' WHEN 'ZZZZ'='"+z.permission_s+"' AND '"+z.SECURITY_ADMIN+"'='"+z.sw_security
                    +"' THEN '-' WHEN ZZZZ_SECURITY='A' THEN (CASE WHEN '"+z.SECURITY_ADMIN+"'='"+z.sw_security+"' AND  ZZZZ_PERMISSION IN('ZZZZ','"+z.permission_s
                    +"') THEN '-' ELSE '+' END) WHEN ZZZZ_SECURITY='P' AND '"+z.SECURITY_OFF+"'<>'"+z.sw_security+"' OR '"+z.SECURITY_ADMIN+"'='"+z.sw_security
                    +"' AND ZZZZ_PERMISSION IN('ZZZZ','"+z.permission_s+"') OR EXISTS (SELECT 'A' FROM "+z.sql_o.m_real_dbo_zzzz()
                    +"_I_SECURITY_JOB_TABLE X2 WHERE ZZZZ_MENU0"+z.db_o.c_s+"ZZZZ_MENU1"+z.db_o.c_s+"ZZZZ_MENU2"+z.db_o.c_s+"ZZZZ_MENU3=ZZZZ_JOB AND ZZZZ_PERSON='"+z.person_s
                    +"' AND X2.Z_CANCEL IS NULL AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>="+z.db_o.date8_select_s+") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<="+z.db_o.date8_select_s
                    +")) OR EXISTS (SELECT 'A' FROM "+z.sql_o.m_real_dbo_zzzz()+"_I_SECURITY_G_JOB_TABLE X2 WHERE ZZZZ_MENU0"+z.db_o.c_s+"ZZZZ_MENU1"+z.db_o.c_s+"ZZZZ_MENU2"
                    +z.db_o.c_s+"ZZZZ_MENU3=ZZZZ_JOB  AND X2.Z_CANCEL IS NULL AND EXISTS (SELECT 'A' FROM "
                    +z.sql_o.m_real_dbo_zzzz()+"_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZ_GROUP=X2.ZZZZ_GROUP AND X3.ZZZZ_PERSON='"
                    +z.person_s+"' AND X3.Z_CANCEL IS NULL AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>="+z.db_o.date8_select_s
                    +") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<="+z.db_o.date8_select_s
                    +"))) THEN '-' ELSE '+' END "
                :"'='")
                +"FROM "+z.sql_o.m_real_dbo_zzzz()+"_I_MENU_TABLE X1 WHERE ZZZZ_LANG='"+z.lang_s
                +"' AND (ZZZZ_MENU0='"+z.job_s.Substring(0,4)+"' AND (ZZZZ_MENU1"+str10+" OR ZZZZ_MENU1='00' AND ZZZZ_MENU2='00')OR ZZZZ_MENU0='"
                +z.job_s.Substring(0,4)+"' AND ZZZZ_MENU1='00' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3 IN('98','99')) AND ZZZZ_TEST in(' '"
                +("REAL"==z.test_s?"":",'TEST'")+") AND Z_CANCEL IS NULL ORDER BY 2,3,4";
            int13=1;w_sql_a=z.program_o.sql1_a;
            z.program_o.sw_sql_ix[int13]=1;
            z.program_o.sql_cnt_ix[int13]=0;
            int8=z.sql_o.sql_dbo_zzzz(w_sql_a,opt1_s);
            z.program_o.sql_record_cnt_ix[int13]=z.db_record_cnt;
            z.program_o.sql_column_cnt_ix[int13]=z.db_column_cnt;
            goto EXIT3;
        case "SQL1_FIRST":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // FIRST and NEXT need a loaded buffer (sw_sql_ix equal to 1) and abort otherwise.
            // FIRST only rewinds the cursor.
            if(1!=z.program_o.sw_sql_ix[1]) goto ERROR11;
            int13=1;z.program_o.sql_cnt_ix[int13]=0;
            goto LOOP1;
        case "SQL1_NEXT":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            if(1!=z.program_o.sw_sql_ix[1]) goto ERROR11;
            int13=1;w_sql_a=z.program_o.sql1_a;
            goto EXIT11;
        case "SQL2":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            int13=2;w_sql_a=z.program_o.sql2_a;
            goto EXIT10;
        case "SQL2_FIRST":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            if(1!=z.program_o.sw_sql_ix[2]) goto ERROR11;
            int13=2;z.program_o.sql_cnt_ix[int13]=0;
            goto LOOP1;
        case "SQL2_NEXT":
            if(0!=int2) goto LOOP1;
            if(1!=z.program_o.sw_sql_ix[2]) goto ERROR11;
            int13=2;w_sql_a=z.program_o.sql2_a;
            goto EXIT11;
        case "DROP_TABLE":
            if('M'==z.program_c) goto EXIT5;
            opt1_s=opt1_s.Trim();
            // The table name must be a single word. The listed database error codes are cleared
            // and treated as success.
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) goto LOOP1;
            int8=z.sql_o.sql_usr("DROP TABLE "+opt1_s,usr_s);
            if(true==z.equal(z.db_error_s,"M3701","P_NOT_EXIST","I-204","O942")){z.db_error_s="";int8=0;}
            goto EXIT6;
        case "SLEEP":z.program_o.sw_text_b=false;
            // SLEEP checks that its seconds are numeric even when it is skipped, then blocks the
            // thread for that many seconds.
            if(false==z.to_int(ref int1,opt1_s,'+')){
                z.err_s="["+opt1_s+"] NOT NUMERIC";goto EXIT2;}
            if(0!=int2) goto LOOP1;
            System.Threading.Thread.Sleep(int1*1000);
            goto LOOP1;
        case "CHANGE_DIR":
            if('F'!=z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            // CHANGE_DIR runs only in 'F' jobs; an empty option means z.path_s.
            int8=z.change_dir(""==opt1_s?z.path_s:opt1_s);
            goto EXIT3;
        case "COMMAND":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            // opt1_s passes through z.set_password and has its line breaks turned into spaces
            // before z.command runs it. The screen is refreshed afterwards.
            z.set_password(ref opt1_s);
            int8=z.command(opt1_s.Replace('\n',' ').Replace('\r',' '));
            z.sc_o.Refresh();
            goto EXIT3;
        case "DIR":
            if(0!=int2) goto LOOP1;
            // DIR and DIR_DIR open a listing of opt1_s, or of z.path_s when it is empty. A failure
            // becomes code 5 and follows the ERROR10 path.
            if(true==z.program_o.dir_o.open(""==opt1_s?z.path_s:opt1_s)) int8=0;else int8=5;
            goto EXIT3;
        case "DIR_DIR":
            if(0!=int2) goto LOOP1;
            if(true==z.program_o.dir_dir_o.open(""==opt1_s?z.path_s:opt1_s)) int8=0;else int8=5;
            goto EXIT3;
        case "DIR_DIR_NEXT":z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // At the end of the listing the chain continues with the next command, which acts as
            // the end branch. Otherwise the entry is stored and the chain is finished. Only one
            // target name is accepted.
            if(false==z.program_o.dir_dir_o.next()) goto LOOP1;
            if(false==edit_word(ref str8,",}")) goto EXIT2;
            if(','==edit_c){
                z.err_s=", found"; goto EXIT2;}
            if(""!=str8){
                if(false==set_name(ref w_data_o,ref w_kind_s,str8)) goto EXIT2;
                w_data_set(z.program_o.dir_dir_o.dir_s);
            }
            goto LOOP8;
        case "DIR_NEXT":z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // DIR_NEXT stores up to two values, the file name and then its last write time. An
            // empty name skips a value, and a third name is an error.
            if(false==z.program_o.dir_o.next()) goto LOOP1;
            if(false==edit_word(ref str8,",}")) goto EXIT2;
            if(""!=str8){
                if(false==set_name(ref w_data_o,ref w_kind_s,str8)) goto EXIT2;
                w_data_set(z.program_o.dir_o.file_s);
            }
            if('}'==edit_c) goto LOOP8;
            if(false==edit_word(ref str8,",}")) goto EXIT2;
            if(','==edit_c){
                z.err_s=", found"; goto EXIT2;}
            if(""!=str8){
                if(false==set_name(ref w_data_o,ref w_kind_s,str8)) goto EXIT2;
                w_data_set(z.program_o.dir_o.last_write_time_s);
            }
            goto LOOP8;
        case "ERASE_FILE":
            if(0!=int2) goto LOOP1;
            // Deletes a file under z.path_s; an exception goes to ERROR10 with its message.
            try{System.IO.File.Delete(z.path_s+z.DIR_S+opt1_s);
            }catch(Exception e1){
                z.err_s=e1.Message;goto ERROR10;}
            goto LOOP8;
        case "ERROR":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // ERROR sets SW_ERROR and ends the section with 1 at once, using opt1_s as the message
            // when it is given.
            if(""!=opt1_s) z.err_s=opt1_s;
            z.sw_err=z.SW_ERROR;goto EXIT16;
        case "IF_FILE":
            z.program_o.sw_text_b=false;
            if(0!=int2) {int2=2;goto LOOP1;}
            // IF_FILE is true when the file opens; the file is closed again immediately.
            if(true==read_o.open(opt1_s,"")) {read_o.close();int2=-1;goto LOOP1;}
            else {int2=2;goto LOOP1;}
        case "IF_NAME":
            z.program_o.sw_text_b=false;
            if(0!=int2) {int2=2;goto LOOP1;}
            if(true==z.program_o.set_data(ref str6,ref space_c[0],opt1_s,1)) {int2=-1;goto LOOP1;}
            else {int2=2;goto LOOP1;}
        case "IF_TABLE":
            z.program_o.sw_text_b=false;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) {int2=2;goto LOOP1;}
            // get_table returning 0 means the table exists: the column list is cleared, TABLE
            // FOUND is recorded and IF is true. 1 means false, and any other result aborts.
            if(0==(int8=z.sql_o.get_table(opt1_s,0,usr_s))){
                z.sql_o.table_a.Clear();table_found(opt1_s);int2=-1;goto LOOP1;
            }else if(1==int8){int2=2;goto LOOP1;}
            goto EXIT2;
        case "MAKE_DIR":
            if('F'!=z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            try{
                System.IO.Directory.CreateDirectory(opt1_s);
            }catch(Exception e1){
                z.err_s=e1.Message;goto ERROR10;
            }
            goto LOOP8;
        case "MESSAGE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // In 'T' jobs messages go to the time log instead of the screen. An empty option shows
            // the current z.err_s.
            if('T'==z.program_c){z.insert_time_log("",z.job_s,"",""==opt1_s?z.err_s:opt1_s.Replace('\n',' ').Replace('\r',' '));goto LOOP1;}
            z.program_o.display_msg(""==opt1_s?z.err_s:opt1_s.Replace('\n',' ').Replace('\r',' '));
            goto LOOP1;
        case "NOP":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            goto LOOP1;
        case "OUTPUT_CLEAR":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            output_clear();
            goto LOOP1;
        case "OUTPUT":
            if(0!=int2) goto LOOP1;
            int8=output();goto EXIT6;
        case "READ1_CLOSE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            z.program_o.read1_o.close();
            goto LOOP1;
        case "READ1_NEXT":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // read() returns 0 when a record was stored, 1 at end of file (the chain continues),
            // and 5 when a value failed (the section ends with SW_ERROR). Any other code aborts.
            switch(int8=read(z.program_o.read1_o)){
            case 0: goto LOOP8;
            case 1: goto LOOP1;
            case 5: goto ERROR13;
            default: goto EXIT2;
            }
        case "READ2_CLOSE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            z.program_o.read2_o.close();
            goto LOOP1;
        case "READ2_NEXT":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            switch(int8=read(z.program_o.read2_o)){
            case 0: goto LOOP8;
            case 1: goto LOOP1;
            case 5: goto ERROR13;
            default: goto EXIT2;
            }
        case "SET_DICTIONARY":
            if(0!=int2) goto LOOP1;
            int8=z.sql_o.set_dictionary(z.program_o.table_a,opt1_s);
            goto EXIT3;
        case "SQL_REAL_TEST":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            if(0!=(int8=z.sql_o.sql_usr(opt1_s,usr_s))) goto EXIT6;
            z.sql_count_123=z.db_affected_cnt;
            // When both test_s and real_test_s are REAL, the raw option text is expanded again
            // while real_test_s is TEST, and the result runs as a second statement. real_test_s is
            // then restored.
            if("REAL"==z.test_s && "REAL"==z.real_test_s){
                z.real_test_s="TEST";
                if(false==z.edit(ref opt1_s,z.program_o.opt_org_sx[1])) goto EXIT2;
                int8=z.sql_o.sql_usr(opt1_s,usr_s);
                z.real_test_s="REAL";
                goto EXIT6;
            }
            goto EXIT6;
        case "TIMER":
            if('T'==z.program_c) goto EXIT9;
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            // The option is in seconds and is multiplied by 1000 for z.sc_o.timer. TIMER_BEEP sets
            // sw_beep to 1 first and then falls into this case.
            try{int1=Convert.ToInt32(opt1_s);}
            catch(Exception e1){z.err_s=cmd_s+"{"+opt1_s+"}"+e1.Message;goto ERROR10;}
            z.sc_o.timer(int1*1000);
            goto LOOP1;
        case "TIMER_BEEP":
            if(0!=int2) goto LOOP1;
            z.sw_beep=1;
            goto case "TIMER";
        case "WRITE_SYSTEM":
            if(0!=int2) goto LOOP1;
            // Works only in setup mode and when the system's .CFG file opens. The settings line is
            // written to the .I file only if pwd64 returns OK for opt1_s. Every outcome, including
            // a failed open, counts as success.
            if(1!=z.sw_setup) goto LOOP8;
            read1_o=z.program_o.read1_o;
            if(false==read1_o.open(z.server_file_path()+z.DIR_S+"BIN"+z.DIR_S+z.server_name_s+"_"+z.system_s+".CFG","")) goto LOOP8;
            z.program_o.read1_o.close();
            if(false==z.program_o.write1_o.open(z.server_file_path()+z.DIR_S+"BIN"+z.DIR_S+z.server_name_s+"_"+z.system_s+".I","","")) goto LOOP8;
            if("OK"==ic_password.pwd64(opt1_s,z))
            z.program_o.write1_o.write(z.lang_s+"\t"+z.server_name_s+"\t"+z.system_s+"\t"+z.db_soft_s+"\t"+z.setup_s
                            +"\t"+z.instance_s+"\t"+z.system_name_s+"\t"+z.password_real_s+"\t"+z.password_test_s+"\t"+z.password_link_s
                            +"\t"+ic_password.pwd32set(opt1_s,z));
            z.program_o.write1_o.close();
            goto LOOP8;
        case "WRITE1":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            switch(int8=write(z.program_o.write1_o)){
            case 0: goto LOOP8;
            case 5: goto ERROR10;
            default: goto EXIT2;
            }
        case "WRITE1_CLOSE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            z.program_o.write1_o.close();
            goto LOOP1;
        case "WRITE2":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            switch(int8=write(z.program_o.write2_o)){
            case 0: goto LOOP8;
            case 5: goto ERROR10;
            default: goto EXIT2;
            }
        case "WRITE2_CLOSE":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            z.program_o.write2_o.close();
            goto LOOP1;
        case "SERVER_PUT":
            if('T'==z.program_c) goto EXIT9;
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            str2="";
            str1=opt1_s;
            goto EXIT24;
        case "RECEIVE":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            // Cancels any pending receive, then receives on channel 1 to 99, passed as two digits
            // (7 becomes "07"). RECEIVE_BEEP sets sw_beep to 2 first.
            z.socket_o.receive_cancel();
            try{int1=System.Convert.ToInt32(opt1_s);}
            catch(Exception e1){z.err_s=cmd_s+"{"+opt1_s+"}"+e1.Message;goto ERROR10;}
            if(int1<1 || int1>99){z.err_s=cmd_s+"{"+opt1_s+"} Number";goto ERROR10;}
            if(0!=z.socket_o.receive(int1.ToString("D2"),z)) goto ERROR10;
            goto LOOP8;
        case "RECEIVE_BEEP":
            if(0!=int2) goto LOOP1;
            z.sw_beep=2;
            goto case "RECEIVE";
        case "BEEP":
            z.program_o.sw_text_b=false;
            if(0!=int2) goto LOOP1;
            z.beep();
            goto LOOP1;
        case "BODY":
            // BODY and HEAD run only in 'T' jobs. BODY calls cgi_body and then prints its first
            // option the same way HEAD does.
            if('T'!=z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            z.cgi_body();
            goto case "HEAD";
        case "HEAD":
            if('T'!=z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            System.Console.WriteLine(opt1_s);
            goto LOOP1;
        default:
            break;
        }
        // Commands not handled with one option read a second one; the same step repeats up to six
        // options.
        if(false==prog_edit2(ref opt2_s,ref z.program_o.opt_org_sx[2])) goto EXIT2;
        switch(cmd2_s){
        case "SQL_SET":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            // SQL_SET runs opt2_s into slot 3, then reads the first row into the targets listed in
            // opt1_s through EXIT13. A failure that left a database error message aborts; one
            // without goes through EXIT6.
            int8=z.sql_o.sql_usr(z.program_o.sql3_a,opt2_s,usr_s);z.program_o.sql_column_cnt_ix[3]=z.db_column_cnt;
            if(0!=int8){if(""==z.db_error_s) goto EXIT6; else goto EXIT2;}
            w_sql_a=z.program_o.sql3_a;int13=3;edit_s=opt1_s;
            goto EXIT13;
        case "BAT_SERVER":
            if('T'!=z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            // Runs a batch file from the server's BAT folder, with language, real/test mode,
            // system and job as arguments before opt2_s.
            int8=z.command(z.server_file_path()+z.DIR_S+"BAT"+z.DIR_S+opt1_s.Replace('\n',' ').Replace('\r',' ')+" "
                        +z.lang_system_s+" "+z.real_test_s+" "+z.system_s+" "+z.job_s+" "+opt2_s.Replace('\n',' ').Replace('\r',' '));
            goto EXIT3;
        case "COPY_FILE":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            try{
                // COPY_FILE copies opt2_s to opt1_s and overwrites an existing target.
                System.IO.File.Copy(opt2_s,opt1_s,true);
            }catch(Exception e1){
                z.err_s=e1.Message;goto ERROR10;
            }
            goto LOOP8;
        case "DROP_OBJECT":
            if('M'==z.program_c) goto EXIT5;
            opt1_s=opt1_s.Trim();
            if(""==opt1_s) goto EXIT8;
            // Object names may contain spaces only inside parentheses; int3 records whether the
            // scan is between '(' and ')'.
            for(int1=int3=0;int1<opt1_s.Length;int1++){
                if(0==int3 && ' '==opt1_s[int1]) goto EXIT8;
                if('('==opt1_s[int1]) int3=1;else if(')'==opt1_s[int1]) int3=0;
            }
            if(0!=int2) goto LOOP1;
            if("VIEW"!=opt2_s && "FUNCTION"!=opt2_s && "PROCEDURE"!=opt2_s && "TRIGGER"!=opt2_s
                    && "FUNC"!=opt2_s && "PROC"!=opt2_s && "TRIG"!=opt2_s){
                z.err_s="OBJECT ["+opt2_s+"]"; goto ERROR10;
            }
            int8=z.sql_o.drop_object(opt1_s,opt2_s,usr_s);
            if(true==z.equal(z.db_error_s,"M3701","P_NOT_EXIST","I-204","O942")) int8=0;
            goto EXIT6;
        case "DROP_INDEX":
            if('M'==z.program_c) goto EXIT5;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) goto LOOP1;
            // Without an index number, drop_index(opt1_s,1,usr_s) runs and the listed codes count
            // as success. A given number may not exceed 9.
            if(""==opt2_s){
                int8=z.sql_o.drop_index(opt1_s,1,usr_s);
                if(true==z.equal(z.db_error_s,"M3701","P_NOT_EXIST","O1418")) int8=0;
                goto EXIT6;
            }
            if(false==z.to_int(ref int1,opt2_s,'+')) goto ERROR10;
            if(9<int1){z.err_s="INDEX ["+opt2_s+"]"; goto ERROR10;}
            int8=z.sql_o.drop_index(opt1_s,int1,1,usr_s);
            goto EXIT6;
        case "EXE":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            // EXE and EXE_WAIT differ only in the last argument passed to z.process (false and
            // true). EXE_I passes test_s to process_i.
            int8=z.process(opt1_s,opt2_s,false);
            goto EXIT3;
        case "EXE_I":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            int8=z.process_i(opt1_s,opt2_s,z.test_s);
            goto EXIT3;
        case "EXE_WAIT":
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            int8=z.process(opt1_s,opt2_s,true);
            goto EXIT3;
        case "INSERT":
            if('M'==z.program_c) goto EXIT5;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) goto LOOP1;
            int8=insert(opt1_s,opt2_s);
            goto EXIT6;
        case "READ1_OPEN":
            if(0!=int2) goto LOOP1;
            if(true==z.program_o.read1_o.open(opt1_s,opt2_s)) int8=0;else int8=5;
            goto EXIT3;
        case "READ2_OPEN":
            if(0!=int2) goto LOOP1;
            if(true==z.program_o.read2_o.open(opt1_s,opt2_s)) int8=0;else int8=5;
            goto EXIT3;
        // SERVER_BAT and SERVER_GET pass opt1_s as the server folder and opt2_s as the payload to
        // EXIT24. SERVER_PUT sends opt1_s with the default folder.
        case "SERVER_BAT":
            if('M'==z.program_c) goto EXIT5;
            if('F'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            str2=opt1_s;
            str1=opt2_s.Replace('\n',' ').Replace('\r',' ');
            goto EXIT24;
        case "SERVER_GET":
            if('M'==z.program_c) goto EXIT5;
            if('F'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            str2=opt1_s;
            str1=opt2_s;
            goto EXIT24;
        case "SET_TABLE":
            if(0!=int2) goto LOOP1;
            // SET_TABLE passes the aliased name with a leading '&', after expanding opt2_s once
            // more.
            opt1_s=z.alias(opt1_s.Trim());
            z.edit(ref opt2_s,opt2_s);
            int8=z.sql_o.set_table(z.program_o.table_a,"&"+opt1_s,opt2_s,usr_s);
            goto EXIT3;
        default:
            break;
        }
        if(false==prog_edit2(ref opt3_s,ref z.program_o.opt_org_sx[3])) goto EXIT2;
        switch(cmd2_s){
        case "CREATE_TABLE1":
        case "CREATE_TABLE":
        case "CREATE_TABLE2":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            // The CREATE_TABLE variants differ only in cmd2_s, which is passed through to
            // create_table.
            int8=z.sql_o.create_table(opt1_s,opt2_s,opt3_s,"",usr_s,cmd2_s);
            goto EXIT6;
        case "COPY_TABLE":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            // COPY_TABLE reads the source layout, creates the target from it, and copies the rows
            // unless opt3_s is NOT. An empty or blank opt3_s selects link mode "" instead of "I".
            if(0!=(int8=z.sql_o.get_table(opt2_s,1,usr_s))) goto EXIT6;
            if(0!=(int8=z.sql_o.create_table(opt1_s,"",usr_s))) goto EXIT6;
            if("NOT"!=opt3_s) int8=z.sql_o.sql_usr(
                "INSERT INTO "+opt1_s+" "+z.sql_o.link_set("SELECT * FROM",opt2_s,(z.equal(opt3_s,""," ")?"":"I"),opt3_s),usr_s);
            goto EXIT6;
        case "GRANT":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            if("PUBLIC"!=opt3_s && ""!=opt3_s && "LINK"!=opt3_s) {z.err_s="GRANT{}{}{"+opt3_s+"}"; goto ERROR10;}
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            z.sql_o.define_table(opt1_s,usr_s);
            int8=z.sql_o.grant_all(opt1_s,opt2_s,opt3_s,usr_s,1);
            goto EXIT6;
        case "CREATE_OBJECT":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT8;
            if("VIEW"!=opt2_s && "FUNCTION"!=opt2_s && "PROCEDURE"!=opt2_s && "TRIGGER"!=opt2_s
                    && "FUNC"!=opt2_s && "PROC"!=opt2_s && "TRIG"!=opt2_s){
                z.err_s="OBJECT ["+opt2_s+"]"; goto ERROR10;
            }
            int8=z.sql_o.create_object(opt1_s,opt2_s,opt3_s,"",usr_s);
            goto EXIT6;
        case "SEND":
            if('F'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            try{int1=Convert.ToInt32(opt1_s);}catch(Exception e1){
                z.err_s=cmd_s+"{"+opt1_s+"}"+e1.Message;goto ERROR10;
            }
            if(1>int1 || 99<int1){z.err_s=cmd_s+"{"+opt1_s+"} Number";goto ERROR10;}
            // Sends on channel 1 to 99 and waits three seconds whether or not the send succeeded.
            if(0!=z.socket_o.send(int1.ToString("D2"),opt2_s,opt3_s,z)) {
                System.Threading.Thread.Sleep(3000);
                goto ERROR10;
            }
            System.Threading.Thread.Sleep(3000);
            goto LOOP8;
        case "SPLIT_CHAR":
            if(0!=int2) goto LOOP1;
            // Splits opt2_s at any character of opt3_s (a space by default) into opt1_s+"1",
            // opt1_s+"2" and so on. Text between single quotes is not split, and the quotes stay
            // in the piece. With a space separator, empty pieces are skipped. Example: "a,,b" with
            // "," gives a, "" and b.
            z.split_count=0;
            if(""==opt3_s) opt3_s=" ";
            if(""==opt1_s){z.err_s="DATA NAME IS SPACE"; goto ERROR10;}
            int1=int3=int5=int4=0;
            for(;;){
                if(int1>=opt2_s.Length) str3="";
                else for(;;){
                    // int4 toggles inside quotes. int5 records that a non-space character or a
                    // quote has been seen, so leading spaces only move the piece start int3.
                    if(int1<opt2_s.Length) if('\''==opt2_s[int1]) if(0==int4) int5=int4=1; else int4=0;
                    if(int1>=opt2_s.Length || (0==int4 && -1!=opt3_s.IndexOf(opt2_s[int1]))){
                        if(int1>=int3) str3=opt2_s.Substring(int3,int1-int3).Trim();
                        int3=int1=int1+1;int5=0;break;
                    }
                    if(int1<opt2_s.Length) if(0==int4 && 0==int5 && ' '==opt2_s[int1]) int3=int1+1; else int5=1;
                    if(int1>=opt2_s.Length){str3="";break;}
                    int1++;
                }
                if(" "!=opt3_s || ""!=str3){
                    if(false==set_name(ref w_data_o,ref w_kind_s,opt1_s+(++z.split_count))) goto ERROR10;
                    if(0!=w_data_set(str3)) goto ERROR10;
                }
                // A trailing separator ends the loop without producing an extra empty piece.
                if(int1>=opt2_s.Length) goto LOOP8;
            }
        case "SPLIT_FORM":
            if(0!=int2) goto LOOP1;
            // Cuts opt2_s into lines of at most opt3_s characters (80 by default) and the same
            // number of form_length units. Surrogate pairs, and the z.UNION characters that follow
            // a character, stay together. Example, if form_length gives 1 per character: "abcdefg"
            // with 3 gives abc, def and g.
            z.split_count=int1=0;
            if(""==opt3_s) opt3_s="80";
            if(false==set_data(ref str5,ref c1,opt3_s)) goto ERROR10;
            if(false==z.to_int(ref int7,str5,'+')) goto ERROR10;
            if(""==opt1_s){z.err_s="DATA NAME IS SPACE"; goto ERROR10;}
        LOOP10:
            int6=0;
            for(int3=int4=int1;int1<opt2_s.Length;int1=int3){
                int6+=z.form_length(opt2_s[int3]);
                if(int3<opt2_s.Length && z.SURROGATE==z.kind_code(opt2_s[int3])) int3+=2;
                else {int3++;while(int3<opt2_s.Length && z.UNION==z.kind_code(opt2_s[int3])) int3++;}
                if(int3-int4>int7 || int6>int7) break;
            }
            // A first character that alone exceeds the limit leaves nothing to cut and is an
            // error. An empty opt2_s stores one empty piece.
            if(int1==int4){if(0!=opt2_s.Length){z.err_s="length==0 found"; goto ERROR10;} str3="";}
            else str3=opt2_s.Substring(int4,int1-int4);
            if(false==set_name(ref w_data_o,ref w_kind_s,opt1_s+(++z.split_count))) goto ERROR10;
            if(0!=w_data_set(str3)) goto ERROR10;
            if(int1<opt2_s.Length) goto LOOP10; else goto LOOP8;
        case "WRITE1_OPEN":
            if(0!=int2) goto LOOP1;
            // 'T' jobs may not give a name containing ':', '/' or '\'. The mode must be empty, ADD
            // or OT.
            if('T'==z.program_c) if(-1!=opt1_s.IndexOfAny(file_cx)){
                z.err_s="FILENAME ("+new string(file_cx)+") FOUND"; goto ERROR10;}
            if(false==z.equal(opt2_s,"","ADD","OT")) {z.err_s="(Space) or ADD or OT"; goto ERROR10;}
            if(true==z.program_o.write1_o.open(opt1_s,opt2_s,opt3_s)) int8=0; else int8=5;
            goto EXIT3;
        case "WRITE2_OPEN":
            if(0!=int2) goto LOOP1;
            if(false==z.equal(opt2_s,"","ADD","OT")){z.err_s="(Space) or ADD or OT";goto ERROR10;}
            if('T'==z.program_c) if(-1!=opt1_s.IndexOfAny(file_cx)){
                z.err_s="FILENAME ("+new string(file_cx)+") FOUND"; goto ERROR10;}
            if(true==z.program_o.write2_o.open(opt1_s,opt2_s,opt3_s)) int8=0; else int8=5;
            goto EXIT3;
        default:
            break;
        }
        if(false==prog_edit2(ref opt4_s,ref z.program_o.opt_org_sx[4])) goto EXIT2;
        switch(cmd2_s){
        case "CREATE_INDEX":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            z.sql_o.define_table(opt1_s,usr_s);
            int8=z.sql_o.create_index(opt1_s,opt2_s,opt3_s,opt4_s,usr_s);
            goto EXIT6;
        case "SQL_FILE":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            if(false==z.equal(opt2_s,"","ADD","OT")) {z.err_s="(Space) or ADD or OT";goto ERROR10;}
            // Applies the one-shot limit from _SQL_LIMIT and clears it. The output name is
            // z.job_s+z.hh_s+z.mm_s+opt1_s.
            z.sql_limit=z.program_o.sql_limit_org;z.program_o.sql_limit_org=0;
            int8=z.sql_o.sql(z.sql_o.sql_a,"FILE",z.real_test_s,usr_s,"",opt4_s,z.job_s+z.hh_s+z.mm_s+opt1_s,opt2_s,opt3_s);
            z.program_o.file_record_cnt=z.db_record_cnt;
            z.program_o.file_column_cnt=z.db_column_cnt;
            goto EXIT6;
        case "SQL_FILE2":
            if('M'==z.program_c) goto EXIT5;
            if('T'==z.program_c) goto EXIT9;
            if(0!=int2) goto LOOP1;
            if(false==z.equal(opt2_s,"","ADD","OT")) {z.err_s="(Space) or ADD or OT";goto ERROR10;}
            z.sql_limit=z.program_o.sql_limit_org;z.program_o.sql_limit_org=0;
            int8=z.sql_o.sql(z.sql_o.sql_a,"FILE2",z.real_test_s,usr_s,"",opt4_s,opt1_s,opt2_s,opt3_s);
            z.program_o.file_record_cnt=z.db_record_cnt;
            z.program_o.file_column_cnt=z.db_column_cnt;
            goto EXIT6;
        case "REVOKE_PERMISSION":
        case "GRANT_PERMISSION":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            // The fourth option must be empty or LNK, and the third must not be empty.
            if(""!=opt4_s && "LNK"!=opt4_s) {
                z.err_s=cmd_s+"{}{}{}{"+opt4_s+"}"; goto ERROR10;
            }
            if(""==opt3_s) {
                z.err_s=cmd_s+"{}{}{"+opt3_s+"}"; goto ERROR10;
            }
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            z.sql_o.define_table(opt1_s,usr_s);
            int8=z.sql_o.grant_permission(cmd2_s,opt1_s,opt2_s,opt3_s,opt4_s,usr_s);
            goto EXIT6;
        case "INSERT_FILE":
            if('M'==z.program_c) goto EXIT5;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) goto LOOP1;
            if(""==opt1_s) {z.err_s=cmd_s+"{} TABLE NAME IS NULL";goto ERROR10;}
            if(""==opt2_s) {z.err_s=cmd_s+"{.}{} DATA NAME IS NULL";goto ERROR10;}
            if(""==opt3_s) {z.err_s=cmd_s+"{.}{.}{} FILE NAME IS NULL";goto ERROR10;}
            // Maps CSV columns to the names in opt2_s, where an empty entry skips its column. Each
            // name must appear among the (name, type) pairs in table_a, and at least one name is
            // required.
            strar1=opt2_s.Split(',');
            str1="";str3="";
            type_a.Clear();
            if(0!=(int8=z.sql_o.get_table(opt1_s,0,usr_s))) goto EXIT6;
            int5=0;
            foreach(string name1_s in strar1){
                str7=name1_s.Trim();if(""==str7) type_a.Add(null);else{ for(int1=0;;int1+=2){
                    if(z.sql_o.table_a.Count<=int1) {z.err_s=cmd_s+"{} TABLE DATA NAME ["+str7+"] NOT FOUND";goto ERROR10;}else if(str7==(string)z.sql_o.table_a[int1])
                        {type_a.Add(z.type((string)z.sql_o.table_a[int1+1]));str1=str1+(""==str1?"":",")+str7;int5=1;break;}}}
            }
            if(0==int5) {z.err_s=cmd_s+"{.}{} DATA NAME IS NULL";goto ERROR10;}
            // Audit columns that the table has are appended with the date value, person, computer
            // and job; empty strings are written as a space.
            for(int1=0;z.sql_o.table_a.Count>int1;int1+=2) if("Z_ADD"==(string)z.sql_o.table_a[int1]){
                str1=str1+(""==str1?"":",")+(string)z.sql_o.table_a[int1];str3=str3+","+z.db_o.date_value_s;
            }else if("Z_ADD_PERSON"==(string)z.sql_o.table_a[int1]){
                str1=str1+(""==str1?"":",")+(string)z.sql_o.table_a[int1];str3=str3+",'"+(""==z.person_s?" ":z.person_s)+"'";
            }else if("Z_LAST_COMPUTER"==(string)z.sql_o.table_a[int1]){
                str1=str1+(""==str1?"":",")+(string)z.sql_o.table_a[int1];str3=str3+",'"+(""==z.computer_s?" ":z.computer_s)+"'";
            }else if("Z_LAST_JOB"==(string)z.sql_o.table_a[int1]){
                str1=str1+(""==str1?"":",")+(string)z.sql_o.table_a[int1];str3=str3+",'"+(""==z.job_s?" ":z.job_s)+"'";
            }
            z.sql_o.table_a.Clear();
            if(false==read_o.open(opt3_s,opt4_s)) goto ERROR10;
            while(0==(int8=read_o.read())){
                z.csv_in(w_data_a,read_o.data_s,opt3_s);str5="";str2="";
                for(int1=0;type_a.Count>int1;int1++){
                    if(null==type_a[int1]) continue;
                    // Types " " and "E" are quoted through sql_char, and an empty field becomes '
                    // ' or, for E, NULL. Other types must pass is_number, and an empty field
                    // becomes 0.
                    if(true==z.equal((string)type_a[int1]," ","E"))
                        str5=str5+str2+(w_data_a.Count>int1 && ""!=(string)w_data_a[int1]?z.sql_char((string)w_data_a[int1]):("E"==(string)type_a[int1]?"NULL":"' '"));
                    else if(w_data_a.Count>int1 && ""!=(string)w_data_a[int1]){
                        if(false==is_number((string)w_data_a[int1])){
                            z.err_s=cmd_s+"{.}{.}{"+opt3_s+"} ["+(string)w_data_a[int1]+"] NOT NUMERIC";
                            read_o.close();goto ERROR10;
                        }
                        str5=str5+str2+((string)w_data_a[int1]);
                    }
                    else str5=str5+str2+"0";
                    str2=",";
                }
                if(0!=(int8=z.sql_o.sql_usr("INSERT INTO "+opt1_s+"("+str1+")VALUES("+str5+str3+")",usr_s))){
                    read_o.close();goto ERROR10;
                }
            }
            type_a.Clear();z.sql_o.sql_a.Clear();read_o.close();
            // read() returns 1 at end of file; any other stop code is an error.
            if(1!=int8) goto ERROR10;
            goto LOOP8;
        case "PROGRAM":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            // PROGRAM{table}{keys}{data}{op}: op is a digit 0 to 3 followed by up to two flag
            // letters, e.g. "2E" or "3PN". E needs op 1 to 3, P needs 1 or 3, and N goes with any
            // op. Operation 3 needs data names.
            sw_e_program_b=sw_p_program_b=sw_n_program_b=false;
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(""==opt2_s){z.err_s="KEY IS SPACE"; goto ERROR10;}
            key_sx=new string[1];data_sx=new string[1];key_sx[0]="";data_sx[0]="";
            if(""==opt3_s) {sw_data_b=false;if(""!=opt4_s && '3'==opt4_s[0]) {z.err_s="DATA IS SPACE [CHANGE]"; goto ERROR10;}}else sw_data_b=true;
            if(""==opt4_s || ('0'!=opt4_s[0] && '1'!=opt4_s[0] && '2'!=opt4_s[0] && '3'!=opt4_s[0]) || 3<opt4_s.Length){z.err_s="OPERATION{"+opt4_s+"} NG"; goto ERROR10;}
            for(int1=1;int1<opt4_s.Length;int1++) if('E'==opt4_s[int1] && '0'!=opt4_s[0]) sw_e_program_b=true;
                else if('P'==opt4_s[int1] && z.equal(opt4_s[0],'1','3')) sw_p_program_b=true;
                else if('N'==opt4_s[int1]) sw_n_program_b=true;
                else {z.err_s="OPERATION{"+opt4_s[int1]+"} NG"; goto ERROR10;}
            if(false==split_data(ref key_sx,key_a,opt2_s)) goto ERROR10;
            if(sw_data_b && false==split_data(ref data_sx,data_a,opt3_s)) goto ERROR10;
            int8=program();
            goto EXIT6;
        case "UPDATE":
            opt1_s=opt1_s.Trim();
            if(-1!=opt1_s.IndexOf(' ') || ""==opt1_s) goto EXIT4;
            if(0!=int2) goto LOOP1;
            if(z.equal("",opt2_s,opt3_s,opt4_s)){z.err_s="NULL"; goto ERROR10;}
            name_sx=opt2_s.Split(',');
            value_a=z.split_comma(opt3_s);
            str8=" ";
            if(name_sx.Length!=value_a.Count){
                z.err_s="name_count="+name_sx.Length+",values_count="+value_a.Count;
                goto ERROR10;
            }
            str3="UPDATE"+("M"==z.db_s?"":" "+opt1_s)+" O SET"
                +(z.equal(z.db_s,"O","I")?"("+opt2_s+")=(SELECT "+opt3_s+" FROM "+opt4_s+")WHERE EXISTS(SELECT "
                +opt3_s+" FROM "+opt4_s+")":"");
            if(z.equal(z.db_s,"P","M")){
                for(int1=0;int1<name_sx.Length;int1++){
                    str3=str3+str8+name_sx[int1]+"="+value_a[int1];str8=",";
                }
                str3=str3+" FROM ";
                if("M"==z.db_s) str3=str3+opt1_s +" O,";
                str3=str3+opt4_s;
            }
            int8=z.sql_o.sql_usr(str3,usr_s);z.sql_count_123=z.db_affected_cnt;
            goto EXIT6;
        default:
            break;
        }
        if(false==prog_edit2(ref opt5_s,ref z.program_o.opt_org_sx[5])) goto EXIT2;
        if("LINK_SET"==cmd2_s){
            // LINK_SET writes link_set's result straight into data_s, without w_data_set's trace
            // or display. An unknown name returns 9 without setting sw_err.
            if(false==set_name(ref w_data_o,ref w_kind_s,opt1_s)){int8=9;goto EXIT14;}
            w_data_o.data_s=z.sql_o.link_set(opt2_s,opt3_s,opt4_s,opt5_s);
            goto LOOP1;
        }
        // In REPLACE commands, "*O*." in the fifth option becomes the alias prefix from o_o_s.
        if(cmd2_s.StartsWith("REPLACE")) opt5_s=opt5_s.Replace("*O*.",z.program_o.o_o_s);
        if(false==prog_edit2(ref opt6_s,ref z.program_o.opt_org_sx[6])) goto EXIT2;
        switch(cmd2_s){
        case "REPLACE_ALL":
        case "REPLACE_ALL2":
        case "REPLACE_PART":
        case "REPLACE_PART2":
        case "REPLACE_PART_ADD":
        case "REPLACE_PART_ADD2":
        case "REPLACE_PART_CHANGE":
        case "REPLACE_PART_CHANGE2":
        case "REPLACE_PART_CANCEL":
            if('M'==z.program_c) goto EXIT5;
            if(0!=int2) goto LOOP1;
            int8=replace();
            goto EXIT6;
        case "SMTP":
            if(0!=int2) goto LOOP1;
            // SMTP{server}{port}{to}{from}{subject}{body}: an empty server or port comes from the
            // fixed items ZZZZ_SMTP_SERVER and ZZZZ_SMTP_PORT, while to and from are required.
            if(z.equal("",opt3_s,opt4_s)) {z.err_s="NULL";goto ERROR10;}
            if(""==opt1_s) {
                int1=0;
                if(false==z.program_o.find_name(ref int1,ref w_data_o,"ZZZZ_SMTP_SERVER",z.fix_a)){
                    z.err_s="@ZZZZ_SMTP_SERVER NOT FOUND";goto ERROR10;}
                opt1_s=w_data_o.data_s.ToLower();}
            opt1_s=opt1_s.ToLower();
            port_i=0;
            if(""==opt2_s) {
                int1=0;
                if(false==z.program_o.find_name(ref int1,ref w_data_o,"ZZZZ_SMTP_PORT",z.fix_a)){
                    z.err_s="@ZZZZ_SMTP_PORT NOT FOUND";goto ERROR10;}
                opt2_s=w_data_o.data_s.ToLower();}
            try{port_i=Convert.ToInt32(opt2_s);}
            catch(Exception){z.err_s="PORT NOT NUMERIC";goto ERROR10;}
            opt3_s=opt3_s.ToLower();
            opt4_s=opt4_s.ToLower();
            // Outside real mode the subject and body are prefixed with *(TEST)*.
            if("REAL"!=z.real_test_s) {
                opt5_s="*(TEST)*"+opt5_s;
                opt6_s="*(TEST)*"+opt6_s;}
            str1="To="+opt3_s+"\nFrom="+opt4_s+"\nSubject="+opt5_s+"\nBody="+opt6_s;
            // Non-'T' jobs show the message for confirmation. Cancel skips sending but still
            // counts as success.
            if('T'!=z.program_c && System.Windows.Forms.DialogResult.OK!=System.Windows.Forms.MessageBox.Show(str1,"SMTP",System.Windows.Forms.MessageBoxButtons.OKCancel)) goto LOOP8;
            // Each recipient separated by ';' gets its own message. Empty entries are skipped, and
            // the first failure ends the loop through ERROR10.
            for(int1=0;;){
                int3=opt3_s.IndexOf(';',int1);
                str8=(-1==int3?opt3_s.Substring(int1):opt3_s.Substring(int1,int3-int1)).Trim();
                try{
                    if(""!=str8){
                        System.Net.Mail.MailMessage message=new System.Net.Mail.MailMessage(opt4_s,str8,opt5_s,opt6_s);
                        System.Net.Mail.SmtpClient client=new System.Net.Mail.SmtpClient(opt1_s,port_i);
                        client.Send(message);
                    }
                }catch(Exception e1){
                    z.err_s=e1.Message;goto ERROR10;
                }
                int1=int3+1;
                if(-1==int3 || opt3_s.Length<=int1) break;
            }
            goto LOOP8;
        }
        // Reached when the command name matched none of the one- to six-option groups.
        z.err_s="NG COMMAND["+cmd_s+"]";goto EXIT2;
    // Socket transfer: the folder in str2 may not contain spaces and defaults to TMP, and both
    // values must pass dot_dot_check.
    EXIT24:
        if(-1!=str2.IndexOf(' ')){z.err_s="SPACE FOUND ["+str2+"]";goto ERROR10;}
        if(0!=z.dot_dot_check(str2)) goto ERROR10;
        if(0!=z.dot_dot_check(str1)) goto ERROR10;
        if(""==str2) str2="TMP";
        if(0!=z.socket_o.client(cmd2_s,z.lang_system_s,z.real_test_s,z.system_s,z.job_s,str2,str1,z.server_name_s,z.path_s,z)) goto ERROR10;
        goto LOOP8;
    // Loads a result set: marks the slot as loaded, applies and clears the one-shot _SQL_LIMIT,
    // rewinds the cursor, and records the row and column counts.
    EXIT10: z.program_o.sw_sql_ix[int13]=1;
        z.sql_limit=z.program_o.sql_limit_org;z.program_o.sql_limit_org=0;
        z.program_o.sql_cnt_ix[int13]=0;
        int8=z.sql_o.sql_usr(w_sql_a,opt1_s,usr_s);
        z.program_o.sql_record_cnt_ix[int13]=z.db_record_cnt;
        z.program_o.sql_column_cnt_ix[int13]=z.db_column_cnt;
        goto EXIT3;
    // EXIT13 rewinds before reading and EXIT11 continues from the cursor. int3 counts the targets
    // read in this row.
    EXIT13: z.program_o.sql_cnt_ix[int13]=0;
    EXIT11: int3=0;
    // When no rows are left, non-'T' jobs put the not-found text in err_s, and the chain continues
    // with the next command as its end branch.
    EXIT12: if(w_sql_a.Count<=z.program_o.sql_cnt_ix[int13]){if('T'!=z.program_c) z.err_s=(string)z.lang_a[z.txt_not_found];goto LOOP1;}
        if(false==edit_word(ref str8,",}")) goto EXIT2;
        if(""!=str8 && false==set_name(ref w_data_o,ref w_kind_s,str8)) goto EXIT2;
        int3++;
        // Targets beyond the column count receive "" without moving the cursor.
        if(w_sql_a.Count<=z.program_o.sql_cnt_ix[int13] || int3>z.program_o.sql_column_cnt_ix[int13]) str6="";
        else str6=(string)w_sql_a[z.program_o.sql_cnt_ix[int13]++];
        if(""!=str8 && 0!=w_data_set(str6)) goto EXIT2;
        if(','==edit_c) goto EXIT12;
        // After fewer targets than columns, the cursor skips the rest of the row. Example: with 3
        // columns, NEXT{a,b} gives a and b cells 0 and 1, and the cursor moves from 2 to 3, the
        // start of the next row.
        if(int3<z.program_o.sql_column_cnt_ix[int13]) z.program_o.sql_cnt_ix[int13]+=z.program_o.sql_column_cnt_ix[int13]-int3;
        goto LOOP8;
    ERROR11: z.err_s="NG "+cmd_s+"{";
        goto EXIT2;
    ERROR12: z.err_s="SET{"+str6+"=...} NG";
        goto EXIT2;
    EXIT9: if('M'==z.program_c) z.err_s="MENU JOB NG COMMAND["+cmd_s+"]";
        else if('T'==z.program_c) z.err_s="TIME JOB NG COMMAND["+cmd_s+"]";
        else z.err_s="FILE JOB NG COMMAND["+cmd_s+"]";
        goto EXIT2;
    // EXIT6 traces database errors. EXIT3 turns 0 into success and 9 into an abort; other codes
    // fall into ERROR10.
    EXIT6: if(0!=int8) z.trace(0,"db_error="+z.db_error_s);
    EXIT3: if(0==int8) goto LOOP8;
        if(9==int8) goto EXIT2;
    // Looks ahead to the next ';'. A '{' before it means another command follows in the chain, and
    // that command runs as the error branch. Otherwise the section ends with SW_ERROR when
    // control_ix[C_ERROR] is 1, and with SW_ABORT when it is not.
    ERROR10: int8=0;
        for(int1=z.prog;z.prog_s.Length>int1;int1++){
            if(';'==z.prog_s[int1]) break;
            if('{'==z.prog_s[int1]) goto LOOP1;
        }
        if(1==z.program_o.control_ix[z.program_o.C_ERROR]) goto ERROR13;
        goto EXIT2;
    EXIT4: z.err_s="TABLE NAME SPACE FOUND ["+cmd_s+"{"+opt1_s+"}]";
        goto EXIT2;
    EXIT8: z.err_s="OBJECT NAME SPACE FOUND ["+cmd_s+"{"+opt1_s+"}]";
        goto EXIT2;
    EXIT5: z.err_s="MENU NOT USE ("+cmd_s+"{})";
    EXIT2:
        z.sw_err=z.SW_ABORT;goto EXIT15;
    ERROR13:
        z.sw_err=z.SW_ERROR;
    // Records the item name and, when no database error is pending and the run is not CGI, the
    // script text from the failing command onward.
    EXIT15: z.err2_s="["+i_data_o.name_s+"]";
        if(""==z.db_error_s && 0==z.sw_cgi) z.err3_s=z.prog_s.Substring(prog_cmd);
    EXIT16: int8=1;goto EXIT14;
    EXIT7:
        int8=0;z.err_s="";
    // Every exit restores the default job permission and real_test_s, so _JOB_PERMISSION and
    // _REAL_TEST last only for this run.
    EXIT14:
        z.program_o.job_permission_s=z.program_o.job_permission_default_s;
        z.real_test_s=z.test_s;
        if("?"==i_kind_s) z.receive_sw_s="";
        return int8;
    }
    /// <summary>
    /// Evaluates COMPUTE{target=a op b,...}, where each assignment does one +, -, * or /. The form
    /// "target op= b" uses the target's current value as the left operand. Items of type '+' or '-'
    /// use decimal with length2 decimals; type F uses double; other types use decimal and are
    /// neither rounded nor cut. Returns 0, 9 for parse or name errors, and 5 for number or store
    /// errors.
    /// </summary>
    private int compute(int i_compute_cut){
        string w1_s="";
        string w2_s="";
        decimal w_decimal=0;
        decimal w_decimal2=0;
        double w_double=0;
        double w_double2=0;
        char w_type1_c=' ';
        char c2=' ';
        char c3;
        int int1,int3;

        if(false==edit_word(ref w1_s,"+-*=/")) goto ERROR1;
    LOOP1:
        if(false==set_name(ref w_data_o,ref w_kind_s,w1_s)) goto ERROR1;
    LOOP2:
        if(true==z.equal(w_data_o.type1_s,"+","-")){
            w_type1_c=w_data_o.type1_s[0]; int3=w_data_o.length2;
        }else{
            int3=0;i_compute_cut=-1;
            if("F"==w_data_o.type1_s) w_type1_c=w_data_o.type1_s[0];
            else w_type1_c='+';
        }
        // For "target=a op b" the left operand is read and resolved. For "target op= b" the
        // target's data becomes the left operand and the '=' is consumed.
        if('='==edit_c){
            if(false==edit_word(ref w1_s,"+*-/")) goto ERROR1;
            if(false==set_data(ref w1_s,ref c2,w1_s)) goto ERROR1;
        }else{
            w1_s=w_data_o.data_s;
            if(false==edit_left("=")) goto ERROR1;
        }
        // c3 holds the operator that ended the left operand.
        c3=edit_c;
        if('F'==w_type1_c){
            if(false==z.to_double(ref w_double,w1_s,1)) goto ERROR2;
        }else{
            if(false==z.to_decimal(ref w_decimal,w1_s,w_type1_c,1)) goto ERROR2;
        }
        if(false==edit_word(ref w1_s,",}")) goto ERROR1;
        if(false==set_data(ref w1_s,ref c2,w1_s)) goto ERROR1;
        if('F'==w_type1_c){
            if(false==z.to_double(ref w_double2,w1_s,1)) goto ERROR2;
            if('+'==c3) w_double+=w_double2;
            else if('-'==c3) w_double-=w_double2;
            else if('*'==c3) w_double*=w_double2;
            else if('/'==c3) w_double/=w_double2;
            w2_s=w_double+"";
        }else{
            // The right operand is parsed with type '-', whatever the target's type.
            if(false==z.to_decimal(ref w_decimal2,w1_s,'-',1)) goto ERROR2;
            if('+'==c3) w_decimal+=w_decimal2;
            else if('-'==c3) w_decimal-=w_decimal2;
            else if('*'==c3) w_decimal*=w_decimal2;
            else if('/'==c3){
                // Decimal division by zero returns 5.
                if(0==w_decimal2) goto ERROR2;
                w_decimal/=w_decimal2;
            }
            // COMPUTE rounds with decimal.Round's default banker's rounding, so 2.5 becomes 2 at 0
            // decimals. COMPUTE_CUT truncates the text instead. Example 10/3 with length2 2:
            // rounding gives 3.33, and cutting keeps "3.3333..." up to the '.' plus 2 digits, also
            // 3.33.
            if(0==i_compute_cut) w_decimal=decimal.Round(w_decimal,int3);
            w2_s=w_decimal+"";
            // With length2 at 0 the cut keeps only the part before '.', so 2.9 gives 2.
            if(1==i_compute_cut) if(-1!=(int1=w2_s.IndexOf('.'))){
                if(0<int3) int1+=int3+1;
                w2_s=w2_s.Substring(0,Math.Min(int1,w2_s.Length));
            }
        }
        if(0!=w_data_set(w2_s)) goto ERROR2;
        if('}'==edit_c){int1=0;goto EXIT1;}
        if(false==edit_word(ref w1_s,"+*-/=")) goto ERROR1;
        // A new name starts a new assignment, while an empty name repeats an operation on the same
        // target.
        if(""!=w1_s) goto LOOP1;
        goto LOOP2;
    ERROR1:
        int1=9;goto EXIT1;
    ERROR2:
        int1=5;goto EXIT1;
    EXIT1:
        return int1;
    }
    /// <summary>
    /// Reads one record from read_o and assigns its CSV fields in order to the names in the option.
    /// An empty name skips a field, and missing fields give "". Returns 0, 1 at end of file, 5 on a
    /// read or store failure, and 9 for a bad name.
    /// </summary>
    private int read(ic_read read_o){
        string w_name_s="";
        string w_value_s="";
        int int1;
        int int2=0;
        ArrayList stack_a=new ArrayList();

        if(0!=(int1=read_o.read())){
            if(1==int1) return 1;else return 5;
        }
        z.csv_in(stack_a,read_o.data_s,read_o.file_s);
    LOOP1:
        if(false==edit_word(ref w_name_s,",}")) return 9;
        if(""!=w_name_s){
            if(false==set_name(ref w_data_o,ref w_kind_s,w_name_s)) return 9;
            if(int2<stack_a.Count) w_value_s=(string)stack_a[int2]; else w_value_s="";
            if(0!=w_data_set(w_value_s)) return 5;
        }
        if(','==edit_c){int2++;goto LOOP1;}
        return 0;
    }
    /// <summary>
    /// Merges input table opt2_s into output table opt1_s on the key columns opt3_s, with data
    /// columns opt4_s, in up to three statements. opt5_s adds conditions on the output rows, and
    /// opt6_s adds conditions inside the input subqueries. Returns the first non-zero SQL status,
    /// or the status of the last statement run.
    /// </summary>
    private int replace(){
        string[] name1_sx,name2_sx;
        string w1_s;
        string w2_s;
        string key9_s="";
        string key10_s="";
        int int1=0;

        if(""==opt1_s) {z.err_s="OUTPUT TABLE NAME IS NULL";return 1;}
        else if(""==opt2_s) {z.err_s="INPUT TABLE NAME IS NULL";return 1;}
        else if(""==opt3_s) {z.err_s="KEYS NAME IS NULL";return 1;}
        name1_sx=opt3_s.Split(',');name2_sx=opt4_s.Split(',');
        if(""!=opt5_s) key9_s=" AND ("+opt5_s+")";
        if(""!=opt6_s) key10_s=" AND ("+opt6_s+")";
        // Step 1, for ALL, ALL2, PART and PART_CANCEL, cancels active output rows. For ALL and
        // ALL2 these are rows with no matching input key; ALL ignores cancelled input rows, ALL2
        // counts them. For PART and PART_CANCEL they are rows whose matching input row is
        // cancelled. PART_CANCEL stops after this step.
        if(false==z.equal(cmd2_s,"REPLACE_PART2","REPLACE_PART_ADD","REPLACE_PART_ADD2","REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2")){
            w1_s="UPDATE "+("M"==z.db_s?"":opt1_s+" ")+("P"==z.db_s?"":"O ")+" SET "+z.z_update("CANCEL","")
                +("M"==z.db_s?" FROM "+opt1_s+" O":"")
                +" WHERE"+(z.equal(cmd2_s,"REPLACE_ALL","REPLACE_ALL2")?" NOT":"")+" EXISTS(SELECT "+name1_sx[0]+" FROM "+opt2_s+" I";
            w2_s=" WHERE ";
            foreach(string name1_s in name1_sx) {w1_s=w1_s+w2_s+z.program_o.o_o_s+name1_s+"=I."+name1_s;w2_s=" AND ";}
            if(z.equal(cmd2_s,"REPLACE_PART","REPLACE_PART_CANCEL")) w1_s=w1_s+" AND I.Z_CANCEL IS NOT NULL";
            else if("REPLACE_ALL"==cmd2_s) w1_s=w1_s+" AND I.Z_CANCEL IS NULL";
            w1_s=w1_s+key10_s+")AND "+z.program_o.o_o_s+"Z_CANCEL IS NULL"+key9_s;
            if(0!=(int1=z.sql_o.sql_usr(w1_s,usr_s))) goto ERROR1;
            if("REPLACE_PART_CANCEL"==cmd2_s) goto ERROR1;
        }
        // Step 2 updates output rows that match an input key and differ in some data column,
        // comparing with NULL taken into account, or that are cancelled. M and P use UPDATE ...
        // FROM; other types use a row-value subquery plus EXISTS.
        w1_s="UPDATE "+("M"==z.db_s?"":opt1_s+" ")+("P"==z.db_s?"":"O ")+"SET ";
        if(z.equal(z.db_s,"M","P")){
            w1_s=w1_s+z.z_update("ADD_CHANGE",z.program_o.o_o_s);
            if(""!=opt4_s.Trim()) foreach(string name1_s in name2_sx) {w1_s=w1_s+","+name1_s+"=I."+name1_s; }
            w2_s=" FROM "+("P"==z.db_s?"":opt1_s+" O,")+opt2_s+" I WHERE ";
        }else{
            w1_s=w1_s+"("+z.z_update("ADD_CHANGE1",z.program_o.o_o_s);
            if(""!=opt4_s.Trim()) foreach(string name1_s in name2_sx) {w1_s=w1_s+","+name1_s;}
            w1_s=w1_s+")=(SELECT "+z.z_update("ADD_CHANGE2",z.program_o.o_o_s);
            if(""!=opt4_s.Trim()) foreach(string name1_s in name2_sx) {w1_s=w1_s+",I."+name1_s;}
            w2_s=" FROM "+opt2_s+" I WHERE ";
            foreach(string name1_s in name1_sx) {w1_s=w1_s+w2_s+z.program_o.o_o_s+name1_s+"=I."+name1_s;w2_s=" AND ";}
            w2_s=key10_s+") WHERE EXISTS(SELECT 'X' FROM "+opt2_s+" I WHERE ";
        }
        foreach(string name1_s in name1_sx) {w1_s=w1_s+w2_s+z.program_o.o_o_s+name1_s+"=I."+name1_s;w2_s=" AND ";}
        if(""!=opt4_s.Trim()) {
            w2_s=" AND(";
            foreach(string name1_s in name2_sx) { w1_s=w1_s+w2_s+z.program_o.o_o_s+name1_s+"<>I."+name1_s+" OR "+z.program_o.o_o_s+name1_s
                +" IS NULL AND I."+name1_s+" IS NOT NULL OR "+z.program_o.o_o_s+name1_s+" IS NOT NULL AND I."+name1_s+" IS NULL"; w2_s=" OR ";}
            w1_s=w1_s+" OR "+z.program_o.o_o_s+"Z_CANCEL IS NOT NULL)";
        }else w1_s=w1_s+" AND "+z.program_o.o_o_s+"Z_CANCEL IS NOT NULL";
        // Variants not ending in 2 ignore cancelled input rows. CHANGE touches only active output
        // rows, ADD only cancelled ones.
        if(false==cmd2_s.EndsWith("2")) w1_s=w1_s+" AND I.Z_CANCEL IS NULL";
        w1_s=w1_s+key10_s+(z.equal(z.db_s,"M","P")?"":")")+key9_s;
        if(z.equal(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2")) w1_s=w1_s+" AND "+z.program_o.o_o_s+"Z_CANCEL IS NULL";
        else if(z.equal(cmd2_s,"REPLACE_PART_ADD","REPLACE_PART_ADD2")) w1_s=w1_s+" AND "+z.program_o.o_o_s+"Z_CANCEL IS NOT NULL";
        if(0!=(int1=z.sql_o.sql_usr(w1_s,usr_s))) goto ERROR1;
        // The CHANGE variants and PART_CANCEL stop after the update; the others go on to insert
        // the keys that are missing.
        if(z.equal(cmd2_s,"REPLACE_PART_CHANGE","REPLACE_PART_CHANGE2","REPLACE_PART_CANCEL")) goto ERROR1;
        // Step 3 inserts the input rows whose keys are absent from the output, with audit columns
        // from z_insert_name and z_insert_value.
        w1_s="INSERT INTO "+opt1_s+"("+z.z_insert_name()+","+opt3_s+("" ==opt4_s?"":","+opt4_s)+")SELECT "
        +z.z_insert_value()+","+opt3_s+("" ==opt4_s?"":","+opt4_s)+" FROM "+opt2_s+" I WHERE NOT EXISTS(SELECT "+name1_sx[0]+" FROM "+opt1_s;
        w2_s=("P"==z.db_s?"":" O")+" WHERE ";
        foreach(string name1_s in name1_sx) {w1_s=w1_s+w2_s+z.program_o.o_o_s+name1_s+"=I."+name1_s;w2_s=" AND ";}
        w1_s=w1_s+")";
        if(false==cmd2_s.EndsWith("2")) w1_s=w1_s+"AND I.Z_CANCEL IS NULL";
        w1_s=w1_s+key10_s;
        int1=z.sql_o.sql_usr(w1_s,usr_s);
    ERROR1:
        return int1;
    }
    /// <summary>
    /// Stores i_s in the current target and traces it. Unless set returns 9, it also shows the item
    /// on screen (not for WORK or KEEP items, and not in 'T' jobs). It copies data_s to data_save_s
    /// for SET items written outside the SET phase, and persists KEEP items under their name
    /// without the leading '!'.
    /// </summary>
    private int w_data_set(string i_s){
        int int1;

        int1=w_data_o.set(i_s,z);
        z.trace(0,w_data_o.name_s+"=\""+w_data_o.data_s.Replace("\"","\"\"")+"\"");
        if(9!=int1){
            if("WORK"!=w_kind_s && "KEEP"!=w_kind_s && 'T'!=z.program_c) z.program_o.display(2,w_data_o,w_kind_s);
            if("SET"==w_kind_s && "SET"!=z.program_o.now_kind_s) w_data_o.data_save_s=w_data_o.data_s;
            if("KEEP"==w_kind_s) z.program_o.set_keep(w_data_o.name_s.Substring(1),i_s);
        }
        return int1;
    }
    /// <summary>
    /// Empties the OUTPUT buffer sql0_a and resets its record and column counts.
    /// </summary>
    private int output_clear(){
        z.program_o.output_record_cnt=0;z.program_o.output_column_cnt=0;
        z.program_o.sql0_a.Clear();
        return 0;
    }
    /// <summary>
    /// Appends one record to sql0_a, with each listed expression's value as a cell.
    /// output_column_cnt becomes this record's width and output_record_cnt grows by one. Returns 9
    /// when an item cannot be read.
    /// </summary>
    private int output(){
        string w_name_s="";
        string w_value_s="";
        char space_c=' ';
        int int1;

        z.program_o.output_column_cnt=0;
    LOOP1:
        if(false==edit_word(ref w_name_s,",}")) goto ERROR1;
        if(false==set_data(ref w_value_s,ref space_c,w_name_s)) goto ERROR1;
        z.program_o.sql0_a.Add(w_value_s);z.program_o.output_column_cnt++;
        if(','==edit_c) goto LOOP1;
        z.program_o.output_record_cnt++;
        int1=0;goto EXIT1;
    ERROR1:
        int1=9;goto EXIT1;
    EXIT1:
        return int1;
    }
    /// <summary>
    /// Builds one CSV line from the listed expressions and writes it. csv_out returns in w1_s the
    /// separator to put before the next field, so the format follows the target file. Returns 0, 5
    /// when the write fails, and 9 for a bad item.
    /// </summary>
    private int write(ic_write i_write_o){
        string w_name_s="";
        string w_value_s="";
        string w1_s="";
        string w2_s="";
        string w_sep_s="";
        char space_c=' ';
        int int1=0;

    LOOP1:
        if(false==edit_word(ref w_name_s,",}")) {int1=9;goto EXIT1;}
        if(false==set_data(ref w_value_s,ref space_c,w_name_s)) {int1=9;goto EXIT1;}
        w2_s=w2_s+w_sep_s+z.csv_out(ref w1_s,w_value_s,i_write_o.file_s);w_sep_s=w1_s;
        if(','==edit_c) goto LOOP1;
        if(false==i_write_o.write(w2_s)) int1=5;else int1=0;
        goto EXIT1;
    EXIT1:
        return int1;
    }
    /// <summary>
    /// Accepts text that double.TryParse reads with NumberStyles.Float and the invariant culture: a
    /// sign, '.' decimals, an exponent and surrounding spaces, but no thousands separators. NaN and
    /// infinity are rejected. For example, "1.5e3" passes and "1,000" fails.
    /// </summary>
    private static bool is_number(string i_s){
        double w_double;

        if(false==double.TryParse(i_s,System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out w_double)) return false;
        return false==double.IsNaN(w_double) && false==double.IsInfinity(w_double);
    }
    /// <summary>
    /// Used by IF_TABLE to report an existing table through both z.err_s and z.db_error_s.
    /// </summary>
    private void table_found(string i_s){
        z.err_s="TABLE FOUND ["+i_s+"]";
        z.db_error_s=z.db_o.found_s;
    }
    /// <summary>
    /// Builds and runs the INSERT for INSERT{table}{names}. The columns are the audit columns plus
    /// each name, and the values are the SQL form of each item's data. A name that find_name cannot
    /// resolve returns 9 before any SQL runs. Names are used untrimmed.
    /// </summary>
    public int insert(string i_table_s,string i_datas_s){
        string w1_s="";
        ic_data w_data_o=new ic_data();
        string w_kind_s="";

        w1_s="INSERT INTO "+i_table_s+"("+z.z_insert_name();
        foreach(string name1_s in i_datas_s.Split(',')) w1_s=w1_s+","+z.dot_string(name1_s);
        w1_s=w1_s+")VALUES("+z.z_insert_value();
        foreach(string name1_s in i_datas_s.Split(',')) {
            if(false==z.program_o.find_name(ref w_data_o,ref w_kind_s,name1_s)) return 9;
            w1_s=w1_s+","+z.sql_data(w_data_o,"");
        }
        w1_s=w1_s+")";
        return z.sql_o.sql_usr(w1_s,usr_s);
    }
}
