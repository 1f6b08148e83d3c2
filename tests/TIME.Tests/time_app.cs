using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

// TIME behind the licence check. time.Main reads the option file first and takes every later step
// inline, so a run here starts as Main starts, sets the fields ic_z.option sets from the option file
// (lang_system, server, system DEMO, P15, setup, encoded passwords), and then takes time.cs's own
// steps after the option file, in its order, through the same ic_z, ic_cgi, ic_program and
// ic_section members (003_part/src/time.cs from "argument" to "error").
public class time_app
{
    public ic_z z = new ic_z();
    string opt_s = "ALL";

    public time_app()
    {
        z.jobg_begin_time_s = z.datetime(DateTime.Now, 0);
        z.person_s = " (TIME)";
        z.common_counter();
        z.lang_system_s = "EN";
        z.server_name_s = Environment.MachineName.ToUpper();
        z.system_s = "DEMO";
        z.set_db_soft("P15");
        z.setup_s = "SETUP";
        z.password_real_s = password("realpw", "_PASSWORD_REAL");
        z.password_test_s = password("testpw", "_PASSWORD_TEST");
        Directory.CreateDirectory("/home/I/TMP/DEMO.I/REAL");    // the working folder TIME expects
    }

    string password(string i_s, string i_kind_s)
    {
        return (string)typeof(ic_z).Assembly.GetType("ic_password").GetMethod("pwddb", new[] { typeof(string), typeof(string), typeof(ic_z), typeof(string) })
            .Invoke(null, new object[] { i_s, i_kind_s, z, "IN" });
    }

    // A batch start: language EN, REAL, system DEMO, hh mm, a 10-character job code and the option.
    public bool batch(string i_job_s, string i_opt_s)
    {
        z.lang_system_s = z.lang_s = "EN";
        z.test_s = "REAL";
        z.hh_s = "07";
        z.mm_s = "30";
        z.jobg_job_s = z.job_s = i_job_s;
        opt_s = i_opt_s;
        return run();
    }

    // A CGI start for system DEMO: ic_cgi.begin on PATH_INFO, then the one step it names.
    public bool cgi(string i_pathinfo_s)
    {
        z.job_s = "CGI";
        if (!new ic_cgi(z).begin(i_pathinfo_s, new[] { "DEMO" })) return end(false);
        opt_s = ("TEST" == z.test_s) ? "TRACE" : "ONE";
        return run();
    }

    bool run()
    {
        z.program_list_o = new ic_program_list(z);
        z.program_c = 'T';
        z.path_s = z.server_tmp_path();
        if (0 != z.change_dir(z.path_s)) return end(false);
        string jobg_s = z.job_s;
        if (!z.program_o.read_etc()) return error();
        if ("TRACE" == opt_s || "TEST" == z.test_s) { z.sw_trace_s = "1"; z.trace(0, "TIME_TRACE(" + z.job_s + ")"); }
        ArrayList menu_a = new ArrayList();
        string m_s = z.job_s;
        string work_s = "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_MENU_TABLE " +
            "WHERE ZZZZ_LANG='" + z.lang_system_s + "' AND ZZZZ_MENU0='" + m_s.Substring(0, 4) + "' AND ZZZZ_MENU1='" + m_s.Substring(4, 2) +
            "' AND ZZZZ_MENU2='" + m_s.Substring(6, 2) + "' AND ZZZZ_MENU3" + (("ALL" == opt_s) ? ">" : "") + "='" + m_s.Substring(8, 2) + "' " +
            (("TRACE" == opt_s) ? "" : " AND ZZZZ_TEST IN(' '" + (("TEST" == z.test_s) ? ",'TEST')" : ")")) + " AND Z_CANCEL IS NULL ORDER BY ZZZZ_MENU3";
        if (0 != z.sql_o.sql_dbo_zzzz(menu_a, work_s)) return error();
        if (0 == z.db_record_cnt) { z.err_s = "JOB NOT FOUND(" + z.job_s + ")"; return error(); }
        z.program_list_o.add_last();
        for (int i = 0; menu_a.Count > i; i += 2)
        {
            z.begin_time_s = z.datetime(DateTime.Now, 0);
            z.program_list_o.del_last();
            z.program_list_o.add_last();
            z.real_test_s = z.test_s;
            z.job_s = m_s.Substring(0, 8) + menu_a[i];
            z.job_name_s = (string)menu_a[i + 1];
            if ("" == z.jobg_begin_job_s) { z.jobg_begin_job_s = z.job_s; z.jobg_begin_menu_s = z.job_name_s; }
            z.update_time("RUN", "");
            if (0 == i) z.time_send("", z.jobg_job_s, "BEGIN", opt_s);
            z.insert_time_log("", z.job_s, "START", z.job_name_s);
            if (!z.read_program() || !z.program_o.fetch() || 0 != z.program_o.section("BEGIN", z.program_o.BEGIN)) return error();
            z.use_job(1);
            z.insert_time_log(z.begin_time_s, z.job_s, "STOP", z.job_name_s);
            if ("ALL" != opt_s) break;
        }
        z.job_s = jobg_s;
        z.update_time("", "");
        z.time_send(z.jobg_begin_time_s, z.job_s, "END", opt_s);
        z.err_s = "";
        return end(true);
    }

    bool error()
    {
        z.end_time_s = z.datetime(DateTime.Now, 0);
        string err_sub_s = z.set_form_length(z.err_s + " " + z.err2_s + " " + z.err3_s, 200);
        z.update_time("ERROR", err_sub_s);
        z.trace(1, "(ERROR):" + err_sub_s);
        z.time_send(z.jobg_begin_time_s, z.job_s, "ERROR", err_sub_s);
        return end(false);
    }

    bool end(bool i_b)
    {
        z.cgi_end();
        return i_b;
    }

    const string M = "i_demo_real_mast_zzzz.";

    // A job group's steps 01, 02, ... (menu rows "Step 01", ...), one program line each, with no
    // time rows left from an earlier run.
    public static void steps(string i_group_s, string i_kind_s, params string[] i_lines_sx)
    {
        db.scalar("DELETE FROM " + M + "zzzz_i_menu_table WHERE zzzz_menu0||zzzz_menu1||zzzz_menu2=@p0;"
            + "DELETE FROM " + M + "zzzz_i_program_table WHERE zzzz_job LIKE @p0||'%';"
            + "DELETE FROM " + M + "zzzz_i_time_log_table WHERE zzzz_job LIKE @p0||'%' OR zzzz_job=' ';"
            + "DELETE FROM " + M + "zzzz_i_time_table WHERE zzzz_job LIKE @p0||'%' OR zzzz_job=' '", i_group_s);
        for (int i = 0; i < i_lines_sx.Length; i++)
            db.scalar("INSERT INTO " + M + "zzzz_i_menu_table(zzzz_lang,zzzz_menu0,zzzz_menu1,zzzz_menu2,zzzz_menu3,zzzz_permission,zzzz_program_kind,zzzz_menu)"
                + " VALUES('EN',substr(@p0,1,4),substr(@p0,5,2),substr(@p0,7,2),@p1,substr(@p0,1,4),@p2,'Step '||@p1);"
                + "INSERT INTO " + M + "zzzz_i_program_table(zzzz_job,zzzz_seq,zzzz_program) VALUES(@p0||@p1,1,@p3)",
                i_group_s, (i + 1).ToString("d2"), i_kind_s, i_lines_sx[i]);
    }

    // The time log of jobs starting with i_job_s, in order: "kind job text" a row.
    public static string log(string i_job_s)
    {
        return db.scalar("SELECT string_agg(trim(zzzz_kind||' '||zzzz_job)||' '||zzzz_log, '|' ORDER BY z_add) FROM "
            + M + "zzzz_i_time_log_table WHERE zzzz_job LIKE @p0||'%'", i_job_s) as string;
    }

    // The status row of a start slot: "status|run job|begin job|begin menu|end time set|error".
    public static string status(string i_job_s)
    {
        return (string)db.scalar("SELECT zzzz_status||'|'||zzzz_run_job||'|'||zzzz_begin_job||'|'||zzzz_begin_menu||'|'||(zzzz_end_time<>' ')::text||'|'||trim(zzzz_error) FROM "
            + M + "zzzz_i_time_table WHERE zzzz_job=@p0", i_job_s);
    }

    [DllImport("libc")] static extern int dup(int i_fd);
    [DllImport("libc")] static extern int dup2(int i_fd, int i_fd2);

    // What the program writes to its standard output (file descriptor 1), as a web server reads it.
    public static string stdout(Action i_a)
    {
        string file_s = Path.GetTempFileName();
        TextWriter out_o = Console.Out;
        int save = dup(1);
        using (FileStream f_o = new FileStream(file_s, FileMode.Truncate))
        {
            dup2((int)f_o.SafeFileHandle.DangerousGetHandle(), 1);
            try { i_a(); }
            finally { Console.Out.Flush(); dup2(save, 1); Console.SetOut(out_o); }
        }
        string page_s = File.ReadAllText(file_s);
        File.Delete(file_s);
        return page_s;
    }
}
