using System;
using System.IO;
using Xunit;

// TIME.exe started as the scheduler or a web server starts it, up to the option file.
public class time_test
{
    [Fact]
    public void version_query_writes_the_version_file()
    {
        File.Delete("/home/I/TMP/VERSION_TIME.TXT");
        string out_s;
        Assert.True(0 == run.exe("TIME.exe", "VERSION VERSION", out out_s, i_display_b: false), out_s);
        Assert.Equal(ic_version.version1 + "\t" + ic_version.version2, File.ReadAllText("/home/I/TMP/VERSION_TIME.TXT").Trim('\uFEFF', '\n'));
    }

    // The option file's last field is the licence key; no key is made here, so a real batch or CGI
    // start stops there and the startup-failure log says why.
    [Fact]
    public void batch_and_cgi_starts_stop_at_the_option_file_and_log_why()
    {
        string option_s = "/home/I/FILE/TIMT.I/BIN/" + Environment.MachineName.ToUpper() + "_TIMT.I";
        Directory.CreateDirectory("/home/I/FILE/TIMT.I/BIN");
        Directory.CreateDirectory("/home/I/TMP/TIMT.I/REAL");
        File.WriteAllText(option_s, "EN\t" + Environment.MachineName.ToUpper() + "\tTIMT\tP15\tSETUP\t\tTime\tx\tx\tx\tNOKEY\n");
        File.Delete("/home/I/FILE/SHARE/MESSAGE/ERROR_TIMT590101.TXT");
        File.Delete("/home/I/FILE/SHARE/MESSAGE/ERROR_CGI.TXT");
        string out_s;
        Assert.True(0 == run.exe("TIME.exe", "EN 30 600 REAL TIMT - 07 30 TIMT590101 ALL -", out out_s, i_display_b: false), out_s);
        Assert.Contains("ERROR(TIMT590101)" + option_s + " NG", File.ReadAllText("/home/I/FILE/SHARE/MESSAGE/ERROR_TIMT590101.TXT"));
        Assert.True(0 == run.exe("TIME.exe", "TIMT", out out_s, i_display_b: false), out_s);
        Assert.Equal("", out_s);
        Assert.Contains("ERROR(CGI)" + option_s + " NG", File.ReadAllText("/home/I/FILE/SHARE/MESSAGE/ERROR_CGI.TXT"));
        File.Delete(option_s);
    }
}
