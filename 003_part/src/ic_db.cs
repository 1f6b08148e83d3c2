/*
 * Holds the SQL spellings and object-name parts for one database dialect. set fills the fields
 * from the dialect code "M", "O", "I" or any other value, and builds the database-name prefixes
 * from the system name. db then joins those prefixes into a qualified name for master or work data
 * in real or test mode. The public fields hold the dialect's form of cursors, assignment, dates,
 * substrings, locks, types, concatenation and repetition. db depends on set having run, because
 * until then the prefix fields are empty or null.
 */
using System;

public class ic_db {
 /// <summary>
 /// m_test1_s, m_test2_s and link_s have no initial value, so they stay null until set runs.
 /// </summary>
 public string m_test1_s;
 public string m_test2_s;
 public string link_s;
//*****************************************************************************
//*      DB
//*****************************************************************************
 public string db(string i_mw_s, string i_real_test_s,
                  string i_inp_out_s, string i_permission_s, string i_db_s) {
  // i_mw_s needs at least three characters. Position 1 'M' picks the master names and any other
  // value the work names; position 2 'X' drops the trailing permission suffix. Example after
  // set("M","ABC",...): db("_M_","REAL","I","R","M") gives "I_ABC_REAL_MAST" + "_R" + ".DBO." +
  // "R" = "I_ABC_REAL_MAST_R.DBO.R".
  if ('M' == i_mw_s[1]) return (
   ((i_real_test_s == "REAL") ? m_real1_s : m_test1_s) +
   ((i_db_s        == "O"   ) ? "DBO" : "") + "_" + i_permission_s +
   ((i_real_test_s == "REAL") ? m_real2_s : m_test2_s) +
   ((i_mw_s[2]     == 'X'   ) ?            "" : i_permission_s));
  // For work names, the "O" dialect inserts i_inp_out_s after the prefix, and the suffix adds its
  // first character, so i_inp_out_s must be non-empty unless position 2 is 'X'. Example after
  // set("O","ABC",...): db("_W_","REAL","OUT","R","O") gives "I_ABC_REAL_OUT_R.RO".
  return (
   ((i_real_test_s == "REAL") ? w_real1_s : w_test1_s) +
   ((i_db_s        == "O"   ) ?      i_inp_out_s : "") + "_" + i_permission_s +
   ((i_real_test_s == "REAL") ? w_real2_s : w_test2_s) +
   ((i_mw_s[2]     == 'X'   ) ? "" : i_permission_s+i_inp_out_s.Substring(0, 1) ));
 }//public string db(string i_mw_s, string i_real_test_s,
//*****************************************************************************
 public string m_real1_s = "", w_real1_s = "", w_test1_s = "";
 public string m_real2_s = "", w_real2_s = "", w_test2_s = "";
 public string cursor1_s = "", cursor2_s = "", set1_s = "",
  set2_s = "", c_s = "", e_s = "", d_s = "",
  from_dual_s = "",
  date_value_s = "", date_select_s = "", date8_select_s = "",
  substr_s = "", lock1_s = "", lock2_s = "",
  v_s = "", check1_type_s = "",
  ec_s = "", sql_yyyymm_s = "",
  sql_datetime_s = "", sql_null_s = "",
  end_s = "", sql_length_s = "", admin_s = "", ix_s = "",
  found_s = "", not_found_s = "", n_s = "",grant_add_s = "",
  sql_nchar_s = "", sql_nvarchar_s = "", sql_varchar_s = "",
  oracle_s = "",
  repeat_s = "";
 /// <summary>
 /// Returns 0 in every case; an unknown dialect code is not an error and selects the last branch.
 /// </summary>
 public int set(string i_db_s, string i_system_s, string i_db_soft_s) {
//*****************************************************************************
//*      SET DB
//*****************************************************************************
  check1_type_s = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME";
  from_dual_s = "";
  v_s = "V_";
  e_s = ";";
  d_s = "D";
  ix_s = "";
  sql_length_s = "LENGTH";
  grant_add_s = "";
  oracle_s = "";
//*****************************************************************************
  if ("M" == i_db_s) {
   d_s = "@";
   m_real1_s = "I_"+i_system_s+"_REAL_MAST";
   m_real2_s = ".DBO.";
   m_test1_s = "I_"+i_system_s+"_TEST_MAST";
   m_test2_s = ".DBO.";
   w_real1_s = "I_"+i_system_s+"_REAL_WORK";
   w_real2_s = ".DBO.";
   w_test1_s = "I_"+i_system_s+"_TEST_WORK";
   w_test2_s = ".DBO.";
   link_s = ".";
   c_s = "+";
   end_s = "";
   ec_s = ",";
   cursor1_s = "DECLARE";
   cursor2_s = "CURSOR FOR";
   set1_s = "SELECT";
   set2_s = "=";
   date_value_s = "GETDATE()";
   date_select_s = "GETDATE()";
   date8_select_s = "CONVERT(CHAR(8),GETDATE(),112)";
   substr_s = "SUBSTRING";
   lock1_s = "(UPDLOCK)";
   lock2_s = "";
   sql_yyyymm_s = "CONVERT(CHAR(6),GETDATE(),112)";
   sql_datetime_s = "DATETIME";
   sql_null_s = "NULL";
   sql_nchar_s = "NCHAR";
   sql_nvarchar_s = "NVARCHAR";
   sql_varchar_s = "VARCHAR";
   admin_s = "SA";
   found_s = "M2714";
   not_found_s = "M208";
   // "VIEW DEFINITION," is added to grants unless i_db_soft_s starts with "M2000".
   if (false == i_db_soft_s.StartsWith("M2000")) grant_add_s = "VIEW DEFINITION,";
   sql_length_s = "DATALENGTH";
   v_s = "@";
   e_s = "";
   n_s = "N";
   repeat_s = "REPLICATE";
//*****************************************************************************
  } else if ("O" == i_db_s) {
   m_real1_s = "I_"+i_system_s+"_REAL_";
   m_real2_s = ".";
   m_test1_s = "I_"+i_system_s+"_TEST_";
   m_test2_s = ".";
   w_real1_s = "I_"+i_system_s+"_REAL_";
   w_real2_s = ".";
   w_test1_s = "I_"+i_system_s+"_TEST_";
   w_test2_s = ".";
   link_s = "..";
   c_s = "||";
   end_s = ";";
   ec_s = ";";
   cursor1_s = "CURSOR";
   cursor2_s = "IS";
   set1_s = "";
   set2_s = ":=";
   from_dual_s = "FROM DUAL";
   date_value_s = "SYSDATE";
   // Appending "000" to the 14-digit YYYYMMDDHH24MISS text makes a 17-character value.
   date_select_s =   "to_char(sysdate,'YYYYMMDDHH24MISS')||'000'";
   date8_select_s = "to_char(sysdate,'YYYYMMDD')";
   substr_s = "SUBSTR";
   lock1_s = "";
   lock2_s = " FOR UPDATE";
   sql_yyyymm_s = "TO_CHAR(SYSDATE,'YYYYMM')";
   sql_datetime_s = "TIMESTAMP";
   sql_null_s = "NULL";
   sql_nchar_s = "NCHAR";
   sql_nvarchar_s = "NVARCHAR2";
   sql_varchar_s = "VARCHAR2";
   admin_s = "SYSTEM";
   n_s = "N";
   oracle_s = ("O10EX" == i_db_soft_s) ? "xe" : "orcl";
   repeat_s = "LPAD";
//*****************************************************************************
  } else if ("I" == i_db_s) {
   ix_s = "ix";
   m_real1_s = "I_"+i_system_s+"_REAL_MAST";
   m_real2_s = ".";
   m_test1_s = "I_"+i_system_s+"_TEST_MAST";
   m_test2_s = ".";
   w_real1_s = "I_"+i_system_s+"_REAL_WORK";
   w_real2_s = ".";
   w_test1_s = "I_"+i_system_s+"_TEST_WORK";
   w_test2_s = ".";
   link_s = "";
   c_s = "||";
   end_s = ";";
   ec_s = ";";
   cursor1_s = "CURSOR";
   cursor2_s = "IS";
   set1_s = "";
   set2_s = ":=";
   set1_s = "";
   set2_s = ":=";
   from_dual_s = "FROM SYSIBM.SYSDUMMY1";
   date_value_s = "CURRENT TIMESTAMP";
   date_select_s = "CURRENT TIMESTAMP";
   // YYYYMMDD is built from characters 1–4, 6–7 and 9–10 of CHAR(CURRENT DATE), which drops the
   // separators of a YYYY-MM-DD value.
   date8_select_s =
    "(SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)||"+
    "SUBSTR(CHAR(CURRENT DATE),9,2))";
   substr_s = "SUBSTR";
   lock1_s = "";
   lock2_s = " FOR UPDATE WITH RS";
   sql_yyyymm_s = "SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)";
   sql_datetime_s = "TIMESTAMP";
   sql_null_s = "";
   sql_nchar_s = "CHAR";
   sql_nvarchar_s = "VARCHAR";
   sql_varchar_s = "VARCHAR";
   admin_s = "DB2ADMIN";
   n_s = "";
   repeat_s = "REPEAT";
//*****************************************************************************
  } else {
   m_real1_s = "I_"+i_system_s+"_REAL_MAST";
   m_real2_s = ".";
   m_test1_s = "I_"+i_system_s+"_TEST_MAST";
   m_test2_s = ".";
   w_real1_s = "I_"+i_system_s+"_REAL_WORK";
   w_real2_s = ".";
   w_test1_s = "I_"+i_system_s+"_TEST_WORK";
   w_test2_s = ".";
   link_s = "...";
   c_s = "||";
   end_s = ";";
   ec_s = ";";
   cursor1_s = "CURSOR";
   cursor2_s = "IS";
   set1_s = "";
   set2_s = ":=";
   date_value_s    = "NOW()";
   date_select_s   = "NOW()";
   date8_select_s =
    "(SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)" +
    "||SUBSTR(CAST(NOW() AS CHAR(10)),9,2))";
   substr_s = "SUBSTR";
   lock1_s = "";
   lock2_s = " FOR UPDATE";
   sql_yyyymm_s =
    "SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)";
   sql_datetime_s = "TIMESTAMP";
   sql_null_s = "";
   sql_nchar_s = "CHAR";
   sql_nvarchar_s = "VARCHAR";
   sql_varchar_s = "VARCHAR";
   admin_s = "postgres";
   n_s = "";
   repeat_s = "REPEAT";
  }//} else {
  return 0;
 }
}//public class ic_db {
