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
