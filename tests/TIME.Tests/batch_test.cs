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

    [Fact]
    public void failing_step_ends_the_group_with_error_status_and_notice()
    {
        time_app.steps("ABCD5902", "OUTPUT", "=MESSAGE{one};", "=SQL{SELECT x FROM abcd5902_none};", "=MESSAGE{three};");
        time_app t_o = new time_app();
        Assert.False(t_o.batch("ABCD590201", "ALL"));
        Assert.Contains("\"abcd5902_none\" does not exist", t_o.z.err_s);
        Assert.Matches("^START ABCD590202 Step 02\\|ERROR ABCD590202 .*abcd5902_none.* \\[ BEGIN\\] SELECT x FROM abcd5902_none$",
            time_app.log("ABCD590202"));
        Assert.Matches("^ERROR\\|ABCD590202\\|ABCD590201\\|Step 01\\|true\\|.*abcd5902_none", time_app.status("ABCD590201"));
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
