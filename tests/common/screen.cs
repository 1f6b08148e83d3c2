using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// MENU started as a user starts it, on the display that xvfb-run gives; keys are real X events
// sent with xdotool.
public class screen : IDisposable
{
    public Process process_o;
    public string window_s;
    readonly string dir_s;

    // With i_beep_b, HOME is i_dir_s and its .asoundrc sends ALSA's default device to BEEP.RAW.
    public screen(string i_dir_s, string i_args_s, string i_window_s = "I VER ", bool i_beep_b = false)
    {
        dir_s = i_dir_s;
        ProcessStartInfo p_o = new ProcessStartInfo("sh", "-c \"exec mono " + Path.Combine(run.out_s, "I6MENUU.exe") + " " + i_args_s + " >MENU.LOG 2>&1\"");
        p_o.UseShellExecute = false;
        p_o.WorkingDirectory = i_dir_s;
        if (i_beep_b)
        {
            File.WriteAllText(Path.Combine(i_dir_s, ".asoundrc"), "pcm.!default { type file slave.pcm \"null\" file \""
                + Path.Combine(i_dir_s, "BEEP.RAW") + "\" format \"raw\" truncate false }\n");
            p_o.EnvironmentVariables["HOME"] = i_dir_s;
        }
        process_o = Process.Start(p_o);
        if (null == i_window_s) return;
        try { window_s = wait_window(i_window_s); }
        catch (TimeoutException) { Dispose(); throw new TimeoutException(File.ReadAllText(Path.Combine(i_dir_s, "MENU.LOG"))); }
        xdotool("mousemove --window " + window_s + " 200 100");
        Thread.Sleep(2000);
    }

    public static string xdotool(string i_args_s)
    {
        return run.program("xdotool", i_args_s).Trim();
    }

    // The first visible window whose name matches, within 30 s.
    public static string wait_window(string i_name_s)
    {
        for (int i = 0; i < 300; i++)
        {
            string w_s = xdotool("search --onlyvisible --name \"" + i_name_s + "\"");
            if ("" != w_s) return w_s.Split('\n')[0];
            Thread.Sleep(100);
        }
        throw new TimeoutException("no window " + i_name_s);
    }

    public void type(string i_s)
    {
        xdotool("mousemove --window " + window_s + " 200 100 windowfocus --sync " + window_s + " type --delay 60 \"" + i_s + "\"");
        Thread.Sleep(300);
    }

    public void key(string i_s)
    {
        xdotool("mousemove --window " + window_s + " 200 100 windowfocus --sync " + window_s + " key --delay 100 " + i_s);
        Thread.Sleep(700);
    }

    // Answers the error dialog with OK, as a user does.
    public void ok()
    {
        ok_dialog();
        if (null != window_s) xdotool("mousemove --window " + window_s + " 200 100");
    }

    public static void ok_dialog()
    {
        xdotool("mousemove --window " + wait_window("^OK$") + " 10 10 click 1");
        Thread.Sleep(700);
    }

    // The value once it equals i_expected, or the last one after 15 s: the program answers a key
    // in its own time.
    public static T wait<T>(T i_expected, Func<T> i_f)
    {
        T value = i_f();
        for (int i = 0; i < 150 && !Equals(i_expected, value); i++)
        {
            Thread.Sleep(100);
            value = i_f();
        }
        return value;
    }

    public int exit()
    {
        Assert.True(process_o.WaitForExit(30000), "MENU did not end");
        return process_o.ExitCode;
    }

    // The sound MENU's beeps wrote, once it has ended (ALSA writes it when the device closes).
    public long beep()
    {
        FileInfo f_o = new FileInfo(Path.Combine(dir_s, "BEEP.RAW"));
        return f_o.Exists ? f_o.Length : 0;
    }

    // The head of a file-mode script: a NOT program that Esc leaves, logged in to i_demo as postgres.
    public const string LOGIN = "PROGRAM=NOT\nBEGIN\n=SET{_ESC=1};\n=SET{_DB_SOFT='P15'};\n=SET{_SYSTEM='DEMO'};\n"
        + "=SET{_LOGIN_ID='postgres'};\n=SET{_LOGIN_PASSWORD='pgpass'};\n";

    // A new folder holding the script file i_name_s.
    public static string script(string i_name_s, string i_text_s)
    {
        string dir_s = Path.Combine(Path.GetTempPath(), "i6_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir_s);
        File.WriteAllText(Path.Combine(dir_s, i_name_s), i_text_s);
        return dir_s;
    }

    public void Dispose()
    {
        if (!process_o.HasExited) process_o.Kill();
        process_o.Dispose();
    }
}
