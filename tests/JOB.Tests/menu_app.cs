using System;
using System.IO;
using System.Linq;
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

    // One message loop for every window of the test run, as one program has one.
    static Control host_o;
    readonly ManualResetEvent shown_o = new ManualResetEvent(false);

    public menu_app()
    {
        if (null == host_o)
        {
            ManualResetEvent ready_o = new ManualResetEvent(false);
            Thread thread_o = new Thread(() =>
            {
                host_o = new Control();
                host_o.CreateControl();
                ready_o.Set();
                Application.Run();
            });
            thread_o.IsBackground = true;
            thread_o.SetApartmentState(ApartmentState.STA);
            thread_o.Start();
            ready_o.WaitOne();
        }
        host_o.Invoke((Action)(() =>
        {
            form_o = new ic_form(new[] { "NO_SCRIPT_EN.TXT" });
            // on_load ends at the missing script with sw_err set: cleared before a paint shows it.
            form_o.Load += (a, b) =>
            {
                sc_o = (ic_sc)form_o.Controls[0];
                z = (ic_z)typeof(ic_sc).GetField("z", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sc_o);
                z.sw_err = z.SW_OFF;
            };
            form_o.Shown += (a, b) => shown_o.Set();
            form_o.Show();
        }));
        Assert.True(shown_o.WaitOne(30000), "no window");
        z.exe_name_s = Path.Combine(run.out_s, "I6MENUU.exe");    // set() takes it from the command line
    }

    // The window in job mode for job i_job_s, once its menu row and program lines are written.
    public static menu_app start(string i_job_s, string i_kind_s, string i_security_s, params string[] i_lines_sx)
    {
        job_rows.program(i_job_s, i_kind_s, i_security_s, i_lines_sx);
        menu_app app_o = new menu_app();
        Assert.True(app_o.job(i_job_s), app_o.z.err_s);
        return app_o;
    }

    public static object password(string i_name_s, params object[] i_args)
    {
        foreach (MethodInfo m_o in typeof(ic_z).Assembly.GetType("ic_password").GetMethods(BindingFlags.Public | BindingFlags.Static))
            if (i_name_s == m_o.Name && i_args.Length == m_o.GetParameters().Length) return m_o.Invoke(null, i_args);
        throw new MissingMethodException(i_name_s);
    }

    // Runs on the window's thread; a dialog left open (the program's error box) fails the test
    // with the message it shows.
    public T ui<T>(Func<T> i_f)
    {
        IAsyncResult r_o = form_o.BeginInvoke(i_f);
        Assert.True(r_o.AsyncWaitHandle.WaitOne(60000), "dialog: " + z.err_s + " " + z.err2_s + " " + z.err3_s);
        return (T)form_o.EndInvoke(r_o);
    }

    // The option file's fields: lang_system, server, system, db_soft, setup, passwords (encoded).
    public void option()
    {
        ui(() =>
        {
            z.lang_s = z.lang_system_s = "EN";
            z.server_name_s = Environment.MachineName.ToUpper();
            z.system_s = "DEMO";
            z.set_db_soft("P15");
            z.setup_s = "SETUP";
            z.exe_option_s = z.exe_param_s + " " + z.server_name_s + "_DEMO.I";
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
            sc_o.Refresh();    // the first paint, as when on_load's window is shown
            return true;
        });
    }

    // The text on the screen, cell by cell as the program paints it.
    public string text()
    {
        return ui(() => string.Join("|", z.program_o.paint_list_o.paint_a.ToArray().Select(p_o => ((ic_paint)p_o).data_s)));
    }

    // Keys reach the window's own handlers as X delivers them: PreviewKeyDown, then KeyPress for a
    // character, each once the program takes keys (it drops them while busy, sw_keyboard 0).
    static MethodInfo handler(string i_name_s, Type i_args_t)
    {
        return typeof(ic_sc).GetMethod(i_name_s, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), i_args_t }, null);
    }
    static readonly MethodInfo KEY_DOWN = handler("key_down", typeof(PreviewKeyDownEventArgs));
    static readonly MethodInfo KEY_PRESS = handler("key_press", typeof(KeyPressEventArgs));

    IAsyncResult press(Keys i_keys_o, char i_c)
    {
        screen.wait(true, () => 0 != z.sw_keyboard);
        return form_o.BeginInvoke((Action)(() =>
        {
            KEY_DOWN.Invoke(sc_o, new object[] { sc_o, new PreviewKeyDownEventArgs(i_keys_o) });
            if ('\0' != i_c) KEY_PRESS.Invoke(sc_o, new object[] { sc_o, new KeyPressEventArgs(i_c) });
        }));
    }

    void done(IAsyncResult i_r_o)
    {
        Assert.True(i_r_o.AsyncWaitHandle.WaitOne(60000), "dialog: " + z.err_s + " " + z.err2_s + " " + z.err3_s);
    }

    public void type(string i_s)
    {
        foreach (char c in i_s)
            done(press(char.IsLetter(c) ? Keys.A + (char.ToUpper(c) - 'A') : char.IsDigit(c) ? Keys.D0 + (c - '0')
                : ' ' == c ? Keys.Space : Keys.OemPeriod, c));
    }

    // Key names as System.Windows.Forms.Keys spells them, separated by spaces.
    public void key(string i_s)
    {
        foreach (string k_s in i_s.Split(' ')) done(press((Keys)Enum.Parse(typeof(Keys), k_s), '\0'));
    }

    // A Ctrl key as X gives it: the key down, then its control character.
    public void ctrl(char i_c)
    {
        done(press(Keys.Control | (Keys.A + (i_c - 'A')), (char)(i_c - 'A' + 1)));
    }

    static readonly MethodInfo MOUSE_DOWN = handler("mouse_down", typeof(MouseEventArgs));
    static readonly MethodInfo MOUSE_UP = handler("mouse_up", typeof(MouseEventArgs));

    // A left click in the middle of a screen cell; the first click after the window takes focus
    // only restores the focus, so a second one follows it then.
    public void click(int i_line, int i_column)
    {
        ui(() =>
        {
            MouseEventArgs e_o = new MouseEventArgs(MouseButtons.Left, 1, i_column * z.x_font, (i_line - 1) * z.y_font + z.y_font / 2, 0);
            for (int i = z.FOCUS_ON_TO_ON > z.sw_focus ? 2 : 1; 0 < i; i--)
            {
                MOUSE_DOWN.Invoke(sc_o, new object[] { sc_o, e_o });
                MOUSE_UP.Invoke(sc_o, new object[] { sc_o, e_o });
            }
            return 0;
        });
    }

    // A key that makes the program show its error dialog, answered with OK as a user does.
    public void key_ok(string i_s)
    {
        ok(press((Keys)Enum.Parse(typeof(Keys), i_s), '\0'));
    }

    public void ctrl_ok(char i_c)
    {
        ok(press(Keys.Control | (Keys.A + (i_c - 'A')), (char)(i_c - 'A' + 1)));
    }

    // Clicks the dialog's OK until the key's work is done: a dialog only just shown may miss a click.
    void ok(IAsyncResult r_o)
    {
        for (int i = 0; i < 60 && !r_o.IsCompleted; i++, r_o.AsyncWaitHandle.WaitOne(1000))
        {
            string ok_s = ui(() => Application.OpenForms.Cast<Form>().Where(f_o => f_o != form_o && f_o.Visible)
                .SelectMany(f_o => f_o.Controls.OfType<Button>()).Where(b_o => "OK" == b_o.Text).Select(b_o => b_o.Handle.ToString()).FirstOrDefault());
            if (null != ok_s) screen.xdotool("mousemove --window " + ok_s + " 10 10 click 1");
        }
        done(r_o);
    }

    public void Dispose()
    {
        // Mono leaves the owned list box open when its owner closes; the program's process ends there.
        host_o.Invoke((Action)(() => { foreach (Form f_o in form_o.OwnedForms) f_o.Close(); if (!form_o.IsDisposed) form_o.Close(); }));
    }
}

// A job's menu row and its program lines, as job mode reads them.
public class job_rows
{
    protected const string M = "i_demo_real_mast_zzzz.";

    public static void program(string i_job_s, string i_kind_s, string i_security_s, params string[] i_lines_sx)
    {
        db.scalar("DELETE FROM " + M + "zzzz_i_menu_table WHERE zzzz_menu0||zzzz_menu1||zzzz_menu2||zzzz_menu3=@p0;"
            + "DELETE FROM " + M + "zzzz_i_program_table WHERE zzzz_job=@p0;"
            + "INSERT INTO " + M + "zzzz_i_menu_table(zzzz_lang,zzzz_menu0,zzzz_menu1,zzzz_menu2,zzzz_menu3,zzzz_permission,zzzz_security,zzzz_program_kind,zzzz_menu)"
            + " VALUES('EN',substr(@p0,1,4),substr(@p0,5,2),substr(@p0,7,2),substr(@p0,9,2),substr(@p0,1,4),@p1,@p2,'Job '||@p0)", i_job_s, i_security_s, i_kind_s);
        for (int i = 0; i < i_lines_sx.Length; i++)
            db.scalar("INSERT INTO " + M + "zzzz_i_program_table(zzzz_job,zzzz_seq,zzzz_program) VALUES(@p0,@p1,@p2)", i_job_s, i + 1, i_lines_sx[i]);
    }

    // A person of permission ABCD who signs in with the password SECRET.
    public static void person(string i_person_s, string i_name_s)
    {
        db.scalar("DELETE FROM " + M + "zzzz_i_security_table WHERE zzzz_person=@p0;"
            + "INSERT INTO " + M + "zzzz_i_security_table(zzzz_person,zzzz_password,zzzz_person_name,zzzz_permission) VALUES(@p0,@p1,@p2,'ABCD')",
            i_person_s, menu_app.password("pwd", i_person_s, "SETUP", "SECRET"), i_name_s);
    }
}
