using System;
using System.IO;
using Xunit;

// SERVER_PUT from a script that MENU runs in file mode ('F'), under Xvfb, to the running service.
public class file_mode_put_test
{
    [Fact]
    public void server_put_sends_the_file_to_the_server_tmp_folder()
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir_s);
        File.WriteAllText(Path.Combine(dir_s, "PUT_EN.TXT"), "PROGRAM=NOT\nBEGIN\n=SET{_ESC=1};\n=SET{_SYSTEM='DEMO'};\n"
            + "DATA=NAME{20,0,S,L}\n=SERVER_PUT{PUT.TXT};\n");
        File.WriteAllText("/home/I/TMP/PUT.TXT", "put from MENU\n");
        Directory.CreateDirectory("/home/I/TMP/DEMO.I/REAL");
        File.Delete("/home/I/TMP/DEMO.I/REAL/PUT.TXT");
        using (new service(Path.GetTempPath() + "i6srvc_put.lock"))
        using (screen s_o = new screen(dir_s, "PUT_EN.TXT"))
        {
            s_o.type("x");
            s_o.key("Return");
            Assert.Equal("put from MENU\n", File.ReadAllText("/home/I/TMP/DEMO.I/REAL/PUT.TXT"));
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
        }
    }
}
