using System;
using System.Linq;
using Xunit;

// INPUT and OUTPUT programs bound to a table, described through the shipped views.
public class input_test
{
    const string ITEM = "i_demo_real_mast_abcd.abcd01_item";

    static void table(int i_rows)
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; DROP TABLE IF EXISTS " + ITEM + ";"
            + "CREATE TABLE " + ITEM + "(z_cancel timestamp, z_cancel_person char(8) default ' ' not null,"
            + " z_change timestamp, z_change_person char(8) default ' ' not null, z_add timestamp default now() not null,"
            + " z_add_person char(8) default ' ' not null, z_last_computer char(15) default ' ' not null, z_last_job char(10) default ' ' not null,"
            + " code char(5) not null, name varchar(30) default ' ' not null, price decimal(9,2) default 0 not null,"
            + " constraint abcd01_item0 primary key(code));"
            + "DROP TABLE IF EXISTS i_demo_real_mast_abcd.abcd01_log; CREATE TABLE i_demo_real_mast_abcd.abcd01_log(code char(5), kind char(1)); RESET ROLE;"
            + "INSERT INTO " + ITEM + "(code,name,price) SELECT 'I'||lpad(n::text,2,'0'),'Item '||n,n FROM generate_series(1,@p0) n", i_rows);
    }

    static menu_app start(string i_kind_s, params string[] i_lines_sx)
    {
        string[] head_sx = { "PROGRAM=" + i_kind_s + ",&A,?_M?01_ITEM", "SET=A.CODE{5,0,U}Code",
            "DATA={K}?&A.DATA&CODE?", "DATA=?&A.DATA&NAME?", "DATA=?&A.DATA&PRICE?",
            "SQL=SELECT A.CODE,A.NAME,A.PRICE,A.Z_CANCEL FROM ?_TABLE? A ?_WHERE1? ORDER BY 1" };
        string[] lines_sx = new string[head_sx.Length + i_lines_sx.Length];
        head_sx.CopyTo(lines_sx, 0);
        i_lines_sx.CopyTo(lines_sx, head_sx.Length);
        return menu_app.start("ABCD010102", i_kind_s, "X", lines_sx);
    }

    [Fact]
    public void add_change_and_cancel_with_a_duplicate_key_shown_as_already_existing()
    {
        table(2);
        using (menu_app app_o = start("INPUT", "STOP_AFTER", "=SQL{INSERT INTO ?_M?01_LOG VALUES('?CODE?','?_START?')};"))
        {
            app_o.type("I02");
            app_o.key("Return");
            Assert.Contains("Item 2", app_o.text());
            Assert.DoesNotContain("Item 1", app_o.text());
            app_o.key("Left");
            app_o.type("2");
            app_o.key("Return");
            Assert.Contains("Already exists", app_o.text());
            app_o.type("C03");
            app_o.key("Return");
            app_o.type("Cherry");
            app_o.key("Return");
            app_o.type("3.25");
            app_o.key("Return");
            Assert.Equal("CHERRY", screen.wait<object>("CHERRY", () => db.scalar("SELECT name FROM " + ITEM + " WHERE code='C03'")));
            app_o.type("3");
            app_o.type("Red cherry");
            app_o.key("Return");
            app_o.key("Return");
            Assert.Equal("RED CHERRY", screen.wait<object>("RED CHERRY", () => db.scalar("SELECT name FROM " + ITEM + " WHERE code='C03'")));
            app_o.type("1");
            app_o.type("1");
            app_o.key("Return");
            Assert.Equal(true, screen.wait<object>(true, () => db.scalar("SELECT z_cancel IS NOT NULL FROM " + ITEM + " WHERE code='C03'")));
            Assert.Equal("C03 2,C03 3,C03 1", db.scalar("SELECT string_agg(code||' '||kind, ',') FROM i_demo_real_mast_abcd.abcd01_log"));
        }
    }

    [Fact]
    public void stop_before_error_rolls_the_add_back()
    {
        table(1);
        using (menu_app app_o = start("INPUT", "STOP_BEFORE", "=IF{PRICE>100}ERROR{price over 100};"))
        {
            app_o.key("Return");
            app_o.key("Left");
            app_o.type("2");
            app_o.type("X09");
            app_o.key("Return");
            app_o.type("Dear");
            app_o.key("Return");
            app_o.type("500");
            app_o.key("Return");
            Assert.Contains("price over 100", app_o.text());
            Assert.Equal(1L, db.scalar("SELECT count(*) FROM " + ITEM));
        }
    }

    [Fact]
    public void output_lists_the_rows_and_scrolls()
    {
        table(30);
        using (menu_app app_o = start("OUTPUT"))
        {
            app_o.key("Return");
            Assert.Contains("Item 1|", app_o.text());
            Assert.DoesNotContain("Item 30", app_o.text());
            app_o.key("Down Down Down");
            Assert.Contains("Item 30", app_o.text());
        }
    }

    // Below a FORM heading line, a click on the lower line of record 2 picks record 2.
    [Fact]
    public void output_click_below_a_form_heading_picks_the_record_clicked()
    {
        table(4);
        using (menu_app app_o = start("OUTPUT", "FORM1=Code  Name / Price", "FORM1=@@@@@ @@@@@@@@@@@@@@@@@@@@",
            "FORM1=      @@@@@@@@@@@@", "CONTROL=0"))
        {
            app_o.key("Return");
            int line = app_o.ui(() => app_o.z.program_o.paint_list_o.paint_a.Cast<ic_paint>().First(p_o => "Item 2" == p_o.data_s.Trim()).y);
            app_o.click(line + 1, 8);
            Assert.Equal(2, app_o.ui(() => app_o.z.program_o.record_cnt));
        }
    }
}
