/*
 * Reads the script lines in z.program_a and turns them into the screen definition of one program,
 * then lays that screen out and starts it. fetch() steps through the script three entries at a
 * time (source index, sequence number, text). It handles comment blocks, conditional prefixes,
 * REPEAT/REPEAT2 loops and NAME/COPY macros, and fills the data_a, set_a, work_a, form_a and join
 * fields on this class and on z. Once the script is used up, it places the SET fields, matches the
 * FORM rows' '@' runs to the DATA fields, and draws either a fixed page or a repeating record
 * area. It ends by showing the header and then either a person/password prompt or begin2(). On
 * failure it fills z.err_s and z.err2_s, sets z.sw_err to SW_ABORT and returns false.
 */
using System;
using Npgsql;
using NpgsqlTypes;
using System.Windows.Forms;
using IBM.Data.DB2;
using System.Data.OracleClient;
using System.Management;
public partial class ic_program
{ 
/*****************************************************************
* name     :fetch()
* function :check program
* return   :
* remark   :z.err_s, z.err2_s
*****************************************************************/
public bool fetch()
{
    string wk="",field="";
    char fd=' ',o_ch=' ';
    // Holds the two sign characters that end a "%name" switch prefix; IndexOfAny uses it to find
    // where the switch name stops.
    char[] ch=new char[2];
    string save_s;
    string wkD="",bin_s="",rep_s="";
    int i=0,l_n=0,s=0;
    int check1_cnt=0,check2_cnt=0,title_cnt=0,message_cnt=0;
    int clm=0,cnt=0,j_x=0;
    int sign=0;
    int set_line=4;
    int set_column=1;
    int pos=0,form_column=0,form_flag=0;
    System.Collections.ArrayList form_a=new System.Collections.ArrayList();
    ic_data form_o=null;
    ic_data item_o=null;
    ch[0]='+';ch[1]='-';
    // Resets the parse and layout fields this method uses. Fields not reset here, such as data_a,
    // set_a, name_a, the join lists and the copy stacks, keep whatever they held before the call.
    sw_resize_b=false; 
    sw_form=0;
    sw_caret_keep=0;
    form_start=-1;
    data_start=1;
    set_start=0;
    save_s = "";
    z.prog_save_s = "";
    sw_data = SW_NON;
    sw_comment = 0;
    column = 0;
    line = begin_line;
    name_start = 0;
    name2_start = 0;
    repeat_start = 0;
    repeat_max = 0;
    repeat_cnt = 0;
    repeat2_start = 0;
    repeat2_max = 0;
    repeat2_cnt = 0;
    program_cnt = 0;
    set_input_start = 0;
    // -1 in these counters means no such field has been found yet; later steps replace it with a
    // list index.
    keyboard_start_cnt = keyboard_cnt = -1;
    now_cnt = 0;
    sw_program_next = 0;
    set_input_end_cnt = data_input_end_cnt = data_key_cnt = -1;
    set_input_start = 0;
    // The click bounds stay -1 until the SET layout or the record layout assigns real screen
    // lines; the SET layout falls back to 2 when no SET field was placed.
    click_set_top = click_set_bottom = click_data_top = click_data_bottom = -1;
    sw_x_scroll=0;
    line_start=4;
    line_occurs=0;
    line_offset=1;
    column_max=0;
    column_occurs=0;
    form_column_offset=0;
    column_offset=0;
    scroll_cnt_start=0;
    // int.MaxValue stands for "no scroll top yet"; the vertical scroll setup later replaces it
    // with 4.
    scroll_x_line_top=int.MaxValue;
    scroll_y_line_top=int.MaxValue;
    record_max=0;
    sw_y_scroll=0;
    record_cnt=1;
    record_start_cnt=1;
    sw_set_input_b=false;
    sw_set_key_input_b=false;
    page_now=0;
    page_max=0;
    line_now=1;
    // The window and scroll limits start at z's default screen size; the layout steps below may
    // enlarge or replace them.
    form_y_max=z.Y_MAX;
    line_max=z.Y_MAX;
    form_x_max=z.X_MAX;
    form_right_max=z.X_MAX;  
    scroll_cnt_max=z.X_MAX;
    column_max=z.X_MAX;
    program_s="";
    w_data_dummy_s="";
    wmi_s = "";
    code39_s = "";
    digit11_s="";
    jan_s = "";
    page_s = "";
    // -1 means this call did not stop early because of the program list; ENDEXIT sets it to the
    // last list index when the script ends before the selected program is reached.
    z.sw_program=-1;

//<<<<<<<<<< main menu
    if(z.equal(z.program_c,'M','T'))
    {
        program_no=1;
        program_s="NOT";
    }
    else
    {
        program_no=0;
    }
    if('T'==z.program_c)
    {
        // A 'T' program also takes its permissions from the menu and starts writing continuation
        // lines into the BEGIN section.
        job_permission_default_s 
        = job_permission_s 
        = sql_permission_s 
        = z.menu_permission_s;
        sw_data=SW_ETC;
        section_data_o=w_data_o=(ic_data)etc_a[BEGIN];
        program_s="NOT";
    }
//<<<<<<<<<< main menu

LOOP_A: if(!(program_cnt<z.program_a.Count))
    {
        if(""!=join_cmd_s)
        join_after();
        z.prog_s=seq_s=save_s="";
        goto ENDEXIT;
    }
    // save_s is the index into z.program_name_a and seq_s the line's sequence number; ERR uses
    // both to build z.err2_s.
    save_s=(string)z.program_a[program_cnt];
    seq_s=((string)z.program_a[program_cnt+1]).Trim();
    // Inside a REPEAT2 loop, "$$", "$-" and "$+" become the loop counter and its neighbours; for
    // example, with repeat2_cnt 3, "A$-$+" becomes "A24". With the counter at 0 the markers are
    // left unchanged.
    if(0!=repeat2_cnt)
    z.prog_s=((string)z.program_a[program_cnt+2]).Trim()
    .Replace("$$",""+repeat2_cnt)
    .Replace("$-",""+(repeat2_cnt-1))
    .Replace("$+",""+(repeat2_cnt+1));
    else z.prog_s
    =((string)z.program_a[program_cnt+2]).Trim();

    // REPEAT's counter is substituted the same way with "##", "#-" and "#+", after the REPEAT2
    // markers, so a line can use both.
    if(0!=repeat_cnt)
    z.prog_s=z.prog_s
    .Replace("##",""+repeat_cnt)
    .Replace("#-",""+(repeat_cnt-1))
    .Replace("#+",""+(repeat_cnt+1));
    // "~~" always becomes the menu permission string, loop or not.
    z.prog_s = z.prog_s.Replace("~~",z.menu_permission_s);
    // z.prog is the read cursor into z.prog_s that the z.prog_* helpers start from; it returns to
    // 0 for every new line.
    z.prog=0;

    // The loop only serves as a block. A condition prefix that passes uses continue to test the
    // rest of the line again, and every other path ends with a break, so each line is handled
    // once.
    while(true)
    {
        // A line starting with "*" does nothing and falls through to the final break.
        if(z.prog_left("*"))
        {}
        else if(z.prog_left("COMMENT_BEGIN"))
        {
            // From COMMENT_BEGIN until COMMENT_END, every line takes the empty branch below and is
            // ignored.
            sw_comment=1;
        }
        else if(z.prog_left("COMMENT_END"))
        {
            sw_comment=0;
        }
        else
        {
            if(1==sw_comment)
            {}
            else if(z.prog_left("="))
            {
                if(""==program_s)
                    break;
                if(SW_NON==sw_data)
                {
                    z.err_s="Not after DATA=,SET=,SQL=,START,STOP_BEFORE,STOP_AFTER,BEGIN_END,END";
                    goto ERR;
                }
                section_data_o.section2_s
                =section_data_o.section2_s
                +z.prog_s.Substring(z.prog)+System.Environment.NewLine;
                if(SW_BEGIN_END==sw_data)
                {
                    ((ic_data)etc_a[END]).section2_s
                    =((ic_data)etc_a[END]).section2_s
                    +z.prog_s.Substring(z.prog)+System.Environment.NewLine;
                }
                break;
            }
            // "%name+" or "%name-" runs the rest of the line only when the sign matches the switch
            // named in z.sw_a. A switch equals "-" only when its stored data is "-", so unknown
            // switches count as "+". For example, after MINUS=%X, "%X-..." runs and "%X+..." is
            // dropped by the final break.
            if(z.prog_left("%"))
            {
                string now_D="";
                ic_data O_D=null;
                i = z.prog_s.IndexOfAny(ch,z.prog);
                // It is an error when no sign follows, or when the sign comes right at the cursor,
                // leaving an empty name.
                if(z.equal(i,-1,z.prog))
                {
                    goto ERR;
                }
                else
                {
                    now_D = z.prog_s.Substring(z.prog,i-z.prog);
                    if(z.get_name(ref O_D,z.sw_a,now_D))
                    {
                        now_D = O_D.data_s;
                        if("-"!=now_D)
                        now_D="+";
                    }
                    else
                    now_D="+";
                }
                z.prog=i+1;
                // The cursor is already past the sign; continue makes the rest of the line be
                // parsed again as a fresh line.
                if(z.prog_s[i]==now_D[0])
                continue;
            }
            else
            {
                // A leading run of digits is checked by sw_check against repeat_cnt, zero-padded
                // to the same width; for example, "03" with repeat_cnt 3 compares "03". A result
                // of 2 continues with the rest of the line, 1 drops the line, and any other value
                // goes on to the next test.
                i=z.prog;

                while(z.prog_s.Length>i 
                && '0'<=z.prog_s[i] && '9'>=z.prog_s[i]
                )
                i++;

                if(i!=z.prog)
                if(2==(i=sw_check(i-z.prog,repeat_cnt.ToString("D"+(i-z.prog)),"")))
                    continue;
                else if(1==i)
                    break;

                // "$" followed by digits does the same check against the REPEAT2 counter.
                if(z.prog_left("$"))
                {
                    i=z.prog;
                    while(z.prog_s.Length>i 
                    && '0'<=z.prog_s[i] && '9'>=z.prog_s[i]
                    )
                    i++;

                    if(i!=z.prog)
                    if(2==(i=sw_check(i-z.prog,repeat2_cnt.ToString("D"+(i-z.prog)),"")))
                    continue;
                    else if(1==i)
                    break;
                }
                // The remaining prefix tests go through sw_check with fixed kind codes, each
                // against one value: OS and database, language, program kind, test mode and menu
                // kind. As above, 2 continues the loop and 1 drops the line.
                if(2==(i=sw_check(1,z.OS_S,z.db_s)))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(2,z.lang_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(3,program_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(4,z.test_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(5,program_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(6,program_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(10,"MENU_"+z.menu_kind_s,"")))
                continue;
                else if(1==i)
                break;

                if(2==(i=sw_check(11,"MENU_"+z.menu_kind_s,"")))
                continue;
                else if(1==i)
                break;

                if(1==sw_comment)
                break;
                // Section keywords apply only once a program is selected. BEGIN_END is tested
                // ahead of BEGIN, which is a prefix of it. STOP is tested after STOP_BEFORE and
                // STOP_AFTER and behaves like STOP_AFTER. Each keyword points section_data_o, and
                // so later "=" lines, at one fixed ic_data.
                if(""!=program_s)
                {
                    if(z.prog_left("START"))
                    {
                        sw_data=SW_START;
                        section_data_o=w_data_o=(ic_data)data_a[START];
                        break;
                    }
                    else if(z.prog_left("STOP_BEFORE"))
                    {
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[STOP_BEFORE];
                        break;
                    }
                    else if(z.prog_left("STOP_AFTER")
                    ||z.prog_left("STOP")
                    )
                    {
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[STOP_AFTER];
                        break;
                    }
                    else if(z.prog_left("BEGIN_END"))
                    {
                        sw_data=SW_BEGIN_END;
                        section_data_o=w_data_o=(ic_data)etc_a[BEGIN];
                        break;
                    }
                    else if(z.prog_left("BEGIN"))
                    {
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[BEGIN];
                        break;
                    }
                    else if(z.prog_left("END"))
                    {
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[END];
                        break;
                    }
                    else if(z.prog_left("COLOR"))
                    {
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[COLOR];
                        break;
                    }
                }
                // A line with no "=" is ignored before a program is selected; after that it goes
                // to L_COMMAND, which is an error unless the word is empty.
                if(!z.prog_word(ref cmd_s,"="))
                {
                    if(""==program_s)
                    break;
                    goto L_COMMAND;
                }
                cmd_s=cmd_s.ToUpper();
//<<<<<<<<<< start
                if("JOIN_KEY"==cmd_s)
                {
                    if(""==program_s)
                    break;
                    if(""==join_cmd_s)
                    {
                        z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND";
                        goto ERR;
                    }
                    join_key_s 
                    = join_key_s 
                    + z.prog_s.Substring(z.prog).Trim();
                    sx = join_key_s.Split(",".ToCharArray());
                    if(sx.Length>join_key_my_a.Count)
                    {
                        z.err_s="INDEX COUNT("+join_key_my_a.Count+") OVER";
                        goto ERR;
                    }
                    break;
                }
                else if("JOIN_WHERE"==cmd_s)
                {
                    if(""==program_s)
                    break;
                    if(""==join_cmd_s)
                    {
                        z.err_s="INNER,LEFT,RIGHT,FULL NOT FOUND";
                        goto ERR;
                    }
                    join_where_s = join_where_s + z.prog_s.Substring(z.prog).Trim();
                    break;
                }
                else if(""!=join_cmd_s)
                {
                    join_after();
                }

                switch(cmd_s)
                {
                    // COPY replays a range recorded by NAME/NAME2. The line after COPY is pushed
                    // as the return point and the range end as the place to return from; the loop
                    // after each line pops both when program_cnt reaches that end. A range whose
                    // end is not past its start is skipped.
                    case "COPY":                    
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref name_copy_s))
                        goto ERR;
                        z.space_cut(ref name_copy_s);
                        if(-1==(i=name_a.IndexOf(name_copy_s)))
                        {
                            z.err_s="NAME="+"["+name_copy_s+"] not found";
                            goto ERR;
                        }
                        if((int)name_end_a[i]>(int)name_start_a[i])
                        {
                            copy_save_a.Add(program_cnt+3);
                            copy_end_a.Add((int)name_end_a[i]);
                            program_cnt=(int)name_start_a[i];
                            goto LOOP_A;
                        }
                        break;

                    // Loads dictionary entries for the tables registered so far into table_a; a
                    // non-zero result aborts.
                    case "DICTIONARY":
                        if(""==program_s)
                        break;
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        if(0!=z.sql_o.set_dictionary(table_a,wk))
                        goto ERR;
                        break;

                    // FORM0 records the index of the first form row once, then adds a row as FORM1
                    // does. sw_form lets exactly one FORM2 line add its text to that last row.
                    case "FORM0":
                        if(""==program_s)
                        break;
                        if(-1==form_start)
                        form_start=form_a.Count;
                        goto case "FORM1";

                    case "FORM1":
                        if(""==program_s)
                        break;
                        form_a.Add(z.prog_s.Substring(z.prog));
                        sw_form=1;
                        break;

                    // FORM2 without a FORM0/FORM1 line right before it is an error; after it,
                    // another FORM2 is refused until a new row is started.
                    case "FORM2":
                        if(""==program_s)
                        break;
                        if(!(1==sw_form))
                        {
                            z.err_s="Not after FORM0,FORM1"+" =";
                            goto ERR;
                        }
                        form_a[form_a.Count-1]
                        =((string)form_a[form_a.Count-1])
                        +z.prog_s.Substring(z.prog);
                        sw_form=0;
                        break;

                    // LINE's value must be numeric and is stored in line_default.
                    case "LINE":
                        if(""==program_s)
                        break;
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        if(!z.to_int(ref i,wk,'0'))
                        goto ERR;
                        line_default=i;
                        break;

                    // NAME closes any open NAME2 range and then any open NAME range. Each range
                    // covers script entries from its start up to this line and is added to name_a,
                    // name_start_a and name_end_a. For example, NAME=A at program_cnt 30 starts at
                    // 33; a NAME at 42 records A as 33..42, three lines. A range with no lines is
                    // an error.
                    case "NAME":
                        if(0!=name2_start)
                        {
                            if(name2_start==program_cnt)
                            {
                                z.err_s="NAME="+name2_name_s+" is Space";
                                goto ERR;
                            }
                            name_a.Add(name2_name_s);
                            name_start_a.Add(name2_start);
                            name_end_a.Add(program_cnt);
                            name2_start=0;
                        }
                        if(0!=name_start)
                        {
                            if(name_start==program_cnt)
                            {
                                z.err_s="NAME="+name_name_s+" is Space";
                                goto ERR;
                            }
                            name_a.Add(name_name_s);
                            name_start_a.Add(name_start);
                            name_end_a.Add(program_cnt);
                            name_start=0;
                        }
                        // The new name must be unique among recorded ranges. An empty name only
                        // closes the earlier ranges, because the start stays 0.
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref name_name_s))
                        goto ERR;
                        z.space_cut(ref name_name_s);
                        if(-1!=name_a.IndexOf(name_name_s))
                        {
                            z.err_s="Same NAME="+name_name_s+" found";
                            goto ERR;
                        }
                        if(""!=name_name_s)
                        name_start=program_cnt+3;
                        break;

                    case "NAME2":
                        // NAME2 is ignored while a COPY is replaying, so copied text cannot define
                        // names again. It closes only the previous NAME2 range, and its name may
                        // not match the open NAME's name.
                        if(copy_save_a.Count>0)
                        break;
                        if(0!=name2_start)
                        {
                            if(name2_start==program_cnt)
                            {
                                z.err_s="NAME="+name2_name_s+" is Space";
                                goto ERR;
                            }
                            name_a.Add(name2_name_s);
                            name_start_a.Add(name2_start);
                            name_end_a.Add(program_cnt);
                            name2_start=0;
                        }
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref name2_name_s))
                        goto ERR;
                        z.space_cut(ref name2_name_s);
                        if(-1!=name_a.IndexOf(name2_name_s)
                        || (""!=name2_name_s && name_name_s==name2_name_s)
                        )
                        {
                            z.err_s="Same name="+name2_name_s+" found";
                            goto ERR;
                        }
                        if(""!=name2_name_s)
                        name2_start=program_cnt+3;
                        break;

                    case "PERMISSION":
                        goto case "JOB_PERMISSION";

                    // The job permission must be exactly 4 characters and pass menu_check. It then
                    // replaces all three permission strings; menu programs may not use it.
                    case "JOB_PERMISSION":
                        if(""==program_s)
                        break;
                        {
                            if('M'==z.program_c)
                            {
                                z.err_s="menu not use";
                                goto ERR;
                            }
                            z.edit(ref z.prog_s,z.prog_s);
                            if(!data_set(ref wk))
                            goto ERR;
                            if(4!=wk.Length)
                            {
                                z.err_s="JOB_PERMISSION=" 
                                        +" LENGTH(4) NG("+wk+")";
                                goto ERR;
                            }
                            if(!z.menu_check("JOB_PERMISSION=",0))
                            goto ERR;

                            job_permission_default_s 
                            = job_permission_s 
                            = sql_permission_s 
                            = wk;
                        }
                        break;

                    // Each PROGRAM= line advances program_no, and only the one that brings it up
                    // to the list's count is applied; earlier ones just count. For example, with 2
                    // list entries the first is skipped, the second is applied, and a third ends
                    // parsing with sw_program_next set.
                    case "PROGRAM":
                        if('M'==z.program_c)
                        {
                            z.err_s="menu not use";
                            goto ERR;
                        }
                        if(program_no==z.program_list_o.a.Count)
                        {
                            sw_program_next=1;
                            goto ENDEXIT;
                        }
                        program_no++;
                        if(program_no<z.program_list_o.a.Count)
                        break;
                        job_permission_default_s 
                        = job_permission_s 
                        = sql_permission_s 
                        = z.menu_permission_s;
                        // The first field is the program kind; an empty kind takes the menu kind,
                        // and only OUTPUT, INPUT or NOT are accepted. INPUT makes data display
                        // start at index 0 instead of 1.
                        sx=z.prog_s.Substring(z.prog).Split(",".ToCharArray());
                        program_s=sx[0].Trim().ToUpper();
                        if(""==program_s)
                        program_s=z.menu_kind_s;
                        if("OUTPUT"!=program_s
                        && "INPUT"!=program_s
                        && "NOT"!=program_s
                        )
                        {
                            z.err_s="Not in['OUTPUT','INPUT','NOT']";
                            goto ERR;
                        }
                        if("INPUT"==program_s)
                        data_start=0;
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[BEGIN];
                        sel_s=z.inp_out_s;
                        // An optional "alias,table" pair sets the main table. It is the FROM part
                        // of later joins, the first join alias with no partner, and the first kept
                        // alias. Aliases starting with "S" are refused.
                        if(2<sx.Length)
                        {
                            table_alias_s = z.alias(sx[1].Trim());
                            table_s = sx[2].Trim();
                            if(table_alias_s.StartsWith("S")) 
                            {
                                z.err_s="NG &S...";
                                goto ERR;
                            }
                            join_alias_my_a.Add(table_alias_s);
                            join_alias_other_a.Add("");
                            join_a.Add("FROM "+table_s+" "+table_alias_s);
                            keep_alias_a.Add(table_alias_s);
                            keep_table_a.Add(table_s);
                            z.edit(ref wk,table_s);
                            if(0!=z.sql_o.set_table(table_a,"&"+table_alias_s,wk,usr_s))
                            goto ERR;
                        }
                        break;

                    // When REPEAT is reached while REPEAT2 has passes left, control jumps back to
                    // REPEAT2's start; the same then happens for REPEAT. Only after both are used
                    // up is the line's own "max,start" value parsed. A new loop is set up only
                    // when max is at least start (start defaults to 1) and begins on the next
                    // script line.
                    case "REPEAT":
                        if(repeat2_cnt<repeat2_max) goto L_PROGRAM_CNT;
                        repeat2_cnt = 0;repeat2_max = 0;repeat2_start = 0;

                        if(repeat_cnt<repeat_max) goto L_REPEAT_CNT;
                        repeat_cnt = 0;repeat_max = 0;repeat_start = 0;

                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        z.space_cut(ref wk);
                        sx = wk.Split(",".ToCharArray());
                        l_n = 0;
                        i = 1;
                        if((0<sx.Length) && (-1==(l_n=repeat(sx[0]))))
                        goto ERR;
                        if((1<sx.Length) && (-1==(i=repeat(sx[1]))))
                        goto ERR;
                        if(l_n>=i)
                        {
                            repeat_max = l_n;
                            repeat_cnt = i;
                        repeat_start = program_cnt+3;
                        }
                        break;

                    // REPEAT2 is the inner loop: it works like REPEAT but leaves the outer
                    // counters untouched.
                    case "REPEAT2":
                        if(repeat2_cnt<repeat2_max) goto L_PROGRAM_CNT;
                        repeat2_cnt = 0;repeat2_max = 0;repeat2_start = 0;

                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        z.space_cut(ref wk);
                        sx = wk.Split(",".ToCharArray());
                        l_n = 0;
                        i = 1;
                        if((0<sx.Length) && (-1==(l_n=repeat(sx[0]))))
                        goto ERR;
                        if((1<sx.Length) && (-1==(i=repeat(sx[1]))))
                        goto ERR;
                        if(l_n>=i)
                        {
                            repeat2_max = l_n;
                            repeat2_cnt = i;
                        repeat2_start = program_cnt+3;
                        }
                        break;

                    // A join keyword needs the main table from PROGRAM=. It records the join kind
                    // and then reads its table line as TABLE does.
                    case "FULL":
                    case "FULL2":
                    case "LEFT":
                    case "LEFT2":
                    case "RIGHT":
                    case "RIGHT2":
                    case "INNER2":
                    case "INNER":
                        if(""==program_s)
                        break;
                        join_cmd_s=cmd_s;
                        if(""==table_alias_s)
                        {
                            z.err_s="PROGRAM= TABLE not found";
                            goto ERR;
                        }
                        goto case "TABLE";

                    // The value is "alias,table[,partner alias[,index]]". The alias must be new
                    // among the kept aliases and is registered with the SQL helper. Under a join,
                    // the partner defaults to the main table's alias and must already be a join
                    // alias.
                    case "TABLE":
                        if(""==program_s)
                        break;
                        sx=z.prog_s.Substring(z.prog).Split(",".ToCharArray());
                        if(2>sx.Length)
                        {
                            z.err_s="Comma Not Found";
                            goto ERR;
                        }
                        wk = z.alias(sx[0].Trim());
                        if(wk.StartsWith("S")) 
                        {
                            z.err_s="NG &S...";
                            goto ERR;
                        }
                        for(i=0;i<keep_alias_a.Count;i++)
                        if(wk==((string)keep_alias_a[i]))
                        {
                            z.err_s="alias name(&"+wk+") FOUND";
                            goto ERR;
                        }
                        keep_alias_a.Add(wk);
                        keep_table_a.Add(sx[1].Trim());
                        z.edit(ref wkD,sx[1].Trim());
                        if(0!=z.sql_o.set_table(table_a,
                            "&"+wk,wkD,usr_s))
                        goto ERR;
                        if(""!=join_cmd_s)
                        {
                            for(i=0;i<join_alias_my_a.Count;i++)
                            if(wk==((string)join_alias_my_a[i]))
                            {
                                z.err_s="ALIAS ("+wk+") FOUND";
                                goto ERR;
                            }
                            join_alias_my_a.Add(wk);
                            join_table_s = sx[1].Trim();
                            wk = 2<sx.Length?z.alias(sx[2].Trim()):"";
                            if(""==wk)
                            wk=(string)join_alias_my_a[0];
                            else
                            {
                                for(i=0;i<join_alias_my_a.Count;i++)
                                if(wk==((string)join_alias_my_a[i]))
                                break;
                                if(i==join_alias_my_a.Count)
                                {
                                    z.err_s="ALIAS ("+wk+") NOT FOUND";
                                    goto ERR;
                                }
                            }
                            join_alias_other_a.Add(wk);
                            // The index number defaults to 0 and must not exceed 9.
                            // z.sql_o.index_a is read in groups of three; every group whose first
                            // entry equals the index text adds its third entry to both key lists.
                            // It is an error when the key list is still empty afterwards.
                            wk = 3<sx.Length?sx[3].Trim():"0";
                            if(!z.to_int(ref i,wk,'+'))
                            {
                                z.err_s="INDEX("+wk+") NOT NUMERIC";
                                goto ERR;
                            }
                            if(9<i)
                            {
                                z.err_s="INDEX("+wk+")>9";
                                goto ERR;
                            }
                            for(i=0;i<z.sql_o.index_a.Count;i+=3)
                            if(wk==((string)z.sql_o.index_a[i]))
                            {
                                join_key_my_a.Add(z.sql_o.index_a[i+2]);
                                join_key_othor_a.Add(z.sql_o.index_a[i+2]);
                            }
                            if(0==join_key_my_a.Count)
                            {
                                z.err_s="INDEX("+wk+") NOT FOUND";
                                goto ERR;
                            }
                        }
                        break;

                    // MINUS and PLUS take "%name" and store "-" or "+" for that switch; the "%"
                    // prefix test reads it back.
                    case "MINUS":
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        z.space_cut(ref wk);
                        if(wk.Length<2 || '%'!=wk[0])
                        goto ERR;
                        z.set_name_data(z.sw_a,wk.Substring(1),"-");
                        break;

                    case "PLUS":
                        z.edit(ref z.prog_s,z.prog_s);
                        if(!data_set(ref wk))
                        goto ERR;
                        z.space_cut(ref wk);
                        if(wk.Length<2 || '%'!=wk[0])
                        goto ERR;
                        z.set_name_data(z.sw_a,wk.Substring(1),"+");
                        break;

                    default:
                        goto L_DEFAULT;
                }
                break;

            // The commands in this second switch are ignored until a program is selected.
            L_DEFAULT: if(""==program_s)
                break;
                switch(cmd_s)
                {
                    // WORK adds a field object to work_a but leaves section_data_o alone, so later
                    // CHECK and TITLE lines still go to the current DATA/SET section. sw_data is
                    // restored once the definition has been read.
                    case "WORK":
                        sw_data_save=sw_data;
                        sw_data=SW_WORK;
                        work_a.Add(w_data_o=new ic_data(z));
                        goto L_WORK;

                    // The first CHECK1 after a field definition clears the old text; further
                    // CHECK1 lines add to it. Text is kept only for non-OUTPUT programs or SET
                    // sections, and it clears check2_s, so the later of CHECK1 and CHECK2 wins.
                    case "CHECK1":
                        if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                        {
                            z.err_s="Not after "+"data="+" or set=";
                            goto ERR;
                        }
                        if(0==check1_cnt)
                        {
                            check1_cnt=1;
                            section_data_o.check1_s="";
                        }
                        if("OUTPUT"!=program_s || SW_SET==sw_data)
                        {
                            section_data_o.check1_s 
                            = section_data_o.check1_s 
                            + z.prog_s.Substring(z.prog);
                            section_data_o.check2_s="";
                        }
                        break;

                    case "CHECK2":
                        if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                        {
                            z.err_s="Not after "+"data="+" or set=";
                            goto ERR;
                        }
                        if(0==check2_cnt)
                        {
                            check2_cnt=1;
                            section_data_o.check2_s="";
                        }
                        // CHECK2 pieces are joined with a space unless the piece starts with a
                        // comma or nothing is stored yet; for example, "A" then ",B" gives "A,B",
                        // while "A" then "B" gives "A B".
                        if("OUTPUT"!=program_s || SW_SET==sw_data)
                        {
                            section_data_o.check2_s 
                            = section_data_o.check2_s 
                            + (z.prog_s.Substring(z.prog).StartsWith(",") || ""==section_data_o.check2_s
                            ?"":" ")
                            + z.prog_s.Substring(z.prog);
                            section_data_o.check1_s="";
                        }
                        break;

                    case "CLICK":
                        if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                        {
                            z.err_s="Not after "+"data="+" or set=";
                            goto ERR;
                        }
                        section_data_o.click_s 
                        = section_data_o.click_s 
                        + z.prog_s.Substring(z.prog);
                        break;

                    case "DATA":
                        sw_data=SW_DATA;
                        data_a.Add(section_data_o=w_data_o=new ic_data(z));
                        goto L_WORK;

                    case "SET":
                        sw_data=SW_SET;
                        set_a.Add(section_data_o=w_data_o=new ic_data(z));
                        goto L_WORK;

                    case "SQL":
                        if('M'==z.program_c)
                        {
                            z.err_s="menu not use";
                            goto ERR;
                        }
                        sql_s = sql_s + z.prog_s.Substring(z.prog)+System.Environment.NewLine;
                        sw_data=SW_ETC;
                        section_data_o=w_data_o=(ic_data)etc_a[SQL];
                        break;

                    // CONTROL reads a comma list up to a tab and marks each known name in
                    // control_ix, stopping on an unknown one. The SQL-related names also need
                    // menu_check, and the last of them sets sel_s; TEST sets sel_test_s instead.
                    case "CONTROL":
                        {
                            z.edit(ref z.prog_s,z.prog_s);
                            z.prog_word(ref wk,"\t");
                            sx = wk.Split(",".ToCharArray());
                            for(i=0;i<sx.Length;i++)
                            {
                                if(""==sx[i].Trim())
                                continue;
                                if(-1==(clm=Array.IndexOf(control_sx ,sx[i].Trim())))
                                {
                                    z.err_s="NG["+ sx[i].Trim() +"]";
                                    goto ERR;
                                }
                                control_ix[clm]=1;    

                                if(z.equal(clm,
                                C_SQL_DBO,C_SQL_OUT,C_SQL_LOGIN,C_SQL_TEST)
                                )
                                {
                                    if(!z.menu_check("CONTROL="
                                    +sx[i].Trim(),0))
                                    goto ERR;
                                    if( clm==C_SQL_DBO)
                                    {
                                        sel_s=("DBO");
                                    }
                                    else if(clm==C_SQL_OUT)
                                    {
                                        sel_s=("OUT");
                                    }
                                    else if(clm==C_SQL_LOGIN)
                                    {
                                        sel_s=("LOGIN");
                                    }
                                    else if(clm==C_SQL_TEST)
                                    {
                                        sel_test_s=("TEST");
                                    }
                                }
                            }
                            break;
                        }

                    case "MESSAGE":
                        if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                        {
                            z.err_s="Not after data=,set=";
                            goto ERR;
                        }
                        if(0==message_cnt)
                        {
                            message_cnt=1;
                            section_data_o.message_s="";
                        }
                        section_data_o.message_s 
                        = section_data_o.message_s 
                        + z.prog_s.Substring(z.prog);
                        break;

                    case "TITLE":
                        if(!z.equal(sw_data,SW_DATA,SW_SET,SW_WORK))
                        {
                            z.err_s="Not after data=,set=";
                            goto ERR;
                        }
                        if(0==title_cnt)
                        {
                            title_cnt=1;
                            section_data_o.title_s="";
                        }
                        section_data_o.title_s 
                        = section_data_o.title_s 
                        + z.prog_s.Substring(z.prog);
                        z.edit(ref section_data_o.title_s,section_data_o.title_s);
                        break;

                    default:
                        goto L_COMMAND;
                }
                break;

            L_COMMAND: if(""==cmd_s)
                break;
                z.err_s="COMMAND ERROR["+cmd_s+"]";
                goto ERR;

            // Reads a field definition:
            // "{marks,alias,filler,color}name{length1,length2,type1,type2}", then up to five
            // single-brace groups, then "{{section1}}", then title text. The per-section CHECK,
            // TITLE and MESSAGE counters start again for DATA and SET but not for WORK.
            L_WORK: if("WORK"!=cmd_s)
                check1_cnt=check2_cnt=title_cnt=message_cnt=0;
                z.edit(ref z.prog_s,z.prog_s);
                if(z.prog_left("{"))
                {
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    if(!z.edit(ref wk,wk))
                    goto ERR;
                    sx = wk.Split(",".ToCharArray());
                }
                else
                {
                    // With no marks group, Split still returns one empty element, so sx[0] can be
                    // read safely below.
                    sx = "".Split(",".ToCharArray());
                }
                wk=sx[0].Trim();

                if(0<sx.Length && ""!=sx[0].Trim())
                {
                    // Each mark character fills one slot. mark1 takes K or *, mark2 takes O, N, /
                    // or !, and mark3 builds up from "<", ">", "=" or one of L, I, E. The accepted
                    // mark3 values are "<", ">", "=", "<=", ">=", "<>", "L", "I" and "E". A second
                    // character for a filled slot, or an unknown one, goes to MARK.
                    for(l_n=0;wk.Length>l_n;l_n++)
                    {
                        // A K mark in a DATA section records that field's index in order_count.
                        if('K'==wk[l_n] && SW_DATA==sw_data)
                        {
                            order_count=data_a.Count-1;
                        }

                        if(z.equal(wk[l_n],'K','*'))
                        {
                            if(' '==w_data_o.mark1_c)
                            w_data_o.mark1_c=wk[l_n];
                            else
                            goto MARK;
                        }
                        else if(z.equal(wk[l_n],'O','N','/','!'))
                        {
                            if(' '==w_data_o.mark2_c)
                            {
                                w_data_o.mark2_c=wk[l_n];
                                if('O'==wk[l_n])
                                w_data_o.org_color("L",z);
                            }
                            else
                            goto MARK;
                        }
                        else if('='==wk[l_n])
                        {
                            if(z.equal(w_data_o.mark3_s,"","<",">"))
                            w_data_o.mark3_s=w_data_o.mark3_s+wk[l_n];
                            else
                            goto MARK;
                        }
                        else if('>'==wk[l_n])
                        {
                            if(z.equal(w_data_o.mark3_s,"","<"))
                            w_data_o.mark3_s=w_data_o.mark3_s+wk[l_n];
                            else
                            goto MARK;
                        }
                        else if(z.equal(wk[l_n],'<','L','I','E'))
                        {
                            if(""==w_data_o.mark3_s)
                            w_data_o.mark3_s=w_data_o.mark3_s+wk[l_n];
                            else
                            goto MARK;
                        }
                        else
                        goto MARK;
                    }
                }

                if(1<sx.Length && ""!=sx[1].Trim())
                {
                    w_data_o.alias_s=sx[1].Trim();
                }

                // The filler must be numeric; it adds extra columns after a SET field in the
                // layout.
                if(2<sx.Length && ""!=sx[2].Trim()
                && !z.to_int(ref w_data_o.filler,sx[2].Trim(),'+'))
                {
                    z.err_s="filler["+sx[2].Trim()+"] not numeric or < 1";
                    goto ERR;
                }

                if(3<sx.Length && ""!=sx[3].Trim())
                    w_data_o.org_color(sx[3].Trim(),z);

                // The name runs up to "{"; without one, the rest of the line is the name and the
                // cursor moves to the end.
                if(!z.prog_word(ref wk,"{"))
                {
                    if(z.prog_s.Length>z.prog)
                    {
                        wk=z.prog_s.Substring(z.prog);
                        z.prog=z.prog_s.Length;
                    }
                }
                wk=wk.ToUpper();
                if(wk.StartsWith("_") || wk.StartsWith("#") 
                || wk.StartsWith("&") || wk.StartsWith("@") 
                || wk.StartsWith("!") || wk.StartsWith("^")
                )
                {
                    z.err_s="Data name (" + wk + ") NG(_,#,&,@,!,^)";
                    goto ERR;
                }
                // A "$name" field takes its value from old_data and adds "SET{name=$name};" to the
                // BEGIN section. It is allowed only outside DATA sections or in NOT programs;
                // otherwise it goes to NAME.
                if(wk.StartsWith("$"))
                {
                    wk=wk.Substring(1).Trim();
                    if(("NOT"==program_s && "DATA"==cmd_s)
                    || "DATA"!=cmd_s
                    )
                    {
                        if(!old_data(ref w_dummy_o,ref w_data_o.data_s,ref o_ch,wk))
                        goto NAME;
                        ((ic_data)etc_a[BEGIN]).section1_s
                        =((ic_data)etc_a[BEGIN]).section1_s
                        +"SET{"+wk+"=$"+wk+"};";
                    }
                    else
                    {
                        goto NAME;
                    }
                }

                if(find_name(ref w_data_dummy_o,ref w_data_dummy_s,wk))
                {
                    z.err_s="Same data name[" 
                    + wk + "]"+ w_data_dummy_s;
                    goto ERR;
                }
                w_data_o.name_s=wk;
                field=z.dot_string(w_data_o.name_s);

                // The default title drops the job permission prefix from the dotted name. For
                // example, with permission "AB12", "AB12_CODE" becomes "CODE" and "AB12CODE"
                // becomes "CODE". The length checks keep at least one character after the prefix.
                if(  6<field.Length 
                && field.StartsWith(job_permission_s+"_")
                )
                {
                    w_data_o.title_s=field.Substring(5);
                }
                else if(5<field.Length 
                && field.StartsWith(job_permission_s)
                )
                {
                    w_data_o.title_s=field.Substring(4);
                }
                else
                {
                    w_data_o.title_s=field;
                }
                if(!z.prog_word(ref wk,"}"))
                goto ERR;
                if(!z.edit(ref wk,wk))
                goto ERR;
                sx = wk.Split(",".ToCharArray());

                // Size items starting with "$" are replaced through set_data before being
                // converted to numbers.
                for(i=0;sx.Length>i;i++)
                {
                    wk=sx[i].Trim();
                    if(!(""!=wk && '$'==wk[0])) continue;

                    if(!set_data(ref sx[i],ref fd,wk))
                    goto ERR;
                }

                if(0<sx.Length && !z.to_int(ref w_data_o.length1,sx[0].Trim(),'+'))
                goto ERR;

                if(1<sx.Length && !z.to_int(ref w_data_o.length2,sx[1].Trim(),'+'))
                goto ERR;

                // An empty type1 becomes a single space so type1_s[0] can always be read. Types of
                // more than one character may not contain the single-letter kinds + - D F T E.
                if(2<sx.Length)
                {
                    w_data_o.type1_s=""==sx[2].Trim()?" ":sx[2].Trim();
                    if(1<w_data_o.type1_s.Length)
                    {
                        if(false
                        || -1!=w_data_o.type1_s.IndexOf('+')
                        || -1!=w_data_o.type1_s.IndexOf('-')
                        || -1!=w_data_o.type1_s.IndexOf('D')
                        || -1!=w_data_o.type1_s.IndexOf('F')
                        || -1!=w_data_o.type1_s.IndexOf('T')
                        || -1!=w_data_o.type1_s.IndexOf('E')
                        )
                        {
                            z.err_s="type1["+sx[2].Trim()+"] error";
                            goto ERR;
                        }
                    }
                }

                // type2 must be C, Z or E for the numeric types "+" and "-", and I, L, K, X or *
                // otherwise.
                if(3<sx.Length)
                {
                    wk=sx[3].Trim();
                    if(""!=wk)
                    if(z.equal(w_data_o.type1_s,"+","-"))
                    {
                        if(z.equal(wk,"C","Z","E"))
                        w_data_o.type2_c=wk[0];
                        else
                        {
                            z.err_s="type2["+wk+"] error";
                            goto ERR;
                        }
                    }
                    else
                    {
                        if(z.equal(wk,"I","L","K","X","*"))
                        w_data_o.type2_c=wk[0];
                        else
                        {
                            z.err_s="type2["+wk+"] error";
                            goto ERR;
                        }
                    }
                }

                // length0 is the display width. It is capped at 80 unless mark2 is N. Numeric
                // types add a sign place for "-", a point when there are decimals, and group
                // separators unless type2 is C or E. For example, "-" with 9,2 gives
                // 9+1+1+(9-1-2)/3 = 13.
                w_data_o.length0=w_data_o.length1;
                if(0==w_data_o.length0)
                {}
                else
                {
                    if ('N' != w_data_o.mark2_c && 80 < w_data_o.length1)
                    {
                        w_data_o.length0 = 80;
                    }
                    switch(w_data_o.type1_s[0])
                    {
                        case '-':
                            w_data_o.length0++;
                            goto case '+';
                        case '+':
                            if(0<w_data_o.length2)
                                w_data_o.length0++;
                            if(!z.equal(w_data_o.type2_c,'C','E'))
                                w_data_o.length0
                                += (w_data_o.length1-1-w_data_o.length2)/3;
                            break;
                        // Dates of 8 or 9 widen to 10. E and T widths of 12-13 become 16, 14-16
                        // become 19, and 17-22 become 23.
                        case 'D':
                            if(7<w_data_o.length0
                            && 10>w_data_o.length0
                            )
                            w_data_o.length0=10;
                            break;
                        case 'E':
                        case 'T':
                            if(11<w_data_o.length0
                            && 14>w_data_o.length0
                            )
                            w_data_o.length0=16;
                            else if(13<w_data_o.length0
                            && 17>w_data_o.length0
                            )
                            w_data_o.length0=19;
                            else if(16<w_data_o.length0
                            && 23>w_data_o.length0
                            )
                            w_data_o.length0=23;
                            break;
                        default:
                            break;
                    }
                }

                // Each group checks for a second "{"; finding one means section1 starts there.
                // Otherwise the cursor goes back to clm and the single-brace group is read into
                // the next slot in order.
                if(z.prog_left("{"))
                {
                    clm=z.prog;
                    if(z.prog_left("{"))
                    goto L_SECTION1;
                    z.prog=clm;
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    w_data_o.check1_s=wk;                        
                }

                if(z.prog_left("{"))
                {
                    clm=z.prog;
                    if(z.prog_left("{"))
                    goto L_SECTION1;
                    z.prog=clm;
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    w_data_o.check2_s=wk;
                }

                if(z.prog_left("{"))
                {
                    clm=z.prog;
                    if(z.prog_left("{"))
                    goto L_SECTION1;
                    z.prog=clm;
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    w_data_o.message_s=wk;
                }

                if(z.prog_left("{"))
                {
                    clm=z.prog;
                    if(z.prog_left("{"))
                    goto L_SECTION1;
                    z.prog=clm;
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    w_data_o.dictionary_alias_s=wk;
                }

                if(z.prog_left("{"))
                {
                    clm=z.prog;
                    if(z.prog_left("{"))
                    goto L_SECTION1;
                    z.prog=clm;
                    if(!z.prog_word(ref wk,"}"))
                    goto ERR;
                    w_data_o.dictionary_name_s=wk;
                }

                // Without "{{" the cursor is put back and the rest of the line is the title.
                clm=z.prog;
                if(!(z.prog_left("{") 
                && z.prog_left("{")
                ))
                {
                    z.prog=clm;
                    goto L_TITLE;
                }
            // section1 is read in "}"-ended pieces until one is directly followed by another "}".
            // Single inner braces therefore stay inside the stored text, which excludes the
            // opening and closing double braces and is trimmed.
            L_SECTION1: i=z.prog;
            L_01: if(!z.prog_word(ref wk,"}"))
                goto ERR;
                clm=z.prog;
                if(!z.prog_left("}"))
                goto L_01;
                w_data_o.section1_s
                =z.prog_s.Substring(i,clm-i-1).Trim();

            // Text left after the groups replaces the default title.
            L_TITLE: if(z.prog_s.Length>z.prog)
                w_data_o.title_s=z.prog_s.Substring(z.prog);                    

                // A field whose name starts with "Z_" and has no mark1 becomes "*" and, if mark2
                // is blank, "O".
                if(' '==w_data_o.mark1_c && field.StartsWith("Z_"))
                {
                    w_data_o.mark1_c='*';
                    if(' '==w_data_o.mark2_c)
                    w_data_o.mark2_c='O';
                }

                // Key fields (mark1 K, not WORK) are added to the comma-separated
                // program_name_key_s, and a DATA key also sets data_key_cnt. Unmarked DATA fields
                // go into program_name_data_s and reset control_ix[C_3] from 2 to 0.
                if('K'==w_data_o.mark1_c && "WORK"!=cmd_s)
                {
                    if("DATA"==cmd_s)
                    data_key_cnt=data_a.Count-1;
                    program_name_key_s=program_name_key_s 
                    + program_name_key_sep_s + field;
                    program_name_key_sep_s=",";
                }
                else if(' '==w_data_o.mark1_c && "DATA"==cmd_s)
                {
                    program_name_data_s=program_name_data_s 
                    + program_name_data_sep_s + field;
                    program_name_data_sep_s=",";
                    if(2==control_ix[C_3])
                    control_ix[C_3]=0;
                }

                if("DATA"==cmd_s)
                {
                    data_name_all_s=data_name_all_s 
                    + data_name_all_sep_s + w_data_o.name_s;
                    data_name_all_sep_s=",";
                }

                // Fields with mark2 blank, "/" or "!" move the "last input field" index of their
                // DATA or SET list forward.
                if(z.equal(w_data_o.mark2_c,' ','/','!'))
                {
                    if("DATA"==cmd_s)
                    data_input_end_cnt=data_a.Count-1;
                    else if("SET"==cmd_s)
                    set_input_end_cnt=set_a.Count-1;
                }

//<<<<<<<<<< save col end start
                int D_480 = 0;
                i = 0;
                clm = 0;
                cnt = 0;
                j_x = 0;
                // z.alias fills i, clm, cnt and j_x for this field and returns an alias name,
                // which is used below to look up the table the alias points to.
                z.x_s = z.alias(ref i,ref clm,ref cnt,ref j_x,w_data_o);
                wkD="";
                rep_s="";
                bin_s = "";
                field="";
                o_ch=' ';
                // When the field's dictionary entry is a SECTION or LISTBOX kind with a CHECK61
                // table, that table is compared with the program's table. A match, or a zero j_x,
                // later clears section1 and both checks.
                if(set_data(ref field,ref o_ch,w_data_o.dictionary_alias_s+"CHECK&"+w_data_o.dictionary_name_s))
                if(z.equal(field,"SECTION1","SECTION2","LISTBOX1","LISTBOX21","LISTBOX22") )
                if(set_data(ref wkD,ref o_ch,w_data_o.dictionary_alias_s+"CHECK61&"+w_data_o.dictionary_name_s))
                {
                    z.edit(ref wkD,wkD);
                    z.edit(ref rep_s,table_s);
                    if(wkD==rep_s || 0==j_x)
                    {
                        D_480 = 9;
                    }
                    else
                    if(set_data(ref bin_s,ref o_ch,"&"+z.x_s+".TABLE"))
                    {
                        z.edit(ref rep_s,bin_s);
                        if(wkD!=rep_s)
                        {
                            z.err_s="(&"+z.x_s+")!='"+z.dot_string(wkD)+"' TABLE NAME NG";
                            goto ERR;
                        }
                        if(0!=cnt 
                        || 0!=i
                        || z.equal(w_data_o.mark2_c,'O','N'))
                        {
                            if(field.StartsWith("LISTBOX")
                            || z.equal(w_data_o.mark2_c,'O','N'))
                            {
                                w_data_o.section1_s="";
                            }
                            else if("SECTION2"==field
                            && w_data_o.section1_s.StartsWith("SQL_SET{")
                            )
                            {
                                if(7<(cnt=w_data_o.section1_s.IndexOf('}')))
                                w_data_o.section1_s
                                =w_data_o.section1_s.Substring(0,8)
                                +w_data_o.section1_s.Substring(cnt);
                            }
                        }
                    }
                }
                if(9==D_480)
                {
                    w_data_o.section1_s=w_data_o.check1_s=w_data_o.check2_s="";
                }

                if("WORK"==cmd_s)
                sw_data=sw_data_save;
//<<<<<<<<<< save col end
            }
        }
        // Ends the line; reached after any handled command and after a failed condition prefix.
        break;
    } // while(true)
    program_cnt+=3;


    // When one or more COPY replays end at this position, each one returns to its saved line,
    // innermost first.
    while(true)
    {
        if(!(copy_end_a.Count>0))
        break;
        if(!((int)copy_end_a[copy_end_a.Count-1]==program_cnt))
        break;
        program_cnt=(int)copy_save_a[copy_save_a.Count-1];
        copy_end_a.RemoveAt(copy_end_a.Count-1);
        copy_save_a.RemoveAt(copy_save_a.Count-1);
    }
    goto LOOP_A;



// Starts the next REPEAT2 pass from the line after REPEAT2; the counter rises before the line
// substitution runs again.
L_PROGRAM_CNT: repeat2_cnt++;
    program_cnt=repeat2_start;
    goto LOOP_A;

// Starts the next REPEAT pass the same way for the outer loop.
L_REPEAT_CNT: repeat_cnt++;
    program_cnt=repeat_start;
    goto LOOP_A;
        
NAME: z.err_s="name["+wk+"] error";
    goto ERR;

MARK: z.err_s="mark["+sx[0][l_n]+"] error";
    goto ERR;

// Builds the location part of the error: the program name plus the 6-digit sequence and the line
// text. For example, sequence "42" shows as "[000042]".
ERR:    if(""==save_s)
        z.err2_s="";
        else
        z.err2_s=z.program_name_a[System.Convert.ToInt32(save_s)]
        +" ["+seq_s.PadLeft(6,'0')+"] "+z.prog_s;
        z.err3_s="";
        goto EXIT;

// Form layout errors keep z.err_s but have no script line to report.
FORM_ERR: z.err2_s="";
        z.err3_s="";

EXIT:   z.sw_err=z.SW_ABORT;
        return false;

    // Loops still open when the script ends are run again. When the selected program was not
    // reached, z.sw_program is set and true is returned without layout.
    ENDEXIT: if( repeat2_cnt<repeat2_max) goto L_PROGRAM_CNT;
        if( repeat_cnt<repeat_max) goto L_REPEAT_CNT;
        if(program_no<z.program_list_o.a.Count)
        {
            z.sw_program=z.program_list_o.a.Count-1;
            return true;
        }
        else
        {
            // SET fields from index 1 are laid out left to right up to column 80. Each field's
            // label is its title plus "+" for keys or "*" otherwise, then "#" for input fields or
            // "=" for others. N fields are skipped and given width 80 if they had none.
            for(i=1;set_a.Count>i;i++)
            {
                w_data_o=(ic_data)set_a[i];
                if('K'==w_data_o.mark1_c && 'O'!=w_data_o.mark2_c)
                sw_set_key_input_b=true;
                if('K'==w_data_o.mark1_c)
                rep_s="+";
                else
                rep_s="*";
                if(z.equal(w_data_o.mark2_c,' ','!','/'))
                {
                    sw_set_input_b=true;
                    wk="#";
                    if(0==set_start)
                    set_input_start=i;
                    set_start=1;
                }
                else
                {
                    if('N'==w_data_o.mark2_c)
                    {
                        if(0==w_data_o.length0)
                        w_data_o.length0=80;
                        continue;
                    }
                    wk="=";
                }
                z.edit(ref w_data_o.title_s,w_data_o.title_s);
                wkD = w_data_o.title_s
                + rep_s
                + wk;
                sign = z.form_length(wkD);
                // Numeric SET fields with no type2 get Z, and C becomes E.
                if(z.equal(w_data_o.type1_s,"+","-"))
                {
                    if(' '==w_data_o.type2_c)
                    w_data_o.type2_c='Z';
                    else if('C'==w_data_o.type2_c)
                    w_data_o.type2_c='E';
                }
                // A width-0 field fills the rest of the line, or 79 minus the label width when
                // that leaves less than 1.
                if(0==w_data_o.length0)
                {
                    j_x=80-(set_column+sign);
                    if(1>j_x)
                    j_x=79-sign;
                    w_data_o.length0=j_x;
                    w_data_o.length1=j_x;
                }
                if(-1==click_set_top)
                click_set_top=set_line;
                // The field's width counts toward wrapping only when label and field fit within 80
                // together. For example, at column 1 with label 10 and width 20, the label is
                // drawn at 1, the field at 12, and the next item starts at 32 plus the filler.
                if(80<set_column
                                    +sign
                                    +(81>sign+w_data_o.length0?w_data_o.length0:0)
                                    )
                {
                    set_line++;
                    set_column=1;
                }
                display(wkD
                                    ,set_line
                                    ,set_column
                                    ,sign,'N');
                set_column+=sign;
                if(80<set_column+w_data_o.length0)
                {
                    set_line++;
                    set_column=1;
                }
                if(13<set_line)
                {
                    z.err_s="[set=]Display 10 Line over";
                    goto ERR;
                }
                w_data_o.line=set_line;
                w_data_o.column=set_column+(1==set_column?0:1);
                set_column+=w_data_o.length0;
                set_column+=1+w_data_o.filler;
                click_set_bottom=set_line;
            }
            if(-1==click_set_top)
            {
                click_set_bottom=click_set_top=2;
            }
        }

        // The last DATA input field with a blank mark2 is marked "/".
        if(!(-1==data_input_end_cnt))
        if(' '==((ic_data)data_a[data_input_end_cnt]).mark2_c)
        ((ic_data)data_a[data_input_end_cnt]).mark2_c='/';

        form_flag=0;
        i=0;
        cnt=j_x=0;
        for(cnt=0;cnt<form_a.Count;cnt++)
        {
            form_column=1;
            pos=0;
            wk=((string)form_a[cnt]).Replace('\t',' ');
            rep_s="";
            // Every run of "@" becomes a tab followed by a character whose code is the run length;
            // for example, "@@@@@" becomes a tab plus code 5. This lets each field slot be read as
            // two characters below.
            for(pos=l_n=0;pos<wk.Length;pos=j_x)
            {
                if(-1==(l_n=wk.IndexOf('@',pos)))
                {
                    rep_s=rep_s+wk.Substring(pos);
                    break;
                }
                else
                {
                    for(j_x=l_n;j_x<wk.Length;j_x++)
                    if('@'!=wk[j_x])
                    break;
                    rep_s=rep_s+wk.Substring(pos,l_n-pos)
                    +'\t'+((char)(j_x-l_n));
                }
            }
            z.edit(ref rep_s,rep_s);
            // Text between slots becomes form_data_a items with their row and column, skipping
            // leading spaces. A piece ending right before a slot without a space gets one extra
            // column of gap. The first slot found sets form_start if it was not set.
            for(pos=l_n=0;pos<rep_s.Length;)
            {
                if(-1==(l_n=rep_s.IndexOf('\t',pos)))
                l_n=rep_s.Length;
                else
                {
                    if(-1==form_start)
                    form_start=cnt;
                    if(0==form_flag)
                    form_flag=1;
                }

                while(rep_s.Length>pos && ' '==rep_s[pos])
                {
                    pos++;
                    form_column++;
                }
                if(pos<l_n)
                {
                    form_o=new ic_data(z);
                    form_o.data_s=rep_s.Substring(pos,l_n-pos);
                    form_o.line=cnt;
                    form_o.column=form_column;
                    if(0<l_n && ' '!=rep_s[l_n-1])
                    form_column++;
                    form_column+=z.form_length(form_o.data_s);
                    form_o.data_s=form_o.data_s.TrimEnd();
                    form_o.length0=z.form_length(form_o.data_s);
                    form_o.length1=z.form_length(form_o.data_s);
                    form_o.org_color("N",z);
                    if(0<form_o.length0)
                    form_data_a.Add(form_o);
                    if(81<form_column)
                    {
                        z.err_s="FORM_LENGTH("+form_column+")>80"
                            +"("+((string)form_a[cnt])+")"+"["+cnt+"]";
                        goto FORM_ERR;
                    }
                }

                if(l_n==rep_s.Length)
                break;

                // Each slot goes to the next DATA field whose mark2 is not N, starting from index
                // 1. When the fields run out, the rest of the row is dropped.
                i++;
                while(i<data_a.Count && 'N'==((ic_data)data_a[i]).mark2_c)
                i++;

                if(!(i<data_a.Count))
                break;

                // At the first slot, INPUT programs move the column to at least 14 and OUTPUT
                // programs with control C_0 to at least 3, and data_a[0] takes that row.
                if(1==form_flag)
                {
                    form_flag=2;
                    if("INPUT"==program_s)
                    {
                    if(form_column<14)
                    form_column=14;
                    }
                    else if( 
                    "OUTPUT"==program_s 
                    && 1==control_ix[C_0])
                    {
                    if(form_column<3)
                    form_column=3;
                    }
                    ((ic_data)data_a[0]).line=cnt;
                }
                item_o=(ic_data)data_a[i];
                if(0==item_o.line)
                item_o.line=cnt;
                if(0==item_o.column)
                item_o.column=form_column;

                 wkD=" "+System.Convert.ToChar(rep_s[l_n+1]);
                // A field with no width takes the slot length. Numeric fields then shrink length1
                // by the sign, point and separator places. For example, "-" with slot 10 and 2
                // decimals: s = 1+1+(10-2-2)/4 = 3, so length1 becomes 7.
                if(0==item_o.length0)
                {
                    item_o.length0=wkD[1];
                    item_o.length1=item_o.length0;
                    if(z.equal(item_o.type1_s[0],'+','-'))
                    {
                        s=0;
                        if('-'==item_o.type1_s[0])
                        s++;
                        if(0<item_o.length2) s++;
                        if(!z.equal(item_o.type2_c,'C','E'))
                        s+=(item_o.length1-s-item_o.length2)/4;
                        item_o.length1-=s;        
                    }
                }
                pos=l_n+2;
                form_column+=item_o.length0;
                // A slot longer than the field leaves its extra columns empty. A shorter slot lets
                // the field run over up to that many following spaces, with one more column if
                // text comes directly after.
                if(wkD[1]>item_o.length0)
                form_column+=wkD[1]-item_o.length0;
                else
                {
                    for(j_x=item_o.length0-wkD[1];0<j_x && pos<rep_s.Length;j_x--,pos++)
                    if(' '!=rep_s[pos])
                    break;
                    if(pos<rep_s.Length && ' '!=rep_s[pos])
                    form_column++;
                }

                if(81<form_column)
                {
                    z.err_s="FORM_LENGTH("+form_column+")>80"
                        +"("+((string)form_a[cnt])+")"+"["+cnt+"]";
                    goto FORM_ERR;
                }
            }
        }

        // DATA fields that got no slot each get their own row at column 1 after the form rows, and
        // an empty form row is added for each.
        if(0!=form_a.Count)
        {
            i++;
            for(;i<data_a.Count;i++)
            {
                item_o=(ic_data)data_a[i];
                if('N'==item_o.mark2_c)
                continue;
                if(0==item_o.line) item_o.line=cnt++;
                if(0==item_o.column) item_o.column=1;
                form_a.Add("");
            }
        }

        // With no form rows, ic_format.format builds the layout. Menu and NOT programs draw the
        // form once; a form taller than the desktop turns on scroll mode 1, and a form taller than
        // Y_MAX but within it only enlarges the window.
        if(0==form_a.Count)
        ic_format.format(z);
        else
        if('M'==z.program_c || "NOT" == program_s)
        {
            scroll_y_line_top=4;
            for(i=0;form_data_a.Count>i;i++)
            display(1,(ic_data)form_data_a[i],line_offset+line_start-1,column_offset);

            line_max=line_offset+line_start+form_a.Count;
            if(z.Y_MAX<line_max)
            {
                if(line_max>z.form_y_desktop)
                {
                    sw_y_scroll=1;
                }
                else
                {
                    form_y_max=line_max;
                    sw_resize_b=true;
                }
            }

            for(i=data_start;data_a.Count>i;i++)
            display(1,(ic_data)data_a[i],line_offset+line_start-1,column_offset);
        }
        else
        {
            form_y_max=z.form_y_desktop;
            sw_y_scroll=2;
            sw_resize_b=true;
            y_largechange=1;
            y_maximum=0;
            if(-1==line_start)
            {
                line_offset=1;
                line_start=3;
            }
            else
            {
                line_offset=form_a.Count-form_start;
                if(-1==form_start)
                form_start=0;
                if(-1==click_set_bottom)
                {
                    line_start=3;
                }
                else
                line_start=click_set_bottom+2;
                click_data_top=line_start-1;
                if(0!=line_offset && "NOT" != program_s)
                line_occurs=(form_y_max-click_data_top-2)/line_offset;
                
                for(i=0;i<form_start && form_a.Count>i;i++)
                {
                    wk=((string)form_a[i]).Replace('@',' ');
                    z.edit(ref wk,wk);
                    display(wk,line_start+i,1,80,'N');
                }
                
                if(0==line_occurs)
                line_occurs=1;
                j_x=line_start+form_start;
                for(l_n=0;l_n<line_occurs;l_n++)
                {
                    i=form_start;
                    for(cnt=0;cnt<line_offset && form_a.Count>i;cnt++,i++)
                    {
                        wk=((string)form_a[i]).Replace('@',' ');
                        z.edit(ref wk,wk);
                        display(wk,j_x+cnt,1,80,'N');
                    }
                    j_x+=line_offset;
                }
                wk="".PadRight(z.X_MAX
                    ,'=');
                paint_list_o.add(wk
                ,click_data_top,1,z.X_MAX
                ,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
                form_y_max=j_x+1;
                click_data_bottom=j_x;
                paint_list_o.add(wk
                ,click_data_bottom,1,z.X_MAX
                ,z.font_s,z.font_o,z.brush_ox[z.BACKCOLOR],z);
                column_occurs=1;
            }
        }

        // form_data(0) runs after the layout; its false result ends fetch without the header and
        // start steps.
        if(!form_data(0))
        return false;
        // SET fields that are not N and have a width get an empty painted box at their position.
        for(i=1;set_a.Count>i;i++)
        {
            w_data_o=(ic_data)set_a[i];
            if('N'!=w_data_o.mark2_c && 0!=w_data_o.length0)
            {
                                paint_list_o.add(""
                                ,w_data_o.line
                                ,w_data_o.column
                                ,w_data_o.length0
                                ,w_data_o.font_s
                                ,w_data_o.font_o
                                ,w_data_o.org_brush_o,z);
            }
        }
        // form_max is the number of records on screen. For INPUT, each record gets a -1 entry in
        // msg_a and three empty strings per DATA field in sql0_a. Index 0 of data_a is set up as a
        // one-column "_START" item in every case.
        form_max=line_occurs*column_occurs;
        record_limit=record_down_limit=0;
        
        sql0_a.Clear();
        if("INPUT" == program_s)
        {
            ((ic_data)data_a[0]).column=12;
            msg_a.Clear();
            record_limit=form_max;
            if(control_ix[C_2]==0 && 0==control_ix[C_MAX])
            record_down_limit=record_limit;
            for(i=0;form_max>i;i++)
            {
                msg_a.Add(-1);
                for(cnt=0;data_a.Count>cnt;cnt++)
                {
                    sql0_a.Add("");
                    sql0_a.Add("");
                    sql0_a.Add("");
                }
            }
        }
        else ((ic_data)data_a[0]).column=1;
        ((ic_data)data_a[0]).length0=1;
        ((ic_data)data_a[0]).length1=1;
        ((ic_data)data_a[0]).title_s="_START";
        if(1==sw_y_scroll)
        {
            sw_resize_b=true;
            scroll_y_line_top=4;
            form_y_max=z.form_y_desktop;
            form_max=y_largechange=form_y_max-scroll_y_line_top;
            y_maximum=line_max-scroll_y_line_top;
            scroll_cnt_start=0;
            scroll_cnt_max=line_max - form_y_max;
        }
        if(sw_resize_b)
            z.sc_o.resize(1);
        z.title_bar();
        // Test mode shows a red-marked banner and sets head_c to 'R'; otherwise the person's name
        // appears. The header colour is reused for the title at column 28.
        if("TEST"==z.test_s)
        {
            display("****[ TEST ]****"
                ,1,1,16,'R');
            z.head_c='R';
        }
        else
        {
            display(z.person_name_s,1,1,16,'N');
            z.head_c='N';
        }
        display('M'==z.program_c?("[" + z.title_s + "]"):("(" + z.job_name_s + ")")
        ,1,28,32,z.head_c);
        // Only the first program of a non-menu, non-'F' job with menu security not "X" can ask for
        // a password. A pass date other than today's turns security off. The prompt is skipped
        // when password(1) succeeds, which is tried only while security is on, or admin with menu
        // security other than "A".
        if("X"!=z.menu_security_s
            && 'M'!=z.program_c
            && 'F'!=z.program_c
            && 1==program_no
        )
        {
            if(""==z.pass_date_s 
            || z.pass_date_s!=z.datetime(DateTime.Now,0).Substring(0,8)
            ) 
            z.sw_security=z.SECURITY_OFF;

            if(z.SECURITY_ON!=z.sw_security
            && ("A"==z.menu_security_s || z.SECURITY_ADMIN!=z.sw_security))
            {}
            else
            if(password(1))
            goto H_3;
            
            column=line=0;
            display((string)z.lang_a[z.txt_person]
                                                        ,2
                                                        ,4
                                                        ,z.txt_person_cnt,'N');
            display((string)z.lang_a[z.txt_password]
                                                        ,2
                                                        ,14+z.txt_person_cnt
                                                        ,z.txt_password_cnt,'N');
            now_a=z.security_a;
            now_kind_s="PASSWORD";
            now_o=(ic_data)z.security_a[PASSWORD];
            now_o.data_s="";
            display(2);
            now_cnt=PERSON;
            now_o=((ic_data)now_a[now_cnt]);
            now_o.data_s=z.person_s;
            display(2);
            main(System.Windows.Forms.Keys.None,false,0);
            return true;
        }

// Normal start: begin2 runs once layout and any security step are done.
H_3:   begin2();
    return true;
}
}
