/*
 * Runs SQL through one of four engine back ends chosen by the letter in z.db_s, and builds on that
 * to generate DDL (tables, indexes, functions, procedures), read column, index, dictionary and
 * permission metadata, flatten it into named ic_data entries, and issue GRANT and REVOKE
 * statements. Every sql overload funnels into the nine-argument sql method, which derives a login
 * id, binds the sql_d and close_d delegates on first use, and fills a caller's ArrayList with
 * results. Most metadata and grant methods read the table_* fields, which define_table sets from a
 * dotted name, so it must run before them. Query rows come back as flat lists with a fixed stride,
 * addressed through the ZZZZ_* offsets.
 */
using System;
using System.Collections;
using System.Windows.Forms;

public class ic_sql {

    /// <summary>
    /// Bound together in the nine-argument sql to the chosen engine object's sql and close methods;
    /// sw_sql guards every call through them.
    /// </summary>
    private sql sql_d;
    private close close_d;
    /// <summary>
    /// At most one of these engine objects is created per binding, matching z.db_s letter M, P, O
    /// or I.
    /// </summary>
    private ic_sql_m sql_m_o;
    private ic_sql_p sql_p_o;
    private ic_sql_o sql_o_o;
    private ic_sql_i sql_i_o;

    /// <summary>
    /// 0 means no engine is bound yet, so the next sql call binds one; set to 1 after a successful
    /// binding, and sql_close can set any value.
    /// </summary>
    private int sw_sql = 0; /* db check */
    /// <summary>
    /// The table_* fields and user_table_name_s are overwritten by every define_table call and then
    /// read by get_table, get_index, create_index, drop_index, use_on and the grant methods.
    /// </summary>
    public string table_top_s = "";
    public string table_top_sys_s = "";
    public string table_top_real_s = "";
    public string table_use_s = "";
    /// <summary>
    /// Reset by define_table to the REAL/TEST part of the name, or to z.real_test_s when the name
    /// has none.
    /// </summary>
    public string table_real_test_s = "REAL";
    public string table_mast_work_s = "";
    public string table_name_s = "";
    public string table_user_s = "";
    public string table_permission_s = "";
    public string user_table_name_s = "";

    public string usr_s = "";
    /// <summary>
    /// Comma-separated grantee list built up by grant_user2; callers clear it before each batch and
    /// pass it to grant.
    /// </summary>
    public string user_s = "";
    /// <summary>
    /// Set by grant_all from table_name_s and read by grant_user2 to decide which role names to
    /// add.
    /// </summary>
    public string permission_s = "";
    public string grant_revoke_s = "";
    /// <summary>
    /// Hold the error text of the most recent failing grant call; grant_all and grant_permission
    /// copy them back into z when rc is non-zero.
    /// </summary>
    public string err_s = "";
    public string db_error_s = "";
    public string grant_object_s = "";

    /// <summary>
    /// Kept across calls: an sql call with an empty user leaves both unchanged, so it runs under
    /// the identity of the previous call.
    /// </summary>
    public string login_id_s = "";
    public string real_s = "";

    /// <summary>
    /// Type names that take a length in parentheses in define and a length field in create; DECIMAL
    /// also gets a scale.
    /// </summary>
    private string[] char_decimal_sx = { "CHAR", "DECIMAL", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2" };

    /// <summary>
    /// Flat result rows. get_table, get_dictionary and get_permission replace the whole list, with
    /// strides of 2, 7 or 23 (columns) and 2 (permissions).
    /// </summary>
    public ArrayList table_a = new ArrayList();
    /// <summary>
    /// Rows of three values (ZZZZ_IX, ZZZZ_NO, ZZZZ_DATA_NAME), ordered by index then position;
    /// consecutive rows with the same first value form one index.
    /// </summary>
    public ArrayList index_a = new ArrayList();

    /// <summary>
    /// Default result list for overloads that take no ArrayList; sql_time, create_index, drop_index
    /// and select_etc read it right after their own call, before anything else can overwrite it.
    /// </summary>
    public ArrayList sql_a = new ArrayList();
    /// <summary>
    /// Filled by create_table from table_a with one z.type result per column, in column order.
    /// </summary>
    public ArrayList types_a = new ArrayList();

    /// <summary>
    /// Offsets inside one 23-value row as returned by get_table with i_sw 2 or by get_dictionary;
    /// the 7-value rows of get_table with i_sw 1 use only the first seven offsets.
    /// </summary>
    public readonly int ZZZZ_DATA_NAME           = 0;
    public readonly int ZZZZ_DEFAULT_TYPE        = 1;
    public readonly int ZZZZ_DEFAULT_LENGTH1     = 2;
    public readonly int ZZZZ_DEFAULT_LENGTH2     = 3;
    public readonly int ZZZZ_DEFAULT             = 4;
    public readonly int ZZZZ_NULL                = 5;
    public readonly int ZZZZ_NO                  = 6;
    public readonly int ZZZZ_TYPE1               = 7;
    public readonly int ZZZZ_TYPE2               = 8;
    public readonly int ZZZZ_LENGTH1             = 9;
    public readonly int ZZZZ_LENGTH2             = 10;
    public readonly int ZZZZ_TITLE               = 11;
    public readonly int ZZZZ_MESSAGE             = 12;
    public readonly int ZZZZ_CHECK               = 13;
    public readonly int ZZZZ_CHECK61             = 14;
    public readonly int ZZZZ_CHECK62             = 15;
    public readonly int ZZZZ_CHECK63             = 16;
    public readonly int ZZZZ_CHECK64             = 17;
    public readonly int ZZZZ_CHECK65             = 18;
    public readonly int ZZZZ_CHECK66             = 19;
    public readonly int ZZZZ_DICTIONARY_TYPE     = 20;
    public readonly int ZZZZ_DICTIONARY_LENGTH1  = 21;
    public readonly int ZZZZ_DICTIONARY_LENGTH2  = 22;

    /// <summary>
    /// Parallel arrays: set_table marks with "1" each of these system column names present in the
    /// table and publishes every flag as an entry.
    /// </summary>
    private readonly string[] z_name_sx = { "Z_CANCEL", "Z_CANCEL_PERSON", "Z_CHANGE", "Z_CHANGE_PERSON", "Z_ADD", "Z_ADD_PERSON", "Z_LAST_COMPUTER", "Z_LAST_JOB" };
    private string[] z_value_sx = { "0", "0", "0", "0", "0", "0", "0", "0" };

/******************************************************************************/
/*                      初期値設定  class new 時のみ                          */
/******************************************************************************/

    private ic_z z;

    /// <summary>
    /// Only stores z; no engine is created until the first sql call.
    /// </summary>
    public ic_sql(ic_z i_z) {

        z = i_z;
    }

    /// <summary>
    /// Runs as the fixed identity REAL/DBO/ZZZZ: with z.system_s "ABC" the login id becomes
    /// I_ABC_REAL_DBO_ZZZZ.
    /// </summary>
    public int sql_dbo_zzzz(string i_sql_s) {

        return sql(sql_a, "SQL", "REAL", "DBO", "ZZZZ", i_sql_s, "", "", "");
    }

    public int sql_dbo_zzzz(ArrayList i_a, string i_sql_s) {

        return sql(i_a, "SQL", "REAL", "DBO", "ZZZZ", i_sql_s, "", "", "");
    }

    /// <summary>
    /// Same as sql_dbo_zzzz, but the real/test part comes from z.test_s rather than the constant
    /// REAL.
    /// </summary>
    public int sql_dbo_zzzz_real_test(string i_sql_s) {

        return sql(sql_a, "SQL", z.test_s, "DBO", "ZZZZ", i_sql_s, "", "", "");
    }

    public int sql_usr(string i_sql_s, string i_usr_s) {

        return sql_usr(sql_a, i_sql_s, i_usr_s);
    }

    /// <summary>
    /// For "LOGIN" the real part is left empty, so the login id is used as is (z.db_o.admin_s when
    /// the program login id is empty), and the login password goes in the last argument, which the
    /// core sql uses as the password whenever real is empty.
    /// </summary>
    public int sql_usr(ArrayList i_a, string i_sql_s, string i_usr_s) {

        if ("LOGIN" == i_usr_s) {
            return sql(i_a, "SQL", "", ("" == z.program_o.login_id_s ? z.db_o.admin_s : z.program_o.login_id_s), "", i_sql_s, "", "", z.program_o.login_password_s);
        } else {
            return sql(i_a, "SQL", z.real_test_s, i_usr_s, "", i_sql_s, "", "", "");
        }
    }

    /// <summary>
    /// The user argument is empty, so the login id and real_s of the previous call are reused and
    /// the real/test argument here has no effect.
    /// </summary>
    public int sql_same(string i_sql_s) {

        return sql(sql_a, "SQL", z.real_test_s, "", "", i_sql_s, "", "", "");
    }

    /// <summary>
    /// Same routing as sql_usr(ArrayList, string, string), but takes the user before the SQL text.
    /// </summary>
    public int sql(ArrayList i_a, string i_usr_s, string i_sql_s) {

        if ("LOGIN" == i_usr_s) {
            return sql(i_a, "SQL", "", ("" == z.program_o.login_id_s ? z.db_o.admin_s : z.program_o.login_id_s), "", i_sql_s, "", "", z.program_o.login_password_s);
        } else {
            return sql(i_a, "SQL", z.real_test_s, i_usr_s, "", i_sql_s, "", "", "");
        }
    }

    /// <summary>
    /// Adds z.program_o.sql_permission_s as the permission part. An empty i_test_s falls back to
    /// z.real_test_s. For LOGIN the permission is passed but unused, because real is empty.
    /// </summary>
    public int sql_sel(ArrayList i_a, string i_usr_s, string i_test_s, string i_sql_s) {

        if ("LOGIN" == i_usr_s) {
            return sql(i_a, "SQL", "", ("" == z.program_o.login_id_s ? z.db_o.admin_s : z.program_o.login_id_s), z.program_o.sql_permission_s, i_sql_s, "", "", z.program_o.login_password_s);
        } else {
            return sql(i_a, "SQL", ("" == i_test_s ? z.real_test_s : i_test_s), i_usr_s, z.program_o.sql_permission_s, i_sql_s, "", "", "");
        }
    }

    /// <summary>
    /// Arguments come in the order SQL, real/test, user, unlike the overload at sql(ArrayList,
    /// string, string).
    /// </summary>
    public int sql(ArrayList i_a, string i_sql_s, string i_real_test_s, string i_usr_s) {

        return sql(i_a, "SQL", i_real_test_s, i_usr_s, "", i_sql_s, "", "", "");
    }

    /// <summary>
    /// Core entry: derives login_id_s and real_s from the user, real and permission parts, rejects
    /// empty SQL, calls z.set_password on the text, binds the engine if needed, then calls sql_d.
    /// The password passed is from ic_password.pwddb (the test or real password chosen by real_s)
    /// when real_s is set, otherwise i_encording_s. Returns 9 for empty SQL, 5 when no engine can
    /// be bound, and otherwise whatever the engine returns.
    /// </summary>
    public int sql(ArrayList a_o, string i_option_s, string i_real_s, string i_usr_s, string i_permission_s, string i_sql_s, string i_file_s, string i_add_s, string i_encording_s) {

        string[] option_sx;

        /* user name .sql file */
        if ("" != i_usr_s) {
            // With no real part the user string is the login id verbatim, and real_s is cleared so
            // the password comes from the last argument.
            if ("" == i_real_s) {
                login_id_s = i_usr_s;
                real_s = "";
            } else {
                // Example: z.system_s "ABC", real "TEST", user "INP", permission "" gives
                // "I_ABC_TEST_INP_" followed by z.sql_permission().
                login_id_s = "I_" + z.system_s + "_" + i_real_s + "_" + i_usr_s + "_" + ("" != i_permission_s ? i_permission_s : z.sql_permission());
                real_s = i_real_s;
            }
        }

        z.trace(0, "sql(" + login_id_s + "):" + i_sql_s);

        // Only the first dot-separated segment of the option is tested, and only for starting with
        // SQL.
        option_sx = i_option_s.ToUpper().Split('.');

        // Checked before binding, so an empty statement never creates an engine.
        if ("" == i_sql_s && option_sx[0].StartsWith("SQL")) {
            z.err_s = "SQL IS NULL";
            return 9;
        }

        /* password out */
        z.set_password(ref i_sql_s);

        /* db check */

        try {
            // Binding happens once; it happens again only after sw_sql returns to 0, through a
            // failed binding or sql_close.
            if (0 == sw_sql) {
                // sw_sql stays 1 only when the letter is M/O/I/P and its engine was made; any other
                // letter, or an engine that throws, leaves it 0, so sql_d is never called unbound.
                if ("" != z.db_s)
                    sw_sql = 1;

                if ("M" == z.db_s) {
                    sql_m_o = new ic_sql_m(z);
                    sql_d = new sql(sql_m_o.sql);
                    close_d = new close(sql_m_o.close);

                } else if ("O" == z.db_s) {
                    sql_o_o = new ic_sql_o(z);
                    sql_d = new sql(sql_o_o.sql);
                    close_d = new close(sql_o_o.close);

                } else if ("I" == z.db_s) {
                    sql_i_o = new ic_sql_i(z);
                    sql_d = new sql(sql_i_o.sql);
                    close_d = new close(sql_i_o.close);

                } else if ("P" == z.db_s) {
                    sql_p_o = new ic_sql_p(z);
                    sql_d = new sql(sql_p_o.sql);
                    close_d = new close(sql_p_o.close);
                } else {
                    sw_sql = 0;
                }
            }
        } catch (Exception e) {
            // An engine constructor that throws leaves nothing bound; the message is kept in
            // z.err_s and the next call tries again.
            sw_sql = 0;
            z.err_s = e.Message;
            return 5;
        }

        /* no database */
        if (0 == sw_sql) {
            // Reached when z.db_s is empty or not one of the four letters; returns the same code 5
            // as a failed construction.
            z.err_s = "SQL NG(RDBMS NOT READY)";
            return 5;
        }

        /* sql start real */
        return sql_d(a_o, i_option_s,
                          login_id_s,
                          ("" != real_s
                                    ? ic_password.pwddb(( "REAL" != real_s ? z.password_test_s : z.password_real_s),
                                                        "_PASSWORD_" + real_s,
                                                        z, "OUT")
                                    : i_encording_s),
                          i_sql_s,
                          i_file_s,
                          i_add_s,
                          i_encording_s);
    }

    /* get current date */

    public string sql_date() {

        // Takes the first eight characters of sql_time, so a failure yields eight question marks.
        return (sql_time()).Substring(0, 8);
    }
    /* get current date & time */

    public string sql_time() {

        // Before any engine is bound, the local clock formatted by z.datetime is used and no query
        // runs.
        if (0 == sw_sql) {
            return z.datetime(DateTime.Now, 0);
        } else {

            // The database value is used only if the query returns 0, at least one value comes
            // back and it has at least eight characters; any other case falls through to sixteen
            // question marks.
            if (0 == sql_same("SELECT " + z.db_o.date_select_s + " " + z.db_o.from_dual_s) && 0 < sql_a.Count && 8 <= ((string)sql_a[0]).Length) {

                return (string)sql_a[0];
            }
        }
        return "????????????????";
    }

    /// <summary>
    /// Builds CREATE TABLE from comma specs, key columns first and data columns after. Unless
    /// cmd2_s is CREATE_TABLE2, z.z_create() text leads the column list. Example specs: key "ID,I"
    /// and data "NAME,C,20,AMT,D,9,2". Key names are collected and, after the table exists, become
    /// index "0", which create_index turns into the primary key.
    /// </summary>
    public int create_table(string i_table_s, string i_key_s, string i_data_s, string i_public_s, string i_usr_s, string cmd2_s) {

        int rc = 0;
        string index_key_s = "";

        // Sets table_name_s, which create_index uses for the constraint name and the parser uses
        // in error messages.
        define_table(i_table_s, i_usr_s);

        string sql_s = "CREATE TABLE " + i_table_s + "(";

        string sep_s;
        // sep_s starts empty only when no prefix text was added, so the first column gets no
        // leading comma.
        if ("CREATE_TABLE2" == cmd2_s) {
            sep_s = "";
        } else {
            sql_s += z.z_create();
            sep_s = ",";
        }

        if ("" != i_key_s) {
            if ((rc = create_table(ref sql_s, ref index_key_s, i_key_s.Split(','), "K", i_usr_s, ref sep_s)) != 0)
                return rc;
        }

        if ("" != i_data_s) {
            if ((rc = create_table(ref sql_s, ref index_key_s, i_data_s.Split(','), "", i_usr_s, ref sep_s)) != 0)
                return rc;
        }

        sql_s += ")";

        if ((rc = sql_usr(sql_s, i_usr_s)) != 0)
            return rc;

        // The table already exists here; if the key index fails, its return code is passed back
        // and the table stays.
        if ("" != index_key_s)
            return create_index(i_table_s, "0", index_key_s, "UNIQUE", i_usr_s);
        else
            return rc;
    }

    /// <summary>
    /// Parses groups of tokens. The token after a name picks the group size: DECIMAL uses 4 (name,
    /// type, length, scale), character types 3, and anything else 2. Trace of
    /// "NAME,C,20,AMT,D,9,2": i=0 NAME CHAR(20), i=3 AMT DECIMAL(9,2), i=7 ends. Each column is
    /// appended to o_sql_s with sep_s before it.
    /// </summary>
    private int create_table(ref string o_sql_s, ref string o_keys_s, string[] i_sx, string i_k_s, string i_usr_s, ref string sep_s) {

        int i;
        int j = 0;
        int i1 = 0;
        int i3 = 0;

        string type_s = "";

        for (i = 0; i < i_sx.Length; ) {

            ArrayList dicti_a = new ArrayList();
            string length_s = "";
            string length2_s = "";
            bool dictionary_sw = false;

            // Only the key pass collects names, so the primary key covers the key columns in
            // order.
            if ("" != i_k_s)
                o_keys_s += ("" != o_keys_s ? "," : "") + i_sx[i].Trim();

            // A name at the end of the list gets an empty type, which leads to the count check
            // failing below.
            type_s = (i + 1 >= i_sx.Length) ? "" : type(i_sx[i + 1].Trim());

            if ("DECIMAL" == type_s) {
                i1 = 4;

            } else if (z.equal(type_s, "CHAR", "VARCHAR", "VARCHAR2", "NCHAR", "NVARCHAR", "NVARCHAR2")) {
                i1 = 3;

            } else {
                i1 = 2;

                // "*" takes type, length and scale from the dictionary entry in the system
                // language; the result must be exactly three values (one row), or the call fails
                // with 5. Such a column uses two tokens.
                if ("*" == type_s) {
                    string sql_s = "SELECT ZZZZ_DEFAULT_TYPE,ZZZZ_DEFAULT_LENGTH1,ZZZZ_DEFAULT_LENGTH2 FROM " + m_real_dbo_zzzz() +
                                   "_I_DICTIONARY_TABLE WHERE ZZZZ_DATA_NAME='" + i_sx[i].Trim().Replace("'", "''") + "' AND ZZZZ_LANG='" + z.lang_system_s +
                                   "' AND Z_CANCEL IS NULL";
                    j = sql_dbo_zzzz(dicti_a, sql_s);
                    if (0 != j || 3 != dicti_a.Count) {
                        z.err_s = "DICTIONARY(" + i_sx[i] + ") not found"; return 5;
                    }
                    type_s = (string)dicti_a[0];
                    length_s = (string)dicti_a[1];
                    length2_s = (string)dicti_a[2];
                    dictionary_sw = true;

                } else if (z.to_int(ref i3, type_s, '0')) {
                    // When z.to_int accepts the type token, that token is taken as the length and
                    // the column becomes z.db_o.sql_nchar_s; for example "CODE,10" gives CODE with
                    // length 10.
                    type_s = z.db_o.sql_nchar_s;
                    length_s = (i + 1 >= i_sx.Length) ? "0" : i_sx[i + 1].Trim();
                }
            }

            if (!dictionary_sw) {

                // Ensures the group's length and scale tokens exist before they are indexed.
                if (i + i1 > i_sx.Length) {
                    z.err_s = "table(" + table_name_s + ") define count miss"; return 5;
                }

                if ("" == i_sx[i].Trim()) {
                    z.err_s = "define(" + table_name_s + ")[" + i + "]data name is null"; return 5;
                }

                // The length token must pass z.to_int with '0', and the scale token with '+';
                // either failure stops the parse with 5.
                if (2 < i1) {
                    if (!z.to_int(ref i3, i_sx[i + 2].Trim(), '0')) {
                        z.err_s = "define(" + table_name_s + ")[" + i + "]not digit or zero(" + i_sx[i + 2].Trim() + ")"; return 5;
                    }
                    length_s = i_sx[i + 2].Trim();
                }

                if (3 < i1) {
                    if (!z.to_int(ref i3, i_sx[i + 3].Trim(), '+')) {
                        z.err_s = "define(" + table_name_s + ")[" + i + "]not digit(" + i_sx[i + 3].Trim() + ")"; return 5;
                    }
                    length2_s = i_sx[i + 3].Trim();
                }
            }

            // Default "*" lets define derive a default from the type, and null "*" is not "1", so
            // every column made here is NOT NULL.
            o_sql_s += sep_s + define(ref dicti_a, i_sx[i].Trim(), type_s, length_s, length2_s, "*", "*");
            sep_s = ",";

            i += i1;
        }

        return 0;
    }

    /// <summary>
    /// Recreates a table from metadata already held in table_a (7 values per column) and index_a.
    /// This method does not load them; get_table with i_sw 1 fills both. After the table is
    /// created, one create_index call is made per index group.
    /// </summary>
    public int create_table(string i_table_s, string i_public_s, string i_usr_s) {

        int i;
        int rc = 0;
        string index_s = "";
        string sql_unique_s = "";
        string index_key_s = "";

        string sep_s = "";

        define_table(i_table_s, i_usr_s);

        string sql_s = "CREATE TABLE " + i_table_s + "(";

        types_a.Clear();

        // Stride 7 matches the columns returned by get_table with i_sw 1.
        for (i = 0; i < table_a.Count; i += 7) {

            sql_s += sep_s + define(ref types_a, (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DEFAULT_TYPE], (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], (string)table_a[i + ZZZZ_DEFAULT_LENGTH2],
                                                                (string)table_a[i + ZZZZ_DEFAULT       ], (string)table_a[i + ZZZZ_NULL                ]);
            sep_s = ",";
        }

        sql_s += ")";

        if ((rc = sql_usr(sql_s, i_usr_s)) != 0)
            return rc;

        // Collects consecutive rows with the same index id. When the id changes or the list ends,
        // the collected keys are flushed to create_index. UNIQUE is taken from the group's first
        // row. Any index failure returns 5 at once, with the table and earlier indexes already in
        // place.
        for (i = 0; ; i += 3) {

            if (i >= index_a.Count || (i < index_a.Count && index_s != (string)index_a[i])) {

                if ("" != index_key_s) {
                    if (create_index(i_table_s, index_s, index_key_s, sql_unique_s, i_usr_s) != 0)
                        return 5;
                }
                if (i >= index_a.Count)
                    break;

                index_s = (string)index_a[i];
                sql_unique_s = ("0" == (string)index_a[i + 1]) ? "UNIQUE" : "";
                index_key_s = (string)index_a[i + 2];

            } else {

                index_key_s += "," + (string)index_a[i + 2];

            }
        }
        return rc;
    }

    /// <summary>
    /// Reads the index view under table_top_sys_s for the current table; for WORK tables
    /// table_user_s also filters by user. link_set may route the query through OPENQUERY. Results
    /// replace index_a.
    /// </summary>
    private int get_index(string i_usr_s) {

        int rc = 0;

        string sql_s = link_set("SELECT ZZZZ_IX,ZZZZ_NO,ZZZZ_DATA_NAME FROM", (table_top_sys_s + "ZZZZ_SYS_" + table_mast_work_s + "_" + table_permission_s + "_INDEX_VIEW"), "XX", "WHERE ZZZZ_NAME='" + table_name_s.Replace("'", "''") + "'")
                + ("" != table_user_s ? " AND ZZZZ_USER='" + table_user_s.Replace("'", "''") + "'" : "") + " ORDER BY ZZZZ_IX,ZZZZ_NO";

        rc = sql(index_a, "SQL", z.real_test_s, i_usr_s, "", sql_s, "", "", "");

        return rc;
    }


    /// <summary>
    /// Joins clause, object, alias and condition. When the M engine is active and the object has
    /// exactly four dotted parts, the statement is wrapped as SELECT * FROM OPENQUERY(first part,
    /// '...'), with inner quotes doubled. Example: "SRV.DB.DBO.V" gives an inner object DB.DBO.V,
    /// and "SRV..DBO.V" gives DBO.V.
    /// </summary>
    public string link_set(string i_2_s, string i_3_s, string i_4_s, string i_5_s) {


        string[] s_sx = i_3_s.Split('.');

        /* work table */
        if ("M" == z.db_s && 4 == s_sx.Length)
            return "SELECT * FROM OPENQUERY(" + s_sx[0] + ",'" + (i_2_s + " " + s_sx[1] + ("" != s_sx[1] ? "." : "") + s_sx[2] + "." + s_sx[3] + " " + i_4_s + " " + i_5_s).Replace("'","''") + "') " + ("" != i_4_s ? "AS " : "") + i_4_s;

        else
           return i_2_s + " " + i_3_s + " " + i_4_s + " " + i_5_s;
    }


    /// <summary>
    /// i_sw 0 reads name and type only, 1 adds lengths, default, null flag and key position, and 2
    /// adds the dictionary fields; any non-zero i_sw also loads index_a.
    /// </summary>
    public int get_table(string i_s, int i_sw, string i_usr_s) {

        int i = 0;

        define_table(i_s, i_usr_s);

        if ((i = get_table(i_sw, i_usr_s)) != 0)
            return i;

        if (0 != i_sw)
            i = get_index(i_usr_s);

        return i;
    }

    /// <summary>
    /// Builds one 23-value row in the same layout as get_table with i_sw 2. DEFAULT is made up: (0)
    /// for INT/DECIMAL/FLOAT, z.db_o.date_value_s for date types, and a quoted space otherwise. The
    /// null flag is 1 only for Z_CANCEL and Z_CHANGE, and NO is a single space. Title and message
    /// come from the user language row when it differs from the system language.
    /// </summary>
    private int get_dictionary(string i_s) {

        int rc;
        ArrayList dictionary_a = new ArrayList();

        string sql_s = "SELECT T.ZZZZ_DATA_NAME,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2"
                     + ",CASE WHEN T.ZZZZ_DEFAULT_TYPE IN('INT','DECIMAL','FLOAT') THEN '(0)'"
                     + " WHEN T.ZZZZ_DEFAULT_TYPE IN('DATETIME','DATE','TIMESTAMP') THEN '" + z.db_o.date_value_s + "' ELSE ''' '''"
                     + " END" // DEFAULT
                     + ",CASE WHEN T.ZZZZ_DATA_NAME IN('Z_CANCEL','Z_CHANGE') THEN '1' ELSE '0' END" // NULL
                     + ",' '"
                     + ",T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2"
                     + ",T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_TITLE,T" + (z.lang_s != z.lang_system_s ? "1" : "") + ".ZZZZ_MESSAGE"
                     + ",T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66"
                     + ",T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2"
                     + " FROM " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T"
                     + (z.lang_s != z.lang_system_s ? " LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z.lang_s
                                                                      + "' AND T1.ZZZZ_DATA_NAME=T.ZZZZ_DATA_NAME AND T1.Z_CANCEL IS NULL" : "")
                     + " WHERE T.ZZZZ_LANG='" + z.lang_system_s
                     + "' AND T.ZZZZ_DATA_NAME='" + i_s.Replace("'", "''")
                     + "' AND T.Z_CANCEL IS NULL";

        if ((rc = sql_dbo_zzzz(dictionary_a, sql_s)) != 0)
            return rc;

        /* logical file not found */
        if (0 == z.db_record_cnt) {
            z.db_error_s = z.db_o.not_found_s;
            z.err_s = "dictionary (" + i_s + ") not found";
            return 1;
        }

        table_a = dictionary_a;

        return 0;
    }

    /// <summary>
    /// Builds the column query from i_sw: 2, 7 or 23 values per row, in ZZZZ_SEQ order. The index
    /// view is joined only for index '0', so ZZZZ_NO carries the primary key position, and
    /// set_table treats an empty value as a data column. For the P engine, a column length that is
    /// not above 0 falls back to the dictionary length.
    /// </summary>
    private int get_table(int i_sw, string i_usr_s) {

        int i;
        ArrayList column_a = new ArrayList();

        // logical file define data read 

        bool sw = false;
        string[] sx;

        string s_top_sys_s = table_top_sys_s;

        sx = s_top_sys_s.Split('.');
        // With the M engine and a four-part system prefix, the first part becomes the OPENQUERY
        // target and the rest the in-query prefix; for example "SRV.DB.DBO." gives "DB.DBO.".
        if ( "M" == z.db_s && 4 == sx.Length ) {
            sw = true;
            s_top_sys_s  = sx[1] + ( "" != sx[1] ? "." : "") + sx[2] + ".";
        }

        string sql_s = "SELECT C.ZZZZ_DATA_NAME,C.ZZZZ_DEFAULT_TYPE"+(i_sw!=0? ("P" != z.db_s ? ",C.ZZZZ_DEFAULT_LENGTH1,C.ZZZZ_DEFAULT_LENGTH2" : ",CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH1 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH1,0) END,CASE WHEN C.ZZZZ_DEFAULT_LENGTH1>0 THEN C.ZZZZ_DEFAULT_LENGTH2 ELSE COALESCE(T.ZZZZ_DEFAULT_LENGTH2,0) END")+",C.ZZZZ_DEFAULT,C.ZZZZ_NULL,I.ZZZZ_NO":"")
               +(i_sw==2?",T.ZZZZ_TYPE1,T.ZZZZ_TYPE2,T.ZZZZ_LENGTH1,T.ZZZZ_LENGTH2,T"+(z.lang_s != z.lang_system_s ? "1" : "")+".ZZZZ_TITLE,T"+(z.lang_s != z.lang_system_s ? "1" : "")+".ZZZZ_MESSAGE"
               +",T.ZZZZ_CHECK,T.ZZZZ_CHECK61,T.ZZZZ_CHECK62,T.ZZZZ_CHECK63,T.ZZZZ_CHECK64,T.ZZZZ_CHECK65,T.ZZZZ_CHECK66,T.ZZZZ_DEFAULT_TYPE,T.ZZZZ_DEFAULT_LENGTH1,T.ZZZZ_DEFAULT_LENGTH2":"")
               + " FROM " + s_top_sys_s+"ZZZZ_SYS_"+table_mast_work_s+"_"+table_permission_s+"_COLUMN_VIEW C"+(i_sw!=0?" LEFT JOIN "+s_top_sys_s+"ZZZZ_SYS_"+table_mast_work_s+"_"+table_permission_s+"_INDEX_VIEW I ON C.ZZZZ_NAME=I.ZZZZ_NAME AND C.ZZZZ_USER=I.ZZZZ_USER AND I.ZZZZ_IX='0' AND C.ZZZZ_DATA_NAME=I.ZZZZ_DATA_NAME":"")
               +(i_sw==2||"P"==z.db_s?" LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T ON T.ZZZZ_LANG='" + z.lang_system_s + "' AND T.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T.Z_CANCEL IS NULL"
                                     +(z.lang_s != z.lang_system_s ? " LEFT JOIN " + m_real_dbo_zzzz() + "_I_DICTIONARY_TABLE T1 ON T1.ZZZZ_LANG='" + z.lang_s + "' AND T1.ZZZZ_DATA_NAME=C.ZZZZ_DATA_NAME AND T1.Z_CANCEL IS NULL" : ""):"")
               +" WHERE C.ZZZZ_NAME='" + table_name_s.Replace("'", "''") + "'" + ("" != table_user_s ? " AND C.ZZZZ_USER='" + table_user_s.Replace("'", "''") + "'" : "")+ " ORDER BY C.ZZZZ_SEQ";

        if (sw) {
            sql_s = "SELECT * FROM OPENQUERY(" + sx[0] + ",'" + sql_s.Replace("'", "''") + "')";
        }

        if ((i = sql_dbo_zzzz(column_a, sql_s)) != 0)
            return i;

        /* logical file not found */
        if (0 == z.db_record_cnt) {
            z.db_error_s = z.db_o.not_found_s;
            z.err_s = "table (" + table_name_s + ") not found";
            return 1;
        }

        table_a = column_a;

        return 0;
    }

    /// <summary>
    /// Reads (permission, user) pairs for the current table name into table_a, with stride 2. There
    /// is no not-found check, so no rows leaves table_a empty and returns 0.
    /// </summary>
    private int get_permission() {

        int i;
        ArrayList permission_a = new ArrayList();

        // permission read table

        string sql_s = "SELECT ZZZZ_PERMISSION,ZZZZ_USER FROM " + m_real_dbo_zzzz() + "_I_PERMISSION_TABLE WHERE ZZZZ_NAME='" + table_name_s.Replace("'", "''") + "' AND Z_CANCEL IS NULL ORDER BY 1";

        if ((i = sql_dbo_zzzz(permission_a, sql_s)) != 0)
            return i;

        table_a = permission_a;

        return 0;
    }

    /* dilectory set */

    private void set_table_add(ArrayList i_a, string i_name_s, string i_data_s, string i_type1_s) {

        // Update-or-insert by name with a linear scan. An existing entry gets new data and type1
        // (empty type1 stored as a single space), so repeated calls overwrite rather than
        // duplicate. Only unknown names are appended.
        int i = 0;

        for (i = 0; i_a.Count > i; i++) {
            if (i_name_s == ((ic_data)i_a[i]).name_s) {
                ((ic_data)i_a[i]).data_s = i_data_s;
                ((ic_data)i_a[i]).type1_s = "" != i_type1_s ? i_type1_s : " ";
                return;
            }
        }
        i_a.Add(new ic_data(i_name_s, i_data_s, i_type1_s,z));
    }

    /// <summary>
    /// Loads each comma-separated dictionary name and publishes it under the prefix "&amp;". It
    /// stops at the first failure, leaving earlier names already added.
    /// </summary>
    public int set_dictionary(ArrayList i_a, string i_s) {

        int rc = 0;

        string[] i_sx;

        /* dictionary set  */

        i_sx = i_s.Split(',');

        for (int i = 0; i < i_sx.Length; i++) {
            if ((rc = get_dictionary(i_sx[i])) != 0)
                return rc;

            set_dictionary2(i_a, 0, "&");
        }
        return 0;
    }

    /// <summary>
    /// Publishes the column at offset i of table_a under i_name_s plus key plus "&amp;" plus the
    /// data name. On the way it rewrites table_a in place: lengths are clamped, TYPE1 is normalised
    /// and single spaces are blanked. Besides the 23 raw fields, it emits C, C2, C3, CHECK1,
    /// CHECK2, SECTION, DATA, DATA2, SET, SET2 and DEFINE. Always returns 0.
    /// </summary>
    public int set_dictionary2(ArrayList i_a, int i, string i_name_s) {

        int i1 = 0;
        int i2 = 0;
        int i3 = 0;
        int i4 = 0;

        string s_s = "";

        string check_s = "";

        string check_section_s = "";
        string check_listbox_s = "";
        string section_s = "";

        string[] name_sx = { "NANE", "TABLE_TYPE", "TABLE_LENGTH1", "TABLE_LENGTH2", "DEFAULT", "NULL", "NO", "TYPE1", "TYPE2", "LENGTH1", "LENGTH2", "TITLE", "MESSAGE", "CHECK", "CHECK61", "CHECK62", "CHECK63", "CHECK64", "CHECK65", "CHECK66", "DICTIONARY_TYPE", "DICTIONARY_LENGTH1", "DICTIONARY_LENGTH2" };

        // For CHECK1, CHECK2 and SECTION the six check fields are simply joined into one text.
        if (z.equal((string)table_a[i + ZZZZ_CHECK], "CHECK1", "CHECK2", "SECTION")) {

            /* SQL _SET */
            check_section_s += (string)table_a[i + ZZZZ_CHECK61] + (string)table_a[i + ZZZZ_CHECK62] + (string)table_a[i + ZZZZ_CHECK63] + (string)table_a[i + ZZZZ_CHECK64] + (string)table_a[i + ZZZZ_CHECK65] + (string)table_a[i + ZZZZ_CHECK66];

        } else {
            string docs_s = z.program_o.table_s;
            // Drops the first nine characters after a "?_MP_<job permission>?" prefix; with job
            // permission "ABC", "?_MP_ABC?_TBL" becomes "?_M_TBL". This lets both names be
            // compared in one form.
            if (docs_s.StartsWith("?_MP_" + z.program_o.job_permission_s + "?")) { 
                docs_s = "?_M" + docs_s.Substring(9);
            }
            string ccc61 = (string)table_a[i + ZZZZ_CHECK61];
            if (ccc61.StartsWith("?_MP_" + z.program_o.job_permission_s + "?")) { 
                ccc61 = "?_M" + ccc61.Substring(9);
            }
            // Lookup SQL is generated only when CHECK61 names a table and it differs from the
            // program's own table.
            if (docs_s != ccc61 && "" != ccc61) {

                section_s = "";

                // s is text from z.check_and on the check fields, appended after the Z_CANCEL
                // filter in the generated SQL.
                string s = z.check_and((string)table_a[i + ZZZZ_CHECK], (string)table_a[i + ZZZZ_CHECK63], (string)table_a[i + ZZZZ_CHECK64], (string)table_a[i + ZZZZ_CHECK65], (string)table_a[i + ZZZZ_CHECK66]);

                if (((string)table_a[i + ZZZZ_CHECK]).StartsWith("LISTBOX")) {

                    // LISTBOX types select distinct CHECK62, plus CHECK63 except for LISTBOX1, and
                    // sort by the second column only for LISTBOX22; the ?_X? placeholders stay in
                    // the text.
                    check_section_s = "SELECT DISTINCT ?_X?." + (string)table_a[i + ZZZZ_CHECK62] + ("LISTBOX1" == (string)table_a[i + ZZZZ_CHECK] ? "" : ",?_X?." + (string)table_a[i + ZZZZ_CHECK63])
                              + " FROM " + ccc61 + " ?_X? WHERE ?_X?.Z_CANCEL IS NULL " + s + " ORDER BY " + ("LISTBOX22" == (string)table_a[i + ZZZZ_CHECK] ? "2" : "1");
                }

                if (z.equal((string)table_a[i + ZZZZ_CHECK], "SECTION1", "SECTION2")) {

                    // SECTION1 and SECTION2 produce an SQL_SET template that looks up the row
                    // whose CHECK62 equals ?_DATA?; only SECTION2 adds a ?_SET? target and selects
                    // a blank.
                    section_s = "SQL_SET{" + ("SECTION1" == (string)table_a[i + ZZZZ_CHECK] ? "" : "?_SET??_X?." + (string)table_a[i + ZZZZ_CHECK63]) + "}{SELECT DISTINCT " + ("SECTION1" == (string)table_a[i + ZZZZ_CHECK] ? "?_X?." + (string)table_a[i + ZZZZ_CHECK63] : "' '") + " FROM " + ccc61 + " ?_X?"
                                    + " WHERE ?_X?." + (string)table_a[i + ZZZZ_CHECK62] + "='?_DATA?' " + s + " AND ?_X?.Z_CANCEL IS NULL}ERROR{};";
                }

                if (z.equal((string)table_a[i + ZZZZ_CHECK], "LISTBOX21", "LISTBOX22")) {

                    section_s = "SET{?_SET??_X?." + (string)table_a[i + ZZZZ_CHECK63] + "=_LIST_BOX_COMMENT};";
                }
            }
        }


        // A plain SECTION uses the joined check text as its section.
        if ("SECTION" == (string)table_a[i + ZZZZ_CHECK])
            section_s = check_section_s.Trim();

        /* length */
        z.to_int(ref i1, (string)table_a[i + ZZZZ_LENGTH1], '+');


        // The display length i1 is capped by the column length i2 and a 0 is replaced by i2; for
        // example 30 and 20 give 20. For FLOAT only a 0 is replaced, so 30 and 10 stay 30.
        z.to_int(ref i2, (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], '+');
        if (z.equal((string)table_a[i + ZZZZ_DEFAULT_TYPE], "FLOAT")) {
            /* logical type length 0 */
            if (0 == i1)
                i1 = i2;
        } else {
            /* logical type length over */
            if (i1 > i2 || 0 == i1)
                i1 = i2;
        }

        // TYPE1 follows the column type: date types become E; INT and DECIMAL keep "+" and
        // otherwise become "-"; FLOAT becomes F. Other column types holding a numeric or date
        // TYPE1 (+, -, F or E) are turned into 9 or T.
        switch ((string)table_a[i + ZZZZ_DEFAULT_TYPE]) {
            case "DATETIME":
            case "DATE":
            case "TIMESTAMP":
                table_a[i + ZZZZ_TYPE1] = "E";
                break;

            case "INT":
                if ("+" != (string)table_a[i + ZZZZ_TYPE1])
                    table_a[i + ZZZZ_TYPE1] = "-";
                table_a[i + ZZZZ_LENGTH2] = "0";
                break;

            case "DECIMAL":
                if ("+" != (string)table_a[i + ZZZZ_TYPE1])
                    table_a[i + ZZZZ_TYPE1] = "-";

                // The display scale is capped by the column scale the same way; for example
                // LENGTH2 4 on DECIMAL(9,2) becomes 2.
                z.to_int(ref i4, (string)table_a[i + ZZZZ_DEFAULT_LENGTH2], '+');
                z.to_int(ref i3, (string)table_a[i + ZZZZ_LENGTH2], '+');

                /* logical dicimal type decimal length */
                if (i3 > i4 || 0 == i3) {
                    i3 = i4;
                    table_a[i + ZZZZ_LENGTH2] = "" + i3;
                }
                break;

            case "FLOAT":
                table_a[i + ZZZZ_TYPE1] = "F";
                table_a[i + ZZZZ_LENGTH2] = "0";
                break;

            default:
                switch ((string)table_a[i + ZZZZ_TYPE1]) {
                    case "+":
                    case "-":
                    case "F":    table_a[i + ZZZZ_TYPE1] = "9"; break;
                    case "E":    table_a[i + ZZZZ_TYPE1] = "T"; break;
                }
                break;
        }

        // Written back so the entries and layouts below use the clamped length.
        table_a[i + ZZZZ_LENGTH1] = "" + i1;


        /* set data */

        for (i1 = 0; 23 > i1; i1++) {

            // Single-space fields are blanked in table_a first, so the NO value of a dictionary
            // row becomes empty. Each of the 23 fields is then stored under name_sx[k] plus "&"
            // plus the data name.
            if (" " == (string)table_a[i + i1])
                table_a[i + i1] = "";

            set_table_add(i_a, i_name_s + name_sx[i1] + "&" + (string)table_a[i], (string)table_a[i + i1], "");
        }

        // A space stands in for an empty field, so the character tests below never index an empty
        // string.
        char type1 = ((string)table_a[i + ZZZZ_TYPE1]).Length != 0 ? ((string)table_a[i + ZZZZ_TYPE1])[0] : ' ';
        char type4 = ((string)table_a[i + ZZZZ_DEFAULT_TYPE]).Length != 0 ? ((string)table_a[i + ZZZZ_DEFAULT_TYPE])[0] : ' ';

        // create returns text that starts with a comma, so Substring(1) leaves for example
        // "CHAR,20"; C3 gives "CHAR(20)" or "DECIMAL(9,2)", chosen by the first letter of the raw
        // type.
        s_s = create((string)table_a[i + ZZZZ_DEFAULT_TYPE], (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], (string)table_a[i + ZZZZ_DEFAULT_LENGTH2]);

        set_table_add(i_a, i_name_s + "C&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "," + s_s.Substring(1), "");
        set_table_add(i_a, i_name_s + "C2&" + (string)table_a[i + ZZZZ_DATA_NAME], s_s.Substring(1), "");
        set_table_add(i_a, i_name_s + "C3&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DEFAULT_TYPE] + (!z.equal(type4, 'C', 'N', 'V', 'D') ? "" : "(" + (string)table_a[i + ZZZZ_DEFAULT_LENGTH1] + ('D' == type4 ? "," + (string)table_a[i + ZZZZ_DEFAULT_LENGTH2] : "") + ")"), "");

        // CHECK1 gets the joined check text only for CHECK1 columns, and check_listbox_s only for
        // CHECK2 and LISTBOX types.
        if ("CHECK1" == (string)table_a[i + ZZZZ_CHECK]) {
            check_s = check_section_s.Trim();
        }

        if (z.equal((string)table_a[i + ZZZZ_CHECK], "CHECK2", "LISTBOX1") || ((string)table_a[i + ZZZZ_CHECK]).StartsWith("LISTBOX2")) {
            check_listbox_s = check_section_s.Trim();
        }

        set_table_add(i_a, i_name_s + "CHECK1&" + (string)table_a[i + ZZZZ_DATA_NAME], "" + check_s, "");
        set_table_add(i_a, i_name_s + "CHECK2&" + (string)table_a[i + ZZZZ_DATA_NAME], ("CHECK2" == (string)table_a[i + ZZZZ_CHECK] ? check_listbox_s : ""), "");
        set_table_add(i_a, i_name_s + "SECTION&" + (string)table_a[i + ZZZZ_DATA_NAME], ("SECTION" == (string)table_a[i + ZZZZ_CHECK] ? section_s : ""), "");

        // sec_s is "length,scale,type1,type2" after clamping, for example "20,0,-," for an INT
        // column.
        string sec_s = "" + (string)table_a[i + ZZZZ_LENGTH1] + "," + (string)table_a[i + ZZZZ_LENGTH2]
                      + "," + (string)table_a[i + ZZZZ_TYPE1] + "," + (string)table_a[i + ZZZZ_TYPE2];

        // Brace-delimited record: {sec_s}{check}{listbox}{message}{prefix}{data name}, followed by
        // {{section}} and the title in DATA and DATA2.
        string sec2_s = "{" + sec_s + "}{" + check_s
                       + "}{" + check_listbox_s + "}{" + (string)table_a[i + ZZZZ_MESSAGE] + "}{" + i_name_s + "}{" + (string)table_a[i + ZZZZ_DATA_NAME] + "}";

        set_table_add(i_a, i_name_s + "DATA&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + sec2_s + "{{" + section_s + "}}" + (string)table_a[i + ZZZZ_TITLE], "");
        set_table_add(i_a, i_name_s + "DATA2&" + (string)table_a[i + ZZZZ_DATA_NAME], sec2_s + "{{" + section_s + "}}" + (string)table_a[i + ZZZZ_TITLE], "");

/* line layout define */
        sec2_s = "," + (z.equal(type1, '+', '-') ? (string)table_a[i + ZZZZ_LENGTH2] : "")
                    + "," + (z.equal(type1, '+', '-', 'E', 'F', '!') ? (string)table_a[i + ZZZZ_TYPE1] : (z.type1_nchar_s.IndexOf(type1) != -1 ? "/" : "H"))
                    + "," + (!z.equal((string)table_a[i + ZZZZ_TYPE2], "I", "X") ? (string)table_a[i + ZZZZ_TYPE2] : "")
                    + "}" + (string)table_a[i + ZZZZ_TITLE];

        set_table_add(i_a, i_name_s + "SET&" + (string)table_a[i + ZZZZ_DATA_NAME],  (string)table_a[i + ZZZZ_DATA_NAME] + "{" + ("1" == (string)table_a[i + ZZZZ_LENGTH1] ? "2" : (string)table_a[i + ZZZZ_LENGTH1]) + sec2_s, "");
        set_table_add(i_a, i_name_s + "SET2&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "{" + sec2_s, "");

/* define logical data define */

        set_table_add(i_a, i_name_s + "DEFINE&" + (string)table_a[i + ZZZZ_DATA_NAME], sec_s, "");

        return 0;
    }

    /// <summary>
    /// Loads the columns (get_table with i_sw 2) and index_a, then publishes table-wide entries
    /// (ALL, KEY, DATA, WORK lists, CREATE texts, INDEX_0..9 and counts) and per-column entries
    /// through set_dictionary2. Z_ columns are left out of every list and only raise flags. Returns
    /// the first failing load code, otherwise 0.
    /// </summary>
    public int set_table(ArrayList i_a, string i_name_s, string i_s, string i_usr_s) {

        int i, j;
        int no = 0;
        int data_count = 0;
        int key_count = 0;
        int all_count = 0;
        int index_count = 0;

        string all_s = "";
        string data_s = "";
        string key_s = "";
        string data_create_s = "";
        string key_create_s = "";
        string work_s = "";
        string work_data_s = "";
        string work_key_s = "";
        string work_field_s = "";
        string create_s = "";
        string type_s = "";
        string all_type_s = "";
        string key_use_s = "";
        string prefix_s = "";

        string index_name_s = "";
        string index_s = "";
        string index_unique_s = "";

        // The prefix is normalised: "" gives "&", and "ORD" or "&ORD" gives "&ORD.", so the names
        // read like &ORD.KEY.
        if ("" == i_name_s)
            i_name_s = "&";
        else {
            if (!i_name_s.StartsWith("&"))
                i_name_s = "&" + i_name_s;
            i_name_s += ".";
        }

        define_table(i_s, i_usr_s);

        if ((i = get_table(2, i_usr_s)) != 0)
            return i;

        if ((i = get_index(i_usr_s)) != 0)
            return i;

        set_table_add(i_a, i_name_s + "TABLE", i_s, "");

        // Flags are reset on each call, so only the columns of this table are marked.
        z_value_sx = new string[] { "0", "0", "0", "0", "0", "0", "0", "0" };

        // Stride 23 matches get_table with i_sw 2.
        for (i = 0; table_a.Count > i; i += 23) {

            string name_s = (string)table_a[i + ZZZZ_DATA_NAME];

            if (name_s.StartsWith("Z_")) {
                if (0 <= (j = Array.IndexOf(z_name_sx, name_s))) {
                    z_value_sx[j] = "1";
                }

                continue;
            }

            all_count++;
            all_s += ("" != all_s ? "," : "") + name_s;
            all_type_s = type((string)table_a[i + ZZZZ_DEFAULT_TYPE], (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], (string)table_a[i + ZZZZ_DEFAULT_LENGTH2]);
            type_s = type((string)table_a[i + ZZZZ_DEFAULT_TYPE]);

            // Work field: "W" plus the DECIMAL scale, 0 for INT, F for date and float types, or X,
            // then "." and the name; DECIMAL(9,2) AMT gives "W2.AMT" and CHAR NAME gives
            // "WX.NAME".
            work_field_s = "W" + ("DECIMAL" == type_s ? (string)table_a[i + ZZZZ_DEFAULT_LENGTH2]
                                 : "INT" == type_s ? "0"
                                 : z.equal(type_s, "DATETIME", "DATE", "TIMESTAMP", "FLOAT") ? "F" : "X") + "." + name_s;
            work_s += ("" != work_s ? "," : "") + work_field_s;

            create_s = create((string)table_a[i + ZZZZ_DEFAULT_TYPE], (string)table_a[i + ZZZZ_DEFAULT_LENGTH1], (string)table_a[i + ZZZZ_DEFAULT_LENGTH2]);

            // An empty key position makes a data column. Keys and data are counted apart, so the
            // entries are numbered DATA_1.. and KEY_1.. on their own.
            if ("" == (string)table_a[i + ZZZZ_NO]) {
                no = ++data_count;
                key_use_s = "";
                prefix_s = "DATA_";
                data_s += ("" != data_s ? "," : "") + name_s;
                data_create_s += ("" != data_create_s ? "," : "") + name_s + create_s;
                work_data_s += ("" != work_data_s ? "," : "") + work_field_s;
            } else {
                no = ++key_count;
                key_use_s = "K";
                prefix_s = "KEY_";
                key_s += ("" != key_s ? "," : "") + name_s;
                key_create_s += ("" != key_create_s ? "," : "") + name_s + create_s;
                work_key_s += ("" != work_key_s ? "," : "") + work_field_s;
            }

            // Runs before the entries below, so its C, C2 and C3 values are overwritten with texts
            // built from this method's type mapping.
            set_dictionary2(i_a, i, i_name_s);

            set_table_add(i_a, i_name_s + "KEY&" + (string)table_a[i + ZZZZ_DATA_NAME], key_use_s, "");
            set_table_add(i_a, i_name_s + "ALL_" + all_count, (string)table_a[i + ZZZZ_DATA_NAME], "");
            set_table_add(i_a, i_name_s + "WORK_" + all_count, work_field_s, "");
            set_table_add(i_a, i_name_s + prefix_s + no, (string)table_a[i + ZZZZ_DATA_NAME], "");
            set_table_add(i_a, i_name_s + prefix_s + "KEY_" + no, key_use_s, "");
            set_table_add(i_a, i_name_s + prefix_s + "CREATE_" + no, (string)table_a[i + ZZZZ_DATA_NAME] + create_s, "");
            set_table_add(i_a, i_name_s + "ALL_TYPE_" + all_count, all_type_s, "");
            set_table_add(i_a, i_name_s + "C&" + (string)table_a[i + ZZZZ_DATA_NAME], (string)table_a[i + ZZZZ_DATA_NAME] + "," + create_s.Substring(1), "");
            set_table_add(i_a, i_name_s + "C2&" + (string)table_a[i + ZZZZ_DATA_NAME], create_s.Substring(1), "");
            set_table_add(i_a, i_name_s + "C3&" + (string)table_a[i + ZZZZ_DATA_NAME], type_s + (z.equal(type_s[0], 'C', 'N', 'V', 'D') ? "(" + (string)table_a[i + ZZZZ_DEFAULT_LENGTH1] + ('D' == type_s[0] ? "," + (string)table_a[i + ZZZZ_DEFAULT_LENGTH2] : "") + ")" : ""), "");
        }

        set_table_add(i_a, i_name_s + "ALL"        , all_s        , "");
        set_table_add(i_a, i_name_s + "WORK"       , work_s       , "");
        set_table_add(i_a, i_name_s + "WORK_DATA"  , work_data_s  , "");
        set_table_add(i_a, i_name_s + "WORK_KEY"   , work_key_s   , "");
        set_table_add(i_a, i_name_s + "KEY"        , key_s        , "");
        set_table_add(i_a, i_name_s + "DATA"       , data_s       , "");
        set_table_add(i_a, i_name_s + "KEY_CREATE" , key_create_s , "");
        set_table_add(i_a, i_name_s + "DATA_CREATE", data_create_s, "");

/* INDEX */
        index_name_s = index_s = index_unique_s = "";
        // index_count starts at -1 and ends as the highest INDEX_ slot written, or stays -1 when
        // the table has no index.
        index_count = -1;

        // Each index id is parsed as a slot number, with 9 for a non-number. Skipped slots are
        // filled with empty entries. Trace for ids "0" and "2": slot 0 is written, slot 1 is left
        // empty and slot 2 is written, leaving index_count at 2.
        for (i = 0; ; i += 3) {

            if (i >= index_a.Count || index_name_s != (string)index_a[i]) {

                if ("" != index_name_s) {

                    if (!int.TryParse(index_name_s, out j))
                        j = 9;

                    while (++index_count < j) {
                        set_table_add(i_a, i_name_s + "INDEX_" + index_count, "", "");
                        set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + index_count, "", "");
                    }

                    set_table_add(i_a, i_name_s + "INDEX_" + index_count, index_s, "");
                    set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + index_count, index_unique_s, "");
                }
                if (i >= index_a.Count)
                    break;

                index_name_s = (string)index_a[i];
                index_s = index_unique_s = "";
            }

            // Unlike create_table, any row of the group with "0" in its second field marks the
            // whole index UNIQUE.
            if ("0" == (string)index_a[i + 1])
                index_unique_s = "UNIQUE";

            index_s += ("" != index_s ? "," : "") + (string)index_a[i + 2];
        }

        // The remaining slots up to INDEX_9 are filled with empty values, so every slot name from
        // INDEX_0 to INDEX_9 exists in i_a.
        for (i = index_count + 1; 10 > i; i++) {
            set_table_add(i_a, i_name_s + "INDEX_" + i, "", "");
            set_table_add(i_a, i_name_s + "INDEX_UNIQUE_" + i, "", "");
        }

/* count */

        set_table_add(i_a, i_name_s + "ALL_COUNT"   , "" + all_count, "+");
        // Counts are stored with type1 "+", as are the Z_ flags below.
        set_table_add(i_a, i_name_s + "KEY_COUNT"   , "" + key_count, "+");
        set_table_add(i_a, i_name_s + "DATA_COUNT"  , "" + data_count, "+");
        set_table_add(i_a, i_name_s + "INDEX_COUNT" , "" + index_count, "+");

        for (i = 0; i < z_value_sx.Length; i++) {
            set_table_add(i_a, i_name_s + z_name_sx[i], "" + z_value_sx[i], "+");
        }

        return 0;
    }

    /// <summary>
    /// Maps short codes to type names: empty and C give CHAR, D DECIMAL, I INT, F FLOAT, and V, N,
    /// NV, T and E the engine names from z.db_o. Any other value comes back only uppercased.
    /// </summary>
    private string type(string i_type_s) {


        i_type_s = i_type_s.ToUpper();
        if (i_type_s == "" || i_type_s == "C") {
            i_type_s = "CHAR";
        } else if ("D" == i_type_s) {
            i_type_s = "DECIMAL";
        } else if ("I" == i_type_s) {
            i_type_s = "INT";
        } else if ("V" == i_type_s) {
            i_type_s = z.db_o.sql_varchar_s;
        } else if ("N" == i_type_s) {
            i_type_s = z.db_o.sql_nchar_s;
        } else if ("NV" == i_type_s) {
            i_type_s = z.db_o.sql_nvarchar_s;
        } else if ("F" == i_type_s) {
            i_type_s = "FLOAT";
        } else if ("T" == i_type_s) {
            i_type_s = z.db_o.sql_datetime_s;
        } else if ("E" == i_type_s) {
            i_type_s = z.db_o.sql_datetime_s;
        }
        return i_type_s;
    }

    /// <summary>
    /// Builds one column clause: name, engine type, length in parentheses when the final name is in
    /// char_decimal_sx, an optional DEFAULT, then NOT NULL or z.db_o.sql_null_s when i_null_s is
    /// "1". A default of "*" becomes 0, z.db_o.date_value_s or a quoted space, depending on z.type.
    /// An empty or single-space default omits the clause, as does "*" on Z_CHANGE and Z_CANCEL.
    /// Each call appends its z.type result to o_type_a.
    /// </summary>
    private string define(ref ArrayList o_type_a, string i_name_s, string i_type_s, string i_length_s, string i_length2_s, string i_default_s, string i_null_s) {

        if (z.equal(i_default_s.ToUpper(), "GETDATE()", "NOW()", "CURRENT TIMESTAMP", "SYSDATE")) {
            i_default_s = z.db_o.date_value_s;
        }

        i_type_s = type(i_type_s);

        string type_s = z.type(i_type_s);
        o_type_a.Add(type_s);

        if ( z.equal( i_type_s , "DATETIME" , "DATE" , "TIMESTAMP" ) ) {
            i_type_s = z.db_o.sql_datetime_s;
        }
        if ("NCHAR" == i_type_s) {
            i_type_s = z.db_o.sql_nchar_s;
        }

        if ( z.equal( i_type_s , "NVARCHAR" , "NVARCHAR2" ) ) {
            i_type_s = z.db_o.sql_nvarchar_s;
        }
        if ( z.equal( i_type_s , "VARCHAR" , "VARCHAR2" ) ) {
            i_type_s = z.db_o.sql_varchar_s;
        }

        return i_name_s + " " + i_type_s + (0 > Array.IndexOf(char_decimal_sx, i_type_s) ? "" : "(" + i_length_s + (("DECIMAL" == i_type_s) ? "," + i_length2_s : "") + ")")
                        + (z.equal(i_default_s, " ", "") || ( "*" == i_default_s && z.equal(i_name_s, "Z_CHANGE", "Z_CANCEL")) ? "" : " DEFAULT " + ("*" != i_default_s ? i_default_s : (" " != type_s ? ("E" != type_s ? "0" : z.db_o.date_value_s): "' '")))
                        + " " + ("1" != i_null_s ? "NOT NULL" : z.db_o.sql_null_s);
    }

    /// <summary>
    /// Field descriptor for entries: ",CHAR,20", ",DECIMAL,9,2" or ",INT"; for NCHAR the type is
    /// dropped, leaving ",20".
    /// </summary>
    private string create(string i_type_s, string i_length_s, string i_length2_s) {

        i_type_s = type(i_type_s);

        return ("NCHAR" != i_type_s ? "," + i_type_s : "")
             + (0 > Array.IndexOf(char_decimal_sx, i_type_s) ? "" : "," + i_length_s) + (("DECIMAL" == i_type_s) ? "," + i_length2_s : "");
    }

    /// <summary>
    /// Descriptor "length,scale,sign": DECIMAL(9,2) gives "9,2,-", FLOAT or DOUBLE "10,,F", a "-"
    /// from z.type "11,,-", an "E" "17,,E", and anything else "length,,".
    /// </summary>
    private string type(string i_type_s, string i_length_s, string i_length2_s) {

        string s;

        i_type_s = type(i_type_s);

        if ("DECIMAL" == i_type_s)
            return i_length_s + "," + i_length2_s + ",-";

        if (z.equal(i_type_s, "FLOAT", "DOUBLE"))
            return "10,,F";

        if ("-" == (s = z.type(i_type_s)))
            return "11,,-";

        if ("E" == s)
            return "17,,E";

        return "" + i_length_s + ",,";
    }

    /// <summary>
    /// Index k (0 to 9) on the current table_name_s, so define_table must have run. k 0 adds a
    /// primary key constraint named for example ORD0; other values create an index with that name,
    /// UNIQUE when i_unique_s is UNIQUE or U in any case. A db_error_s of o1408 is not counted as
    /// failure.
    /// </summary>
    public int create_index(string i_table_s, string i_index_s, string i_keys_s, string i_unique_s, string i_usr_s) {

        string ixname_s = "";
        string sql_s = "";
        int i = 0;
        int k = 0;

        if ("" == i_index_s) {
            z.err_s = "INDEX(" + i_index_s + ") NULL"; return 5;
        }
        if (!z.to_int(ref k, i_index_s, '+')) {
            return 5;
        }
        // Only single-digit numbers are accepted, matching the INDEX_0..9 slots that set_table
        // publishes.
        if (9 < k) {
            z.err_s = "INDEX(" + i_index_s + ") 9 Over"; return 5;
        }
        ixname_s = table_name_s + k;
        if ("" != i_unique_s && "UNIQUE" != i_unique_s.ToUpper() && "U" != i_unique_s.ToUpper()) {
            z.err_s = "Space or UNIQUE(" + i_unique_s + ")"; return 5;
        }
        if ("" != i_unique_s)
            i_unique_s = "UNIQUE";

        if ("I" == z.db_s) {
            for (i = 0; 9999 > i; i++) {
                ixname_s = "X" + k + z.set_form_length(table_name_s, 11) + i;

                if (sql_same("SELECT TBNAME FROM SYSIBM.SYSINDEXES WHERE NAME='" + ixname_s.Replace("'", "''") + "'") != 0)
                    return 5;

                if (0 == sql_a.Count)
                    break;
            }
            if (9999 <= i) {
                z.err_s = "Index Name Over(" + table_name_s + ")"; return 5;
            }
        }
        if ("" == i_keys_s) {
            z.err_s = "INDEX KEYS NULL"; return 5;
        }

        if (0 == k)
            sql_s = "ALTER TABLE " + i_table_s + " ADD CONSTRAINT " + ixname_s + " PRIMARY KEY";
        else
            sql_s = "CREATE " + i_unique_s + " INDEX " + ixname_s + " ON " + i_table_s;

        sql_s += "(" + i_keys_s + ")";

        if (sql_usr(sql_s, i_usr_s) != 0 &&
            "o1408" != z.db_error_s)
            return 5;

        return 0;
    }

    /// <summary>
    /// FUNC, PROC and TRIG are expanded to full keywords. With the M engine, define_table runs and
    /// the database is switched with USE, then the object is created under the bare name. Without
    /// M, use_on and use_off return 0 and i_object_s is used as given. grant_object records the
    /// kind for later grant calls.
    /// </summary>
    public int create_object(string i_object_s, string i_kind_s, string i_param_s, string i_public_s, string i_usr_s) {

        string sql_s = "";
        int rc = 0;

        if ("FUNC" == i_kind_s)
            i_kind_s = "FUNCTION";

        else if ("PROC" == i_kind_s)
            i_kind_s = "PROCEDURE";

        else if ("TRIG" == i_kind_s)
            i_kind_s = "TRIGGER";

        grant_object(i_kind_s);

        if ("M" == z.db_s) {

            define_table(i_object_s, i_usr_s);

            if ((rc = use_on(i_usr_s)) != 0)
                return rc;
        }
        sql_s = "CREATE " + i_kind_s + " " + ("M" == z.db_s ? table_name_s : i_object_s) + " " + i_param_s;

        if ((rc = sql_usr(sql_s, i_usr_s)) != 0)
            return rc;

        if ((rc = use_off(i_usr_s)) != 0)
            return rc;

        return rc;
    }
    /// <summary>
    /// Mirrors create_object with DROP; on the M engine it also uses the bare name inside the USE
    /// database.
    /// </summary>
    public int drop_object(string i_object_s, string i_kind_s, string i_usr_s) {

        string sql_s = "";
        int rc = 0;

        if ("FUNC" == i_kind_s)
            i_kind_s = "FUNCTION";

        else if ("PROC" == i_kind_s)
            i_kind_s = "PROCEDURE";

        else if ("TRIG" == i_kind_s)
            i_kind_s = "TRIGGER";

        if ("M" == z.db_s) {

            define_table(i_object_s, i_usr_s);

            if ((rc = use_on(i_usr_s)) != 0)
                return rc;
        }

        sql_s = "DROP " + i_kind_s + " " + ("M" == z.db_s ? table_name_s : i_object_s);

        if ((rc = sql_usr(sql_s, i_usr_s)) != 0)
            return rc;

        if ((rc = use_off(i_usr_s)) != 0)
            return rc;

        return rc;
    }
    /// <summary>
    /// Tries to drop indexes 0 to 9. It carries on after failures and returns 5 if any attempt
    /// failed. define_table runs once here when i_sw is 1, and the inner calls get i_sw 0.
    /// </summary>
    public int drop_index(string i_table_s, int i_sw, string i_usr_s) {

        if (1 == i_sw)
            define_table(i_table_s, i_usr_s);

        int i;
        int rc = 0;

        for (i = 0; 10 > i; i++) {
            if (0 != drop_index(i_table_s, i, 0, i_usr_s)) {
                rc = 5;
            }
        }
        return rc;
    }

    public int drop_index(string i_table_s, int i_index, int i_sw, string i_usr_s) {

        string sql_s = "";
        int rc = 0;
        int i;
        string usr_s ="";

        if (1 == i_sw || "M" == z.db_s)
            define_table(i_table_s, i_usr_s);

        if ("I" == z.db_s) {

            // The creator is the text before the first dot of the table, or is built as
            // I_<system>_<real/test>_INP_ or _DBO_ (INP for MAST tables) plus the user.
            i = i_table_s.IndexOf('.');

            if (0 < i) {
                usr_s = i_table_s.Substring(0,i);
            } else {
                usr_s = "I_" + z.system_s + "_" + table_real_test_s + ("MAST" == table_mast_work_s ? "_INP_" : "_DBO_") + i_usr_s;
            }

            if (sql_same("SELECT NAME FROM SYSIBM.SYSINDEXES WHERE TBNAME='" + table_name_s.Replace("'", "''") + "' AND NAME LIKE 'X" + i_index + "%' AND TBCREATOR='" + usr_s.Replace("'", "''") + "'") != 0) {
                return 5;
            }

            if (0 == sql_a.Count)
                return 0;
        }

        sql_s = ( 0 != i_index ? "DROP INDEX " + ("M" == z.db_s ? table_name_s + "."+ table_name_s + i_index :
                                                 "I" == z.db_s ? (string)sql_a[0] : i_table_s + i_index)
                               : "ALTER TABLE " + ("M" == z.db_s ? table_name_s : i_table_s) + " DROP CONSTRAINT "
                                         + ("I" == z.db_s ? (string)sql_a[0] : table_name_s + "0"));
        if (0 != (rc = use_on(i_usr_s)))
            return rc;

        if (0 != (rc = sql_usr(sql_s, i_usr_s)))
            return rc;

        if (0 != (rc = use_off(i_usr_s)))
            return rc;

        return rc;
    }

    /// <summary>
    /// Acts only on the M engine with a database part from define_table (the text before the last
    /// two dots); otherwise it returns 0 without running anything.
    /// </summary>
    private int use_on(string i_usr_s) {

        if ("M" != z.db_s || "" == table_use_s)
            return 0;

        return sql_usr("USE " + table_use_s, i_usr_s);
    }
    /// <summary>
    /// Switches back to I_&lt;system&gt;_&lt;real/test&gt;_MAST_&lt;job permission&gt; under the
    /// same conditions as use_on.
    /// </summary>
    private int use_off(string i_usr_s) {

        if ("M" != z.db_s || "" == table_use_s)
            return 0;

        return sql_usr(" USE I_" + z.system_s + "_" + z.real_test_s + "_MAST_" + z.program_o.job_permission_s, i_usr_s);
    }

    public void grant_object(string i_op_s) {
        if (z.equal(i_op_s, "FUNC", "FUNCTION")) {
            grant_object_s = "FUNCTION";
        } else if (z.equal(i_op_s, "PROC", "PROCEDURE")) {
            grant_object_s = "PROCEDURE";
        } else if (z.equal(i_op_s, "TRIG", "TRIGER")) {
            grant_object_s = "TRIGER";
        } else {
            grant_object_s = "";
        }
    }

    /// <summary>
    /// Grants or revokes on one object for the INP, OUT and DBO roles, or LNK alone when i_user_s
    /// is LNK. i_grant_revoke_s must be non-empty, since its first character picks GRANT.
    /// grant_user2 reads the permission_s field, which this method leaves unchanged.
    /// </summary>
    public int grant_permission(string i_grant_revoke_s, string i_table_s, string i_op_s,
                                string i_permission_s, string i_user_s, string i_usr_s) {

        int rc = 0;
        string sql_s = "";

        grant_object(i_op_s);

        if ( 'G' == i_grant_revoke_s[0] ) {
            grant_revoke_s = "GRANT";
            sql_s = (!z.equal(i_op_s, "", "TABLE", "VIEW") ? "EXECUTE" : z.db_o.grant_add_s + "SELECT");
        } else {
            grant_revoke_s = "REVOKE";
            sql_s = "ALL";
        }

        user_s = "";

        if ("LNK" != i_user_s) {
            grant_user("INP", i_permission_s, "", i_usr_s);
            grant_user("OUT", i_permission_s, "", i_usr_s);
            grant_user("DBO", i_permission_s, "", i_usr_s);
        } else {
            grant_user("LNK", i_permission_s, "", i_usr_s);
        }

        grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        if (0 != rc) {
            z.err_s = err_s;
            z.db_error_s = db_error_s;
        }

        return rc;
    }

    /// <summary>
    /// Runs the full grant sequence on an object whose name define_table has already parsed. That
    /// is an optional REVOKE pass, grants to fixed REAL/DBO users for MAST tables off the M engine,
    /// role grants through grant_usr_sel, then PUBLIC or LINK SELECT. Last come grants to the users
    /// listed in the permission table. A failed grant does not stop later ones.
    /// </summary>
    public int grant_all(string i_table_s, string i_op_s, string i_public_s, string i_usr_s, int i_sw_revoke) {

        int rc = 0;
        int i = 0;
        string sql_s = "";

        err_s = "";
        db_error_s = "";

        // The first four characters of the table name, for example "ORDERS" gives "ORDE"; names
        // under four characters use "ZZZZ".
        if (3 < table_name_s.Length) {
            permission_s = table_name_s.Substring(0, 4);
        } else {
            permission_s = "ZZZZ";
        }

        grant_object(i_op_s);

        if (1 == i_sw_revoke) {
            if ("PUBLIC" != i_public_s)
                grant(ref rc, i_table_s, "REVOKE", "ALL", "PUBLIC", i_usr_s);

            if ("LINK" != i_public_s) {
                user_s = "";
                grant_user("LNK", permission_s, "ZZZZ", i_usr_s);
                grant(ref rc, i_table_s, "REVOKE", "ALL", user_s, i_usr_s);
            }
        }

        grant_revoke_s = "GRANT";
        user_s = "";

        sql_s = (z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "ALL" : "SELECT" != i_op_s ? "EXECUTE" : z.db_o.grant_add_s + "SELECT");

        if ("MAST" == table_mast_work_s  && z.db_s != "M") {

           // TEST tables also grant to the REAL INP ZZZZ user, and to REAL DBO ZZZZ unless the
           // current context is itself REAL, DBO and ZZZZ.
           if ("TEST" == table_real_test_s)
               user_s += "I_" + z.system_s + "_" + "REAL_INP_ZZZZ" + ("REAL" == z.real_test_s && "DBO" == i_usr_s && "ZZZZ" == z.sql_permission() ? "" : ",I_"+z.system_s+"_REAL_DBO_ZZZZ");

          if ("P" == z.db_s)
              user_s += (""       != user_s     ? "," : "")
                      + "I_" + z.system_s + "_" + table_real_test_s + "_DBO_ZZZZ"
                      ;
        }

        if ("" != user_s)
            grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        grant_usr_sel(ref rc, i_table_s, i_op_s, permission_s, "ZZZZ", i_usr_s, i_public_s);

        sql_s = (z.equal(i_op_s, "", "TABLE", "VIEW", "SELECT") ? z.db_o.grant_add_s + "SELECT" : "EXECUTE");

        // user_s here still holds the list left by the last grant_user calls in grant_usr_sel, so
        // the PUBLIC grant depends on that list being non-empty.
        if ("PUBLIC" == i_public_s && "" != user_s)
            grant(ref rc, i_table_s, grant_revoke_s, sql_s, "PUBLIC", i_usr_s);

        if ("LINK" == i_public_s) {

            user_s = "";
            grant_user("LNK", permission_s, "ZZZZ", i_usr_s);

            if ("" != user_s)
                grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }

        // Runs only while no grant has failed so far. It replaces table_a with the permission
        // pairs.
        if ("PUBLIC" != i_public_s && "WORK" != table_mast_work_s && 0 == rc) {
            /* logical file user read */

            if (0 != (rc = get_permission()))
                return rc;

            grant_revoke_s = "GRANT";
            user_s = "";

            // An empty user in a pair grants to DBO, INP and OUT under that permission; otherwise
            // only the named role is granted.
            for (i = 0; i < table_a.Count; i += 2) {
                if ("" == (string)table_a[i + 1]) {
                    grant_user("DBO", (string)table_a[i], "", i_usr_s);
                    grant_user("INP", (string)table_a[i], "", i_usr_s);
                    grant_user("OUT", (string)table_a[i], "", i_usr_s);
                } else {
                    grant_user((string)table_a[i + 1], (string)table_a[i], "", i_usr_s);
                }
            }
            if ("" != user_s)
                grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }

        if (0 != rc) {
            z.err_s = err_s;
            z.db_error_s = db_error_s;
        }
        return rc;
    }

    /// <summary>
    /// Grants per role: DBO gets SELECT, INSERT, UPDATE and DELETE on tables and views; INP gets
    /// SELECT, INSERT and UPDATE; OUT gets SELECT; other objects get EXECUTE. WORK tables and
    /// REVOKE use ALL, and WORK puts OUT in the INP batch. LNK is handled only for LINK or REVOKE
    /// and reuses the last computed sql_s.
    /// </summary>
    private void grant_usr_sel(ref int rc, string i_table_s, string i_op_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s, string i_link_s) {
        string sql_s;

        /* DBO user read */
        sql_s = ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s
                     ? (z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "SELECT,INSERT,UPDATE,DELETE" : "SELECT" != i_op_s ? "EXECUTE" :  z.db_o.grant_add_s + "SELECT")
                     : "ALL");
        user_s = "";
        grant_user("DBO", i_permission_s, i_ZZZZ_s, i_usr_s);
        if ("" != user_s)
            grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        /* INP / OUT user read */
        sql_s = ("WORK" != table_mast_work_s && "GRANT" == grant_revoke_s
                     ? ( z.equal(i_op_s, "", "TABLE", "VIEW") ? z.db_o.grant_add_s + "SELECT,INSERT,UPDATE" : "SELECT" != i_op_s ? "EXECUTE" : z.db_o.grant_add_s + "SELECT")
                     : "ALL");
        user_s = "";
        grant_user("INP", i_permission_s, i_ZZZZ_s, i_usr_s);

        if ("WORK" == table_mast_work_s)
           grant_user("OUT", i_permission_s, i_ZZZZ_s, i_usr_s);

        if ("" != user_s)
            grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);

        if ("WORK" != table_mast_work_s) {
            sql_s = ("REVOKE" != grant_revoke_s ? (z.equal(i_op_s, "", "TABLE", "VIEW", "SELECT") ? z.db_o.grant_add_s + "SELECT" : "EXECUTE") : "ALL");
            user_s = "";
            grant_user("OUT", i_permission_s, i_ZZZZ_s, i_usr_s);
            if ("" != user_s)
                grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }

        /* LNK user read */
        if ("LINK" == i_link_s || "REVOKE" == grant_revoke_s) {
            user_s = "";
            grant_user("LNK", i_permission_s, i_ZZZZ_s, i_usr_s);
            if ("" != user_s)
                grant(ref rc, i_table_s, grant_revoke_s, sql_s, user_s, i_usr_s);
        }
    }
    /// <summary>
    /// In a TEST context the REAL role names are added too, with an empty user so the
    /// self-exclusion in grant_user2 does not apply to them.
    /// </summary>
    private void grant_user(string i_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s) {
        if ("TEST" == table_real_test_s)
            grant_user2("REAL", i_s, i_permission_s, i_ZZZZ_s, "");
        grant_user2(table_real_test_s, i_s, i_permission_s, i_ZZZZ_s, i_usr_s);
    }
    /// <summary>
    /// Appends up to two names: I_&lt;system&gt;_&lt;real&gt;_&lt;role&gt;_ZZZZ, and
    /// I_&lt;system&gt;_&lt;real&gt;_&lt;role&gt;_&lt;permission&gt;. Example: system ABC, TEST,
    /// role INP, permission and permission_s ORDE, ZZZZ part set, user DBO adds I_ABC_TEST_INP_ZZZZ
    /// and I_ABC_TEST_INP_ORDE. The conditions skip the caller's own role and the REAL DBO ZZZZ
    /// name.
    /// </summary>
    private void grant_user2(string i_s, string i_2_s, string i_permission_s, string i_ZZZZ_s, string i_usr_s) {

        if ("" != i_ZZZZ_s &&
           (("ZZZZ" != permission_s || i_2_s != i_usr_s) &&
            ("REAL" != i_s || "DBO" != i_2_s))) {
                user_s += ("" != user_s ? "," : "") + "I_" + z.system_s + "_" + i_s + "_" + i_2_s + "_ZZZZ";
        }

        if ("ZZZZ" != permission_s &&
           ((i_permission_s != permission_s || i_2_s != i_usr_s) &&
            ("REAL" != i_s || "DBO" != i_2_s || "ZZZZ" != i_permission_s))) {
                user_s += ("" != user_s ? "," : "") + "I_" + z.system_s + "_" + i_s + "_" + i_2_s + "_" + i_permission_s;
        }
    }
    private void grant(ref int rc, string i_table_s, string i_grant_revoke_s, string i_grant_s, string i_user_s, string i_usr_s) {

        int i = 0;
        if (0 == (i = use_on(i_usr_s))) {

            if (0 == (i = sql_usr(i_grant_revoke_s + " " + i_grant_s + " ON "
                            + ("I" == z.db_s ? (grant_object_s + " ") : "") + ("M" == z.db_s ? user_table_name_s : i_table_s)
                            + " " + ("GRANT" != i_grant_revoke_s ? "FROM" : "TO") + " " + i_user_s, i_usr_s)))
                use_off(i_usr_s);
        }

        if (0 != i && "I-556" == z.db_error_s) {
            i = 0;
            z.err_s = "";
            z.db_error_s = "";
        }
        
        // On failure rc takes the code, the messages move into this object's fields, and z's are
        // cleared so later statements start clean. rc is never reset here, so one failure stays
        // reported.
        if ( i != 0 ) {
            rc = i;
            err_s = z.err_s;
            db_error_s = z.db_error_s;
            z.err_s = "";
            z.db_error_s = "";
        }
    }

    /******************************************************************************/
    /*                      define_table                                          */
    /******************************************************************************/

    public void define_table(string i_s, string i_usr_s) {

        // Splits a dotted name into prefix and table name (both uppercased), then reads the
        // REAL/TEST, MAST/WORK and permission parts from fixed positions at the end of the prefix.
        // Example: "I_ABC_TEST_MAST_ORDE.DBO.ORDERS" gives TEST, MAST and ORDE, system prefix
        // "I_ABC_TEST_MAST_ZZZZ.DBO.", user_table_name_s "DBO.ORDERS" and table_use_s
        // "I_ABC_TEST_MAST_ORDE".
        int start_form_length = -1;
        int end_form_length = -1;

        table_top_s = "";
        table_top_sys_s = "";
        table_top_real_s = "";
        table_use_s = "";

        user_table_name_s = table_name_s = i_s;
        table_real_test_s = z.real_test_s;

        table_user_s = "";
        table_mast_work_s = "MAST";

        if ("" != i_s)
            if (-1 != (start_form_length = i_s.LastIndexOf('.'))) {
                table_top_s = i_s.Substring(0, start_form_length + 1).ToUpper();
                table_name_s = i_s.Substring(start_form_length + 1).ToUpper();
                table_top_sys_s = table_top_s;
            }
        // Default permission: the first four characters of the table name, or ZZZZ when it is
        // shorter than four.
        table_permission_s = (3 >= table_name_s.Length ? "ZZZZ" : table_name_s.Substring(0, 4));

        if (-1 != start_form_length)
            if (-1 != (end_form_length = i_s.LastIndexOf('.', start_form_length - 1))) {
                user_table_name_s = i_s.Substring(end_form_length + 1).ToUpper();
            }

        string s = table_top_s;

        if (s.EndsWith(".DBO.")) {
            if (20 < s.Length) {
                table_permission_s = table_top_s.Substring(table_top_s.Length - 9, 4);
                table_mast_work_s = table_top_s.Substring(table_top_s.Length - 14, 4);
                table_real_test_s = table_top_s.Substring(table_top_s.Length - 19, 4);
                table_top_real_s = table_top_s.Substring(0, table_top_s.Length - 19) + "REAL" + table_top_s.Substring(table_top_s.Length - 15);
                table_top_sys_s = table_top_s.Substring(0, table_top_s.Length - 14) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 5);
            }
        } else if (15 < s.Length) {
            // Prefix without .DBO.: "I_ABC_TEST_MAST_ORDE." has '_' eleven from the end and gives
            // TEST, MAST and ORDE. "I_ABC_TEST_INP_ORDE." does not, and gives WORK, user INP,
            // permission ORDE and TEST.
            if ('_' == s[s.Length - 11]) {
                table_permission_s = table_top_s.Substring(table_top_s.Length - 5, 4);
                table_mast_work_s = table_top_s.Substring(table_top_s.Length - 10, 4);
                table_real_test_s = table_top_s.Substring(table_top_s.Length - 15, 4);
                table_top_real_s = table_top_s.Substring(0, table_top_s.Length - 15) + "REAL" + table_top_s.Substring(table_top_s.Length - 11);
                table_top_sys_s = table_top_s.Substring(0, table_top_s.Length - 10) + "MAST_ZZZZ" + table_top_s.Substring(table_top_s.Length - 1);
            } else {
                if ("DBO" == table_top_s.Substring(table_top_s.Length - 9, 3)) {
                    table_permission_s = (3 >= table_name_s.Length ? "ZZZZ" : table_name_s.Substring(0, 4));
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

        if ("" == table_real_test_s)
            table_real_test_s = z.real_test_s;

        if (0 < end_form_length)
            table_use_s = i_s.Substring(0, end_form_length);
    }

    /// <summary>
    /// Replaces the contents of i_a with (ZZZZ_KEY2, ZZZZ_ETC) pairs whose ZZZZ_KEY1 is "ZZZZ_"
    /// plus i_s, read from the TEST or REAL table chosen by z.test_s. A failed query returns 1 with
    /// i_a already cleared.
    /// </summary>
    public int select_etc(ArrayList i_a, string i_s) {

        int i;

        i_a.Clear();

        if (sql_dbo_zzzz_real_test("SELECT ZZZZ_KEY2,ZZZZ_ETC FROM " + ("REAL" != z.test_s ? m_test_dbo_zzzz() : m_real_dbo_zzzz()) + "_ETC_TABLE WHERE ZZZZ_KEY1='ZZZZ_" + i_s.Replace("'", "''") + "' AND Z_CANCEL IS NULL ORDER BY 1") != 0)
            return 1;

        for (i = 0; sql_a.Count > i; i += 2) {
            i_a.Add(new ic_data((string)sql_a[i], (string)sql_a[i + 1],"",z));
            // For "@", the row ZZZZ_DATE_<language> sets the date format. Its first letter must be
            // M or D, otherwise Y is used, and its second character is the separator, "-" by
            // default; for example "D/" gives D and "/".
            if ("@" == i_s && "ZZZZ_DATE_" + z.lang_s == (string)sql_a[i]) {
                String wk = ((string)sql_a[i + 1]).ToUpper();
                z.date_ymd_s = wk.Length <= 0 ? "Y" : wk.Substring(0, 1);
                if (z.date_ymd_s != "M" && z.date_ymd_s != "D")
                    z.date_ymd_s = "Y";

                z.date_sep_s = wk.Length <= 1 ? "-" : wk.Substring(1, 1);
            }
        }
        return 0;
    }

    /// <summary>
    /// Closes only when an engine is bound. sw_sql then takes i_sw, so 0 makes the next sql call
    /// create a new engine, while a non-zero value keeps the current delegates.
    /// </summary>
    public void sql_close(int i_commit, int i_sw) {

        if (0 != sw_sql) {
            close_d(i_commit);

            sw_sql = i_sw;
        }
    }

    /// <summary>
    /// Name prefix of the REAL DBO ZZZZ master objects from z.db_o.db; query texts put it before
    /// names such as _I_DICTIONARY_TABLE.
    /// </summary>
    public string m_real_dbo_zzzz() {

        ic_db_z db_z_o = z.db_o;

        return db_z_o.db("_M_", "REAL", "DBO", "ZZZZ", z.db_s);
    }

    /// <summary>
    /// Same as m_real_dbo_zzzz but for TEST, used by select_etc when z.test_s is not REAL.
    /// </summary>
    public string m_test_dbo_zzzz() {

        ic_db_z db_z_o = z.db_o;

        return db_z_o.db("_M_", "TEST", "DBO", "ZZZZ", z.db_s);
    }
}
