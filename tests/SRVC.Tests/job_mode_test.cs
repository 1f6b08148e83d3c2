using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Xunit;

// SERVER_GET and SERVER_BAT are refused in file mode (ic_section.cs), and job mode starts behind the
// licence check; so these tests begin behind it: MENU's own objects built as ic_sc.on_load builds
// them, the fields ic_z.option would set, program_c 'J', and a section run through ic_section.
public class job_mode_test
{
    static ic_z job()
    {
        ic_z z = script.z('J');
        z.job_s = "DEMO010101";
        return z;
    }

    [Fact]
    public void server_get_brings_back_the_same_bytes()
    {
        byte[] data_b = new byte[3000];
        new Random(6).NextBytes(data_b);
        Directory.CreateDirectory("/home/I/FILE/DEMO.I/REAL/DATA");
        File.WriteAllBytes("/home/I/FILE/DEMO.I/REAL/DATA/GET.BIN", data_b);
        File.Delete("/home/I/TMP/GET.BIN");
        using (new service(Path.GetTempPath() + "i6srvc_get.lock"))
        {
            ic_z z = job();
            Assert.True(0 == script.run(z, "SERVER_GET{DATA}{GET.BIN};"), z.err_s);
            Assert.Equal(data_b, File.ReadAllBytes("/home/I/TMP/GET.BIN"));
        }
    }

    [Fact]
    public void server_bat_runs_the_program_with_its_arguments_in_the_server_tmp_folder()
    {
        Directory.CreateDirectory("/home/I/FILE/DEMO.I/BAT");
        Directory.CreateDirectory("/home/I/TMP/DEMO.I/REAL");
        File.WriteAllText("/home/I/FILE/DEMO.I/BAT/ARGS.SH", "#!/bin/sh\npwd >BAT.TXT\necho \"$@\" >>BAT.TXT\n");
        using (System.Diagnostics.Process p_o = System.Diagnostics.Process.Start("chmod", "+x /home/I/FILE/DEMO.I/BAT/ARGS.SH")) p_o.WaitForExit();
        File.Delete("/home/I/TMP/DEMO.I/REAL/BAT.TXT");
        using (new service(Path.GetTempPath() + "i6srvc_bat.lock"))
        {
            ic_z z = job();
            Assert.True(0 == script.run(z, "SERVER_BAT{ARGS.SH}{a b};"), z.err_s);
            Assert.Equal("/home/I/TMP/DEMO.I/REAL\nEN REAL DEMO DEMO010101 a b\n", File.ReadAllText("/home/I/TMP/DEMO.I/REAL/BAT.TXT"));
        }
    }

    // A script's own "../" stops in the client (ic_section), so the client member sends this one.
    [Fact]
    public void dot_dot_path_is_refused_by_the_service()
    {
        using (new service(Path.GetTempPath() + "i6srvc_dot.lock"))
        {
            ic_z z = job();
            Assert.NotEqual(0, z.socket_o.client("SERVER_GET", "EN", "REAL", "DEMO", "DEMO010101", "DATA", "../GET.BIN", z.server_name_s, z.path_s, z));
            Assert.Equal("../ found", z.err_s);
        }
    }

    [Fact]
    public void request_with_a_wrong_code_is_refused()
    {
        using (new service(Path.GetTempPath() + "i6srvc_code.lock"))
        using (TcpClient c_o = new TcpClient(Environment.MachineName, 65432))
        {
            byte[] get_b = new byte[1026];
            c_o.Client.Send(Encoding.UTF8.GetBytes("0WRONG-CODE-123 SERVER_GET DATA EN REAL DEMO DEMO010101 GET.BIN"));
            Assert.Equal("9password NG", Encoding.UTF8.GetString(get_b, 0, c_o.Client.Receive(get_b)));
        }
    }
}
