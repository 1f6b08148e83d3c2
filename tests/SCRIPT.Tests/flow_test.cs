using System;
using Xunit;

// Flow and variables. File mode reaches the database only through the LOGIN_ login; KEEP values
// (!) and fixed values (@) live in the system tables, which only a job reaches.
public class flow_test
{
    const string KEEP = "i_demo_real_mast_zzzz.zzzz_keep_table";
    const string STATE = "LOGIN_SQL{INSERT INTO script_flow_t(v) SELECT string_agg(code||name||(CASE WHEN z_cancel IS NULL THEN '+' ELSE '-' END),' ' ORDER BY code) FROM script_flow_o};\n";

    [Fact]
    public void loops_computes_splits_and_replaces_and_a_non_numeric_compute_stops()
    {
        db.scalar("DROP TABLE IF EXISTS script_flow_t, script_flow_o, script_flow_i; CREATE TABLE script_flow_t(n serial, v text);"
            + "DELETE FROM " + KEEP + " WHERE zzzz_name LIKE 'SCRIPT_KEEP%'");
        ic_z z = script.z('F');
        Assert.True(0 == script.run(z, script.LOGIN
            + "LOGIN_SQL{CREATE TABLE script_flow_o(?_Z_CREATE?,code char(1),name text)};LOGIN_SQL{CREATE TABLE script_flow_i(?_Z_CREATE?,code char(1),name text)};\n"
            + "LOGIN_SQL{INSERT INTO script_flow_o(code,name) VALUES('A','a'),('B','b'),('C','c')};\n"
            + "LOGIN_SQL{INSERT INTO script_flow_i(code,name,z_cancel) VALUES('A','new a',NULL),('C','c',now()),('D','d',NULL)};\n"
            + "SET{W0N=0,WQ='it''s',#SCRIPT='common',%SCRIPT='+'};\n"
            + "L1:COMPUTE{W0N+=1};IF{W0N<3}BACK{L1};\n"
            + "IF{W0N=3}JUMP{L2};ERROR{no jump};\n"
            + "L2:NOP{};COMPUTE{W2R=2/3};COMPUTE_CUT{W2C=2/3};COMPUTE_CUT{W2H=3/2};SPLIT_CHAR{WS}{a,b c}{,};SPLIT_FORM{WX}{abcdefg}{3};\n"
            + "LINK_SET{WL}{SELECT name FROM}{script_flow_i}{I}{WHERE I.code='A'};\n"
            + "LOGIN_SQL{INSERT INTO script_flow_t(v) VALUES('?WQ? ?W0N? ?W2R? ?W2C? ?W2H? ?WS2? ?WX3? ?_SPLIT_COUNT? ?#SCRIPT? ?_SYSTEM?')};\n"
            + "LOGIN_SQL{INSERT INTO script_flow_t(v) ?WL?};\n"
            + "LOGIN_REPLACE_PART{script_flow_o}{script_flow_i}{code}{name}{}{};\n"
            + STATE
            + "LOGIN_REPLACE_ALL{script_flow_o}{script_flow_i}{code}{name}{}{};\n"
            + STATE
            + "EXIT{};LOGIN_SQL{INSERT INTO script_flow_t(v) VALUES('after EXIT')};"), z.err_s + " " + z.err3_s);
        Assert.Equal("it's 3 0.67 0.66 1.5 b c g 3 common DEMO|new a|Anew a+ Bb+ Cc- Dd+|Anew a+ Bb- Cc- Dd+",
            db.scalar("SELECT string_agg(v,'|' ORDER BY n) FROM script_flow_t"));
        ic_data sw_o = null;
        Assert.True(z.get_name(ref sw_o, z.sw_a, "SCRIPT") && "+" == sw_o.data_s);    // the switch %SCRIPT+ lines test

        db.scalar("INSERT INTO i_demo_real_mast_zzzz.zzzz_etc_table(zzzz_key1,zzzz_key2,zzzz_etc) VALUES('ZZZZ_@','ZZZZ_LINK_FLOW_REAL_ABCD','LNK') ON CONFLICT DO NOTHING");
        ic_z j = script.z('J');
        Assert.True(0 == script.run(j, "SET{!SCRIPT_KEEP=@ZZZZ_VERSION1+'/'+_JOB+'/'+^FLOW_};SET{!SCRIPT_KEEP2=!SCRIPT_KEEP};"), j.err_s);
        Assert.Equal("6/ABCD010101/I_DEMO_LNK,6/ABCD010101/I_DEMO_LNK", db.scalar("SELECT string_agg(zzzz_keep,',') FROM " + KEEP + " WHERE zzzz_name LIKE 'SCRIPT_KEEP%'"));
        db.scalar("UPDATE " + KEEP + " SET z_cancel=now() WHERE zzzz_name='SCRIPT_KEEP'");    // a cancelled value is set anew
        Assert.True(0 == script.run(j, "SET{!SCRIPT_KEEP='again'};"), j.err_s);
        Assert.Equal("again", db.scalar("SELECT zzzz_keep FROM " + KEEP + " WHERE zzzz_name='SCRIPT_KEEP' AND z_cancel IS NULL"));

        Assert.Equal(1, script.run(z, "SET{W0A=1};COMPUTE{W0A=W0A+'x'};LOGIN_SQL{INSERT INTO script_flow_t(v) VALUES('after COMPUTE')};"));
        Assert.Equal("(x) Not Decimal", z.err_s);
        Assert.StartsWith("COMPUTE{W0A=W0A+'x'};", z.err3_s);
        Assert.Equal(1, script.run(z, "SET{W0A=0};COMPUTE{W0A=1/W0A};"));
        Assert.Equal(4L, db.scalar("SELECT count(*) FROM script_flow_t"));
        Assert.True(0 == script.run(z, "LOGIN_SQL{INSERT INTO script_flow_t(v) VALUES('?_CHECK2_TYPE1?')};"), z.err_s);
        Assert.EndsWith("-,{Numeric}-.[0-9],F,Float,E,DateTime,+,{Numeric}[0-9],-,{Numeric}-[0-9]", (string)db.scalar("SELECT v FROM script_flow_t ORDER BY n DESC LIMIT 1"));
    }
}
