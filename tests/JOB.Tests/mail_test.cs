using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Xunit;

// SMTP to a real SMTP server on this machine (aiosmtpd, saving to a Maildir), named by the ETC rows
// ZZZZ_SMTP_SERVER and ZZZZ_SMTP_PORT; the program asks first, and the user says OK.
public class mail_test
{
    [Fact]
    public void smtp_sends_the_mail_to_the_server_the_etc_rows_name()
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_mail_" + Guid.NewGuid().ToString("N"));
        db.scalar("DELETE FROM i_demo_real_mast_zzzz.zzzz_etc_table WHERE zzzz_key2 IN ('ZZZZ_SMTP_SERVER','ZZZZ_SMTP_PORT');"
            + "INSERT INTO i_demo_real_mast_zzzz.zzzz_etc_table(zzzz_key1,zzzz_key2,zzzz_etc) VALUES('ZZZZ_@','ZZZZ_SMTP_SERVER',@p0),('ZZZZ_@','ZZZZ_SMTP_PORT','8025')",
            Environment.MachineName);
        using (Process smtpd_o = Process.Start("aiosmtpd", "-n -l " + Environment.MachineName + ":8025 -c aiosmtpd.handlers.Mailbox " + dir_s))
        {
            try
            {
                screen.wait(true, () => { try { using (new TcpClient(Environment.MachineName, 8025)) return true; } catch (SocketException) { return false; } });
                using (menu_app app_o = menu_app.start("ABCD010114", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=BODY{40,0,S,L}Body",
                    "=SMTP{}{}{tester@example.org}{menu@example.org}{From MENU}{?BODY?};"))
                {
                    app_o.type("Mail body");
                    app_o.key_ok("Return");
                    Assert.Equal(1, screen.wait(1, () => Directory.Exists(dir_s + "/new") ? Directory.GetFiles(dir_s + "/new").Length : 0));
                    string mail_s = File.ReadAllText(Directory.GetFiles(dir_s + "/new")[0]);
                    Assert.Contains("To: tester@example.org", mail_s);
                    Assert.Contains("Subject: From MENU", mail_s);
                    Assert.EndsWith("\n\nMail body\n", mail_s);
                }
            }
            finally { smtpd_o.Kill(); }
        }
    }
}
