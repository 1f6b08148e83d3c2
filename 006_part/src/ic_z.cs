/*
 * Holds the program's shared settings and state in public fields, and offers helpers that other
 * classes call through a single instance. The helpers cover cursor-based text parsing, CSV and tab
 * field splitting and quoting, display-width measurement for mixed half-width and full-width text,
 * date and time normalizing and formatting, check digits, numeric parsing and comparison, and
 * process and file wrappers. The constructor fills the machine, OS and executable fields. The
 * server path helpers join os_drive_s with system_s and test_s, so those must hold the intended
 * values before a path is built. Failing helpers mostly write a message to err_s and return 5 or
 * false, and callers read err_s afterwards.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Net.Sockets;
using System.Collections;
using System.Text;
using System.Media;
using System.Globalization;
using System.Runtime.InteropServices;

/// <summary>
/// Passes itself to the ic_read and ic_write constructors, so those objects receive this instance
/// and its fields.
/// </summary>
public class ic_z {

//------------------------1---------------------------
// property
//--------------------------------------------------
public string VERSION_S;
/// <summary>
/// Set in set() together with VERSION_S and IV_S: the service name is IV_S followed by SRVC.
/// </summary>
public string SERVICE_NAME_S;
public string IV_S;
public string prog_s;
public string prog_save_s;
public int    sw_cgi           = 0;
public string cgi_info_s       = "";
public string cgi_info_begin_s = "";
public string cgi_info_job_s   = "";
public string cgi_info_end_s   = "";

public readonly int SERVICE_PORT_NO = 65432;
public readonly int X_MAX           = 80;
public readonly int Y_MAX           = 25;

public readonly int COMMIT   = 0;
public readonly int ROLLBACK = 1;
public readonly int SECURITY_ADMIN = 5;
public readonly int SECURITY_ON    = 1;
public readonly int SECURITY_OFF   = 0;
public char   head_c = 'N';

public string lang_s          = "JA";
public string real_test_s     = "REAL";
public string test_s          = "REAL";
public string inp_out_s       = "INP";
public string receive_lang_s  = "";
public string receive_system_s= "";
public string receive_job_s   = "";
public string receive_person_s= "";
public string receive_computer_name_s= "";
public string receive_s       = "";
public string receive_sw_s    = "0";
public ArrayList security_a   = new ArrayList();

/// <summary>
/// Separator and OS letter: every server path helper joins with DIR_S, and server_halt_exe appends
/// OS_S to the menu executable name.
/// </summary>
public readonly string DIR_S = "\\";
public readonly string OS_S  = "W";

public readonly string RM_S  = "DEL";
public string[] parameter_sx;

public int    sw_program   = -1;
public int    sw_exe       = 0;
/// <summary>
/// Cursor into prog_s shared by prog_left, prog_word and prog_skip; a successful call leaves it
/// just past what it consumed, so the order of those calls decides what is read next.
/// </summary>
public int    prog         = 0;
public int    sw_setup     = 0;
public int    sw_click     = 0;
public int    sw_mouse     = -1;
public int    sw_security  = 0;

public int    sw_job_use      = 0;
public int    sw_return_sql   = 0;

public int scroll_x_now = 0;
public int x_now = 0;
public int scroll_y_now = 0;
public int y_now = 0;
public int    timer        = 0;
public int    sw_beep      = 0;
public int    sw_beep_udp  = 0;
public int    sql_limit    = 0;
public int    sw_refresh   = 0;

public int    sql_count_123 = 0;

public int    split_count = 0;

public int    timeout_connect = 30;
public int    timeout_sql     = 600;

public string path_s         = "";
public string setup_s        = "";
public string job_s          = "ZZZZ000000";
public string hh_s           = "";
public string mm_s           = "";
public string menu_permission_s = "ZZZZ";
public string lang_system_s  = "";
public string server_name_s  = "";
public string computer_s;
public string system_s       = "";
public string system_name_s  = "";
public string db_s           = "";
/// <summary>
/// change_dir, dot_dot_check, process, word, to_decimal, to_double, to_int, encoding and
/// server_halt_exe write their failure message here.
/// </summary>
public string err_s          = "";
public string err2_s         = "";
public string err3_s         = "";
public string scroll_s       = "";
public string trace_s        = "_TRACE.TXT";
public string trace_add_s    = "OT";
public string sw_trace_s     = "";
public string exe_name_s     = "";
public string exe_option_s   = "";
/// <summary>
/// Passed unchanged as a command-line argument by server_halt_exe.
/// </summary>
public string exe_param_s    = "30/600";
public string exe_path_s     = "";
public string password_s     = "";
public string job_name_s     = "";
public string title_s        = "";
public string menu_kind_s    = "INPUT";
public string password_check_s = "ng";
public string password64_check_s = "NG";
public string db_soft_s      = "";
public string password_test_s = "";
public string password_real_s = "";
public string menu_security_s = "A";
public string password_link_s = "";
public string instance_s     = "";
public string registry_key_s = "";
public string x_s            = "";
public string set_s          = "";
public string db_error_s     = "";
public string registry_s     = "";
public string permission_s   = "ZZZZ";
public string os_drive_s     = "";
public string os_ver_s       = "";
public string person_s       = " ";
public string person_name_s  = "";
public string sql_s          = "";
public string sql_program_s  = "";
/// <summary>
/// Read by datetime_edit: "Y" gives year-month-day order, "M" month-day-year, and any other value
/// day-month-year; date_sep_s is the separator used when datetime_edit gets switch 1.
/// </summary>
public string date_ymd_s     = "Y";
public string date_sep_s     = "-";

/// <summary>
/// Each check2 string alternates a code and its label, separated by commas; an empty code before
/// the first comma pairs with the first label, as in ",Normal".
/// </summary>
public readonly string check2_type1_decimal_s = "+,{Numeric}.[0-9],-,{Numeric}-.[0-9]";
public readonly string check2_type2_decimal_s = ",Normal,C,No Comma,Z,Display 0";
public readonly string check2_type1_nchar_s   = "/,All,*,All+IME,!,Full All,N,Name[0-9A-Z_(Japanese)],:,File Name(Japanese),J,Japanese Only";
/// <summary>
/// Holds exactly the codes of check2_type1_nchar_s, one character each, so a code can be tested
/// with find_char.
/// </summary>
public readonly string type1_nchar_s          = "/*!N:J";
public readonly string check2_type1_char_s    = ",Default(ASCII)[^`~{}]],9,[0-9],A,[0-9A-Z],B,BarCode39,C,[0-9A-Z] or -,D,Date(8),H,ASCII ALL,I,File Name,M,Name[0-9A-Z_],S,String(ASCII)[^`~{}]],T,DateTime(17),U,Upper(ASCII)[^ `~{}]],V,(ASCII)[^ ],Z,[A-Z]";
public readonly string check2_type1_float_s   = "F,Float";
public readonly string check2_type1_int_s     = "+,{Numeric}[0-9],-,{Numeric}-[0-9]";
public readonly string check2_type1_datetime_s= "E,DateTime";
public readonly string check2_type2_nchar_s   = ",Normal,I,[^IO],L,[a-z],K,Kana,*,Display *,X,[^{}]";
/// <summary>
/// The only code that check2_type2_nchar_s has and check2_type2_char_s lacks.
/// </summary>
public readonly string type2_nchar_s          = "K";
public readonly string check2_type2_char_s    = ",Normal,I,[^IO],L,[a-z],*,Display *,X,[^{}]";

public readonly string[] command_sx = { "BACK", "BAT_SERVER", "BEEP", "COMMAND", "COMPUTE", "COMPUTE_CUT", "COPY_FILE", "COPY_TABLE", "CREATE_INDEX",
                               "CREATE_OBJECT", "CREATE_TABLE1", "CREATE_TABLE2", "DIR", "DIR_NEXT", "DIR_DIR", "DIR_DIR_NEXT", "DROP_INDEX", "DROP_OBJECT", "DROP_TABLE",
                               "ERASE_FILE", "ERROR", "EXE", "EXE_I", "EXE_WAIT", "EXIT", "EXIT2", "EXIT3", "EXPORT", "IMPORT", "SQL_FILE", "SQL_FILE2", "GRANT", "GRANT_PERMISSION", "REVOKE_PERMISSION",
                               "IF", "IF_FILE", "IF_TABLE",
                               "INSERT", "INSERT_FILE", "JUMP", "MESSAGE", "LINK_SET", "NOP", "PROGRAM", "OUTPUT", "OUTPUT_CLEAR",
                               "PROGRAM", "READ1_OPEN", "READ2_OPEN", "READ1_NEXT", "READ2_NEXT", "READ1_CLOSE", "READ2_CLOSE", "RECEIVE", "RECEIVE_BEEP",
                               "REPLACE_ALL", "REPLACE_ALL2", "REPLACE_PART", "REPLACE_PART_ADD", "REPLACE_PART_CHANGE", "REPLACE_PART_CANCEL",
                               "SERVER_BAT", "SEND", "SERVER_BAT", "SERVER_GET", "SERVER_PUT", "SET", "SET_DICTIONARY", "SET_TABLE", "SLEEP", "SMTP", "SMTP_MAIL",
                               "SPLIT_CHAR", "SPLIT_FORM",
                               "SQL", "SQL_REAL_TEST", "SQL_SET", "SQL1", "SQL2", "SQL1_NEXT", "SQL2_NEXT", "SQL1_FIRST", "SQL2_FIRST", "TIMER", "TIMER_BEEP",
                               "WRITE1_OPEN", "WRITE2_OPEN", "WRITE1", "WRITE2", "WRITE1_CLOSE", "WRITE2_CLOSE" };

public string begin_program_s   = "NOT";
public string page_sw_s         = "";
/// <summary>
/// Delimiter found by the last prog_word or prog_skip, or '\0' when none was found.
/// </summary>
public char   prog_c            = ' ';

public int db_record_cnt   = 0;
public int db_column_cnt   = 0;
public int db_affected_cnt = 0;
public int db_cancel       = -1;

public ArrayList common_a      = new ArrayList();
public ArrayList fix_a         = new ArrayList();
public ArrayList sw_a          = new ArrayList();
public ArrayList person_a      = new ArrayList();
/// <summary>
/// lang_name_a and lang_a are parallel lists read by lang_find: the name at an index selects the
/// text at the same index in lang_a.
/// </summary>
public ArrayList lang_a        = new ArrayList();
public ArrayList lang_name_a   = new ArrayList();
public ArrayList program_a     = new ArrayList();
public ArrayList program_name_a= new ArrayList();

/// <summary>
/// Result code returned by error_log and server_halt_exe; server_halt_exe sets it to 5 when its
/// process fails to start.
/// </summary>
private int rc = 0;

public readonly int FOCUS_START    = -2;
public readonly int FOCUS_OFF      = -1;
public readonly int FOCUS_OFF_TO_ON= 0;
public readonly int FOCUS_ON_TO_ON = 1;
public readonly int FOCUS_MOUSE_MOVE = 2;

/// <summary>
/// Character classes returned by kind_code; form_length uses UNION, HALF and FULL directly as the
/// column width (0, 1, 2), and maps KANA to 1 and SURROGATE to 2.
/// </summary>
public readonly int UNION    = 0;
public readonly int HALF     = 1;
public readonly int FULL     = 2;
public readonly int KANA     = 3;
public readonly int SURROGATE= 4;
//------------------------2---------------------------
// start
//--------------------------------------------------
public ic_z() {
  set();
}
//------------------------2---------------------------
// start
//--------------------------------------------------
private void set() {
  // Version text is the two ic_version parts joined by a dot plus a fixed suffix; IV_S also
  // prefixes the menu executable and halt file names used by server_halt_exe.
  VERSION_S      = "" + ic_version.version1 + "." + ic_version.version2 + ".BETA02";
  IV_S           = "I" + ic_version.version1;
  SERVICE_NAME_S = IV_S + "SRVC";
  // The machine name is upper-cased, and computer_s takes that name with each '-' turned into '_'.
  server_name_s  = Environment.MachineName.ToUpper();
  computer_s     = server_name_s.Replace('-', '_');
  // The first two characters of the system directory, the drive letter and colon, begin every path
  // built by the server_*_path helpers and server_halt_exe.
  os_drive_s     = Environment.SystemDirectory.Substring(0, 2);
  os_ver_s       = Environment.OSVersion.ToString();
  // The executable name is the command line up to its first space, or the whole line when there is
  // none, with quote marks trimmed from its ends; exe_path_s is the working directory at startup,
  // which need not be the executable's folder.
  int st_i = Environment.CommandLine.IndexOf(' ');
  if (-1 == st_i)
    exe_name_s = Environment.CommandLine.Trim('"');
  else
    exe_name_s = Environment.CommandLine.Substring(0, st_i).Trim('"');
  exe_path_s = Environment.CurrentDirectory;
}
//------------------------2---------------------------
// alias
//--------------------------------------------------
public string alias(ref int io_sya, ref int io_at, ref int io_ast,
                    ref int io_amp, string i_alias_s) {
  int i;
  // Counts every leading '#', '@', '*' and '&' in any order and stops at the first other
  // character; the counters are reset first, so nothing carries over between calls. Example:
  // "#@*name." gives 1, 1, 1, 0 and returns "name".
  io_amp = io_at = io_ast = io_sya = 0;
  for (i = 0; i_alias_s.Length > i; i++) {
    if ('#' == i_alias_s[i])
      io_sya++;
    else if ('@' == i_alias_s[i])
      io_at++;
    else if ('*' == i_alias_s[i])
      io_ast++;
    else if ('&' == i_alias_s[i])
      io_amp++;
    else
      break;
  }
  // Returns the text after the prefix minus one trailing dot; a string of only prefix characters,
  // or one such as "#.", gives "".
  return i_alias_s.Substring(i, i_alias_s.Length - i - (i_alias_s.EndsWith(".") ? 1 : 0));
}
//------------------------2---------------------------
// check_and
//--------------------------------------------------
public string check_and(string i_check_s, string i_check63_s, string i_check64_s,
                        string i_check65_s, string i_check66_s) {
  // Joins the four condition fragments with no separator; for LISTBOX21, LISTBOX22 and SECTION2
  // the first fragment is left out. Example: fragments "", "a=1", "", "" give " AND(a=1)", and
  // all-blank fragments give "" so nothing is appended.
  string s = i_check63_s + i_check64_s + i_check65_s + i_check66_s;
  if (equal(i_check_s, "LISTBOX21", "LISTBOX22", "SECTION2"))
    s = i_check64_s + i_check65_s + i_check66_s;
  s = s.Trim();
  return 0 == s.Length ? "" : " AND(" + s + ")";
}
//------------------------2---------------------------
// beep
//--------------------------------------------------
public void beep() {
  SystemSounds.Beep.Play();
}
//------------------------2---------------------------
// change_dir
//--------------------------------------------------
public int change_dir(string i_s) {
  // Returns 0 on success, or 5 with the directory named in err_s, the same 0/5 convention used by
  // process and dot_dot_check.
  try {
    Directory.SetCurrentDirectory(i_s);
  } catch {
    err_s = "CHANGE_DIR{" + i_s + "}";
    return 5;
  }
  return 0;
}
//------------------------2---------------------------
// code39
//--------------------------------------------------
public string code39(string i_s) {
  // Code 39 modulo-43 check character: the index of each upper-cased character in this
  // 43-character set is summed, and the character at sum mod 43 is returned. Example: "AB" sums 10
  // + 11 = 21, giving "L"; empty input gives "0", and any character outside the set gives "".
  string t_code39_s = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
  int i, j;
  int k = 0;
  char c;
  foreach (char c1 in i_s) {
    if (-1 != (i = t_code39_s.IndexOf(Char.ToUpper(c1))))
      k += i;
    else
      return "";
  }
  if (43 <= k)
    k = k % 43;
  return t_code39_s[k].ToString();
}
//------------------------2---------------------------
// comma(machinery double_hit)set
//--------------------------------------------------
public string comma(string i_s) {
  string s = "", t = "";
  int li_1, li_2;
  // Inserts thousands separators into the integer part only. The integer length counts characters
  // before the last '.', minus one for a leading '-'. Example: "1234567.89" has 7 integer digits
  // and 7 % 3 = 1, so a comma follows "1" and then every third digit, giving "1,234,567.89".
  int i = i_s.LastIndexOf('.');
  if (-1 == i)
    i = i_s.Length;
  if (1 < i_s.Length && '-' == i_s[0])
    i--;
  // Fewer than four integer digits makes (i - 1) / 3 zero, so the text is returned as it is;
  // "-1234" has 4 digits and becomes "-1,234".
  li_1 = (i - 1) / 3;
  if (0 < li_1) {
    li_1 = i % 3;
    if (0 == li_1)
      li_1 = 3;
    t = i_s;
    s = "";
    i = 0;
    for (; t.Length > i; i++) {
      s = s + t[i];
      // Reaching the last character, or the character just before '.', sets li_1 to -1, which
      // stops further commas, so the fraction never gets any; the '-' sign does not count down.
      if (i + 1 == t.Length || '.' == t[i + 1])
        li_1 = -1;
      if (-1 != li_1 && '-' != t[i])
        li_1--;
      if (0 == li_1) {
        s = s + ",";
        li_1 = 3;
      }
    }
  }
  else
    s = i_s;
  return s;
}
//------------------------2---------------------------
// command
//--------------------------------------------------
public int command(string i_s) {
  // Runs the text through the Windows command interpreter and waits for it to finish; the ".."
  // check in process applies to the whole command text.
  return process("cmd", "/c " + i_s, true);
}
//------------------------2---------------------------
// compare
//--------------------------------------------------
public int compare(ref string o_s, string i_1_s, char i_type_c,
                   int i_sw_great, int i_sw_equal, int i_sw_less, string i_2_s) {
  decimal decimal1, decimal2;
  double float1, float2;
  // Returns 0 when the relation found has its switch set to 1, 1 when it does not, and 9 when a
  // number fails to parse, leaving o_s as "?"; o_s gets "=", "<" or ">". Types '+' and '-' compare
  // as decimal with negatives allowed, 'F' as double, and other types as text. Example: "10"
  // against "9" is ">" as decimal but "<" as text.
  o_s = "?";
  decimal1 = decimal2 = 0;
  float1   = float2   = 0;
  if (equal(i_type_c, '+', '-')) {
    if (!to_decimal(ref decimal1, i_1_s, '-', 1)) return 9;
    if (!to_decimal(ref decimal2, i_2_s, '-', 1)) return 9;
    if (decimal1 == decimal2) {
      o_s = "=";
      if (1 == i_sw_equal) return 0;
    }
    else if (decimal1 < decimal2) {
      o_s = "<";
      if (1 == i_sw_less) return 0;
    }
    else {
      o_s = ">";
      if (1 == i_sw_great) return 0;
    }
    return 1;
  }
  if ('F' == i_type_c) {
    if (!to_double(ref float1, i_1_s, 1))
      return 9;
    if (!to_double(ref float2, i_2_s, 1))
      return 9;
    if (float1 == float2) {
      o_s = "=";
      if (1 == i_sw_equal)
        return 0;
    }
    else if (float1 < float2) {
      o_s = "<";
      if (1 == i_sw_less)
        return 0;
    }
    else {
      o_s = ">";
      if (1 == i_sw_great)
        return 0;
    }
    return 1;
  }
  // Only trailing blanks are ignored, so "ab " equals "ab" but " ab" does not; the order is
  // ordinal, by character code.
  i_1_s = i_1_s.TrimEnd();
  i_2_s = i_2_s.TrimEnd();
  if (i_1_s == i_2_s) {
    o_s = "=";
    if (1 == i_sw_equal) return 0;
  }
  else if (0 > String.CompareOrdinal(i_1_s, i_2_s)) {
    o_s = "<";
    if (1 == i_sw_less) return 0;
  }
  else {
    o_s = ">";
    if (1 == i_sw_great) return 0;
  }
  return 1;
}
//------------------------2---------------------------
// csv_in
//--------------------------------------------------
public void csv_in(ArrayList i_a,string i_s, string i_kind_s) {
  // Clears the list, then fills it: a kind ending in CSV, compared upper-cased, splits on commas
  // outside double quotes, and any other kind splits on every tab with no quote handling.
  i_a.Clear();
  i_kind_s = i_kind_s.ToUpper();
  if (i_kind_s.EndsWith("CSV")) {
    int i, j;
    // sw is 1 inside a quoted span; each '"' toggles it, so a doubled quote toggles twice and
    // leaves the state as it was.
    int sw   = 0;
    i = j = 0;
    while (true) {
      if (i_s.Length <= i || (',' == i_s[i] && 0 == sw)) {
        // Each field is trimmed, loses one pair of surrounding quotes, then has doubled quotes
        // collapsed. Example: a,"b,c", gives "a", "b,c" and a final "" for the trailing comma; an
        // empty line gives one empty field.
        string work_s = i_s.Substring(j, i - j).Trim();
        if (1 < work_s.Length && '"' == work_s[0] && '"' == work_s[work_s.Length - 1])
          work_s = work_s.Substring(1, work_s.Length - 2);
        work_s = work_s.Replace("\"\"", "\"");
        i_a.Add(work_s);
        if (i_s.Length <= i) break;
        j = i + 1;
        if (i_s.Length <= j) {
          i_a.Add("");
          break;
        }
      }
      else if ('"' == i_s[i])
        if (0 == sw) sw = 1;
        else sw = 0;
      i++;
    }
    return;
  }
  foreach (string i_stri in i_s.Split('\t'))
    i_a.Add(i_stri);
}
//------------------------2---------------------------
// csv_out
//--------------------------------------------------
public string csv_out(ref string o_s, string i_s, string i_kind_s) {
  i_kind_s = i_kind_s.ToUpper();
  // Line breaks become '?' so a field stays on one line. o_s gets the separator to put between
  // fields: a comma for CSV kinds, a tab otherwise. Only CSV fields holding a comma or a quote are
  // quoted, with inner quotes doubled, which is the form csv_in reads back.
  i_s = i_s.Replace('\r', '?').Replace('\n', '?');
  if (i_kind_s.EndsWith("CSV")) {
    o_s = ",";
    if (-1 != i_s.IndexOfAny(",\"".ToCharArray()))
      return "\"" + i_s.Replace("\"", "\"\"") + "\"";
  }
  else {
    o_s = "\t";
  }
  return i_s;
}
//------------------------2---------------------------
// date
//--------------------------------------------------
public string date(string i_s) {
  // Normalizes an eight-character year-month-day string: input is cut or padded with '0' to eight
  // characters, and non-digits become '0'. A four-digit input therefore gets month and day 00,
  // which the steps below raise to 01.
  char[] to_a = { '0', '0', '0', '0', '0', '0', '0', '0' };
  int i = 0;
  while (8 > i && i_s.Length > i) {
    if ('0' > i_s[i] || '9' < i_s[i]) ;
    else
      to_a[i] = i_s[i];
    i++;
  }
  // Month is clamped to 01-12: a first digit above 1 becomes 1, a month 1x above 12 becomes 12,
  // and month 00 becomes 01.
  if ('1' < to_a[4]) to_a[4] = '1';
  if ('1' == to_a[4]) {
    if ('2'< to_a[5]) to_a[5] = '2';
  }else 
  if ('0' == to_a[5]) to_a[5] = '1';
  // A day with tens digit 3 or more becomes 29 in month 02, and elsewhere gets tens digit 3. Days
  // 31-39 then become 30 in months 04, 06, 09 and 11 and 31 in other months, and day 00 becomes
  // 01.
  if ('2' < to_a[6]) {
    if ('0' == to_a[4] && '2' == to_a[5]) {
      to_a[6] = '2';
      to_a[7] = '9';
    }
    else
      to_a[6] = '3';
  }
  if ('0' == to_a[6]) {
    if ('0' == to_a[7]) to_a[7] = '1';
  }else
  if('3' == to_a[6] && '0' < to_a[7]) {
    if (equal(to_a[5], '4', '6', '9') || ('1'==to_a[4] && '1'==to_a[5])) to_a[7] = '0';
    else to_a[7] = '1';
  }
  // A day 29 in month 02 becomes 28 unless the year is a Gregorian leap year: years divisible by
  // 400 keep it, and other years lose it when divisible by 100 or not divisible by 4.
  if ('0' == to_a[4] && '2' == to_a[5] && '2' == to_a[6] && '9' == to_a[7]) {
    i = Convert.ToInt32(new string(to_a).Substring(0, 4));
    if (0 != i % 400) {
      if (0 == i % 100 || 0 != i % 4)
        to_a[7] = '8';
    }
  }
  return new string(to_a);
}
//------------------------2---------------------------
// date->datetime
//--------------------------------------------------
public string datetime(DateTime i_o, int i_i) {
  // Builds yyyyMMdd, or yyyy-MM-dd with a nonzero switch. The time part is added only when hour,
  // minute, second or millisecond is nonzero, so a value at exactly midnight prints as the date
  // alone.
  string s1 = "", s2 = "", s3 = "", s4 = "";
  if (0 != i_i) {
    s1 = "-";
    s2 = " ";
    s3 = ":";
    s4 = ".";
  }
  return
    i_o.Year.ToString("d4") + s1 + i_o.Month.ToString("d2") + s1 + i_o.Day.ToString("d2") +
    ((i_o.Hour + i_o.Minute + i_o.Second + i_o.Millisecond) == 0 ? "" :
    s2 + i_o.Hour.ToString("d2") + s3 + i_o.Minute.ToString("d2") + s3 + i_o.Second.ToString("d2") + s4 + i_o.Millisecond.ToString("d3"));
}
//------------------------2---------------------------
// datetime_edit
//--------------------------------------------------
public string datetime_edit(string i_s, int i_sw) {
  // Reorders a digit string yyyyMMdd[HHmm[ss[fff]]] for display: switch 0 adds no separators, 1
  // puts date_sep_s between date parts, and 2 uses '-' and forces year-first order whatever
  // date_ymd_s holds.
  string s1 = "", s2, s3, s4, s5;
  s2 = s3 = s4 = s5 = "";
  if (0 != i_sw) {
    s2 = 1 == i_sw ? date_sep_s : "-";
    s3 = " ";
    s4 = ":";
    s5 = ".";
  }
  if (8 > i_s.Length)
    return i_s;

  // Example: "12345678" with date_ymd_s "M" and switch 1 (separator "-") gives "56-78-1234".
  if ("Y" == date_ymd_s || 2 == i_sw)
    s1 = "" + i_s[0] + i_s[1] + i_s[2] + i_s[3] + s2 + i_s[4] + i_s[5] + s2 + i_s[6] + i_s[7];
  else if ("M" == date_ymd_s)
    s1 = "" + i_s[4] + i_s[5] + s2 + i_s[6] + i_s[7] + s2 + i_s[0] + i_s[1] + i_s[2] + i_s[3];
  else
    s1 = "" + i_s[6] + i_s[7] + s2 + i_s[4] + i_s[5] + s2 + i_s[0] + i_s[1] + i_s[2] + i_s[3];
  // Time parts follow only as far as the input reaches: 12 characters add hours and minutes, 14
  // add seconds, and 17 add milliseconds.
  if (11 < i_s.Length)
    s1 = s1 + s3 + i_s[8] + i_s[9] + s4 + i_s[10] + i_s[11];
  if (13 < i_s.Length)
    s1 = s1 + s4 + i_s[12] + i_s[13];
  if (16 < i_s.Length)
    s1 = s1 + s5 + i_s[14] + i_s[15] + i_s[16];
  return s1;
}
//------------------------2---------------------------
// dot_dot_check
//--------------------------------------------------
public int dot_dot_check(string i_s) {
  // Returns 5 and sets err_s when the text holds ".." followed by either slash; process runs this
  // check on the program and on its arguments before starting anything.
  if (-1 != i_s.IndexOf("..\\") || -1 != i_s.IndexOf("../")) {
    err_s = "(..) found";
    return 5;
  }
  return 0;
}
//------------------------2---------------------------
// dot_string
//--------------------------------------------------
public string dot_string(string i_s) {
  // Text after the last '.', trimmed; with no '.', LastIndexOf gives -1, so the start is 0 and the
  // whole trimmed string comes back.
  return i_s.Substring(i_s.LastIndexOf('.') + 1).Trim();
}
//------------------------2---------------------------
// draw_string_len
//--------------------------------------------------
public int draw_string_len(string i_s, int i_i) {
  // Number of UTF-16 units drawn as one glyph from position i_i: 2 for a surrogate, otherwise the
  // character plus any non-spacing marks that follow. i_i must lie inside the string.
  if (SURROGATE == kind_code(i_s[i_i])) return 2;
  int i = 1;
  while (true)
    if (i_i + i < i_s.Length && UNION == kind_code(i_s[i_i + i])) i++;
    else break;
  return i;
}
//------------------------2---------------------------
// equal_left
//--------------------------------------------------
public bool equal_left(string i_1_s, string i_2_s) {
  int i = 0;
  return equal_left(ref i, i_1_s, i_2_s);
}
//------------------------2---------------------------
// equal_left
//--------------------------------------------------
public bool equal_left(ref int io_index, string i_1_s, string i_2_s) {
  // Case-insensitive test of whether i_2_s, after skipping blanks and control characters from
  // io_index, starts with i_1_s. On a match io_index moves past the matched text; on a miss it is
  // left where it was. Example: "sql" against "  SQL1 x" matches as a prefix and sets io_index to
  // 5.
  int i = io_index;
  string work_s;

  while (true) {
    if (i_2_s.Length <= i) return false;
    if (' ' < i_2_s[i]) break;
    i++;
  }
  work_s = i_2_s.Substring(i).ToUpper();
  if (!work_s.StartsWith(i_1_s.ToUpper())) return false;
  io_index = i + i_1_s.Length;
  return true;
}
//------------------------2---------------------------
// find_char
//--------------------------------------------------
public bool find_char(char i_c, string i_s) {
  if (-1 == i_s.IndexOf(i_c)) return false;
  return true;
}
//------------------------2---------------------------
// find_string
//--------------------------------------------------
public int find_string(ref int o_i, string i_s, string i_find_s) {
  // Searches from o_i for i_find_s at parenthesis depth zero and outside single quotes; a blank or
  // control character in the pattern matches any blank or control character in the text. On a
  // match, o_i moves past the match and following blanks, and -1 is returned when nothing is found
  // or nothing follows. Example: "FROM" in "SELECT (a FROM b) FROM t" skips the bracketed one and
  // returns the index of "t".
  int i, sw = 0, q1 = 0;
  while (i_s.Length > o_i) {
    // Each single quote toggles q1; while it is 1, parentheses and matches are ignored.
    if ('\'' == i_s[o_i]) if (0 == q1) q1 = 1; else q1 = 0;
    if (0 == q1) {
      if ('(' == i_s[o_i]) sw++;
      if (')' == i_s[o_i]) --sw;
      if (0 == sw) {
        for (i = 0; i_find_s.Length > i; i++)
          if (i + o_i >= i_s.Length || !(i_find_s[i] == i_s[i + o_i] || (' ' >= i_find_s[i] && ' ' >= i_s[i + o_i])))
            break;
        if (i_find_s.Length <= i) {
          o_i += i;
          while (i_s.Length > o_i)
            if (i_s[o_i] <= ' ') o_i++;
            else break;
          break;
        }
      }
    }
    o_i++;
  }
  if (i_s.Length > o_i) return o_i;
  return -1;
}
//------------------------2---------------------------
// form_length
//--------------------------------------------------
public int form_length(char i_c) {
  // Display width in half-width columns: combining marks 0, HALF and KANA 1, FULL 2, and 2 for a
  // surrogate, which the overloads below count once per pair.
  int i = kind_code(i_c);
  if (3 > i) return i;
  if (3 == i) return 1;
  return 2;
}
//------------------------3---------------------------
// form_length
//--------------------------------------------------
public int form_length(ref int i_io, char i_c) {
  // For a surrogate the caller's index moves one extra step, so a loop that also increments skips
  // the pair's second unit and counts the pair once.
  if (Char.IsSurrogate(i_c)) i_io++;
  return form_length(i_c);
}
//------------------------2---------------------------
// form_length
//--------------------------------------------------
public int form_length(string i_s) {
  return form_length(i_s, i_s.Length);
}
//------------------------3---------------------------
// form_length
//--------------------------------------------------
public int form_length(string i_s, int i_i) {
  // Width of the first i_i UTF-16 units. Example: "a" followed by one full-width character has
  // width 1 + 2 = 3.
  int i = 0;
  int j = 0;
  for (; i_i > i && i_s.Length > i; i++) {
    j += form_length(ref i, i_s[i]);
  }
  return j;
}
//------------------------2---------------------------
// form_position
//--------------------------------------------------
public int form_position(string i_s, int i_i) {
  int len = 0;
  return form_position_sub(ref len, i_s, i_i);
}
//------------------------2---------------------------
// form_position
//--------------------------------------------------
public int form_position_sub(ref int i_length, string i_s, int i_i) {
  // Walks one glyph at a time, a surrogate pair or a character plus its combining marks, adding
  // widths until at least i_i columns are reached. It returns the index there and the width
  // reached in i_length. Example: "a", a full-width character, then "b" with i_i 2 reaches width 3
  // and returns index 2.
  int i = i_length = 0;
  while (i_s.Length > i && i_i > i_length) {
    int j = i;
    i_length += form_length(ref i, i_s[i]);
    // An unchanged i means no surrogate, so combining marks after the character are skipped here;
    // a surrogate already moved i once and needs one more step.
    if (i == j) {
      i++;
      while (true)
        if (i < i_s.Length && UNION == kind_code(i_s[i])) i++;
        else break;
    }
    else
      i++;
  }
  return i;
}
//------------------------2---------------------------
// form_position_code
//--------------------------------------------------
public int form_position_code(string i_s, int i_i) {
  int len = 0;

  int position = form_position_sub(ref len, i_s, i_i);
  // 1 means column i_i falls inside a wide character: the width reached overshoots i_i and the
  // walk stopped before the end. The example above gives 1.
  return (i_i != len && (i_s.Length != position) ? 1 : 0);
}
//------------------------2---------------------------
// lang_find
//--------------------------------------------------
public string lang_find(string i_s) {
  int i;
  // For names starting with MSG_ the first character of the stored text is dropped; an unknown
  // name gives "".
  if (-1 != (i = lang_name_a.IndexOf(i_s, 0))) {
    if (i_s.StartsWith("MSG_"))
      return ((string)lang_a[i]).Substring(1);
    return (string)lang_a[i];
  }
  return "";
}
//------------------------2---------------------------
// hex
//--------------------------------------------------
public int hex(char i_c) {
  // Value of a hexadecimal digit in either case, or -1 for any other character.
  if ('0' <= i_c && '9' >= i_c) return Convert.ToInt32(i_c.ToString());
  switch (Char.ToUpper(i_c)) {
    case 'A' :
      return 10;
    case 'B' :
      return 11;
    case 'C' :
      return 12;
    case 'D' :
      return 13;
    case 'E' :
      return 14;
    case 'F' :
      return 15;
  }
  return -1;
}
//------------------------2---------------------------
// log_file
//--------------------------------------------------
string log_file_s = "";
string log_add_s   = "OT";
public void log_file(int i_err, string i_msg_s, string i_file_s) {
  if ("" == log_file_s)
    log_file_s = i_file_s;
  else
    log_add_s = "ADD";
  if (0 == i_err)
    log_add_s = "OT";
  ic_write fw = new ic_write(this);
  // Writes one UTF-8 line to the MESSAGE folder under the share path, prefixed "? " for i_err 9
  // and two spaces otherwise, then a separated date-time stamp; nothing is written when the file
  // cannot be opened.
  if(fw.open(server_share_path()+DIR_S+"MESSAGE"+ DIR_S + log_file_s, log_add_s, "UTF-8")) {
    fw.write((9!=i_err ? "  " : "? ") + datetime(DateTime.Now, 1) + " " + i_msg_s);
    fw.close();
  }
}
//------------------------2---------------------------
// error_log
//--------------------------------------------------
public int error_log(string i_msg_s) {
  return rc;
}
//------------------------2---------------------------
// modulas11
//--------------------------------------------------
public string digit11(string i_s) {
  char w;
  int sum, j;
  // Modulus-11 check digit with weights cycling 2 to 7 from the rightmost character; k starts at
  // the weight that gives the last character 2. Each character is reduced to its low four bits,
  // and a value above 9 is folded to a digit by the 0x37 mask. Example: "123" gives 1*4 + 2*3 +
  // 3*2 = 16, 16 % 11 = 5, so "6".
  int k = (i_s.Length - 1) % 6 + 2;
  sum = j = 0;
  for (; j < i_s.Length; j++, k--) {
    if (1 == k) k = 7;
    w = (char)((int)i_s[j] & 0x0F | 0x30);
    if ('9' < w) w = (char)((int)w & 0x37);
    sum = sum + k * Convert.ToInt32(w.ToString());
  }
  sum = sum % 11;
  // Remainders 0 and 1 both give "0", so the result is always a single digit.
  if (0 == sum || 1 == sum) return "0";
  return Convert.ToString(11 - sum);
}

//------------------------2---------------------------
// next
//--------------------------------------------------
public string next(string i_s) {
  // Successor of the first character only, wrapping 9 to 0, z to a and Z to A; other characters
  // come back unchanged, and an empty string gives "".
  if (0 == i_s.Length) return "";
  if ('9' == i_s[0]) return "0";
  if ('z' == i_s[0]) return "a";
  if ('Z' == i_s[0]) return "A";
  if (('0'<= i_s[0] && '9'> i_s[0]) || ('a'<= i_s[0] && 'z'> i_s[0]) || ('A' <= i_s[0] && 'Z' > i_s[0])) 
    return ((char)(i_s[0] + 1)).ToString();
  return i_s[0].ToString();
}
//------------------------2---------------------------
// JAN Modulas10
//--------------------------------------------------
public string jan(string i_s) {
  int len = i_s.Length;
  if (1 > len) return "";
  int sum = 0, n;

  // Modulus-10 check digit with weights 3 and 1 alternating so the last character gets 3: an odd
  // length starts at 3, an even length at 1. Non-digits count as 0. Example: "123" gives 1*3 + 2*1
  // + 3*3 = 14, and 10 - 4 = 6; a sum ending in 0 gives "0".
  len = len % 2;
  if (1 == len) len = 3;
  else len = 1;
  int i; char c;
  foreach (char c1 in i_s) {
    if ('0' > c1 || '9' < c1)
      n = 0;
    else
      n = Convert.ToInt32(c1.ToString());
    sum += n * len;
    if (3 == len) len = 1;
    else len = 3;
  }
  sum = sum % 10;
  sum = 10 - sum;
  if (10 == sum) sum = 0;
  return Convert.ToString(sum);
}
//------------------------2---------------------------
// kind_code
//--------------------------------------------------
public int kind_code(char i_c) {

  // Order matters: any code up to 255 is HALF before the other tests run. After that, non-spacing
  // marks are UNION, 65377-65439 is KANA, either surrogate half is SURROGATE, and the rest is
  // FULL.
  if (255 >= i_c) return HALF;
  if (UnicodeCategory.NonSpacingMark == Char.GetUnicodeCategory(i_c)) return UNION;
  if (65377 <= i_c && 65439 >= i_c) return KANA;
  if(Char.IsSurrogate(i_c)) return SURROGATE;
  return FULL;
}
//------------------------2---------------------------
// process
//--------------------------------------------------
public int process(string i_1_s,string i_2_s,bool i_b) {
  // Both program and argument text must pass dot_dot_check, and line breaks in them become spaces
  // before Process.Start. With i_b true the call blocks until the process exits; a start failure
  // returns 5 with the program and message in err_s.
  if (0 != dot_dot_check(i_1_s)) return 5;
  if (0 != dot_dot_check(i_2_s)) return 5;
  try {
    Process process = new Process(); 
    process = Process.Start(i_1_s.Replace('\r',' ').Replace('\n',' '), i_2_s.Replace('\r',' ').Replace('\n',' '));
    if(i_b) process.WaitForExit();
  } catch(Exception e) {
    err_s = "exe(" + i_1_s + ")" + e.Message;
    return 5;
  }
  return 0;
}
//------------------------2---------------------------
// prog_left
//--------------------------------------------------
public bool prog_left(string i_s) {
  // Advances prog past i_s only when prog_s continues with it there, skipping blanks first.
  return equal_left(ref prog, i_s, prog_s);
}
//------------------------2---------------------------
// prog_word
//--------------------------------------------------
public bool prog_word(ref string o_s, string i_s) {
  // Reads up to the next delimiter from i_s into o_s, moving prog and prog_c; prog_skip makes the
  // same move without keeping the text.
  return word(ref o_s, ref prog, ref prog_c, prog_s, i_s, 1);
}
//------------------------2---------------------------
// prog_skip
//--------------------------------------------------
public bool prog_skip(string i_s) {
  string ws = "";

  return word(ref ws, ref prog, ref prog_c, prog_s, i_s, 0);
}
//------------------------2---------------------------
// server_file_path
//--------------------------------------------------
public string server_file_path() {
  // Built from os_drive_s and system_s, so the result follows whatever system_s holds at call
  // time; server_tmp_path adds test_s below the system folder.
  return os_drive_s + DIR_S + "I" + DIR_S + "FILE" + DIR_S + system_s + ".I";
}
//------------------------2---------------------------
// server_tmp_path
//--------------------------------------------------
public string server_tmp_path() {
  return os_drive_s + DIR_S + "I" + DIR_S + "TMP" + DIR_S + system_s + ".I" + DIR_S + test_s;
}
//------------------------2---------------------------
// server_share_path
//--------------------------------------------------
public string server_share_path() {
  return os_drive_s + DIR_S + "I" + DIR_S + "FILE" + DIR_S + "SHARE";
}
//------------------------2---------------------------
// server_halt_exe
//--------------------------------------------------
public int server_halt_exe(string i_color_s, string i_file_s) {
  // Starts the menu executable from the BIN folder without waiting, passing the language setting,
  // exe_param_s, the halt file path, and the file and colour as ZZZZ_ARG_ arguments; the result is
  // the shared rc field, which a failed start sets to 5.
  string exe_path_s = os_drive_s + DIR_S + "I" + DIR_S + "BIN" + DIR_S;
  try {
    Process.Start(exe_path_s + IV_S + "MENU" + OS_S + ".EXE",
                  lang_system_s + " " + exe_param_s + " " + exe_path_s + IV_S + "_HALT.TXT ZZZZ_ARG_FILE=" + i_file_s + " ZZZZ_ARG_COLOR=" + i_color_s);
  }
  catch (Exception e) {
    err_s = "(HALT=" + i_file_s + ")" + e.Message;
    rc = 5;
  }
  return rc;
}
//------------------------2---------------------------
// set_form_length(
//--------------------------------------------------
public string fix_form_length(string i_s, int i_i) {
  // Cuts to at most i_i columns, then pads with spaces to exactly i_i; the padding fills the gap
  // left when a wide character did not fit. Example: "a" plus a full-width character at width 2
  // gives "a ".
  string wk_s = set_form_length(i_s, i_i);
  return wk_s.PadRight(wk_s.Length + i_i - form_length(wk_s));
}
//------------------------3---------------------------
// set_form_length(
//--------------------------------------------------
public string set_form_length(string i_s, int i_i) {
  // Returns the longest prefix whose width does not exceed i_i; l keeps the start of the current
  // character, so a surrogate pair is never split.
  int j, k, l;
  int len = 0;
  if ("" != i_s) {
    for (j = 0; j < i_s.Length; j++) {
      l = j;
      k = form_length(ref j, i_s[j]);
      if (len + k > i_i) return i_s.Substring(0, l);
      len += k;
    }
  }
  return i_s;
}
//------------------------2---------------------------
// type
//--------------------------------------------------
public string type(string i_type_s) {
  // Maps a type name, compared exactly and case-sensitively, to a type code: '-' for DECIMAL and
  // INT, 'F' for FLOAT and DOUBLE, 'E' for date-time names, and a blank otherwise; compare handles
  // '-' as decimal, 'F' as double, and 'E' as text.
  string[] decimal_sx = { "DECIMAL", "INT" };
  string[] float_sx   = { "FLOAT", "DOUBLE" };
  string[] datetime_sx= { "DATETIME", "DATE", "TIMESTAMP" };
  if (-1 != Array.IndexOf(decimal_sx, i_type_s)) return "-";
  if (-1 != Array.IndexOf(float_sx, i_type_s)) return "F";
  if (-1 != Array.IndexOf(datetime_sx, i_type_s)) return "E";
  return " ";
}
//------------------------2---------------------------
// word
//--------------------------------------------------
public bool word(ref string o_s, ref int io_index, ref char o_char_c, string i_s, string i_char_s, int sw_set) {
  // Scans for any delimiter in i_char_s and skips single-quoted spans, so delimiters inside quotes
  // do not count. On success, o_s (when sw_set is 1) gets the trimmed text up to the delimiter,
  // o_char_c gets the delimiter, and io_index moves past it. Example: with "," on "a 'x,y', b"
  // from 0, o_s is "a 'x,y'" and io_index 8.
  char[] char_ax = (i_char_s + "'").ToCharArray();
  int j = io_index;
  int k;
  while (true) {
    if (i_s.Length <= io_index || -1 == (io_index = k = i_s.IndexOfAny(char_ax, io_index)))
      break;
    if ('\'' != i_s[io_index]) {
      if (1 == sw_set)
        o_s = i_s.Substring(j, io_index - j).Trim();
      o_char_c = i_s[io_index++];
      return true;
    }
    io_index++;
    if (i_s.Length <= io_index || -1 == (io_index = k = i_s.IndexOf('\'', io_index)))
      break;
    io_index++;
  }
  // With no delimiter, or a quote left open, the cursor goes to the end, o_char_c becomes '\0',
  // o_s takes the rest of the text, and err_s names the delimiters sought.
  io_index = i_s.Length;
  o_char_c = '\0';
  if (1 == sw_set)
    o_s = j < i_s.Length ? i_s.Substring(j) : "";
  err_s = "'" + i_char_s + "' not found";
  return false;
}
//------------------------2---------------------------
// title_bar
//--------------------------------------------------
public void title_bar() {
}
//------------------------3---------------------------
// to_decimal
//--------------------------------------------------
public bool to_decimal(ref decimal o_d, string i_s, char i_type_c, int i_sw) {
  // Empty text gives 0 and succeeds. Convert.ToDecimal parses with the current culture, and a
  // negative value fails unless i_type_c is '-'. err_s is written only when i_sw is 1, and o_d is
  // 0 after any failure.
  o_d = new decimal(0);
  if ("" == i_s) return true;
  try {
    o_d = Convert.ToDecimal(i_s);
  } catch (Exception) {
    if (1 == i_sw) err_s = "(" + i_s + ") Not Decimal";
    return false;
  }
  if ('-' != i_type_c && o_d < 0) {
    if (1 == i_sw) err_s = "(" + i_s + ") Minus";
    o_d = 0;
    return false;
  }
  return true;
}
//------------------------2---------------------------
// to_double
//--------------------------------------------------
public bool to_double(ref double o_e,string i_s, int i_sw) {
  // Like to_decimal but without a sign check; empty text gives 0 and true.
  o_e = 0;
  if ("" == i_s) return true;
  try {
    o_e = (double)Convert.ToDouble(i_s);
  } catch(Exception) {
    if (1 == i_sw) err_s = "(" + i_s + ") not FLOAT(double)";
    return false;
  }
  return true;
}
//------------------------2---------------------------
// to_int
//--------------------------------------------------
public bool to_int(ref int o_i, string i_s, char i_type_c) {
  // Empty text gives 0; err_s is written on every failure, including overflow. A negative value
  // fails unless i_type_c is '-', and type '0' also rejects zero, so with '0' only positive values
  // pass.
  o_i = 0;
  if ("" != i_s) {
    try {
      o_i = Convert.ToInt32(i_s);
    } catch(Exception) {
      err_s = "(" + i_s + ") not int";
      return false;
    }
  }
  if ('-' != i_type_c && 0 > o_i) {
    err_s = "(" + i_s + ") Minus";
    o_i = 0;
    return false;
  }
  if ('0' == i_type_c && 0 == o_i) {
    err_s = "(" + i_s + ") Zero";
    o_i = 0;
    return false;
  }
  return true;
}
//------------------------2---------------------------
// to_string
//--------------------------------------------------
public string to_string(ArrayList i_a) {
  // Every element must be a boxed char, or the cast in foreach throws; trailing whitespace is
  // trimmed from the joined text.
  string s = "";
  foreach (char c1 in i_a)
    s = s + c1;
  return s.TrimEnd();
}
//------------------------2---------------------------
// read / write
//--------------------------------------------------
public int read(string i_file_s, string i_encoding_s, ref string o_data_s) {
  // Returns 5 when the file cannot be opened, otherwise the result of ic_read.read, with the text
  // in o_data_s, which stays "" after an open failure.
  int rc;
  ic_read fr = new ic_read(this);
  o_data_s = "";
  if (!fr.open(i_file_s, i_encoding_s)) return 5;
  rc = fr.read();
  o_data_s = fr.data_s;
  fr.close();
  return rc;
}
/// <summary>
/// Opens with the given mode and encoding, writes, then closes; false when opening fails or write
/// reports failure.
/// </summary>
public bool write(string i_file_s, string i_append_s, string i_encoding_s, string i_data_s) {
  bool rc;
  ic_write fw = new ic_write(this);
  if(!fw.open(i_file_s, i_append_s,i_encoding_s)) return false;
  rc = fw.write(i_data_s);
  fw.close();
  return rc;
}
//------------------------2---------------------------
// before_one_sec
//--------------------------------------------------
public string before_one_sec(string i_s) {
  // Steps an hhmmss string back one second with borrowing: "120000" gives "115959", and "000000"
  // wraps to "235959". Text too short or not numeric comes back unchanged; on success anything
  // after the sixth character is dropped.
  int hh_i = 0;
  int mm_i = 0;
  int ss_i = 0;
  try {
    ss_i = Convert.ToInt32(i_s.Substring(4, 2));
    if (ss_i > 0) {
      ss_i--;
      i_s = i_s.Substring(0, 4) + ss_i.ToString("D2");
    }
    else {
      mm_i = Convert.ToInt32(i_s.Substring(2, 2));
      if (mm_i > 0) {
        mm_i--;
        i_s = i_s.Substring(0, 2) + mm_i.ToString("D2") + "59";
      }
      else {
        hh_i = Convert.ToInt32(i_s.Substring(0, 2));
        if (hh_i > 0) hh_i--;
        else hh_i=23;
        i_s = hh_i.ToString("D2") + "5959";
      }
    }
  } catch (Exception) {}
  return i_s;
}
//------------------------2---------------------------
// set_display
//--------------------------------------------------
public string set_display(char i_type2_c, string i_s) {
  // Type '*' masks the trimmed value: HALF and KANA characters become '*', FULL characters and
  // surrogate pairs become one full-width '＊' each, and combining marks are dropped. Other types
  // return the text as it is.
  if ('*' == i_type2_c) {
    int i;
    string s = "";
    i_s = i_s.Trim();
    for (i = 0; i < i_s.Length; i++) {
      int j = kind_code(i_s[i]);
      if (equal(j, 1, 3))
        s = s + "*";
      else if (equal(j, 2, 4))
        s = s + "＊";
      if (4 == j) i++;
    }
    return s;
  }
  return i_s;
}
//------------------------2---------------------------
// unicode_length
//--------------------------------------------------
public int unicode_length(string i_s) {
  int rc=0;
  // A surrogate is taken as a pair in one counted step; at a combining mark the inner loop passes
  // the whole run of marks within the same step.
  for (int i = 0; i < i_s.Length; i++, rc++) 
    if (Char.IsSurrogate(i_s[i]))  i++; else
    while (true)
      if (i < i_s.Length && UNION == kind_code(i_s[i])) i++;
      else break;
  return rc;
}
//------------------------2---------------------------
// set_unicode
//--------------------------------------------------
public string set_unicode(string i_s,int i_pos,int i_len,int i_sw) {
  // Substring by 1-based glyph position and glyph count, where a surrogate pair or a character
  // with its marks is one glyph; i_len -1 returns the rest, and a position past the end gives "".
  // With i_sw 0 the result also holds at most i_len UTF-16 units. Example: "ab", position 2,
  // length 1 gives "b".
  int i1 = 1;
  int i;
  for (i = 0; i1 < i_pos && i < i_s.Length; i++, i1++) {
    if (Char.IsSurrogate(i_s[i])) i++;
    while (true)
      if (i + 1 < i_s.Length &&  UNION == kind_code(i_s[i+1])) i++;
      else break;
  }
  if (i >= i_s.Length)
    return "";
  if (-1 == i_len) return i_s.Substring(i);
  i1 = i;
  int j0 = i;
  int j = 0;
  for(j=0;j<i_len && i<i_s.Length;j++) {
    if (Char.IsSurrogate(i_s[i])) { i++; i++; } else {
      i++;
      while (true)
        if (i < i_s.Length && UNION == kind_code(i_s[i])) i++;
        else break;
    }
    // With i_sw 0, a glyph that would take the span past i_len units is left out by returning to
    // j0, the end of the previous glyph.
    if (0 == i_sw) if (i_len < (i - i1)) {i = j0; break;}
    if (j+1 == i_len) break;
    j0 = i;
  }
  // A surrogate at the very end can move i one past the string, hence the clamp.
  if (i > i_s.Length) i = i_s.Length;
  return i_s.Substring(i1, i - i1);
}
//------------------------3---------------------------
// encoding
//--------------------------------------------------
public Encoding encoding(string i_s) {
  // An empty name gives Encoding.Default, and an unknown name gives null with err_s set, so
  // callers must check for null.
  Encoding code;
  if ("" == i_s) code = Encoding.Default;
  else {
    try {
      code = Encoding.GetEncoding(i_s);
    } catch (ArgumentException) {
      err_s = "Encoding(" + i_s + ") Error";
      code = null;
    }
  }
  return code;
}
//------------------------3---------------------------
// equal
//--------------------------------------------------
public bool equal(string i_s, string ix1_s) {
  // Each equal overload returns true when the first argument matches any of the others; strings
  // use ordinary string equality, which is ordinal and case-sensitive.
  if (i_s == ix1_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s) {
  if (i_s == ix1_s || i_s == ix2_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s, string ix8_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(string i_s, string ix1_s, string ix2_s, string ix3_s, string ix4_s, string ix5_s, string ix6_s, string ix7_s, string ix8_s, string ix9_s) {
  if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s || i_s == ix9_s) return true;
  return false;
}
//------------------------2---------------------------
// char
//--------------------------------------------------
public bool equal(char i_c, char ix1_c) {
  if (i_c == ix1_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c) {
  if (i_c == ix1_c || i_c == ix2_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c, char ix8_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(char i_c, char ix1_c, char ix2_c, char ix3_c, char ix4_c, char ix5_c, char ix6_c, char ix7_c, char ix8_c, char ix9_c) {
  if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c || i_c == ix9_c) return true;
  return false;
}
//------------------------3---------------------------
// int
//--------------------------------------------------
public bool equal(int i , int ix1) {
  if (i == ix1) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2) {
  if (i == ix1 || i == ix2) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3) {
  if (i == ix1 || i == ix2 || i == ix3) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7, int ix8) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7 || i == ix8) return true;
  return false;
}
//------------------------2---------------------------
public bool equal(int i, int ix1, int ix2, int ix3, int ix4, int ix5, int ix6, int ix7, int ix8, int ix9) {
  if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5 || i == ix6 || i == ix7 || i == ix8 || i == ix9) return true;
  return false;
}
//------------------------3---------------------------
}
