using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

// I6SRVC under mono-service, as installed by I/install in /home/I/FILE/SERVICE; ended by the pid
// in mono-service's lock file.
public class service : IDisposable
{
    public const string EXE_S = "/home/I/FILE/SERVICE/I6SRVCW.EXE";
    public const string LOG_S = "/home/I/FILE/SHARE/MESSAGE/I6SRVC.TXT";
    public string lock_s;

    public service(string i_lock_s, bool i_start_b = true)
    {
        lock_s = i_lock_s;
        if (!i_start_b) return;
        File.Delete(lock_s);
        try
        {
            using (Process p_o = Process.Start("mono-service", "-l:" + lock_s + " " + EXE_S))
            {
                p_o.WaitForExit();
                if (0 != p_o.ExitCode) throw new Exception("mono-service rc=" + p_o.ExitCode);
            }
            wait_port();
        }
        catch (Exception) { Dispose(); throw; }
    }

    // OnStart sleeps 3 s before the listener binds.
    public static void wait_port()
    {
        for (int i = 0; i < 300; i++, Thread.Sleep(100))
            try { using (TcpClient c_o = new TcpClient(Environment.MachineName, 65432)) return; }
            catch (SocketException) { }
        throw new TimeoutException("I6SRVC does not listen");
    }

    public void Dispose()
    {
        int pid_i;
        if (File.Exists(lock_s) && int.TryParse(File.ReadAllText(lock_s).Trim(), out pid_i))
            using (Process p_o = Process.Start("kill", pid_i.ToString())) p_o.WaitForExit();
        for (int i = 0; i < 100 && File.Exists(lock_s); i++) Thread.Sleep(100);
        File.Delete(lock_s);
    }
}
