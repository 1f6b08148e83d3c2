/*
 * Implements part of a screen program's runtime. It parses a +/- option switch from the program
 * text. It searches earlier programs for a named field and redraws the message line. It builds SQL
 * WHERE text from key-marked fields, checks a person's login and menu permission against the
 * security tables, and reads and writes per-computer KEEP values. It also runs sections with saved
 * and restored state, and refuses a master-table key that other tables still use. Nearly all state
 * is shared through `z`. Every query leaves its row in `z.sql_o.sql_a`, which the caller then
 * reads by column index, so a query must come right before the code that reads its results.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Npgsql;

public partial class ic_program
{
    /// <summary>
    /// Looks at the `i_i` characters at `z.prog` and the one after them. It returns 0 when a
    /// character runs past the text or is '=', or when the next character is not accepted against
    /// '+' and '-'. Otherwise it tries the prefixes `i_1_s` and then `i_2_s` with "+" (giving 2)
    /// and "-" (giving 1). If none matches, it falls back to the sign itself.
    /// </summary>
    private int sw_check(int i_i
        , string i_1_s
        , string i_2_s)
    {
        int i = 0;
        for (i = 0; i < i_i; i++)
        {
            // Running off the end of `z.prog_s` or meeting '=' inside the first `i_i` characters
            // means there is no switch here, so the result is 0.
            if (z.prog_s.Length <= z.prog + i
                || '=' == z.prog_s[z.prog + i]
            ) return 0;
        }
        // After the loop `i` equals `i_i`, so this looks at the character right after the scanned
        // span, which must exist.
        if (z.prog_s.Length > z.prog + i_i && z.equal(z.prog_s[z.prog + i_i], '+', '-'))
        {
            if (z.prog_left(i_1_s + "+"))
            {
                return 2;
            }
            else
            if (z.prog_left(i_1_s + "-"))
            {
                return 1;
            }
            else
            {
                // `i_2_s` is an optional second prefix; an empty string skips it.
                if ("" != i_2_s)
                {
                    if (z.prog_left(i_2_s + "+"))
                    {
                        return 2;
                    }
                    else
                    if (z.prog_left(i_2_s + "-"))
                    {
                        return 1;
                    }
                }
                // Only this fallback moves `z.prog` itself, past the `i_i` characters and the
                // sign. For example, with `i_i` = 2 and "ab-" at `z.prog`, `z.prog` advances by 3
                // and the result is 2; "ab+" gives 1 with `z.prog` unchanged.
                if ('-' == z.prog_s[z.prog + i_i])
                {
                    z.prog = z.prog + i_i + 1;
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Looks up `i_name_s` in the programs on `z.program_list_o`, clearing both outputs first. An
    /// empty name gives false. A list with a single entry gives true without searching, with the
    /// outputs left empty.
    /// </summary>
    private bool old_data
    (
        ref ic_data i_o
        , ref string o_s
        , ref char o_type_c
        , string i_name_s
    )
    {
        o_s = "";
        o_type_c = ' ';
        if (0 < i_name_s.Length)
        {
            if (1 == z.program_list_o.a.Count) return true;
            // Walks from the second-to-last entry back to the first, skipping the last entry. In
            // each program it checks `data_a`, `set_a`, `work_a` and then `table_a`, and the first
            // hit wins.
            for (int a = z.program_list_o.a.Count - 2; 0 <= a; a--)
            {
                if (set_data
                    (
                        ref i_o
                        , ref o_s
                        , ref o_type_c
                        , i_name_s
                        , ((ic_program)z.program_list_o.a[a]).data_a
                    )
                ) return true;
                if (set_data
                    (
                        ref i_o
                        , ref o_s
                        , ref o_type_c
                        , i_name_s
                        , ((ic_program)z.program_list_o.a[a]).set_a
                    )
                ) return true;
                if (set_data
                    (
                        ref i_o
                        , ref o_s
                        , ref o_type_c
                        , i_name_s
                        , ((ic_program)z.program_list_o.a[a]).work_a
                    )
                ) return true;
                if (set_data
                    (
                        ref i_o
                        , ref o_s
                        , ref o_type_c
                        , i_name_s
                        , ((ic_program)z.program_list_o.a[a]).table_a
                    )
                ) return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Uses `z.equal` to test `now_kind_s` against DATA, SET, PASSWORD and START.
    /// </summary>
    public bool now_kind()
    {
        return z.equal
        (
            now_kind_s
            , "DATA"
            , "SET"
            , "PASSWORD"
            , "START"
        );
    }
    /// <summary>
    /// Stores the text, then redraws through mode -1 so the brush follows whether the text is
    /// empty.
    /// </summary>
    public void display_msg(string i_s)
    {
        msg_data_o.data_s = i_s;
        display_msg(-1);
    }

    /// <summary>
    /// Mode 0 clears the message. Mode -1 keeps the current text. Any other mode shows
    /// `now_o.message_s` when no error is set, or `z.err_s` in brush 'R' after tracing it. Nothing
    /// is drawn while the kind is PASSWORD.
    /// </summary>
    private void display_msg(int i_sw)
    {
        if ("PASSWORD" == now_kind_s) return;
        if (0 == i_sw)
        {
            msg_data_o.org_brush_o = z.brush('N');
            msg_data_o.data_s = "";
        }
        else
        if (-1 == i_sw)
        {
            // An empty message uses brush 'N' and a non-empty one uses brush 'L'.
            msg_data_o.org_brush_o = z.brush("" == msg_data_o.data_s ? 'N' : 'L');
        }
        else
        if (z.SW_OFF == z.sw_err)
        {
            z.edit(ref msg_data_o.data_s, now_o.message_s);
            msg_data_o.org_brush_o = z.brush("" == msg_data_o.data_s ? 'N' : 'L');
        }
        else
        {
            msg_data_o.org_brush_o = z.brush('R');
            msg_data_o.data_s = z.err_s;
            if ("" != z.db_error_s)
            {
                z.trace(1, "DB_ERROR:" + z.db_error_s);
            }
            z.trace(1, z.err_s);
        }
        display
        (
            0
            , msg_data_o
            , 2
            , 4
        );
    }
    /// <summary>
    /// With `i_lock` 1, the database-specific lock fragments go after the table name and at the
    /// end. For key fields A and B the result is "SELECT cols FROM T WHERE A=.. AND B=..", because
    /// the first key fragment carries the leading " ".
    /// </summary>
    private string sql_select(string i_s, int i_lock)
    {
        z.edit(ref table_edit_s, table_s);
        return "SELECT " + i_s + 
            " FROM " + table_edit_s + (1 == i_lock ? z.db_o.lock1_s : "") +
            " WHERE" + 
            sql_data_all
            (
                " AND "
                , 'K'
                , 1
                , ""
            )
            + (1 == i_lock ? z.db_o.lock2_s : "");
    }
    /// <summary>
    /// Returns one SQL fragment: the current separator, then "name=" when `i_name` is 1, then the
    /// value from `z.sql_data`. After the first emitted fragment, `o_sep_s` becomes `i_sep_s`, so
    /// later fragments are joined by it.
    /// </summary>
    private string sql_data
    (
        ref string o_sep_s
        , ic_data i_data_o
        , string i_sep_s
        , int i_name
        , string i_chg_s
    )
    {
        string sep_s = o_sep_s;
        // For a CHANGE in an INPUT program, a field equal to its saved value yields "" and leaves
        // the separator untouched. This way unchanged fields do not shift the joining.
        if ("CHANGE" == i_chg_s && "INPUT" == program_s)
        {
            if (i_data_o.data_s == i_data_o.data_save_s) return "";
            if (i_data_o.compare_save(i_data_o.data_s, z)) return "";
        }
        o_sep_s = i_sep_s;
        // A field of type "E" with empty data is written with " IS " instead of "=".
        string equal_s = ("E" == i_data_o.type1_s && "" == i_data_o.data_s) ? " IS " : "=";
        return sep_s + (1 == i_name ? 
            z.dot_string(i_data_o.name_s) + equal_s : "")
            + z.sql_data(i_data_o, "");
    }
    /// <summary>
    /// Concatenates `sql_data` fragments for the fields whose `mark1_c` equals `i_mark_c`. Both
    /// loops start at index 1, and one `sep_s` is shared so that only the first fragment gets the
    /// leading " ".
    /// </summary>
    private string sql_data_all
    (
        string i_sep_s
        , char i_mark_c
        , int i_name
        , string i_chg_s
    )
    {
        string a_s = "";
        string sep_s = " ";
        int i;
        // For mark 'K', key fields in `set_a` come before those in `data_a`.
        if ('K' == i_mark_c)
        {
            for (i = 1; i < set_a.Count; i++)
                if ('K'== ((ic_data)set_a[i]).mark1_c)
                    a_s += sql_data
                    (
                        ref sep_s
                        , (ic_data)set_a[i]
                        , i_sep_s
                        , i_name
                        , i_chg_s
                    );
        }
        for (i = 1; i < data_a.Count; i++)
        {
            if (i_mark_c == ((ic_data)data_a[i]).mark1_c)
                a_s += sql_data
                (
                    ref sep_s
                    , (ic_data)data_a[i]
                    , i_sep_s
                    , i_name
                    , i_chg_s
                );
        }
        return a_s;
    }
    /// <summary>
    /// Builds a program bound to `z`. It creates its reader, writer, directory, section and
    /// keyboard helpers on `z`, and seeds `etc_a`, `data_a`, `set_a` and the 77-wide message field.
    /// When `i_program_o` is given, it copies that program's login id, password and security flag.
    /// </summary>
    public ic_program
    (
        ic_z i_z
        , ic_program i_program_o
    )
    {
        sw_sql_ix[0] = sw_sql_ix[1] = sw_sql_ix[2] = sw_sql_ix[3] = sw_sql_ix[4] = 0;
        control_ix[C_3] = 2;    //change is offered once a non-key DATA field is read
        text_sx = new string[7];
        opt_org_sx = new string[7];
        z = i_z;

        read1_o = new ic_read(z);
        read2_o = new ic_read(z);
        write1_o = new ic_write(z);
        write2_o = new ic_write(z);
        dir_o = new ic_dir(z);
        dir_dir_o = new ic_dir_dir(z);
        section_o = new ic_section(z);
        // The order of the `etc_a` adds fixes each entry's index. Constants such as `JUDGE` and
        // `COLOR` rely on it (see `etc_a[JUDGE]` and `etc_a[COLOR]`), so entries must not be
        // reordered.
        etc_a.Add(new ic_data(" BEGIN", z));
        keyboard_o = new ic_keyboard(z);

        data_a.Add(new ic_data("_START", z));
        ((ic_data)data_a[0]).length0 = 1;
        ((ic_data)data_a[0]).length1 = 1;
        ((ic_data)data_a[0]).title_s = "_START";

        etc_a.Add(new ic_data(" STOP_BEFORE", z));
        etc_a.Add(new ic_data(" STOP_AFTER", z));
        etc_a.Add(new ic_data("_END", z));
        etc_a.Add(new ic_data(" SQL", z));
        etc_a.Add(new ic_data(" COLOR", z));
        etc_a.Add(new ic_data(" JUDGE","","9",2,1,1,1,0,z));
        ((ic_data)etc_a[JUDGE]).title_s = " JUDGE";

        ((ic_data)z.security_a[PASSWORD]).type2_c = '*';
        set_a.Add(new ic_data("_DUMMY", "", "!", 2, 1, 2, 2, 0, z));
        msg_data_o = new ic_data(z);
        msg_data_o.length0 = 77;
        msg_data_o.length1 = 77;
        // Copying `sw_security_b` carries a completed login into the new program.
        if(null!=i_program_o)
        {
            login_password_s=i_program_o.login_password_s;
            login_id_s=i_program_o.login_id_s;
            sw_security_b=i_program_o.sw_security_b;
        }
    }

    /// <summary>
    /// With `i_sw` other than 1, it first checks the person and password against _I_SECURITY_TABLE.
    /// With `i_sw` 1 it goes straight to the menu permission checks. A true result means both
    /// passed; the error count has then been reset and `sw_security_b` set.
    /// </summary>
    private bool password(int i_sw)
    {
        int sw_cnt = 0;
        string pwd_s = "";
        // Usage date and computer, stamped by every UPDATE below.
        string set_s =
            "ZZZZ_USE_DATE=" + z.db_o.date_value_s +
            ",ZZZZ_USE_COMPUTER=" + z.sql_char(z.computer_s);
        string pass_s;
        if (1 == i_sw)
        {
        }
        else
        {
            // The columns land in `sql_a` as 0 password, 1 security mark, 2 person name, 3
            // permission, 4 status and 5 error count. The status holds the begin date if it is in
            // the future, the end date if it has passed, 'LIMIT' once the password limit date has
            // passed, and blank otherwise.
            if
            (
                0 != z.sql_o.sql_dbo_zzzz
                (
                    "SELECT ZZZZ_PASSWORD" +
                    ",ZZZZ_SECURITY_MARK" +
                    ",ZZZZ_PERSON_NAME" +
                    ",ZZZZ_PERMISSION" +
                    ",CASE WHEN ZZZZ_BEGIN_DATE>" + z.db_o.date8_select_s +
                    " THEN ZZZZ_BEGIN_DATE " +
                    " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" +
                    z.db_o.date8_select_s +
                    " THEN ZZZZ_END_DATE" +
                    " WHEN ZZZZ_PASSWORD_LIMIT_DATE!=' ' AND ZZZZ_PASSWORD_LIMIT_DATE<" +
                    z.db_o.date8_select_s +
                    " THEN 'LIMIT'" +
                    " ELSE ' ' END" +
                    ",ZZZZ_ERROR_COUNT" +
                    " FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_TABLE" +
                    " WHERE ZZZZ_PERSON=" +
                    z.sql_char(((ic_data)z.security_a[PERSON]).data_s) +
                    " AND ZZZZ_SECURITY_MARK IN(' ','ADMIN')" +
                    " AND Z_CANCEL IS NULL"
                )
            )
            {
                return false;
            }
            // Exactly one matching row is required.
            if (1 != z.db_record_cnt) return false;
            display
            (
                "LIMIT" == (string)z.sql_o.sql_a[4] ?
                    "Change Password"
                    : "" != (string)z.sql_o.sql_a[4] ?
                        "Person " + z.datetime_edit
                        (
                            (string)z.sql_o.sql_a[4]
                            , 1
                        ) : ""
                , 2
                , 10 + ((ic_data)z.security_a[PASSWORD]).column
                + z.txt_password_cnt
                , 17
                , ""==(string)z.sql_o.sql_a[4] ? 'N' : 'R'
            );
            // An error count that cannot be read is treated as 5.
            if (!z.to_int(ref sw_cnt, (string)z.sql_o.sql_a[5], '+')) sw_cnt = 5;
            // At 5 errors, or once the password limit has passed, it runs process ZZZZ010121 with
            // the person as its argument.
            if (5 == sw_cnt || "LIMIT" == (string)z.sql_o.sql_a[4])
                z.process_i
                (
                    "ZZZZ010121"
                    , "ZZZZ_ARG_PERSON=" + z.arg_set(((ic_data)z.security_a[PERSON]).data_s)
                    , "REAL"
                );
            display
            (
                0 < sw_cnt ? 
                    (string)z.sql_o.sql_a[5] + "/5"
                    : ""
                , 2
                , 6 + ((ic_data)z.security_a[PASSWORD]).column + z.txt_password_cnt
                , 3
                , 5 > sw_cnt ? 'N' : 'R'
            );
            // Five or more errors, or any non-blank status, rejects the login before the password
            // is compared.
            if (4 < sw_cnt) return false;
            if ("" != (string)z.sql_o.sql_a[4]) return false;
            pwd_s = ic_password.pwd
            (
                ((ic_data)z.security_a[PERSON]).data_s
                , z.setup_s
                , ((ic_data)z.security_a[PASSWORD]).data_s
            );
            // The stored value is padded with spaces to 16 characters before comparison. For
            // example, a 10-character value gains 6 spaces.
            pass_s = (string)z.sql_o.sql_a[0];
            while (pass_s.Length < 16) pass_s += " ";
            if (pwd_s != pass_s)
            {
                // The stored count is raised only while below 5. The shown count always moves up,
                // so a stored 4 displays "5/5" in brush 'R'.
                if (5 > sw_cnt)
                {
                    z.sql_o.sql_dbo_zzzz
                    (
                        "UPDATE " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_TABLE SET "
                        + set_s
                        + ",ZZZZ_ERROR_COUNT=ZZZZ_ERROR_COUNT+1"
                        + " WHERE ZZZZ_PERSON=" +
                        z.sql_char(((ic_data)z.security_a[PERSON]).data_s)
                    );
                }
                sw_cnt = sw_cnt + 1;
                display
                (
                    "" + sw_cnt + "/5"
                    , 2
                    , 6 + ((ic_data)z.security_a[PASSWORD]).column + z.txt_password_cnt
                    , 3
                    , 5 > sw_cnt ? 'N' : 'R'
                );
                return false;
            }
            else
            {
                sw_cnt = 0;
            }
            // The security mark ADMIN sets the admin level; a blank mark sets the normal level.
            if
            (
                "ADMIN" == (string)z.sql_o.sql_a[1]
            )
            {
                z.sw_security = z.SECURITY_ADMIN;
            }
            else
            {
                z.sw_security = z.SECURITY_ON;
            }
            z.permission_s = (string)z.sql_o.sql_a[3];
            z.person_name_s = (string)z.sql_o.sql_a[2];
            if (z.person_s != ((ic_data)z.security_a[PERSON]).data_s)
            {
                z.person_s = ((ic_data)z.security_a[PERSON]).data_s;
            }
            display(z.person_name_s, 1, 1, 16, 'N');
            z.pass_date_s = z.datetime(DateTime.Now, 0).Substring(0, 8);
        }
        // Menu security "P", or "J" while `test_s` is TEST, skips all job checks.
        if (
                "P" == z.menu_security_s ||
                (
                    "J" == z.menu_security_s &&
                    "TEST" == z.test_s
                )
        )
        {
            //無条件
        }
        else
        if ("A" == z.menu_security_s)
        {
            // Menu security "A" requires an admin whose permission matches the menu's, or where
            // either side is ZZZZ.
            if
            (
                z.SECURITY_ADMIN == z.sw_security &&
                (
                    z.menu_permission_s == z.permission_s ||
                    "ZZZZ" == z.menu_permission_s ||
                    "ZZZZ" == z.permission_s
                )
            )
            {
            }
            else
            {
                return false;
            }
        }
        else
        if
        (
            z.SECURITY_ADMIN == z.sw_security &&
            (
                "ZZZZ" == z.menu_permission_s ||
                z.menu_permission_s == z.permission_s
            )
        )
        {
        }
        else
        {
            // Non-admins, and admins without a matching permission, need a job row for this
            // person. Without one, a group row linking the person to the job is needed.
            if
            (
                0 != z.sql_o.sql_dbo_zzzz
                (
                    "SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z.db_o.date8_select_s +
                    " THEN ZZZZ_BEGIN_DATE " +
                    " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" +
                    z.db_o.date8_select_s +
                    " THEN ZZZZ_END_DATE" +
                    " ELSE ' ' END" +
                    " FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_JOB_TABLE" +
                    " WHERE ZZZZ_PERSON=" +
                    z.sql_char(((ic_data)z.security_a[PERSON]).data_s) +
                    " AND ZZZZ_JOB=" + z.sql_char(z.job_s) +
                    " AND Z_CANCEL is NULL "
                )
            )
            {
                return false;
            }
            else
            if (1 > z.db_record_cnt)
            {
                if
                (
                    0 != z.sql_o.sql_dbo_zzzz
                    (
                        "SELECT CASE WHEN ZZZZ_BEGIN_DATE>" + z.db_o.date8_select_s +
                        " THEN ZZZZ_BEGIN_DATE " +
                        " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<" +
                        z.db_o.date8_select_s +
                        " THEN ZZZZ_END_DATE" +
                        " ELSE ' ' END" +
                        ",G2.ZZZZ_GROUP" +
                        " FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_TABLE G2" +
                        "," + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_JOB_TABLE G3" +
                        " WHERE ZZZZ_PERSON=" +
                        z.sql_char(((ic_data)z.security_a[PERSON]).data_s) +
                        " AND ZZZZ_JOB=" + z.sql_char(z.job_s) +
                        " AND G2.ZZZZ_GROUP=G3.ZZZZ_GROUP" +
                        " AND G2.Z_CANCEL IS NULL" +
                        " AND G3.Z_CANCEL IS NULL" +
                        " ORDER BY 1"
                    )
                )
                {
                    return false;
                }
                else
                if (1 > z.db_record_cnt)
                {
                    return false;
                }
                // Only the first group row is checked, ordered by its status column. A non-blank
                // status shows the date and rejects.
                if ("" != (string)z.sql_o.sql_a[0])
                {
                    display
                    (
                        "Group " + z.datetime_edit
                            (
                                (string)z.sql_o.sql_a[0]
                                , 1
                            )
                        , 2
                        , 10 + ((ic_data)z.security_a[PASSWORD]).column + z.txt_password_cnt
                        , 17
                        , 'R'
                    );
                    return false;
                }
                z.sql_o.sql_dbo_zzzz
                (
                    "UPDATE " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_TABLE SET "
                    + set_s
                    + " WHERE ZZZZ_PERSON=" +
                    z.sql_char(((ic_data)z.security_a[PERSON]).data_s) +
                    " AND ZZZZ_GROUP=" +
                    z.sql_char((string)z.sql_o.sql_a[1])
                );
            }
            else
            {
                if ("" != (string)z.sql_o.sql_a[0])
                {
                    display
                    (
                        "Job " + z.datetime_edit
                            (
                                (string)z.sql_o.sql_a[0]
                                , 1
                            )
                        , 2
                        , 10 + ((ic_data)z.security_a[PASSWORD]).column + z.txt_password_cnt
                        , 17
                        , 'R'
                    );
                    return false;
                }
                z.sql_o.sql_dbo_zzzz
                (
                    "UPDATE " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_JOB_TABLE SET "
                    + set_s
                    + "  WHERE ZZZZ_PERSON=" +
                    z.sql_char(((ic_data)z.security_a[PERSON]).data_s) +
                    " AND ZZZZ_JOB=" + z.sql_char(z.job_s)
                );
            }
        }
        // Success resets the error count to 0.
        z.sql_o.sql_dbo_zzzz
        (
            "UPDATE " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_TABLE SET "
            + set_s
            + ",ZZZZ_ERROR_COUNT=0"
            + " WHERE ZZZZ_PERSON=" +
            z.sql_char(((ic_data)z.security_a[PERSON]).data_s)
        );
        paint_list_o.remove(2);
        sw_security_b = true;
        return true;
    }

    /// <summary>
    /// Takes the database time, formats it, keeps 16 characters, and draws it at row 1, column 62.
    /// </summary>
    public void display_time()
    {
        z.time_s = z.datetime_edit(z.sql_o.sql_time(), 1).Substring(0, 16);
        display(z.time_s, 1, 62, 16, 'N');
    }

    public void set_record_cnt_first()
    {
        set_record_cnt(0);
    }

    public void set_record_cnt()
    {
        set_record_cnt(1);
    }

    /// <summary>
    /// The base count is `form_max` * (`page_now` - 1) + `line_now`. Mode 0 resets the line and
    /// column counters to 1; otherwise the position inside the repeat block is added. For example,
    /// `form_max` 10, page 2, `line_now` 3, `line_cnt` 2, `column_cnt` 2 and `line_occurs` 5 give
    /// 13 + 1 + 5 = 19.
    /// </summary>
    private void set_record_cnt(int i_sw)
    {
        record_cnt = form_max * (page_now - 1) + line_now;
        if (0 == i_sw)
        {
            line_cnt = column_cnt = 1;
        }
        else
        {
            record_cnt = record_cnt + (line_cnt - 1) + ((column_cnt - 1) * line_occurs);
        }
    }
    /// <summary>
    /// Runs the COLOR section only for the DATA, SQL and START kinds, and returns 0 for the others.
    /// Tracing is switched off for the run. The kind, `real_test_s` and the trace switch are
    /// restored afterwards, so the section's changes to them do not leak out.
    /// </summary>
    public int section_color()
    {
        if ("DATA" != now_kind_s 
            && "SQL" != now_kind_s 
            && "START" != now_kind_s) return 0;
        string save_now_kind_s = now_kind_s;
        string save_real_test_s = z.real_test_s;
        string save_sw_trace_s = z.sw_trace_s;
        now_kind_s = "COLOR";
        z.sw_trace_s = "0";
        int color = section_o.section(now_kind_s, (ic_data)etc_a[COLOR]);
        now_kind_s = save_now_kind_s;
        z.real_test_s = save_real_test_s;
        z.sw_trace_s = save_sw_trace_s;
        return color;
    }
    public bool scroll_set(ref int o_x, ref int o_y)
    { 
        if (1 == sw_y_scroll)
        {
            if (o_y < scroll_y_line_top) return true;
            o_y = o_y - scroll_y_offset;
            if (o_y < scroll_y_line_top) return false;
        }
        if (0 == sw_x_scroll) return true;
        // Only points below `click_set_bottom` are shifted by the horizontal offset.
        if (o_y <= click_set_bottom) return true;
        o_x = o_x - scroll_x_offset;
        if (o_x > form_x_max) return false;
        return true;
    }
    /// <summary>
    /// Reads a KEEP value and its cancel mark; a cancelled row counts only with i_cancelled_b.
    /// </summary>
    public int get_keep(string i_name_s, bool i_cancelled_b = false)
    {
        // The row is keyed by this computer and the name, and its two columns are left in `sql_a`,
        // which `set_keep` reads next.
        return z.sql_o.sql_dbo_zzzz_real_test
        (
            "SELECT ZZZZ_KEEP,Z_CANCEL FROM " + z.sql_o.m_real_dbo_zzzz() + "_KEEP_TABLE" +
            " WHERE ZZZZ_COMPUTER=" +
            z.sql_char(z.computer_s) +
            " AND ZZZZ_NAME=" +
            z.sql_char(i_name_s) +
            (i_cancelled_b ? "" : " AND Z_CANCEL IS NULL")
        );
    }
    /// <summary>
    /// Reads the row, counting cancelled rows too. Two values in `sql_a` are taken as an existing
    /// row to update, and anything else as a missing row to insert. A non-zero SQL status returns
    /// false.
    /// </summary>
    public bool set_keep
    (
        string i_name_s
        , string i_data_s
    )
    {
        get_keep(i_name_s, true);
        if (2 != z.sql_o.sql_a.Count)
        {
            if
            (
                0 != z.sql_o.sql_dbo_zzzz_real_test
                (
                    "INSERT INTO " + z.sql_o.m_real_dbo_zzzz() + "_KEEP_TABLE(" + z.z_insert_name() +
                    ",ZZZZ_COMPUTER" +
                    ",ZZZZ_NAME" +
                    ",ZZZZ_KEEP" +
                    ")VALUES(" + z.z_insert_value() +
                    "," + z.sql_char(z.computer_s) +
                    "," + z.sql_char(i_name_s) +
                    "," + z.sql_char(i_data_s) +
                    ")"
                )
            )
            {
                return false;
            }
        }
        else
        {
            if
            (
                0 != z.sql_o.sql_dbo_zzzz_real_test
                (
                    "UPDATE " + z.sql_o.m_real_dbo_zzzz() + "_KEEP_TABLE SET " +
                    z.z_update
                    (
                        "" == (string)z.sql_o.sql_a[1] ? "CHANGE" : "ADD"
                        , ""
                    ) +
                    ",ZZZZ_KEEP=" +
                    z.sql_char(i_data_s) +
                    " WHERE ZZZZ_COMPUTER=" +
                    z.sql_char(z.computer_s) +
                    " AND ZZZZ_NAME=" +
                    z.sql_char(i_name_s)
                )
            )
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Evaluates a name, or two names joined by + - * /, as an integer, with -1 meaning failure.
    /// A right operand of zero with '/' gives -1 too. Results below zero become 0, so for
    /// example 3-5 gives 0.
    /// </summary>
    private int repeat(string i_s)
    {
        char[] split = new Char[]{'+','-','*','/'};
        int op = 0;
        int i = 0;
        int j = 0;
        string[] data;
        string value_s = "";
        char dummy_c = ' ';

        // The first operator found decides the operation. Splitting on all four operators means
        // "A-B-C" gives three parts and returns -1.
        if (-1 != (op = i_s.IndexOfAny(split)))
        {
            data = i_s.Split(split);
            if (2 != data.Length) return -1;
            if (!set_data(ref value_s, ref dummy_c, data[0])) return -1;
            if (!z.to_int(ref i, value_s.Trim(), '+')) return -1;
            if (!set_data(ref value_s, ref dummy_c, data[1])) return -1;
            if (!z.to_int(ref j, value_s.Trim(), '0')) return -1;
            // For example, names holding 7 and 2 give 9, 5, 14 and 3 for + - * / respectively.
            if ('+' == i_s[op]) i = i + j;
            else if ('-' == i_s[op]) i = i - j;
            else if ('*' == i_s[op]) i = i * j;
            else if (0 == j) return -1;
            else i = i / j;
            // The clamp to 0 applies only to the two-operand form.
            if (0 > i) i = 0;
        }
        else
        {
            if (!set_data(ref value_s, ref dummy_c, i_s)) return -1;
            if (!z.to_int(ref i, value_s.Trim(), '+')) return -1;
        }
        return i;
    }
    /// <summary>
    /// Runs a section of kind `i_kind_s` over `etc_a`. It saves and restores the current kind, list
    /// and count, but `z.set_s` keeps the value set here.
    /// </summary>
    public int section(string i_kind_s, int i_cnt)
    {
        save_now_kind_s = now_kind_s;
        save_now_a = now_a;
        save_now_cnt = now_cnt;
        now_kind_s = i_kind_s;
        now_a = etc_a;
        now_cnt = i_cnt;
        z.trace(0, "*=*=*(" + now_kind_s + ")*=*=*");
        z.set_s = ("SET" == now_kind_s)?"S" : "";
        int sw = section_o.section();
        now_kind_s = save_now_kind_s;
        now_a = save_now_a;
        now_cnt = save_now_cnt;
        return sw;
    }

    public void set_line_column()
    {
        line = line_start + (line_offset * (line_cnt - 1));
        column = column_offset * (column_cnt - 1);
    }
    /// <summary>
    /// Applies to MAST tables with key names listed in `program_name_key_s`. It finds every other
    /// table holding all those columns and fails with "1_TABLE(name) COUNT(n)" when one of them has
    /// live rows matching the current key values. It returns 0 when there is nothing to check.
    /// </summary>
    private int table_1()
    {
        string sql_s = "";
        ArrayList a;
        if ("" == program_name_key_s) return 0;
        // The local `data_a` hides the field only here; `sql_data_all` still reads the field's key
        // values.
        string[] data_a = program_name_key_s.Split(',');
        z.edit(ref sql_s, table_s);
        z.sql_o.define_table(sql_s, usr_s);
        if ("MAST" != z.sql_o.table_mast_work_s) return 0;
        sql_s =
            "SELECT ZZZZ_NAME FROM " + z.sql_o.table_top_sys_s +
            "ZZZZ_SYS_MAST_" + z.sql_o.table_permission_s + "_OBJECT_VIEW O" +
            " WHERE ZZZZ_KIND='TABLE'" +
            " AND ZZZZ_NAME<>" +
            z.sql_char(z.sql_o.table_name_s);
        // Each key name adds one EXISTS test, so a table qualifies only if it has every key
        // column.
        for (int i = 0; i < data_a.Length; i++)
        {
            sql_s +=
                " AND EXISTS(SELECT ZZZZ_NAME FROM " + z.sql_o.table_top_sys_s +
                "ZZZZ_SYS_MAST_" + z.sql_o.table_permission_s +
                "_COLUMN_VIEW C WHERE C.ZZZZ_DATA_NAME=" +
                z.sql_char(data_a[i]) +
                " AND C.ZZZZ_NAME=O.ZZZZ_NAME)";
        }
        a = new ArrayList();
        // A query failure is copied into `z.sw_err` and returned.
        if (z.SW_OFF != (rc = z.sql_o.sql_usr(
                a,
                sql_s,
                z.inp_out_s)))
        {
            z.sw_err = rc;
            return rc;
        }
        for (int i = 0; i < a.Count; i++)
        {
            sql_s =
                "SELECT COUNT(*) FROM " + z.sql_o.table_top_s +
                a[i] +
                " WHERE Z_CANCEL IS NULL AND " +
                sql_data_all
                (
                    " AND "
                    , 'K'
                    , 1
                    , ""
                );
            if (z.SW_OFF != (rc = z.sql_o.sql_usr(sql_s, z.inp_out_s)))
            {
                z.sw_err = rc;
                return rc;
            }
            // Any count other than "0" means the key is still in use in that table.
            if ("0" != (string)z.sql_o.sql_a[0])
            {
                z.err_s =
                    "1_TABLE(" + a[i] + ") COUNT(" +
                    z.sql_o.sql_a[0] + ")";
                z.sw_err = z.SW_ERROR;
                return z.sw_err;
            }
        }
        return 0;
    }
}
