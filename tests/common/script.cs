using System;
using Xunit;

// A script's section run through MENU's own classes, as ic_section runs a section of a program
// in file mode ('F') or job mode ('J'): the form (not shown), ic_z and the program list made as
// ic_sc.on_load makes them. File mode reads no option file: the script sets _DB_SOFT, _SYSTEM and
// the LOGIN_ login itself (LOGIN). Job mode begins behind the licence check: the fields
// ic_z.option sets from the option file and job_program from the menu row (job ABCD010101,
// permission ABCD, kind INPUT, security A), then read_etc's switch and fixed values.
public static class script
{
    public const string LOGIN = "SET{_DB_SOFT='P15'};SET{_SYSTEM='DEMO'};SET{_LOGIN_ID='postgres'};SET{_LOGIN_PASSWORD='pgpass'};\n";

    public static ic_z z(char i_mode_c)
    {
        ic_form form_o = new ic_form(new string[0]);
        ic_z z = new ic_z((ic_sc)form_o.Controls[0], form_o);
        z.program_list_o = new ic_program_list(z);
        z.path_s = "/home/I/TMP";
        z.lang_s = "EN";
        Assert.True(z.lang("/home/I/"));
        z.common_counter();
        z.common_a.Add(new ic_data("!", z));
        z.program_c = i_mode_c;
        if ('J' != i_mode_c) return z;
        z.lang_system_s = "EN";
        z.system_s = "DEMO";
        z.set_db_soft("P15");
        z.setup_s = "SETUP";
        z.password_real_s = pwddb("realpw", "_PASSWORD_REAL", z);
        z.password_test_s = pwddb("testpw", "_PASSWORD_TEST", z);
        z.job_s = "ABCD010101";
        z.menu_permission_s = z.program_o.job_permission_s = z.program_o.job_permission_default_s = "ABCD";
        Assert.True(z.init_sw() && z.init_fix(), z.err_s);
        return z;
    }

    static string pwddb(string i_s, string i_name_s, ic_z z)
    {
        return (string)typeof(ic_z).Assembly.GetType("ic_password").GetMethod("pwddb").Invoke(null, new object[] { i_s, i_name_s, z, "IN" });
    }

    // 0, or 1 with the error as the program's dialog shows it (err_s, err2_s, err3_s).
    public static int run(ic_z z, string i_section_s)
    {
        ic_data data_o = new ic_data("NAME", z);
        data_o.section1_s = i_section_s;
        return z.program_o.section_o.section("?", data_o);
    }
}
