using Xunit;

// A job group run in batch behind the licence check (time_app): the steps read from
// _I_MENU_TABLE, each step's program run in TIME mode ('T'), its status and log rows.
public class batch_test
{
    // Step 02 reads the group's status row while it runs (system jobs ZZZZ may read the tables).
    [Fact]
    public void job_group_runs_its_steps_in_order_with_log_rows_and_end_status()
    {
        time_app.steps("ZZZZ5901", "OUTPUT", "=MESSAGE{one};", "=SQL1{SELECT zzzz_status||' '||zzzz_run_job FROM "
            + "i_demo_real_mast_zzzz.zzzz_i_time_table WHERE zzzz_job='ZZZZ590101'};SQL1_NEXT{WS};MESSAGE{?WS?};");
        time_app t_o = new time_app();
        Assert.True(t_o.batch("ZZZZ590101", "ALL"), t_o.z.err_s);
        Assert.Equal("BEGIN ZZZZ590101 ALL|START ZZZZ590101 Step 01|ZZZZ590101 one|STOP ZZZZ590101 Step 01"
            + "|START ZZZZ590102 Step 02|ZZZZ590102 RUN ZZZZ590102|STOP ZZZZ590102 Step 02|END ZZZZ590101 ALL", time_app.log("ZZZZ5901"));
        Assert.Equal("|ZZZZ590101|ZZZZ590101|Step 01|true|", time_app.status("ZZZZ590101"));
    }

    // The step's MESSAGE and the error hold a quote, a backslash and a '?': the log rows and the
    // status row keep them unchanged.
    [Fact]
    public void failing_step_ends_the_group_with_error_status_and_notice()
    {
        const string Q = "'Q'||chr(39)||'B'||chr(92)||'M'||chr(63)";    // Q'B\M?
        time_app.steps("ABCD5902", "OUTPUT", "=SQL1{SELECT " + Q + "};SQL1_NEXT{WA};MESSAGE{?WA?};", "=SQL{SELECT CAST(" + Q + " AS integer)};", "=MESSAGE{three};");
        time_app t_o = new time_app();
        Assert.False(t_o.batch("ABCD590201", "ALL"));
        string error_s = "\"Q'B\\M?\"";    // the value, as the database's error message quotes it
        Assert.Contains(error_s, t_o.z.err_s);
        Assert.Contains("|ABCD590201 Q'B\\M?|", time_app.log("ABCD590201"));
        string log_s = time_app.log("ABCD590202");
        Assert.StartsWith("START ABCD590202 Step 02|ERROR ABCD590202 ", log_s);
        Assert.Contains(error_s, log_s);
        Assert.EndsWith(" [ BEGIN] SELECT CAST(" + Q + " AS integer)", log_s);
        Assert.StartsWith("ERROR|ABCD590202|ABCD590201|Step 01|true|", time_app.status("ABCD590201"));
        Assert.Contains(error_s, time_app.status("ABCD590201"));
    }

    // Nothing in TIME mode reaches a screen: no "not found" text from the language file past the
    // last row, no redraw of a %SW item, and TIMER is not a TIME command.
    [Fact]
    public void time_mode_keeps_off_the_screen_and_refuses_timer()
    {
        time_app.steps("ABCD5903", "OUTPUT", "=SQL1{SELECT 'a'};SQL1_NEXT{WA};SQL1_NEXT{WA};SET{%TIMESW=1};MESSAGE{?WA?};TIMER{1};");
        time_app t_o = new time_app();
        Assert.False(t_o.batch("ABCD590301", "ONE"));
        Assert.Equal("TIME JOB NG COMMAND[TIMER]", t_o.z.err_s);
        Assert.Contains("|ABCD590301 a|", time_app.log("ABCD5903"));
        Assert.Empty(t_o.z.program_o.paint_list_o.paint_a);
    }

    // MESSAGE writes its log row through a connection of its own: the script's transaction goes on.
    [Fact]
    public void message_leaves_the_scripts_transaction_open()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; CREATE TABLE IF NOT EXISTS i_demo_real_mast_abcd.abcd59_t(name varchar(40)); DELETE FROM i_demo_real_mast_abcd.abcd59_t; RESET ROLE");
        time_app.steps("ABCD5904", "INPUT", "=SQL{BEGIN TRAN};SQL{INSERT INTO ?_M?59_T(NAME) VALUES('kept')};MESSAGE{inside};SQL{ROLLBACK TRAN};");
        time_app t_o = new time_app();
        Assert.True(t_o.batch("ABCD590401", "ONE"), t_o.z.err_s);
        Assert.Contains("|ABCD590401 inside|", time_app.log("ABCD5904"));
        Assert.Equal(0L, db.scalar("SELECT count(*) FROM i_demo_real_mast_abcd.abcd59_t"));
    }
}
