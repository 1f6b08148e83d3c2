/*
 * Runs SQL against one of four database back ends, picked by z.db_s, and generates table, index,
 * object and grant statements. Each call builds a login name from the environment, user and
 * permission group, gets a password, and passes the work to the provider's sql delegate, which is
 * created on first use. define_table splits a dotted table name into the public table_* fields.
 * The query and DDL builders read those fields and leave their results in table_a, index_a or
 * sql_a, so define_table must run for a table before anything that reads them. set_table and
 * set_dictionary flatten column and dictionary definitions into named ic_data entries.
 */
using System;
using System.Collections;
using System.Windows.Forms;

/// <summary>
/// An instance keeps login_id_s and real_s between calls, so any call that passes an empty user
/// (sql_same, and through it sql_time, create_index and drop_index catalogue lookups) runs under
/// whatever login the previous call set.
/// </summary>
public class ic_sql {
    /// <summary>
    /// Only the provider object that matches z.db_s is created, on the first sql call; the others
    /// stay null.
    /// </summary>
    private ic_sql_m sql_m_o;
    private ic_sql_p sql_p_o;
    private ic_sql_o sql_o_o;
    private ic_sql_i sql_i_o;

    private ic_z z;
    /// <summary>
    /// sql_d and close_d point at the chosen provider's sql and close methods. sw_sql is 0 until
    /// they are set and 1 afterwards. sql_close can put it back to 0, and the next sql call then
    /// builds a new provider.
    /// </summary>
    private sql sql_d = null;
    private close close_d = null;
    private int sw_sql = 0;

    /// <summary>
    /// Offsets of each value within one table_a row. Rows from get_table(…, 2) and get_dictionary
    /// have all 23 values. Rows from get_table(…, 1) stop after ZZZZ_NO, at 7 values, and rows from
    /// get_table(…, 0) hold only the name and type.
    /// </summary>
    public readonly int ZZZZ_DATA_NAME = 0;
    public readonly int ZZZZ_DEFAULT_TYPE = 1;
    public readonly int ZZZZ_DEFAULT_LENGTH1 = 2;
    public readonly int ZZZZ_DEFAULT_LENGTH2 = 3;
    public readonly int ZZZZ_DEFAULT = 4;
    public readonly int ZZZZ_NULL = 5;
    public readonly int ZZZZ_NO = 6;
    public readonly int ZZZZ_TYPE1 = 7;
    public readonly int ZZZZ_TYPE2 = 8;
    public readonly int ZZZZ_LENGTH1 = 9;
    public readonly int ZZZZ_LENGTH2 = 10;
    public readonly int ZZZZ_TITLE = 11;
    public readonly int ZZZZ_MESSAGE = 12;
    public readonly int ZZZZ_CHECK = 13;
    public readonly int ZZZZ_CHECK61 = 14;
    public readonly int ZZZZ_CHECK62 = 15;
    public readonly int ZZZZ_CHECK63 = 16;
    public readonly int ZZZZ_CHECK64 = 17;
    public readonly int ZZZZ_CHECK65 = 18;
    public readonly int ZZZZ_CHECK66 = 19;
    public readonly int ZZZZ_DICTIONARY_TYPE = 20;
    public readonly int ZZZZ_DICTIONARY_LENGTH1 = 21;
    public readonly int ZZZZ_DICTIONARY_LENGTH2 = 22;

    /// <summary>
    /// Set by define_table from a dotted table name: prefix, system-view prefix, REAL-environment
    /// prefix, USE target, environment, MAST or WORK kind, bare name, three-character user part and
    /// four-character permission group.
    /// </summary>
    public string table_top_s = "";
    public string table_top_sys_s = "";
    public string table_top_real_s = "";
    public string table_use_s = "";
    public string table_real_test_s = "REAL";
    public string table_mast_work_s = "";
    public string table_name_s = "";
    public string table_user_s = "";
    public string table_permission_s = "";

    /// <summary>
    /// The table name with its last two dotted parts (for example "DBO.ORDERS"); grant uses it for
    /// back end M after use_on has switched with USE.
    /// </summary>
    public string user_table_name_s = "";

    /// <summary>
    /// Scratch state for the grant methods: grant_user2 appends role logins to user_s, and grant
    /// stores the last failure in err_s and db_error_s until it is copied to z.
    /// </summary>
    public string usr_s = "";
    public string user_s = "";
    public string permission_s = "";
    public string grant_revoke_s = "";
    public string err_s = "";
    public string db_error_s = "";
    public string grant_object_s = "";
    public string login_id_s = "";
    public string real_s = "";

    /// <summary>
    /// Type names that take a length in parentheses; DECIMAL also gets a scale.
    /// </summary>
    private string[] char_decimal_sx = { "CHAR", "DECIMAL", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2" };


    /// <summary>
    /// Column names that set_table looks for. When a table has one of them, the matching z_value_sx
    /// entry becomes "1", and set_table publishes the flags under these names.
    /// </summary>
    private readonly string[] z_name_sx = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };
    private string[] z_value_sx = { "0", "0", "0", "0", "0", "0", "0", "0" };



    /// <summary>
    /// table_a holds query results as one flat list, read in fixed-width rows. index_a holds index
    /// rows of three values (ZZZZ_IX, ZZZZ_NO, ZZZZ_DATA_NAME) ordered by index and position. sql_a
    /// receives results of calls that name no list. types_a gets one z.type code per column built
    /// by the three-argument create_table.
    /// </summary>
    public ArrayList table_a = new ArrayList();
    public ArrayList index_a = new ArrayList();
    public ArrayList sql_a = new ArrayList();
    public ArrayList types_a = new ArrayList();

    /// <summary>
    /// Only stores z; no back end is touched until the first sql call.
    /// </summary>
    public ic_sql(ic_z i_z) { z = i_z; }


    /// <summary>
    /// Always logs in as the REAL DBO login of permission group ZZZZ, whatever the current
    /// environment, and leaves rows in sql_a.
    /// </summary>
    public int sql_dbo_zzzz(string i_sql_s) {return sql(sql_a, "SQL", "REAL","DBO","ZZZZ", i_sql_s,"","",""); }
    // i_value_sx: the values of the markers parameter(0), parameter(1), ... in i_sql_s, in order.
    public int sql_dbo_zzzz(string i_sql_s, string[] i_value_sx) { return sql(sql_a, "SQL", "REAL", "DBO", "ZZZZ", i_sql_s, "", "", "", i_value_sx); }
    public int sql_dbo_zzzz(System.Collections.ArrayList i_a ,string i_sql_s) { return sql(i_a, "SQL", "REAL", "DBO", "ZZZZ", i_sql_s, "", "", ""); }
    /// <summary>
    /// Same fixed DBO/ZZZZ login, but in the environment named by z.test_s instead of REAL.
    /// </summary>
    public int sql_dbo_zzzz_real_test(string i_sql_s) { return sql(sql_a, "SQL", z.test_s,"DBO","ZZZZ", i_sql_s,"","",""); }
    /// <summary>
    /// Runs under the given user in the current environment. Because no permission is passed, sql
    /// builds the login with z.sql_permission().
    /// </summary>
    public int sql_usr(string i_sql_s,string i_usr_s) {return sql_usr(sql_a, i_sql_s, i_usr_s); }
    public int sql_usr(System.Collections.ArrayList i_a,string i_sql_s,string i_usr_s) { 
        return sql(i_a,"SQL",z.real_test_s,i_usr_s,"",i_sql_s,"","","");
    }
    /// <summary>
    /// The empty user skips the login update in sql, so the statement reuses the previous call's
    /// login and environment.
    /// </summary>
    public int sql_same(string i_sql_s) { return sql(sql_a, "SQL", z.real_test_s,"","",i_sql_s,"","",""); }
    public int sql(System.Collections.ArrayList i_a,string i_usr_s, string i_sql_s) {
        return sql(i_a, "SQL", z.real_test_s, i_usr_s, "", i_sql_s, "", "", "");
    }
    /// <summary>
    /// An empty i_test_s falls back to the current environment; the permission group comes from
    /// z.program_o.sql_permission_s rather than z.sql_permission().
    /// </summary>
    public int sql_sel(System.Collections.ArrayList i_a, string i_usr_s, string i_test_s, string i_sql_s) {
        return sql(i_a, "SQL", "" == i_test_s ? z.real_test_s : i_test_s, i_usr_s, z.program_o.sql_permission_s, i_sql_s, "", "", "");
    }

    public int sql(System.Collections.ArrayList i_a,string i_sql_s, string i_real_test_s,string i_usr_s) {return sql(i_a, "SQL", i_real_test_s, i_usr_s, "", i_sql_s, "", "", "");}
    /// <summary>
    /// Returns 0 on success, 9 for empty SQL under an option starting with "SQL", 5 when no
    /// provider can be set up, and otherwise the provider's own code. The login fields it sets are
    /// kept for later calls that pass an empty user.
    /// </summary>
    public int sql(System.Collections.ArrayList a_o,string i_option_s, string i_real_s, string i_usr_s, string i_permission_s, string i_sql_s, string i_file_s, string i_add_s, string i_encording_s, string[] i_value_sx = null) {
        string aaa_s;

        // LOGIN is the program's own login (_LOGIN_ID, or the engine's administrator), used as given.
        if ("LOGIN" == i_usr_s) { i_real_s = ""; i_usr_s = "" == z.program_o.login_id_s ? z.db_o.admin_s : z.program_o.login_id_s; }
        // Non-empty real environment: the login is I_<system>_<env>_<user>_<permission>. Example:
        // system "S1", environment "TEST", user "INP", no permission given and z.sql_permission()
        // returning "ORDR" gives "I_S1_TEST_INP_ORDR".
        if ("" != i_usr_s) {
            if ("" == i_real_s) {
                login_id_s = i_usr_s;
                real_s = "";
            } else {
                login_id_s = "I_" + z.system_s + "_" + i_real_s + "_" + i_usr_s + "_" + ("" == i_permission_s ? z.sql_permission() : i_permission_s);
                real_s = i_real_s;
            }
        }

        z.trace(0, "sql(" + login_id_s +"):"+ i_sql_s);
        // The option is compared in upper case; only SQL-type options must carry statement text,
        // so other options may pass an empty i_sql_s.
        aaa_s = i_option_s.ToUpper();
        if ("" == i_sql_s && aaa_s.StartsWith("SQL")) {
            z.err_s = "SQL IS NULL";
            return 9;
        }


        // The statement is passed by ref, so z.set_password may change its text before the
        // provider sees it.
        z.set_password(ref i_sql_s);

        try {
            // The provider is chosen once. An unknown or empty z.db_s leaves sw_sql at 0, so every
            // call returns 5 with "RDBMS NOT READY". If a constructor throws, the call returns 5
            // with the exception message, and the next call tries again.
            if (0 == sw_sql) {
                if ("" != z.db_s) sw_sql = 1;
                if ("M" == z.db_s) { sql_m_o = new ic_sql_m(z); sql_d = sql_m_o.sql; close_d = sql_m_o.close; } //m
                else if ("O" == z.db_s) { sql_o_o = new ic_sql_o(z); sql_d = sql_o_o.sql; close_d = sql_o_o.close; } //o
                else if ("I" == z.db_s) { sql_i_o = new ic_sql_i(z); sql_d = sql_i_o.sql; close_d = sql_i_o.close; } //i
                else if ("P" == z.db_s) { sql_p_o = new ic_sql_p(z); sql_d = sql_p_o.sql; close_d = sql_p_o.close; } //p
                else sw_sql = 0;
            }
        } catch (System.Exception e) { sw_sql = 0; z.err_s = e.Message; return 5; }
        if (0 == sw_sql) {z.err_s = "SQL NG(RDBMS NOT READY)"; return 5;}

        // An empty real_s means a raw login (LOGIN), with the program's login password; otherwise
        // the password comes from the stored real or test password for that environment.
        return sql_d(a_o,i_option_s, login_id_s, "" == real_s ? z.program_o.login_password_s : ic_password.pwddb(real_s == "REAL" ? z.password_real_s : z.password_test_s, "_PASSWORD_" + real_s, z, "OUT"), i_sql_s, i_file_s, i_add_s, i_encording_s, i_value_sx);
    }
    // The marker of value i_i in SQL text, as the provider of the back end in use takes it.
    public string parameter(int i_i) { return "I" == z.db_s ? "?" : ("O" == z.db_s ? ":p" : "@p") + i_i; }
    /// <summary>
    /// The first eight characters of sql_time; if sql_time fails this is "????????".
    /// </summary>
    public string sql_date() {
        return sql_time().Substring(0, 8);
    }
    /// <summary>
    /// Without a provider, the local clock is formatted by z.datetime. Otherwise the back end's
    /// date expression is selected and the first value is returned if it has at least eight
    /// characters. Anything else gives a run of sixteen '?' characters. The query overwrites sql_a.
    /// </summary>
    public string sql_time() {
        if (0 == sw_sql) return z.datetime(System.DateTime.Now, 0);

        if (0 == sql_same("SELECT " + z.db_o.date_select_s + " " + z.db_o.from_dual_s)) {
            if (0 < sql_a.Count && 8 <= ((string)sql_a[0]).Length) return (string)sql_a[0];
        }
        return "????????????????";
    }

    /// <summary>
    /// Builds CREATE TABLE from flat comma lists of name,type[,length[,scale]] for key and data
    /// columns. It runs the statement as i_usr_s, then makes a primary key over the key column
    /// names.
    /// </summary>
    public int create_table(string i_table_s, string i_key_s, string i_data_s, string i_public_s, string i_usr_s, string cmd2_s) {
        int rc = 0;
        string work_s = "";
        define_table(i_table_s, i_usr_s);
        string s = "CREATE TABLE " + i_table_s + "(";
        string sep_s;

        // CREATE_TABLE2 leaves out the standard columns from z.z_create(). Otherwise they come
        // first, and every user column then needs a leading comma.
        if ("CREATE_TABLE2" == cmd2_s) sep_s = "";
        else {
            s += z.z_create();
            sep_s = ",";
        }

        // Keys are parsed before data, with sep_s shared, so the columns appear in that order; a
        // parse error returns before any SQL runs.
        if ("" != i_key_s) if (0 != (rc = create_table(ref s, ref work_s, i_key_s.Split(','), "K", i_usr_s, ref sep_s))) return rc;
        if ("" != i_data_s) if (0 != (rc = create_table(ref s, ref work_s, i_data_s.Split(','), "", i_usr_s, ref sep_s))) return rc;

        s += ")";
        if (0 != (rc = sql_usr(s, i_usr_s))) return rc;
        // Key names are passed as index "0", which create_index turns into a PRIMARY KEY
        // constraint.
        if ("" != work_s) return create_index(i_table_s, "0", work_s, "UNIQUE", i_usr_s);
        return rc;
    }

    /// <summary>
    /// Consumes i_sx column by column; rc advances by each column's token count len. Example:
    /// "PRICE,D,9,2,NOTE,I" gives rc 0 with DECIMAL (4 tokens, PRICE DECIMAL(9,2)), then rc 4 with
    /// INT (2 tokens). Key names are also collected into o_keys_s. Returns 5 with z.err_s set on a
    /// malformed list.
    /// </summary>
    private int create_table(ref string o_sql_s, ref string o_keys_s, string[] i_sx, string i_k_s, string i_usr_s, ref string sep_s) {
        int rc;
        int len = 0;
        int w = 0;
        string t = "";

        for (rc = 0; rc < i_sx.Length; rc += len) {
            ArrayList a = new ArrayList();
            string len1_s = "";
            string len2_s = "";
            // Key names are collected before the column is validated, so a failed list still
            // leaves partial names in o_keys_s, but the caller returns before using them.
            if ("" != i_k_s) o_keys_s = o_keys_s + ("" == o_keys_s ? "" : ",") + i_sx[rc].Trim();

            // A lone trailing name has no type token, so t is "", len becomes 2 and the count
            // check below rejects it.
            t = rc + 1 < i_sx.Length ? type(i_sx[rc + 1].Trim()) : "";

            // Token counts: DECIMAL uses name, type, precision and scale; character types use
            // name, type and length; every other type uses name and type.
            if ("DECIMAL" == t) len = 4;
            else if (z.equal(t, "CHAR", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2")) len = 3;
            else {
                len = 2;
                // Type "*" takes the type and lengths from the REAL DBO dictionary entry for this
                // name in the system language. The column always gets a default and NOT NULL from
                // define.
                if ("*" == t) {
                    string sql_s = "SELECT ZZZZ_DEFAULT_TYPE,ZZZZ_DEFAULT_LENGTH1,ZZZZ_DEFAULT_LENGTH2 FROM " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE WHERE ZZZZ_DATA_NAME='" + sql_text(i_sx[rc].Trim()) + "' AND ZZZZ_LANG='" + z.lang_system_s + "' AND Z_CANCEL IS NULL";
                    w = sql_dbo_zzzz(a, sql_s);
                    // Exactly three values are required, meaning one matching dictionary row; no
                    // row or several rows both count as not found.
                    if (0 != w || 3 != a.Count) {
                        z.err_s = "DICTIONARY(" + i_sx[rc] + ") not found";
                        return 5;
                    }
                    t = (string)a[0];
                    len1_s = (string)a[1];
                    len2_s = (string)a[2];
                    o_sql_s = o_sql_s + sep_s + define(ref a, i_sx[rc].Trim(), t, len1_s, len2_s, "*", "*");
                    sep_s = ",";
                    continue;
                }

                // A type token that z.to_int accepts as a number is read as a length, and the
                // column becomes the back end's nchar type of that length. Example: "NAME,20"
                // gives NAME in sql_nchar_s with length 20.
                if (z.to_int(ref w, t, '0')) {
                    t = z.db_o.sql_nchar_s;
                    len1_s = rc + 1 < i_sx.Length ? i_sx[rc + 1].Trim() : "0";
                }

            }
            // Catches a list that ends in the middle of a column, for example "PRICE,D,9", where 0
            // + 4 > 3.
            if (rc + len > i_sx.Length) {
                z.err_s = "table(" + table_name_s + ") define count miss";
                return 5;
            }

            if ("" == i_sx[rc].Trim()) {
                z.err_s = "define(" + table_name_s + ")[" + rc + "]data name is null";
                return 5;
            }
            // The length token is checked with z.to_int's '0' option and the scale with '+'; the
            // error texts name the two cases.
            if (2 < len) {
                if (!z.to_int(ref w, i_sx[rc + 2].Trim(), '0')) {
                    z.err_s = "define(" + table_name_s + ")[" + rc + "]not digit or zero(" + i_sx[rc + 2].Trim() + ")";
                    return 5;
                }
                len1_s = i_sx[rc + 2].Trim();
            }

            if (3 < len) {
                if (!z.to_int(ref w, i_sx[rc + 3].Trim(), '+')) {
                    z.err_s = "define(" + table_name_s + ")[" + rc + "]not digit(" + i_sx[rc + 3].Trim() + ")";
                    return 5;
                }
                len2_s = i_sx[rc + 3].Trim();
            }
            o_sql_s = o_sql_s + sep_s + define(ref a, i_sx[rc].Trim(), t, len1_s, len2_s, "*", "*");
            sep_s = ",";
        }

        return 0;
    } //create_table

    /// <summary>
    /// Builds CREATE TABLE from table_a rows of 7 values and the index groups in index_a. Both must
    /// already hold this table's data, as get_table with i_sw 1 loads them; define_table only
    /// resets the name fields.
    /// </summary>
    public int create_table(string i_table_s, string i_public_s, string i_usr_s) {
        int rc, len, w = 0;
        string indexs_s = "";
        string uniques_s = "";
        string s;
        string work_s = "";

        define_table(i_table_s, i_usr_s);
        s = "";
        string sql_s = "CREATE TABLE " + i_table_s + "(";


        // Each column's z.type code is appended in column order, so types_a ends with one entry
        // per column.
        types_a.Clear();
        // The step of 7 matches the row width of get_table(…, 1).
        for (rc = 0; rc < table_a.Count; rc += 7) {

            if ("" != (string)table_a[rc + ZZZZ_DEFAULT]) work_s = work_s + ("" == work_s ? "" : ",") + (string)table_a[rc + ZZZZ_DATA_NAME];
            sql_s = sql_s + s + define(ref types_a, (string)table_a[rc + ZZZZ_DATA_NAME], (string)table_a[rc + ZZZZ_DEFAULT_TYPE], (string)table_a[rc + ZZZZ_DEFAULT_LENGTH1], (string)table_a[rc + ZZZZ_DEFAULT_LENGTH2], (string)table_a[rc + ZZZZ_DEFAULT], (string)table_a[rc + ZZZZ_NULL]);
            s = ",";
        }

        sql_s += ")";
        if (0 != (w = sql_usr(sql_s, i_usr_s))) return w;


        work_s = "";
        // The loop runs one step past the end (rc <= Count) so the last index group is flushed. A
        // group closes whenever ZZZZ_IX changes, which relies on index_a being ordered by ZZZZ_IX.
        for (rc = 0; rc <= index_a.Count; rc += len) {

            if (rc >= index_a.Count || (rc < index_a.Count && ((string)index_a[rc]) != indexs_s)) {
                if ("" != work_s) if (0 != create_index(i_table_s, indexs_s, work_s, uniques_s, i_usr_s)) return 5;
                if (rc >= index_a.Count) break;
                indexs_s = (string)index_a[rc];
                // Uniqueness comes from the group's first row only. Example: rows (0,0,A),
                // (0,1,B), (1,0,C) create index 0 over "A,B" and index 1 over "C" as UNIQUE.
                uniques_s = "0" == (string)index_a[rc + 1] ? "UNIQUE" : "";
                work_s = (string)index_a[rc + 2];
            } else work_s = work_s + "," + (string)index_a[rc + 2];
            len = 3;
        }
        return w;
    } //create_table

    /// <summary>
    /// Loads the index rows for the current table_name_s (and table_user_s, if set) into index_a,
    /// replacing what was there. It reads the INDEX_VIEW found under table_top_sys_s.
    /// </summary>
    private int get_index(string i_usr_s) {
        int w = 0;
        string sql_s = link_set("SELECT ZZZZ_IX,ZZZZ_NO,ZZZZ_DATA_NAME FROM", table_top_sys_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW", "XX", "WHERE ZZZZ_NAME='" + sql_text(table_name_s) + "'") + ("" != table_user_s ? " AND ZZZZ_USER='" + sql_text(table_user_s) + "'" : "") + " ORDER BY ZZZZ_IX,ZZZZ_NO";
        w = sql(index_a, "SQL", z.real_test_s, i_usr_s, "", sql_s, "", "","");
        return w;
    }

    /// <summary>
    /// Joins the four parts with spaces. For back end M with a four-part name LINK.DB.SCHEMA.OBJ,
    /// the statement is instead sent through OPENQUERY on the first part. Example: i_3_s
    /// "L1.D1.S1.V" gives "SELECT * FROM OPENQUERY(L1,'&lt;i_2_s&gt; D1.S1.V &lt;alias&gt;
    /// &lt;where&gt;') AS &lt;alias&gt;".
    /// </summary>
    public string link_set(string i_2_s, string i_3_s, string i_4_s, string i_5_s) {
        string[] sx;
        sx = i_3_s.Split('.');
        // Quotes inside the inner statement are doubled because it becomes a string literal. An
        // empty second part drops its dot, so "L1..S1.V" becomes "S1.V".
        if ("M" == z.db_s && 4 == sx.Length) return "SELECT * FROM OPENQUERY(" + sx[0] + ",'" + (i_2_s + " " + sx[1] + ("" == sx[1] ? "" : ".") + sx[2] + "." + sx[3] + " " + i_4_s + " " + i_5_s).Replace("'", "''") + "') " + ("" == i_4_s ? "" : "AS ") + i_4_s;
        return i_2_s + " " + i_3_s + " " + i_4_s + " " + i_5_s;
    }

    /// <summary>
    /// With i_sw 0 only the column list is loaded. Any other value also loads index_a, and the row
    /// width in table_a follows i_sw as in the private get_table.
    /// </summary>
    public int get_table(string i_s, int i_sw, string i_usr_s) {
        int w = 0;
        define_table(i_s, i_usr_s);

        if (0 != (w = get_table(i_sw, i_usr_s))) return w;
        if (0 != i_sw) w = get_index(i_usr_s);
        return w;

    }//get_table

    /// <summary>
    /// Loads one dictionary entry as a single 23-value row in table_a, in the same layout as
    /// get_table(…, 2), so set_dictionary2 can read it at offset 0. table_a is replaced only on
    /// success; a missing entry returns 1.
    /// </summary>
    private int get_dictionary(string i_s) {
        int w;
        ArrayList a = new ArrayList();
        // Synthesised columns: the default is (0) for numeric types, the back end's date value for
        // date types, and a quoted blank otherwise. The NULL flag is '1' only for Z_CANCEL and
        // Z_CHANGE, and a blank stands in the NO position. Title and message come from the
        // user-language row T1 when the user and system languages differ.
        string sql_s = "SELECT T.ZZZZ_DATA_NAME,"
            + "T.ZZZZ_DEFAULT_TYPE,"
            + "T.ZZZZ_DEFAULT_LENGTH1,"
            + "T.ZZZZ_DEFAULT_LENGTH2,"
            + "CASE WHEN T.ZZZZ_DEFAULT_TYPE"
            + " IN('INT','DECIMAL','FLOAT') THEN '(0)'"
            + " WHEN T.ZZZZ_DEFAULT_TYPE"
            + " IN('DATETIME','DATE','TIMESTAMP') THEN '" + z.db_o.date_value_s + "'"
            + " ELSE ''' ''' END,"
            + "CASE WHEN T.ZZZZ_DATA_NAME IN('Z_CANCEL','Z_CHANGE') THEN '1' ELSE '0' END,"
            + "' ',"
            + "T.ZZZZ_TYPE1,"
            + "T.ZZZZ_TYPE2,"
            + "T.ZZZZ_LENGTH1,"
            + "T.ZZZZ_LENGTH2,"
            + "T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_TITLE,"
            + "T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_MESSAGE,"
            + "T.ZZZZ_CHECK,"
            + "T.ZZZZ_CHECK61,"
            + "T.ZZZZ_CHECK62,"
            + "T.ZZZZ_CHECK63,"
            + "T.ZZZZ_CHECK64,"
            + "T.ZZZZ_CHECK65,"
            + "T.ZZZZ_CHECK66,"
            + "T.ZZZZ_DEFAULT_TYPE,"
            + "T.ZZZZ_DEFAULT_LENGTH1,"
            + "T.ZZZZ_DEFAULT_LENGTH2"
            + " FROM  " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T"
            + (z.lang_s == z.lang_system_s ? "" : " LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z.lang_s + "' AND T1.ZZZZ_DATA_NAME=T.ZZZZ_DATA_NAME AND T1.Z_CANCEL IS NULL")
            + " WHERE T.ZZZZ_LANG='" + z.lang_system_s + "'"
            + " AND T.ZZZZ_DATA_NAME='" + sql_text(i_s) + "'"
            + " AND T.Z_CANCEL IS NULL"
        ;

        if (0 != (w = sql_dbo_zzzz(a, sql_s))) return w;
        // The row count is read from z.db_record_cnt after the query.
        if (0 == z.db_record_cnt) {
            z.db_error_s = z.db_o.not_found_s;
            z.err_s = "dictionary (" + i_s + ") not found";
            return 1;
        }
        table_a = a;
        return 0;

    }

    /// <summary>
    /// i_sw 0 selects name and type. i_sw 1 adds lengths, default, NULL flag and the primary-key
    /// position from index 0 (empty for non-key columns), 7 values in all. i_sw 2 adds 16
    /// dictionary values, 23 in all. Rows follow ZZZZ_SEQ.
    /// </summary>
    private int get_table(int i_sw, string i_usr_s) {
        int w;
        ArrayList a = new ArrayList();
        bool mst = false;
        string d = table_top_sys_s;
        string[] fields_sx = d.Split('.');
        string sql_s;

        // For back end M with a four-part system prefix, the link name is removed from the view
        // prefix and the whole query is wrapped in OPENQUERY below.
        if ("M" == z.db_s && 4 == fields_sx.Length) {
            mst = true;
            d = fields_sx[1] + ("" == fields_sx[1] ? "" : ".") + fields_sx[2] + ".";
        }

        // On back end P, lengths of 0 or less in the column view are replaced by the dictionary's
        // default lengths. This is why the dictionary join is also added for P when i_sw is not 2.
        sql_s = "SELECT C.ZZZZ_DATA_NAME,C.ZZZZ_DEFAULT_TYPE"
           + (0 == i_sw ? "" : ("P" != z.db_s ? ",C.ZZZZ_DEFAULT_LENGTH1,C.ZZZZ_DEFAULT_LENGTH2" : ",CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH1,0) END,CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH2,0) END")
           + ",C.ZZZZ_DEFAULT,C.ZZZZ_NULL,I.ZZZZ_NO")
            + (2 == i_sw ? ",T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_TITLE,T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_MESSAGE,T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2" : "")
            + " FROM " + d + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_COLUMN_VIEW  C"
            + (0 != i_sw ? " LEFT JOIN " + d + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW I ON C.ZZZZ_NAME=I.ZZZZ_NAME AND C.ZZZZ_USER=I.ZZZZ_USER AND I.ZZZZ_IX='0' AND C.ZZZZ_DATA_NAME=I.ZZZZ_DATA_NAME" : "")
            + (2 == i_sw || "P" == z.db_s ? " LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T ON T.ZZZZ_LANG='" + z.lang_system_s + "' AND T.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T.Z_CANCEL IS NULL" + (z.lang_s == z.lang_system_s ? "" : " LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z.lang_s + "' AND T1.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T1.Z_CANCEL IS NULL") : "")
            + " WHERE C.ZZZZ_NAME='" + sql_text(table_name_s) + "'"
            + ("" != table_user_s ? " AND C.ZZZZ_USER='" + sql_text(table_user_s) + "'" : "")
            + " ORDER BY C.ZZZZ_SEQ"
            ;
        if (mst) sql_s = "SELECT * FROM OPENQUERY(" + fields_sx[0] + ",'" + sql_s.Replace("'", "''") + "')";//value '' -> ''''

        if (0 != (w = sql_dbo_zzzz(a, sql_s))) return w;
        if (0 == z.db_record_cnt) {
            z.db_error_s = z.db_o.not_found_s;
            z.err_s = "table (" + table_name_s + ") not found";
            return 1;
        }
        table_a = a;
        return 0;

    }


    /// <summary>
    /// Fills table_a with (ZZZZ_PERMISSION, ZZZZ_USER) pairs for the current table, read two at a
    /// time by grant_all; the previous table_a is replaced.
    /// </summary>
    private int get_permission() {
        int w;
        ArrayList a = new ArrayList();
        string sql_s = "SELECT ZZZZ_PERMISSION,ZZZZ_USER FROM " + m_real_dbo_zzzz() + "_I_PERMISSION_TABLE WHERE "
            + "ZZZZ_NAME='" + sql_text(table_name_s) + "'"
            + " AND Z_CANCEL IS NULL ORDER BY 1";

        if (0 != (w = sql_dbo_zzzz(a, sql_s))) return w;
        table_a = a;
        return 0;
    }


    /// <summary>
    /// Updates the entry whose name matches, or appends a new ic_data. An update with an empty
    /// type1 stores " ", while a new entry receives i_type1_s unchanged. The scan is linear over
    /// i_a.
    /// </summary>
    private void set_table_add(System.Collections.ArrayList i_a, string i_name_s, string i_data_s, string i_type1_s) {
        int rc = 0;

        for (rc = 0; i_a.Count > rc; rc++) {
            if (i_name_s == ((ic_data)i_a[rc]).name_s) {
                ((ic_data)i_a[rc]).data_s = i_data_s;
                ((ic_data)i_a[rc]).type1_s = "" == i_type1_s ? " " : i_type1_s;
                return;
            }
        }
        i_a.Add(new ic_data(i_name_s, i_data_s, i_type1_s, z));
    }

    /// <summary>
    /// Normalises the 23-value table_a row at offset i, writing back into table_a, and publishes it
    /// as entries named i_name_s + tag + "&amp;" + column name. Example: "&amp;T.TITLE&amp;PRICE".
    /// Also builds check, list-box and section texts from the CHECK columns. Always returns 0.
    /// </summary>
    public int set_dictionary2(System.Collections.ArrayList i_a, int i, string i_name_s) {
        int rc;
        int w = 0;
        int t = 0;
        int uw2 = 0;
        int dec2 = 0;
        string bbb_s = "";
        string[] ss ={ "NANE", "TABLE_TYPE", "TABLE_LENGTH1", "TABLE_LENGTH2", "DEFAULT", "NULL", "NO", "TYPE1", "TYPE2", "LENGTH1", "LENGTH2", "TITLE", "MESSAGE", "CHECK", "CHECK61", "CHECK62", "CHECK63", "CHECK64", "CHECK65", "CHECK66","DICTIONARY_TYPE","DICTIONARY_LENGTH1","DICTIONARY_LENGTH2" };
        string b_s;
        string c_s;
        string d_s;
        string f_s;
        string f1_s;
        string f1b_s;
        string disciption1_s;
        string ccc_s;

        char g;
        char g1;
        string aaa_s;

        b_s = "";
        c_s = "";
        d_s = "";
        f_s = "";
        // For CHECK1, CHECK2 and SECTION, the six CHECK61–66 values are joined into one text.
        if (z.equal((string)table_a[i + ZZZZ_CHECK], "CHECK1", "CHECK2","SECTION")) {
            b_s = (string)table_a[i + ZZZZ_CHECK61] + (string)table_a[i + ZZZZ_CHECK62] + (string)table_a[i + ZZZZ_CHECK63] + (string)table_a[i + ZZZZ_CHECK64] + (string)table_a[i + ZZZZ_CHECK65] + (string)table_a[i + ZZZZ_CHECK66];
        } else {
            // A name starting with "?_MP_" + job permission + "?" has its first nine characters
            // replaced by "?_M". This makes the program's table and the referenced table CHECK61
            // compare alike.
            f1_s = z.program_o.table_s.StartsWith("?_MP_" + z.program_o.job_permission_s + "?") ? "?_M" + z.program_o.table_s.Substring(9) : z.program_o.table_s;
            f1b_s = ((string)table_a[i + ZZZZ_CHECK61]).StartsWith("?_MP_" + z.program_o.job_permission_s + "?") ? "?_M" + ((string)table_a[i + ZZZZ_CHECK61]).Substring(9) : (string)table_a[i + ZZZZ_CHECK61];
            // A lookup is built only when CHECK61 names a table other than the program's own
            // table; otherwise b_s and f_s stay empty.
            if (f1_s != f1b_s && "" != f1b_s) {
                f_s = "";
                ccc_s = z.check_and((string)table_a[i + ZZZZ_CHECK], (string)table_a[i + ZZZZ_CHECK63], (string)table_a[i + ZZZZ_CHECK64], (string)table_a[i + ZZZZ_CHECK65], (string)table_a[i + ZZZZ_CHECK66]);
                // LISTBOX checks select the distinct CHECK62 values from the referenced table,
                // adding CHECK63 except for LISTBOX1. LISTBOX22 orders by the second column. ?_X?
                // is left in the text as the table alias.
                if (((string)table_a[i + ZZZZ_CHECK]).StartsWith("LISTBOX"))
                    b_s = "SELECT DISTINCT ?_X?." + (string)table_a[i + ZZZZ_CHECK62]
                            + ("LISTBOX1" == (string)table_a[i + ZZZZ_CHECK] ? "" : ",?_X?." + (string)table_a[i + ZZZZ_CHECK63])
                            + " FROM " + f1b_s + " ?_X? WHERE ?_X?.Z_CANCEL IS NULL " + ccc_s
                            + " ORDER BY " + ("LISTBOX22" == (string)table_a[i + ZZZZ_CHECK] ? "2" : "1");


                // SECTION1 and SECTION2 produce a SQL_SET script that looks up the row whose
                // CHECK62 equals ?_DATA?; SECTION2 also sets the CHECK63 value.
                if (z.equal((string)table_a[i + ZZZZ_CHECK], "SECTION1", "SECTION2"))
                    f_s = "SQL_SET{" + ("SECTION1" == (string)table_a[i + ZZZZ_CHECK] ? "" : "?_SET??_X?." + (string)table_a[i + ZZZZ_CHECK63]) + "}{SELECT DISTINCT "
                            + ("SECTION1" == (string)table_a[i + ZZZZ_CHECK] ? "' '" : "?_X?." + (string)table_a[i + ZZZZ_CHECK63])
                            + " FROM " + f1b_s + " ?_X? WHERE ?_X?." + (string)table_a[i + ZZZZ_CHECK62] + "='?_DATA?' "
                            + ccc_s + " AND ?_X?.Z_CANCEL IS NULL}ERROR{};"
                            ;


                // LISTBOX21 and LISTBOX22 replace the section text with a SET of CHECK63 to
                // _LIST_BOX_COMMENT.
                if (z.equal((string)table_a[i + ZZZZ_CHECK], "LISTBOX21", "LISTBOX22"))
                    f_s = "SET{?_SET??_X?." + (string)table_a[i + ZZZZ_CHECK63] + "=_LIST_BOX_COMMENT};";

            }


        }
        if ("SECTION" == (string)table_a[i + ZZZZ_CHECK]) f_s = b_s.Trim();
        // The display length is capped at the default length, and a zero length takes the default;
        // FLOAT keeps any non-zero length. Examples: LENGTH1 30 with default 20 gives 20, 0 gives
        // 20, and FLOAT 15 with default 8 gives 15.
        z.to_int(ref w, (string)table_a[i + ZZZZ_LENGTH1], '+'); //length
        z.to_int(ref t, (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], '+');
        if (z.equal((string)table_a[i + ZZZZ_DEFAULT_TYPE], "FLOAT")) {
            if (0 == w) w = t;
        } else if (w > t || 0 == w) w = t;

        // TYPE1 is forced to match the column type: E for date types, F for FLOAT, and for INT and
        // DECIMAL "+" is kept and anything else becomes "-".
        switch ((string)table_a[i + ZZZZ_DEFAULT_TYPE]) {
            case "DATETIME":
            case "DATE":
            case "TIMESTAMP":
                table_a[i + ZZZZ_TYPE1] = "E";
                break;

            case "INT":
                if("+"!=(string)table_a[i + ZZZZ_TYPE1])
                    table_a[i + ZZZZ_TYPE1] = "-";
                table_a[i + ZZZZ_LENGTH2] = "0";
                break;
            case "DECIMAL":
                if ("+" != (string)table_a[i + ZZZZ_TYPE1])
                    table_a[i + ZZZZ_TYPE1] = "-";
                // The DECIMAL scale is capped at the default scale, and 0 takes it. Example: 4
                // with default 2 gives 2.
                z.to_int(ref dec2, (string)table_a[i + ZZZZ_DEFAULT_LENGTH2], '+');
                z.to_int(ref uw2, (string)table_a[i + ZZZZ_LENGTH2], '+');
                if (uw2 > dec2 || 0 == uw2)
                {
                    uw2 = dec2;
                    table_a[i + ZZZZ_LENGTH2] = "" + uw2;
                }
                break;
            case "FLOAT":
                table_a[i + ZZZZ_TYPE1] = "F";
                table_a[i + ZZZZ_LENGTH2] = "0";
                break;
            // For character and other types, numeric codes (+, -, F) become 9 and the date code E
            // becomes T.
            default:
                switch ((string)table_a[i + ZZZZ_TYPE1]) {
                    case "+":
                    case "-":
                    case "F":
                        table_a[i + ZZZZ_TYPE1] = "9";
                        break;
                    case "E": table_a[i + ZZZZ_TYPE1] = "T"; break;

                }
                break;

        }

        table_a[i + ZZZZ_LENGTH1] = "" + w;
        // All 23 values are published under the ss labels, with a lone blank stored as empty. This
        // blanking also changes table_a itself.
        for (rc = 0; 23 > rc; rc++) { //add dic
            if (" " == (string)table_a[i + rc]) table_a[i + rc] = "";
            set_table_add(i_a, i_name_s + ss[rc] + "&" + (string)table_a[i], (string)table_a[i + rc], "");
        }
        g = ((string)table_a[i + ZZZZ_TYPE1]).Length == 0 ? ' ' : ((string)table_a[i + ZZZZ_TYPE1])[0];
        g1 = ((string)table_a[i + ZZZZ_DEFAULT_TYPE]).Length == 0 ? ' ' : ((string)table_a[i + ZZZZ_DEFAULT_TYPE])[0];

        // create returns ",TYPE,len[,scale]" with the type left out for NCHAR; Substring(1) drops
        // the leading comma. Example: "DECIMAL,9,2".
        aaa_s = create((string)table_a[i + ZZZZ_DEFAULT_TYPE], (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], (string)table_a[i + ZZZZ_DEFAULT_LENGTH2]);

        set_table_add(i_a, i_name_s + "C&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "," + aaa_s.Substring(1), "");
        set_table_add(i_a, i_name_s + "C2&" + (string)table_a[i + ZZZZ_DATA_NAME], aaa_s.Substring(1), "");
        // C3 gives a type in SQL form, with the length (and for types starting with D, the scale)
        // in parentheses. Parentheses are added only when the default type starts with C, N, V or
        // D.
        set_table_add(i_a, i_name_s + "C3&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DEFAULT_TYPE] + (z.equal(g1, 'C', 'N', 'V', 'D') ? "(" + (string)table_a[i + ZZZZ_DEFAULT_LENGTH1] + ('D' == g1 ? "," + (string)table_a[i + ZZZZ_DEFAULT_LENGTH2] : "") + ")" : ""), "");
        if ("CHECK1" == (string)table_a[i + ZZZZ_CHECK])
            disciption1_s = b_s.Trim();
        else disciption1_s = "";
        if (z.equal((string)table_a[i + ZZZZ_CHECK], "CHECK2", "LISTBOX1") || ((string)table_a[i + ZZZZ_CHECK]).StartsWith("LISTBOX2"))
            bbb_s = b_s.Trim();
        else bbb_s = "";
        set_table_add(i_a, i_name_s + "CHECK1&" + (string)table_a[i + ZZZZ_DATA_NAME], disciption1_s, "");
        set_table_add(i_a, i_name_s + "CHECK2&" + (string)table_a[i + ZZZZ_DATA_NAME], "CHECK2" == (string)table_a[i + ZZZZ_CHECK] ? bbb_s : "", "");
        set_table_add(i_a, i_name_s + "SECTION&" + (string)table_a[i + ZZZZ_DATA_NAME], "SECTION" == (string)table_a[i + ZZZZ_CHECK] ? f_s : "", "");
        // d_s is "LENGTH1,LENGTH2,TYPE1,TYPE2", for example "9,2,-,"; it is also published as
        // DEFINE.
        d_s = (string)table_a[i + ZZZZ_LENGTH1] + "," + (string)table_a[i + ZZZZ_LENGTH2] + "," + (string)table_a[i + ZZZZ_TYPE1] + "," + (string)table_a[i + ZZZZ_TYPE2];
        c_s = "{" + d_s + "}{" + disciption1_s + "}{" + bbb_s + "}{"
                + (string)table_a[i + ZZZZ_MESSAGE] + "}{" + i_name_s + "}{" + (string)table_a[i + ZZZZ_DATA_NAME] + "}";
        // DATA is the name followed by brace groups: lengths and codes, check text, list-box text,
        // message, prefix and name, then the section text in double braces, then the title.
        set_table_add(i_a, i_name_s + "DATA&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + c_s + "{{" + f_s + "}}" + (string)table_a[i + ZZZZ_TITLE], "");
        set_table_add(i_a, i_name_s + "DATA2&" + (string)table_a[i + ZZZZ_DATA_NAME], c_s + "{{" + f_s + "}}" + (string)table_a[i + ZZZZ_TITLE], "");

        c_s = "," + (z.equal(g, '+', '-') ? (string)table_a[i + ZZZZ_LENGTH2] : "")
          + "," + (z.equal(g, '+', '-', 'E', 'F', '!') ? (string)table_a[i + ZZZZ_TYPE1] : -1 == z.type1_nchar_s.IndexOf(g) ? "H" : "/") + "," + (z.equal((string)table_a[i + ZZZZ_TYPE2], "I", "X") ? "" : (string)table_a[i + ZZZZ_TYPE2]) + "}" + (string)table_a[i + ZZZZ_TITLE];
        // A length of 1 is published as 2. Example: PRICE with length 9, scale 2, TYPE1 "-" and
        // title Price gives "PRICE{9,2,-,}Price"; SET2 gives "PRICE{,2,-,}Price".
        set_table_add(i_a, i_name_s + "SET&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "{" + ("1" == (string)table_a[i + ZZZZ_LENGTH1] ? "2" : (string)table_a[i + ZZZZ_LENGTH1]) + c_s, "");
        set_table_add(i_a, i_name_s + "SET2&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "{" + c_s, "");
        set_table_add(i_a, i_name_s + "DEFINE&" + (string)table_a[i + ZZZZ_DATA_NAME], d_s, "");


        return 0;
    }

    /// <summary>
    /// Each comma-separated name is loaded and published with prefix "&amp;". The first missing
    /// name returns its code, and entries already added stay in i_a.
    /// </summary>
    public int set_dictionary(System.Collections.ArrayList i_a, string i_s) {
        int w = 0;
        int rc;
        string[] sx = i_s.Split(',');

        for (rc = 0; rc < sx.Length; rc++) {
            if (0 != (w = get_dictionary(sx[rc]))) return w;
            // get_dictionary leaves a single row, so offset 0 is always the loaded entry.
            set_dictionary2(i_a, 0, "&");
      
        }
        return 0;
    }

    /// <summary>
    /// Loads the full 23-value column rows and the indexes for i_s, then publishes per-column
    /// entries, whole-table lists, counts, index columns and Z_ flags. Key and data columns are
    /// told apart by the primary-key position in the seventh value.
    /// </summary>
    public int set_table(System.Collections.ArrayList i_a, string i_name_s, string i_s, string i_usr_s) {
        int w;
        int rc;
        int mem = 0;
        int mem_e = 0, mem_k = 0;
        int ky_cnt = 0, dt_cnt = 0, key_cnt = 0;

        string p_s;
        string p_e_s = "";
        string p_k_s = "";
        string p_d_s = "";
        string p_key_s = "";
        string pc_s = "";
        string pc_k_s = "";
        string pc_d_s = "";
        string pt_s = "";
        string pw_s = "";
        string ps_s = "";
        string ps_e_s = "";
        string ps_d_s = "";
        string s;
        string a;
        string b;

        // Prefix rules: "" becomes "&", "T" becomes "&T.", and "&T" becomes "&T.".
        if ("" == i_name_s) i_name_s = "&";
        else {
            if (!i_name_s.StartsWith("&")) i_name_s = "&" + i_name_s;
            i_name_s += ".";
        }

        define_table(i_s, i_usr_s);

        // The column rows and index_a must come from the same define_table call, so these run back
        // to back.
        if (0 != (w = get_table(2, i_usr_s))) return w;
        if (0 != (w = get_index(i_usr_s))) return w;

        set_table_add(i_a, i_name_s + "TABLE", i_s, "");

        // The flags are reset per call; otherwise a previous table's Z_ columns would carry over.
        for (rc = 0; rc < z_value_sx.Length; rc++) z_value_sx[rc] = "0";

        rc = 0;
        ky_cnt = dt_cnt = 0;
        mem = 1;
        while (table_a.Count > rc) {
            // Z_ columns only set their flag and are left out of the column numbering, lists and
            // counts.
            if (((string)table_a[rc]).StartsWith("Z_")) {
                if (-1 != (mem = Array.IndexOf(z_name_sx, (string)table_a[rc]))) z_value_sx[mem] = "1";
                rc += 23;
                continue;
            }
            ky_cnt++;
            p_k_s = p_k_s + ("" == p_k_s ? "" : ",") + (string)table_a[rc];
            pc_s = type((string)table_a[rc + 1], (string)table_a[rc + 2], (string)table_a[rc + 3]);
            pt_s = type((string)table_a[rc + 1]);
            // The work name is "W" plus a kind and the column: the scale for DECIMAL, 0 for INT, F
            // for dates and FLOAT, X otherwise. Examples: "W2.PRICE" and "WX.NAME".
            pw_s = "W" + ("DECIMAL" == pt_s ? (string)table_a[rc + 3] : "INT" == pt_s ? "0" : z.equal(pt_s, "DATETIME", "DATE", "TIMESTAMP") ? "F" : "FLOAT" == pt_s ? "F" : "X") + "." + (string)table_a[rc];
            ps_s = ps_s + ("" == ps_s ? "" : ",") + pw_s;

            p_s = create((string)table_a[rc + 1], (string)table_a[rc + 2], (string)table_a[rc + 3]);
            // An empty primary-key position marks a data column; otherwise the column is a key.
            // Each kind is numbered separately, giving DATA_n and KEY_n entries.
            if ("" == (string)table_a[rc + 6]) {
                mem_k = ++dt_cnt;
                p_e_s = ""; b = "DATA_";
                p_d_s = p_d_s + ("" == p_d_s ? "" : ",") + (string)table_a[rc];
                pc_d_s = pc_d_s + ("" == pc_d_s ? "" : ",") + (string)table_a[rc] + p_s;
                ps_d_s = ps_d_s + ("" == ps_d_s ? "" : ",") + pw_s;
            } else {
                mem_k = ++key_cnt; p_e_s = "K"; b = "KEY_";
                p_key_s = p_key_s + ("" == p_key_s ? "" : ",") + (string)table_a[rc];
                pc_k_s = pc_k_s + ("" == pc_k_s ? "" : ",") + (string)table_a[rc] + p_s;
                ps_e_s = ps_e_s + ("" == ps_e_s ? "" : ",") + pw_s;
            }
            // The values above are read before set_dictionary2 changes this row's lengths and type
            // codes in table_a.
            set_dictionary2(i_a, rc, i_name_s);
            set_table_add(i_a, i_name_s + "KEY&" + (string)table_a[rc], p_e_s, "");
            set_table_add(i_a, i_name_s + "ALL_" + ky_cnt, (string)table_a[rc], "");
            set_table_add(i_a, i_name_s + "WORK_" + ky_cnt, pw_s, "");
            set_table_add(i_a, i_name_s + b + mem_k, (string)table_a[rc], "");
            set_table_add(i_a, i_name_s + b + "KEY_" + mem_k, p_e_s, "");
            set_table_add(i_a, i_name_s + b + "CREATE_" + mem_k, (string)table_a[rc] + p_s, "");
            set_table_add(i_a, i_name_s + "ALL_TYPE_" + ky_cnt, pc_s, "");
            set_table_add(i_a, i_name_s + "C&" + (string)table_a[rc], (string)table_a[rc] + "," + p_s.Substring(1), "");
            set_table_add(i_a, i_name_s + "C2&" + (string)table_a[rc], p_s.Substring(1), "");
            // C3 for table columns uses the default length, with the scale when the type starts
            // with D.
            set_table_add(i_a, i_name_s + "C3&" + (string)table_a[rc], pt_s + (!('C' != pt_s[0] && 'N' != pt_s[0] && 'V' != pt_s[0] && 'D' != pt_s[0]) ? "(" + (string)table_a[rc + 2] + ('D' == pt_s[0] ? "," + (string)table_a[rc + 3] : "") + ")" : ""), "");
            rc += 23;
        }
        set_table_add(i_a, i_name_s + "ALL", p_k_s, "");
        set_table_add(i_a, i_name_s + "WORK", ps_s, "");
        set_table_add(i_a, i_name_s + "WORK_DATA", ps_d_s, "");
        set_table_add(i_a, i_name_s + "WORK_KEY", ps_e_s, "");
        set_table_add(i_a, i_name_s + "KEY", p_key_s, "");
        set_table_add(i_a, i_name_s + "DATA", p_d_s, "");
        set_table_add(i_a, i_name_s + "KEY_CREATE", pc_k_s, "");
        set_table_add(i_a, i_name_s + "DATA_CREATE", pc_d_s, "");
        s = "";
        a = "";
        p_s = "";
        rc = mem = 0;
        mem_e = -1;
        // Groups index_a by index number into INDEX_n (columns) and INDEX_UNIQUE_n. Skipped
        // numbers are filled with empty entries. Example: index 0 on A,B and index 2 on C give
        // INDEX_0 "A,B", INDEX_1 "" and INDEX_2 "C", with mem_e ending at 2.
        while (true) {
            if (index_a.Count <= rc || p_s != (string)index_a[rc]) {
                if ("" != p_s) {
                    // An index number that cannot be converted is treated as 9.
                    try { mem = System.Convert.ToInt32(p_s); } catch (System.Exception) { mem = 9; }
                    while (mem > ++mem_e) {
                        set_table_add(i_a, i_name_s + "INDEX_" + mem_e, "", "");
                        set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + mem_e, "", "");
                    }
                    set_table_add(i_a, i_name_s + "INDEX_" + mem_e, a, "");
                    set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + mem_e, s, "");
                }
                if (index_a.Count <= rc) break;
                p_s = (string)index_a[rc];
                a = s = "";
            }
            // Any row of the group with position "0" marks the group UNIQUE.
            if ("0" == (string)index_a[rc + 1]) s = "UNIQUE";
            a = a + ("" == a ? "" : ",") + (string)index_a[rc + 2];
            rc += 3;
        }
        // Blank entries run up to INDEX_9. With no indexes at all, mem_e stays -1 and every number
        // 0–9 is blank.
        for (rc = mem_e + 1; 10 > rc; rc++) {
            set_table_add(i_a, i_name_s + "INDEX_" + rc, "", "");
            set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + rc, "", "");
        }
        set_table_add(i_a, i_name_s + "ALL_COUNT", "" + ky_cnt, "+");
        set_table_add(i_a, i_name_s + "KEY_COUNT", "" + key_cnt, "+");
        set_table_add(i_a, i_name_s + "DATA_COUNT", "" + dt_cnt, "+");
        // INDEX_COUNT is the highest index number written, not the number of indexes; it is -1
        // when there are none.
        set_table_add(i_a, i_name_s + "INDEX_COUNT", "" + mem_e, "+");


        for (rc = 0; rc < z_value_sx.Length; rc++) set_table_add(i_a, i_name_s + z_name_sx[rc], "" + z_value_sx[rc], "+");
        return 0;
    }

    /// <summary>
    /// Maps single-letter codes to type names, using the back end's names for V, N, NV, T and E. An
    /// empty code means CHAR, and any other value comes back in upper case. Example: "v" gives
    /// z.db_o.sql_varchar_s.
    /// </summary>
    private string type(string i_type_s) {
        i_type_s = i_type_s.ToUpper();
        if (z.equal(i_type_s, "", "C")) i_type_s = "CHAR";
        else if ("D" == i_type_s) i_type_s = "DECIMAL";
        else if ("I" == i_type_s) i_type_s = "INT";
        else if ("V" == i_type_s) i_type_s = z.db_o.sql_varchar_s;
        else if ("N" == i_type_s) i_type_s = z.db_o.sql_nchar_s;
        else if ("NV" == i_type_s) i_type_s = z.db_o.sql_nvarchar_s;
        else if ("F" == i_type_s) i_type_s = "FLOAT";
        else if ("T" == i_type_s) i_type_s = z.db_o.sql_datetime_s;
        else if ("E" == i_type_s) i_type_s = z.db_o.sql_datetime_s;

        return i_type_s;
    } //type

    /// <summary>
    /// Returns one column clause: "NAME TYPE[(len[,scale])] [DEFAULT x] NULL-or-NOT NULL". A null
    /// flag of "1" gives the back end's null text, and anything else gives NOT NULL. Example:
    /// ("PRICE","D","9","2","","0") gives "PRICE DECIMAL(9,2) NOT NULL".
    /// </summary>
    private string define(ref System.Collections.ArrayList o_type_a, string i_name_s, string i_type_s, string i_length_s, string i_length2_s, string i_default_s, string i_null_s) {

        // Date-default keywords from several engines are replaced by the back end's own date
        // value.
        if (z.equal(i_default_s.ToUpper(), "GETDATE()", "NOW()", "CURRENT TIMESTAMP","SYSDATE")) i_default_s = z.db_o.date_value_s;

        i_type_s = type(i_type_s);

        string b_s = z.type(i_type_s);
        o_type_a.Add(b_s);

        if (z.equal(i_type_s, "DATETIME", "DATE", "TIMESTAMP")) i_type_s = z.db_o.sql_datetime_s;
        if ("NCHAR"==i_type_s) i_type_s = z.db_o.sql_nchar_s;
        if (z.equal(i_type_s, "NVARCHAR", "NVARCHAR2")) i_type_s = z.db_o.sql_nvarchar_s;
        if (z.equal(i_type_s, "VARCHAR", "VARCHAR2")) i_type_s = z.db_o.sql_varchar_s;

        // The length is added only when the final type name is in char_decimal_sx. A default of ""
        // or " " adds none, and neither does "*" on Z_CHANGE or Z_CANCEL. Any other "*" becomes '
        // ', the date value, or 0, chosen by the z.type code.
        return i_name_s + " " + i_type_s + (-1 != Array.IndexOf(char_decimal_sx, i_type_s) ? "(" + i_length_s + ("DECIMAL" == i_type_s ? "," + i_length2_s : "") + ")" : "") + (z.equal(i_default_s,"", " ") ? "" : "*"==i_default_s && z.equal(i_name_s, "Z_CHANGE", "Z_CANCEL") ? "" : " DEFAULT " + ("*" == i_default_s ? " " == b_s ? "' '" : "E" == b_s ? z.db_o.date_value_s : "0" : i_default_s)) + " " + ("1" == i_null_s ? z.db_o.sql_null_s : "NOT NULL");
    }

    /// <summary>
    /// Examples: ("C","10","") gives ",CHAR,10", ("D","9","2") gives ",DECIMAL,9,2", and
    /// ("I","","") gives ",INT".
    /// </summary>
    private string create(string i_type_s, string i_length_s, string i_length2_s) {
        i_type_s = type(i_type_s);
        return  ("NCHAR" == i_type_s ? "" : "," + i_type_s)
          + (-1 != Array.IndexOf(char_decimal_sx, i_type_s) ? "," + i_length_s : "")
          + ("DECIMAL" == i_type_s ? "," + i_length2_s : "");
    }

    /// <summary>
    /// Returns "length,scale,code" for display. Examples: DECIMAL 9,2 gives "9,2,-"; FLOAT or
    /// DOUBLE gives "10,,F"; a "-" z.type code gives "11,,-"; an E code gives "17,,E"; otherwise
    /// "len,,".
    /// </summary>
    private string type(string i_type_s, string i_length_s, string i_length2_s) {
        i_type_s = type(i_type_s);
        if ("DECIMAL" == i_type_s) return i_length_s + "," + i_length2_s + ",-";
        else if (z.equal(i_type_s,"FLOAT","DOUBLE"))return "10,,F";
        else {
            string i;
            if ("-" == (i = z.type(i_type_s))) return "11,,-";
            else if ("E" == i) return "17,,E";
            else return "" + i_length_s + ",,";
        }
    }



    /// <summary>
    /// Index numbers run from 0 to 9. A number that z.to_int rejects returns 5 without setting
    /// z.err_s. The unique option accepts "", "UNIQUE" or "U" in any case, and index 0 always
    /// becomes the primary-key constraint.
    /// </summary>
    public int create_index(string i_table_s, string i_index_s, string i_keys_s, string i_unique_s, string i_usr_s) {
        string s = "";
        string sql_s = "";
        int rc = 0;
        int index = 0;

        if ("" == i_index_s) { z.err_s= "INDEX(" + i_index_s + ") NULL"; return 5;}

        if (!z.to_int(ref index, i_index_s,'+')) return 5;
        if (9 < index) { z.err_s = "INDEX(" + i_index_s + ") 9 Over"; return 5; }
        // The name is the current table_name_s plus the number, for example "ORDERS1", so
        // define_table must have run for this table.
        s = table_name_s + index;
        if ("" != i_unique_s && "UNIQUE" != i_unique_s.ToUpper() && "U" != i_unique_s.ToUpper()) {z.err_s	="Space or UNIQUE(" + i_unique_s + ")";  return 5; }
        if ("" != i_unique_s) i_unique_s = "UNIQUE";

        if ("I" == z.db_s) {

            for (rc = 0; 9999 > rc; rc++) {
                s = "X" + index + z.set_form_length(table_name_s, 11) + rc;
                if (0 != sql_same("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + sql_text(s) + "'")) return 5;
                if (0 == sql_a.Count) break;
            }
            if (9999 <= rc) {
                z.err_s="Index Name Over(" + table_name_s + ")";   return 5;
            }
        }

        if ("" == i_keys_s) {
            z.err_s = "INDEX KEYS NULL";              return 5;}

        if (0 == index) sql_s = "ALTER TABLE " + i_table_s + " ADD CONSTRAINT " + s + " PRIMARY KEY";
        else sql_s = "CREATE " + i_unique_s + " INDEX " + s + " ON " + i_table_s;

        sql_s = sql_s + "(" + i_keys_s + ")";
        // A database error code of "o1408" is treated as success.
        if (0 != sql_usr(sql_s, i_usr_s)) if("o1408"!=z.db_error_s)return 5;
        return 0;
    } //create_index

    /// <summary>
    /// Kind abbreviations are expanded and grant_object_s is set for later grants. For back end M,
    /// the object is created under its bare name after a USE switch to its database part; other
    /// back ends use the full name.
    /// </summary>
    public int create_object(string i_object_s, string i_kind_s, string i_param_s, string i_public_s, string i_usr_s) {
        string sql_s = "";
        int rc = 0;
        if ("FUNC" == i_kind_s) i_kind_s = "FUNCTION";
        else if ("PROC" == i_kind_s) i_kind_s = "PROCEDURE"; 
        else if ("TRIG" == i_kind_s) i_kind_s = "TRIGGER";

        grant_object(i_kind_s);
        if ("M" == z.db_s) {
            define_table(i_object_s, i_usr_s);
            if (0 != (rc = use_on(i_usr_s))) return rc;
        }
        sql_s = "CREATE " + i_kind_s + " " + ("M" == z.db_s ? table_name_s : i_object_s) + " " + i_param_s;

        if (0 != (rc = sql_usr(sql_s, i_usr_s))) return rc;
        if (0 != (rc = use_off(i_usr_s))) return rc;
        return rc;
    }

    public int drop_object(string i_object_s, string i_kind_s, string i_usr_s) {
        string sql_s = "";
        int rc = 0;

        if ("FUNC" == i_kind_s) i_kind_s = "FUNCTION";
        else if ("PROC" == i_kind_s) i_kind_s = "PROCEDURE";
        else if ("TRIG" == i_kind_s) i_kind_s = "TRIGGER";
        if ("M" == z.db_s) {
            define_table(i_object_s, i_usr_s);
            if (0 != (rc = use_on(i_usr_s))) return rc;
        }

        sql_s = "DROP " + i_kind_s + " " + ("M" == z.db_s ? table_name_s : i_object_s);
        if (0 != (rc = sql_usr(sql_s, i_usr_s))) return rc;
        if (0 != (rc = use_off(i_usr_s))) return rc;
        return rc;
    }

    /// <summary>
    /// Tries indexes 0 through 9 and keeps going after a failure; any failure makes the result 5.
    /// </summary>
    public int drop_index(string i_table_s, int i_sw, string i_usr_s) {
        if (1 == i_sw) define_table(i_table_s, i_usr_s);
        int i;
        int w = 0;

        for (i = 0; 10 > i; i++) 
            if (0 != drop_index(i_table_s, i, 0, i_usr_s)) w = 5;
        
        return w;
    }

    public int drop_index(string i_table_s, int i_index, int i_sw, string i_usr_s) {
        string sql_s = "";
        string xx_dbo_s = "";
        int mem;
        int rc = 0;

        if (1 == i_sw || "M" == z.db_s) define_table(i_table_s, i_usr_s);

        // The creator schema is the part before the first dot, or else I_<system>_<env>_DBO_ for
        // MAST tables and _INP_ for others, followed by the user. The first matching index name is
        // the one dropped.
        if ("I" == z.db_s) {
            mem = i_table_s.IndexOf('.');
            if (0 < mem) xx_dbo_s = i_table_s.Substring(0, mem);
            else xx_dbo_s = "I_" + z.system_s + "_" + table_real_test_s + ("MAST" == table_mast_work_s ? "_DBO_" : "_INP_") + i_usr_s;
            if (0 != sql_same("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + sql_text(table_name_s) + "' AND NAME LIKE 'X" + i_index + "%' AND TBCREATOR='" + sql_text(xx_dbo_s) + "'")) return 5;
            if (0 == sql_a.Count) return 0;
        }
        if (i_index != 0)
            sql_s = "DROP INDEX " + ("M" == z.db_s ? table_name_s + "." + table_name_s + i_index :
            "I" == z.db_s ? (string)sql_a[0] : i_table_s + i_index);
        else sql_s = "ALTER TABLE " + ("M" == z.db_s ? table_name_s : i_table_s) + " DROP CONSTRAINT " + ("I" == z.db_s ? (string)sql_a[0] : table_name_s + "0");

        if (0 != (rc = use_on(i_usr_s))) return rc;
        if (0 != (rc = sql_usr(sql_s, i_usr_s))) return rc;
        if (0 != (rc = use_off(i_usr_s))) return rc;
        return rc;
    }

    /// <summary>
    /// Only back end M with a database part in the table name switches with USE; every other case
    /// succeeds without SQL.
    /// </summary>
    private int use_on(string i_usr_s) {
        if ("M" != z.db_s || "" == table_use_s) return 0;
        return sql_usr("USE " + table_use_s, i_usr_s);
    }

    /// <summary>
    /// Switches back to I_&lt;system&gt;_&lt;env&gt;_MAST_&lt;job permission&gt;.
    /// </summary>
    private int use_off(string i_usr_s) {
        if ("M" != z.db_s || "" == table_use_s) return 0;
        return sql_usr(" USE I_" + z.system_s + "_" + z.real_test_s + "_MAST_" + z.program_o.job_permission_s, i_usr_s);
    }

    /// <summary>
    /// grant_object_s is only written into the statement by grant for back end I.
    /// </summary>
    public void grant_object(string i_op_s) {
        if (z.equal(i_op_s, "FUNC", "FUNCTION")) grant_object_s = "FUNCTION";
        else if (z.equal(i_op_s, "PROC", "PROCEDURE")) grant_object_s = "PROCEDURE"; 
        else if (z.equal(i_op_s, "TRIG", "TRIGER")) grant_object_s ="TRIGER"; 
        else grant_object_s = "";
    }

    /// <summary>
    /// A first character of 'G' grants SELECT on tables and views or EXECUTE on other objects; any
    /// other value revokes ALL. It needs define_table to have set the table fields. grant_user2
    /// reads the field permission_s, which in this class only grant_all sets.
    /// </summary>
    public int grant_permission(string i_grant_revoke_s, string i_table_s, string i_op_s, string i_permission_s, string i_user_s, string i_usr_s) {
        int rc = 0;
        string sql_s = "";

        grant_object(i_op_s);

        if ('G' == i_grant_revoke_s[0]) {
            grant_revoke_s = "GRANT";
            sql_s = z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";
        } else {
            grant_revoke_s = "REVOKE";
            sql_s = "ALL";
        }
        // The INP, OUT and DBO logins of the group all go into one comma list, so a single
        // statement covers them all; LNK replaces them.
        user_s = "";
        if ("LNK" != i_user_s) {
            grant_user("INP", i_permission_s, "", i_usr_s);
            grant_user("OUT", i_permission_s, "", i_usr_s);
            grant_user("DBO", i_permission_s, "", i_usr_s);
        } else grant_user("LNK", i_permission_s, "", i_usr_s);

        grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        if (0 != rc) { z.err_s = err_s; z.db_error_s = db_error_s; }
        return rc;
    } //grant

    /// <summary>
    /// Grants a table or object to the logins of its permission group, first revoking PUBLIC and
    /// LNK access when i_sw_revoke is 1. For tables that are neither PUBLIC nor WORK, it then
    /// grants to the groups listed in the permission table. A failing grant does not stop the ones
    /// after it; rc keeps the code of the latest failure.
    /// </summary>
    public int grant_all(string i_table_s, string i_op_s, string i_public_s, string i_usr_s, int i_sw_revoke) {
        int w;
        int rc = 0;
        string sql_s = "";

        err_s = "";
        db_error_s = "";

        // The permission group is the first four characters of the current table_name_s, or ZZZZ
        // for shorter names.
        if (3 < table_name_s.Length) permission_s = table_name_s.Substring(0, 4);
        else permission_s = "ZZZZ";

        grant_object(i_op_s);

        if (1 == i_sw_revoke) {
            if ("PUBLIC" != i_public_s) grant(ref rc, i_table_s, "REVOKE", "ALL", "PUBLIC", i_usr_s);
            if ("LINK" != i_public_s) {
                user_s = "";
                grant_user("LNK", permission_s, "ZZZZ", i_usr_s);
                grant(ref rc, i_table_s, "REVOKE", "ALL", user_s, i_usr_s);
            }
        }

        grant_revoke_s = "GRANT";

        user_s = "";
        sql_s = z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "ALL" : "SELECT" == i_op_s ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";
        // MAST tables outside back end M are also granted to the REAL INP login, plus the REAL DBO
        // login unless the caller is that same login. On back end P the table's own environment
        // DBO login is added too.
        if ("MAST" == table_mast_work_s && "M" != z.db_s) {
            if ("TEST" == table_real_test_s) user_s = user_s + "I_" + z.system_s + "_REAL_INP_ZZZZ" + ("REAL" == z.real_test_s && "DBO" == i_usr_s && "ZZZZ" == z.sql_permission() ? "" : ",I_" + z.system_s + "_REAL_DBO_ZZZZ");
            if ("P" == z.db_s) user_s = user_s + ("" == user_s ? "" : ",") + "I_" + z.system_s + "_" + table_real_test_s + "_DBO_ZZZZ";
        }
        if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        // From here on grant_revoke_s is "GRANT", so grant_usr_sel grants the role-specific
        // privileges.
        grant_usr_sel(ref rc, i_table_s, i_op_s, permission_s, "ZZZZ", i_usr_s, i_public_s);
        sql_s = z.equal(i_op_s, "", "TABLE", "VIEW", "SELECT") ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";
        if ("PUBLIC" == i_public_s) if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, "PUBLIC", i_usr_s);
        if ("LINK" == i_public_s) {
            user_s = ""; grant_user("LNK", permission_s, "ZZZZ", i_usr_s);
            if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }


        // Only runs when no grant has failed so far. get_permission replaces table_a with
        // (permission, user) pairs: an empty user grants to the DBO, INP and OUT logins of that
        // permission, and a named user grants to that login.
        if ("PUBLIC" != i_public_s && "WORK" != table_mast_work_s && 0 == rc) {
            if (0 != (rc = get_permission())) return rc;
            grant_revoke_s = "GRANT";

            user_s = "";

            for (w = 0; w < table_a.Count; w += 2) {
                if ("" == (string)table_a[w + 1]) {
                    grant_user("DBO", (string)table_a[w], "", i_usr_s);
                    grant_user("INP", (string)table_a[w], "", i_usr_s);
                    grant_user("OUT", (string)table_a[w], "", i_usr_s);
                } else grant_user((string)table_a[w + 1], (string)table_a[w], "", i_usr_s);
            }

            if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }

        if (0 != rc) { z.err_s = err_s; z.db_error_s = db_error_s; }
        return rc;
    }

    /// <summary>
    /// Grants by role: DBO gets SELECT, INSERT, UPDATE and DELETE; INP gets SELECT, INSERT and
    /// UPDATE; OUT gets SELECT. SELECT and EXECUTE objects get only SELECT or EXECUTE. For WORK
    /// tables, or when revoking, the privilege stays ALL and OUT joins INP. LNK is included for
    /// LINK or REVOKE.
    /// </summary>
    private void grant_usr_sel(ref int rc, string i_table_s, string i_op_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s, string i_link_s) {
        string sql_s = "ALL";

        if ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s) sql_s = z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "SELECT,INSERT,UPDATE,DELETE" : "SELECT" == i_op_s ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";
        user_s = "";
        grant_user("DBO", i_permission_s, i_ZZZZ_s, i_usr_s);
        if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        if ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s) sql_s = z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "SELECT,INSERT,UPDATE" : "SELECT" == i_op_s ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";
        user_s = "";
        grant_user("INP", i_permission_s, i_ZZZZ_s, i_usr_s);
        if ("WORK" == table_mast_work_s) grant_user("OUT", i_permission_s, i_ZZZZ_s, i_usr_s);
        if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        if ("WORK" != table_mast_work_s) {

            sql_s = "REVOKE" == grant_revoke_s ? "ALL" : z.equal(i_op_s, "", "TABLE", "VIEW", "SELECT") ? z.db_o.grant_add_s + "SELECT" : "EXECUTE";

            user_s = ""; grant_user("OUT", i_permission_s, i_ZZZZ_s, i_usr_s);
            if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }
        if ("LINK" == i_link_s || "REVOKE" == grant_revoke_s) {
            user_s = ""; grant_user("LNK", i_permission_s, i_ZZZZ_s, i_usr_s);
            if ("" != user_s) grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }
    }

    /// <summary>
    /// In the TEST environment the REAL logins are added as well, before the table's own
    /// environment.
    /// </summary>
    private void grant_user(string i_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s) {
        if ("TEST" == table_real_test_s) grant_user2("REAL", i_s, i_permission_s, i_ZZZZ_s, "");
        grant_user2(table_real_test_s, i_s, i_permission_s, i_ZZZZ_s, i_usr_s);

    }
    private void grant_user2(string i_s, string i_2_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s) {
        // Example: environment REAL, permission_s "ORDR", role INP, group ORDR, marker ZZZZ and
        // caller DBO append "I_S1_REAL_INP_ZZZZ,I_S1_REAL_INP_ORDR". The REAL DBO ZZZZ login is
        // never added.
        if ("" != i_ZZZZ_s) if ("ZZZZ" != permission_s || i_2_s != i_usr_s) if ("REAL" != i_s || "DBO" != i_2_s) user_s = user_s + ("" == user_s ? "" : ",") + "I_" + z.system_s + "_" + i_s + "_" + i_2_s + "_ZZZZ";
        if ("ZZZZ" != permission_s) if (i_permission_s != permission_s || i_2_s != i_usr_s) if ("REAL" != i_s || "DBO" != i_2_s || "ZZZZ" != i_permission_s) user_s = user_s + ("" == user_s ? "" : ",") + "I_" + z.system_s + "_" + i_s + "_" + i_2_s + "_" + i_permission_s;
    }


    /// <summary>
    /// Runs one GRANT … TO or REVOKE … FROM for a comma list of logins. On back end M it uses the
    /// schema-qualified name after use_on. use_off runs only when the grant succeeds.
    /// </summary>
    private void grant(ref int rc, string i_table_s, string i_grant_revoke_s, string i_grant_s, string i_user_s, string i_usr_s) {
        int w = 0;
        if (0 == (w = use_on(i_usr_s))) if (0 == (w = sql_usr(i_grant_revoke_s + " " + i_grant_s + " ON " + ("I" == z.db_s ? grant_object_s + " " : "") + ("M" == z.db_s ? user_table_name_s : i_table_s) + " " + ("GRANT" == i_grant_revoke_s ? "TO" : "FROM") + " " + i_user_s, i_usr_s))) use_off(i_usr_s);

        // A database error code of "I-556" counts as success and clears the error fields.
        if (0 != w && "I-556" == z.db_error_s) { w=0;z.err_s =""; z.db_error_s="";}

        // z's error fields are moved into err_s and db_error_s and then cleared, so later grants
        // start clean and the caller restores the last failure at the end.
        if (0 != w) {
            rc = w;
            err_s = z.err_s;
            db_error_s = z.db_error_s;
            z.err_s = "";
            z.db_error_s = "";
        }
    }

    /// <summary>
    /// Resets and refills every table_* field from i_s. A name without dots is kept exactly as
    /// given, in its original case, with environment z.real_test_s, kind MAST and permission group
    /// from its first four characters. Dotted names are split at the last dot and upper-cased.
    /// </summary>
    public void define_table(string i_s, string i_usr_s) {
        int i_x;
        int k_x;
        table_top_s = "";
        table_top_sys_s = "";
        table_top_real_s = "";
        table_use_s = "";
        // user_table_name_s starts as the whole name and becomes the last two parts when there are
        // at least two dots.
        user_table_name_s=table_name_s = i_s;

        table_real_test_s = z.real_test_s;
        table_user_s = "";
        table_mast_work_s = "MAST";

        k_x = i_x = -1;
        if ("" != i_s && -1 != (i_x = i_s.LastIndexOf('.'))) {
            table_top_s = i_s.Substring(0, i_x + 1).ToUpper();
            table_name_s = i_s.Substring(i_x + 1).ToUpper();
            table_top_sys_s = table_top_s;
        }

        table_permission_s = 3 < table_name_s.Length ? table_name_s.Substring(0, 4) : "ZZZZ";

        if (-1!=i_x) if (-1 != (k_x = i_s.LastIndexOf('.', i_x - 1))) user_table_name_s = i_s.Substring(k_x + 1).ToUpper();


        // A prefix ending ".DBO." longer than 20 characters is read from the right as
        // ENV_KIND_PERM.DBO. Example: "I_S1_TEST_WORK_ORDR.DBO." gives TEST, WORK and ORDR, system
        // prefix "I_S1_TEST_MAST_ZZZZ.DBO." and REAL prefix "I_S1_REAL_WORK_ORDR.DBO.".
        if (table_top_s.EndsWith(".DBO.")) {

            if (table_top_s.Length > 20) { //length>1+4+1+4+1+"dbo"+1
                table_permission_s = table_top_s.Substring(table_top_s.Length - 9, 4);
                table_mast_work_s = table_top_s.Substring(table_top_s.Length - 14, 4);
                table_real_test_s = table_top_s.Substring(table_top_s.Length - 19, 4);
                table_top_real_s = table_top_s.Substring(0, table_top_s.Length - 19) + "REAL" + table_top_s.Substring(table_top_s.Length - 15);
                table_top_sys_s = table_top_s.Substring(0, table_top_s.Length - 14) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 5);
            }
        }
        else {

            // A prefix longer than 15 characters with '_' at Length-11 is read as ENV_KIND_PERM.
            // (for example "I_S1_TEST_MAST_ORDR."). Otherwise it is read as ENV_ROLE_PERM. (for
            // example "I_S1_REAL_DBO_ORDR."). There, DBO means MAST with the group taken from the
            // table name, and any other three-letter role means WORK with that role as
            // table_user_s.
            if (table_top_s.Length > 15)
                if ('_' == table_top_s[table_top_s.Length - 11]) {
                    /*
                     * permission
                     */
                    table_permission_s = table_top_s.Substring(table_top_s.Length - 5, 4);
                    table_mast_work_s = table_top_s.Substring(table_top_s.Length - 10, 4);
                    table_real_test_s = table_top_s.Substring(table_top_s.Length - 15, 4);
                    table_top_real_s = table_top_s.Substring(0, table_top_s.Length - 15) + "REAL" + table_top_s.Substring(table_top_s.Length - 11);
                    table_top_sys_s = table_top_s.Substring(0, table_top_s.Length - 10) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 1);
                } else {
                    /*
                     * real test
                     */

                    if ("DBO" == table_top_s.Substring(table_top_s.Length - 9, 3)) {
                        if (3 < table_name_s.Length) table_permission_s = table_name_s.Substring(0, 4);
                        else table_permission_s = "ZZZZ";
                        table_mast_work_s = "MAST";
                    } else {
                        table_permission_s = table_top_s.Substring(table_top_s.Length - 5, 4);
                        table_mast_work_s = "WORK";
                        table_user_s = table_top_s.Substring(table_top_s.Length - 9, 3);
                    }

                    table_real_test_s = table_top_s.Substring(table_top_s.Length - 14, 4);

                    table_top_real_s = table_top_s.Substring(0, table_top_s.Length - 14) + "REAL" + table_top_s.Substring(table_top_s.Length - 10);
                    table_top_sys_s = table_top_s.Substring(0, table_top_s.Length - 9) + "DBO_ZZZZ" + table_top_s.Substring(table_top_s.Length - 1);
                }
        }
        // An empty environment part falls back to the current environment.
        if ("" == table_real_test_s) table_real_test_s = z.real_test_s;
        // With at least two dots, everything before the second-to-last dot becomes the USE target.
        // Example: "I_S1_TEST_WORK_ORDR.DBO.ORDERS" gives "I_S1_TEST_WORK_ORDR".
        if (0 < k_x) table_use_s = i_s.Substring(0, k_x);
        else table_use_s = "";

    }

    /// <summary>
    /// Replaces i_a with (ZZZZ_KEY2, ZZZZ_ETC) pairs for key "ZZZZ_" + i_s, read from the REAL or
    /// TEST table depending on z.test_s. i_a is cleared even when the query fails, and the result
    /// is 1 in that case.
    /// </summary>
    public int select_etc(System.Collections.ArrayList i_a,string i_s) {
        string sx;
        int rc = 0;
        i_a.Clear();    
        string sql_s =
            "SELECT ZZZZ_KEY2,"
            + "ZZZZ_ETC FROM "
            + ("REAL" == z.test_s ? m_real_dbo_zzzz() : m_test_dbo_zzzz())
            + "_ETC_TABLE WHERE "
            + "ZZZZ_KEY1='" + "ZZZZ_" + sql_text(i_s) + "' AND Z_CANCEL IS NULL"
            + " ORDER BY 1";
        if (0 != sql_dbo_zzzz_real_test(sql_s)) return 1;

        for (rc = 0; sql_a.Count > rc; rc += 2) {
            i_a.Add(new ic_data((string)sql_a[rc], (string)sql_a[rc + 1], "", z));
            // For "@", the row ZZZZ_DATE_<language> sets the date order from its first character
            // (Y, M or D; anything else gives Y) and the separator from its second character
            // (default "-"). Example: "d/" gives D and "/".
            if ("@" == i_s) if ("ZZZZ_DATE_" + z.lang_s == (string)sql_a[rc]) { 
                sx=((string)sql_a[rc + 1]).ToUpper();
                z.date_ymd_s = sx.Length>0 ? sx.Substring(0, 1) : "Y";
                if ("M" != z.date_ymd_s && "D" != z.date_ymd_s) z.date_ymd_s = "Y";
                z.date_sep_s = sx.Length > 1 ? sx.Substring(1, 1) : "-";
            }
        }
        return 0; 
    }

    /// <summary>
    /// Closes through the provider only when one exists. Setting sw_sql to 0 makes the next sql
    /// call create a new provider; any other value keeps the current delegates.
    /// </summary>
    public void sql_close(int i_commit,int i_sw)
    {
        if(0!=sw_sql) {close_d(i_commit);sw_sql = i_sw;}
    }

    /// <summary>
    /// Both return the ZZZZ DBO prefix from z.db_o.db for the back end in use; callers append names
    /// such as "_I_DICTIONARY_TABLE" or "_ETC_TABLE".
    /// </summary>
    public string m_real_dbo_zzzz(){ return z.db_o.db("_M_", "REAL", "DBO", "ZZZZ", z.db_s); }
    public string m_test_dbo_zzzz(){return z.db_o.db("_M_", "TEST", "DBO", "ZZZZ", z.db_s);}  

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'NEIL
    /// becomes O''NEIL; null gives "".
    /// </summary>
    private string sql_text(string i_s) { return null == i_s ? "" : i_s.Replace("'", "''"); }
}
