/*
 * Compiles the loaded script into screen and data definitions, then draws the first screen. The
 * script is held in z.program_a as triples of file index, sequence text and line text, and is
 * walked with program_cnt stepping by 3. Each line passes through comment markers and conditional
 * prefixes before its KEY=value command fills data_a, set_a, work_a, etc_a, form_a and the table
 * and join lists, with NAME/COPY replays and REPEAT loops moving program_cnt. After the script is
 * consumed, SET items are laid out on screen rows and FORM lines with '@' runs place DATA items.
 * The header and either a password prompt or begin2 follow, and any failure ends at an error label
 * that sets z.sw_err to SW_ABORT and returns false.
 */
using System;

public partial class ic_program
{
    /// <summary>
    /// Returns true when more program sections are still expected, after a password prompt is
    /// started, or after begin2 runs. Returns false when form_data(0) fails or when an error label
    /// is reached, with z.err_s, z.err2_s and z.sw_err filled in before returning.
    /// </summary>
    public bool fetch()
    {
        string dot_s = string.Empty;
        char filler_c = ' ';
        char mark2_c = ' ';
        string mark_s = string.Empty;
        string x_s = string.Empty;
        string y_s = string.Empty;
        int data_cnt = 0;
        int set_cnt;
        int index1_cnt = 0;
        int line1_cnt = 0;
        int y_cnt;
        // Column and row cursors for laying out SET items after the script is parsed: items start
        // at column 1 of screen row 4 and move right, wrapping to the next row.
        int start_top = 1;
        int start_next = 4;
        int line_cnt;
        int check1_sw = 0;
        int check2_sw = 0;
        int title_sw = 0;
        int message_sw = 0;
        // The instance fields below are reset on every call, so a second fetch starts from a clean
        // layout and empty section state.
        sw_resize_b = false;
        sw_form = 0;
        sw_caret_keep = 0;
        // -1 means no form line has been marked as the start of the repeated form area yet; FORM0
        // or the first form line that holds an '@' field sets it.
        form_start = -1;
        // Index of the first data_a entry painted in the absolute layout; PROGRAM=INPUT lowers it
        // to 0 so entry 0 is painted as well.
        data_start = 1;
        set_start = 0;
        // Separators looked for after a %name prefix: the character found decides whether the line
        // needs the switch to be plus or minus.
        char[] sep_chrx = new char[]{'+', '-'};
        string a_s = string.Empty;
        string table2_s = string.Empty;
        string file_s = string.Empty;
        string s1_s = string.Empty;
        int i2_cnt = 0;
        int column1_cnt = 0;
        int section_start_cnt, section_end_cnt, brace_cnt, clear_cnt;
        int alias1_cnt, alias2_cnt, alias3_cnt, alias4_cnt;
        string check61_s, check_table_s, alias_table_s, check_s;
        char check_c;
        int form_sw, column_cnt, length_cnt;
        string form_s;
        ic_data form_o;
        int edit_cnt;
        z.prog_save_s = string.Empty;
        sw_data = SW_NON;
        sw_comment = 0;
        column = 0;
        line = begin_line;
        name_start = 0;
        name2_start = 0;
        // Zero counts and maxima mean no REPEAT or REPEAT2 loop is active; the $ and # placeholder
        // substitution below is skipped while the counts are zero.
        repeat_start = repeat_max = repeat_cnt = repeat2_start = repeat2_max = repeat2_cnt = 0;
        program_cnt = 0;
        set_input_start = 0;
        // -1 marks indexes that have not been found yet; later steps test for -1 before using them
        // as list indexes.
        keyboard_cnt = keyboard_start_cnt = -1;
        now_cnt = 0;
        sw_program_next = 0;
        data_key_cnt = data_input_end_cnt = set_input_end_cnt = -1;
        set_input_start = 0;
        click_set_top = click_set_bottom = click_data_top = click_data_bottom = -1;
        sw_x_scroll = 0;
        line_start = 4;
        line_occurs = 0;
        line_offset = 1;
        column_max = column_occurs = form_column_offset = column_offset = 0;
        scroll_cnt_start = 0;
        // int.MaxValue keeps scroll tops out of range until the layout code sets a real row, such
        // as row 4 when vertical scrolling is turned on.
        scroll_x_line_top = int.MaxValue;
        scroll_y_line_top = int.MaxValue;
        sw_y_scroll = record_max = 0;
        record_start_cnt = record_cnt = 1;
        sw_set_input_b = false;
        sw_set_key_input_b = false;
        page_now = page_max = 0;
        line_now = 1;
        line_max = form_y_max = z.Y_MAX;
        column_max = form_x_max = form_right_max = scroll_cnt_max = z.X_MAX;
        program_s = w_data_dummy_s = wmi_s
            = code39_s = digit11_s = jan_s
            = page_s = string.Empty;
        z.sw_program = -1;
        // For program kinds 'M' and 'T', a program counts as selected from the start: program_s is
        // "NOT" and program_no is 1. For any other kind, program_s stays empty until a PROGRAM=
        // line is accepted, and most commands are skipped while it is empty.
        if (z.equal(z.program_c,'M','T'))
        {
            program_no = 1;program_s = "NOT";
        }
        else
        {
            program_no = 0;
        }
        // Kind 'T' takes its permissions from the menu and opens the BEGIN section at once, so '='
        // lines before any section keyword already have a target.
        if (z.program_c == 'T')
        {
            sql_permission_s=job_permission_s=job_permission_default_s=z.menu_permission_s;
            sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[BEGIN];program_s = "NOT";
        }
        for (;;)
        {
        // COPY jumps back here after moving program_cnt to the start of a named block, so that
        // block's first line is read at once without the usual advance by 3.
        line_top:
            if (program_cnt >= z.program_a.Count)
            {
                if (string.Empty != join_cmd_s)
                {
                    join_after();
                }
                z.prog_s=seq_s=file_s=string.Empty; goto program_next;
            }
            // Each script line takes three slots: the file index (later used with Convert.ToInt32
            // to index z.program_name_a in error text), the sequence text and the line text.
            file_s = (string)z.program_a[program_cnt];
            seq_s = ((string)z.program_a[program_cnt+1]).Trim();
            // Inside a REPEAT2 loop, "$$", "$-" and "$+" become the current count, one less and
            // one more. For example, repeat2_cnt 3 turns "A$$B$+" into "A3B4".
            if (repeat2_cnt != 0)
            {
                z.prog_s = ((string)z.program_a[program_cnt+2]).Trim().Replace("$$",string.Empty+repeat2_cnt).Replace("$-",string.Empty+(repeat2_cnt-1)).Replace("$+",string.Empty+(repeat2_cnt+1));
            }
            else
            {
                z.prog_s = ((string)z.program_a[program_cnt+2]).Trim();
            }
            // The outer REPEAT count is substituted after the REPEAT2 count: with repeat_cnt 2,
            // "##" becomes "2", "#-" becomes "1" and "#+" becomes "3".
            if (repeat_cnt != 0)
            {
                z.prog_s=z.prog_s.Replace("##",string.Empty+repeat_cnt).Replace("#-",string.Empty+(repeat_cnt-1)).Replace("#+",string.Empty+(repeat_cnt+1));
            }
            z.prog_s = z.prog_s.Replace("~~", z.menu_permission_s);
            // z.prog is the read cursor within z.prog_s. A continue re-runs the prefix checks on
            // the rest of the line, so prefixes can be chained; a break ends work on this line.
            for (z.prog = 0;;)
            {
                // A line that z.prog_left matches with "*" is ignored entirely.
                if (z.prog_left("*"))
                {
                    break;
                }
                // COMMENT_BEGIN and COMMENT_END switch block comment mode. Inside a block, "*"
                // lines, these markers and the conditional prefixes are still checked, but '='
                // lines and commands are skipped by the sw_comment tests further on.
                if (z.prog_left("COMMENT_BEGIN"))
                {
                    sw_comment = 1; break;
                }
                if (z.prog_left("COMMENT_END"))
                {
                    sw_comment = 0; break;
                }
                // A '=' line continues the current section: its text plus a newline is appended to
                // section2_s. Under BEGIN_END the same text also goes to the END section, so one
                // block fills both.
                if (sw_comment != 1 && z.prog_left("="))
                {
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (SW_NON==sw_data)
                    {
                        z.err_s = "Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END"; goto program_error;
                    }
                    section_data_o.section2_s += z.prog_s.Substring(z.prog) + Environment.NewLine;
                    if (SW_BEGIN_END == sw_data)
                    {
                        ((ic_data)etc_a[END]).section2_s += z.prog_s.Substring(z.prog) + Environment.NewLine;
                    }
                    break;
                }
                // A "%name+" or "%name-" prefix takes the line only when switch name in z.sw_a
                // holds that sign. A switch whose data is not "-" counts as "+", and so does a
                // name not found in z.sw_a. For example, after MINUS=%X, "%X-TITLE=A" is kept and
                // "%X+TITLE=A" is skipped.
                if (z.prog_left("%"))
                {
                    ic_data wk_o=null;i2_cnt=z.prog_s.IndexOfAny(sep_chrx,z.prog);
                    // No '+' or '-' after the cursor, or one right at the cursor so the name is
                    // empty, is a script error.
                    if (z.equal(i2_cnt,-1,z.prog)) {goto program_error;}
                    s1_s=z.prog_s.Substring(z.prog,i2_cnt-z.prog);
                    if (z.get_name(ref wk_o, z.sw_a,s1_s))
                    {
                        s1_s=wk_o.data_s;
                        if ("-"!=s1_s) {s1_s="+";}
                    }
                    else {s1_s="+";}
                    z.prog=i2_cnt+1;
                    if (z.prog_s[i2_cnt] == s1_s[0])
                    {
                        continue;
                    }
                    break;
                }

                // Leading digits are compared with the REPEAT count padded to as many digits as
                // were written: with repeat_cnt 2, the prefix "02" is compared against "02". A
                // result of 2 from sw_check continues with the rest of the line and 1 skips the
                // line; any other value lets the later checks run.
                for (i2_cnt = z.prog; z.prog_s.Length > i2_cnt && ('0' <= z.prog_s[i2_cnt] && '9' >= z.prog_s[i2_cnt]); i2_cnt++) ;
                if (i2_cnt != z.prog)
                {
                    if ((i2_cnt = sw_check(i2_cnt - z.prog, string.Empty + repeat_cnt.ToString("D" + (i2_cnt - z.prog)),string.Empty)) == 2)
                    {
                        continue;
                    }
                    if (i2_cnt == 1)
                    {
                        break;
                    }
                }

                // "$" followed by digits does the same comparison against the REPEAT2 count
                // instead of the REPEAT count.
                if (z.prog_left("$"))
                {
                    for (i2_cnt = z.prog; z.prog_s.Length > i2_cnt && ('0' <= z.prog_s[i2_cnt] && '9' >= z.prog_s[i2_cnt]); i2_cnt++) ;
                    if (i2_cnt != z.prog)
                    {
                        if ((i2_cnt = sw_check(i2_cnt - z.prog, string.Empty + repeat2_cnt.ToString("D" + (i2_cnt - z.prog)),string.Empty)) == 2)
                        {
                            continue;
                        }
                        if (i2_cnt == 1)
                        {
                            break;
                        }
                    }
                }
                // Further prefix kinds are checked in a fixed order against the OS and database
                // strings, the language, program_s, the test setting and the menu kind. Each one
                // uses the same 2 = continue, 1 = skip line protocol.
                if ((i2_cnt = sw_check(1, z.OS_S, z.db_s)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(2, z.lang_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(3, program_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(4, z.test_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(5, program_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(6, program_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(10, "MENU_" + z.menu_kind_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                if ((i2_cnt = sw_check(11, "MENU_" + z.menu_kind_s, string.Empty)) == 2)
                {
                    continue;
                }
                if (i2_cnt == 1)
                {
                    break;
                }
                // Inside a comment block, any line that gets past the prefix checks is dropped
                // here, before section keywords and commands are read.
                if (sw_comment == 1)
                {
                    break;
                }
                // Section keywords apply only once a program is selected. Each one points both
                // w_data_o and section_data_o at a fixed etc_a or data_a slot, so later '=' lines
                // land in that section.
                if (string.Empty != program_s)
                {
                    if (z.prog_left("START"))
                    {
                        sw_data = SW_START;w_data_o=section_data_o = (ic_data)data_a[START];break;
                    }
                    if (z.prog_left("STOP_BEFORE"))
                    {
                        sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[STOP_BEFORE];break;
                    }
                    // STOP_BEFORE and STOP_AFTER are tried before plain STOP, and BEGIN_END before
                    // BEGIN, so the longer keyword is checked first.
                    if (z.prog_left("STOP_AFTER") || z.prog_left("STOP"))
                    {
                        sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[STOP_AFTER];break;
                    }
                    if (z.prog_left("BEGIN_END"))
                    {
                        sw_data = SW_BEGIN_END;w_data_o=section_data_o = (ic_data)etc_a[BEGIN];break;
                    }
                    if (z.prog_left("BEGIN"))
                    {
                        sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[BEGIN];break;
                    }
                    if (z.prog_left("END"))
                    {
                        sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[END];break;
                    }
                    if (z.prog_left("COLOR"))
                    {
                        sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[COLOR];break;
                    }
                }
                // The command word is read up to '='. If none is found, the line is silently
                // ignored when no program is selected or the word is empty; otherwise it is a
                // command error.
                if (!z.prog_word(ref cmd_s, "="))
                {
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (string.Empty==cmd_s)
                    {
                        break;
                    }
                    z.err_s="COMMAND ERROR[" + cmd_s + "]"; goto program_error;
                }
                // Commands are matched case-insensitively by upper-casing the word before the
                // comparisons.
                cmd_s=cmd_s.ToUpper();
                // JOIN_KEY text accumulates over lines and needs an open join from INNER, LEFT,
                // RIGHT or FULL. Its comma-separated parts may not outnumber the key entries
                // collected from the join's index.
                if ("JOIN_KEY"==cmd_s)
                {
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (string.Empty==join_cmd_s)
                    {
                        z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND"; goto program_error;
                    }
                    join_key_s+=z.prog_s.Substring(z.prog).Trim();
                    sx=join_key_s.Split(',');
                    if (sx.Length>join_key_my_a.Count)
                    {
                        z.err_s="INDEX COUNT("+join_key_my_a.Count+") OVER"; goto program_error;
                    }
                    break;
                }
                // JOIN_WHERE also accumulates and needs an open join. Like JOIN_KEY, it is handled
                // before the join is flushed below.
                if ("JOIN_WHERE"==cmd_s)
                {
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (string.Empty==join_cmd_s)
                    {
                        z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND"; goto program_error;
                    }
                    join_where_s+=z.prog_s.Substring(z.prog).Trim();
                    break;
                }
                // Any command other than JOIN_KEY or JOIN_WHERE closes a pending join through
                // join_after, so those two must directly follow the join's table line.
                if (string.Empty!=join_cmd_s)
                {
                    join_after();
                }
                switch(cmd_s)
                {
                // COPY replays a NAME block: it pushes the line after COPY as the return point and
                // the block end as the trigger, then jumps to the block start. It runs even before
                // a program is selected. A block whose end is not after its start does nothing.
                case "COPY":
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref name_copy_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref name_copy_s);
                    if ((i2_cnt=name_a.IndexOf(name_copy_s))==-1)
                    {
                        z.err_s="NAME=["+name_copy_s+"] not found"; goto program_error;
                    }
                    if ((int)name_end_a[i2_cnt]>(int)name_start_a[i2_cnt])
                    {
                        // copy_save_a and copy_end_a are parallel stacks; the loop after each line
                        // pops them when program_cnt reaches the recorded end.
                        copy_save_a.Add(program_cnt+3);
                        copy_end_a.Add((int)name_end_a[i2_cnt]);
                        program_cnt=(int)name_start_a[i2_cnt];
                        goto line_top;
                    }
                    break;
                case "DICTIONARY":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    if (z.sql_o.set_dictionary(table_a,a_s)!=0)
                    {
                        goto program_error;
                    }
                    break;
                // The first FORM0 fixes form_start at the current form line count, so the repeated
                // form area starts at this line; it then adds the line as FORM1 does.
                case "FORM0":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (form_start==-1)
                    {
                        form_start=form_a.Count;
                    }
                    goto case "FORM1";
                case "FORM1":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    // The rest of the line after '=' is stored unchanged as a form line; '@' runs
                    // in it are turned into data fields after the script is parsed.
                    form_a.Add(z.prog_s.Substring(z.prog));
                    sw_form = 1;
                    break;
                case "FORM2":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    // FORM2 appends to the most recent FORM0 or FORM1 line and then clears
                    // sw_form, so a second FORM2 in a row is an error.
                    if (sw_form!=1)
                    {
                        z.err_s="Not after FORM0,FORM1 ="; goto program_error;
                    }
                    form_a[form_a.Count-1] = (string)form_a[form_a.Count-1] + z.prog_s.Substring(z.prog);
                    sw_form = 0;
                    break;
                // LINE= sets line_default from an integer value; a value that z.to_int rejects is
                // a script error.
                case "LINE":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    if (!z.to_int(ref i2_cnt,a_s,'0'))
                    {
                        goto program_error;
                    }
                    line_default = i2_cnt;
                    break;
                // NAME= first closes any open NAME2 block and then any open NAME block, both
                // ending at the current line index. It then opens a new block starting at the next
                // line. For example, NAME=A at index 30 and the next NAME= at 42 record A as 33 to
                // 42. An empty name only closes blocks, and a block with no lines is an error.
                case "NAME":
                    if (name2_start!=0)
                    {
                        if (name2_start==program_cnt)
                        {
                            z.err_s="NAME="+name2_name_s+" is Space"; goto program_error;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start=0;
                    }
                    if (name_start!=0)
                    {
                        if (name_start==program_cnt)
                        {
                            z.err_s="NAME="+name_name_s+" is Space"; goto program_error;
                        }
                        name_a.Add(name_name_s);
                        name_start_a.Add(name_start);
                        name_end_a.Add(program_cnt);
                        name_start=0;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref name_name_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref name_name_s);
                    // Block names must be unique across all names recorded so far, including NAME2
                    // names.
                    if (name_a.IndexOf(name_name_s) != -1)
                    {
                        z.err_s="Same NAME="+name_name_s+" found"; goto program_error;
                    }
                    if (string.Empty!=name_name_s)
                    {
                        name_start=program_cnt+3;
                    }
                    break;
                // NAME2 is ignored while a COPY replay is running. It closes only an earlier
                // NAME2, so a NAME2 block can sit inside a NAME block and end at the same later
                // NAME line. Its name must also differ from the open NAME.
                case "NAME2":
                    if (copy_save_a.Count>0)
                    {
                        break;
                    }
                    if (name2_start!=0)
                    {
                        if (name2_start==program_cnt)
                        {
                            z.err_s="NAME="+name2_name_s+" is Space"; goto program_error;
                        }
                        name_a.Add(name2_name_s);
                        name_start_a.Add(name2_start);
                        name_end_a.Add(program_cnt);
                        name2_start=0;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref name2_name_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref name2_name_s);
                    if (name_a.IndexOf(name2_name_s)!=-1
                    || (string.Empty!=name2_name_s
                    &&  name_name_s==name2_name_s))
                    {
                        z.err_s="Same name="+name2_name_s+" found"; goto program_error;
                    }
                    if (string.Empty!=name2_name_s)
                    {
                        name2_start=program_cnt+3;
                    }
                    break;
                // PERMISSION and JOB_PERMISSION take a value of exactly four characters that must
                // pass z.menu_check. The value replaces the SQL, job and default permission
                // strings, and the title prefix stripping of later data names depends on it.
                case "PERMISSION":
                case "JOB_PERMISSION":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (z.program_c == 'M')
                    {
                        z.err_s = "menu not use"; goto program_error;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    if (a_s.Length!=4)
                    {
                        z.err_s="JOB_PERMISSION= LENGTH(4) NG("+a_s+")"; goto program_error;
                    }
                    if (!z.menu_check("JOB_PERMISSION=",0))
                    {
                        goto program_error;
                    }
                    sql_permission_s=job_permission_s=job_permission_default_s=a_s;
                    break;
                // PROGRAM lines are counted in program_no. The line that brings program_no up to
                // the program list count is selected; earlier ones are skipped, and a later one
                // ends parsing with sw_program_next set. For example, with a count of 2 and a
                // start of 0, the second PROGRAM= is the one used.
                case "PROGRAM":
                    if (z.program_c == 'M')
                    {
                        z.err_s = "menu not use"; goto program_error;
                    }
                    if (program_no==z.program_list_o.a.Count)
                    {
                        sw_program_next = 1;
                        goto program_next;
                    }
                    if (++program_no<z.program_list_o.a.Count)
                    {
                        break;
                    }
                    sql_permission_s=job_permission_s=job_permission_default_s=z.menu_permission_s;
                    // The value is "kind[,alias,table]". An empty kind falls back to the menu
                    // kind, and the result must be OUTPUT, INPUT or NOT.
                    sx=z.prog_s.Substring(z.prog).Split(',');
                    program_s=sx[0].Trim().ToUpper();

                    if (string.Empty == program_s)
                    {
                        program_s = z.menu_kind_s;
                    }

                    if ("OUTPUT"!=program_s
                    &&  "INPUT"!=program_s
                    &&  "NOT"!=program_s)
                    {
                        z.err_s="Not in['OUTPUT','INPUT','NOT']"; goto program_error;
                    }

                    if ("INPUT"==program_s)
                    {
                        data_start=0;
                    }
                    sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[BEGIN];
                    sel_s=z.inp_out_s;
                    // With an alias and a table, the main table is registered. Its alias goes
                    // first into the join lists with no partner alias and a "FROM table alias"
                    // clause, and it is kept for later duplicate checks. Aliases starting with 'S'
                    // are rejected.
                    if (2<sx.Length)
                    {
                        table_alias_s=z.alias(sx[1].Trim());
                        table_s=sx[2].Trim();
                        if (table_alias_s.StartsWith("S"))
                        {
                            z.err_s="NG &S..."; goto program_error;
                        }
                        join_alias_my_a.Add(table_alias_s);
                        join_alias_other_a.Add(string.Empty);
                        join_a.Add("FROM "+table_s+" "+table_alias_s);
                        keep_alias_a.Add(table_alias_s);
                        keep_table_a.Add(table_s);
                        z.edit(ref a_s,table_s);
                        if (z.sql_o.set_table(table_a,"&"+table_alias_s,a_s,usr_s)!=0)
                        {
                            goto program_error;
                        }
                    }
                    break;
                // A REPEAT= line both closes and opens loops. If REPEAT2 has turns left, it jumps
                // back to that loop; otherwise REPEAT2 is cleared and, if REPEAT has turns left,
                // it jumps back there. Only when both are finished does it read "max[,start]" with
                // a start of 1 by default. The loop is armed only when max is at least start.
                case "REPEAT":
                    if (repeat2_cnt<repeat2_max)
                    {
                        goto repeat_next_only;
                    }
                    repeat2_start=repeat2_max=repeat2_cnt=0;
                    if (repeat_cnt<repeat_max)
                    {
                        goto repeat_next_only2;
                    }
                    repeat_start=repeat_max=repeat_cnt=0;
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref a_s);
                    sx=a_s.Split(',');
                    i2_cnt=0;
                    column1_cnt=1;
                    if (0<sx.Length)
                    {
                        if ((i2_cnt=repeat(sx[0]))==-1)
                        {
                            goto program_error;
                        }
                    }
                    if (1<sx.Length)
                    {
                        if ((column1_cnt=repeat(sx[1]))==-1)
                        {
                            goto program_error;
                        }
                    }
                    // For example, REPEAT=3 at index 9 sets max 3, count 1 and body start 12. Each
                    // later REPEAT= line raises the count and returns to 12 until the count
                    // reaches 3.
                    if(i2_cnt>=column1_cnt)
                    {
                        repeat_max=i2_cnt;
                        repeat_cnt=column1_cnt;
                        repeat_start=program_cnt+3;
                    }
                    break;
                // REPEAT2 works like REPEAT but only for the inner counter, so an inner loop can
                // finish and restart inside one turn of the outer loop.
                case "REPEAT2":
                    if (repeat2_cnt<repeat2_max)
                    {
                        goto repeat_next_only;
                    }
                    repeat2_start=repeat2_max=repeat2_cnt=0;
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref a_s);
                    sx=a_s.Split(',');
                    i2_cnt=0;
                    column1_cnt=1;
                    if (0<sx.Length)
                    {
                        if ((i2_cnt=repeat(sx[0]))==-1)
                        {
                            goto program_error;
                        }
                    }
                    if (1<sx.Length)
                    {
                        if ((column1_cnt=repeat(sx[1]))==-1)
                        {
                            goto program_error;
                        }
                    }
                    if(i2_cnt>=column1_cnt)
                    {
                        repeat2_max=i2_cnt;
                        repeat2_cnt=column1_cnt;
                        repeat2_start=program_cnt+3;
                    }
                    break;
                // Join commands remember the join kind, need a main table from PROGRAM=, and then
                // share the TABLE handling.
                case "FULL":
                case "FULL2":
                case "LEFT":
                case "LEFT2":
                case "RIGHT":
                case "RIGHT2":
                case "INNER2":
                case "INNER":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    join_cmd_s=cmd_s;
                    if (string.Empty==table_alias_s)
                    {
                        z.err_s="PROGRAM= TABLE not found"; goto program_error;
                    }
                    goto case "TABLE";
                // TABLE takes "alias,table". Join lines may add a partner alias and an index
                // number. The alias must not repeat any alias kept so far, and the table is
                // registered with z.sql_o under "&" plus the alias.
                case "TABLE":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    sx=z.prog_s.Substring(z.prog).Split(',');
                    if (2>sx.Length)
                    {
                        z.err_s="Comma Not Found"; goto program_error;
                    }
                    a_s=z.alias(sx[0].Trim());
                    if (a_s.StartsWith("S"))
                    {
                        z.err_s="NG &S..."; goto program_error;
                    }
                    for (i2_cnt=0;i2_cnt<keep_alias_a.Count;i2_cnt++)
                    {
                        if (a_s==(string)keep_alias_a[i2_cnt])
                        {
                            z.err_s=("alias name(&"+a_s+") FOUND"); goto program_error;
                        }
                    }
                    keep_alias_a.Add(a_s);
                    keep_table_a.Add(sx[1].Trim());
                    z.edit(ref table2_s,sx[1].Trim());
                    if (z.sql_o.set_table(table_a,"&"+a_s,table2_s,usr_s)!=0)
                    {
                        goto program_error;
                    }
                    // For a join, the new alias must not already be in the join list. The partner
                    // alias defaults to the first (main) alias and must already be in the list.
                    // The index number defaults to "0" and may not exceed 9.
                    if (string.Empty!=join_cmd_s)
                    {
                        for (i2_cnt=0;i2_cnt<join_alias_my_a.Count;i2_cnt++)
                        {
                            if (a_s==(string)join_alias_my_a[i2_cnt])
                            {
                                z.err_s=("ALIAS ("+a_s+") FOUND");goto program_error;
                            }
                        }
                        join_alias_my_a.Add(a_s);
                        join_table_s = sx[1].Trim();
                        a_s = 2 >= sx.Length ? string.Empty : z.alias(sx[2].Trim());
                        if (string.Empty==a_s)
                        {
                            a_s = (string)join_alias_my_a[0];
                        }
                        else
                        {
                            for (i2_cnt=0;i2_cnt<join_alias_my_a.Count;i2_cnt++)
                            {
                                if (a_s==(string)join_alias_my_a[i2_cnt])
                                {
                                    break;
                                }
                            }
                            if (i2_cnt==join_alias_my_a.Count)
                            {
                                z.err_s=("ALIAS ("+a_s+") NOT FOUND");goto program_error;
                            }
                        }
                        join_alias_other_a.Add(a_s);
                        a_s = 3 >= sx.Length ? "0" : sx[3].Trim();
                        if (!z.to_int(ref i2_cnt,a_s,'+'))
                        {
                            z.err_s="INDEX("+a_s+") NOT NUMERIC"; goto program_error;
                        }
                        if (9<i2_cnt)
                        {
                            z.err_s="INDEX("+a_s+")>9"; goto program_error;
                        }
                        // z.sql_o.index_a is read in groups of three. Every group whose first
                        // element equals the index text adds its third element to the key lists,
                        // and finding none is an error.
                        for (i2_cnt=0;i2_cnt<z.sql_o.index_a.Count;i2_cnt+=3)
                        {
                            if (a_s==(string)z.sql_o.index_a[i2_cnt])
                            {
                                join_key_my_a.Add(z.sql_o.index_a[i2_cnt+2]);
                                join_key_othor_a.Add(z.sql_o.index_a[i2_cnt+2]);
                            }
                        }
                        if (join_key_my_a.Count==0)
                        {
                            z.err_s="INDEX("+a_s+") NOT FOUND"; goto program_error;
                        }
                    }
                    break;
                // MINUS and PLUS take "%name" and set that switch in z.sw_a to "-" or "+". The
                // %name prefix test near the top of the loop reads these values. They work whether
                // or not a program is selected.
                case "MINUS":
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref a_s);
                    if (a_s.Length<2 || a_s[0]!='%')
                    {
                        goto program_error;
                    }
                    z.set_name_data(z.sw_a,a_s.Substring(1),"-");
                    break;
                case "PLUS":
                    z.edit(ref z.prog_s,z.prog_s);
                    if (!data_set(ref a_s))
                    {
                        goto program_error;
                    }
                    z.space_cut(ref a_s);
                    if (a_s.Length<2 || a_s[0]!='%')
                    {
                        goto program_error;
                    }
                    z.set_name_data(z.sw_a,a_s.Substring(1),"+");
                    break;
                // WORK creates an item in work_a but leaves section_data_o unchanged, so CHECK1,
                // TITLE and similar lines after it still address the enclosing DATA or SET
                // section. sw_data is restored after parsing.
                case "WORK":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    sw_data_save=sw_data;sw_data = SW_WORK;work_a.Add(w_data_o = new ic_data(z));
                    goto data_set;
                case "CHECK1":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                    {
                        z.err_s="Not after data= or set="; goto program_error;
                    }
                    // The first CHECK1 after a DATA or SET line replaces the item's check text;
                    // later CHECK1 lines append. In an OUTPUT program, the text is used only for
                    // SET sections.
                    if (check1_sw==0)
                    {
                        check1_sw = 1;
                        section_data_o.check1_s=string.Empty;
                    }
                    if ("OUTPUT"!=program_s || SW_SET==sw_data)
                    {
                        section_data_o.check1_s+=z.prog_s.Substring(z.prog);
                        // Filling check1 clears check2, and CHECK2 clears check1, so an item keeps
                        // only one kind of check.
                        section_data_o.check2_s=string.Empty;
                    }
                    break;
                case "CHECK2":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                    {
                        z.err_s="Not after data= or set="; goto program_error;
                    }
                    if (check2_sw==0)
                    {
                        check2_sw = 1;
                        section_data_o.check2_s=string.Empty;
                    }
                    if ("OUTPUT" != program_s || SW_SET == sw_data)
                    {
                        // CHECK2 pieces are joined with a single space, except for the first piece
                        // or a piece that starts with a comma.
                        section_data_o.check2_s += (!z.prog_s.Substring(z.prog).StartsWith(",") && !(string.Empty == section_data_o.check2_s) ? " " : string.Empty) + z.prog_s.Substring(z.prog);
                        section_data_o.check1_s=string.Empty;
                    }
                    break;
                case "CLICK":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                    {
                        z.err_s="Not after data= or set="; goto program_error;
                    }
                    section_data_o.click_s+=z.prog_s.Substring(z.prog);
                    break;
                // DATA and SET each add a new item to their own list, make it the current section
                // and share the item parser at data_set.
                case "DATA":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    sw_data = SW_DATA;data_a.Add(w_data_o=section_data_o = new ic_data(z));
                    goto data_set;
                case "SET":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    sw_data = SW_SET;set_a.Add(w_data_o=section_data_o = new ic_data(z));
                    goto data_set;
                // SQL text accumulates in sql_s line by line, and later '=' lines go to the SQL
                // section.
                case "SQL":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (z.program_c == 'M')
                    {
                        z.err_s = "menu not use"; goto program_error;
                    }
                    sql_s = sql_s + z.prog_s.Substring(z.prog) + Environment.NewLine;
                    sw_data = SW_ETC;w_data_o=section_data_o = (ic_data)etc_a[SQL];
                    break;
                // CONTROL reads comma-separated words up to a tab. Each non-empty word must be in
                // control_sx and marks its slot in control_ix. The four SQL words must also pass
                // z.menu_check and then select sel_s or sel_test_s.
                case "CONTROL":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    z.prog_word(ref a_s,"\t");sx=a_s.Split(',');
                    for (i2_cnt=0;sx.Length>i2_cnt;i2_cnt++)
                    {
                        if (string.Empty==sx[i2_cnt].Trim())
                        {
                            continue;
                        }
                        if ((column1_cnt=Array.IndexOf(control_sx,sx[i2_cnt].Trim()))==-1)
                        {
                            z.err_s="NG["+sx[i2_cnt].Trim()+"]"; goto program_error;
                        }
                        control_ix[column1_cnt]=1;
                        if (z.equal(column1_cnt,C_SQL_DBO,C_SQL_OUT,C_SQL_LOGIN,C_SQL_TEST))
                        {
                            if (!z.menu_check("CONTROL="+sx[i2_cnt].Trim(),0))
                            {
                                goto program_error;
                            }
                            if (column1_cnt==C_SQL_DBO)
                            {
                                sel_s="DBO";
                            }
                            else if (column1_cnt==C_SQL_OUT)
                            {
                                sel_s="OUT";
                            }
                            else if (column1_cnt==C_SQL_LOGIN)
                            {
                                sel_s="LOGIN";
                            }
                            else if (column1_cnt==C_SQL_TEST)
                            {
                                sel_test_s="TEST";
                            }
                        }
                    }
                    break;
                case "MESSAGE":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                    {
                        z.err_s="Not after data=,set="; goto program_error;
                    }
                    // MESSAGE and TITLE replace the section text on their first use after a DATA
                    // or SET line and append on later lines; TITLE text is passed through z.edit
                    // after each append.
                    if (message_sw==0)
                    {
                        message_sw=1;
                        section_data_o.message_s=string.Empty;
                    }
                    section_data_o.message_s+=z.prog_s.Substring(z.prog);
                    break;
                case "TITLE":
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                    {
                        z.err_s="Not after data=,set="; goto program_error;
                    }
                    if (title_sw==0)
                    {
                        title_sw=1;
                        section_data_o.title_s=string.Empty;
                    }
                    section_data_o.title_s+=z.prog_s.Substring(z.prog);
                    z.edit(ref section_data_o.title_s,section_data_o.title_s);
                    break;
                // An unknown command is an error only while a program is selected; before that it
                // is ignored.
                default:
                    if (string.Empty==program_s)
                    {
                        break;
                    }
                    if (string.Empty==cmd_s)
                    {
                        break;
                    }
                    z.err_s="COMMAND ERROR[" + cmd_s + "]"; goto program_error;
                // The item parser reads "{marks,alias,filler,color}NAME{len1,len2,type1,type2}",
                // then up to five "{...}" groups, an optional "{{section}}" and a trailing title.
                // Both the leading group and each later group may be left out.
                data_set:
                    if ("WORK" != cmd_s)
                    {
                        // WORK keeps the once-only flags of the enclosing section, so CHECK, TITLE
                        // and MESSAGE lines after it keep appending instead of replacing.
                        message_sw=title_sw=check2_sw=check1_sw=0;
                    }
                    z.edit(ref z.prog_s,z.prog_s);
                    // Without a leading '{', sx becomes a single empty string, so the sx[0] read
                    // below still works and no marks are set.
                    if (!z.prog_left("{"))
                    {
                        sx=string.Empty.Split(',');
                    }
                    else
                    {
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        if (!z.edit(ref a_s,a_s)) {goto program_error;}
                        sx=a_s.Split(',');
                    }
                    a_s = sx[0].Trim();
                    if (0<sx.Length && string.Empty!=sx[0].Trim())
                    {
                        // Marks are read one character at a time. 'K' or '*' fill mark1 and 'O',
                        // 'N', '/' or '!' fill mark2, each at most once; 'O' also sets colour "L".
                        // Any other character is an error.
                        for (i2_cnt=0;a_s.Length>i2_cnt;i2_cnt++)
                        {
                            // A 'K' mark on a DATA item records that item's index in order_count.
                            if (a_s[i2_cnt] == 'K' && SW_DATA==sw_data)
                            {
                                order_count = data_a.Count - 1;
                            }
                            if (z.equal(a_s[i2_cnt],'K','*'))
                            {
                                if (w_data_o.mark1_c == ' ')
                                {
                                    w_data_o.mark1_c=a_s[i2_cnt];
                                }
                                else
                                {
                                    goto mark_error;
                                }
                                continue;
                            }
                            if (z.equal(a_s[i2_cnt],'O','N','/','!'))
                            {
                                if (w_data_o.mark2_c == ' ')
                                {
                                    w_data_o.mark2_c=a_s[i2_cnt];
                                    if (a_s[i2_cnt] == 'O')
                                    {
                                        w_data_o.org_color("L",z);
                                    }
                                }
                                else
                                {
                                    goto mark_error;
                                }
                                continue;
                            }
                            // mark3 builds a comparison: '<', 'L', 'I' or 'E' only as the first
                            // character, '>' alone or after '<', and '=' alone or after '<' or
                            // '>'. So "<=", ">=" and "<>" are accepted but "=>" is a mark error.
                            if (a_s[i2_cnt]=='=')
                            {
                                if (z.equal(w_data_o.mark3_s,string.Empty,"<",">"))
                                {
                                    w_data_o.mark3_s+=a_s[i2_cnt];
                                    continue;
                                }
                                goto mark_error;
                            }
                            if (a_s[i2_cnt]=='>')
                            {
                                if (z.equal(w_data_o.mark3_s,string.Empty,"<"))
                                {
                                    w_data_o.mark3_s+=a_s[i2_cnt];
                                    continue;
                                }
                                goto mark_error;
                            }
                            if (z.equal(a_s[i2_cnt],'<','L','I','E'))
                            {
                                if (string.Empty==w_data_o.mark3_s)
                                {
                                    w_data_o.mark3_s+=a_s[i2_cnt];
                                    continue;
                                }
                                goto mark_error;
                            }
                            goto mark_error;
                        }
                    }
                    if (1<sx.Length && string.Empty!=sx[1].Trim())
                    {
                        w_data_o.alias_s=sx[1].Trim();
                    }
                    // A filler value that z.to_int rejects goes to integer_error.
                    if (2<sx.Length && string.Empty!=sx[2].Trim() && !z.to_int(ref w_data_o.filler,sx[2].Trim(),'+')) {goto integer_error;}
                    if (3<sx.Length && string.Empty!=sx[3].Trim())
                    {
                        w_data_o.org_color(sx[3].Trim(),z);
                    }
                    // The name runs up to the next '{', or to the end of the line when there is
                    // none, and is upper-cased.
                    if (!z.prog_word(ref a_s,"{") && z.prog_s.Length>z.prog)
                    {
                        a_s=z.prog_s.Substring(z.prog);z.prog=z.prog_s.Length;
                    }
                    a_s=a_s.ToUpper();

                    // Names may not begin with _, #, &, @, ! or ^.
                    if (a_s.StartsWith("_") || a_s.StartsWith("#") || a_s.StartsWith("&") || a_s.StartsWith("@") || a_s.StartsWith("!") || a_s.StartsWith("^"))
                    {
                        z.err_s="Data name ("+a_s+") NG(_,#,&,@,!,^)"; goto program_error;
                    }
                    // A "$name" item takes its value from old_data and adds "SET{name=$name};" to
                    // the BEGIN section so the value is set again there. This is allowed for SET
                    // and WORK items, and for DATA items only in a NOT program.
                    if (a_s.StartsWith("$"))
                    {
                        a_s=a_s.Substring(1).Trim();
                        if(("NOT"==program_s && "DATA"==cmd_s)
                        || "DATA"!=cmd_s)
                        {
                            if (!old_data(ref w_dummy_o,ref w_data_o.data_s,ref mark2_c,a_s))
                            {
                                goto name_error;
                            }
                            ((ic_data)etc_a[BEGIN]).section1_s += "SET{" + a_s + "=$" + a_s + "};";
                        }
                        else
                        {
                            goto name_error;
                        }
                    }

                    if (find_name(ref w_data_dummy_o,ref w_data_dummy_s,a_s))
                    {
                        z.err_s="Same data name["+a_s+"]"+ w_data_dummy_s;goto program_error;
                    }
                    w_data_o.name_s=a_s;
                    // The default title is the dotted name without the permission prefix. For
                    // example, with permission "ABCD", "ABCD_QTY" becomes "QTY", "ABCDQTY" becomes
                    // "QTY", and any other name is kept whole.
                    dot_s=z.dot_string(w_data_o.name_s);
                    if (dot_s.Length>6 && dot_s.StartsWith(job_permission_s+"_"))
                    {
                        w_data_o.title_s=dot_s.Substring(5);
                    }
                    else if (dot_s.Length>5 && dot_s.StartsWith(job_permission_s))
                    {
                        w_data_o.title_s=dot_s.Substring(4);
                    }
                    else
                    {
                        w_data_o.title_s=dot_s;
                    }
                    // The length group is required. Entries starting with '$' are replaced through
                    // set_data before len1 and len2 are read as integers.
                    if (!z.prog_word(ref a_s,"}"))
                    {
                        goto program_error;
                    }
                    if (!z.edit(ref a_s,a_s))
                    {
                        goto program_error;
                    }
                    sx=a_s.Split(',');
                    for (i2_cnt=0;sx.Length > i2_cnt;i2_cnt++)
                    {
                        a_s=sx[i2_cnt].Trim();
                        if (string.Empty!=a_s && a_s[0]=='$' && !set_data(ref sx[i2_cnt],ref filler_c,a_s))
                        {
                            goto program_error;
                        }
                    }
                    if (0<sx.Length && !z.to_int(ref w_data_o.length1,sx[0].Trim(),'+'))
                    {
                        goto program_error;
                    }
                    if (1<sx.Length && !z.to_int(ref w_data_o.length2,sx[1].Trim(),'+'))
                    {
                        goto program_error;
                    }
                    // A blank type1 becomes a single space. A multi-character type1 may not
                    // contain '+', '-', 'D', 'F', 'T' or 'E'.
                    if (2<sx.Length)
                    {
                        w_data_o.type1_s = !(string.Empty == sx[2].Trim()) ? sx[2].Trim() : " ";
                        if (1<w_data_o.type1_s.Length)
                        {
                            if (w_data_o.type1_s.IndexOf('+')!=-1) {goto type_error;}
                            if (w_data_o.type1_s.IndexOf('-')!=-1) {goto type_error;}
                            if (w_data_o.type1_s.IndexOf('D')!=-1) {goto type_error;}
                            if (w_data_o.type1_s.IndexOf('F')!=-1) {goto type_error;}
                            if (w_data_o.type1_s.IndexOf('T')!=-1) {goto type_error;}
                            if (w_data_o.type1_s.IndexOf('E')!=-1) {goto type_error;}
                        }
                    }

                    if (3<sx.Length)
                    {
                        a_s=sx[3].Trim();
                        if (string.Empty!=a_s)
                        {
                            // type2 is limited by type1: numeric '+' and '-' allow C, Z or E, and
                            // other types allow I, L, K, X or '*'.
                            if (z.equal(w_data_o.type1_s,"+","-"))
                            {
                                if (z.equal(a_s,"C","Z","E"))
                                {
                                    w_data_o.type2_c=a_s[0];
                                }
                                else
                                {
                                    goto type2_error;
                                }
                            }
                            else
                            {
                                if (z.equal(a_s,"I","L","K","X","*"))
                                {
                                    w_data_o.type2_c=a_s[0];
                                }
                                else
                                {
                                    goto type2_error;
                                }
                            }
                        }
                    }
                    // length0 is the display width worked out from length1. Widths over 80 are cut
                    // to 80 unless mark2 is 'N'. Numeric types then add 1 for '-', 1 when there
                    // are decimals, and (length1-1-length2)/3 unless type2 is C or E. For example,
                    // '+' with 9 and 2 gives 9+1+2 = 12.
                    w_data_o.length0=w_data_o.length1;
                    if (0!=w_data_o.length0)
                    {
                        if (w_data_o.mark2_c != 'N' && 80 < w_data_o.length1)
                        {
                            w_data_o.length0 = 80;
                        }

                        switch(w_data_o.type1_s[0])
                        {
                            case '-':
                                w_data_o.length0++;
                                goto case '+';
                            case '+':
                                if (0<w_data_o.length2)
                                {
                                    w_data_o.length0++;
                                }
                                if (!z.equal(w_data_o.type2_c,'C','E'))
                                {
                                    w_data_o.length0+=(w_data_o.length1-1-w_data_o.length2)/3;
                                }
                                break;
                            // Width changes by type: 'D' widths 8 and 9 become 10; 'T' and 'E'
                            // widths 12 and 13 become 16, 14 to 16 become 19, and 17 to 22 become
                            // 23.
                            case 'D':
                                if (7<w_data_o.length0 && 10>w_data_o.length0)
                                {
                                    w_data_o.length0=10;
                                }
                                break;
                            case 'T':
                            case 'E':
                                if (11<w_data_o.length0 && 14>w_data_o.length0)
                                {
                                    w_data_o.length0=16;
                                }
                                else if (13<w_data_o.length0 && 17>w_data_o.length0)
                                {
                                    w_data_o.length0=19;
                                }
                                else if (16<w_data_o.length0 && 23>w_data_o.length0)
                                {
                                    w_data_o.length0=23;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // Each optional group opens with '{'. A second '{' right after it means the
                    // section has started instead, so parsing jumps to section_begin; otherwise
                    // the cursor is put back and the text up to '}' is stored. The groups fill
                    // check1, check2, message, dictionary alias and dictionary name, in that
                    // order.
                    if (z.prog_left("{"))
                    {
                        section_start_cnt=z.prog;
                        if (z.prog_left("{")) {goto section_begin;}
                        z.prog=section_start_cnt;
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        w_data_o.check1_s=a_s;
                    }
                    if (z.prog_left("{"))
                    {
                        section_start_cnt=z.prog;
                        if (z.prog_left("{")) {goto section_begin;}
                        z.prog=section_start_cnt;
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        w_data_o.check2_s=a_s;
                    }
                    if (z.prog_left("{"))
                    {
                        section_start_cnt=z.prog;
                        if (z.prog_left("{")) {goto section_begin;}
                        z.prog=section_start_cnt;
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        w_data_o.message_s=a_s;
                    }
                    if (z.prog_left("{"))
                    {
                        section_start_cnt=z.prog;
                        if (z.prog_left("{")) {goto section_begin;}
                        z.prog=section_start_cnt;
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        w_data_o.dictionary_alias_s=a_s;
                    }
                    if (z.prog_left("{"))
                    {
                        section_start_cnt=z.prog;
                        if (z.prog_left("{")) {goto section_begin;}
                        z.prog=section_start_cnt;
                        if (!z.prog_word(ref a_s,"}")) {goto program_error;}
                        w_data_o.dictionary_name_s=a_s;
                    }
                    section_start_cnt=z.prog;
                    // A section is present only when two '{' follow each other; otherwise the
                    // cursor is restored and the rest of the line is read as the title.
                    if (!z.prog_left("{") || !z.prog_left("{"))
                    {
                        z.prog=section_start_cnt;goto data_done;
                    }
                section_begin:
                    section_start_cnt=z.prog;
                // Text is read up to each '}' until a second '}' follows directly. Single braces
                // inside stay part of section1_s, and the closing pair is left out.
                section_next:
                    if (!z.prog_word(ref a_s,"}"))
                    {
                        goto program_error;
                    }
                    section_end_cnt=z.prog;
                    if (!z.prog_left("}"))
                    {
                        goto section_next;
                    }
                    w_data_o.section1_s=z.prog_s.Substring(section_start_cnt,section_end_cnt-section_start_cnt-1).Trim();
                // Any text left after the groups replaces the derived title.
                data_done:
                    if (z.prog_s.Length>z.prog)
                    {
                        w_data_o.title_s=z.prog_s.Substring(z.prog);
                    }
                    // Names whose dotted form starts with "Z_" get mark1 '*' by default, and also
                    // mark2 'O' when no mark2 was given.
                    if (w_data_o.mark1_c==' ' && dot_s.StartsWith("Z_"))
                    {
                        w_data_o.mark1_c='*';
                        if (w_data_o.mark2_c==' ') {w_data_o.mark2_c='O';}
                    }
                    // Key items (mark1 'K', not WORK) extend the comma-separated key name list,
                    // and DATA keys also record data_key_cnt. Unmarked DATA items extend the data
                    // name list and reset control slot C_3 when it holds 2.
                    if (w_data_o.mark1_c == 'K' && "WORK" != cmd_s)
                    {
                        if ("DATA" == cmd_s)
                        {
                            data_key_cnt = data_a.Count - 1;
                        }
                        program_name_key_s += program_name_key_sep_s + dot_s;
                        program_name_key_sep_s = ",";
                    }
                    else if (w_data_o.mark1_c == ' ' && "DATA" == cmd_s)
                    {
                        program_name_data_s += program_name_data_sep_s + dot_s;
                        program_name_data_sep_s = ",";
                        if (control_ix[C_3] == 2)
                        {
                            control_ix[C_3] = 0;
                        }
                    }
                    if ("DATA"==cmd_s)
                    {
                        data_name_all_s+=data_name_all_sep_s+w_data_o.name_s;
                        data_name_all_sep_s=",";
                    }
                    // Items marked ' ', '/' or '!' move the last-input index of their list, which
                    // the code after parsing reads.
                    if (z.equal(w_data_o.mark2_c,' ','/','!'))
                    {
                        if ("DATA" == cmd_s)
                        {
                            data_input_end_cnt = data_a.Count - 1;
                        }
                        else if ("SET" == cmd_s)
                        {
                            set_input_end_cnt = set_a.Count - 1;
                        }
                    }
                    // When the dictionary CHECK entry is one of the section or list box kinds and
                    // a CHECK61 table is found, the item is compared with the program's table. A
                    // match, or alias4_cnt of 0, clears its section and checks.
                    clear_cnt=0;
                    alias1_cnt = alias2_cnt = alias3_cnt = alias4_cnt = 0;
                    z.x_s=z.alias(ref alias1_cnt,ref alias2_cnt,ref alias3_cnt,ref alias4_cnt,w_data_o);
                    check61_s=check_table_s=alias_table_s=check_s=string.Empty;
                    check_c=' ';
                    if (    set_data(ref check_s, ref check_c, w_data_o.dictionary_alias_s + "CHECK&" + w_data_o.dictionary_name_s) &&
                        z.equal(check_s, "SECTION1", "SECTION2", "LISTBOX1", "LISTBOX21", "LISTBOX22") &&
                        set_data(ref check61_s, ref check_c, w_data_o.dictionary_alias_s + "CHECK61&" + w_data_o.dictionary_name_s))
                    {
                        z.edit(ref check61_s,check61_s);
                        z.edit(ref check_table_s,table_s);
                        if (check61_s == check_table_s || 0==alias4_cnt)
                        {
                            clear_cnt=9;
                        }
                        else if (set_data(ref alias_table_s, ref check_c, "&" + z.x_s + ".TABLE"))
                        {
                            z.edit(ref check_table_s,alias_table_s);
                            if (check61_s!=check_table_s)
                            {
                                z.err_s="(&"+z.x_s+")!='"+z.dot_string(check61_s)+"' TABLE NAME NG"; goto program_error;
                            }
                            if (0!=alias3_cnt || 0!=alias1_cnt || z.equal(w_data_o.mark2_c,'O','N'))
                            {
                                if (check_s.StartsWith("LISTBOX") || z.equal(w_data_o.mark2_c,'O','N'))
                                {
                                    w_data_o.section1_s=string.Empty;
                                }
                                else if ("SECTION2" == check_s && w_data_o.section1_s.StartsWith("SQL_SET{"))
                                {
                                    // The brace must come after the 8-character "SQL_SET{" prefix
                                    // for the cut to apply.
                                    if (7<(brace_cnt=w_data_o.section1_s.IndexOf('}')))
                                    {
                                        w_data_o.section1_s=w_data_o.section1_s.Substring(0, 8)+w_data_o.section1_s.Substring(brace_cnt);
                                    }
                                }
                            }
                        }
                    }
                    if (clear_cnt==9)
                    {
                        w_data_o.section1_s=w_data_o.check1_s=w_data_o.check2_s=string.Empty;
                    }
                    if ("WORK" == cmd_s)
                    {
                        sw_data = sw_data_save;
                    }
                    break;
                }
                // Ends the line after a command has been handled.
                break;
            }
            // After each line, finished COPY replays are popped. The while loop handles nested
            // copies that end at the same point by returning to the outermost pending return point
            // in turn.
            program_cnt += 3;
            while (copy_end_a.Count>0 && (int)copy_end_a[copy_end_a.Count-1]==program_cnt)
            {
                program_cnt=(int)copy_save_a[copy_save_a.Count-1];
                copy_end_a.RemoveAt(copy_end_a.Count-1);
                copy_save_a.RemoveAt(copy_save_a.Count-1);
            }
            continue;
        // The end of the script, or a PROGRAM line beyond the selected one, still finishes open
        // loops: REPEAT2 first, then REPEAT, before parsing stops.
        program_next:
            if (repeat2_cnt<repeat2_max)
            {
                goto repeat_next_only;
            }
            if (repeat_cnt<repeat_max)
            {
                goto repeat_next_only2;
            }
            break;
        // Loop jumps raise the counter and restart at the body start. The substitution at line_top
        // then inserts the new count.
        repeat_next_only:
            repeat2_cnt++;
            program_cnt=repeat2_start;
            continue;
        repeat_next_only2:
            repeat_cnt++;
            program_cnt=repeat_start;
            continue;
        }
        // Too few PROGRAM= lines for the selected program: record the last program index in
        // z.sw_program and return without building the screen.
        if (program_no<z.program_list_o.a.Count)
        {
            z.sw_program = z.program_list_o.a.Count - 1;
            return true;
        }
        // SET items from index 1 on are laid out in order. Each label is the title plus "+" for
        // keys or "*" otherwise, and then "#" for input items or "=" for display items. 'N' items
        // are not laid out, and a zero width for them becomes 80.
        for (i2_cnt=1;i2_cnt<set_a.Count;i2_cnt++)
        {
            w_data_o=(ic_data)set_a[i2_cnt];
            if (w_data_o.mark1_c == 'K' && w_data_o.mark2_c != 'O')
            {
                sw_set_key_input_b=true;
            }
            if (w_data_o.mark1_c == 'K')
            {
                mark_s="+";
            }
            else
            {
                mark_s="*";
            }
            if (z.equal(w_data_o.mark2_c,' ','!','/'))
            {
                x_s="#";sw_set_input_b=true;
                if (set_start==0)
                {
                    set_input_start=i2_cnt;
                }
                set_start=1;
            }
            else
            {
                if (w_data_o.mark2_c == 'N')
                {
                    if (w_data_o.length0 == 0)
                    {
                        w_data_o.length0=80;
                    }
                    continue;
                }
                x_s="=";
            }
            z.edit(ref w_data_o.title_s,w_data_o.title_s);
            y_s = w_data_o.title_s + mark_s + x_s;
            y_cnt = z.form_length(y_s);
            if (z.equal(w_data_o.type1_s,"+","-"))
            {
                // Numeric SET items with no type2 default to 'Z', and 'C' is changed to 'E'.
                if (w_data_o.type2_c == ' ')
                {
                    w_data_o.type2_c='Z';
                }
                else if (w_data_o.type2_c == 'C')
                {
                    w_data_o.type2_c='E';
                }
            }
            // A SET item with no width fills the rest of the 80-column row after its label; if
            // nothing is left, it gets 79 minus the label width.
            if (0==w_data_o.length0)
            {
                column1_cnt=80-(start_top+y_cnt);
                if (1>column1_cnt)
                {
                    column1_cnt=79-y_cnt;
                }
                w_data_o.length0=w_data_o.length1=column1_cnt;
            }
            if (click_set_top==-1)
            {
                click_set_top=start_next;
            }
            // The row wraps before the label if the label plus its field would pass column 80. A
            // field is ignored in this test when the two together are 81 or more wide. After the
            // label is drawn, the row wraps again if the field alone does not fit.
            if (80<start_top+y_cnt+((81<=y_cnt+w_data_o.length0)?0:w_data_o.length0))
            {
                start_next++;start_top=1;
            }
            display(y_s,start_next,start_top,y_cnt,'N');
            start_top+=y_cnt;
            if (80<start_top+w_data_o.length0)
            {
                start_next++;start_top=1;
            }

            // SET items may not go past row 13; more rows is a script error.
            if (13<start_next)
            {
                z.err_s="[set=]Display 10 Line over"; goto program_error;
            }
            w_data_o.line=start_next;
            // A field at the start of a row sits in column 1, and otherwise one column after its
            // label. For example, with a 5-wide label at column 1 and width 10, the field is at
            // column 7 and the next item starts at 17 plus filler.
            w_data_o.column=start_top+((1==start_top)?0:1);
            start_top+=w_data_o.length0;
            start_top+=1+w_data_o.filler;
            click_set_bottom=start_next;
        }
        if (click_set_top==-1)
        {
            click_set_bottom = click_set_top = 2;
        }
        // When the last DATA input item has no mark2, it is given '/'.
        if (data_input_end_cnt != -1 && ((ic_data)data_a[data_input_end_cnt]).mark2_c == ' ')
        {
            ((ic_data)data_a[data_input_end_cnt]).mark2_c = '/';
        }
        // Each form line has its tabs turned into spaces. Every run of '@' is then replaced by a
        // tab followed by a character whose code is the run length, so "Qty @@@@ x" becomes "Qty
        // ", a tab, the code 4, and " x".
        form_sw = 0;
        i2_cnt = column1_cnt = data_cnt = 0;
        for (;i2_cnt<form_a.Count;i2_cnt++)
        {
            column_cnt=1;index1_cnt=0;
            form_s = ((string)form_a[i2_cnt]).Replace('\t',' ');
            s1_s=string.Empty;
            index1_cnt=line1_cnt=0;
            for (;index1_cnt<form_s.Length;index1_cnt=column1_cnt)
            {
                if ((line1_cnt=form_s.IndexOf('@',index1_cnt))==-1)
                {
                    s1_s += form_s.Substring(index1_cnt);break;
                }
                column1_cnt=line1_cnt;
                for (;column1_cnt<form_s.Length;column1_cnt++)
                {
                    if (form_s[column1_cnt]!='@')
                    {
                        break;
                    }
                }
                s1_s+=form_s.Substring(index1_cnt,line1_cnt-index1_cnt)+'\t'+(char)(column1_cnt-line1_cnt);
            }
            z.edit(ref s1_s,s1_s);
            index1_cnt=line1_cnt=0;
            // The encoded line is walked segment by segment. Text before a tab becomes a literal
            // form_o at this line and column. Each tab then takes the next DATA item not marked
            // 'N'; data_cnt is raised before use, so entry 0 is never placed here.
            while (index1_cnt<s1_s.Length)
            {
                if ((line1_cnt=s1_s.IndexOf('\t',index1_cnt))==-1)
                {
                    line1_cnt=s1_s.Length;
                }
                else
                {
                    if (form_start==-1)
                    {
                        form_start=i2_cnt;
                    }
                    if (form_sw==0)
                    {
                        form_sw=1;
                    }
                }
                for (;s1_s.Length>index1_cnt && ' '==s1_s[index1_cnt];index1_cnt++)
                {
                    column_cnt++;
                }
                if (index1_cnt<line1_cnt)
                {
                    form_o=new ic_data(z);
                    form_o.data_s=s1_s.Substring(index1_cnt,line1_cnt-index1_cnt);
                    form_o.line=i2_cnt;
                    form_o.column=column_cnt;
                    if (0<line1_cnt && ' '!=s1_s[line1_cnt-1])
                    {
                        column_cnt++;
                    }
                    column_cnt+=z.form_length(form_o.data_s);
                    form_o.data_s=form_o.data_s.TrimEnd();
                    form_o.length0=z.form_length(form_o.data_s);
                    form_o.length1=z.form_length(form_o.data_s);
                    form_o.org_color("N",z);
                    if (0<form_o.length0)
                    {
                        form_data_a.Add(form_o);
                    }
                    // Literal text that runs past column 80 stops parsing through form_error.
                    if (81<column_cnt)
                    {
                        z.err_s="FORM_LENGTH("+column_cnt+")>80("+((string)form_a[i2_cnt])+")["+i2_cnt+"]"; goto form_error;
                    }
                }
                if (line1_cnt==s1_s.Length)
                {
                    break;
                }
                data_cnt++;
                for (;data_cnt<data_a.Count && ((ic_data)data_a[data_cnt]).mark2_c=='N';data_cnt++)
                {
                }
                if (data_cnt>=data_a.Count)
                {
                    break;
                }
                // The first field found sets data_a[0].line and a minimum start column: 14 for
                // INPUT, and 3 for OUTPUT when control C_0 is on.
                if (form_sw==1)
                {
                    form_sw = 2;
                    if ("INPUT"==program_s)
                    {
                        if (column_cnt<14)
                        {
                            column_cnt=14;
                        }
                    }
                    else if ("OUTPUT"==program_s && control_ix[C_0]==1 && column_cnt<3)
                    {
                        column_cnt=3;
                    }
                    ((ic_data)data_a[0]).line = i2_cnt;
                }
                if (((ic_data)data_a[data_cnt]).line==0)
                {
                    ((ic_data)data_a[data_cnt]).line=i2_cnt;
                }
                if (((ic_data)data_a[data_cnt]).column==0)
                {
                    ((ic_data)data_a[data_cnt]).column=column_cnt;
                }
                // The field width comes from the character after the tab, and only fills line,
                // column and lengths that are still zero.
                length_cnt=s1_s[line1_cnt+1];
                if (((ic_data)data_a[data_cnt]).length0==0)
                {
                    ((ic_data)data_a[data_cnt]).length0=length_cnt;
                    ((ic_data)data_a[data_cnt]).length1=((ic_data)data_a[data_cnt]).length0;
                    // A numeric item without a width gets its digit count from the field width,
                    // less sign, decimal point and one separator per 4 characters. For example, 12
                    // '@' with '+' and 2 decimals gives 12 minus 3 = 9, matching the 9-to-12 rule
                    // for given lengths.
                    if (z.equal(((ic_data)data_a[data_cnt]).type1_s[0],'+','-'))
                    {
                        edit_cnt=0;
                        if (((ic_data)data_a[data_cnt]).type1_s[0]=='-') {edit_cnt++;}
                        if (0<((ic_data)data_a[data_cnt]).length2) {edit_cnt++;}
                        if (!z.equal(((ic_data)data_a[data_cnt]).type2_c,'C','E')) {edit_cnt+=(((ic_data)data_a[data_cnt]).length1-edit_cnt-((ic_data)data_a[data_cnt]).length2)/4;}
                        ((ic_data)data_a[data_cnt]).length1=((ic_data)data_a[data_cnt]).length1-edit_cnt;
                    }
                }
                // The column moves past the item's width. A wider '@' run adds the extra columns;
                // a narrower one lets the item cover up to that many following spaces, and adds
                // one gap column if text follows at once.
                index1_cnt=line1_cnt+2;column_cnt+=((ic_data)data_a[data_cnt]).length0;
                if (length_cnt>((ic_data)data_a[data_cnt]).length0)
                {
                    column_cnt+=length_cnt-((ic_data)data_a[data_cnt]).length0;
                }
                else
                {
                    column1_cnt=((ic_data)data_a[data_cnt]).length0-length_cnt;
                    for (;0<column1_cnt && index1_cnt<s1_s.Length;column1_cnt--,index1_cnt++)
                    {
                        if (s1_s[index1_cnt]!=' ')
                        {
                            break;
                        }
                    }
                    if (index1_cnt<s1_s.Length && s1_s[index1_cnt]!=' ')
                    {
                        column_cnt++;
                    }
                }
                if (81<column_cnt)
                {
                    z.err_s="FORM_LENGTH("+column_cnt+")>80("+((string)form_a[i2_cnt])+")["+i2_cnt+"]"; goto form_error;
                }
            }
        }
        // DATA items left without a field are placed after the form, one per new line at column 1,
        // and an empty form line is added for each.
        if (form_a.Count!=0)
        {
            for (data_cnt++; data_cnt < data_a.Count; data_cnt++)
            {
                if (((ic_data)data_a[data_cnt]).mark2_c=='N') {continue;}
                if (((ic_data)data_a[data_cnt]).line==0)
                {
                    ((ic_data)data_a[data_cnt]).line=i2_cnt++;
                }
                if (((ic_data)data_a[data_cnt]).column==0)
                {
                    ((ic_data)data_a[data_cnt]).column=1;
                }
                form_a.Add(string.Empty);
            }
        }
        // Without form lines, the layout is left to ic_format.format. Menus and NOT programs paint
        // form text and DATA items at fixed positions, scrolling when the form is longer than the
        // desktop and otherwise growing the window.
        if (0==form_a.Count)
        {
            ic_format.format(z);
        }
        else if (z.program_c == 'M' || "NOT" == program_s)
        {
            scroll_y_line_top=4;
            for (i2_cnt=0;form_data_a.Count > i2_cnt;i2_cnt++)
            {
                display(1,(ic_data)form_data_a[i2_cnt],line_offset+line_start-1,column_offset);
            }
            line_max=line_offset+line_start+form_a.Count;
            if (z.Y_MAX<line_max)
            {
                if (line_max>z.form_y_desktop)
                {
                    sw_y_scroll = 1;
                }
                else
                {
                    form_y_max=line_max;
                    sw_resize_b = true;
                }
            }
            for (i2_cnt=data_start;data_a.Count > i2_cnt;i2_cnt++)
            {
                display(1,(ic_data)data_a[i2_cnt],line_offset+line_start-1,column_offset);
            }
        }
        else
        {
            // Otherwise the form is a list: the lines from form_start on form one record block of
            // line_offset lines. The block is repeated as often as the desktop height allows,
            // between two rows of '='.
            form_y_max = z.form_y_desktop;
            sw_y_scroll = 2;
            sw_resize_b = true;
            y_largechange = 1;
            y_maximum = 0;
            if (line_start==-1)
            {
                line_offset=1;
                line_start=3;
            }
            else
            {
                line_offset=form_a.Count-form_start;
                if (form_start==-1)
                {
                    form_start=0;
                }
                if (click_set_bottom==-1)
                {
                    line_start=3;
                }
                else
                {
                    line_start=click_set_bottom+2;
                }
                click_data_top=line_start-1;
                if (line_offset != 0 && "NOT"!=program_s)
                {
                    // For example, a desktop height of 30, a data top of 5 and 2-line records give
                    // (30-5-2)/2 = 11 repeats; zero is raised to one below.
                    line_occurs=(form_y_max-click_data_top-2)/line_offset;
                }
                // Form lines before form_start are shown once as headings with '@' blanked out,
                // and each record block is then drawn the same way.
                for (line_cnt=0;line_cnt<form_start && form_a.Count>line_cnt;line_cnt++)
                {
                    s1_s=((string)form_a[line_cnt]).Replace('@',' ');z.edit(ref s1_s,s1_s);
                    display(s1_s,line_start+line_cnt,1,80,'N');
                }
                if (line_occurs==0)
                {
                    line_occurs=1;
                }
                data_cnt=line_start+form_start;
                for (i2_cnt=0;i2_cnt<line_occurs;i2_cnt++)
                {
                    for (line_cnt=form_start,column1_cnt=0;column1_cnt<line_offset && form_a.Count>line_cnt;column1_cnt++,line_cnt++)
                    {
                        s1_s=((string)form_a[line_cnt]).Replace('@',' ');z.edit(ref s1_s,s1_s);
                        display(s1_s,data_cnt+column1_cnt,1,80,'N');
                    }
                    data_cnt+=line_offset;
                }
                paint_list_o.add(string.Empty.PadRight(z.X_MAX,'='),click_data_top,1,z.X_MAX,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
                form_y_max=data_cnt+1;
                click_data_bottom=data_cnt;
                paint_list_o.add(string.Empty.PadRight(z.X_MAX,'='),click_data_bottom,1,z.X_MAX,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
                column_occurs=1;
            }
        }
        // A failure in form_data returns false directly, without setting the error fields here.
        if (!form_data(0))
        {
            return false;
        }
        // Each SET field with a width and not marked 'N' gets a painted background in its own
        // colour at its laid-out position.
        for (set_cnt=1;set_a.Count > set_cnt;set_cnt++)
        {
            w_data_o=(ic_data)set_a[set_cnt];
            if (w_data_o.mark2_c!='N' && w_data_o.length0!=0)
            {
                paint_list_o.add(string.Empty,w_data_o.line,w_data_o.column,w_data_o.length0,w_data_o.font_s,w_data_o.font_o,w_data_o.org_brush_o,z);
            }
        }
        // INPUT programs keep one message slot (-1) and three empty SQL strings per DATA item for
        // each record shown. For example, 11 records and 5 items give 165 strings.
        form_max = line_occurs * column_occurs;
        record_down_limit = record_limit = 0;
        sql0_a.Clear();
        if ("INPUT" == program_s)
        {
            ((ic_data)data_a[0]).column = 12;
            msg_a.Clear();
            record_limit=form_max;
            // Downward record limits apply only when neither control C_2 nor C_MAX is on.
            if (control_ix[C_2]==0 && control_ix[C_MAX]==0)
            {
                record_down_limit=record_limit;
            }
            for (i2_cnt=0;form_max>i2_cnt;i2_cnt++)
            {
                msg_a.Add(-1);
                for (column1_cnt=0;data_a.Count>column1_cnt;column1_cnt++)
                {
                    sql0_a.Add(string.Empty);
                    sql0_a.Add(string.Empty);
                    sql0_a.Add(string.Empty);
                }
            }
        }
        else
        {
            ((ic_data)data_a[0]).column = 1;
        }
        ((ic_data)data_a[0]).length0=1;
        ((ic_data)data_a[0]).length1=1;
        ((ic_data)data_a[0]).title_s="_START";
        // In scrolling mode, the visible height counts from row 4 to the desktop bottom, and the
        // scroll range is the extra length: line_max 60 with a desktop of 40 gives a page of 36
        // and a maximum of 56.
        if (sw_y_scroll == 1)
        {
            sw_resize_b = true;
            scroll_y_line_top=4;
            form_y_max=z.form_y_desktop;
            y_largechange=form_max=form_y_max-scroll_y_line_top;
            y_maximum=line_max-scroll_y_line_top;
            scroll_cnt_start=0;
            scroll_cnt_max=line_max-form_y_max;
        }
        if (sw_resize_b)
        {
            z.sc_o.resize(1);
        }
        z.title_bar();
        // The header shows a TEST banner in colour 'R' or the person name, then the job name, or
        // for menus the title, at column 28 in the same colour.
        if ("TEST"==z.test_s)
        {
            display("****[ TEST ]****",1,1,16,'R');
            z.head_c='R';
        }
        else
        {
            display(z.person_name_s,1,1,16,'N');
            z.head_c='N';
        }
        display(z.program_c!='M'?"("+z.job_name_s+")":"["+z.title_s+"]",1,28,32,z.head_c);
        // The first program of a non-menu, non-'F' job checks security unless menu security is
        // "X". A pass date that is not today turns security off. If it is still on (or admin when
        // menu security is not "A") and password(1) succeeds, the prompt is skipped.
        if ("X"!=z.menu_security_s && z.program_c != 'M' && z.program_c != 'F' && program_no==1)
        {
            if (string.Empty==z.pass_date_s || z.pass_date_s!=z.datetime(DateTime.Now,0).Substring(0,8))
            {
                z.sw_security=z.SECURITY_OFF;
            }
            if ((z.SECURITY_ON == z.sw_security || "A" != z.menu_security_s && z.SECURITY_ADMIN == z.sw_security) && password(1))
            {
                goto keyboard_next;
            }
            // Otherwise the person and password prompt is drawn, input is pointed at z.security_a
            // with the cursor on PERSON, and main takes over before returning true.
            line=column=0;
            display((string)z.lang_a[z.txt_person],2,4,z.txt_person_cnt,'N');
            display((string)z.lang_a[z.txt_password],2,14+z.txt_person_cnt,z.txt_password_cnt,'N');
            now_a=z.security_a;now_kind_s="PASSWORD";now_o=(ic_data)z.security_a[PASSWORD];now_o.data_s=string.Empty;display(2);
            now_cnt=PERSON;now_o=(ic_data)now_a[now_cnt];now_o.data_s=z.person_s;display(2);
            main(System.Windows.Forms.Keys.None, false, 0);
            return true;
        }
    keyboard_next:
        begin2();
        return true;
    // Each error label writes its message and falls into program_error; integer_error falls
    // through with no jump.
    name_error:
        z.err_s="name["+a_s+"] error"; goto program_error;
    type_error:
        z.err_s="type1["+sx[2].Trim()+"] error"; goto program_error;
    type2_error:
        z.err_s="type2["+sx[3].Trim()+"] error"; goto program_error;
    mark_error:
        z.err_s="mark["+sx[0][i2_cnt]+"] error"; goto program_error;
    integer_error:
        z.err_s="filler["+sx[2].Trim()+"] not numeric or < 1";
    // The error detail is the source file name, the sequence padded to six digits and the line
    // text. It is left empty once the script has ended, because file_s has been cleared.
    program_error:
        if (string.Empty==file_s)
        {
            z.err2_s=string.Empty;
        }
        else
        {
            z.err2_s = (string)z.program_name_a[Convert.ToInt32(file_s)] + " [" + seq_s.PadLeft(6, '0') + "] " + z.prog_s;
        }
        z.err3_s=string.Empty;
        z.sw_err=z.SW_ABORT;
        return false;
    // Form errors keep the message already in z.err_s but give no source line reference.
    form_error:
        z.err2_s=string.Empty;
        z.err3_s=string.Empty;
        z.sw_err=z.SW_ABORT;
        return false;
    }
}
