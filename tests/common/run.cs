using System;
using System.Diagnostics;
using System.IO;

// Starts a built program under mono as a user would and gives back its exit code and output.
public static class run
{
    public static readonly string out_s = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../out"));

    // Another program of this machine, run to its end (at most 30 s): its output.
    public static string program(string i_file_s, string i_args_s)
    {
        ProcessStartInfo p_o = new ProcessStartInfo(i_file_s, i_args_s);
        p_o.UseShellExecute = false;
        p_o.RedirectStandardOutput = true;
        using (Process x_o = Process.Start(p_o))
        {
            var out_o = x_o.StandardOutput.ReadToEndAsync();
            if (!x_o.WaitForExit(30000)) x_o.Kill();
            return out_o.Result;
        }
    }

    public static int exe(string i_exe_s, string i_args_s, out string o_out_s, int i_timeout_ms = 60000, string i_dir_s = null, bool i_display_b = true)
    {
        ProcessStartInfo p_o = new ProcessStartInfo("mono", Path.Combine(out_s, i_exe_s) + " " + i_args_s);
        p_o.UseShellExecute = false;
        p_o.RedirectStandardOutput = true;
        p_o.RedirectStandardError = true;
        p_o.WorkingDirectory = i_dir_s ?? out_s;
        if (!i_display_b) p_o.EnvironmentVariables.Remove("DISPLAY");
        using (Process process_o = Process.Start(p_o))
        {
            var err_o = process_o.StandardError.ReadToEndAsync();
            o_out_s = process_o.StandardOutput.ReadToEnd();
            if (!process_o.WaitForExit(i_timeout_ms)) { process_o.Kill(); return -1; }
            o_out_s += err_o.Result;
            return process_o.ExitCode;
        }
    }
}
