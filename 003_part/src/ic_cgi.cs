/*
 * Turns a CGI request into job settings on the shared ic_z object. begin writes the HTTP header
 * and HTML head once and takes the system name from its single argument. It then parses the last
 * segment of PATH_INFO into a real/test mode, a two-letter language and a ten-character job code,
 * which job checks. Next it reads the query from QUERY_STRING or the request body. Each name=value
 * pair is percent-decoded by decode and passed to common_set, which handles _JOB itself and hands
 * every other name to z.common_set.
 */
using System;
using System.Collections;

public class ic_cgi {
 public bool begin(string i_s, string[] i_arg_sx) {
//*****************************************************************************
//*      CGI 1
//*****************************************************************************
  string value_s = "";
  int i = 0;
  string[] work_sx, work2_sx;
  string name_s = "", decode_s = "";
  // z.sw_cgi guards the header so that a second call does not print the Content-Type line again;
  // the new writer autoflushes, so each line reaches standard output as soon as it is written.
  if (0 == z.sw_cgi) {
   z.sw_cgi = 1;
   System.IO.StreamWriter writer =
    new System.IO.StreamWriter(Console.OpenStandardOutput());
   writer.AutoFlush = true;
   Console.SetOut(writer);
   Console.WriteLine("Content-Type: text/html;");
   // The empty line ends the HTTP headers; everything after it is page body.
   Console.WriteLine("");
   Console.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"");
   Console.WriteLine("\"http://www.w3.org/TR/html4/strict.dtd\">");
   Console.WriteLine("<html><head>");
   Console.WriteLine("<meta http-equiv=Content-Type content=\"text/html; charset=UTF-8\">");
   Console.WriteLine("<style type=\"text/css\"><!--");
   Console.WriteLine(".bold,.BOLD{font-weight:bold}");
   Console.WriteLine(".black,.BLACK{color:white;background:black}");
   Console.WriteLine(".silver,.SILVER{color:black;background:silver}");
   Console.WriteLine(".gray,.GRAY{color:white;background:gray}");
   Console.WriteLine(".white,.WHITE{color:black;background:white}");
   Console.WriteLine(".maroon,.MAROON{color:white;background:maroon}");
   Console.WriteLine(".red,.RED{color:white;background:red}");
   Console.WriteLine(".purple,.PURPLE{color:white;background:purple}");
   Console.WriteLine(".fuchsia,.FUCHSIA{color:black;background:fuchsia}");
   Console.WriteLine(".green,.GREEN{color:white;background:green}");
   Console.WriteLine(".lime,.LIME{color:black;background:lime}");
   Console.WriteLine(".olive,.OLIVE{color:white;background:olive}");
   Console.WriteLine(".yellow,.YELLOW{color:black;background:yellow}");
   Console.WriteLine(".navy,.NAVY{color:white;background:navy}");
   Console.WriteLine(".blue,.BLUE{color:white;background:blue}");
   Console.WriteLine(".teal,.TEAL{color:white;background:teal}");
   Console.WriteLine(".aqua,.AQUA{color:black;background:aqua}");
   Console.WriteLine("--></style>");
  }
  // Stays "???" when PATH_INFO has no '.'; each later check that fails replaces it with its own
  // reason, and L6 reports it.
  string error_cgi_s = "???";
//****** argment ************************************************************
  z.person_s = " (CGI)";
  // CGI mode accepts exactly one argument, the system name.
  if (1 != i_arg_sx.Length) {
   z.cgi_abort("(CGI) ....exe SYSTEM_NAME");
   return false;
  }
  z.system_s = i_arg_sx[0].ToUpper();
//*****************************************************************************
  z.cgi_info_s = i_s;
  // u is the index just past the last '/', or 0 when there is none, and u1 is the last '.'. At
  // least 18 characters must come before the dot: 5 for the mode, 2 for the language, 1 underscore
  // and 10 for the job. Example: "/test_JA_ABCD801234.html" gives u=1 and u1=19, mode TEST,
  // language JA, job ABCD801234, cgi_info_begin_s "/test_JA_" and cgi_info_end_s ".html".
  int u = i_s.LastIndexOf('/');
  u++;
  int u1 = i_s.LastIndexOf('.');
  if (-1 == u1) goto L6;
  if (u + 18 > u1) { error_cgi_s = "length"; goto L6; }
    z.cgi_info_begin_s = i_s.Substring(0, u + 8);
    z.cgi_info_job_s = i_s.Substring(u + 8, 10).ToUpper();
    z.cgi_info_end_s = i_s.Substring(u1);
    if (z.cgi_info_begin_s.Substring(u, 5) == "real_") z.test_s = "REAL";
    else if (z.cgi_info_begin_s.Substring(u, 5) == "test_") z.test_s = "TEST";
    else { error_cgi_s = "real/test"; goto L6; }
    if (z.cgi_info_begin_s[u+7] != '_') { error_cgi_s = "not(_)"; goto L6; }
    z.lang_s = z.cgi_info_begin_s.Substring(u+5,2).ToUpper();
    // When the code passes, job also stores it in z.job_s.
    if (!job(z.cgi_info_job_s)) { error_cgi_s = "JOB"; goto L6; }
//*****************************************************************************
   string query_string_s = "";
   // Any method other than GET is read as a body of CONTENT_LENGTH characters from standard input.
   // A null CONTENT_LENGTH passes the "" test, and Convert.ToInt32 turns null into 0, so nothing
   // is read.
   string request_method_s = Environment.GetEnvironmentVariable("REQUEST_METHOD");
   if ("GET" == request_method_s)
    query_string_s = Environment.GetEnvironmentVariable("QUERY_STRING") ?? "";
   else {
    string content_length_s = Environment.GetEnvironmentVariable("CONTENT_LENGTH");
    if ("" != content_length_s) {
     int u2 = Convert.ToInt32(content_length_s);
     System.Text.StringBuilder query_sb = new System.Text.StringBuilder();
     // Reading stops early if input ends before the declared length.
     for (i = 0; i < u2; i++) {
      int c = Console.Read();
      if (-1 == c) break;
      query_sb.Append((char)c);
     }
     query_string_s = query_sb.ToString();
    }
   }
//*****************************************************************************
  if ("" != query_string_s) {
   // Pairs are split on '&' before decoding, so an encoded %26 stays inside its value.
   work_sx = query_string_s.Split('&');
   name_s = value_s = "";
   for (i = 0; i < work_sx.Length; i++) {
    if (false == z.name_value(ref name_s, ref value_s, work_sx[i])) {
     z.cgi_abort("NAME=VALUE["+work_sx[i]+"]"); return false; }
    if (false == decode(ref name_s, name_s)) {
     z.cgi_abort("ENCODE NAME["+work_sx[i]+"]"); return false; }
    if (false == decode(ref value_s, value_s)) {
     z.cgi_abort("ENCODE VALUE["+work_sx[i]+"]"); return false; }
    // A decoded name that contains '=' is treated as a comma-separated list of further name=value
    // pairs, each set as written. A plain name is upper-cased first. Any failure stops the whole
    // parse and returns false.
    if (-1 == name_s.IndexOf('=')) {
     if (false == common_set(name_s.ToUpper(), value_s)) return false;
    } else {
     decode_s = name_s;
     work2_sx = decode_s.Split(',');
     for (int k = 0; k < work2_sx.Length; k++) {
      z.name_value(ref name_s, ref value_s, work2_sx[k]);
      if (false == common_set(name_s, value_s)) return false;
     }//for (int k = 0; k < work2_sx.Length; k++) {
    }//if (-1 == name_s.IndexOf('=')) {
   }//for (i = 0; i < work_sx.Length; i++) {
  }//if ("" != query_string_s) {
  return true;
// Every failed PATH_INFO check jumps here, so the query is never read in that case.
L6:
  z.cgi_abort("PATH_INFO("+error_cgi_s+")");
  return false;
 }//public bool begin(string i_s, string[] i_arg_sx) {
//*****************************************************************************
 bool common_set(string i_name_s, string i_value_s) {
  // The name must be exactly "_JOB". Its value is upper-cased and must pass job before it becomes
  // z.job_s; every other name goes to z.common_set unchanged.
  if ("_JOB" == i_name_s) {
   i_value_s = i_value_s.ToUpper();
   if (false == job(i_value_s)) {
    z.cgi_abort("_JOB["+i_value_s+"]");
    return false;
   }//if (false == job(i_value_s)) {
   z.job_s = i_value_s;
  } else z.common_set(i_name_s, i_value_s);
  return true;
 }
 ic_z z = null;
//*****************************************************************************
 public ic_cgi(ic_z i_o) {
  z = i_o;
 }
//*****************************************************************************
 public bool job(string i_s) {
  int i = 0;
  // Accepts only a 10-character code: four letters A–Z, the first not W, X or Y, then "80", then
  // four digits. Example: "ABCD801234" passes, "WBCD801234" fails on the first character and
  // "ABCD811234" fails on the "80" check. On success it also sets z.job_s.
  if (10 != i_s.Length)                 return false;
  if ('V' < i_s[0] && 'Z' > i_s[0])     return false;
  for (i = 0; i < 4; i++)
                              if ('A' > i_s[i] || 'Z' < i_s[i]) return false;
  if ("80" != i_s.Substring(4,2))       return false;
  for (i = 6; i < 10; i++)
                              if ('0' > i_s[i] || '9' < i_s[i]) return false;
  z.job_s = i_s;
  return true;
 }
//*****************************************************************************
 bool decode(ref string o_s, string i_s) {
  int i = 0;
  System.Text.Encoding utf8=System.Text.Encoding.GetEncoding("UTF-8");
  ArrayList byte_a = new ArrayList();
  // Raw bytes are collected first so that a multi-byte UTF-8 character sent as several %XX escapes
  // decodes to one character. '+' becomes a space, %XX becomes that byte, and any other character
  // is cast to a byte. A '%' without two following characters makes decode return false. Example:
  // "x%2Cy+" gives the bytes x , y and a space, and "x,y" after Trim.
  for (i = 0; i < i_s.Length; ) {
   if ('%' != i_s[i]) { byte_a.Add((byte)(('+' != i_s[i]) ? i_s[i] : 32) ); ++i; }
   else {
    i += 3;
    if (i <= i_s.Length) byte_a.Add((byte)Convert.ToInt32(i_s.Substring(i-2,2),16));
    else return false;
   }
  }
  int jj = 0;
  byte[] bytes = new byte[byte_a.Count];
  for (i = 0; i < byte_a.Count; i++) bytes[i] = (byte)byte_a[i];
  jj = utf8.GetCharCount(bytes, 0, bytes.Length);
  char[] chars = new char[jj];
  utf8.GetChars(bytes, 0, bytes.Length, chars, 0);
  // Trim strips leading and trailing white space from every decoded name and value.
  o_s = new string(chars).Trim();
  return true;
 }//bool decode(ref string o_s, string i_s) {
}//public class ic_cgi {
