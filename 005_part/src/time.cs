/*
 * Runs a chain of job steps that is picked either from command-line arguments or, when PATH_INFO
 * is set, from a web request that ic_cgi parses. Main builds a ten-character job key from menu
 * parts, queries the menu table for the matching steps, and runs each one through the shared ic_z
 * object: it reads the program, runs its BEGIN section and logs start and stop times. All state
 * flows through the static z, so error text, job key, language and test mode set by one step are
 * seen by every later one. Failures jump to L0, which records ERROR status; L1 can send a console
 * message to a client; L2 writes an error file for setup failures and closes the CGI output. ic_db
 * holds SQL text fragments for each database kind, ic_dir and ic_dir_dir step through files or
 * subdirectories after open, and ic_read reads text lines.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Main's labelled sections share these static fields, so a value set before a goto is still
/// visible at L0, L1 and L2.
/// </summary>
class time
{
/// <summary>
/// One buffer is reused, first for the menu SELECT text and later for the MSG command line.
/// </summary>
private static   string         work_s;
private static   ic_cgi         cgi_o;

public time() {}
/// <summary>
/// This is the single ic_z instance; ic_cgi and the program list receive this same object, so what
/// one of them sets in it is seen by Main.
/// </summary>
private static   ic_z           z           = new ic_z();
/// <summary>
/// Filled by the menu query with alternating values: a MENU3 code, then its menu name, so the step
/// loop advances by two.
/// </summary>
private static   ArrayList      menu_a      = new ArrayList();
private static   int            i           = 0;
private static   int            rc          = 0;
/// <summary>
/// Set when a menu3 part is known (a job argument of ten or more characters, or any CGI call); it
/// switches the MENU3 filter from "above '00'" to a comparison against menu3_s.
/// </summary>
private static   bool           sw_menu3_b  = false;
/// <summary>
/// The whole job-group key, written back into z.job_s after the step loop so END status and
/// messages name the group, not the last step.
/// </summary>
private static   string         jobg_s      = String.Empty;
/// <summary>
/// Placed before '=' in the MENU3 filter: "&gt;" yields "&gt;=" so ALL/AT run from the given step
/// onward, and empty yields "=" so ONE/TRACE match just that step.
/// </summary>
private static   string         step_s      = String.Empty;
// default-value
private static   string         menu0_s     = "????";
private static   string         menu1_s     = "??";
private static   string         menu2_s     = "??";
private static   string         menu3_s     = "  ";        // 2014/12/03
/// <summary>
/// With no option argument a batch run takes every step it finds.
/// </summary>
private static   string         opt_s       = "ALL";
/// <summary>
/// Set to "ERROR" at L0; L1 clears the error texts only when it is still not "ERROR".
/// </summary>
private static   string         end_s       = " ";
/// <summary>
/// Stays empty unless argument 10 names a client; L1 sends a message only when it is non-empty.
/// </summary>
private static   string         client_s    = String.Empty;
/// <summary>
/// First word of the client message: "End" on success, "ERROR" after L0.
/// </summary>
private static   string         net_send_s  = "End";
/// <summary>
/// Hours and minutes from arguments 6 and 7, joined as "hh-mm" for the client message.
/// </summary>
private static   string         time_job_s  = "??-??";

/// <summary>
/// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'K becomes
/// O''K; null becomes an empty string.
/// </summary>
private static string sql_quote( string i_s ) {
	return ( null == i_s ) ? String.Empty : i_s.Replace( "'", "''" );
}

static void Main ( string[] i_arg_sx )
{
	string          a = String.Empty;
	bool            j = true;
	// Start time of the whole group, passed later to the END or ERROR status send.
	z.jobg_begin_time_s = z.datetime( System.DateTime.Now, 0 );

	// When ic_version.version returns true for these arguments, the CGI output is closed and Main
	// stops before any job work.
	if ( ic_version.version( "TIME", i_arg_sx ) )	// 2014/12/03
	{
		z.cgi_end();
		return;
	}

	z.person_s = " (TIME)";
	z.common_counter();
	//========================
	// ARG.Length<2  -> cgi
	//        >=2    -> Batch
	// 2014/12/03
	//========================
	// CGI.ARG
	//    1     システム
	if ((2 > i_arg_sx.Length) ) {
		z.job_s = "CGI";
		if (( i_arg_sx.Length == 1 )) {
			z.system_s = i_arg_sx[0];
			// The option file is BIN under the server path, named server name, "_", system, ".I";
			// if it can't be loaded, rc 9 goes straight to L2 and no ERROR status is written.
			if (( ! z.option( z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S,
			             z.server_name_s + "_" + z.system_s + ".I" ) ))
			{
				rc = 9; goto L2;	// ERR-STOP
			}
		}
		// With no argument at all there is no system name, so the run stops with rc 9.
		if (( i_arg_sx.Length==0 )) {
			z.err_s = "ARG.Length=0";
			rc = 9; goto L2;		// ERR-STOP
		}
		string    v = System.Environment.GetEnvironmentVariable("PATH_INFO");
		// Only a PATH_INFO that is set and differs from the empty string is treated as a web call;
		// ic_cgi.begin then sets z.sw_cgi, which decides below whether the job comes from the
		// arguments or from the request.
		if (( ! String.IsNullOrEmpty( v ) )) {		// CGI
			cgi_o = new ic_cgi(z);
			if (( ! cgi_o.begin( v, i_arg_sx ) )) {
				goto L1;					// ERR-END
			}
		}
	}
	// From here batch and web runs share the same path; z.sw_cgi tells them apart.
	z.program_list_o = new ic_program_list( z );
	z.program_c = 'T';
	// In batch mode argument 0 is the language; in a web run argument 0 was the system name and
	// the language came from PATH_INFO.
	if (( z.sw_cgi == 0 ) && ( 0 < i_arg_sx.Length)) {		// 2014/12/03
		z.lang_s = z.lang_system_s = i_arg_sx[0].ToUpper();		// 2014/12/15
	}
	// Argument 1 is the connect timeout; if to_int does not accept it, 30 is used.
	if (( 1 < i_arg_sx.Length ) && ( ! z.to_int( ref z.timeout_connect, i_arg_sx[1], '+'))) {
		z.timeout_connect = 30;
	}
	// Argument 2 is the SQL timeout; if to_int does not accept it, 600 is used.
	if (( 2 < i_arg_sx.Length ) && ( ! z.to_int( ref z.timeout_sql, i_arg_sx[2], '+'))) {
		z.timeout_sql = 600;
	}
	if (( 3 < i_arg_sx.Length )) {
		z.test_s = i_arg_sx[3].ToUpper();
	}
	if (( 4 < i_arg_sx.Length )) {
		z.system_s = i_arg_sx[4].ToUpper();
	}
	if (( 6 < i_arg_sx.Length )) {
		z.hh_s = i_arg_sx[6].ToUpper();
	}
	if (( 7 < i_arg_sx.Length )) {
		z.mm_s = i_arg_sx[7].ToUpper();
	}
	// Argument 8 is split into menu parts by position: characters 0-3 give menu0 (shorter values
	// are padded on the left with Z up to four), 4-5 menu1, 6-7 menu2 and 8-9 menu3. Example
	// "ACCP800012" gives "ACCP", "80", "00", "12" and sets sw_menu3_b; "AB" gives "ZZAB" and
	// leaves the other parts at their "??" defaults.
	if (( 8 < i_arg_sx.Length )) {
		i = i_arg_sx[8].Length;
		if (( 3 < i )) {
			menu0_s = i_arg_sx[8].Substring( 0, 4 ).ToUpper();
		}
		else if ( i == 3 ) {
			menu0_s = "Z" + i_arg_sx[8].ToUpper();
		}
		else if ( i == 2 ) {
			menu0_s = "ZZ" + i_arg_sx[8].ToUpper();
		}
		else if ( i == 1 ) {
			menu0_s = "ZZZ" + i_arg_sx[8].ToUpper();
		}
		// These checks use the raw argument length i, not the padded menu0 length, so a value of
		// five characters sets only menu0.
		if (( 5 < i )) {
			menu1_s = i_arg_sx[8].Substring( 4, 2 ).ToUpper();
		}
		if (( 7 < i )) {
			menu2_s = i_arg_sx[8].Substring( 6, 2 ).ToUpper();
		}
		if (( 9 < i )) {
			menu3_s     = i_arg_sx[8].Substring( 8, 2 ).ToUpper();
			sw_menu3_b  = true;
		} 
		// The raw argument is kept as given and is used as the job name in the BEGIN status send.
		z.jobg_job_s = i_arg_sx[8];				// 2014/04/18
	}
	if (( 9 < i_arg_sx.Length )) {
		opt_s = i_arg_sx[9].ToUpper();
	}
	//job_s[10]を再利用する
	if (( 10 < i_arg_sx.Length ) && ( "-" != i_arg_sx[10] )) {
		client_s = i_arg_sx[10].Substring(1).ToUpper();
		z.trace_s = "_TRACE_"+client_s+".TXT";
	}
	// Work continues in the server temp directory; a change_dir failure ends with rc 9.
	z.path_s = z.server_tmp_path();
	if (( z.change_dir( z.path_s ) != 0 )) {
		rc = 9; goto L2;
	}
	if (( z.sw_cgi == 0 )) {
		// In batch mode the key is the four parts joined, e.g. "ACCP"+"80"+"00"+"  " gives
		// "ACCP8000  " when no menu3 was given; any test value other than REAL is forced to TEST.
		jobg_s = z.job_s = menu0_s + menu1_s + menu2_s + menu3_s;
		if ( "REAL" != z.test_s ) {					// 2014/12/08
			z.test_s = "TEST";						// DEFAULT
		}
		time_job_s = z.hh_s + "-" + z.mm_s;
		if (( ! z.option( z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S,
		                  z.server_name_s + "_" + z.system_s + ".I" ) ))
		{												// z.job_sが必要
			rc = 9; goto L2;							// ERR-STOP
		}
	}
	else {												// CGI
		// The key has already passed ic_cgi.job, which needs exactly ten characters, so these four
		// substrings cover it fully.
		menu0_s = z.job_s.Substring(0,4);
		menu1_s = z.job_s.Substring(4,2);
		menu2_s = z.job_s.Substring(6,2);
		menu3_s = z.job_s.Substring(8,2);
		sw_menu3_b  = true;
		// A web call runs only the named step: ONE in real mode, TRACE in test mode.
		opt_s = ("TEST" == z.test_s ? "TRACE" : "ONE");
		jobg_s = z.job_s;
	}
	if (( ! z.program_o.read_etc() )) {
		rc = 9; goto L2;								// ERR-STOP
	}
	// Tracing is turned on for the TRACE option and for every TEST run, and the first trace line
	// names the job key.
	if (( "TRACE" == opt_s ) 
	||  ( "TEST"  == z.test_s ))
	{
		z.sw_trace_s = "1";
		z.trace( 0, "TIME_TRACE("+z.job_s+")" );
	} 

	// The option picks step_s by the names passed to z.equal; every other option sets an error
	// text and jumps to L0 before any query.
	if ( z.equal( opt_s, "ALL", "AT" ) ) {					// 2014/12/03
		step_s = ">";
	}
	else if ( z.equal( opt_s, "ONE", "TRACE" ) ) {
		step_s = string.Empty;
	}
	else {
		if ( z.equal( opt_s, "TIME", "RUN" ) ) {
			z.err_s		= "STATUS(" + opt_s + ") NG";
			step_s		= "*";
		}
		else if ( "START_TIME" == opt_s ) {		// 2017/09/02 NextStartTimeはJOBWAITでチェック(STARTTIMEでなく)
			z.err_s = "[START TIME < NOW+2]";

		}
		else {
			z.err_s = "OPTION("+opt_s+") NG";
		}
		goto L0;
	}
	// Only menu1 values starting at '5' are looked up; e.g. "40" sets an error and falls through
	// to L0, while "80" goes on to the query.
	if (( menu1_s[0] < '5' )) {		//prog
		z.err_s = "menu1<'50'";
	} else {
		// The query returns MENU3 and menu name pairs for this language and menu prefix. Example:
		// ALL with menu3 "12" gives ZZZZ_MENU3>='12'. TRACE drops the ZZZZ_TEST filter; otherwise
		// only blank-test rows, plus 'TEST' rows in test mode, are taken. Cancelled rows are left
		// out and ORDER BY makes the steps run in ascending MENU3 order.
		work_s
		= "SELECT ZZZZ_MENU3,ZZZZ_MENU FROM "									// 2015/01/23
		+ z.sql_o.m_real_dbo_zzzz()+"_I_MENU_TABLE "
		+ "WHERE ZZZZ_LANG='"+sql_quote(z.lang_system_s)+"' "							// 2014/11/06
		+ "AND ZZZZ_MENU0='"+sql_quote(menu0_s)+"' "
		+ "AND  ZZZZ_MENU1='"+sql_quote(menu1_s)+"' "
		+ "AND  ZZZZ_MENU2='"+sql_quote(menu2_s)+"' "
		+ "AND  ZZZZ_MENU3"
		+ (( ! sw_menu3_b ) ? ">'00'" : step_s + "='"+sql_quote(menu3_s)+"' ")
		+ ("TRACE" == opt_s ? String.Empty : " AND ZZZZ_TEST IN(' '"				// 2013/11/18
		+ (("TEST" == z.test_s) ? ",'TEST')" : ")"))						// 2013/09/15 <>'TEST'は取得しない
		+ " AND Z_CANCEL IS NULL ORDER BY ZZZZ_MENU3"			// 2017/01/25
		;

		// A non-zero result from the query ends at L0.
		if (( z.sql_o.sql_dbo_zzzz( menu_a, work_s ) != 0 )) {
			goto L0;
		}
		// No rows sets an error text, and control falls through to L0.
		if (( z.db_record_cnt==0 )) {
			z.err_s = "JOB NOT FOUND("+z.job_s+")";
		}
		else {
			// Pairs with the del_last at the top of each pass, which removes the entry added
			// before it, so each step replaces the last program-list entry.
			z.program_list_o.add_last( );
			i = 0;
			while( menu_a.Count > i ) {
				z.begin_time_s = z.datetime( System.DateTime.Now, 0 );
				z.program_list_o.del_last( );
				z.program_list_o.add_last( );
				z.real_test_s  = z.test_s;			// 2014/11/08
				// The step key is the group prefix plus this row's MENU3; the following element is
				// its menu name.
				z.job_s		   = menu0_s+menu1_s+menu2_s+menu_a[i];
				z.job_name_s   = (string)menu_a[i+1];
				// The first step actually started is recorded once for the whole group.
				if (( String.Empty == z.jobg_begin_job_s )) {	// 2015/12/02
					z.jobg_begin_job_s  = z.job_s;
					z.jobg_begin_menu_s = z.job_name_s;
				}
				z.update_time( "RUN", String.Empty );		// start run time
				// BEGIN is sent only once, on the first step, after that step's run time is
				// written.
				if ( j ) {
					j = false;
					z.time_send( "", z.jobg_job_s, "BEGIN", opt_s );		// 2014/12/02
				}										// z.job_name_s may be Empty
				z.insert_time_log( String.Empty, z.job_s, "START", z.job_name_s );		// 2015/12/02
				// Each step reads its program, fetches it and runs its BEGIN section; any failure
				// ends the group at L0, so later steps are not run.
				if (( ! z.read_program( ) )) {			// Read prog_I_PRG4054
					goto L0;							// goto ERR-STOP
				}
				if (( ! z.program_o.fetch() )) {
					goto L0;							// goto ERR-STOP
				}
				if (( 0 != z.program_o.section( "BEGIN", z.program_o.BEGIN ))) {
					goto L0;							// goto ERR-STOP
				}
				z.use_job( 1 );							// 0=NoPrint 1=Do-Print(END prog is "PRG10020")
				z.insert_time_log( z.begin_time_s, z.job_s, "STOP", z.job_name_s );		// 2015/12/02
				// ONE and TRACE stop after the first matching step; ALL and AT go on through every
				// row.
				if ( ! ( "ALL" == opt_s || "AT" == opt_s ) ) {		// 2014/12/03
					break;
				}
				i += 2;	// next job
			}
			// On success the group key is restored, the end time and END status are written, the
			// error text is cleared and L0 is skipped.
			z.job_s = jobg_s;							// to normal job
			z.update_time( String.Empty, String.Empty );			// End time
			z.time_send( z.jobg_begin_time_s, z.job_s, "END", opt_s );			// 2014/12/02 time_send/DATETIMEを使用しているのでSQL接続しているのでここに持ってくる
			z.err_s = String.Empty;
			goto L1; 
		}
	}

// Error path, reached by goto and by falling through from the menu1 and no-rows checks; the three
// error texts are joined and sized to 200 by set_form_length, and a is reused by L1 and L2.
L0:
	z.end_time_s  = z.datetime( System.DateTime.Now, 0 );
	a             = z.set_form_length( z.err_s+" "+z.err2_s+" "+z.err3_s, 200 );
	z.update_time( "ERROR", a );		//MNNTを使用しないように変更する 2013/09/15
	end_s		  = "ERROR";
	net_send_s    = "ERROR";
	z.trace( 1, "(ERROR):"+a );
	z.time_send( z.jobg_begin_time_s, z.job_s, "ERROR", a );		// 2014/12/02 time_send/DATETIMEを使用しているのでSQL接続しているのでここに持ってくる

// L1 is reached by success and by error; a stays empty on success, so the message then carries
// only status, time and job key.
L1:
	if (( String.Empty != client_s )) {
		if (( "ERROR" != end_s )) {
			z.err_s = z.err2_s = z.err3_s = String.Empty;
		}
		// Builds e.g. "MSG * /SERVER:PC1 /TIME:0 End 08-30 ACCP8000  " and replaces >, <, | and &
		// with '?' so these characters do not reach the command.
		work_s
		= "MSG * /SERVER:" + client_s + " /TIME:0 "
		+ net_send_s + " "
		+ time_job_s
		+ " " + z.job_s
		+ " " + a
		;
		//より使用不可文字は？に置換える 2013/09/15
		work_s = work_s.Replace('>','?').Replace('<','?').Replace('|','?').Replace('&','?');
		// The command line is cut to 120 characters.
		if (( 120 < work_s.Length )) {	// command max=127
			work_s = work_s.Substring(0,120);
		}
		z.command( work_s );
	}

// rc is non-zero only for setup failures set to 9 before the step loop, not for step errors
// handled at L0; cgi_end runs on every path.
L2:
	if (( 0 != rc )) {						// 2014/12/03
		z.log_file( 0, "ERROR("+z.job_s+")"+a, "ERROR_" + z.job_s + ".TXT" );
	}
	z.cgi_end();
}	// main
}	// time


//############################################################################
//		ic_cgi.cs
//############################################################################
public class ic_cgi
{
/// <summary>
/// The same ic_z instance Main uses, so the job key, test mode and language set here are read by
/// Main.
/// </summary>
private ic_z z;

public ic_cgi( ic_z i_o ) {
	z = i_o;
}

//*********************************
//  setup(cgi=>cmd)
//=>ARG/0=System
	public bool begin( string i_s, string[] i_arg_sx )
	{
		// begin returns true only when PATH_INFO and every input pair are accepted; each failure
		// calls cgi_abort with a reason and returns false.
		int             a, i;
		System.IO.StreamWriter      wr;

		// Only the first call writes the HTTP content-type header and the HTML head with colour
		// classes to an auto-flushed stdout, then sets sw_cgi to 1.
		if (( 0 == z.sw_cgi )) {
			z.sw_cgi = 1;
			wr = new System.IO.StreamWriter
			(
				System.Console.OpenStandardOutput()
			);
			wr.AutoFlush = true;
			System.Console.SetOut( wr );
			System.Console.WriteLine( "Content-Type: text/html;" );		// 2016/11/26
			System.Console.WriteLine( "" );
			System.Console.WriteLine( "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"" );
			System.Console.WriteLine( "\"http://www.w3.org/TR/html4/strict.dtd\">" );
			System.Console.WriteLine( "<html><head>" );
			System.Console.WriteLine( "<meta http-equiv=Content-Type content=\"text/html; charset=UTF-8\">" );
			System.Console.WriteLine( "<style type=\"text/css\"><!--" );
			System.Console.WriteLine( ".bold,.BOLD{font-weight:bold}" );
			System.Console.WriteLine( ".black,.BLACK{color:white;background:black}" );
			System.Console.WriteLine( ".silver,.SILVER{color:black;background:silver}" );
			System.Console.WriteLine( ".gray,.GRAY{color:white;background:gray}" );
			System.Console.WriteLine( ".white,.WHITE{color:black;background:white}" );
			System.Console.WriteLine( ".maroon,.MAROON{color:white;background:maroon}" );
			System.Console.WriteLine( ".red,.RED{color:white;background:red}" );
			System.Console.WriteLine( ".purple,.PURPLE{color:white;background:purple}" );	// 2014/12/03
			System.Console.WriteLine( ".fuchsia,.FUCHSIA{color:black;background:fuchsia}" );	// 2014/12/03
			System.Console.WriteLine( ".green,.GREEN{color:white;background:green}" );
			System.Console.WriteLine( ".lime,.LIME{color:black;background:lime}" );
			System.Console.WriteLine( ".olive,.OLIVE{color:white;background:olive}" );
			System.Console.WriteLine( ".yellow,.YELLOW{color:black;background:yellow}" );
			System.Console.WriteLine( ".navy,.NAVY{color:white;background:navy}" );
			System.Console.WriteLine( ".blue,.BLUE{color:white;background:blue}" );
			System.Console.WriteLine( ".teal,.TEAL{color:white;background:teal}" );
			System.Console.WriteLine( ".aqua,.AQUA{color:black;background:aqua}" );
			System.Console.WriteLine( "--></style>" );
		}
		// Holds the reason shown at L0 as "PATH_INFO(reason)"; it stays "???" when PATH_INFO has
		// no '.'.
		string             v   = "???";		// errmsg reason
		z.person_s = " (CGI)";
		if ( i_arg_sx.Length != 1 ) {
			z.cgi_abort( "(CGI) ....exe SYSTEM_NAME" );
			return false;
		}
		z.system_s = i_arg_sx[0].ToUpper();
		z.cgi_info_s = i_s;
		// The last path segment must read real_ or test_, a two-character language, '_', a
		// ten-character job and then the last '.'. Example "/cgi/real_EN_ACCP800012.html": w is 5,
		// x is 23 and w+18 is 23, so it passes; a shorter job puts the '.' too early and gives
		// "length".
		int              w = i_s.LastIndexOf( '/' );	// (0<=w<length)
		w++;									// (0<=w<length)
		int              x = i_s.LastIndexOf( '.' );	// (0<=x<length)
		// No '.' leaves every branch without a return, so control reaches L0.
		if (( -1 == x )) {
		}
		else if (( w + 18 > x )) {	// t / w / i+8 / i+8+10 / x / x+ |i_s|=length
		  	v = "length";
		}
		else {
			z.cgi_info_begin_s = i_s.Substring(      0, w+ 8 );
			z.cgi_info_job_s   = i_s.Substring( w+ 8,    10 ).ToUpper();
			z.cgi_info_end_s   = i_s.Substring( x          );
			// The segment prefix decides test mode: "real_" gives REAL and "test_" gives TEST.
			if (( "real_" == z.cgi_info_begin_s.Substring(w,5) )) {
				z.test_s = "REAL";
			}
			else if (( "test_" == z.cgi_info_begin_s.Substring(w,5) )) {
				z.test_s = "TEST";
			}
			else {
				v = "real/test";
				goto
L0;
			}
			if (( '_' != z.cgi_info_begin_s[w+7] )) {
				v = "not(_)";
			}
			else {
				// The language is the two characters after "real_" or "test_"; job() both checks
				// the ten-character key and stores it in z.job_s.
				z.lang_s = z.cgi_info_begin_s.Substring(w+5,2).ToUpper();
				if (( ! job( z.cgi_info_job_s ) )) {
					v = "JOB";
				}
				else {
					//********
					// input
					//********
					string             input_s = String.Empty;
					// GET input comes from QUERY_STRING; any other method reads CONTENT_LENGTH
					// characters from stdin.
					string             method_s= System.Environment.GetEnvironmentVariable("REQUEST_METHOD");
					if (( "GET" == method_s )) {
						input_s = System.Environment.GetEnvironmentVariable("QUERY_STRING");
					}
					else {					//post
						string         content_s = System.Environment.GetEnvironmentVariable("CONTENT_LENGTH");
						if (( String.Empty != content_s )) {	// 1行しかこない前提
							int         file_length = System.Convert.ToInt32( content_s );
							for ( a=0; a<file_length; a++ ) {
								input_s += String.Empty + (char)System.Console.Read();
							}
						}
					}
					if (( String.Empty != input_s )) {
						// Input is split into name=value pairs on '&'; name and value are each
						// percent-decoded, and any failure aborts the whole request.
						string[] name_value_sx = input_s.Split('&');
						string  name_s     = String.Empty;
						string  value_s    = String.Empty;
						for ( a=0; a<name_value_sx.Length; a++ ) {
							if (( ! z.name_value( ref name_s, ref value_s, name_value_sx[a] ) )) {
								z.cgi_abort( "NAME=VALUE["+name_value_sx[a]+"]" );		// 2014/06/02
								return false;
							}
							if (( ! decode( ref name_s, name_s ) )) {
								z.cgi_abort( "ENCODE NAME["+name_value_sx[a]+"]" );		// 2014/6/2
								return false;
							}
							if (( ! decode( ref value_s,value_s ) )) {
								z.cgi_abort( "ENCODE VALUE["+name_value_sx[a]+"]" );	// 2014/6/2
								return false;
							}
							// A decoded name without '=' is upper-cased and stored; a name holding
							// '=' is a comma list of name=value pairs, each split again and stored
							// as given.
							if (( -1 == name_s.IndexOf( '=' ) )) {
								if (( ! common_set( name_s.ToUpper(), value_s ) )) {
									return false;
								}
							}
							else {	// compoundName_s: sw_start=ACCP,sw_start_time=0800
								string[]  compound_name_sx = name_s.Split(',');
								for ( i=0; i<compound_name_sx.Length; i++ ) {
									z.name_value( ref name_s,
												  ref value_s,
												  compound_name_sx[i] );
									if (( ! common_set( name_s, value_s ) )) {
										return false;
									}
								}
							}
						}
					}
					return true;
				}
			}
		}
L0:
		z.cgi_abort( "PATH_INFO("+v+")" );
		return false;
	}

/// <summary>
/// "_JOB" must pass job() and then replaces z.job_s, so a request can name a different step than
/// PATH_INFO; every other name goes to z.common_set.
/// </summary>
private bool common_set( string i_name_s, string i_value_s ) {
	if (( "_JOB" == i_name_s )) {
		i_value_s = i_value_s.ToUpper();
		if (( ! job( i_value_s ) )) {
			z.cgi_abort( "_JOB["+i_value_s+"]" );
			return false;
		}
		z.job_s = i_value_s;
	
	}
	else {
		z.common_set( i_name_s, i_value_s );
	}
	return true;
}
// check return_code: false=NG true=OK
public bool job( string i_s ) {
	// A key is accepted only at exactly ten characters: not starting with W, X or Y, four letters
	// A-Z, then "80", then four digits. "ACCP800012" passes, "WXYZ800012" fails on W and
	// "ACCP700012" fails on "80". On success z.job_s is set as a side effect.
	int             a = 0;
	if (( 10 != i_s.Length )) {		// check length 10
		return false;
	}
	if (( 'V' < i_s[0]  &&  'Z' > i_s[0] )) {	// check W-Y
		return false;
	}
	for ( a=0; a<4; a++ ) {		// check first 4 char Alphabet
		if (( 'A' > i_s[a] || 'Z' < i_s[a] )) {
			return false;
		}
	}
	if (( '8' != i_s[4] || '0' != i_s[5]  )) {	// check 80
		return false;
	}
	for ( a=6; a<10; a++ ) {	// check last 4 char number
		if (( '0' > i_s[a] || '9' < i_s[a] )) {
			return false;
		}
	}
	z.job_s = i_s;
	return true;
}

//+=Space
//%0A=NewLine
//%22="		%23=#		%24=$	%25=%
//%26=&		%2A=*		%2B=+	%2F=/
//%2C=,		%3C=<		%3D==	%3E=>
//%3F=?
private bool decode( ref string o_s, string i_s ) {
// Decodes form text: '+' becomes space, %XX becomes one byte, other characters are cast to a byte;
// the bytes are read as UTF-8 and trimmed, e.g. "a+b%2Fc" gives "a b/c". A '%' with fewer than two
// characters after it returns false.
int             a   = 0;
int             i;
System.Text.Encoding eng = System.Text.Encoding.GetEncoding("UTF-8");	// UTF-8で変換する
ArrayList       di_a= new ArrayList();	// encoding list
while( a < i_s.Length ) {
	if (( i_s[a] != '%' )) {
		di_a.Add( (byte)((i_s[a] == '+' ) ? 0x20 : i_s[a])); a++;
	}
	else{
		a += 3;
		if (( a <= i_s.Length )) {
			di_a.Add( (byte)(Convert.ToInt32(i_s.Substring( (a-2),2 ),16)));
		}
		else {
			return false;
		}
	}
}
int             charCount = 0;
byte[] dist = new byte[di_a.Count];
for ( i=0; i<di_a.Count; i++ ) {
	dist[i]=(byte)(di_a[i]);
}
// The character count is taken first so the char array is sized exactly for GetChars.
charCount = eng.GetCharCount( dist, 0, dist.Length );
char[] chars = new char[charCount];
eng.GetChars( dist, 0, dist.Length, chars, 0 );
// 文字列を変換します。
o_s = new string(chars).Trim();
return true;
}

}	// ic_cgi
//############################################################################
//		ic_db.cs
//############################################################################
public class ic_db
{
// self connection
public string    m_test1_s     = null;
/// <summary>
/// db() joins the real or test first and second parts into qualified names; the other fields are
/// SQL text fragments that set() fills for one database kind.
/// </summary>
public string    m_test2_s     = null;
public string    m_real1_s     = String.Empty;
public string    w_real1_s     = String.Empty;
public string    w_test1_s     = String.Empty;
public string    m_real2_s     = String.Empty;
public string    w_real2_s     = String.Empty;
public string    w_test2_s     = String.Empty;
public string    link_s        = null;
public string    cursor1_s     = String.Empty;
public string    cursor2_s     = String.Empty;
public string    set1_s        = String.Empty;
public string    set2_s        = String.Empty;
public string    c_s           = String.Empty;
public string    e_s           = String.Empty;
public string    d_s           = String.Empty;
public string    from_dual_s   = String.Empty;
public string    date_value_s  = String.Empty;
public string    date_select_s = String.Empty;
public string    date8_select_s= String.Empty;
public string    substr_s      = String.Empty;
public string    lock1_s       = String.Empty;
public string    lock2_s       = String.Empty;
public string    v_s           = String.Empty;		// to = V_,@
public string    check1_type_s = String.Empty;
public string    ec_s          = String.Empty;
public string    sql_yyyymm_s  = String.Empty;
public string    sql_datetime_s = String.Empty;
public string    sql_null_s    = String.Empty;
public string    end_s     	   = String.Empty;     	// column end
public string    sql_length_s  = String.Empty;    	// blob byte-length
public string    admin_s       = String.Empty;       // default administrator
public string    ix_s          = String.Empty;			// idx-name="ix"+tablename+"0"
public string    found_s       = String.Empty;			// dbsqlcode=OK
public string    not_found_s   = String.Empty;			// dbsqlcode=NG
public string    n_s           = String.Empty;  // unicode
public string    grant_add_s   = String.Empty;
public string    sql_nchar_s   = String.Empty;
public string    sql_nvarchar_s= String.Empty;
public string    sql_varchar_s = String.Empty;
public string    oracle_s        = String.Empty;
public string    repeat_s      = String.Empty;

public ic_db() {}

/// <summary>
/// The second character of i_mw_s picks the m_ parts when it is 'M' and the w_ parts otherwise, and
/// a third character other than 'X' appends the permission text. Example after set("M","ABC",...):
/// db("XMA","REAL","IN","R","M") gives "I_ABC_REAL_MAST_R.DBO.R". In the other branch the first
/// character of i_inp_out_s is added as well.
/// </summary>
public string db( string i_mw_s, string i_real_test_s, string i_inp_out_s, string i_permission_s, string i_db_s )
{
	if ('M' == i_mw_s[1]) {		// zzzz
		return (( "REAL" == i_real_test_s ) ? m_real1_s : m_test1_s)
		+ (( "O" == i_db_s ) ? ( "DBO" ) 
				: (String.Empty))
		+ "_" + i_permission_s
		+ (( "REAL" == i_real_test_s ) ? m_real2_s : m_test2_s)
		+ ((i_mw_s[2] != 'X') ? (i_permission_s) : (String.Empty));
	}
	else {			// zzzx
		return (( "REAL" == i_real_test_s ) ? w_real1_s : w_test1_s )
		+ (( "O" == i_db_s ) ? (i_inp_out_s) : (String.Empty))
		+ "_" + i_permission_s
		+ (( "REAL" == i_real_test_s ) ? w_real2_s : w_test2_s )
		+ (((i_mw_s[2] != 'X') ? (i_permission_s + i_inp_out_s.Substring( 0, 1 )) : (String.Empty)));
	}
}

/// <summary>
/// Resets a few shared fragments, then fills the rest for "M", "O" or "I", and uses a NOW()-based
/// form for any other kind; it always returns 0. Fields a branch does not set, such as found_s,
/// keep the values from an earlier call.
/// </summary>
public int set( string i_db_s, string i_system_s,string i_db_soft_s )	// set(O)
{
check1_type_s  = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME";
from_dual_s    = String.Empty;
v_s            = "V_";						// subsys_PARAM 変数のV
e_s            = ";";						// SQL_END
d_s            = "D";						// OTOKEN    @OTOKEN
ix_s           = String.Empty;
sql_length_s   = "LENGTH";				// LOB-Lengthd
grant_add_s    = String.Empty;

oracle_s       = String.Empty;
if (( "M" == i_db_s )) {
	d_s            = "@";
	m_real1_s      = "I_"+i_system_s+"_REAL_MAST";
	m_real2_s      =".DBO.";
	m_test1_s      = "I_"+i_system_s+"_TEST_MAST";
	m_test2_s      = ".DBO.";
	w_real1_s      = "I_"+i_system_s+"_REAL_WORK";
	w_real2_s      = ".DBO.";
	w_test1_s      = "I_"+i_system_s+"_TEST_WORK";
	w_test2_s      = ".DBO.";
	link_s         = ".";
	c_s            = "+";
	end_s          = String.Empty;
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
	lock2_s        = String.Empty;
	sql_yyyymm_s   = "CONVERT(CHAR(6),GETDATE(),112)";
	sql_datetime_s = "DATETIME";
	sql_null_s     = "NULL";
	sql_nchar_s    = "NCHAR";
	sql_nvarchar_s = "NVARCHAR";
	sql_varchar_s  = "VARCHAR";
	admin_s        = "SA";
	found_s        = "M2714";
	not_found_s    = "M208";
	// grant_add_s gets "VIEW DEFINITION," unless the soft name starts with "M2000".
	if ( ! i_db_soft_s.StartsWith( "M2000" ) ) {	// MS SQL Server 2000 には _NBR　ない。そのため、DB権限ない
		grant_add_s    = "VIEW DEFINITION,";		// Only 2005 and later
	}
	sql_length_s   = "DATALENGTH";				// Length
	v_s            = "@";
	e_s            = String.Empty;
	n_s            = "N";							// for UNICODE
	repeat_s	   = "REPLICATE" ;
}
else if (i_db_s == "O") {
	m_real1_s      = "I_"+i_system_s+"_REAL_";
	m_real2_s      = ".";
	m_test1_s      = "I_"+i_system_s+"_TEST_";
	m_test2_s      = ".";
	w_real1_s      = "I_"+i_system_s+"_REAL_";
	w_real2_s      = ".";
	w_test1_s      = "I_"+i_system_s+"_TEST_";
	w_test2_s      = ".";
	link_s         = "..";
	c_s            = "||";
	end_s          = ";";
	ec_s           = ";";
	cursor1_s      = "CURSOR";
	cursor2_s      = "IS";
	set1_s         = String.Empty;
	set2_s         = ":=";
	from_dual_s    = "FROM DUAL";
	date_value_s   = "SYSDATE";
	date_select_s  = "to_char(sysdate,'YYYYMMDDHH24MISS')||'000'";
	date8_select_s = "to_char(sysdate,'YYYYMMDD')";
	substr_s       = "SUBSTR";
	lock1_s        = String.Empty;
	lock2_s        = " FOR UPDATE";
	sql_yyyymm_s   = "TO_CHAR(SYSDATE,'YYYYMM')";
	sql_datetime_s = "TIMESTAMP";
	sql_null_s     = "NULL";
	sql_nchar_s    = "NCHAR";
	sql_nvarchar_s = "NVARCHAR2";
	sql_varchar_s  = "VARCHAR2";
	admin_s        = "SYSTEM";
	n_s            = "N";							// for UNICODE
	
	oracle_s		 = "orcl";
	// oracle_s is "xe" only for "O10EX" and "orcl" for every other "O" soft name.
	if (("O10EX" == i_db_soft_s)) {		// 2014/09/20	O10EX追加
		oracle_s		= "xe";
	}
	repeat_s	   = "LPAD" ;

}
else if (i_db_s == "I") {
	ix_s           = "ix";
	m_real1_s      = "I_"+i_system_s+"_REAL_MAST";
	m_real2_s      = ".";
	m_test1_s      = "I_"+i_system_s+"_TEST_MAST";
	m_test2_s      = ".";
	w_real1_s      = "I_"+i_system_s+"_REAL_WORK";
	w_real2_s      = ".";
	w_test1_s      = "I_"+i_system_s+"_TEST_WORK";
	w_test2_s      = ".";
	link_s         = String.Empty;
	c_s            = "||";
	end_s          = ";";
	ec_s           = ";";
	cursor1_s      = "CURSOR";
	cursor2_s      = "IS";
	set1_s         = String.Empty;
	set2_s         = ":=";
	set1_s         = String.Empty;
	set2_s         = ":=";
	from_dual_s    = "FROM SYSIBM.SYSDUMMY1";
	date_value_s   = "CURRENT TIMESTAMP";
	date_select_s  = "CURRENT TIMESTAMP";
	date8_select_s = "("
					+"SUBSTR(CHAR(CURRENT DATE),1,4)"
					+"||SUBSTR(CHAR(CURRENT DATE),6,2)"
					+"||SUBSTR(CHAR(CURRENT DATE),9,2))";
	substr_s       = "SUBSTR";
	lock1_s        = String.Empty;
	lock2_s        = " FOR UPDATE WITH RS";
	sql_yyyymm_s   = "SUBSTR(CHAR(CURRENT DATE),1,4)"
					+"||SUBSTR(CHAR(CURRENT DATE),6,2)";
	sql_datetime_s = "TIMESTAMP";
	sql_null_s     = String.Empty;
	sql_nchar_s    = "CHAR";
	sql_nvarchar_s = "VARCHAR";
	sql_varchar_s  = "VARCHAR";
	admin_s        = "DB2ADMIN";
	n_s            = String.Empty;
	repeat_s	   = "REPEAT" ;
}
else {																// 2014/08/27
	m_real1_s      = "I_"+i_system_s+"_REAL_MAST";
	m_real2_s      = ".";
	m_test1_s      = "I_"+i_system_s+"_TEST_MAST";
	m_test2_s      = ".";
	w_real1_s      = "I_"+i_system_s+"_REAL_WORK";
	w_real2_s      = ".";
	w_test1_s      = "I_"+i_system_s+"_TEST_WORK";
	w_test2_s      = ".";
	link_s         = "..."; 	//postgreSQL
	c_s            = "||";
	end_s          = ";";
	ec_s           = ";";
	cursor1_s      = "CURSOR";
	cursor2_s      = "IS";
	set1_s         = String.Empty;
	set2_s         = ":=";
	date_value_s   = "NOW()";
	date_select_s  = "NOW()";
	date8_select_s = "("
					+"SUBSTR(CAST(NOW() AS CHAR(10)),1,4)"
					+"||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)"
					+"||SUBSTR(CAST(NOW() AS CHAR(10)),9,2))";
	substr_s       = "SUBSTR";
	lock1_s        = String.Empty;
	lock2_s        = " FOR UPDATE";
	sql_yyyymm_s   = "SUBSTR(CAST(NOW() AS CHAR(10)),1,4)"
					+"||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)";
	sql_datetime_s = "TIMESTAMP";
	sql_null_s     = String.Empty;
	sql_nchar_s    = "CHAR";
	sql_nvarchar_s = "VARCHAR";
	sql_varchar_s  = "VARCHAR";
	admin_s        = "postgres";
	n_s            = String.Empty;
	repeat_s	   = "REPEAT" ;
}
return 0;
}
}	// ic_db
//############################################################################
//		ic_dir.cs
//############################################################################
public class ic_dir {

private ic_z                    z;
/// <summary>
/// sw is 1 between a successful open and close; cnt is the next index into file_sx; dir is the
/// length of the directory prefix cut off each path.
/// </summary>
private int                     sw;
private int                     cnt;
private int                     dir;
private string[]                file_sx;
public  string                  file_s                  = String.Empty;
public  string                  last_write_time_s       = String.Empty;
public ic_dir( ic_z i_z ) {
	z = i_z;
}

/// <summary>
/// Returns the next file name relative to the opened directory along with its last write time; at
/// the end, or when not open, it closes and returns false.
/// </summary>
public bool next() {
	if (( 0 == sw  ||  cnt >= file_sx.Length )) {
		this.close();
		return false;
	}
	file_s = file_sx[cnt].Substring(dir);
	last_write_time_s = z.datetime(System.IO.Directory.GetLastWriteTime( file_sx[cnt] ),0);
	cnt                    ++;
	return true;
}

/// <summary>
/// A separator is added when missing so dir covers it, e.g. with DIR_S "/" the path "/tmp" becomes
/// "/tmp/", dir is 5, and "/tmp/a.txt" is returned as "a.txt". On an exception err_s is set and sw
/// stays 0.
/// </summary>
public bool open( string i_dir_s ) {
	this.close();
	if (( i_dir_s.Length == 0 || i_dir_s[i_dir_s.Length-1] != z.DIR_S[0] )) {
		i_dir_s = i_dir_s + z.DIR_S;
	}
	dir = i_dir_s.Length;
	try {
	  	file_sx = System.IO.Directory.GetFiles(i_dir_s, "*");
	}
	catch (System.Exception e) {
		z.err_s="dir("+i_dir_s+")"+e.Message;
		return false;
	}
	sw = 1; return true;
}

/// <summary>
/// Acts only when open, so calling it twice or before open does nothing.
/// </summary>
public void close() {
	if (sw != 0) {
		cnt = 0; sw = 0; dir = 0;
		file_sx.Initialize();
		file_s					= String.Empty;
		last_write_time_s		= String.Empty;
	}
}

}       // ic_dir
//############################################################################
//		ic_dir_dir.cs
//############################################################################
public class ic_dir_dir {

private ic_z                    z;
/// <summary>
/// Same roles as in ic_dir, with dir_sx holding the subdirectory paths.
/// </summary>
private int                     sw;
private int                     cnt;
private int                     dir;
private string[]                dir_sx;
public  string                  dir_s                   = String.Empty;

public ic_dir_dir( ic_z i_z ) {
	z = i_z;
}

/// <summary>
/// Returns the next subdirectory name relative to the opened directory; at the end, or when not
/// open, it closes and returns false.
/// </summary>
public bool next() {
	if (( 0 == sw || cnt >= dir_sx.Length )) {
		this.close();
		return false;
	}
	dir_s = dir_sx[cnt].Substring(dir);
	cnt++;
	return true;
}

/// <summary>
/// Works like ic_dir.open but lists only subdirectories.
/// </summary>
public bool open( string i_dir_s ) {
	this.close();
	if (( i_dir_s.Length == 0 || i_dir_s[i_dir_s.Length-1] != z.DIR_S[0] )) {
		i_dir_s = i_dir_s + z.DIR_S;
	}
	dir = i_dir_s.Length;
	try {
	  	dir_sx = System.IO.Directory.GetDirectories(i_dir_s,"*");
	}
	catch (System.Exception e) {
		z.err_s="dir_dir("+i_dir_s+")"+e.Message;
		return false;
	}
	sw = 1; return true;
}

public void close() {
	if (sw != 0) {
		cnt = 0; sw = 0; dir = 0;
		dir_sx.Initialize();
		dir_s = String.Empty;
	}
}

}       // ic_dir_dir
//############################################################################
//		ic_read.cs
//############################################################################
public class ic_read
{

private ic_z                    z;
/// <summary>
/// 1 after a successful open and 0 after close; read refuses to run while it is 0.
/// </summary>
private int                     sw;

private System.IO.FileStream      		    fs;
private System.IO.StreamReader                  stream_reader_o;
public string                   file_s = String.Empty;
public string                   data_s = String.Empty;

public ic_read( ic_z i_z ) {
	z = i_z;
}

// return: 0=NormalReturn / 1=EoF / 5=Error
public int read() {
	// Returns 0 with the line in data_s, 1 at end of file (data_s empty) or 5 when not open or on
	// an exception, which also closes the file. A line made of the single character 26 is skipped
	// by reading again.
	if (( 0 == sw )) {
		z.err_s = "read/Not Open";
		return  5;
	}
L0:
	try {
		data_s = stream_reader_o.ReadLine();
	}
	catch (System.Exception e) {
		z.err_s = "read("+file_s+")"+e.Message;
		this.close();
		return 5;
	}
	if ( data_s == null ) {
		data_s = String.Empty;
		z.err_s = "read("+file_s+")At End";
		return 1;
	}

	if (( 1 == data_s.Length && 26 == data_s[0] )) {	// |KAIGYO|EOF|
		goto L0;
	}

	return 0;
}

/// <summary>
/// Fails while a file is open or when z.encoding returns null; the file is opened read-only with
/// FileShare.ReadWrite so other processes can keep it open for writing.
/// </summary>
public bool open( string i_file_s, string i_encoding_s ) {
	if ( sw == 1 ) {
		z.err_s = "read("+file_s+")/Already open";
		return false;
	}
	file_s = i_file_s;
	System.Text.Encoding	enc_o = z.encoding( i_encoding_s );
	if (( null == enc_o )) {
		return false;
	}
	try {
		fs = System.IO.File.Open( file_s, System.IO.FileMode.Open,
								  System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite );
		stream_reader_o 	= new System.IO.StreamReader( fs, enc_o);
	}
	catch (System.Exception e) {
		z.err_s = "read("+file_s+")"+e.Message;
		this.close();
		return false;
	}
	sw = 1;
	return true;
}

public void close() { 
	// Reader and stream are closed in separate try blocks so an exception from one still lets the
	// other close, and sw always ends at 0.
	try {                
		if (( stream_reader_o != null )) { 
			stream_reader_o.Close(); 
			stream_reader_o = null; 
		} 
	} catch (System.Exception) {}
	try {                
		if (( fs != null )) { 
			fs.Close(); 
			fs = null; 
		} 
	} catch (System.Exception) {}
	sw = 0; 
}
}       // ic_read
