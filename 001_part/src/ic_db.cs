/*
 * Supplies SQL dialect fragments and schema-name parts as public string fields that callers splice
 * into generated SQL. set must run first: it fills the fields for one database code ("M", "O",
 * "I", or anything else) and a system name. db then joins the name parts that set left behind into
 * a qualified prefix. It picks master or work parts from the second character of its first
 * argument, and real or test parts from its second argument. Each set call overwrites most fields,
 * but a few are assigned in only one branch.
 */
using System;
using System.Data.Odbc;

using Npgsql;
using System.Data.OleDb;   

public class ic_db
{ public    string    m_real1_s = "";
  public    string    w_real1_s = "";
  public    string    w_test1_s = "";
  public    string    m_real2_s = "";
  public    string    w_real2_s = "";
  public    string    w_test2_s = "";
  /// <summary>
  /// These have no initializer, so they stay null until set runs; string concatenation in db treats
  /// null as empty.
  /// </summary>
  public    string    m_test1_s;
  public    string    m_test2_s;
  public    string    link_s;
  public    string    cursor1_s = "";
  public    string    cursor2_s = "";
  public    string    set1_s    = "";
  public    string    set2_s    = "";
  public    string    c_s       = "";
  public    string    e_s       = "";
  public    string    d_s       = "";
  public    string    from_dual_s = "";
  public    string    date_value_s        = "";
  public    string    date_select_s       = "";
  public    string    date8_select_s      = "";
  public    string    substr_s            = "";
  /// <summary>
  /// Every branch of set fills exactly one of lock1_s and lock2_s and leaves the other empty, so a
  /// caller can splice both in unconditionally.
  /// </summary>
  public    string    lock1_s    = "";
  public    string    lock2_s    = "";
  public    string    v_s        = "";
  public    string    check1_type_s     = "";
  public    string    ec_s       = "";
  public    string    sql_yyyymm_s       = "";
  public    string    sql_datetime_s     = "";
  public    string    sql_null_s         = "";
  public    string    end_s              = "";
  public    string    sql_length_s       = "";
  public    string    admin_s            = "";
  public    string    ix_s               = "";
  /// <summary>
  /// These are assigned only in the "M" branch of set and are never reset, so a later set with
  /// another code keeps these values.
  /// </summary>
  public    string    found_s            = "";
  public    string    not_found_s        = "";
  public    string    n_s                = "";
  public    string    grant_add_s        = "";
  public    string    sql_nchar_s        = "";
  public    string    sql_nvarchar_s     = "";
  public    string    sql_varchar_s      = "";
  public    string    oracle_s           = "";
  public    string    repeat_s           = "";

  /// <summary>
  /// The comparison is case-sensitive: only "REAL" picks real parts, and anything else picks test
  /// parts. i_mw_s needs at least three characters because indexes 1 and 2 are read. For example,
  /// after set("M","ABC",...), db("xMY","REAL","IN","R","M") gives "I_ABC_REAL_MAST" + "_R" +
  /// ".DBO." + "R" = "I_ABC_REAL_MAST_R.DBO.R".
  /// </summary>
  public    string   db(string i_mw_s
		              ,string i_real_test_s
		              ,string i_inp_out_s
		              ,string i_permission_s
                      ,string i_db_s)
	{
	    // In the master branch, an i_db_s of "O" inserts the literal "DBO", and a third character
	    // other than 'X' repeats the permission. In the work branch, "O" inserts i_inp_out_s
	    // instead, and a non-'X' third character appends the permission plus the first character
	    // of i_inp_out_s, which must then be non-empty. After set("O","ABC",...),
	    // db("xWY","REAL","IN","R","O") gives "I_ABC_REAL_IN_R.RI".
	    if ('M' == i_mw_s[1])
            return     
	               ("REAL" == i_real_test_s ? m_real1_s : m_test1_s)    
                  +("O" == i_db_s ?  "DBO": "")
                  +"_"
                  +i_permission_s     
                  +("REAL" == i_real_test_s ? m_real2_s : m_test2_s)
		          +('X' == i_mw_s[2] ? "" : i_permission_s);
	    else
            return 
	               ("REAL" == i_real_test_s ? w_real1_s : w_test1_s)
                  +("O" == i_db_s ?  i_inp_out_s: "")
		          +"_"
                  +i_permission_s
                  +("REAL" == i_real_test_s ? w_real2_s : w_test2_s)
		          +('X' == i_mw_s[2] ? "" : (i_permission_s+i_inp_out_s.Substring(0, 1)));
	}
    /// <summary>
    /// Always returns 0; a code matching none of "M", "O" or "I", null included, falls to the last
    /// branch instead of failing.
    /// </summary>
    public int set(string i_db_s ,string i_system_s,string i_db_soft_s)
	{
         // These defaults run on every call. v_s, e_s, d_s, sql_length_s and grant_add_s are
         // changed only by the "M" branch, so every other code keeps these values.
         check1_type_s     = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME";
         from_dual_s       = "";
         v_s               = "V_";
         e_s               = ";";
         d_s               = "D"; ix_s = "";
         sql_length_s      = "LENGTH";
         grant_add_s       = "";
         oracle_s          = "";
         if ("M" == i_db_s)
	     {
             d_s            = "@";
             // i_system_s is embedded in the database part, so "ABC" gives "I_ABC_REAL_MAST".
             m_real1_s      = "I_" + i_system_s + "_REAL_MAST";
             m_real2_s      = ".DBO.";    //"SELECT * FROM I_REALMASTERFILE.DBO.C01--
             m_test1_s      = "I_" + i_system_s + "_TEST_MAST";
             m_test2_s      = ".DBO.";
	         w_real1_s      = "I_" + i_system_s + "_REAL_WORK";
             w_real2_s      = ".DBO.";
             w_test1_s      = "I_" + i_system_s + "_TEST_WORK";
             w_test2_s      = ".DBO.";
             link_s         = ".";
             c_s            = "+"; //concat
             end_s          = "";
             ec_s           = ",";
             cursor1_s      = "DECLARE";
             cursor2_s      = "CURSOR FOR";
             set1_s         = "SELECT";
             set2_s         = "=";
             date_value_s   = "GETDATE()";
             date_select_s  = "GETDATE()";
             date8_select_s = "CONVERT(CHAR(8),GETDATE(),112)";
             substr_s       = "SUBSTRING";
             lock1_s        = "(UPDLOCK)";
             lock2_s        = "";
             sql_yyyymm_s   = "CONVERT(CHAR(6),GETDATE(),112)";
             sql_datetime_s = "DATETIME";
             sql_null_s     = "NULL";
             sql_nchar_s    = "NCHAR";
             sql_nvarchar_s = "NVARCHAR";
             sql_varchar_s  = "VARCHAR";
	     admin_s        = "SA";
             found_s        = "M2714";    //already 
             not_found_s    = "M208";     //cannot find
             // StartsWith needs a non-null i_db_soft_s here; any value not starting with "M2000"
             // adds the extra privilege text.
             if (!i_db_soft_s.StartsWith("M2000"))
                  grant_add_s    = "VIEW DEFINITION,";
             sql_length_s   = "DATALENGTH";
             v_s            = "@";
             e_s            = "";
             n_s            = "N";
             repeat_s       = "REPLICATE";
   	     }
           else if ("O" == i_db_s)
	   { m_real1_s      = "I_" + i_system_s + "_REAL_";
             m_real2_s      = ".";                        //SELECT * FROM I_REAL_C01 ****
             m_test1_s      = "I_" + i_system_s + "_TEST_";
             m_test2_s      = ".";
	         w_real1_s      = "I_" + i_system_s + "_REAL_";
             w_real2_s      = ".";
             w_test1_s      = "I_" + i_system_s + "_TEST_";
             w_test2_s      = ".";
             link_s         = "..";
             c_s            = "||";
             end_s          = ";";
             ec_s           = ";";
             cursor1_s      = "CURSOR";
             cursor2_s      = "IS";
             set1_s         = "";     //"V_SHEI  = (SELECT SHEI WHERE ...
             set2_s         = ":=";
             from_dual_s    = "FROM DUAL";
             date_value_s   = "SYSDATE";
             date_select_s  = "to_char(sysdate,'YYYYMMDDHH24MISS')||'000'";
             date8_select_s = "to_char(sysdate,'YYYYMMDD')";
             substr_s       = "SUBSTR";
             lock1_s        = "";         //"SELECT SHEI FROM ...(UPDLOCK)         WHERE ...
             lock2_s        = " FOR UPDATE";
             sql_yyyymm_s   = "TO_CHAR(SYSDATE,'YYYYMM')";
             sql_datetime_s = "TIMESTAMP";
             sql_null_s     = "NULL";
             sql_nchar_s    = "NCHAR";      //d_m06_1.mdbを参照
             sql_nvarchar_s = "NVARCHAR2";  //と、同時にアップグレート
             sql_varchar_s  = "VARCHAR2";
             admin_s        = "SYSTEM";
             n_s            = "N";
             // Only the exact string "O10EX" gives "xe"; any other value, null included, gives
             // "orcl".
             oracle_s       = ("O10EX" == i_db_soft_s ? "xe" : "orcl");
             repeat_s       = "LPAD";
	   }
       else if ("I" == i_db_s)
	   { ix_s           = "ix";
         m_real1_s      = "I_" + i_system_s + "_REAL_MAST";           ////リンク用なので
         m_real2_s      = ".";         //SELECT * FROM I_REAL_C01 ****ローカル用とは違う
         m_test1_s      = "I_" + i_system_s + "_TEST_MAST";
         m_test2_s      = ".";
		 w_real1_s      = "I_" + i_system_s + "_REAL_WORK";
         w_real2_s      = ".";
         w_test1_s      = "I_" + i_system_s + "_TEST_WORK";
         w_test2_s      = ".";
         link_s         = "";      //データベースの指定なし 
         c_s            = "||";
         end_s          = ";";
         ec_s           = ";";
         cursor1_s      = "CURSOR";
         cursor2_s      = "IS";
         set1_s         = "";     //"V_SHEI  = (SELECT SHEI WHERE ...
         set2_s         = ":=";
         set1_s         = "";     //"V_SHEI  = (SELECT SHEI WHERE ...
         set2_s         = ":=";
         from_dual_s    = "FROM SYSIBM.SYSDUMMY1";
         date_value_s   = "CURRENT TIMESTAMP";
         date_select_s  = "CURRENT TIMESTAMP";
         // Forms an eight-digit year-month-day value from characters 1-4, 6-7 and 9-10 of the
         // date's character form, which drops its separators.
         date8_select_s = "(SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)||SUBSTR(CHAR(CURRENT DATE),9,2))";
         substr_s       = "SUBSTR";
         lock1_s        = "";         //"SELECT SHEI FROM ...(UPDLOCK)         WHERE ...
         lock2_s        = " FOR UPDATE WITH RS";
         sql_yyyymm_s   = "SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)";
         sql_datetime_s = "TIMESTAMP";
         sql_null_s     = "";
         sql_nchar_s    = "CHAR";
         sql_nvarchar_s = "VARCHAR";  //と、同時にアップグレート
         sql_varchar_s  = "VARCHAR";
         admin_s        = "DB2ADMIN";
         n_s            = "";
         repeat_s       = "REPEAT";
	   }
	   else
	   {
         // Shares the MAST/WORK parts of the "I" branch but uses a three-dot link; from_dual_s is
         // not set here and stays empty from the reset at the top.
         m_real1_s      = "I_" + i_system_s + "_REAL_MAST";           ////リンク用なので
         m_real2_s      = ".";         //SELECT * FROM I_REAL_C01 ****ローカル用とは違う
         m_test1_s      = "I_" + i_system_s + "_TEST_MAST";
         m_test2_s      = ".";
		 w_real1_s      = "I_" + i_system_s + "_REAL_WORK";
         w_real2_s      = ".";
         w_test1_s      = "I_" + i_system_s + "_TEST_WORK";
         w_test2_s      = ".";
         link_s         = "...";
         c_s            = "||";
         end_s          = ";";
         ec_s           = ";";
         cursor1_s      = "CURSOR";
         cursor2_s      = "IS";
         set1_s         = "";     //"V_SHEI  = (SELECT SHEI WHERE ...
         set2_s         = ":=";
         date_value_s   = "NOW()";
         date_select_s  = "NOW()";
         // Uses the same character slicing as the "I" branch, applied to CAST(NOW() AS CHAR(10)).
         date8_select_s = "(SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)||SUBSTR(CAST(NOW() AS CHAR(10)),9,2))";
         substr_s       = "SUBSTR";
         lock1_s        = "";         //"SELECT SHEI FROM ...(UPDLOCK)         WHERE ...
         lock2_s        = " FOR UPDATE";
         sql_yyyymm_s   = "SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)";
         sql_datetime_s = "TIMESTAMP";
         sql_null_s     = "";
         sql_nchar_s    = "CHAR";
         sql_nvarchar_s = "VARCHAR";  //と、同時にアップグレート
         sql_varchar_s  = "VARCHAR";
         admin_s    = "postgres";
         n_s            = "";
         repeat_s       = "REPEAT";
   }
    	  return 0;
    }
}
