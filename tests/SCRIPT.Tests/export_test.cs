using System;
using System.IO;
using Xunit;

// Export in file mode (SQL_FILE into /home/I/TMP as <job><name>, SQL_FILE2 to the path given;
// .CSV files comma-separated, others TAB-separated), import in a job (INSERT_FILE reads the
// table's description under the system's DBO login).
public class export_test
{
    const string T = "i_demo_real_mast_abcd.abcd01_script_x";

    [Fact]
    public void exported_rows_import_back_and_a_non_numeric_value_stops_the_import()
    {
        db.scalar("SET ROLE i_demo_real_dbo_abcd; DROP TABLE IF EXISTS " + T + "; CREATE TABLE " + T
            + "(z_add timestamp default now() not null, z_last_job char(10) default ' ' not null, code char(1) not null, name varchar(20) not null, price decimal(7,2) not null); RESET ROLE;"
            + "INSERT INTO " + T + "(code,name,price) VALUES('A','ap,ple',1.5),('B','be\"an',2),('C','cherry',0.25)");
        ic_z z = script.z('F');
        Assert.True(0 == script.run(z, script.LOGIN
            + "LOGIN_SQL_FILE{SCRIPT_X.CSV}{OT}{UTF-8}{SELECT code,name,price FROM " + T + " WHERE code<'C' ORDER BY 1};\n"
            + "LOGIN_SQL_FILE2{/home/I/TMP/SCRIPT_X.TXT}{OT}{UTF-8}{SELECT code,name,price FROM " + T + " WHERE code='C'};"), z.err_s + " " + z.err3_s);
        Assert.Equal("A,\"ap,ple\",1.50\nB,\"be\"\"an\",2.00\n", File.ReadAllText("/home/I/TMP/ZZZZ000000SCRIPT_X.CSV"));
        Assert.Equal("C\tcherry\t0.25\n", File.ReadAllText("/home/I/TMP/SCRIPT_X.TXT"));

        ic_z j = script.z('J');
        Assert.True(0 == script.run(j, "SQL{DELETE FROM ?_M?01_SCRIPT_X};\n"
            + "INSERT_FILE{?_M?01_SCRIPT_X}{CODE,NAME,PRICE}{/home/I/TMP/ZZZZ000000SCRIPT_X.CSV}{UTF-8};\n"
            + "INSERT_FILE{?_M?01_SCRIPT_X}{CODE,NAME,PRICE}{/home/I/TMP/SCRIPT_X.TXT}{UTF-8};"), j.err_s + " " + j.err3_s);
        Assert.Equal("A ap,ple 1.50 ABCD010101|B be\"an 2.00 ABCD010101|C cherry 0.25 ABCD010101", db.scalar("SELECT string_agg(code||' '||name||' '||price||' '||z_last_job,'|' ORDER BY code) FROM " + T));

        File.WriteAllText("/home/I/TMP/SCRIPT_SKIP.CSV", "E,egg,skipped,3\n");    // an empty name skips a column
        Assert.True(0 == script.run(j, "INSERT_FILE{?_M?01_SCRIPT_X}{CODE,NAME,,PRICE}{/home/I/TMP/SCRIPT_SKIP.CSV}{};"), j.err_s + " " + j.err3_s);
        Assert.Equal("egg 3.00", db.scalar("SELECT name||' '||price FROM " + T + " WHERE code='E'"));
        File.WriteAllText("/home/I/TMP/SCRIPT_BAD.CSV", "D,dear,cheap\n");
        Assert.Equal(1, script.run(j, "INSERT_FILE{?_M?01_SCRIPT_X}{CODE,NAME,PRICE}{/home/I/TMP/SCRIPT_BAD.CSV}{};"));
        Assert.Equal("INSERT_FILE{.}{.}{/home/I/TMP/SCRIPT_BAD.CSV} [cheap] NOT NUMERIC", j.err_s);
        Assert.Equal(4L, db.scalar("SELECT count(*) FROM " + T));
    }
}
