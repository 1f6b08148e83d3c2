using System;
using Xunit;

// Typing into fields of each type class, a field's check with its message, and a CHECK2 list box.
public class keyboard_test
{
    [Fact]
    public void each_type_class_takes_its_keys_and_the_table_gets_the_values()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; DROP TABLE IF EXISTS i_demo_real_mast_abcd.abcd01_kb;"
            + "CREATE TABLE i_demo_real_mast_abcd.abcd01_kb(amount text, day text, code text, mail text, pin text, size text); RESET ROLE");
        using (menu_app app_o = menu_app.start("ABCD010110", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};",
            "DATA=AMOUNT{7,2,-}{(-100,100)}{}{From -100 to 100}Amount", "DATA=DAY{8,0,D}Day", "DATA=CODE{5,0,U}Code",
            "DATA=MAIL{20,0,S,L}Mail", "DATA=PIN{6,0,S,*}Pin", "DATA=SIZE{1,0,U}{}{S,Small,M,Medium,L,Large}Size",
            "=SQL{INSERT INTO ?_M?01_KB VALUES('?AMOUNT?','?DAY?','?CODE?','?MAIL?','?PIN?','?SIZE?')};"))
        {
            app_o.type("-123.45");
            app_o.key("Return");
            Assert.Contains("|From -100 to 100|{}{7,2,-}{(-100,100)}Amount|", app_o.text());
            app_o.key("Back Back Back Back Back Back Back");
            app_o.type("-12.5");
            app_o.key("Return");
            app_o.type("20260315");
            app_o.key("Return");
            app_o.type("ab-1");
            app_o.key("Back Return");    // Backspace at the end of the text
            app_o.type("Mixed.Case");
            app_o.key("Return");
            app_o.type("secret");
            app_o.key("Return");
            Assert.Contains("|    -12.5|2026-03-15|AB-|Mixed.Case|******||", app_o.text());
            app_o.key("Next Next");
            Assert.True(app_o.ui(() => app_o.z.listbox_o.Visible));
            Assert.Equal("M=Medium", app_o.ui(() => app_o.z.listbox_o.listbox_o.SelectedItem));
            app_o.key("Return");
            Assert.Equal("-12.5|20260315|AB-|Mixed.Case|SECRET|M", screen.wait<object>("-12.5|20260315|AB-|Mixed.Case|SECRET|M",
                () => db.scalar("SELECT amount||'|'||day||'|'||code||'|'||mail||'|'||pin||'|'||size FROM i_demo_real_mast_abcd.abcd01_kb")));
        }
    }

    [Fact]
    public void a_combining_mark_that_merges_into_its_letter_is_kept()
    {
        using (menu_app app_o = menu_app.start("ABCD010112", "INPUT", "X", "PROGRAM=NOT", "BEGIN", "=SET{_ESC=1};", "DATA=WORD{10,0,!}Word"))
        {
            app_o.type("e\u0301");
            Assert.Contains("|e\u0301|", app_o.text());
        }
    }
}
