using System;
using System.IO;
using Xunit;

public class version_test
{
    [Fact]
    public void version_query_writes_the_version_file_and_opens_no_window()
    {
        string file_s = "/home/I/TMP/VERSION_MENU.TXT";
        Directory.CreateDirectory("/home/I/TMP");
        File.Delete(file_s);
        string out_s;
        Assert.True(0 == run.exe("I6MENUU.exe", "VERSION VERSION", out out_s, i_display_b: false), out_s);
        Assert.Equal(ic_version.version1 + "\t" + ic_version.version2, File.ReadAllText(file_s).Trim('\uFEFF', '\n'));
    }
}

// Menu and job mode read the option file first; its last field is the licence key check, and no
// key is made here, so a real start stops there with the program's own message.
public class licence_test
{
    [Fact]
    public void job_mode_start_stops_at_the_option_file_check()
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir_s);
        File.WriteAllText("/home/I/BIN/TEST_DEMO.I", "EN\t" + Environment.MachineName.ToUpper() + "\tDEMO\tP15\tSETUP\t\tDemo\tx\tx\tx\tNOKEY\n");
        using (screen s_o = new screen(dir_s, "EN 30/600/TRACE TEST_DEMO.I ABCD010101 REAL", null))
        {
            s_o.ok();
            Assert.Equal(0, s_o.exit());
        }
        Assert.Contains("(ERROR):/home/I/BIN/TEST_DEMO.I NG", File.ReadAllText(Path.Combine(dir_s, "_TRACE.TXT")));
        File.Delete("/home/I/BIN/TEST_DEMO.I");
    }
}
