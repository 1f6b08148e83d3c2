/*
 * Runs one job group, started either from the command line or as a CGI request. Main sets up the
 * shared ic_z and takes the job code from argument 8 or from the PATH_INFO parsed by ic_cgi. It
 * loads options and program settings, reads the matching rows of _I_MENU_TABLE and runs the listed
 * jobs through z's program, time-log and time-table calls. Failures jump forward through label_end
 * (record the error), label_cgi (optional message to a client) and label_end2 (error file when rc
 * is set). z.cgi_end is called last whichever path is taken.
 */
using System;
using System.Collections;

class time {
 static ic_z z = new ic_z();
 static ArrayList menu_a = new ArrayList();
 static int i = 0;
 static int rc = 0;
 static string work_s;
 static bool sw_menu3_b = false;
 static string jobg_s = "";
 static string step_s = "";
 static string menu0_s = "????";
 static string menu1_s = "??";
 static string menu2_s = "??";
 static string menu3_s = "  ";
 static string opt_s = "ALL";
 static string end_s = " ";
 static string client_s = "";
 static string net_send_s = "End";
 static string time_job_s = "??-??";
 static ic_cgi cgi_o;
 static void Main(string[] i_arg_sx) {
//*****************************************************************************
//*      TIME
//*****************************************************************************
  string err_sub_s = "";
  bool job1_b = true;
//****** begin time *********************************************************
  z.jobg_begin_time_s = z.datetime(DateTime.Now, 0);
//****** version ************************************************************
  if (false == ic_version.version("TIME", i_arg_sx)) {
  // Everything up to z.cgi_end runs only when ic_version.version returned false.
  z.person_s = " (TIME)";
  z.common_counter();
//****** cgi or not *********************************************************
  if (2 > i_arg_sx.Length) {
   // Fewer than two arguments means CGI. A single argument names the system whose option file
   // <server path>/BIN/<server>_<system>.I is loaded; zero arguments is an error with rc 9.
   z.job_s = "CGI";
   if (1 == i_arg_sx.Length) {
    z.system_s = i_arg_sx[0];
    if (false == z.option(z.server_file_path()+z.DIR_S+"BIN"+z.DIR_S, z.server_name_s+"_"+z.system_s+".I")) {
     rc = 9;
     goto label_end2;
    }
   }//if (1 == i_arg_sx.Length) {
   if (0 == i_arg_sx.Length) {
    z.err_s = "ARG.Length=0";
    rc = 9;
    goto label_end2;
   }
   string pathinfo_s = Environment.GetEnvironmentVariable("PATH_INFO") ?? "";
   // Without PATH_INFO nothing is parsed and z.sw_cgi stays 0, so the rest runs as a command-line
   // job. A failed begin has already called z.cgi_abort, so it skips the error block.
   if ("" != pathinfo_s) {
    cgi_o = new ic_cgi(z);
    if (false == cgi_o.begin(pathinfo_s, i_arg_sx)) goto label_cgi;
   }//if ("" != pathinfo_s) {
  }//if (2 > i_arg_sx.Length) {
//****** argument ***********************************************************
  z.program_list_o = new ic_program_list(z);
 z.program_c = 'T';
  if (0 == z.sw_cgi) {
   if (0 < i_arg_sx.Length) z.lang_system_s = z.lang_s = i_arg_sx[0].ToUpper();
  }
  // Positional arguments: 0 language, 1 connect timeout (30 if z.to_int fails), 2 SQL timeout (600
  // likewise), 3 REAL or TEST, 4 system, 6 hour, 7 minute, 8 job code, 9 option and 10 client.
  if (1 < i_arg_sx.Length) if (false == z.to_int(ref z.timeout_connect, i_arg_sx[1], '+')) z.timeout_connect = 30;
  if (2 < i_arg_sx.Length) if (false == z.to_int(ref z.timeout_sql, i_arg_sx[2], '+')) z.timeout_sql = 600;
  if (3 < i_arg_sx.Length) z.test_s = i_arg_sx[3].ToUpper();
  if (4 < i_arg_sx.Length) z.system_s = i_arg_sx[4].ToUpper();
  if (6 < i_arg_sx.Length) z.hh_s = i_arg_sx[6].ToUpper();
  if (7 < i_arg_sx.Length) z.mm_s = i_arg_sx[7].ToUpper();
  // The job code is split into menu0 (4 characters, left-padded with 'Z' when shorter), menu1 and
  // menu2 (2 each) and an optional menu3. Example: "ABCD801234" gives ABCD, 80, 12 and 34 with
  // sw_menu3_b set; "AB" gives menu0 "ZZAB" and leaves the others at their defaults.
  if (8 < i_arg_sx.Length) {
   i = i_arg_sx[8].Length;
   if   (3 <  i) menu0_s = i_arg_sx[8].Substring(0, 4).ToUpper();
   else if (3 == i) menu0_s = "Z"+i_arg_sx[8].ToUpper();
   else if (2 == i) menu0_s = "ZZ"+i_arg_sx[8].ToUpper();
   else if (1 == i) menu0_s = "ZZZ"+i_arg_sx[8].ToUpper();
   if (5 < i) menu1_s = i_arg_sx[8].Substring(4, 2).ToUpper();
   if (7 < i) menu2_s = i_arg_sx[8].Substring(6, 2).ToUpper();
   if (9 < i) {
    menu3_s = i_arg_sx[8].Substring(8, 2).ToUpper();
    sw_menu3_b = true;
   }
   z.jobg_job_s = i_arg_sx[8];
  }
  if (9 < i_arg_sx.Length) opt_s = i_arg_sx[9].ToUpper();
  // The first character of argument 10 is dropped to get the client name; "-" means no client.
  if (10 < i_arg_sx.Length) if ("-" != i_arg_sx[10]) {
   client_s = i_arg_sx[10].Substring(1).ToUpper();
   z.trace_s = "_TRACE_"+client_s+".TXT";
  }
  z.path_s = z.server_tmp_path();
  if (0 != z.change_dir(z.path_s)) {
   rc = 9;
   goto label_end2;
  }
//****** job, option ********************************************************
  if (0 == z.sw_cgi) {
   z.job_s = menu0_s+menu1_s+menu2_s+menu3_s;
   jobg_s = z.job_s;
   // Anything other than REAL runs as TEST.
   if ("REAL" != z.test_s) z.test_s = "TEST";
   time_job_s = z.hh_s+"-"+z.mm_s;
   if (false == z.option(z.server_file_path()+z.DIR_S+"BIN"+z.DIR_S, z.server_name_s+"_"+z.system_s+".I")) {
    rc = 9;
    goto label_end2;
   }
  } else {//if (0 == z.sw_cgi) {
   // In CGI mode, z.job_s holds a 10-character code already checked by ic_cgi.job, so these
   // substrings are in range. TEST requests run with TRACE and REAL ones with ONE.
   menu0_s = z.job_s.Substring( 0, 4);
   menu1_s = z.job_s.Substring( 4, 2);
   menu2_s = z.job_s.Substring( 6, 2);
   menu3_s = z.job_s.Substring( 8, 2);
   sw_menu3_b = true;
   opt_s = ("TEST" == z.test_s) ? "TRACE" : "ONE";
   jobg_s = z.job_s;
  }
//****** program ************************************************************
  if (false == z.program_o.read_etc()) {
   rc = 9;
   goto label_end2;
  }
//****** trace ***************************************************************
  if (("TRACE" == opt_s) || ("TEST" == z.test_s)) {
   z.sw_trace_s = "1";
   z.trace(0, "TIME_TRACE("+z.job_s+")");
  }
//****** option **************************************************************
  if (z.equal(opt_s, "ALL", "AT")) step_s = ">";
  else if (z.equal(opt_s, "ONE", "TRACE")) step_s = "";
  else {
   // Any option not matched above ends in the error block; TIME and RUN are reported as a status
   // error.
   if (z.equal(opt_s, "TIME", "RUN")) {
    z.err_s = "STATUS("+opt_s+") NG";
    step_s = "*";
   }
   else if ("START_TIME" == opt_s)         z.err_s = "[START TIME < NOW+2]";
   else                                    z.err_s = "OPTION("+opt_s+") NG";
   goto label_end;
  }
//****** read menu *************************************************************
  if (menu1_s[0] < '5') z.err_s = "menu1<'50'";
  else {
   // Runs only when menu1 starts with '5' or above, and quotes are doubled in every value placed
   // in the SQL. step_s comes before '=' in the ZZZZ_MENU3 test: '>' makes '>=' (this step and all
   // later ones) and '' makes '=' (this step only). Without menu3, all steps above '00' are
   // selected. TRACE drops the ZZZZ_TEST filter; otherwise rows with a blank ZZZZ_TEST are taken,
   // plus rows marked TEST in test mode.
   work_s = "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM "+z.sql_o.m_real_dbo_zzzz()+"_I_MENU_TABLE "+
    "WHERE ZZZZ_LANG='"+z.lang_system_s.Replace("'", "''")+"' "+
    "AND ZZZZ_MENU0='"+menu0_s.Replace("'", "''")+"' AND "+
    " ZZZZ_MENU1='"+menu1_s.Replace("'", "''")+"' AND "+
    " ZZZZ_MENU2='"+menu2_s.Replace("'", "''")+"' AND "+
    " ZZZZ_MENU3"+((true == sw_menu3_b) ? step_s+"='"+menu3_s.Replace("'", "''")+"' " : ">'00'")+
    (("TRACE" == opt_s) ? "" : " AND ZZZZ_TEST IN(' '"+(("TEST" == z.test_s) ? ",'TEST')" : ")"))+
    " AND Z_CANCEL IS NULL ORDER BY ZZZZ_MENU3";
   // The loop reads menu_a as alternating MENU3 and MENU values, matching the two selected
   // columns, so it steps by two.
   if (0 == z.sql_o.sql_dbo_zzzz(menu_a, work_s)) {
    if (0 == z.db_record_cnt) z.err_s = "JOB NOT FOUND("+z.job_s+")";
    else {
     z.program_list_o.add_last();
     for (i = 0; menu_a.Count > i; i++, i++) {
      // Each step replaces the last program-list entry with a fresh one, logs START, loads the
      // program, runs its BEGIN section and logs STOP. The BEGIN message is sent only before the
      // first step.
      z.begin_time_s = z.datetime(DateTime.Now, 0);
      z.program_list_o.del_last();
      z.program_list_o.add_last();
      z.real_test_s = z.test_s;
      z.job_s = menu0_s+menu1_s+menu2_s+menu_a[i];
      z.job_name_s = (string)menu_a[i+1];
      if ("" == z.jobg_begin_job_s) {
       z.jobg_begin_job_s = z.job_s;
       z.jobg_begin_menu_s = z.job_name_s;
      }
      z.update_time("RUN", "");
      if (true == job1_b) {
       job1_b = false;
       z.time_send("", z.jobg_job_s, "BEGIN", opt_s);
      }
      z.insert_time_log("", z.job_s, "START", z.job_name_s);
      if (false == z.read_program()) goto label_end;
      if (false == z.program_o.fetch()) goto label_end;
//*****************************************************************************
      if (0 != z.program_o.section("BEGIN", z.program_o.BEGIN)) goto label_end;
      z.use_job(1);
//*****************************************************************************
      z.insert_time_log(z.begin_time_s, z.job_s, "STOP", z.job_name_s);
      // Only ALL and AT go on to the next row; other options run the first row alone.
      if (("ALL" != opt_s) && ("AT" != opt_s)) break;
     }//for (i = 0; menu_a.Count > i; i++, i++) {
     // On success the group job code is restored, END is sent, and control jumps past the error
     // block.
     z.job_s = jobg_s;
     z.update_time("", "");
     z.time_send(z.jobg_begin_time_s, z.job_s, "END", opt_s);
     z.err_s = "";
     goto label_cgi;
    }//if (0 == z.db_record_cnt) {
   }//if (0 == z.sql_dbo_zzzz(menu_a, work_s)) {
  }//if (menu1_s[0] < '5') {
//****** jump ******************************************************************
  label_end:;
//****** error *****************************************************************
  z.end_time_s = z.datetime(DateTime.Now, 0);
  // The three error texts are joined and fitted to 200 characters before they are stored, traced
  // and sent.
  err_sub_s = z.set_form_length(z.err_s+" "+z.err2_s+" "+z.err3_s, 200);
  z.update_time("ERROR", err_sub_s);
  end_s = net_send_s = "ERROR";
  z.trace(1, "(ERROR):"+err_sub_s);
  z.time_send(z.jobg_begin_time_s, z.job_s, "ERROR", err_sub_s);
//****** net send error ******************************************************
  label_cgi:;
  if ("" != client_s) {
   if ("ERROR" != end_s) z.err_s = z.err2_s = z.err3_s = "";
   // The result goes to the client through the MSG command. '>', '<', '|', '&', '^', '%' and '"'
   // are replaced by '?' and the text is cut to 120 characters before z.command runs it. On
   // success the error texts are cleared and err_sub_s stays empty.
   work_s = "MSG * /SERVER:"+client_s+" /TIME:0 "+net_send_s+" "+time_job_s+
    " "+z.job_s+" "+err_sub_s;
   work_s=work_s.Replace('>', '?').Replace('<', '?').Replace('|', '?').Replace('&', '?').Replace('^', '?').Replace('%', '?').Replace('"', '?');
   if (120 < work_s.Length) work_s = work_s.Substring(0, 120);
   z.command(work_s);
  }//if ("" != client_s) {
  label_end2:;
  // rc is set only by the setup failures that jump straight here, so only those are written to
  // ERROR_<job>.TXT; errors recorded at label_end are not.
  if (0 != rc) z.log_file(0, "ERROR("+z.job_s+")"+z.err_s, "ERROR_"+z.job_s+".TXT");
 }//if (false == ic_version.version("TIME", i_arg_sx)) {
  z.cgi_end();
 }//static void Main(string[] i_arg_sx) {
}
