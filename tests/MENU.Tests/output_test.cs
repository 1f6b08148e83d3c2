using System;
using System.IO;
using Xunit;

// OUTPUT and OUTPUT_CLEAR build an OUTPUT program's list without a query: a file-mode run of such
// a program, whose per-row section (the = lines after SQL=) records the rows it lists.
public class output_test
{
    [Fact]
    public void output_rows_are_listed_in_place_of_the_query()
    {
        db.scalar("DROP TABLE IF EXISTS script_output_t; CREATE TABLE script_output_t(code text, name text)");
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir_s);
        File.WriteAllText(Path.Combine(dir_s, "OUTPUT_EN.TXT"), "PROGRAM=OUTPUT\nBEGIN\n=SET{_ESC=1};\n=SET{_DB_SOFT='P15'};\n=SET{_SYSTEM='DEMO'};\n"
            + "=SET{_LOGIN_ID='postgres'};\n=SET{_LOGIN_PASSWORD='pgpass'};\n=OUTPUT{'X9','dropped'};\n=OUTPUT_CLEAR{};\n=OUTPUT{'A1','apple'};\n=OUTPUT{'B2','banana'};\n"
            + "DATA=CODE{5}\nDATA=NAME{10}\nSQL=SELECT 'not','run'\n=LOGIN_SQL{INSERT INTO script_output_t VALUES('?CODE?','?NAME?')};\n");
        using (screen s_o = new screen(dir_s, "OUTPUT_EN.TXT"))
        {
            s_o.key("Return");
            Assert.Equal("A1 apple,B2 banana", screen.wait<object>("A1 apple,B2 banana", () => db.scalar("SELECT string_agg(code||' '||name,',' ORDER BY code) FROM script_output_t")));
            s_o.key("Escape");
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
        }
    }
}
