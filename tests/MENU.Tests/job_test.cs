using System;
using System.Threading;
using Xunit;

// Job mode ('J'): the program read from the tables, behind the licence check.
public class job_test
{
    const string M = "i_demo_real_mast_zzzz.";

    public static void program(string i_job_s, string i_kind_s, string i_security_s, params string[] i_lines_sx)
    {
        db.scalar("DELETE FROM " + M + "zzzz_i_menu_table WHERE zzzz_menu0||zzzz_menu1||zzzz_menu2||zzzz_menu3=@p0;"
            + "DELETE FROM " + M + "zzzz_i_program_table WHERE zzzz_job=@p0;"
            + "INSERT INTO " + M + "zzzz_i_menu_table(zzzz_lang,zzzz_menu0,zzzz_menu1,zzzz_menu2,zzzz_menu3,zzzz_permission,zzzz_security,zzzz_program_kind,zzzz_menu)"
            + " VALUES('EN',substr(@p0,1,4),substr(@p0,5,2),substr(@p0,7,2),substr(@p0,9,2),substr(@p0,1,4),@p1,@p2,'Job '||@p0)", i_job_s, i_security_s, i_kind_s);
        for (int i = 0; i < i_lines_sx.Length; i++)
            db.scalar("INSERT INTO " + M + "zzzz_i_program_table(zzzz_job,zzzz_seq,zzzz_program) VALUES(@p0,@p1,@p2)", i_job_s, i + 1, i_lines_sx[i]);
    }

    [Fact]
    public void job_program_from_the_table_runs_under_its_permission()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd01_t; RESET ROLE");
        program("ABCD010101", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}",
            "=SQL{INSERT INTO ?_M?01_T(NAME) VALUES('?NAME?')};");
        using (menu_app app_o = new menu_app())
        {
            Assert.True(app_o.job("ABCD010101"), app_o.z.err_s);
            app_o.type("table job");
            app_o.key("Return");
            Assert.Equal("table job", screen.wait<object>("table job", () => db.scalar("SELECT name FROM i_demo_real_mast_abcd.abcd01_t")));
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
        db.scalar("DELETE FROM i_demo_real_mast_zzzz.zzzz_i_security_table WHERE zzzz_person='TESTER';"
            + "INSERT INTO i_demo_real_mast_zzzz.zzzz_i_security_table(zzzz_person,zzzz_password,zzzz_person_name,zzzz_permission) VALUES('TESTER',@p0,'Tester','ABCD')",
            menu_app.password("pwd", "TESTER", "SETUP", "SECRET"));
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
