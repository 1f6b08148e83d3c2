using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Ctrl+P prints the screen through CUPS: the test's own cupsd (its own folder and socket) with a
// cups-pdf printer, whose page lands as a PDF in ~/PDF.
public class print_test
{
    [Fact]
    public void ctrl_p_prints_the_screen_on_a_pdf_page()
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_cups_" + Guid.NewGuid().ToString("N"));
        foreach (string sub_s in new[] { "spool", "cache", "state", "log" }) Directory.CreateDirectory(Path.Combine(dir_s, sub_s));
        File.WriteAllText(Path.Combine(dir_s, "cupsd.conf"), "Listen " + dir_s + "/cups.sock\n<Location />\n  Order allow,deny\n  Allow all\n</Location>\n");
        File.WriteAllText(Path.Combine(dir_s, "cups-files.conf"), "ServerRoot " + dir_s + "\nRequestRoot " + dir_s + "/spool\nCacheDir " + dir_s
            + "/cache\nStateDir " + dir_s + "/state\nErrorLog " + dir_s + "/log/error_log\nAccessLog " + dir_s + "/log/access_log\nPageLog " + dir_s + "/log/page_log\nSystemGroup root\n");
        Environment.SetEnvironmentVariable("CUPS_SERVER", dir_s + "/cups.sock");
        string pdf_s = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        Directory.CreateDirectory(pdf_s);
        string[] old_sx = Directory.GetFiles(pdf_s);
        using (Process cupsd_o = Process.Start("cupsd", "-f -c " + dir_s + "/cupsd.conf -s " + dir_s + "/cups-files.conf"))
        {
            try
            {
                screen.wait(true, () => File.Exists(dir_s + "/cups.sock"));
                run.program("lpadmin", "-p I6PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E");
                run.program("lpadmin", "-d I6PDF");
                using (menu_app app_o = menu_app.start("ABCD010117", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}Printed name"))
                {
                    app_o.type("on paper");
                    app_o.ctrl_ok('P');
                    string[] new_sx = null;
                    screen.wait(1, () => (new_sx = Directory.GetFiles(pdf_s).Except(old_sx).ToArray()).Length);
                    Assert.Single(new_sx);
                    string page_s = "";
                    screen.wait(true, () => (page_s = run.program("pdftotext", "-layout " + new_sx[0] + " -")).Contains("on paper"));
                    File.Delete(new_sx[0]);
                    Assert.Contains("(Job ABCD010117) I VER", page_s);
                    Assert.Contains("on paper", page_s);
                }
            }
            finally { cupsd_o.Kill(); }
        }
    }
}

// Copy of a field by dragging over it, paste with Ctrl+V, and the whole screen with Ctrl+A, through
// the X clipboard.
public class clipboard_test
{
    [Fact]
    public void dragged_field_is_pasted_and_ctrl_a_copies_the_screen()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd01_cp(name text, copy text);"
            + "DELETE FROM i_demo_real_mast_abcd.abcd01_cp; RESET ROLE");
        using (menu_app app_o = menu_app.start("ABCD010111", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=NAME{20,0,S,L}Name", "DATA=COPY{20,0,S,L}Copy",
            "=SQL{INSERT INTO ?_M?01_CP VALUES('?NAME?','?COPY?')};"))
        {
            app_o.type("Field text");
            app_o.key("Return");
            ic_paint p_o = app_o.ui(() => app_o.z.program_o.paint_list_o.paint_a.Cast<ic_paint>().First(f_o => "Field text" == f_o.data_s));
            int x_i = p_o.x * app_o.z.x_font - app_o.z.x_font / 4, y_i = (p_o.y - 1) * app_o.z.y_font + app_o.z.y_font / 2;
            string w_s = app_o.ui(() => app_o.sc_o.Handle.ToString());
            screen.xdotool("mousemove --window " + w_s + " " + x_i + " " + y_i + " mousedown 1 mousemove --window " + w_s + " " + (x_i + 30) + " " + y_i
                + " mousemove --window " + w_s + " " + (x_i + 12 * app_o.z.x_font) + " " + y_i + " mouseup 1");
            Assert.Equal("Field text", screen.wait("Field text", () => run.program("xclip", "-o -selection clipboard")));
            app_o.ctrl('V');
            app_o.key("Return");
            Assert.Equal("Field text|Field text", screen.wait<object>("Field text|Field text", () => db.scalar("SELECT name||'|'||copy FROM i_demo_real_mast_abcd.abcd01_cp")));
            app_o.ctrl('A');
            Assert.Contains("Name                 Copy" + Environment.NewLine + "-------------------- --------------------" + Environment.NewLine
                + "Field text           Field text", run.program("xclip", "-o -selection clipboard"));
        }
    }
}
