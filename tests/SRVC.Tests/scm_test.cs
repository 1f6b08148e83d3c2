using System;
using System.IO;
using Xunit;

// I6SRVCX with the stand-in Service Control Manager (stubs/scm): ADD registers and starts
// /home/I/FILE/SERVICE/I6SRVCW.EXE under mono-service, REMOVE stops and deletes it.
public class scm_test
{
    [Fact]
    public void add_starts_the_service_and_remove_stops_and_deletes_it()
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6scm_" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("I6SCM_DIR", dir_s);
        string out_s;
        using (new service(dir_s + "/I6SRVC.lock", false))
        {
            Assert.True(0 == run.exe("I6SRVCX.exe", "ADD", out out_s), out_s);
            Assert.Contains("StartService(I6SRVC)[" + service.EXE_S + "] OK", out_s);
            service.wait_port();
            Assert.Contains("I6SRVC Begin", File.ReadAllText(service.LOG_S));
            Assert.Contains("I6SRVC Start", File.ReadAllText(service.LOG_S));

            Assert.True(0 == run.exe("I6SRVCX.exe", "ADD", out out_s), out_s);
            Assert.Contains("CreateService(I6SRVC) Allready", out_s);
            Assert.Contains("StartService(I6SRVC) Allready", out_s);

            Assert.True(0 == run.exe("I6SRVCX.exe", "REMOVE", out out_s), out_s);
            Assert.Contains("DeleteService(I6SRVC) OK", out_s);
            Assert.Contains("I6SRVC Stop", File.ReadAllText(service.LOG_S));

            Assert.True(9 == run.exe("I6SRVCX.exe", "REMOVE", out out_s), out_s);
            Assert.Contains("StartService(I6SRVC) Not Found", out_s);
        }
    }
}
