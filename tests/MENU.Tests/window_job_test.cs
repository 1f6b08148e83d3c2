using System;
using System.IO;
using System.Threading;
using Xunit;

// Jobs of the window as a user meets them, MENU running as its own process.
public class esc_test
{
    // Esc is refused with a beep until the program allows it; a click on line 1 is Esc.
    [Fact]
    public void esc_beeps_until_allowed_and_a_click_on_line_1_leaves()
    {
        string dir_s = screen.script("ESC_EN.TXT", "PROGRAM=NOT\nBEGIN\nDATA=NAME{20,0,S,L}\n=SET{_ESC=1};\n");
        using (screen s_o = new screen(dir_s, "ESC_EN.TXT", i_beep_b: true))
        {
            s_o.key("Escape");
            Assert.False(s_o.process_o.WaitForExit(1000));
            s_o.type("x");
            s_o.key("Return");
            screen.xdotool("mousemove --window " + s_o.window_s + " 300 8 click 1");
            Assert.Equal(0, s_o.exit());
            Assert.True(0 < s_o.beep());
        }
    }
}

public class timer_test
{
    // TIMER confirms the field after its seconds as Enter would; TIMER_BEEP beeps as well.
    [Fact]
    public void timer_and_timer_beep_confirm_the_field_without_a_key()
    {
        db.scalar("CREATE TABLE IF NOT EXISTS timer_t(name text); DELETE FROM timer_t");
        string dir_s = screen.script("TIMER_EN.TXT", screen.LOGIN + "=TIMER{1};\nDATA=A{10,0,S,L}\n"
            + "=LOGIN_SQL{INSERT INTO timer_t VALUES('timer')};\n=TIMER_BEEP{1};\nDATA=B{10,0,S,L}\n"
            + "=LOGIN_SQL{INSERT INTO timer_t VALUES('timer beep')};\n");
        using (screen s_o = new screen(dir_s, "TIMER_EN.TXT", i_beep_b: true))
        {
            Assert.Equal("timer,timer beep", screen.wait<object>("timer,timer beep", () => db.scalar("SELECT string_agg(name,',') FROM timer_t")));
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
            Assert.True(0 < s_o.beep());
        }
    }

    [Fact]
    public void beep_sounds_and_sleep_waits_its_seconds()
    {
        db.scalar("CREATE TABLE IF NOT EXISTS sleep_t(name text, at timestamp default clock_timestamp()); DELETE FROM sleep_t");
        string dir_s = screen.script("SLEEP_EN.TXT", screen.LOGIN + "DATA=NAME{20,0,S,L}\n=BEEP{};\n"
            + "=LOGIN_SQL{INSERT INTO sleep_t(name) VALUES('before')};\n=SLEEP{2};\n=LOGIN_SQL{INSERT INTO sleep_t(name) VALUES('after')};\n");
        using (screen s_o = new screen(dir_s, "SLEEP_EN.TXT", i_beep_b: true))
        {
            s_o.type("x");
            s_o.key("Return");
            Assert.Equal(2L, screen.wait<object>(2L, () => db.scalar("SELECT count(*) FROM sleep_t")));
            Assert.InRange((double)db.scalar("SELECT extract(epoch FROM max(at)-min(at))::float8 FROM sleep_t"), 2, 5);
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
            Assert.True(0 < s_o.beep());
        }
    }
}

// COMMAND runs through sh -i -c and waits; EXE starts a program and goes on; EXE_WAIT waits for it.
public class program_test
{
    [Fact]
    public void command_exe_and_exe_wait_run_other_programs()
    {
        string dir_s = screen.script("PROGRAM_EN.TXT", "PROGRAM=NOT\nBEGIN\n=SET{_ESC=1};\nDATA=NAME{20,0,S,L}\n"
            + "=COMMAND{echo ?NAME? >?#DIR?/COMMAND.TXT};\n=EXE{sh}{-c 'sleep 3; echo exe >?#DIR?/EXE.TXT'};\n"
            + "=EXE_WAIT{sh}{-c 'sleep 1; echo wait >?#DIR?/WAIT.TXT'};\n=WRITE1_OPEN{?#DIR?/AFTER.TXT}{OT}{UTF-8};\n=WRITE1{'after'};\n=WRITE1_CLOSE{};\n");
        using (screen s_o = new screen(dir_s, "PROGRAM_EN.TXT DIR=" + dir_s))
        {
            s_o.type("typed");
            s_o.key("Return");
            Assert.True(screen.wait(true, () => File.Exists(dir_s + "/EXE.TXT")));
            Assert.Equal("typed\n", File.ReadAllText(dir_s + "/COMMAND.TXT"));
            Assert.True(File.GetLastWriteTimeUtc(dir_s + "/WAIT.TXT") <= File.GetLastWriteTimeUtc(dir_s + "/AFTER.TXT"));
            Assert.True(File.GetLastWriteTimeUtc(dir_s + "/AFTER.TXT") < File.GetLastWriteTimeUtc(dir_s + "/EXE.TXT"));
            s_o.key("Escape");
            Assert.Equal(0, s_o.exit());
        }
    }
}
