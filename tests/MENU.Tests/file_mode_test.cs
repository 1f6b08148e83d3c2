using System;
using System.IO;
using Xunit;

// MENU in file mode ('F'): a script file run as a user runs it, under Xvfb, against PostgreSQL.
public class file_mode_test
{
    [Fact]
    public void typed_value_is_inserted_and_selected_back()
    {
        db.scalar("CREATE TABLE IF NOT EXISTS file_mode_t(name varchar(40))");
        db.scalar("DELETE FROM file_mode_t");
        string dir_s = screen.script("DB_EN.TXT", screen.LOGIN
            + "DATA=NAME{20,0,S,L}\n"
            + "=LOGIN_SQL{INSERT INTO file_mode_t(name) VALUES('?NAME?')};\n"
            + "=LOGIN_SQL1{SELECT name FROM file_mode_t};\n"
            + "=LOGIN_SQL1_NEXT{WNAME};\n"
            + "=WRITE1_OPEN{FILE_MODE.TXT}{OT}{UTF-8};\n=WRITE1{WNAME};\n=WRITE1_CLOSE{};\n");
        File.Delete("/home/I/TMP/FILE_MODE.TXT");
        using (screen s_o = new screen(dir_s, "DB_EN.TXT"))
        {
            s_o.type("hello");
            s_o.key("Return");
            Assert.Equal("hello", screen.wait<object>("hello", () => db.scalar("SELECT name FROM file_mode_t")));
            Assert.Equal("hello", File.ReadAllText("/home/I/TMP/FILE_MODE.TXT").Trim());
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
        }
    }
}

public class file_mode_error_test
{
    [Theory]
    [InlineData("=FOO{1};", "COMMAND[FOO] NOT FOUND")]
    [InlineData("=LOGIN_SQL{INSERT INTO no_such_table VALUES('?NAME?')};", "relation \"no_such_table\" does not exist")]
    [InlineData("=SET{_DB_SOFT='X15'};\n=LOGIN_SQL{SELECT 1};", "SQL NG(RDBMS NOT READY)")]
    public void script_error_shows_the_programs_message(string i_line_s, string i_message_s)
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir_s);
        File.WriteAllText(Path.Combine(dir_s, "TRACE_ERR_EN.TXT"), "PROGRAM=NOT\nBEGIN\n=SET{_ESC=1};\n=SET{_DB_SOFT='P15'};\n"
            + "=SET{_SYSTEM='DEMO'};\n=SET{_LOGIN_ID='postgres'};\n=SET{_LOGIN_PASSWORD='pgpass'};\nDATA=NAME{20,0,S,L}\n" + i_line_s + "\n");
        using (screen s_o = new screen(dir_s, "TRACE_ERR_EN.TXT"))
        {
            s_o.type("abc");
            s_o.key("Return");
            s_o.ok();
            Assert.Contains("(ERROR):" , File.ReadAllText("/home/I/TMP/_TRACE.TXT"));
            Assert.Contains(i_message_s, File.ReadAllText("/home/I/TMP/_TRACE.TXT"));
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
        }
    }
}
