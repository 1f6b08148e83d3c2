using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// MENU's own window in this process, for the jobs behind the licence check. It starts in file
// mode with a script that does not exist, which ends on_load right after the form, ic_z and the
// program list are made, before any option file. option() then sets the fields that ic_z.option
// sets from the option file, and job() goes on as on_load does after it, through the program's
// own members.
public class menu_app : IDisposable
{
    public ic_form form_o;
    public ic_sc sc_o;
    public ic_z z;
    public string window_s;
    readonly Thread thread_o;

    public menu_app()
    {
        ManualResetEvent ready_o = new ManualResetEvent(false);
        thread_o = new Thread(() =>
        {
            form_o = new ic_form(new[] { "NO_SCRIPT_EN.TXT" });
            form_o.Shown += (a, b) => ready_o.Set();
            Application.Run(form_o);
        });
        thread_o.SetApartmentState(ApartmentState.STA);
        thread_o.Start();
        Assert.True(ready_o.WaitOne(30000), "no window");
        sc_o = (ic_sc)form_o.Controls[0];
        z = (ic_z)typeof(ic_sc).GetField("z", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sc_o);
        window_s = ui(() => form_o.Handle.ToString());
    }

    public static object password(string i_name_s, params object[] i_args)
    {
        foreach (MethodInfo m_o in typeof(ic_z).Assembly.GetType("ic_password").GetMethods(BindingFlags.Public | BindingFlags.Static))
            if (i_name_s == m_o.Name && i_args.Length == m_o.GetParameters().Length) return m_o.Invoke(null, i_args);
        throw new MissingMethodException(i_name_s);
    }

    public T ui<T>(Func<T> i_f)
    {
        return (T)form_o.Invoke(i_f);
    }

    // The option file's fields: lang_system, server, system, db_soft, setup, passwords (encoded).
    public void option()
    {
        ui(() =>
        {
            z.sw_err = z.SW_OFF;
            z.lang_s = z.lang_system_s = "EN";
            z.server_name_s = Environment.MachineName.ToUpper();
            z.system_s = "DEMO";
            z.set_db_soft("P15");
            z.setup_s = "SETUP";
            z.password_real_s = (string)password("pwddb", "realpw", "_PASSWORD_REAL", z, "IN");
            z.password_test_s = (string)password("pwddb", "testpw", "_PASSWORD_TEST", z, "IN");
            return 0;
        });
    }

    // on_load after the option file, for job code i_job_s: job mode for a job, menu mode for a
    // code ending in 00; false with err_s when a step fails.
    public bool job(string i_job_s)
    {
        option();
        return ui(() =>
        {
            z.job_s = i_job_s;
            z.program_c = 'M';
            if (0 != z.change_dir(z.path_s)) return false;
            if ("00" != z.job_s.Substring(8, 2))
            {
                z.program_c = 'J';
                z.sw_exe = 9;
                if (!sc_o.read_etc()) return false;
            }
            if (!z.window_begin()) return false;
            if ('J' != z.program_c && !z.init_fix()) return false;
            if (!z.read_program()) return false;
            sc_o.main(Keys.None, false, -1);
            return true;
        });
    }

    // Keys go in once the program waits for them (sw_keyboard 1), as a user types after the screen
    // is ready.
    public void type(string i_s)
    {
        screen.wait(1, () => z.sw_keyboard);
        screen.xdotool("mousemove --window " + window_s + " 200 100");
        screen.xdotool("type --delay 60 \"" + i_s + "\"");
        Thread.Sleep(300);
    }

    public void key(string i_s)
    {
        screen.wait(1, () => z.sw_keyboard);
        screen.xdotool("mousemove --window " + window_s + " 200 100");
        screen.xdotool("key --delay 100 " + i_s);
        Thread.Sleep(700);
    }

    public void Dispose()
    {
        try { if (!form_o.IsDisposed) form_o.Invoke((Action)(() => form_o.Close())); } catch (Exception) { }
        thread_o.Join(10000);
    }
}
