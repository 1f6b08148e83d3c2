using System;
using System.IO;
using System.Linq;
using Xunit;

// A job window in this process, and MENU windows that run as processes of their own.
public class window_test
{
    // The arguments of the MENU processes this process started (after the program's file).
    static string[] children()
    {
        string pid_s = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
        return Directory.GetDirectories("/proc").Where(d_s => char.IsDigit(d_s[6])).Select(d_s =>
        {
            try
            {
                string stat_s = File.ReadAllText(d_s + "/stat");
                return pid_s == stat_s.Substring(stat_s.LastIndexOf(')') + 2).Split(' ')[1] ? File.ReadAllText(d_s + "/cmdline") : "";
            }
            catch (IOException) { return ""; }
        }).Where(c_s => c_s.Contains("I6MENUU.exe\0")).Select(c_s => c_s.Substring(c_s.IndexOf("I6MENUU.exe\0") + 12).TrimEnd('\0').Replace('\0', ' ')).ToArray();
    }

    // The one child MENU's arguments; its option-file check (the licence) stops it with a message,
    // answered as a user does, and it ends.
    static string child()
    {
        screen.wait(1, () => children().Length);
        string[] args_sx = children();
        Assert.Single(args_sx);
        screen.ok_dialog();
        Assert.Equal(0, screen.wait(0, () => children().Length));
        return args_sx[0];
    }

    [Fact]
    public void f1_to_f4_start_child_menus_for_help_menu_source_and_menu_list()
    {
        using (menu_app app_o = menu_app.start("ABCD010115", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}Name"))
        {
            string option_s = "EN 30/600 " + app_o.z.server_name_s + "_DEMO.I ";
            app_o.key("F1");
            Assert.Equal(option_s + "ZZZZ010101 REAL ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB=ABCD010115", child());
            app_o.key("F2");
            Assert.Equal(option_s + "ABCD0101 REAL", child());
            app_o.key("F3");
            Assert.Equal(option_s + "ZZZZ010201 REAL ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB=ABCD010115", child());
            app_o.key("F4");
            Assert.Equal(option_s + "ZZZZ010111 REAL", child());
        }
    }

    // After a login the child is handed the person and the program's own code for it.
    [Fact]
    public void exe_i_hands_the_signed_in_person_to_a_child_menu()
    {
        job_rows.person("HANDOFF", "Hand off");
        using (menu_app app_o = menu_app.start("ABCD010116", "INPUT", "P", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}Name",
            "=EXE_I{ABCD010102}{ZZZZ_ARG_FROM=?NAME?};"))
        {
            app_o.type("handoff");
            app_o.key("Return");
            app_o.type("secret");
            app_o.key("Return");
            app_o.type("me");
            app_o.key("Return");
            string args_s = child();
            Assert.StartsWith("EN 30/600 " + app_o.z.server_name_s + "_DEMO.I ABCD010102 REAL ZZZZ_ARG_PERSON=HANDOFF ZZZZ_ARG_PERMISSION=ABCD"
                + " ZZZZ_ARG_PERSON_NAME=Hand off ZZZZ_ARG_ADMIN=1 ZZZZ_ARG_PASS=", args_s);
            Assert.EndsWith(" ZZZZ_ARG_FROM=me", args_s);
        }
    }

    // SEND from the job window reaches a file-mode window waiting in RECEIVE_BEEP: it beeps and
    // takes the message as Enter, once, with the sender in the _RECEIVE... names.
    [Fact]
    public void send_reaches_a_receive_beep_window()
    {
        db.scalar("CREATE TABLE IF NOT EXISTS message_t(data text, job text, computer text, sw text); DELETE FROM message_t");
        string dir_s = screen.script("RECEIVE_EN.TXT", screen.LOGIN + "=RECEIVE_BEEP{7};\nDATA=NAME{20,0,S,L}\n"
            + "=LOGIN_SQL{INSERT INTO message_t VALUES('?_RECEIVE?','?_RECEIVE_JOB?','?_RECEIVE_COMPUTER_NAME?','?_RECEIVE_SW?')};\n");
        using (screen r_o = new screen(dir_s, "RECEIVE_EN.TXT", i_beep_b: true))
        using (menu_app app_o = menu_app.start("ABCD010113", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=TEXT{40,0,S,L}Text",
            "=SEND{7}{?_COMPUTER_NAME?}{?TEXT?};"))
        {
            app_o.type("Hello window");
            app_o.key("Return");
            string message_s = "Hello window|ABCD010113|" + Environment.MachineName.ToUpper() + "|1";
            Assert.Equal(message_s, screen.wait<object>(message_s, () => db.scalar("SELECT data||'|'||job||'|'||computer||'|'||sw FROM message_t")));
            System.Threading.Thread.Sleep(3000);
            Assert.Equal(1L, db.scalar("SELECT count(*) FROM message_t"));    // the field is confirmed once
            r_o.key("Escape");
            Assert.Equal(0, r_o.exit());
            Assert.True(0 < r_o.beep());
        }
    }
}
