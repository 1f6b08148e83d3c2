using System;
using Xunit;

// Table commands need a job: DDL under its DBO_ login, the table descriptions (views, dictionary,
// permission table) under the system's DBO login.
public class table_test
{
    const string T = "i_demo_real_mast_abcd.abcd01_script_";

    [Fact]
    public void create_copy_grant_and_drop_and_an_unknown_table_reported()
    {
        db.scalar("DELETE FROM i_demo_real_mast_zzzz.zzzz_i_dictionary_table WHERE zzzz_data_name='SCRIPT_NAME';"
            + "INSERT INTO i_demo_real_mast_zzzz.zzzz_i_dictionary_table(zzzz_lang,zzzz_data_name,zzzz_default_type,zzzz_default_length1,zzzz_title)"
            + " VALUES('EN','SCRIPT_NAME','VARCHAR',60,'Script name')");
        ic_z z = script.z('J');
        Assert.True(0 == script.run(z, "DBO_DROP_OBJECT{?_M?01_SCRIPT_V}{VIEW};DBO_DROP_TABLE{?_M?01_SCRIPT_T};DBO_DROP_TABLE{?_M?01_SCRIPT_C};\n"
            + "DBO_CREATE_TABLE{?_M?01_SCRIPT_T}{CODE,C,5}{SCRIPT_NAME,*,QTY,I};DBO_CREATE_INDEX{?_M?01_SCRIPT_T}{1}{SCRIPT_NAME}{};\n"
            + "DBO_CREATE_TABLE2{?_M?01_SCRIPT_2}{K,C,1}{};DBO_DROP_TABLE{?_M?01_SCRIPT_2};\n"
            + "SQL{INSERT INTO ?_M?01_SCRIPT_T(CODE,SCRIPT_NAME,QTY) VALUES('A','apple',2)};\n"
            + "SET{WT2='none'};IF_TABLE{?_M?01_SCRIPT_T}SET{WT1='found'};IF_TABLE{?_M?01_SCRIPT_2}SET{WT2='found'};\n"
            + "SET_TABLE{T}{?_M?01_SCRIPT_T};SET_DICTIONARY{SCRIPT_NAME};\n"
            + "DBO_COPY_TABLE{?_M?01_SCRIPT_C}{?_M?01_SCRIPT_T}{};DBO_DROP_INDEX{?_M?01_SCRIPT_T}{1};\n"
            + "SQL{INSERT INTO ?_M?01_SCRIPT_C(CODE,SCRIPT_NAME) VALUES('B','?WT1?/?WT2?/?&T.KEY?/?&T.DATA?/?&TITLE&SCRIPT_NAME?')};\n"
            + "DBO_CREATE_OBJECT{?_M?01_SCRIPT_V}{VIEW}{AS SELECT CODE FROM ?_M?01_SCRIPT_C};DBO_GRANT{?_M?01_SCRIPT_V}{VIEW}{};\n"
            + "DBO_GRANT_PERMISSION{?_M?01_SCRIPT_C}{}{ZZZZ}{};DBO_GRANT_PERMISSION{?_M?01_SCRIPT_T}{}{ZZZZ}{};DBO_REVOKE_PERMISSION{?_M?01_SCRIPT_T}{}{ZZZZ}{};"), z.err_s + " " + z.err3_s);
        Assert.Equal("A apple 2|B found/none/CODE/SCRIPT_NAME,QTY/Script name 0", db.scalar("SELECT string_agg(code||' '||script_name||' '||qty,'|' ORDER BY code) FROM " + T + "c"));
        Assert.Equal("abcd01_script_c0,abcd01_script_c1,abcd01_script_t0", db.scalar("SELECT string_agg(indexname,',' ORDER BY indexname) FROM pg_indexes WHERE indexname LIKE 'abcd01_script_%'"));
        Assert.Equal("character varying(60) A,B True True False", db.scalar("SELECT format_type(atttypid,atttypmod) FROM pg_attribute WHERE attrelid='" + T + "t'::regclass AND attname='script_name'") + " "
            + db.scalar("SELECT string_agg(code,',') FROM " + T + "v") + " "
            + db.scalar("SELECT has_table_privilege('i_demo_real_dbo_zzzz','" + T + "v','DELETE')") + " "
            + db.scalar("SELECT has_table_privilege('i_demo_real_out_zzzz','" + T + "c','SELECT')") + " "
            + db.scalar("SELECT has_table_privilege('i_demo_real_out_zzzz','" + T + "t','SELECT')"));

        Assert.Equal(1, script.run(z, "DBO_COPY_TABLE{?_M?01_SCRIPT_Y}{?_M?01_SCRIPT_NONE}{};"));
        Assert.Equal("table (ABCD01_SCRIPT_NONE) not found", z.err_s);
        Assert.Equal(true, db.scalar("SELECT to_regclass('" + T + "y') IS NULL"));
    }
}
