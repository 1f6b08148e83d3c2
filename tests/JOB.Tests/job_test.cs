using System;
using System.Threading;
using Xunit;

// Job mode ('J'): the program read from the tables, behind the licence check.
public class job_test : job_rows
{
    [Fact]
    public void job_program_from_the_table_runs_under_its_permission()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd01_t; RESET ROLE");
        db.scalar("DELETE FROM " + M + "zzzz_i_use_table WHERE zzzz_job='ABCD010101'");
        program("ABCD010101", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}",
            "=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('?NAME?')};");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010101"), app_o.z.err_s);
            app_o.type("table job");
            app_o.key("Return");
            Assert.Equal("table job", screen.wait<object>("table job", () => db.scalar("SELECT name FROM i_demo_real_mast_abcd.abcd01_t")));
            app_o.key("Escape");
            Assert.Equal(1, screen.wait<object>(1, () => db.scalar("SELECT sum(zzzz_use)::int FROM " + M + "zzzz_i_use_table WHERE zzzz_job='ABCD010101'")));
        }
    }

    // ABCD010105 is an alias (COPY2 ZZZZZZZZZZ) of ABCD010106, whose COPY1 job ABCD010107 adds lines.
    [Fact]
    public void alias_and_copy_jobs_join_into_one_program()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd01_t; RESET ROLE");
        program("ABCD010105", "INPUT", "X");
        program("ABCD010106", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}");
        program("ABCD010107", "INPUT", "X", "=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('?NAME?')};");
        db.scalar("UPDATE " + M + "zzzz_i_menu_table SET zzzz_copy1='ABCD010106', zzzz_copy2='ZZZZZZZZZZ' WHERE zzzz_menu3='05' AND zzzz_menu0='ABCD';"
            + "UPDATE " + M + "zzzz_i_menu_table SET zzzz_copy1='ABCD010107' WHERE zzzz_menu3='06' AND zzzz_menu0='ABCD'");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010105"), app_o.z.err_s);
            app_o.type("copied");
            app_o.key("Return");
            Assert.Equal("copied", screen.wait<object>("copied", () => db.scalar("SELECT name FROM i_demo_real_mast_abcd.abcd01_t")));
        }
    }

    // A switch row (ZZZZ_%) keeps the lines marked %SW+ and drops those marked %SW-.
    [Fact]
    public void etc_switch_selects_lines_and_a_version_mismatch_stops_the_job()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd01_t; RESET ROLE;"
            + "INSERT INTO " + M + "zzzz_etc_table(zzzz_key1,zzzz_key2,zzzz_etc) VALUES('ZZZZ_%','SWON','+') ON CONFLICT DO NOTHING");
        program("ABCD010108", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}",
            "%SWON+=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('on')};", "%SWON-=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('off')};");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010108"), app_o.z.err_s);
            app_o.type("x");
            app_o.key("Return");
            Assert.Equal("on", screen.wait<object>("on", () => db.scalar("SELECT string_agg(name,',') FROM i_demo_real_mast_abcd.abcd01_t")));
        }
        db.scalar("UPDATE " + M + "zzzz_etc_table SET zzzz_etc='7' WHERE zzzz_key2='ZZZZ_VERSION1'");
        try
        {
            using (menu_app app_o = new menu_app())
            {
                Assert.False(app_o.job("ABCD010108"));
                Assert.Equal("@ZZZZ_VERSION1(7) != 6 UNMATCH", app_o.z.err_s);
            }
        }
        finally { db.scalar("UPDATE " + M + "zzzz_etc_table SET zzzz_etc='6' WHERE zzzz_key2='ZZZZ_VERSION1'"); }
    }

    // An error in a REAL job is shown and written to ZZZZ_I_ERROR_TABLE.
    [Fact]
    public void job_error_is_logged_in_the_error_table()
    {
        db.scalar("DELETE FROM " + M + "zzzz_i_error_table WHERE zzzz_job='ABCD010109'");
        program("ABCD010109", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}", "=FOO{1};");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010109"), app_o.z.err_s);
            app_o.type("x");
            app_o.key_ok("Return");
            Assert.Contains("COMMAND[FOO] NOT FOUND", screen.wait<object>(1L, () => db.scalar("SELECT count(*) FROM " + M + "zzzz_i_error_table WHERE zzzz_job='ABCD010109'")) + " "
                + db.scalar("SELECT zzzz_error FROM " + M + "zzzz_i_error_table WHERE zzzz_job='ABCD010109'"));
        }
    }
}

// Menu mode ('M'): /home/I/BIN/I6_MENU.TXT with SQL1_MENU, a job chosen and the way back.
public class menu_test
{
    [Fact]
    public void menu_choice_runs_the_job_and_comes_back()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd01_t; RESET ROLE");
        job_test.program("ABCD010103", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}",
            "=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('?NAME?')};");
        job_test.program("ABCD010000", "INPUT", "X");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD000000"), app_o.z.err_s);
            Assert.Equal('M', app_o.z.program_c);
            Assert.Contains("Job ABCD010000", app_o.ui(() => string.Join(",", app_o.z.program_o.sql1_a.ToArray())));
            app_o.type("ABCD010103");
            app_o.key("Return");
            Assert.Equal('J', screen.wait('J', () => app_o.z.program_c));
            app_o.type("from menu");
            app_o.key("Return");
            Assert.Equal("from menu", screen.wait<object>("from menu", () => db.scalar("SELECT name FROM i_demo_real_mast_abcd.abcd01_t")));
            app_o.key("Escape");
            Assert.Equal('M', screen.wait('M', () => app_o.z.program_c));
            Assert.Equal("ABCD010100", app_o.z.job_s);
        }
    }
}

// The login screen of a job whose menu security is not X: ZZZZ_I_SECURITY_TABLE.
public class login_test
{
    [Fact]
    public void wrong_password_counts_an_error_and_the_right_one_signs_in()
    {
        job_test.person("TESTER", "Tester");
        job_test.program("ABCD010104", "INPUT", "P", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010104"), app_o.z.err_s);
            app_o.type("tester");
            app_o.key("Return");
            app_o.type("wrong");
            app_o.key("Return");
            Assert.Equal(1, screen.wait<object>(1, () => db.scalar("SELECT zzzz_error_count FROM i_demo_real_mast_zzzz.zzzz_i_security_table WHERE zzzz_person='TESTER'")));
            Assert.Equal(app_o.z.SECURITY_OFF, app_o.z.sw_security);
            app_o.key("Return");
            app_o.type("secret");
            app_o.key("Return");
            Assert.Equal(app_o.z.SECURITY_ON, screen.wait(app_o.z.SECURITY_ON, () => app_o.z.sw_security));
            Assert.Equal("TESTER", app_o.z.person_s);
            Assert.Equal(0, screen.wait<object>(0, () => db.scalar("SELECT zzzz_error_count FROM i_demo_real_mast_zzzz.zzzz_i_security_table WHERE zzzz_person='TESTER'")));
        }
    }
}
