using System;
using Xunit;

// SQL commands: in file mode through the LOGIN_ login, in a job through its own logins (INP by
// default, DBO_ and OUT_); a job of permission ABCD chooses DBO_ or OUT_ only with security A.
public class sql_test
{
    [Fact]
    public void queries_and_changes_under_each_login_and_dbo_refused_to_a_security_x_job()
    {
        ic_z z = script.z('F');
        Assert.True(0 == script.run(z, script.LOGIN
            + "LOGIN_SQL{DROP TABLE IF EXISTS script_sql_t};LOGIN_SQL{CREATE TABLE script_sql_t(?_Z_CREATE?,code char(2),name text,qty int default 0)};\n"
            + "SET{WX.CODE='A1',WX.NAME='apple'};LOGIN_INSERT{script_sql_t}{WX.CODE,WX.NAME};\n"
            + "LOGIN_SQL_REAL_TEST{INSERT INTO script_sql_t(code,name) VALUES('R','?_REAL_TEST?')};\n"
            + "LOGIN_UPDATE{script_sql_t}{qty}{X.n}{(SELECT 7 n) X WHERE O.code='A1'};\n"
            + "LOGIN_SQL1{SELECT code,name FROM script_sql_t ORDER BY 1,2};LOGIN_SQL1_NEXT{WC1,WN1};LOGIN_SQL1_NEXT{WC2,WN2};\n"
            + "LOGIN_SQL2{SELECT count(*) FROM script_sql_t};LOGIN_SQL2_NEXT{W0N};LOGIN_SQL1_FIRST{};LOGIN_SQL1_NEXT{WC3};\n"
            + "LOGIN_SQL_SET{WS,W0S}{SELECT name,qty FROM script_sql_t WHERE code='A1'};\n"
            + "LOGIN_SQL{INSERT INTO script_sql_t(code,name) VALUES('Z','?WC1? ?WN1? ?WC2? ?WN2? ?W0N? ?WC3? ?WS? ?W0S?')};"), z.err_s + " " + z.err3_s);
        Assert.Equal("A1 apple 7 ZZZZ000000|R REAL 0 |R TEST 0 |Z A1 apple R REAL 3 A1 apple 7 0 ",
            db.scalar("SELECT string_agg(code||' '||name||' '||qty||' '||z_last_job,'|' ORDER BY code,name) FROM script_sql_t"));

        ic_z j = script.z('J');
        Assert.True(0 == script.run(j, "DBO_DROP_TABLE{?_M?01_SCRIPT_SQL};DBO_SQL{CREATE TABLE ?_M?01_SCRIPT_SQL AS SELECT CAST(current_user AS text) u};\n"
            + "SQL{INSERT INTO ?_M?01_SCRIPT_SQL SELECT current_user};OUT_SQL_SET{WU}{SELECT current_user};SQL{INSERT INTO ?_M?01_SCRIPT_SQL VALUES('?WU?')};"), j.err_s + " " + j.err3_s);
        Assert.Equal("i_demo_real_dbo_abcd,i_demo_real_inp_abcd,i_demo_real_out_abcd", db.scalar("SELECT string_agg(u,',' ORDER BY u) FROM i_demo_real_mast_abcd.abcd01_script_sql"));

        j.menu_security_s = "X";
        Assert.Equal(1, script.run(j, "DBO_SQL{DELETE FROM ?_M?01_SCRIPT_SQL};"));
        Assert.Equal("(DBO_SQL{)_MENU_SECURYTY != 'A'", j.err_s);
        Assert.Equal(3L, db.scalar("SELECT count(*) FROM i_demo_real_mast_abcd.abcd01_script_sql"));

        // A row that fails while the rows are read leaves the connection usable; a plain COMMIT
        // ends the transaction, so the next one is opened and rolled back.
        Assert.Equal(1, script.run(z, "LOGIN_SQL{SELECT 1/(qty-7) FROM script_sql_t ORDER BY qty};"));
        Assert.Contains("division by zero", z.err_s);
        Assert.True(0 == script.run(z, "LOGIN_SQL{BEGIN TRANSACTION};LOGIN_SQL{DELETE FROM script_sql_t WHERE code='R'};LOGIN_SQL{COMMIT};\n"
            + "LOGIN_SQL{BEGIN TRANSACTION};LOGIN_SQL{DELETE FROM script_sql_t};LOGIN_SQL{ROLLBACK TRANSACTION};"), z.err_s + " " + z.err3_s);
        Assert.Equal(2L, db.scalar("SELECT count(*) FROM script_sql_t"));
    }
}
