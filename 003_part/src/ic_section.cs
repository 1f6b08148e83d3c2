/*
 * Runs a small command script held in a data item. The script text is first expanded for the $$,
 * $- and $+ counter placeholders and scanned for ':' tags. Commands of the form NAME{opt}{opt}...
 * are then read one at a time, and each command reads only as many option groups as it needs.
 * Commands set data items, evaluate IF conditions, jump to tags, run SQL and DDL, read and write
 * files, synchronise tables, start processes and send over sockets or SMTP. The parse position
 * (z.prog, z.prog_s) lives in z, while the current options, edit cursor and PROGRAM keys live in
 * this object's fields, so compute, read, write, output and program depend on section() having
 * just loaded them. Commands up to a ';' form a chain: a success skips the rest, a failure falls
 * through to the next command, and an IF decides whether the command after it runs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net.Mail;
using System.Management;
using Microsoft.Win32;
/// <summary>
/// section の概要の説明です
/// </summary>
public class ic_section
{
	/// <summary>共通メソッドクラス</summary>
	public ic_z z;
	/// <summary>
	/// Set on entry and by set_name for _COUNTER, so that L3 in section() reloads counter from
	/// common_a[0] and expands the text again.
	/// </summary>
	private bool sw_counter_b=true;
	/// <summary>
	/// True when PROGRAM was given data names (opt3); without them only the key columns are written
	/// and compared.
	/// </summary>
	private bool sw_data_b = false;
	/// <summary>
	/// Value substituted for $$; $- and $+ receive counter-1 and counter+1.
	/// </summary>
	private int counter = 1;
	/// <summary>
	/// Digit counts of the three substitutions in the current expansion, e.g. counter 10 gives 2, 1
	/// and 2.
	/// </summary>
	private int counter_len_0 = 1;
	private int counter_len_m = 1;
	private int counter_len_p = 1;
	/// <summary>
	/// Digit counts from the previous expansion; a difference from the current ones means z.prog
	/// must be remapped.
	/// </summary>
	private int counter_len_old_0 = 1;
	private int counter_len_old_m = 1;
	private int counter_len_old_p = 1;
	/// <summary>
	/// Target of w_data_set, filled by set_name (or by _DATA), with w_kind_s holding its kind.
	/// </summary>
	private ic_data w_data_o;
	private string w_kind_s;
	/// <summary>
	/// Read position of edit_word and edit_left within edit_s; prog_edit1 and prog_edit2 reset it
	/// to 0.
	/// </summary>
	private int edit = 0;
	/// <summary>
	/// SET names that are handled without a data item and are dispatched by name in the reserved
	/// switches.
	/// </summary>
	private readonly string[] reserv_sx = {"_JOB_PERMISSION","_SQL_PERMISSION","_WMI","_CLICK","_CODE","_CODE39","_DATE","_DIGIT11",
		"_EDIT","_DATETIME","_EDIT_ERROR","_ENVIRONMENT","_SPACE","_ESC","_RETURN_SQL","_JAN","_NEXT","_REAL_TEST","_TRACE","_JOB",
		"_HEAD","_TITLE","_PASSWORD","_SQL_LIMIT","_PAGE_SW","_LOGIN_PASSWORD","_LOGIN_ID","_UPPER","_LOWER","_X","_SET","_DATA","_TRIM"};
	/// <summary>
	/// Reserved SET names that are accepted only when program_c is 'F'.
	/// </summary>
	private readonly string[] reserv2_sx={"_SETUP","_DB_SOFT","_INSTANCE","_SYSTEM","_SYSTEM_NAME","_PASSWORD_LINK","_PASSWORD_REAL",
		"_PASSWORD_TEST","_PASSWORD64_CHECK","_REGISTRY","_REGISTRY_WRITE","_LANG_SYSTEM","_PERSON"};
	private ic_read read_o;
	/// <summary>
	/// Delimiter that ended the latest edit_word or edit_left parse; loops test it for ',', '+' or
	/// '}'.
	/// </summary>
	private char edit_c = '\0';
	/// <summary>
	/// Edited text of the latest option read, which edit_word parses from position edit.
	/// </summary>
	private string edit_s;
	/// <summary>
	/// Edited options 1 to 6 of the current command; only the groups the command reads are
	/// refreshed, and later ones keep older values.
	/// </summary>
	private string opt1_s = "";
	private string opt2_s = "";
	private string opt3_s = "";
	private string opt4_s = "";
	private string opt5_s = "";
	private string opt6_s = "";
	/// <summary>
	/// cmd_s is the uppercased command as written; cmd2_s has any DBO_, LOGIN_ or OUT_ prefix
	/// removed and drives the switches.
	/// </summary>
	private string cmd_s;
	private string cmd2_s;
	/// <summary>
	/// File name characters refused when a time job (program_c 'T') opens a WRITE file.
	/// </summary>
	private readonly char[] file_cx={':','/','\\'};
	/// <summary>
	/// PROGRAM key and data column names; index i pairs with key_a[i] and data_a[i], the SQL
	/// literals that split_data builds alongside.
	/// </summary>
	private string[] key_sx={""};
	private string[] data_sx={""};
	private ArrayList key_a = new ArrayList();
	private ArrayList data_a =new ArrayList();
	/// <summary>
	/// E, P and N flags parsed from the PROGRAM operation option.
	/// </summary>
	private bool sw_e_program_b;
	private bool sw_p_program_b;
	private bool sw_n_program_b;
	/// <summary>
	/// Offset in prog_s where the running command starts; err3_s quotes the text from here.
	/// </summary>
	private int prog_cmd = 0;
	/// <summary>
	/// Connection kind passed to each sql_usr call of the current command.
	/// </summary>
	private string usr_s;
	public ic_section(/* パラメーター */ic_z i_z){z=i_z;read_o=new ic_read(z);}
	/// <summary>
	/// Builds the '(columns)VALUES(values)' tail of PROGRAM's INSERT. The common columns from
	/// z_insert_name and z_insert_value come first, then the key names and literals, then the data
	/// names and literals when sw_data_b is set. The names and values line up only because
	/// split_data filled both lists together.
	/// </summary>
	public string sql_insert(){
		string xt = "(" + z.z_insert_name();
		for (int xj = 0; xj < key_sx.Length; xj++)xt += "," + z.dot_string(key_sx[xj]);
		if (sw_data_b){
			for (int xj = 0; xj < data_sx.Length; xj++)xt += "," + z.dot_string(data_sx[xj]);
		}
		xt += ")VALUES(" + z.z_insert_value();
		for (int xj = 0; xj < key_a.Count; xj++)xt += "," + (string)key_a[xj];
		if (sw_data_b){
			for (int xj = 0; xj < data_a.Count; xj++)xt += "," + (string)data_a[xj];
		}
		return xt + ")";
	}
	/// <summary>
	/// Runs PROGRAM's one-row operation on table opt1_s, keyed by key_sx. opt4_s[0] selects the
	/// operation: 0 reads into data items, 1 cancels the keyed row, 2 inserts it (or updates a
	/// cancelled one), and 3 updates it. The E, P and N flags change the row-count rules. Returns 0
	/// on success or on a no-op, 1 on a SELECT or row-count failure, 9 when an item can't be set,
	/// and otherwise the sql_usr result of the write.
	/// </summary>
	public int program(){
		string xt = "";
		int xs_len = 3;
		// Slot 3 of the SQL counters holds PROGRAM's lookup.
		z.program_o.sql_cnt_ix[xs_len] = 0;
		// Any operation except 0, or a call with no data names, fetches only Z_CANCEL to test
		// whether the row exists; operation 0 with data names fetches those columns.
		if ((opt4_s[0] != '0' || data_sx[0] == "" && data_sx.Length == 1)){
			// The Z_CANCEL IS NULL filter applies to operation 0 and to operations with the P
			// flag; otherwise cancelled rows are counted as well.
			xt = "SELECT Z_CANCEL FROM " + opt1_s + z.db_o.lock1_s + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + (!(opt4_s[0] != '0' && !sw_p_program_b) ? " AND Z_CANCEL IS NULL" : "") + z.db_o.lock2_s;
		}else{
			xt = "SELECT " + sql_data("", ",", data_sx) + " FROM " + opt1_s + z.db_o.lock1_s + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + (!(opt4_s[0] != '0' && !sw_p_program_b) ? " AND Z_CANCEL IS NULL" : "") + z.db_o.lock2_s;
		}
		if (z.sql_o.sql_usr(xt, usr_s) != 0) return 1;
		z.program_o.sql_record_cnt_ix[xs_len] = z.db_record_cnt;
		// Operation 0 only reads: each data name gets its column of the first row, or '' when no
		// row matched.
		if (opt4_s[0] == '0'){
			if (data_sx[0] == "" && data_sx.Length == 1) return 0;
			for (int xj = 0; xj < data_sx.Length; xj++){
				if (!set_name(ref w_data_o, ref w_kind_s, data_sx[xj].Trim())) return 9;
				if (w_data_set(z.db_record_cnt == 0 ? "" : (string)z.sql_o.sql_a[xj])!=0) return 9;
			}
			return 0;
		}
		// N flag: when there is no row, or the row has a value in Z_CANCEL, operations 1 and 3 end
		// with 0; when an active row exists, operation 2 ends with 0.
		if (sw_n_program_b){
			if (z.db_record_cnt == 0 || "" != (string)z.sql_o.sql_a[0]){
				if (z.equal(opt4_s[0], '1', '3')) return 0;
			}else if (opt4_s[0] == '2') return 0;
		}
		// Without P, more than one row is an error, and operation 2 without E also fails on an
		// existing active row; e.g. adding an existing key sets err_s to DATA COUNT[1] and returns
		// 1.
		if (!sw_p_program_b && (1 < z.db_record_cnt || (0 < z.db_record_cnt && opt4_s[0] == '2' && !sw_e_program_b && "" == (string)z.sql_o.sql_a[0]))){
			z.err_s = "DATA COUNT[" + z.db_record_cnt + "]";
			return 1;
		}
		// Operations 1 and 3 need an active row and fail with DATA COUNT[0] unless E is set. With
		// E, operation 1 ends quietly and operation 3 ends quietly only with P as well; otherwise
		// operation 3 continues and inserts or updates.
		if ((z.db_record_cnt == 0 || "" != (string)z.sql_o.sql_a[0]) && z.equal(opt4_s[0], '1', '3')){
			if (!sw_e_program_b){
				z.err_s = "DATA COUNT[0]";
				return 1;
			}
			if (opt4_s[0] == '1' || (opt4_s[0] == '3' && sw_p_program_b && sw_e_program_b)) return 0;
		}
		// Operation 1 sets the row's cancel columns, using the SET list from z.z_update with
		// "CANCEL", and only touches an active row.
		if (opt4_s[0] == '1'){
			xt = "UPDATE " + opt1_s + " SET " + z.z_update("CANCEL", "") + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + " AND Z_CANCEL IS NULL";
		}else if (z.db_record_cnt == 0 && (opt4_s[0] == '2' || (opt4_s[0] == '3' && sw_e_program_b))){
			xt = "INSERT INTO " + opt1_s + sql_insert();
		}else{
			// Otherwise the data values are written. With data names, the WHERE adds ' AND(D1<>v1
			// OR ... OR Z_CANCEL IS NOT NULL)', so an unchanged active row is left alone.
			xt = "UPDATE " + opt1_s + " SET " + z.z_update("ADD_CHANGE_PROGRAM", "") + (sw_data_b ? sql_data(",", ",", data_sx, "=", data_a) : "") + sql_data(" WHERE ", " AND ", key_sx, "=", key_a) + ((opt4_s[0] == '3' && sw_p_program_b) ? " AND Z_CANCEL IS NULL" : "") + (sw_data_b ? sql_data(" AND(", " OR ", data_sx, "<>", data_a) + " OR Z_CANCEL IS NOT NULL)" : "");
		}
		return z.sql_o.sql_usr(xt, usr_s);
	}
	/// <summary>
	/// Reads option 1: z.prog_word takes the text up to '}' into o_org_s (the raw text kept in
	/// opt_org_sx), and z.edit produces o_s from it, lowercased first for HEAD and BODY. Resetting
	/// edit and setting edit_s lets edit_word parse this option from its start.
	/// </summary>
	private bool prog_edit1(ref string o_s, ref string o_org_s, bool i_b){
		bool xs=true;
		edit = 0;
		o_s = "";
		if (xs = z.prog_word(ref o_org_s, "}")) xs = z.edit(ref o_s, i_b ? o_org_s.ToLower() : o_org_s);
		edit_s = o_s;
		return xs;
	}
	/// <summary>
	/// Reads each later option, which must begin with '{'. An unknown command falls through every
	/// switch and keeps reading options, so a failure here for a cmd2_s that isn't in z.command_sx
	/// is reported as COMMAND NOT FOUND.
	/// </summary>
	private bool prog_edit2(ref string o_s, ref string o_org_s){
		bool xs=true;
		edit = 0;
		o_s = "";
		if (!(xs = z.prog_left("{"))) z.err_s = "'{' NOT FOUND[" + cmd_s + "]";
		else if (xs = z.prog_word(ref o_org_s, "}")) xs = z.edit(ref o_s, o_org_s);
		edit_s = o_s;
		if (!xs) if (Array.IndexOf(z.command_sx, cmd2_s) == -1) z.err_s = "COMMAND[" + cmd_s + "] NOT FOUND";
		return xs;
	}
	/// <summary>
	/// Splits a comma list of names, with line breaks removed, and resolves each through
	/// program_o.find_name, which creates no work items. z.sql_data's SQL form of each value is
	/// appended to o_data_a at the same index. An unknown name sets err_s and returns false.
	/// </summary>
	private bool split_data(ref string[] o_name_sx, ArrayList o_data_a, string i_s){
		ic_data xt_data_o = new ic_data();
		string xt_kind_s = "";
		o_name_sx = i_s.Replace(Environment.NewLine, "").Split(',');
		o_data_a.Clear();
		for (int xj = 0; xj < o_name_sx.Length; xj++){
			if (!z.program_o.find_name(ref xt_data_o, ref xt_kind_s, o_name_sx[xj].Trim())){
				z.err_s = "NAME [" + o_name_sx[xj].Trim() + "] NOT FOUND";
				return false;
			}
			o_data_a.Add(z.sql_data(xt_data_o, ""));
		}
		return true;
	}
	/// <summary>
	/// Joins names and values: i_sep1 before the first pair and i_sep2 before the others. E.g. ("
	/// WHERE ", " AND ", {A,B}, "=", {1,2}) gives " WHERE A=1 AND B=2". Names pass through
	/// z.dot_string.
	/// </summary>
	private string sql_data(string i_sep1_s, string i_sep2_s, string[] i_name_sx, string i_pat_s, ArrayList i_data_a){
		string xt = "";
		for (int xj = 0; xj < i_name_sx.Length; xj++) xt += (xj == 0 ? i_sep1_s : i_sep2_s) + z.dot_string(i_name_sx[xj]) + i_pat_s + i_data_a[xj];
		return xt;
	}
	/// <summary>
	/// Names only; e.g. ("", ",", {A,B}) gives "A,B" for a SELECT list.
	/// </summary>
	private string sql_data(string i_sep1_s, string i_sep2_s, string[] i_name_sx){
		string xt = "";
		for (int xj = 0; xj < i_name_sx.Length; xj++) xt += (xj == 0 ? i_sep1_s : i_sep2_s) + z.dot_string(i_name_sx[xj]);
		return xt;
	}
	/// <summary>
	/// Tests whether i_s comes next in edit_s at the cursor; edit is passed by reference to
	/// z.equal_left.
	/// </summary>
	public bool edit_left(string i_s){return z.equal_left(ref edit, i_s, edit_s);}
	/// <summary>
	/// Reads the next item of edit_s up to any character of i_s and leaves the delimiter in edit_c.
	/// A '}' is appended to the text, and callers stop their item loops when edit_c is '}'.
	/// </summary>
	private bool edit_word(ref string o_s, string i_s){return z.word(ref o_s, ref edit, ref edit_c, edit_s + "}", i_s, 1);}
	/// <summary>
	/// Evaluates an operand through program_o.set_data; o_c receives a character that IF passes on
	/// to z.compare.
	/// </summary>
	private bool set_data(ref string o_s, ref char o_c, string i_s){return z.program_o.set_data(ref o_s, ref o_c, i_s);}
	/// <summary>
	/// Resolves a target name into o_data_o and its kind. The checks run in this order: _COUNTER,
	/// existing names, new W work items, then the #, % and ! prefixes. Anything else, including an
	/// empty name or a name starting with '@', sets err_s and returns false.
	/// </summary>
	private bool set_name(ref ic_data o_data_o, ref string o_kind_s, string i_s){
		if (i_s == "") goto L1;
		// _COUNTER is common_a[0]; raising sw_counter_b makes section() reload counter and expand
		// the placeholders again at its next L3.
		if (i_s == "_COUNTER") {sw_counter_b=true;o_data_o = (ic_data)z.common_a[0];o_kind_s = "WORK";return true;}
		if (z.program_o.find_name(ref o_data_o, ref o_kind_s, i_s))return true;
		// An unknown name starting with W or w becomes a new item appended to work_a. A digit in
		// second place sets length2 to that digit with type1 '-', e.g. W2A gets length2 2; E or F
		// in second place becomes type1.
		if (char.ToUpper(i_s[0])=='W'){
			z.program_o.work_a.Add(new ic_data(i_s, z));
			o_data_o =(ic_data)z.program_o.work_a[z.program_o.work_a.Count - 1];
			if (i_s.Length > 1)if ('0' <= i_s[1] && '9' >= i_s[1]){
				o_data_o.length2 = Convert.ToInt32(i_s.Substring(1, 1));
				o_data_o.type1_s = "-";
			}else if (z.equal(i_s[1], 'E', 'F')) o_data_o.type1_s = "" + i_s[1];
			o_kind_s = "WORK";return true;
		}
		// The prefixed forms below need at least one character after the prefix.
		if (i_s.Length < 2) goto L1;
		if (i_s.StartsWith("#")){
			// # names go through z.common_set with the prefix removed; they are refused when
			// program_c is 'T' and sw_cgi is 0.
			if ('T' == z.program_c)if (z.sw_cgi==0) {z.err_s = "TIME JOB DATA NAME [" + i_s + "] NG";return false;}
			o_data_o = z.common_set(i_s.Substring(1),"");
			o_kind_s = "COMMON";
			return true;
		}
		// % names come from sw_a through z.get_name_add.
		if (i_s.StartsWith("%")){
			z.get_name_add(ref o_data_o, z.sw_a, i_s.Substring(1));
			o_kind_s = "SW";
			return true;
		}
		// All ! names share the single item common_a[1], which is renamed on each use; they are
		// refused for program_c 'T' and while now_kind_s starts with STOP.
		if (i_s.StartsWith("!")){
			if ('T' == z.program_c) {z.err_s = "TIME JOB DATA NAME [" + i_s + "] NG";return false;}
			if (z.program_o.now_kind_s.StartsWith("STOP")) {z.err_s = "STOP_... DATA NAME [" + i_s + "] NG";return false;}
			o_data_o = (ic_data)z.common_a[1];
			o_data_o.name_s = i_s;
			o_kind_s = "KEEP";
			return true;
		}
		if (i_s.StartsWith("@")) {z.err_s = "DATA NAME SET [" + i_s + "] NG";return false;}
		L1:
		z.err_s = "DATA NAME [" + i_s + "] NOT FOUND";
		return false;
	}
	/// <summary>
	/// Runs the current data item now_a[now_cnt] with kind '?', which also clears receive_sw_s on
	/// exit.
	/// </summary>
	public int section(){
		return section("?",(ic_data)z.program_o.now_a[z.program_o.now_cnt]);
	}
	/// <summary>
	/// Runs i_data_o's script. Returns 0 on a normal end, 1 on error (sw_err set to SW_ABORT or
	/// SW_ERROR, with the error strings filled), or 9 when LINK_SET can't resolve its name. The
	/// method is a goto state machine: L3 reads the next command, L2 records a success, L68 and L69
	/// turn result codes into fallback or abort, and L80 and L81 finish.
	/// </summary>
	public int section(string i_kind_s,ic_data i_data_o){
		ArrayList xf_sql_a = new ArrayList();
		ArrayList xf_data_a = new ArrayList();
		ArrayList xf_type_a = new ArrayList();
		ArrayList xf_tag_a = new ArrayList();
		ArrayList xf_tag2_a = new ArrayList();
		char[] xf_edit_cx = {' ',' '};
		char xf_comma_c = ' ';
		bool xf_employee_b=false;
		bool xf_admin_b = false;
		bool xf_not_sql_b = false;
		int xf=0;
		int xf_k = 0;
		int xf_y = 0;
		int xf_i = 0;
		int xf_split_form=0;
		int xf_reserv = 0;
		int xf_quote = 0;
		int xf_in_char = 0;
		int xf_found = 0;
		int xf_sql_ix = 0;
		int xf_len = 0;
		int xf_set_err = 0;
		int xf_edit_ix = 0;
		int xf_gt = 0;
		int xf_eq = 0;
		int xf_lt = 0;
		int xf_main_section = 0;
		string xf_add_s = "";
		string xf_columns_s = "";
		string xf_value_s = "";
		string xf_s = "";
		string xf_socket_s = "";
		string xf_socket_type = "";
		string xf_name_s = "";
		string xf_w = "";
		string xf_str = "";
		string xf_out_s = "";
		string xf_values_s = "";
		string xf_sep_s = "";
		string xf_keys = "";
		string xf_base_s = "";
		string[] xf_column_sx;
		string xf_mail_s = "";
		// Clears raw options 1 to 6 so that nothing left by an earlier section is copied into
		// text_sx.
		for (int xj = 1; xj < 7; xj++){
			z.program_o.text_sx[xj]="";
			z.program_o.opt_org_sx[xj]="";
		}
		z.prog = 0;
		prog_cmd = 0;
		// A CLICK call runs click_s; any other kind runs section1_s followed by section2_s. An
		// empty script is a normal end.
		if (i_kind_s=="CLICK") xf_value_s=i_data_o.click_s;
		else xf_value_s = i_data_o.section1_s + i_data_o.section2_s;
		if (xf_value_s=="") goto L80;
		counter = 1;
		sw_counter_b = true;
		((ic_data)z.common_a[0]).data_s = "1";
		goto L4;
		// L2: a command succeeded; main_section 1 skips the remaining commands up to the next ';',
		// so the first success ends the chain.
		L2:
		xf_main_section = 1;
		// L3: when set_name has flagged _COUNTER, counter is reloaded from it, and a value
		// z.to_int rejects resets it to 1.
		L3:
		if (!sw_counter_b) goto L7;
		sw_counter_b = false;
		if (!z.to_int(ref counter, ((ic_data)z.common_a[0]).data_s, '+')) counter = 1;
		// L4: expands the placeholders. When the parse position is already inside the text and any
		// of the three widths changed, z.prog is mapped from the old expansion to the new one.
		L4:
		counter_len_0 = ("" + counter).Length;
		counter_len_m = ("" + (counter - 1)).Length;
		counter_len_p = ("" + (counter + 1)).Length;
		if (z.prog != 0 && (counter_len_0 != counter_len_old_0 || counter_len_m != counter_len_old_m || counter_len_p != counter_len_old_p)){
			xf_k = xf_y = xf_i = 0;
			// Walks the raw text with xf_y in the old expansion and xf_i in the new one until xf_y
			// reaches z.prog. E.g. raw A$$B with counter 9 then 10 expands to A9B and then A10B,
			// and position 2 (at B) becomes 3.
			for (; xf_y < z.prog; xf_k++, xf_y++, xf_i++){
				if (xf_value_s[xf_k] == '$' && xf_k + 1 < xf_value_s.Length){
					if (xf_value_s[xf_k + 1] == '$'){
						xf_k++;
						xf_y += counter_len_old_0 - 1;
						xf_i += counter_len_0 - 1;
					}else if (xf_value_s[xf_k + 1] == '-'){
						xf_k++;
						xf_y += counter_len_old_m - 1;
						xf_i += counter_len_m - 1;
					}else if (xf_value_s[xf_k + 1] == '+'){
						xf_k++;
						xf_y += counter_len_old_p - 1;
						xf_i += counter_len_p - 1;
					}
				}
			}
			z.prog = xf_i;
			// The tag positions have shifted too, so the tag table is rebuilt at L7.
			xf_employee_b = false;
		}
		z.prog_s = xf_value_s.Replace("$$", "" + counter).Replace("$-", "" + (counter-1)).Replace("$+", "" + (counter+1));
		counter_len_old_0 = counter_len_0;
		counter_len_old_m = counter_len_m;
		counter_len_old_p = counter_len_p;
		// L7: once per expansion, scans the whole text and records each name ending in ':',
		// uppercased, together with the position after it, for JUMP and BACK. z.prog is saved and
		// restored around the scan, and an empty tag aborts.
		L7:
		if (!xf_employee_b){
			xf_k = z.prog;
			xf_tag_a.Clear();
			xf_tag2_a.Clear();
			z.prog = 0;
			while (z.prog_word(ref cmd_s, "{}:;*"))
				if (z.prog_c == ':'){
					if ("" != cmd_s){
						xf_tag_a.Add(cmd_s.ToUpper());
						xf_tag2_a.Add(z.prog);
					}else {z.err_s = "TAG is null";goto L76;}
				}
			xf_employee_b = true;
			z.prog = xf_k;
		}
		prog_cmd = z.prog;
		// Reads a command name up to '{', ':', ';' or '*'. Running out with nothing or only a line
		// break left is a normal end; other leftover text is reported as COMMAND[...].
		if (!z.prog_word(ref cmd_s, "{:;*")){
			if (z.equal(cmd_s, "", Environment.NewLine)) goto L80;
			goto L1;
		}
		cmd_s = cmd_s.ToUpper();
		// Tags and '*' are passed over.
		if (z.equal(z.prog_c, ':', '*')) goto L3;
		// ';' closes a chain and ends skip mode. An IF just before ';' is an error because no
		// command follows for it to govern.
		if (z.prog_c == ';'){
			if (z.equal(xf_main_section, -1, 2)){z.err_s = "IF...{...}; SEMICOLON FOUND";goto L76;}
			xf_main_section = 0;
		}
		// Any other stop without '{' is an error unless the text before it is empty or a line
		// break.
		if (z.prog_c != '{'){
			if(z.equal(cmd_s,"","\n"))goto L3;
			z.err_s=cmd_s;
			goto L76;
		}
		if (cmd_s == ""){ z.err_s = "COMMAND IS SPACE {" + z.prog_s.Substring(z.prog); goto L76;}
		// The command after an IF: after a true IF (-1) it runs and the chain proceeds normally;
		// after a false IF (2) it is skipped, along with the rest of the chain (1).
		if (xf_main_section == -1) xf_main_section = 0;
		else if (xf_main_section == 2) xf_main_section = 1;
		// When the previous command left sw_text_b set, its raw options are copied to text_sx
		// before this command overwrites opt_org_sx.
		if (z.program_o.sw_text_b){
			for (int xj = 1; xj < 7; xj++){
				z.program_o.text_sx[xj]=z.program_o.opt_org_sx[xj];
			}
		}
		// Every command reads option 1; the further options are read only when the switches below
		// reach commands that take them.
		if (!prog_edit1(ref opt1_s, ref z.program_o.opt_org_sx[1], z.equal(cmd_s, "HEAD", "BODY"))) goto L76;
		// Only commands that will run are traced.
		if (0==xf_main_section)z.trace(0,cmd_s + "{" + opt1_s + "}");
		// A DBO_, LOGIN_ or OUT_ prefix chooses usr_s and is stripped, e.g. DBO_SQL gives usr_s
		// DBO and cmd2_s SQL. Prefixed commands must pass z.menu_check; plain commands use
		// z.inp_out_s and skip it.
		if (4 < cmd_s.Length && cmd_s.StartsWith("DBO_")){usr_s="DBO";cmd2_s=cmd_s.Substring(4);}
		else if (6 < cmd_s.Length && cmd_s.StartsWith("LOGIN_")){usr_s="LOGIN";cmd2_s=cmd_s.Substring(6);}
		else if (4 < cmd_s.Length && cmd_s.StartsWith("OUT_")){usr_s="OUT";cmd2_s=cmd_s.Substring(4);}
		else{cmd2_s=cmd_s;usr_s = z.inp_out_s;goto L12;}
		if (!z.menu_check(cmd_s + "{", 0)) goto L76;
		L12:
		if (cmd2_s.StartsWith("REPLACE"))z.program_o.o_o_s = ("P" == z.db_s ? opt1_s : "O")+".";
		if (cmd2_s == ""){ z.err_s = "COMMAND IS SPACE " + z.prog_s.Substring(z.prog); goto L76;}
		// By default this command's options are kept for text_sx; many cases clear the flag again.
		z.program_o.sw_text_b = true;
		switch (cmd2_s){
			// SET{a=x+y,b+=z,...}: assigns each target in turn. A failing ordinary assignment is
			// remembered (the first one only) and the rest still run; failures on attributes or
			// reserved names abort at once.
			case "SET"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				xf_set_err = z.SW_OFF;
				xf_s = "";
				if (!edit_word(ref xf_w, "+=")) goto L76;
				while (true){
					xf_keys="";
					// Reserved names skip item lookup; names in reserv2_sx are allowed only when
					// program_c is 'F'.
					if (-1 != (xf_reserv = Array.IndexOf(reserv_sx, xf_w.ToUpper()))) goto L13;
					if (-1 != (xf_reserv = Array.IndexOf(reserv2_sx, xf_w.ToUpper()))){
						if ('F' == z.program_c) goto L13;
						goto L65;
					}
					// A '@' after the first character splits NAME@KEY, and the key selects an
					// attribute of the item instead of its value.
					if ((xf_k = xf_w.IndexOf('@',1)) != -1){
						xf_keys = xf_w.Substring(xf_k);
						xf_base_s=xf_w.Substring(0,xf_k);
					}
					else xf_base_s = xf_w;
					// _DATA targets the section's own data item.
					if (xf_base_s=="_DATA")
					{
						w_data_o = i_data_o;
						w_kind_s = z.program_o.now_kind_s;
					}else if (!set_name(ref w_data_o, ref w_kind_s, xf_base_s)) goto L76;
					// A DATA-kind item may take a plain value only while now_kind_s is DATA,
					// START, SQL or STOP..., when program_s is NOT, or in COLOR calls; attribute
					// keys are allowed anywhere.
					if (z.program_o.program_s != "NOT" && w_kind_s == "DATA" && z.program_o.now_kind_s != "DATA" && z.program_o.now_kind_s != "START" && z.program_o.now_kind_s != "SQL" && !z.program_o.now_kind_s.StartsWith("STOP") && i_kind_s != "COLOR")
						if (xf_keys == ""){z.err_s = "SET NG[" + w_data_o.name_s + "]";goto L76;}
					xf_w=w_data_o.name_s;
					L13:
					xf_str = "";
					// '+=' appends: '+' must be followed by '=', and the item's current value
					// becomes the prefix.
					if ('+' == edit_c){
						if (!edit_left("=")) goto L76;
						xf_str=w_data_o.data_s;
					}
					else xf_str = "";
					// Collects the '+'-joined operands. All but the last are appended to xf_str,
					// and the last stays in xf_name_s, because some reserved names use the two
					// parts separately. E.g. W1=A+B+C leaves xf_str AB and xf_name_s C.
					while (true){
						if (!edit_word(ref xf_name_s, "+,}")) goto L76;
						if (!set_data(ref xf_name_s, ref xf_edit_cx[0], xf_name_s)) goto L76;
						if ('+' != edit_c) break;
						xf_str+=xf_name_s;
					}
					switch (xf_w.ToUpper()){
						case "_JOB_PERMISSION":
							if (!z.menu_check("_JOB_PERMISSIN", 1)) goto L76;
							z.program_o.job_permission_s = xf_out_s = xf_name_s;
							goto L17;
						case "_SQL_PERMISSION":
							if (!z.menu_check("_SQL_PERMISSIN", 1)) goto L76;
							z.program_o.sql_permission_s = xf_out_s = xf_name_s;
							goto L17;
						// _WMI: xf_str is the object path given to ManagementObject and xf_name_s
						// is the property; any failure gives ''.
						case "_WMI":
							try{xf_out_s = new ManagementObject(xf_str)[xf_name_s].ToString();}
							catch (Exception){xf_out_s = "";}
							z.program_o.wmi_s = xf_out_s;
							goto L17;
						// _REGISTRY reads value xf_name_s from subkey xf_str of HKEY_LOCAL_MACHINE
						// and keeps the subkey path for _REGISTRY_WRITE. A missing key or value
						// throws, and the exception text aborts the section.
						case "_REGISTRY":
							try{
								RegistryKey xf_reg = Registry.LocalMachine.OpenSubKey(xf_str);
								z.registry_s = xf_out_s = xf_reg.GetValue(xf_name_s).ToString();
								if (xf_out_s == null) z.registry_s = xf_out_s = "";
							}catch (Exception xf_e){z.err_s=xf_e.Message;goto L76;}
							z.registry_key_s=xf_str;
							goto L17;
						// Only when sw_setup is 1: writes value xf_name_s under the name xf_str in
						// the subkey last read by _REGISTRY, as an int when Convert.ToInt32
						// accepts it and as a string otherwise.
						case "_REGISTRY_WRITE":
							if (1 != z.sw_setup) {z.err_s="NOT SETUP";goto L76;}
							xf_out_s=xf_str+"+"+xf_name_s;
							xf_k=0;
							object xf_x;
							try{xf_x=Convert.ToInt32(xf_name_s);}
							catch(Exception){xf_x=xf_name_s;}
							try{
								RegistryKey xf_reg = Registry.LocalMachine.CreateSubKey(z.registry_key_s);
								xf_reg.SetValue(xf_str,xf_x);
							}
							catch (Exception xf_e){z.err_s=xf_e.Message;goto L76;}
							goto L17;
						case "_UPPER":
							z.program_o.upper_s = xf_out_s = xf_name_s.ToUpper();
							goto L17;
						case "_LOWER":
							z.program_o.lower_s = xf_out_s = xf_name_s.ToLower();
							goto L17;
						case "_PERSON":
							z.person_s = xf_out_s = xf_name_s;
							goto L17;
						// ic_password.pwd runs only after a successful _PASSWORD64_CHECK in this
						// call (xf_admin_b) or for two listed job_s values; otherwise the result
						// is ''.
						case "_PASSWORD":
							if (xf_admin_b || z.equal(z.job_s, "ZZZZ010121", "ZZZZ010124")){
								z.password_s = xf_out_s = ic_password.pwd(xf_str, z.setup_s, xf_name_s);
							}else z.password_s = xf_out_s = "";
							goto L17;
						case "_LANG_SYSTEM":
							z.lang_system_s = xf_out_s = xf_name_s;
							goto L17;
					}
					// Appends the last operand to give the full value.
					xf_str += xf_name_s;
					if (-1 == xf_reserv){
						if ("" == xf_keys){
							// For an ordinary item, the first failure's err_s is kept in xf_s and
							// reported when SET ends, while later assignments are still tried.
							if (w_data_set(xf_str) != 0 && z.SW_OFF == xf_set_err)
							{
								xf_set_err = z.SW_ERROR;
								xf_s=z.err_s;
							}
							goto L18;
						}
						xf_out_s=xf_str;
						// Attribute keys validate their values before storing them; an unknown key
						// aborts with KEY NG.
						switch (xf_keys.ToUpper()){
							// @MARK2 accepts empty, space, /, ! or O, stores empty as ' ', and is
							// refused when the item's mark2_c is 'N'.
							case "@MARK2":
								if ('N' == w_data_o.mark2_c || !z.equal(xf_str, "", " ", "/", "!", "O")){ z.err_s = "SET{..@MARK2 NG"; goto L76; }
								xf_out_s = "" == xf_str ? " " : xf_str;
								w_data_o.mark2_c = xf_out_s[0];
								goto L17;
							case "@MARK3":
								// @MARK3 accepts empty, blank or one of =, <, >, <=, >=, <>; a
								// single space is stored as ''.
								if (!z.equal(xf_str, "", " ", "=", "<", ">", "<=", ">=", "<>")){ z.err_s = "SET{..@MARK3 NG"; goto L76; }
								xf_out_s = " " == xf_str ? "" : xf_str;
								w_data_o.mark3_s = xf_out_s;
								goto L17;
							case "@TYPE1":
								xf_out_s = "" == xf_str ? " " : xf_str;
								w_data_o.type1_s = xf_out_s;
								goto L17;
							case "@TYPE2":
								// @TYPE2 keeps its first character only when it suits type1: Z or
								// C for + and - items, and L, K or * for others. Anything else, or
								// empty, becomes ' '.
								xf_out_s = "" == xf_str ? " " : (z.find_char(xf_str[0], z.find_char(w_data_o.type1_s[0], "+-") ? "ZC" : "LK*") ? xf_str : " ");
								w_data_o.type2_c = xf_out_s[0];
								goto L17;
							// @LENGTH0 and @LENGTH1 apply only to W items, and @LENGTH2 is refused
							// on + and - items; a value z.to_int rejects aborts.
							case "@LENGTH0":
								if (!w_data_o.name_s.StartsWith("W")){ z.err_s = "SET{..@LENGTH0 NG"; goto L76; }
								if (!z.to_int(ref w_data_o.length0, xf_str, '+')) goto L76;
								goto L17;
							case "@LENGTH1":
								if (!w_data_o.name_s.StartsWith("W")){ z.err_s = "SET{..@LENGTH1 NG"; goto L76; }
								if (!z.to_int(ref w_data_o.length1, xf_str, '+')) goto L76;
								goto L17;
							case "@LENGTH2":
								if (z.equal(w_data_o.type1_s, "+", "-")){ z.err_s = "SET{..@LENGTH2 NG"; goto L76; }
								if (!z.to_int(ref w_data_o.length2, xf_str, '+')) goto L76;
								goto L17;
							case "@COLOR": goto L17;
							case "@WHERE":
								w_data_o.where_s = xf_str;
								goto L17;
						}
						z.err_s = xf_keys + " NG";goto L76;
					}
					// The remaining reserved names take the whole joined value and store their
					// result in z or program_o; xf_out_s is what gets traced.
					switch (xf_w.ToUpper()){
						case "_CODE":
							// Empty gives '1'; otherwise the value is z.kind_code of the first
							// character.
							xf_out_s = z.program_o.code_s = "" == xf_str ? "1" : "" + z.kind_code(xf_str[0]);
							goto L17;
						case "_CODE39":
							xf_out_s = z.program_o.code39_s = z.code39(xf_str);
							goto L17;
						case "_DIGIT11":
							xf_out_s = z.program_o.digit11_s = z.digit11(xf_str);
							goto L17;
						case "_DATE":
							xf_out_s = z.program_o.date_s = z.date(xf_str);
							goto L17;
						case "_EDIT":
							if (!z.edit(ref xf_out_s, xf_str)) goto L76;
							z.program_o.edit_s = xf_out_s;
							goto L17;
						case "_EDIT_ERROR":
							z.edit(ref xf_out_s, xf_str);
							z.program_o.edit_error_s = xf_out_s;
							goto L17;
						case "_ENVIRONMENT":
							z.program_o.environment_s = xf_out_s = Environment.GetEnvironmentVariable(xf_str);
							goto L17;
						case "_ESC":
							z.program_o.sw_esc_b = "1" == xf_str;
							xf_out_s = xf_str;
							goto L17;
						case "_RETURN_SQL":
							z.sw_return_sql = "1" == xf_str ? 1 : 0;
							xf_out_s = xf_str;
							goto L17;
						case "_SPACE":
							xf_out_s = "";
							// Every character below ' ', such as a tab or a line break, becomes a
							// space.
							for (xf_i = 0; xf_i < xf_str.Length; xf_i++) xf_out_s += (' ' > xf_str[xf_i]) ? ' ' : xf_str[xf_i];
							z.program_o.space_s = xf_out_s;
							goto L17;
						case "_JAN":
							z.program_o.jan_s = xf_out_s=z.jan(xf_str);
							goto L17;
						case "_NEXT":
							z.program_o.next_s = xf_out_s=z.next(xf_str);
							goto L17;
						// ALTER flips test_s between REAL and TEST and runs z.init_fix, but only
						// for one listed job_s. Otherwise, for job_s starting ZZZZ01 or ZZZZ99,
						// sw_setup 1 or menu_permission_s ZZZZ: REAL sets real_test_s to REAL only
						// when test_s is REAL, and any other value sets TEST. L81 restores
						// real_test_s from test_s.
						case "_REAL_TEST":
							if ("ALTER" == xf_str){
								if ("ZZZZ010220" == z.job_s){
									if ("REAL" == z.test_s) xf_out_s = z.real_test_s = z.test_s = "TEST"; else xf_out_s = z.real_test_s = z.test_s = "REAL";
									z.init_fix();
								}
							}
							else if (z.job_s.StartsWith("ZZZZ01") || z.job_s.StartsWith("ZZZZ99") || 1 == z.sw_setup || z.menu_permission_s == "ZZZZ")
								if ("REAL" == xf_str){ if ("REAL" == z.test_s) z.real_test_s = xf_out_s = "REAL"; }
								else z.real_test_s = xf_out_s = "TEST";
							goto L17;
						case "_SQL_LIMIT":
							// The limit is one-shot: the next SQL1, SQL2, SQL_FILE or SQL_FILE2
							// moves it into z.sql_limit and resets it to 0.
							z.to_int(ref z.program_o.sql_limit_org, xf_str, '+' );
							xf_out_s = xf_str;
							goto L17;
						// Only switches 0 to 1 or 1 to 0; a repeated or other value changes
						// nothing and traces ''.
						case "_TRACE":
							if ("0" == z.sw_trace_s && "1" == xf_str) z.sw_trace_s = xf_out_s = "1"; else if ("1" == z.sw_trace_s && "0" == xf_str) z.sw_trace_s = xf_out_s = "0"; else xf_out_s = "";
							goto L17;
						case "_TRIM":
							z.trim_s = xf_str.Trim();
							goto L17;
						case "_JOB":
							// Allowed only for program_c 'M' or 'F'; the title bar is refreshed
							// afterwards.
							if (z.equal(z.program_c, 'M', 'F')){z.job_s = xf_out_s = xf_str;z.title_bar();}else {z.err_s = "_JOB NG";goto L76;}
							goto L17;
						case "_SETUP":
							if (1 == z.sw_setup) z.setup_s = xf_out_s = xf_str;
							goto L17;
						case "_DB_SOFT":
							xf_out_s = xf_str;
							z.set_db_soft(xf_out_s);
							goto L17;
						case "_INSTANCE":
							z.instance_s = xf_out_s = xf_str;
							// After storing the instance name, calls z.sql_o.sql_close with
							// z.COMMIT.
							z.sql_o.sql_close(z.COMMIT,0);
							goto L17;
						case "_LOGIN_PASSWORD":
							z.program_o.login_password_s = xf_out_s = xf_str;
							goto L17;
						case "_LOGIN_ID":
							z.program_o.login_id_s = xf_out_s = xf_str;
							goto L17;
						// Also runs z.set_db and rebuilds exe_option_s as exe_param_s, a space,
						// server_name_s, '_', system_s and '.i'.
						case "_SYSTEM":
							z.system_s = xf_out_s = xf_str;
							z.set_db();
							z.title_bar();
							z.exe_option_s = z.exe_param_s + " " + z.server_name_s + "_" + z.system_s + ".i";
							goto L17;
						case "_SYSTEM_NAME":
							z.system_name_s = xf_out_s = xf_str;
							goto L17;
						case "_PASSWORD_LINK":
							// These store ic_password.pwddb of the value only when sw_setup is 1;
							// otherwise they trace ''.
							if (1 == z.sw_setup) z.password_link_s = xf_out_s = ic_password.pwddb(xf_str, xf_w, z, "IN"); else xf_out_s = "";
							goto L17;
						case "_PASSWORD_REAL":
							if (1 == z.sw_setup) z.password_real_s = xf_out_s = ic_password.pwddb(xf_str, xf_w, z, "IN"); else xf_out_s = "";
							goto L17;
						case "_PASSWORD_TEST":
							if (1 == z.sw_setup) z.password_test_s = xf_out_s = ic_password.pwddb(xf_str, xf_w, z, "IN"); else xf_out_s = "";
							goto L17;
						case "_PASSWORD64_CHECK":
							// Gives NG unless sw_setup is 1 and the value is non-empty; an OK
							// result enables _PASSWORD for the rest of this section call.
							z.password64_check_s = xf_out_s = (1 == z.sw_setup && "" != xf_str) ? ic_password.pwd64(xf_str,z) : "NG";
							if ("OK" == z.password64_check_s) xf_admin_b = true;
							goto L17;
						case "_DATETIME":
							z.program_o.datetime_s = xf_out_s=z.datetime_edit(xf_str,2);
							goto L17;
						case "_X":
							z.x_s = xf_out_s = xf_str;
							goto L17;
						case "_SET":
							z.set_s = xf_out_s = xf_str;
							goto L17;
					}
					z.err_s = "PROGRAM MISS [" + xf_w.ToUpper() + "]";
					goto L76;
					// L17: traces NAME@KEY="value" for the handled target.
					L17:
					z.trace(0, xf_w + xf_keys.ToUpper() + "=\"" + xf_out_s + "\"");
					L18:
					if ('}' == edit_c){
						xf = xf_set_err;
						z.err_s = xf_s;
						goto L68;
					}
					if (!edit_word(ref xf_w, "+=")) goto L76;
					// An empty name after ',' assigns to the previous target again.
					if ("" == xf_w) goto L13;
				}
			// IF{a=b,c<d,...}: the conditions separated by ',' are ORed. The first true one sets
			// main_section to -1, so the next command runs; reaching '}' sets 2, which skips the
			// rest of the chain. In skip mode an IF only sets 2.
			case "IF"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section){ xf_main_section = 2; goto L3; }
				xf_not_sql_b=false;
				// A leading '!' that isn't followed by '=' stays on the left operand's name for
				// set_data instead of being read as an operator.
				if (edit_s.Length > edit + 2 && edit_s[edit] == '!' && edit_s[edit + 1] != '='){
					edit++;
					xf_not_sql_b = true;
				}
				if (!edit_word(ref xf_name_s, "=><!")) goto L76;
				if (xf_not_sql_b) xf_name_s = "!" + xf_name_s;
				while (true){
					if (!set_data(ref xf_w, ref xf_edit_cx[0], xf_name_s)) goto L76;
					xf_edit_ix = 0;
					if (xf_name_s.Length > 1){
						// When the left name, after an optional '$', starts with #, ! or @, the
						// right operand's edit character is passed to z.compare instead of the
						// left one.
						xf_y = ('$' == xf_name_s[0]) ? 1 : 0;
						if (z.equal(xf_name_s[xf_y], '#', '!', '@')) xf_edit_ix = 1;
					}
					while (true){
						xf_gt = xf_eq = xf_lt = 0;
						// The flags mark which orderings count as true. After '!', '<' means >=
						// (gt, eq), '>' means <= and '=' means <>. '<>' and '><' give gt plus lt,
						// and a trailing '=' adds eq, e.g. '<=' sets lt and eq.
						if ('!' == edit_c){
							if (edit_left("<")){ xf_gt = xf_eq = 1; goto L20; }
							if (edit_left(">")){ xf_eq = xf_lt = 1;goto L20; }
							if (edit_left("=")){ xf_gt = xf_lt = 1;  goto L20;  }
							goto L76;
						}
						if ('=' == edit_c)xf_eq = 1;
						else if ('<' == edit_c){
							xf_lt = 1;
							if (edit_left(">")) { xf_gt=1; goto L20; }
						}
						else { xf_gt = 1; if (edit_left("<")) { xf_lt = 1; goto L20; } }
						if (edit_left("=")) xf_eq = 1;
						L20:
						if (!edit_word(ref xf_name_s, ",}")) goto L76;
						if (!set_data(ref xf_str, ref xf_edit_cx[1], xf_name_s)) goto L76;
						// z.compare returns 0 for true and 9 for an unusable comparison, which
						// aborts; other values mean false.
						xf = z.compare(ref xf_out_s, xf_w, xf_edit_cx[xf_edit_ix], xf_gt, xf_eq, xf_lt, xf_str);
						z.trace(0, "" + xf_edit_cx[xf_edit_ix] + "\"" + xf_w.Replace("\"", "\"\"") + "\"" + xf_out_s + "\"" + xf_str.Replace("\"", "\"\"") + "\"");
						if (0 == xf){ xf_main_section = -1;goto L3; }
						if (9 == xf) goto L76;
						// After ',' a non-empty name starts a new left operand, while an empty one
						// reuses the current left value with a new operator, e.g. IF{W1=A,<B}.
						if ('}' == edit_c) { xf_main_section = 2;goto L3; }
						xf_not_sql_b = false;
						if (edit_s.Length > edit + 2 && edit_s[edit] == '!' && edit_s[edit + 1] != '='){
							edit++;
							xf_not_sql_b = true;
						}
						if (!edit_word(ref xf_name_s, "=><!")) goto L76;
						if (xf_not_sql_b) xf_name_s = "!" + xf_name_s;
						if ("" != xf_name_s) break;
					}
				}
			// JUMP{tag} continues after the first tag of that name that lies past the current
			// position. The empty-tag check comes before the skip check, so it aborts even when
			// the command is skipped.
			case "JUMP"://--------------------------------
				z.program_o.sw_text_b = false;
				if ("" == opt1_s){ z.err_s = "JUMP TAG SPACE";goto L76;}
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.ToUpper();
				xf_k = 0;
				while (xf_tag_a.Count > xf_k){
					if (opt1_s == (string)xf_tag_a[xf_k] && (int)xf_tag2_a[xf_k]>z.prog){
						z.prog = (int)xf_tag2_a[xf_k];
						goto L3;
					}
					xf_k++;
				}
				z.err_s = "TAG [" + opt1_s + "] NOT FOUND";
				goto L76;
			// BACK searches from the end for the nearest tag of that name that lies before the
			// current position.
			case "BACK"://--------------------------------
				z.program_o.sw_text_b = false;
				if ("" == opt1_s){ z.err_s = "BACK TAG SPACE";goto L76;}
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.ToUpper();
				xf_k = xf_tag_a.Count - 1;
				while (0 <= xf_k){
					if (opt1_s == (string)xf_tag_a[xf_k] && (int)xf_tag2_a[xf_k]<z.prog){
						z.prog = (int)xf_tag2_a[xf_k];
						goto L3;
					}
					xf_k--;
				}
				z.err_s = "TAG [" + opt1_s + "] NOT FOUND";
				goto L76;
			case "COMPUTE"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				xf = compute(0);
				goto L68;
			case "COMPUTE_CUT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				xf = compute(1);
				goto L68;
			// EXIT{} ends normally, and _END sets sw_program to the last entry of program_list_o.
			// +1 sets -2, and any other +n is an error. -n counts back from the list size, floored
			// at 0, e.g. -2 with 5 entries gives 3. A bare n is used only if it doesn't exceed the
			// size.
			case "EXIT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if ("" == opt1_s) goto L80;
				if ("_END" == opt1_s){
					z.sw_program = z.program_list_o.a.Count-1;
					goto L80;
				}
				if (z.equal(opt1_s[0], '-', '+')) xf_k = 1;
				else xf_k = 0;
				try{
					xf_k = Convert.ToInt32(opt1_s.Substring(xf_k));
					if ('+' == opt1_s[0]){
						if (1 != xf_k) goto L25;
						z.sw_program = -2;
						goto L80;
					}else if ('-' == opt1_s[0]){
						z.sw_program = z.program_list_o.a.Count - xf_k;
						if (0 > z.sw_program)z.sw_program = 0;
					}else{
						if (xf_k > z.program_list_o.a.Count) goto L25;
						z.sw_program = xf_k;
					}
					goto L80;
			L25:
					z.err_s = "EXIT NUMBER [" + xf_k + "]";
				}catch (Exception){goto L26;}
				goto L76;
			// L26: the number didn't parse, so the option is passed to program_o.exit and sw_exit
			// becomes 1.
			L26:
				if (!z.program_o.exit(opt1_s, cmd2_s)) goto L76;
				z.sw_exit = 1;
				goto L80;
			case "EXIT2"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (!z.program_o.exit(opt1_s, cmd2_s)) goto L76;
				z.sw_exit = 2;
				goto L80;
			case "EXIT3"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (!z.program_o.exit(opt1_s, cmd2_s)) goto L76;
				z.sw_exit = 3;
				goto L80;
			// Runs opt1 as a statement and stores the affected row count; refused when program_c
			// is 'M'.
			case "SQL"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf = z.sql_o.sql_usr(opt1_s, usr_s);
				z.sql_count_123 = z.db_affected_cnt;
				goto L67;
			case "SQL1"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf_sql_ix = 1;
				xf_sql_a = z.program_o.sql1_a;
				goto L60;
			// Builds a menu query into result slot 1. The two-character parts of job_s at offsets
			// 4 and 6 choose which menu column opt1 bounds: level 1 when the first part is 00,
			// level 2 when the second is 00, and level 3 otherwise. The security CASE column is
			// built only when sw_security isn't SECURITY_OFF, and TEST rows are included unless
			// test_s is REAL.
			case "SQL1_MENU":
				if (0!=xf_main_section) goto L3;
				if ("00" == z.job_s.Substring(4, 2)){
					xf_w = "1";
					xf_str = "<='" + opt1_s.Replace("'", "''") + "' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3='00'";
				}
				else if ("00" == z.job_s.Substring(6, 2)){
					xf_w = "2";
					xf_str = "='" + z.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2<='" + opt1_s.Replace("'", "''") + "' AND ZZZZ_MENU3='00'";
				}
				else{
					xf_w = "3";
					xf_str = "='" + z.job_s.Substring(4, 2) + "' AND ZZZZ_MENU2 in('00','" + z.job_s.Substring(6, 2) + "') AND ZZZZ_MENU3<='" + opt1_s.Replace("'", "''") + "'";
				}
				opt1_s = "SELECT ZZZZ_MENU" + xf_w + ",ZZZZ_MENU1,ZZZZ_MENU2,ZZZZ_MENU3,ZZZZ_MENU,ZZZZ_SECURITY," +
					(z.SECURITY_OFF != z.sw_security ?
					"CASE WHEN ZZZZ_SECURITY IN('X',' ') THEN '-' WHEN 'ZZZZ'='" + z.permission_s + "' AND '" + z.SECURITY_ADMIN + "'='" + z.sw_security +
					"' THEN '-' WHEN ZZZZ_SECURITY='A' THEN (CASE WHEN '" + z.SECURITY_ADMIN + "'='" + z.sw_security +
					"' AND  ZZZZ_PERMISSION IN('ZZZZ','" + z.permission_s + "') THEN '-' ELSE '+' END) WHEN ZZZZ_SECURITY='P' AND '" + z.SECURITY_OFF + "'<>'" + z.sw_security +
					"' OR '" + z.SECURITY_ADMIN + "'='" + z.sw_security + "' AND ZZZZ_PERMISSION IN('ZZZZ','" + z.permission_s +
					"') OR EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z.db_o.c_s + "ZZZZ_MENU1" + z.db_o.c_s + "ZZZZ_MENU2" + z.db_o.c_s +
					"ZZZZ_MENU3=ZZZZ_JOB AND ZZZZ_PERSON='" + z.person_s.Replace("'", "''") + "' AND X2.Z_CANCEL IS NULL AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z.db_o.date8_select_s +
					") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z.db_o.date8_select_s +
					")) OR EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_JOB_TABLE X2 WHERE ZZZZ_MENU0" + z.db_o.c_s + "ZZZZ_MENU1" + z.db_o.c_s + "ZZZZ_MENU2" + z.db_o.c_s +
					"ZZZZ_MENU3=ZZZZ_JOB  AND X2.Z_CANCEL IS NULL AND EXISTS (SELECT 'A' FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_SECURITY_G_TABLE X3 WHERE X3.ZZZZ_GROUP=X2.ZZZZ_GROUP AND X3.ZZZZ_PERSON='" + z.person_s.Replace("'", "''") +
					"' AND X3.Z_CANCEL IS NULL AND (ZZZZ_END_DATE=' ' OR ZZZZ_END_DATE>=" + z.db_o.date8_select_s + ") AND (ZZZZ_BEGIN_DATE=' ' OR ZZZZ_BEGIN_DATE<=" + z.db_o.date8_select_s +
					"))) THEN '-' ELSE '+' END "
					: "'='") +
					"FROM " + z.sql_o.m_real_dbo_zzzz() + "_I_MENU_TABLE X1 WHERE ZZZZ_LANG='" + z.lang_s + "' AND (ZZZZ_MENU0='" + z.job_s.Substring(0, 4) +
					"' AND (ZZZZ_MENU1" + xf_str + " OR ZZZZ_MENU1='00' AND ZZZZ_MENU2='00')OR ZZZZ_MENU0='" + z.job_s.Substring(0, 4) +
					"' AND ZZZZ_MENU1='00' AND ZZZZ_MENU2='00' AND ZZZZ_MENU3 IN('98','99')) AND ZZZZ_TEST in(' '" + ("REAL" == z.test_s ? "" : ",'TEST'") +
					") AND Z_CANCEL IS NULL ORDER BY 2,3,4";
				// Marks slot 1 as open and rewinds its cursor so that SQL1_NEXT starts at the
				// first row.
				xf_sql_ix = 1;
				xf_sql_a = z.program_o.sql1_a;
				z.program_o.sw_sql_ix[xf_sql_ix] = 1;
				z.program_o.sql_cnt_ix[xf_sql_ix] = 0;
				xf = z.sql_o.sql_dbo_zzzz(xf_sql_a, opt1_s);
				z.program_o.sql_record_cnt_ix[xf_sql_ix] = z.db_record_cnt;
				z.program_o.sql_column_cnt_ix[xf_sql_ix] = z.db_column_cnt;
				goto L68;
			// SQLn_FIRST rewinds an open result and SQLn_NEXT copies the next row into items;
			// using either before its SQLn has run aborts with NG.
			case "SQL1_FIRST"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (1 != z.program_o.sw_sql_ix[1]) goto L64;
				xf_sql_ix = 1;
				z.program_o.sql_cnt_ix[xf_sql_ix] = 0;
				goto L3;
			case "SQL1_NEXT":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (1 != z.program_o.sw_sql_ix[1]) goto L64;
				xf_sql_ix = 1;
				xf_sql_a = z.program_o.sql1_a;
				goto L62;
			case "SQL2"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf_sql_ix = 2;
				xf_sql_a = z.program_o.sql2_a;
				goto L60;
			case "SQL2_FIRST"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (1 != z.program_o.sw_sql_ix[2]) goto L64;
				xf_sql_ix = 2;
				z.program_o.sql_cnt_ix[xf_sql_ix] = 0;
				goto L3;
			case "SQL2_NEXT":
				if (0!=xf_main_section) goto L3;
				if (1 != z.program_o.sw_sql_ix[2]) goto L64;
				xf_sql_ix = 2;
				xf_sql_a = z.program_o.sql2_a;
				goto L62;
			case "DROP_TABLE"://--------------------------------
				if ('M' == z.program_c) goto L75;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0!=xf_main_section) goto L3;
				xf = z.sql_o.sql_usr("DROP TABLE " + opt1_s, usr_s);
				// Any of the listed db_error_s codes counts as success and is cleared.
				if (z.equal(z.db_error_s, "M3701", "P_NOT_EXIST", "I-204", "O942")){z.db_error_s = "";xf = 0;}
				goto L67;
			case "SLEEP"://--------------------------------
				z.program_o.sw_text_b = false;
				// SLEEP{n} waits n seconds; the number is checked even when the command is
				// skipped.
				if (!z.to_int(ref xf_y, opt1_s, '+')){z.err_s="[" + opt1_s + "] NOT NUMERIC";goto L76;}
				if (0!=xf_main_section) goto L3;
				System.Threading.Thread.Sleep(xf_y*1000);
				goto L3;
			case "CHANGE_DIR"://--------------------------------
				if ('F' != z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf = z.change_dir("" == opt1_s ? z.path_s : opt1_s);
				goto L68;
			case "COMMAND"://--------------------------------
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				// opt1 passes through z.set_password by reference, and its line breaks become
				// spaces before z.command runs it.
				z.set_password(ref opt1_s);
				xf = z.command(opt1_s.Replace('\n', ' ').Replace('\r', ' '));
				goto L68;
			case "DIR"://--------------------------------
				if (0!=xf_main_section) goto L3;
				if (z.program_o.dir_o.open("" == opt1_s ? z.path_s : opt1_s)) xf = 0; else xf = 5;
				goto L68;
			case "DIR_DIR"://--------------------------------
				if (0!=xf_main_section) goto L3;
				if (z.program_o.dir_dir_o.open("" == opt1_s ? z.path_s : opt1_s)) xf = 0; else xf = 5;
				goto L68;
			// Copies the next directory from dir_dir_o into the one named item. When there are no
			// more, it goes to L3 without a success, so the next command of the chain runs; a
			// second item is refused.
			case "DIR_DIR_NEXT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (!z.program_o.dir_dir_o.next()) goto L3;
				if (!edit_word(ref xf_name_s, ",}")) goto L76;
				if (',' == edit_c){ z.err_s=", found"; goto L76; }
				if ("" != xf_name_s){
					if (!set_name(ref w_data_o, ref w_kind_s, xf_name_s)) goto L76;
					w_data_set(z.program_o.dir_dir_o.dir_s);
				}
				goto L2;
			// DIR_NEXT fills up to two items: the file name, then the last write time.
			case "DIR_NEXT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (!z.program_o.dir_o.next()) goto L3;
				if (!edit_word(ref xf_name_s, ",}")) goto L76;
				if ("" != xf_name_s){
					if (!set_name(ref w_data_o, ref w_kind_s, xf_name_s)) goto L76;
					w_data_set(z.program_o.dir_o.file_s);
				}
				if ('}' == edit_c) goto L2;
				if (!edit_word(ref xf_name_s, ",}")) goto L76;
				if (',' == edit_c) { z.err_s = ", found"; goto L76; }
				if ("" != xf_name_s){
					if (!set_name(ref w_data_o, ref w_kind_s, xf_name_s)) goto L76;
					w_data_set(z.program_o.dir_o.last_write_time_s);
				}
				goto L2;
			case "ERASE_FILE"://--------------------------------
				if (0!=xf_main_section) goto L3;
				try { System.IO.File.Delete(z.path_s + z.DIR_S + opt1_s); }
				catch (Exception xf_e) { z.err_s = xf_e.Message; goto L69; }
				goto L2;
			// Sets err_s when opt1 is given, sets SW_ERROR and returns 1 at L79, leaving err2_s
			// and err3_s unset.
			case "ERROR"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if ("" != opt1_s) z.err_s = opt1_s;
				z.sw_err = z.SW_ERROR;
				goto L79;
			// True when read_o can open opt1; the file is closed at once.
			case "IF_FILE"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section){ xf_main_section = 2; goto L3; }
				if (read_o.open(opt1_s, "")){
					read_o.close();
					xf_main_section = -1;
					goto L3;
				}
				xf_main_section = 2;
				goto L3;
			case "IF_NAME"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section){ xf_main_section = 2; goto L3; }
				if (z.program_o.set_data(ref xf_w, ref xf_edit_cx[0], opt1_s, 1)){
					xf_main_section = -1;
					goto L3;
				}
				xf_main_section = 2;
				goto L3;
			// get_table returning 0 means the table exists: the IF is true, and table_found puts
			// TABLE FOUND in err_s and found_s in db_error_s. A return of 1 means false, and any
			// other code aborts.
			case "IF_TABLE"://--------------------------------
				z.program_o.sw_text_b = false;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0!=xf_main_section){ xf_main_section = 2; goto L3; }
				if (0 == (xf = z.sql_o.get_table(opt1_s, 0, usr_s))){
					z.sql_o.table_a.Clear();
					table_found(opt1_s);
					xf_main_section = -1;
					goto L3;
				}
				if (1 == xf){ xf_main_section = 2; goto L3; }
				goto L76;
			case "MAKE_DIR"://--------------------------------
				if ('F' != z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				try { System.IO.Directory.CreateDirectory(opt1_s); }
				catch (Exception xf_e) { z.err_s = xf_e.Message; goto L69; }
				goto L2;
			case "MESSAGE"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				// Logs opt1, or the current err_s when opt1 is empty, with line breaks turned into
				// spaces.
				z.insert_time_log("", z.job_s, "", "" == opt1_s ? z.err_s : opt1_s.Replace('\n', ' ').Replace('\r', ' '));
				goto L3;
			case "NOP"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				goto L3;
			case "OUTPUT_CLEAR"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				output_clear();
				goto L3;
			case "OUTPUT"://--------------------------------
				if (0!=xf_main_section) goto L3;
				xf = output();
				goto L67;
			case "READ1_CLOSE"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				z.program_o.read1_o.close();
				goto L3;
			case "READ1_NEXT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				// read returns 0 for a row read (success), 1 at end of file (the next command of
				// the chain runs), 5 for a read or set error (SW_ERROR through L77), and 9, which
				// aborts.
				if (0 == (xf = read(z.program_o.read1_o))) goto L2;
				if (1 == xf) goto L3;
				if (5 == xf) goto L77;
				goto L76;
			case "READ2_CLOSE"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				z.program_o.read2_o.close();
				goto L3;
			case "READ2_NEXT"://--------------------------------
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (0 == (xf = read(z.program_o.read2_o))) goto L2;
				if (1 == xf) goto L3;
				if (5 == xf) goto L77;
				goto L76;
			case "SET_DICTIONARY"://--------------------------------
				if (0!=xf_main_section) goto L3;
				xf = z.sql_o.set_dictionary(z.program_o.table_a, opt1_s);
				goto L68;
			// Runs opt1. When test_s and real_test_s are both REAL, it edits text_sx[1] again with
			// real_test_s set to TEST, runs that as well, and then sets REAL back.
			case "SQL_REAL_TEST"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				if (0 != (xf = z.sql_o.sql_usr(opt1_s, usr_s))) goto L67;
				z.sql_count_123 = z.db_affected_cnt;
				if (z.test_s=="REAL" && z.real_test_s=="REAL"){
					z.real_test_s="TEST";
					if (!z.edit(ref opt1_s, z.program_o.text_sx[1])) goto L76;
					xf=z.sql_o.sql_usr(opt1_s, usr_s);
					z.real_test_s="REAL";
					goto L67;
				}
				goto L67;
			// Writes the tab-separated settings line to BIN/server_system.I only when sw_setup is
			// 1, the matching .CFG file opens and pwd64 of opt1 returns OK. A failed check still
			// counts as success.
			case "WRITE_SYSTEM":
				if (0!=xf_main_section) goto L3;
				if (1 != z.sw_setup) goto L2;
				if (!z.program_o.read1_o.open(z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S + z.server_name_s + "_" + z.system_s + ".CFG", "")) goto L2;
				z.program_o.read1_o.close();
				if ("OK" == ic_password.pwd64(opt1_s, z)){
					if (!z.program_o.write1_o.open(z.server_file_path() + z.DIR_S + "BIN" + z.DIR_S + z.server_name_s + "_" + z.system_s + ".I", "", "")) goto L2;
					z.program_o.write1_o.write(z.lang_s + "\t" + z.server_name_s + "\t" + z.system_s + "\t" + z.db_soft_s + "\t" + z.setup_s + "\t" + z.instance_s + "\t" + z.system_name_s + "\t" + z.password_real_s + "\t" + z.password_test_s + "\t" + z.password_link_s + "\t" + ic_password.pwd32set(opt1_s, z));
					z.program_o.write1_o.close();
				}
				goto L2;
			case "WRITE1":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (0 == (xf = write(z.program_o.write1_o))) goto L2;
				if (5 == xf) goto L69;
				goto L76;
			case "WRITE1_CLOSE":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				z.program_o.write1_o.close();
				goto L3;
			case "WRITE2":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				if (0 == (xf = write(z.program_o.write2_o))) goto L2;
				if (5 == xf) goto L69;
				goto L76;
			case "WRITE2_CLOSE":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				z.program_o.write2_o.close();
				goto L3;
			case "SERVER_PUT":
				if ('T' == z.program_c) goto L66;
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf_socket_type = "";
				xf_socket_s = opt1_s;
				goto L59;
			case "RECEIVE":
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				goto L2;
			case "RECEIVE_BEEP":
				if (0!=xf_main_section) goto L3;
				// Sets sw_beep to 2 and then continues as RECEIVE.
				z.sw_beep = 2;
				goto case "RECEIVE";
			case "BEEP":
				z.program_o.sw_text_b = false;
				if (0!=xf_main_section) goto L3;
				z.beep();
				goto L3;
			case "BODY":
				if (0!=xf_main_section) goto L3;
				// Emits z.cgi_body and then prints opt1 as HEAD does; for both commands, opt1's
				// raw text was lowercased before editing.
				z.cgi_body();
				goto case "HEAD";
			case "HEAD":
				if (0!=xf_main_section) goto L3;
				System.Console.WriteLine(opt1_s);
				goto L3;
		}
		// Commands not matched so far take a second option.
		if (!prog_edit2(ref opt2_s, ref z.program_o.opt_org_sx[2])) goto L76;
		switch (cmd2_s){
			// Runs opt2 into sql3_a, then reads the target names from opt1, with edit_s switched
			// to it and edit still 0 from prog_edit2. A failure without db_error_s goes to L67,
			// and one with it aborts.
			case "SQL_SET"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf = z.sql_o.sql_usr(z.program_o.sql3_a, opt2_s, usr_s);
				z.program_o.sql_column_cnt_ix[3] = z.db_column_cnt;
				if (0 != xf){
					if ("" == z.db_error_s) goto L67;
					goto L76;
				}
				xf_sql_a = z.program_o.sql3_a;
				xf_sql_ix = 3;
				edit_s = opt1_s;
				goto L61;
			case "BAT_SERVER":
				if ('T' != z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf = z.command(z.server_file_path() + z.DIR_S + "BAT" + z.DIR_S + opt1_s.Replace('\n', ' ').Replace('\r', ' ') + " " + z.lang_system_s + " " + z.real_test_s + " " + z.system_s + " " + z.job_s +  " " + opt2_s.Replace('\n', ' ').Replace('\r', ' '));
				goto L68;
			case "COPY_FILE":
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				try { System.IO.File.Copy(opt2_s, opt1_s, true); }
				catch (Exception xf_e) { z.err_s = xf_e.Message; goto L69; }
				goto L2;
			// Spaces in opt1 are allowed only inside parentheses, e.g. F(A B) passes and F A is
			// refused; opt2 must be one of the listed object kinds.
			case "DROP_OBJECT"://--------------------------------
				if ('M' == z.program_c) goto L75;
				opt1_s = opt1_s.Trim();
				if ("" == opt1_s) goto L74;
				xf_k = 0;
				xf_y = 0;
				while (xf_k < opt1_s.Length){
					if (xf_y == 0 && ' ' == opt1_s[xf_k]) goto L74;
					if ('(' == opt1_s[xf_k]) xf_y = 1; else if (')' == opt1_s[xf_k]) xf_y = 0;
					xf_k++;
				}
				if (0!=xf_main_section) goto L3;
				if (opt2_s != "VIEW" && opt2_s != "FUNCTION" && opt2_s != "PROCEDURE" && opt2_s != "TRIGGER" && opt2_s != "FUNC" && opt2_s != "PROC" && opt2_s != "TRIG"){z.err_s = "OBJECT [" + opt2_s + "]";goto L69;}
				xf = z.sql_o.drop_object(opt1_s, opt2_s, usr_s);
				if (z.equal(z.db_error_s, "M3701", "P_NOT_EXIST", "I-204", "O942")) xf = 0;
				goto L67;
			// An empty opt2 drops the index by name; otherwise opt2 is an index number no larger
			// than 9.
			case "DROP_INDEX":
				if ('M' == z.program_c) goto L75;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0!=xf_main_section) goto L3;
				if ("" == opt2_s){
					xf = z.sql_o.drop_index(opt1_s, 1, usr_s);
					if (z.equal(z.db_error_s, "M3701", "P_NOT_EXIST", "O1418")) xf = 0;
					goto L67;
				}
				if (!z.to_int(ref xf_k, opt2_s, '+')) goto L69;
				if (9 < xf_k){ z.err_s = "INDEX [" + opt2_s + "]";goto L69;	}
				xf = z.sql_o.drop_index(opt1_s, xf_k, 1, usr_s);
				goto L67;
			case "EXE":
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf = z.process(opt1_s, opt2_s, false);
				goto L68;
			case "EXE_I":
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf = z.process_i(opt1_s, opt2_s, z.test_s);
				goto L68;
			case "EXE_WAIT":
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf = z.process(opt1_s, opt2_s, true);
				goto L68;
			case "INSERT":
				if ('M' == z.program_c) goto L75;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0!=xf_main_section) goto L3;
				xf = insert(opt1_s, opt2_s);
				goto L67;
			case "READ1_OPEN"://--------------------------------
				if (0!=xf_main_section) goto L3;
				if (z.program_o.read1_o.open(opt1_s, opt2_s)) xf = 0; else xf = 5;
				goto L68;
			case "READ2_OPEN"://--------------------------------
				if (0!=xf_main_section) goto L3;
				if (z.program_o.read2_o.open(opt1_s, opt2_s)) xf = 0; else xf = 5;
				goto L68;
			case "SERVER_BAT"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if ('F' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf_socket_type = opt1_s;
				xf_socket_s = opt2_s.Replace('\n', ' ').Replace('\r', ' ');
				goto L59;
			case "SERVER_GET":
				if ('M' == z.program_c) goto L75;
				if ('F' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				xf_socket_type = opt1_s;
				xf_socket_s = opt2_s;
				goto L59;
			case "SET_TABLE"://--------------------------------
				if (0!=xf_main_section) goto L3;
				opt1_s = z.alias(opt1_s.Trim());
				z.edit(ref opt2_s, opt2_s);
				xf = z.sql_o.set_table(z.program_o.table_a, "&" + opt1_s, opt2_s, usr_s);
				goto L68;
		}
		// Third option.
		if (!prog_edit2(ref opt3_s, ref z.program_o.opt_org_sx[3])) goto L76;
		switch (cmd2_s){
			case "CREATE_TABLE":case "CREATE_TABLE1":case "CREATE_TABLE2":
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				xf = z.sql_o.create_table(opt1_s, opt2_s, opt3_s, "", usr_s, cmd2_s);
				goto L67;
			case "COPY_TABLE"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0 != (xf = z.sql_o.get_table(opt2_s, 1, usr_s))) goto L67;
				if (0 != (xf = z.sql_o.create_table(opt1_s, "", usr_s))) goto L67;
				if ("NOT" != opt3_s) xf = z.sql_o.sql_usr("INSERT INTO " + opt1_s + " " + z.sql_o.link_set("SELECT * FROM", opt2_s, z.equal(opt3_s, "", " ") ? "" : "I", opt3_s), usr_s);
				goto L67;
			case "GRANT":
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				if ("PUBLIC" != opt3_s && "" != opt3_s && "LINK" != opt3_s){ z.err_s = "GRANT{}{}{" + opt3_s + "}";goto L69; }
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				z.sql_o.define_table(opt1_s, usr_s);
				xf = z.sql_o.grant_all(opt1_s, opt2_s, opt3_s, usr_s, 1);
				goto L67;
			case "CREATE_OBJECT":
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L74;
				if (opt2_s != "VIEW" && opt2_s != "FUNCTION" && opt2_s != "PROCEDURE" && opt2_s != "TRIGGER" && opt2_s != "FUNC" && opt2_s != "PROC" && opt2_s != "TRIG"){z.err_s = "OBJECT [" + opt2_s + "]";goto L69;}
				xf = z.sql_o.create_object(opt1_s,opt2_s,opt3_s,"",usr_s);
				goto L67;
			case "SEND":
				if ('F' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				// opt1 must be a number from 1 to 99 and is sent as two digits, e.g. 7 as 07. Each
				// attempt is followed by a 3-second wait, whether it succeeds or fails.
				try{xf_k = Convert.ToInt32(opt1_s);}catch (Exception e){z.err_s=cmd_s+"{"+opt1_s+"}"+e.Message;goto L69;}
				if (1>xf_k || 99 < xf_k){ z.err_s = cmd_s+"{"+opt1_s+"} Number";goto L69;	}
				if (0 != z.socket_o.send(xf_k.ToString("D2"),opt2_s,opt3_s, z)){
					System.Threading.Thread.Sleep(3000);
					goto L69;
				}
				System.Threading.Thread.Sleep(3000);
				goto L2;
			// Splits opt2 at any character of opt3 (a space by default) into the items opt1+1,
			// opt1+2, ..., counted in z.split_count. Delimiters inside single quotes are ignored
			// and the quotes are kept. Leading spaces are dropped and pieces are trimmed. With a
			// single-space delimiter, empty pieces are not assigned. E.g. W, "a,b" and "," give
			// W1=a and W2=b.
			case "SPLIT_CHAR"://--------------------------------
				if (0!=xf_main_section) goto L3;
				z.split_count = 0;
				if ("" == opt3_s) opt3_s = " ";
				if ("" == opt1_s){ z.err_s = "DATA NAME IS SPACE"; goto L69;	}
				xf_k = 0;
				xf_y = 0;
				xf_in_char = 0;
				xf_quote = 0;
				while (true){
					if (xf_k>=opt2_s.Length) xf_str = "";
					else while (true){
						if (xf_k < opt2_s.Length) if (opt2_s[xf_k] == '\'')
							if (xf_quote == 0) xf_in_char = xf_quote = 1; else xf_quote = 0;
						if (xf_k >= opt2_s.Length || (xf_quote == 0 && -1 != opt3_s.IndexOf(opt2_s[xf_k]))) {
							if (xf_k >= xf_y) xf_str = opt2_s.Substring(xf_y, xf_k - xf_y).Trim();
							xf_y = xf_k = xf_k + 1;
							xf_in_char = 0;
							break;
						}
						if (xf_k < opt2_s.Length) if (xf_quote == 0 && xf_in_char == 0 && opt2_s[xf_k] == ' ') xf_y = xf_k + 1;else xf_in_char = 1;
						if (xf_k >= opt2_s.Length){ xf_str = "";break; }
						xf_k++;
					}
					if (" " != opt3_s || "" != xf_str){
						if (!set_name(ref w_data_o, ref w_kind_s, opt1_s + (++z.split_count))) goto L69;
						if (0 != w_data_set(xf_str)) goto L69;
					}
					// A text ending in a delimiter stops here, so no trailing empty piece is
					// assigned.
					if (xf_k >= opt2_s.Length) goto L2;
				}
			// Cuts opt2 into pieces that keep both the character count and the z.form_length sum
			// within the width in opt3 (80 by default). Surrogate pairs stay whole, and UNION-kind
			// characters stay with the character before them. E.g. a width of 3 with five width-1
			// characters gives ABC and DE.
			case "SPLIT_FORM"://--------------------------------
				if (0!=xf_main_section) goto L3;
				z.split_count = 0;
				xf_k = 0;
				if ("" == opt3_s) opt3_s = "80";
				if (!set_data(ref xf_name_s, ref xf_comma_c, opt3_s)) goto L69;
				if (!z.to_int(ref xf_split_form, xf_name_s, '+')) goto L69;
				if ("" == opt1_s){ z.err_s = "DATA NAME IS SPACE"; goto L69;	}
				while (true){
					xf_i = 0;
					xf_len = xf_y = xf_k;
					for (; xf_k < opt2_s.Length; xf_k = xf_len){
						xf_i += z.form_length(opt2_s[xf_len]);
						if (xf_len < opt2_s.Length && z.SURROGATE == z.kind_code(opt2_s[xf_len])){
							xf_len++;
							xf_len++;
						}else{
							xf_len++;
							while (true){
								if (xf_len < opt2_s.Length && z.UNION == z.kind_code(opt2_s[xf_len]))xf_len++;
								else break;
							}
						}
						// The character that overflows starts the next piece, because xf_k still
						// points at its start.
						if (xf_len - xf_y > xf_split_form || xf_i > xf_split_form){
							break;
						}
					}
					// A non-empty text that yields an empty piece means a single character is
					// wider than the limit, which is an error; an empty text gives one empty
					// piece.
					if (xf_k == xf_y) {
						if (0 != opt2_s.Length){ z.err_s = "length==0 found";goto L69; }
						xf_str = "";
					}else xf_str = opt2_s.Substring(xf_y, xf_k - xf_y);
					if (!set_name(ref w_data_o, ref w_kind_s, opt1_s + (++z.split_count))) goto L69;
					if (0 != w_data_set(xf_str)) goto L69;
					if (xf_k >= opt2_s.Length) goto L2;
				}
			case "WRITE1_OPEN":
				if (0!=xf_main_section) goto L3;
				// For program_c 'T' the file name may not contain ':', '/' or '\'; opt2 must be
				// empty, ADD or OT.
				if ('T' == z.program_c)	if (-1 != opt1_s.IndexOfAny(file_cx)){ z.err_s = "FILENAME (" + new string(file_cx) + ") FOUND";	goto L69; }
				if (!z.equal(opt2_s, "", "ADD", "OT")){z.err_s = "(Space) or ADD or OT";goto L69;}
				if (z.program_o.write1_o.open(opt1_s, opt2_s, opt3_s)) xf = 0; else xf = 5;
				goto L68;
			case "WRITE2_OPEN":
				if (0!=xf_main_section) goto L3;
				if (!z.equal(opt2_s, "", "ADD", "OT")){z.err_s = "(Space) or ADD or OT";goto L69;}
				if ('T' == z.program_c)	if (-1 != opt1_s.IndexOfAny(file_cx)){ z.err_s = "FILENAME (" + new string(file_cx) + ") FOUND";	goto L69; }
				if (z.program_o.write2_o.open(opt1_s, opt2_s, opt3_s)) xf = 0; else xf = 5;
				goto L68;
		}
		// Fourth option.
		if (!prog_edit2(ref opt4_s, ref z.program_o.opt_org_sx[4])) goto L76;
		switch (cmd2_s){
			case "CREATE_INDEX"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				z.sql_o.define_table(opt1_s, usr_s);
				xf = z.sql_o.create_index(opt1_s, opt2_s, opt3_s, opt4_s, usr_s);
				goto L67;
			// Passes the query to z.sql_o.sql in FILE mode with the name job_s + hh_s + mm_s +
			// opt1. SQL_FILE2 uses opt1 as given and is refused for 'T'. Both use up the one-shot
			// _SQL_LIMIT.
			case "SQL_FILE"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				if (!z.equal(opt2_s, "",  "ADD","OT")){z.err_s = "(Space) or ADD or OT";goto L69;}
				z.sql_limit = z.program_o.sql_limit_org;
				z.program_o.sql_limit_org = 0;
				xf = z.sql_o.sql(z.sql_o.sql_a, "FILE", z.real_test_s, usr_s, "", opt4_s, z.job_s + z.hh_s + z.mm_s + opt1_s, opt2_s, opt3_s);
				z.program_o.file_record_cnt = z.db_record_cnt;
				z.program_o.file_column_cnt = z.db_column_cnt;
				goto L67;
			case "SQL_FILE2"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if ('T' == z.program_c) goto L66;
				if (0!=xf_main_section) goto L3;
				if (!z.equal(opt2_s, "",  "ADD","OT")){z.err_s = "(Space) or ADD or OT";goto L69;}
				z.sql_limit = z.program_o.sql_limit_org;
				z.program_o.sql_limit_org = 0;
				xf = z.sql_o.sql(z.sql_o.sql_a, "FILE2", z.real_test_s, usr_s, "", opt4_s, opt1_s, opt2_s, opt3_s);
				z.program_o.file_record_cnt = z.db_record_cnt;
				z.program_o.file_column_cnt = z.db_column_cnt;
				goto L67;
			case "REVOKE_PERMISSION":case "GRANT_PERMISSION"://--------------------------------
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				if ("" != opt4_s && "LNK" != opt4_s){z.err_s = cmd_s + "{}{}{}{" + opt4_s + "}";goto L69;}
				if ("" == opt3_s){z.err_s = cmd_s + "{}{}{" + opt3_s + "}";goto L69;}
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				z.sql_o.define_table(opt1_s, usr_s);
				xf = z.sql_o.grant_permission(cmd2_s,opt1_s, opt2_s,opt3_s,opt4_s, usr_s);
				goto L67;
			// INSERT_FILE{table}{cols}{file}{opt4} inserts one row for each line split by
			// z.csv_in. Columns map to fields by position, and an empty entry skips a field, e.g.
			// A,,B takes fields 1 and 3. table_a holds name/type pairs, hence the step of 2.
			case "INSERT_FILE":
				if ('M' == z.program_c) goto L75;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (0!=xf_main_section) goto L3;
				if ("" == opt1_s){ z.err_s = cmd_s + "{} TABLE NAME IS NULL";goto L69;}
				if ("" == opt2_s){ z.err_s = cmd_s + "{.}{} DATA NAME IS NULL";goto L69;}
				if ("" == opt3_s){ z.err_s = cmd_s + "{.}{.}{} FILE NAME IS NULL";goto L69;}
				xf_column_sx = opt2_s.Split(',');
				xf_columns_s = "";
				xf_add_s = "";
				xf_type_a.Clear();
				if (0 != (xf = z.sql_o.get_table(opt1_s, 0, usr_s))) goto L67;
				xf_found = 0;
				foreach (string xf_s2 in xf_column_sx){
					string xf_field_s = xf_s2.Trim();
					if ("" == xf_field_s) xf_type_a.Add(null);
					else{
						xf_k = 0;
						while (true){
							if (z.sql_o.table_a.Count <= xf_k){
								z.err_s = cmd_s + "{} " + "TABLE DATA NAME [" + xf_field_s + "] NOT FOUND";
								goto L69;
							}
							if (xf_field_s == (string)z.sql_o.table_a[xf_k]){
								xf_type_a.Add(z.type((string)z.sql_o.table_a[xf_k + 1]));
								xf_columns_s += ("" == xf_columns_s ? "" : ",") + xf_field_s;
								xf_found = 1;
								break;
							}
							xf_k += 2;
						}
					}
				}
				if (0 == xf_found){
					z.err_s = cmd_s + "{.}{} DATA NAME IS NULL";
					goto L69;
				}
				// The table's Z_ADD, Z_ADD_PERSON, Z_LAST_COMPUTER and Z_LAST_JOB columns, when
				// present, get the date value, person, computer and job, each blank when empty.
				xf_k = 0;
				while (xf_k < z.sql_o.table_a.Count){
					if ("Z_ADD" == (string)z.sql_o.table_a[xf_k]){
						xf_columns_s += ("" == xf_columns_s ? "" : ",") + (string)z.sql_o.table_a[xf_k];
						xf_add_s += "," + z.db_o.date_value_s;
					}
					else if ("Z_ADD_PERSON" == (string)z.sql_o.table_a[xf_k]){
						xf_columns_s += ("" == xf_columns_s ? "" : ",") + (string)z.sql_o.table_a[xf_k];
						xf_add_s += ",'" + ("" == z.person_s ? " " : z.person_s.Replace("'", "''")) + "'";
					}
					else if ("Z_LAST_COMPUTER" == (string)z.sql_o.table_a[xf_k]){
						xf_columns_s += ("" == xf_columns_s ? "" : ",") + (string)z.sql_o.table_a[xf_k];
						xf_add_s += ",'" + ("" == z.computer_s ? " " : z.computer_s) + "'";
					}
					else if ("Z_LAST_JOB" == (string)z.sql_o.table_a[xf_k]){
						xf_columns_s += ("" == xf_columns_s ? "" : ",") + (string)z.sql_o.table_a[xf_k];
						xf_add_s += ",'" + ("" == z.job_s ? " " : z.job_s) + "'";
					}
					xf_k += 2;
				}
				z.sql_o.table_a.Clear();
				if (!read_o.open(opt3_s, opt4_s)) goto L69;
				while (0 == (xf = read_o.read())){
					z.csv_in(xf_data_a, read_o.data_s, opt3_s);
					xf_values_s = xf_sep_s = "";
					xf_k = 0;
					while (xf_type_a.Count > xf_k){
						if (null == xf_type_a[xf_k]){ xf_k++; continue; }
						// Columns of type ' ' or 'E' are quoted by z.sql_char, and a missing or
						// empty field gives NULL for E and ' ' for the other. Other types use
						// sql_number, or 0 when the field is empty.
						if (z.equal((string)xf_type_a[xf_k], " ", "E")) xf_values_s += xf_sep_s + (((xf_data_a.Count <= xf_k) || ("" == (string)xf_data_a[xf_k])) ? (("E" == (string)xf_type_a[xf_k]) ? "NULL" : "' '") : z.sql_char((string)xf_data_a[xf_k]));
						else xf_values_s += xf_sep_s + (((xf_data_a.Count <= xf_k) || ("" == (string)xf_data_a[xf_k])) ? "0" : sql_number((string)xf_data_a[xf_k]));
						xf_sep_s = ",";
						xf_k++;
					}
					if (0 != (xf = z.sql_o.sql_usr("INSERT INTO " + opt1_s + "(" + xf_columns_s + ")VALUES(" + xf_values_s + xf_add_s + ")", usr_s))){
						read_o.close();
						goto L69;
					}
				}
				xf_type_a.Clear();
				z.sql_o.sql_a.Clear();
				read_o.close();
				// The loop stops at the first non-zero read; only 1 (end of file) counts as
				// success.
				if (1 != xf) goto L69;
				goto L2;
			// PROGRAM{table}{keys}{data}{op}: op is 0 to 3 followed by up to two flags: E (not
			// with 0), P (only with 1 or 3) and N, e.g. 3EP. Keys are required, and op 3 needs
			// data names.
			case "PROGRAM":
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				sw_n_program_b=false;
				sw_p_program_b=false;
				sw_e_program_b=false;
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if ("" == opt2_s){
					z.err_s = "KEY IS SPACE";
					goto L69;
				}
				key_sx=new string[1]{""};
				data_sx=new string[1]{""};
				if ("" == opt3_s){
					sw_data_b = false;
					if ("" != opt4_s && opt4_s[0] == '3'){
						z.err_s="DATA IS SPACE [CHANGE]";
						goto L69;
					}
				}else sw_data_b = true;
				if ("" == opt4_s || (opt4_s[0] != '0' && opt4_s[0] != '1' && opt4_s[0] != '2' && opt4_s[0] != '3') || 3<opt4_s.Length){
					z.err_s="OPERATION{"+opt4_s+"} NG";
					goto L69;
				}
				for (xf_k = 1;xf_k < opt4_s.Length ; xf_k++){
					if (opt4_s[xf_k]=='E' && opt4_s[0]!='0') sw_e_program_b = true;
					else if(opt4_s[xf_k]=='P' && z.equal(opt4_s[0],'1','3')) sw_p_program_b = true;
					else if(opt4_s[xf_k]=='N') sw_n_program_b = true;
					else {z.err_s="OPERATION{"+opt4_s[xf_k]+"} NG";goto L69;}
				}
				if (!split_data(ref key_sx, key_a, opt2_s)) goto L69;
				if (sw_data_b && !split_data(ref data_sx, data_a, opt3_s)) goto L69;
				xf = program();
				goto L67;
			// The column and value counts must match. For db_s O and I, the SET is a column list
			// filled by a subquery on opt4 and guarded by WHERE EXISTS. For P and M it is
			// col=value pairs with FROM opt4, and M leaves the name out after UPDATE and puts the
			// target in FROM as alias O.
			case "UPDATE":
				opt1_s = opt1_s.Trim();
				if (-1 != opt1_s.IndexOf(' ') || "" == opt1_s) goto L73;
				if (z.equal("", opt2_s, opt3_s, opt4_s)) { z.err_s = "NULL";goto L69; }
				string[] xf_name_sx = opt2_s.Split(',');
				ArrayList xf_value_a = z.split_comma(opt3_s);
				string xf_com_s=" ";
				if (xf_name_sx.Length != xf_value_a.Count){
					z.err_s = "name_count=" + xf_name_sx.Length + ",values_count=" + xf_value_a.Count;
					goto L69;
				}
				xf_name_s = "UPDATE" + 
					("M" == z.db_s ? "" : (" " + opt1_s)) +
					" O SET" +
					((z.db_s=="O"||z.db_s=="I") ? "("+opt2_s+")=(SELECT "+opt3_s+" FROM "+opt4_s+")WHERE EXISTS(SELECT "+opt3_s+" FROM "+opt4_s+")" : "");
				if (z.equal(z.db_s,"P","M")){
					for (xf_k = 0; xf_k < xf_name_sx.Length;xf_k++){
						xf_name_s+=xf_com_s+xf_name_sx[xf_k]+"="+xf_value_a[xf_k];
						xf_com_s=",";
					}
					xf_name_s+=" FROM ";
					if ("M"==z.db_s)xf_name_s+=opt1_s + " O,";
					xf_name_s+=opt4_s;
				}
				xf=z.sql_o.sql_usr(xf_name_s,usr_s);
				z.sql_count_123 = z.db_affected_cnt;
				goto L67;
		}
		// Fifth option. LINK_SET stores z.sql_o.link_set of options 2 to 5 in the item named by
		// opt1 and returns 9 when the name fails.
		if (!prog_edit2(ref opt5_s, ref z.program_o.opt_org_sx[5])) goto L76;
		if ("LINK_SET" == cmd2_s){
			if (!set_name(ref w_data_o, ref w_kind_s, opt1_s)){	xf = 9; goto L81; }
			w_data_o.data_s = z.sql_o.link_set(opt2_s, opt3_s, opt4_s, opt5_s);
			goto L3;
		}
		// In REPLACE commands, '*O*.' in opt5 is replaced by the qualifier in o_o_s.
		if(cmd2_s.StartsWith("REPLACE"))opt5_s = opt5_s.Replace("*O*.", z.program_o.o_o_s);
		if (!prog_edit2(ref opt6_s, ref z.program_o.opt_org_sx[6])) goto L76;
		switch (cmd2_s){
			case "REPLACE_ALL":case "REPLACE_ALL2":
			case "REPLACE_PART":case "REPLACE_PART2":
			case "REPLACE_PART_ADD":case "REPLACE_PART_ADD2":
			case "REPLACE_PART_CHANGE":case "REPLACE_PART_CHANGE2":
			case "REPLACE_PART_CANCEL":
				if ('M' == z.program_c) goto L75;
				if (0!=xf_main_section) goto L3;
				xf = replace();
				goto L67;
			// SMTP{server}{port}{to}{from}{subject}{body}: an empty server or port is taken from
			// ZZZZ_SMTP_SERVER or ZZZZ_SMTP_PORT in fix_a. Each ';'-separated recipient gets its
			// own message, blank entries are skipped, and the first send error ends the command
			// through L69.
			case "SMTP":
				if (z.equal("", opt3_s, opt4_s)) { z.err_s = "NULL";goto L69; }
				if ("" == opt1_s){
					xf_k = 0;
					if (!z.program_o.find_name(ref xf_k, ref w_data_o, "ZZZZ_SMTP_SERVER", z.fix_a)) { z.err_s = "@ZZZZ_SMTP_SERVER NOT FOUND"; goto L69; }
					opt1_s = w_data_o.data_s.ToLower();
				}
				opt1_s = opt1_s.ToLower();
				xf_i = 0;
				if ("" == opt2_s){
					xf_k = 0;
					if (!z.program_o.find_name(ref xf_k, ref w_data_o, "ZZZZ_SMTP_PORT", z.fix_a)) { z.err_s = "@ZZZZ_SMTP_PORT NOT FOUND"; goto L69; }
					opt2_s = w_data_o.data_s.ToLower();
				}
				try{xf_i = Convert.ToInt32(opt2_s);}
				catch (Exception){ z.err_s = "PORT NOT NUMERIC";goto L69;}
				opt3_s = opt3_s.ToLower();
				opt4_s = opt4_s.ToLower();
				// Outside REAL mode, the subject and body are prefixed with *(TEST)*.
				if ("REAL" != z.real_test_s){opt5_s = "*(TEST)*" + opt5_s;	opt6_s = "*(TEST)*" + opt6_s;	}
				xf_k = 0;
				while (true){
					xf_y = opt3_s.IndexOf(';' ,xf_k) ;
					xf_mail_s = (-1 == xf_y ? opt3_s.Substring(xf_k) : opt3_s.Substring(xf_k , xf_y - xf_k)).Trim();
					try{
						if ("" != xf_mail_s){
							MailMessage xf_msg = new MailMessage(opt4_s, xf_mail_s, opt5_s, opt6_s);
							SmtpClient xf_smtp = new SmtpClient(opt1_s, xf_i);
							xf_smtp.Send(xf_msg);
						}
					}
					catch (Exception err){
						z.err_s = err.Message;
						goto L69;
					}
					xf_k = xf_y + 1;
					if (-1 == xf_y || opt3_s.Length <= xf_k) break;
				}
				goto L2;
			default:
				z.err_s = "NG COMMAND[" + cmd_s + "]";
				goto L76;
		}
		// L59: the socket type may not contain spaces, the type and the text must pass
		// z.dot_dot_check, and an empty type becomes TMP.
		L59:
		if (-1 != xf_socket_type.IndexOf(' ')){
			z.err_s = "SPACE FOUND [" + xf_socket_type + "]";
			goto L69;
		}
		if (0 != z.dot_dot_check(xf_socket_type)) goto L69;
		if (0 != z.dot_dot_check(xf_socket_s)) goto L69;
		if ("" == xf_socket_type) xf_socket_type = "TMP";
		if (0 != z.socket_o.client(cmd2_s, z.lang_system_s, z.real_test_s, z.system_s, z.job_s, xf_socket_type, xf_socket_s, z.server_name_s, z.path_s, z)) goto L69;
		goto L2;
		// L60: opens result slot xf_sql_ix. It marks the slot open, moves the one-shot _SQL_LIMIT
		// into z.sql_limit, rewinds the cursor and stores the row and column counts.
		L60:
		z.program_o.sw_sql_ix[xf_sql_ix] = 1;
		z.sql_limit = z.program_o.sql_limit_org;
		z.program_o.sql_limit_org = 0;
		z.program_o.sql_cnt_ix[xf_sql_ix] = 0;
		xf = z.sql_o.sql_usr(xf_sql_a, opt1_s, usr_s);
		z.program_o.sql_record_cnt_ix[xf_sql_ix] = z.db_record_cnt;
		z.program_o.sql_column_cnt_ix[xf_sql_ix] = z.db_column_cnt;
		goto L68;
		// L61 rewinds the cursor and L62 starts a row. At the end of the rows L63 goes to L3
		// without a success, so the next command of the chain runs.
		L61:
		z.program_o.sql_cnt_ix[xf_sql_ix] = 0;
		L62:
		xf_len = 0;
		L63:
		if (xf_sql_a.Count <= z.program_o.sql_cnt_ix[xf_sql_ix]){
			goto L3;
		}
		if (!edit_word(ref xf_name_s, ",}")) goto L76;
		if ("" != xf_name_s)
			if (!set_name(ref w_data_o, ref w_kind_s, xf_name_s)) goto L76;
		xf_len++;
		// Names beyond the column count get ''.
		if (xf_sql_a.Count <= z.program_o.sql_cnt_ix[xf_sql_ix] || xf_len > z.program_o.sql_column_cnt_ix[xf_sql_ix]) xf_str = "";
		else xf_str = (string)xf_sql_a[z.program_o.sql_cnt_ix[xf_sql_ix]++];
		if ("" != xf_name_s && 0 != w_data_set(xf_str)) goto L76;
		if (',' == edit_c) goto L63;
		// Unread columns are skipped so that the cursor lands on the next row; e.g. 5 columns with
		// 2 names moves 2 and then 3.
		if (z.program_o.sql_column_cnt_ix[xf_sql_ix] > xf_len){
			z.program_o.sql_cnt_ix[xf_sql_ix] += z.program_o.sql_column_cnt_ix[xf_sql_ix] - xf_len;
		}
		goto L2;
		L64:
		z.err_s = "NG " + cmd_s + "{";
		goto L76;
		L65:
		z.err_s = "SET{" + xf_w + "=...} NG";
		goto L76;
		L66:
		if ('M' == z.program_c) z.err_s = "MENU JOB NG COMMAND[" + cmd_s + "]";
		else if ('T' == z.program_c) z.err_s = "TIME JOB NG COMMAND[" + cmd_s + "]";
		else z.err_s = "FILE JOB NG COMMAND[" + cmd_s + "]";
		goto L76;
		L1:
		z.err_s = "COMMAND[" + cmd_s + "]";
		goto L76;
		// L67 traces db_error_s for a failed statement; L68 sends 0 to L2 and 9 to abort.
		L67:
		if (0 != xf) z.trace(0, "db_error=" + z.db_error_s);
		L68:
		if (0 == xf) goto L2;
		else if (9 == xf) goto L76;
		// L69: a recoverable failure. If a '{' comes before the next ';', another command follows
		// in the chain and runs as the fallback. Otherwise the section aborts, unless
		// control_ix[C_ERROR] is 1, in which case SW_ERROR is set instead.
		L69:
		xf = 0;
		for (int xj = z.prog; xj < z.prog_s.Length; xj++){
			if (';' == z.prog_s[xj]) {
				break;
			}
			if ('{' == z.prog_s[xj]) goto L3;
		}
		if (1 != z.program_o.control_ix[z.program_o.C_ERROR]) goto L76;
		L77:
		z.sw_err = z.SW_ERROR;
		goto L78;
		L73:
		z.err_s = "TABLE NAME SPACE FOUND [" + cmd_s + "{" + opt1_s + "}]";
		goto L76;
		L74:
		z.err_s = "OBJECT NAME SPACE FOUND [" + cmd_s + "{" + opt1_s + "}]";
		goto L76;
		L75:
		z.err_s = "MENU NOT USE (" + cmd_s + "{})";
		// L76 aborts. L78 stores the item name in err2_s and, when there is no DB error and sw_cgi
		// is 0, the script from the failing command onward in err3_s.
		L76:
		z.sw_err = z.SW_ABORT;
		L78:
		z.err2_s = "[" + i_data_o.name_s + "]";
		if ("" == z.db_error_s && z.sw_cgi==0) z.err3_s = z.prog_s.Substring(prog_cmd);
		L79:
		xf = 1;
		goto L81;
		// L80: a normal end, with err_s cleared.
		L80: xf = 0;
		z.err_s="";
		// L81: every return passes here, so _JOB_PERMISSION and _REAL_TEST changes last only for
		// this call.
		L81:
		z.program_o.job_permission_s = z.program_o.job_permission_default_s;
		z.real_test_s = z.test_s;
		if ("?" == i_kind_s) z.receive_sw_s = "";
		return xf;
	}
	/// <summary>
	/// Runs COMPUTE and COMPUTE_CUT items T=A op B or T op= B, separated by ','; an empty target
	/// name reuses the previous target. + and - items use decimal with length2 places, which
	/// COMPUTE rounds and COMPUTE_CUT truncates. F items use double, and other items use decimal as
	/// computed. Returns 0, 9 for parse or name errors, or 5 for conversion, division by zero or
	/// set errors.
	/// </summary>
	private int compute(int i_compute_cut){
		string xt_s = "";
		string xf_ss = "";
		char xf_c;
		decimal xf_x = 0;
		decimal xf_xx = 0;
		double xf_xxx = 0;
		double xf_xxxx = 0;
		char xf_type_c = ' ';
		char xf_type2_c = ' ';
		int xf_x2=0;
		int xf_ix = 0;
		if (!edit_word(ref xt_s, "+-*=/")) goto L9;
		L1:
		if (!set_name(ref w_data_o, ref w_kind_s, xt_s)) goto L9;
		L2:
		if (z.equal(w_data_o.type1_s, "+", "-")){
			xf_type_c = w_data_o.type1_s[0];
			xf_x2 = w_data_o.length2;
		}
		else{
			xf_x2=0;
			i_compute_cut = -1;
			if("F"==w_data_o.type1_s) xf_type_c = w_data_o.type1_s[0];
			else xf_type_c = '+';
		}
		// After '=' the first operand is read up to the operator; in the T op= B form the target's
		// current value is the first operand.
		if ('=' == edit_c){ if (!edit_word(ref xt_s, "+*-/")) goto L9;if (!set_data(ref xt_s, ref xf_type2_c, xt_s)) goto L9; }
		else { xt_s = w_data_o.data_s; if (!edit_left("=")) goto L9; }
		xf_c = edit_c;
		if ('F' == xf_type_c){ if (!z.to_double(ref xf_xxx, xt_s, 1)) goto L5; }else { if (!z.to_decimal(ref xf_x, xt_s, xf_type_c, 1)) goto L5; }
		if (!edit_word(ref xt_s, ",}")) goto L9;
		if (!set_data(ref xt_s, ref xf_type2_c, xt_s)) goto L9;
		if ('F' == xf_type_c){
			if (!z.to_double(ref xf_xxxx, xt_s, 1)) goto L5;
			if ('+' == xf_c) xf_xxx += xf_xxxx; else if ('-' == xf_c) xf_xxx -= xf_xxxx; else if ('*' == xf_c) xf_xxx *= xf_xxxx; else if ('/' == xf_c) xf_xxx /= xf_xxxx;
			xf_ss = "" + xf_xxx;
		}else{
			if (!z.to_decimal(ref xf_xx, xt_s, '-', 1)) goto L5;
			if ('+' == xf_c) xf_x += xf_xx; else if ('-' == xf_c) xf_x -= xf_xx; else if ('*' == xf_c) xf_x *= xf_xx; else if ('/' == xf_c){ if (0 == xf_xx) goto L5; xf_x /= xf_xx; }
			// E.g. 2.346 with length2 2 gives 2.35 from COMPUTE and 2.34 from COMPUTE_CUT;
			// Decimal.Round rounds to even, so 2.345 gives 2.34.
			if (0 == i_compute_cut) xf_x = Decimal.Round(xf_x, xf_x2);
			xf_ss = "" + xf_x;
			if (1 == i_compute_cut)
				if (-1 != (xf_ix = xf_ss.IndexOf('.'))){
					if (0 < xf_x2)xf_ix += xf_x2 + 1;
					xf_ss = xf_ss.Substring(0, Math.Min(xf_ix, xf_ss.Length));
				}
		}
		if (0 != w_data_set(xf_ss)) goto L5;
		// '}' ends the list; otherwise the next name starts a new item.
		if ('}' == edit_c) goto L0;
		if (!edit_word(ref xt_s, "+*-/=")) goto L9;
		if ("" != xt_s) goto L1;
		goto L2;
	L9:
		return 9;
	L5:
		return 5;
	L0:
		return 0;
	}
	/// <summary>
	/// Reads one line, splits it with z.csv_in using the file's name, and assigns field i to the
	/// i-th name in edit_s. Empty names skip fields, and missing fields give ''.
	/// </summary>
	private int read(ic_read read_o){/*OK RETURN=0 EOF RETURN=1 ERROR RETURN=5 */
		string xt_s = "";
		string xf_ss = "";
		int xf_ix = 0;
		int xt_ix = 0;
		ArrayList xf_ix_a = new ArrayList();
		if (0 != (xf_ix = read_o.read())){if (1 == xf_ix) return 1; else return 5;}
		z.csv_in(xf_ix_a, read_o.data_s, read_o.file_s);
		while (true){
			if (!edit_word(ref xt_s, ",}")) return 9;
			if ("" != xt_s){
				if (!set_name(ref w_data_o, ref w_kind_s, xt_s)) return 9;
				if (xt_ix < xf_ix_a.Count) xf_ss = (string)xf_ix_a[xt_ix]; else xf_ss = "";
				if (0 != w_data_set(xf_ss)) return 5;
			}
			if (',' != edit_c) goto L9;
			xt_ix++;
		}
	L9:
		return 0;
	}
	/// <summary>
	/// Synchronises output table opt1 with input table opt2 on the key columns in opt3, copying the
	/// value columns in opt4. opt5 filters output rows in the cancel and update steps, and opt6
	/// filters input rows. The steps run in order (cancel, update, insert) and the first non-zero
	/// sql_usr result is returned.
	/// </summary>
	private int replace(){
		string[] xf_name_sx;
		string[] xf_value_sx;
		string xf_sql_s;
		string xf_com_s;
		string xf_and_s = "";
		string xf_of_s = "";
		int xf = 0;
		if ("" == opt1_s){ z.err_s = "OUTPUT TABLE NAME IS NULL";return 1;}
		if ("" == opt2_s){ z.err_s = "INPUT TABLE NAME IS NULL";return 1;}
		if ("" == opt3_s){ z.err_s = "KEYS NAME IS NULL";return 1;}
		xf_name_sx = opt3_s.Split(',');
		xf_value_sx = opt4_s.Split(',');
		if ("" != opt5_s) xf_and_s = " AND (" + opt5_s + ")";
		if ("" != opt6_s) xf_of_s = " AND (" + opt6_s + ")";
		// The cancel step is skipped for PART2, PART_ADD, PART_ADD2, PART_CHANGE and PART_CHANGE2.
		if (z.equal(cmd2_s, "REPLACE_PART2", "REPLACE_PART_ADD", "REPLACE_PART_ADD2", "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2")){}
		else{
			// ALL cancels active output rows with no active input row for their key, and ALL2
			// those with no input row at all. PART and PART_CANCEL cancel active output rows whose
			// input row is cancelled.
			xf_sql_s = "UPDATE " + ("M" == z.db_s ? "" : (opt1_s + " ")) + ("P" == z.db_s ? "" : "O ") +
				" SET " + z.z_update("CANCEL", "") + ("M" == z.db_s ? (" FROM " + opt1_s + " O") : "") +
				" WHERE" + (z.equal(cmd2_s, "REPLACE_ALL", "REPLACE_ALL2") ? " NOT" : "") + " EXISTS(SELECT " + xf_name_sx[0] + " FROM " + opt2_s + " I";
			xf_com_s = " WHERE ";
			foreach (string xt_s in xf_name_sx){
				xf_sql_s += xf_com_s + z.program_o.o_o_s + xt_s + "=I." + xt_s;
				xf_com_s = " AND ";
			}
			if (z.equal(cmd2_s, "REPLACE_PART", "REPLACE_PART_CANCEL"))
				xf_sql_s += " AND I.Z_CANCEL IS NOT NULL";
			else if (cmd2_s == "REPLACE_ALL")
				xf_sql_s += " AND I.Z_CANCEL IS NULL";
			xf_sql_s += xf_of_s + ")AND " + z.program_o.o_o_s + "Z_CANCEL IS NULL" + xf_and_s;
			if (0 != (xf = z.sql_o.sql_usr(xf_sql_s, usr_s))) goto L6;
			// PART_CANCEL stops after the cancel step.
			if (cmd2_s == "REPLACE_PART_CANCEL") goto L6;
		}
		xf_sql_s = "UPDATE " + ("M" == z.db_s ? "" : (opt1_s + " ")) + ("P" == z.db_s ? "" : "O ") + "SET ";
		if (z.equal(z.db_s, "M", "P")){
			xf_sql_s += z.z_update("ADD_CHANGE", z.program_o.o_o_s);
			if ("" != opt4_s.Trim())
				foreach (string xt_s in xf_value_sx) xf_sql_s += "," + xt_s + "=I." + xt_s;
			xf_com_s = " FROM " + ("P" == z.db_s ? "" : (opt1_s + " O,")) + opt2_s + " I WHERE ";
		}
		else{
			xf_sql_s += "(" + z.z_update("ADD_CHANGE1", z.program_o.o_o_s);
			if ("" != opt4_s.Trim())
				foreach (string xt_s in xf_value_sx) xf_sql_s += "," + xt_s;
			xf_sql_s += ")=(SELECT " + z.z_update("ADD_CHANGE2", z.program_o.o_o_s);
			if ("" != opt4_s.Trim())
				foreach (string xt_s in xf_value_sx) xf_sql_s += ",I." + xt_s;
			xf_com_s = " FROM " + opt2_s + " I WHERE ";
			foreach (string xt_s in xf_name_sx){
				xf_sql_s += xf_com_s + z.program_o.o_o_s + xt_s + "=I." + xt_s;
				xf_com_s = " AND ";
			}
			xf_com_s = xf_of_s + ") WHERE EXISTS(SELECT 'X' FROM " + opt2_s + " I WHERE ";
		}
		foreach (string xt_s in xf_name_sx){
			xf_sql_s += xf_com_s + z.program_o.o_o_s + xt_s + "=I." + xt_s;
			xf_com_s = " AND ";
		}
		// Only rows needing a change are updated: a value differs, with NULL compared to non-NULL
		// counting as a difference, or the output row is cancelled. With no value columns, only
		// cancelled output rows are updated.
		if ("" != opt4_s.Trim()){
			xf_com_s = " AND(";
			foreach (string xt_s in xf_value_sx){
				xf_sql_s += xf_com_s + z.program_o.o_o_s + xt_s + "<>I." + xt_s + " OR " + z.program_o.o_o_s + xt_s + " IS NULL AND I." + xt_s + " IS NOT NULL OR " +
					z.program_o.o_o_s + xt_s + " IS NOT NULL AND I." + xt_s + " IS NULL";
				xf_com_s = " OR ";
			}
			xf_sql_s += " OR " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL)";
		}
		else
			xf_sql_s += " AND " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL";
		// Input rows must be active unless the command ends in 2.
		if(!cmd2_s.EndsWith("2")) xf_sql_s += " AND I.Z_CANCEL IS NULL";
		xf_sql_s += xf_of_s + (z.equal(z.db_s, "M", "P") ? "" : ")") + xf_and_s;
		// The PART_CHANGE variants update only active output rows and the PART_ADD variants only
		// cancelled ones; the PART_CHANGE variants end before the insert.
		if (z.equal(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2"))
			xf_sql_s += " AND " + z.program_o.o_o_s + "Z_CANCEL IS NULL";
		else if (z.equal(cmd2_s, "REPLACE_PART_ADD", "REPLACE_PART_ADD2"))
			xf_sql_s += " AND " + z.program_o.o_o_s + "Z_CANCEL IS NOT NULL";
		if (0 != (xf = z.sql_o.sql_usr(xf_sql_s, usr_s)))
			goto L6;
		else if (z.equal(cmd2_s, "REPLACE_PART_CHANGE", "REPLACE_PART_CHANGE2", "REPLACE_PART_CANCEL")) goto L4;
		// Adds input rows whose key has no output row, cancelled or not, with the common columns
		// from z_insert_name and z_insert_value.
		xf_sql_s = "INSERT INTO " + opt1_s +
			"(" + z.z_insert_name() + "," + opt3_s +
			("" == opt4_s ? "" : ("," + opt4_s)) +
			")SELECT " + z.z_insert_value() + "," + opt3_s +
			("" == opt4_s ? "" : ("," + opt4_s)) +
			" FROM " + opt2_s + " I WHERE NOT EXISTS(SELECT " + xf_name_sx[0] + " FROM " + opt1_s;
		xf_com_s = ("P" == z.db_s ? "" : " O") + " WHERE ";
		foreach (string xt_s in xf_name_sx){
			xf_sql_s += xf_com_s + z.program_o.o_o_s + xt_s + "=I." + xt_s;
			xf_com_s = " AND ";
		}
		xf_sql_s += ")";
		if (!cmd2_s.EndsWith("2")) xf_sql_s += "AND I.Z_CANCEL IS NULL";
		xf_sql_s += xf_of_s;
		if (0 != (xf = z.sql_o.sql_usr(xf_sql_s, usr_s)))
			goto L6;
	L4:
		return xf;
	L6:
		return xf;
	}
	/// <summary>
	/// Stores a value in w_data_o through ic_data.set, traces name="value" with quotes doubled, and
	/// returns set's result.
	/// </summary>
	private int w_data_set(string i_s){
		int xf=0;
		xf = w_data_o.set(i_s, z);
		z.trace(0, w_data_o.name_s + "=\"" + w_data_o.data_s.Replace("\"", "\"\"") + "\"");
		return xf;
	}
	/// <summary>
	/// Empties the OUTPUT buffer sql0_a and resets its counts.
	/// </summary>
	private int output_clear(){z.program_o.output_record_cnt = 0;z.program_o.output_column_cnt = 0;z.program_o.sql0_a.Clear();return 0;}
	/// <summary>
	/// Appends each evaluated item of edit_s to sql0_a as one record; output_column_cnt keeps the
	/// item count of the latest record.
	/// </summary>
	private int output(){
		string xt_s = "";
		string xf_ss = "";
		char xf_c = ' ';
		z.program_o.output_column_cnt = 0;
		while (true){
			if (!edit_word(ref xt_s, ",}")) goto L9;
			if (!set_data(ref xf_ss, ref xf_c, xt_s)) goto L9;
			z.program_o.sql0_a.Add(xf_ss);
			z.program_o.output_column_cnt++;
			if (',' != edit_c) goto L0;
		}
	L0:
		z.program_o.output_record_cnt++;
		return 0;
	L9:
		return 9;
	}
	/// <summary>
	/// Formats each evaluated item with z.csv_out for the file, which returns the separator to put
	/// before the next field, and writes the joined line. Returns 0, 5 when the write fails, or 9
	/// on a parse error.
	/// </summary>
	private int write(ic_write i_write_o){/*OK return 0, error return 5 */
		string xt_s = "";
		string xf_ss = "";
		string xf_com_s="";
		string xwe_s="";
		string xf_sv = "";
		char xf_c = ' ';
		while (true){
			if (!edit_word(ref xt_s, ",}")) goto L9;
			if (!set_data(ref xf_ss, ref xf_c, xt_s)) goto L9;
			xwe_s+=xf_com_s+z.csv_out(ref xf_sv, xf_ss, i_write_o.file_s);
			xf_com_s=xf_sv;
			if (',' != edit_c) goto L0;
		}
		L0:
		if (!i_write_o.write(xwe_s)) return 5;
		return 0;
		L9: return 9;
	}
	/// <summary>
	/// Reports an existing table: err_s TABLE FOUND and db_error_s from db_o.found_s.
	/// </summary>
	private void table_found(string i_s){z.err_s = "TABLE FOUND [" + i_s + "]";z.db_error_s=z.db_o.found_s;}
	/// <summary>
	/// A value that parses as a number (invariant culture, float style, e.g. 1.5e3) passes
	/// unquoted; other text is quoted by z.sql_char.
	/// </summary>
	private string sql_number(string i_s){
		decimal xt;
		return decimal.TryParse(i_s, NumberStyles.Float, CultureInfo.InvariantCulture, out xt) ? i_s : z.sql_char(i_s);
	}
	/// <summary>
	/// The INSERT command: adds one row to i_table_s with the common columns plus each comma-listed
	/// name and its current value as SQL. Names are not trimmed, and an unknown name returns 9
	/// before any SQL runs.
	/// </summary>
	public int insert(string i_table_s, string i_datas_s){
		string[] xf_name_sx;
		string xt_s="";
		int xf=0;
		ic_data xd_data_o=new ic_data();
		string xd_kind_s="";
		xt_s = "INSERT INTO " + i_table_s + "(" + z.z_insert_name();
		xf_name_sx = i_datas_s.Split(',');
		for (xf=0;xf < xf_name_sx.Length; xf++) xt_s+="," + z.dot_string(xf_name_sx[xf]);
		xt_s+=")VALUES(" + z.z_insert_value();
		for (xf=0;xf < xf_name_sx.Length; xf++){
			if (!z.program_o.find_name(ref xd_data_o, ref xd_kind_s, xf_name_sx[xf])) return 9;
			xt_s+="," + z.sql_data(xd_data_o, "");
		}
		xt_s+=")";
		return z.sql_o.sql_usr(xt_s,usr_s);
	}
}
