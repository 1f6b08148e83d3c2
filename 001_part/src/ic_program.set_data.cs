/*
 * Resolves a data-name expression into a string value and a one-character type code, returning
 * false with z.err_s set when the name cannot be resolved. Quoted literals, numbers and short hex
 * codes are returned directly. Other input is split into a key, an optional @property suffix and
 * an optional [start;length] cut. Underscore keys map to system values, SQL fragments and
 * counters. The prefixes ^, @, &, $, # and ! choose link, fixed, table, earlier-program, common
 * and kept data, and any other key is searched in data_a, set_a and work_a. All paths meet at
 * shared labels that set the type code, apply the cut and then the property; item properties need
 * the ic_data object the lookup found.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;

using System.Data.OleDb;
using IBM.Data.DB2;
using Npgsql;
using System.Data.OracleClient;

public partial class ic_program {
/// <summary>
/// o_s and o_type_c are reset before any parsing, so a failed call leaves an empty value and a
/// blank type. The type ends as '-' for numbers, '+' for counts, or the first character of the
/// found item's type1_s. i_sw only matters for # names, where 1 turns a missing common item into an
/// error.
/// </summary>
public bool set_data(ref string o_s, ref char o_type_c, string i_s, int i_sw) {

	int pos = 0;
	// sub_start stays -1 unless a [start] cut is parsed, and -1 at the end means the value is
	// returned uncut; sub_len stays -1 when no length is given.
	int sub_start = -1;
	int sub_len = -1;
	int like_sw = 0;
	// unicode_sw is cleared when the cut uses two semicolons, as in NAME[2;;3], and is passed on
	// to z.set_unicode.
	int unicode_sw = 1;
	string word_s = "";
	string value_s = "";
	string property_s = "";
	string key_s;
	char delim_c = ' ';
	o_type_c = ' ';
	o_s = "";
	// data_o receives the ic_data item found by a lookup. Field properties such as @TYPE1 or @OLD
	// read from it, so paths that null it cannot use them.
	ic_data data_o = new ic_data();
	string like_s = " LIKE ";
	string quote_s = "'";
	string suffix_s = "";
	string prefix_s = "";

	int dot_pos = 0;
	string value_mark_s = "";
	string like_mark_s = "";
	string op_s = "";
	string op2_s = "";
	if ("" == i_s) {
		o_s = "";
		return true;
	}

	// A single-quoted string is a literal: the outer quotes are stripped and doubled quotes
	// collapse, so 'it''s' yields it's. The length test keeps a lone quote from counting as a
	// literal.
	if (1 < i_s.Length && '\'' == i_s[0] && '\'' == i_s[i_s.Length - 1]) {
		o_s = i_s.Substring(1, i_s.Length - 2).Replace("''", "'");
		return true;
	}

	// With no [ cut, the whole upper-cased, trimmed input is the key.
	key_s = i_s.ToUpper().Trim();

	// A [ after at least one character starts a cut. The key is the text before it, and pos moves
	// past the bracket to parse the start and length.
	if (0 < (pos = i_s.IndexOf('['))) {
		char dummy_c = ' ';

		key_s = i_s.Substring(0, pos).Trim().ToUpper();
		pos++;
		// When only blanks precede the bracket, the whole input becomes the key with no cut, and
		// the number and hex checks below still run.
		if ("" == key_s) {
			key_s = i_s.ToUpper().Trim();
			pos = 0;
		} else {

		if (false == z.word(ref word_s, ref pos, ref delim_c, i_s, ";]", 1)) {
			return false;
		}
		// After the start value, control characters are skipped; a second semicolon turns
		// unicode_sw off and is consumed.
		if (';' == delim_c) {
			for (; ; ) if (i_s.Length > pos && ' ' > i_s[pos]) pos++; else break;
			if (i_s.Length > pos && ';' == i_s[pos]) {
				unicode_sw = 0;
				pos++;
			}
		}

		// The start is read as a number first. If that fails, the word is resolved recursively as
		// a data name and its value is read instead, so NAME[POS] takes the start from item POS.
		if (false == z.to_int(ref sub_start, word_s, '0')) {
			if (false == set_data(ref word_s, ref dummy_c, word_s)) {
				return false;
			}
		}
		if (false == z.to_int(ref sub_start, word_s, '0')) {
			z.err_s = String.Concat(key_s , "[" , word_s);
			return false;
		}

		if (';' == delim_c) {
			if (false == z.word(ref word_s, ref pos, ref delim_c, i_s, "]", 1)) {
				return false;
			}
			// The length is read the same way, falling back to the value of a named item.
			if (false == z.to_int(ref sub_len, word_s, '+')) {
				if (false == set_data(ref word_s, ref dummy_c, word_s)) {
					return false;
				}
			}
			if (false == z.to_int(ref sub_len, word_s, '+')) {
				z.err_s = String.Concat(key_s , "[..," , word_s , "]");
				return false;
			}
		}
		// A parsed cut skips the number and hex checks, so the key is always handled as a name.
		goto L5;
		}
	}

	decimal dec_v = new decimal(0);
	double dbl_v = 0;
	int code_v;

	// Decimal or floating-point input is returned unchanged with type '-'. It jumps to L18, so no
	// cut or property applies.
	if (true == z.to_decimal(ref dec_v, i_s, '-', 0)) {
		o_s = i_s;
		o_type_c = '-';
		goto L18;
	}
	if (true == z.to_double(ref dbl_v, i_s, 0)) {
		o_s = i_s;
		o_type_c = '-';
		goto L18;
	}
	value_s = i_s.ToUpper();
	// 0X followed by one to four hex digits becomes the single character with that code; 0X41
	// gives A. Any non-hex digit drops back to name resolution.
	if (true == value_s.StartsWith("0X") && 3 <= value_s.Length && 6 >= value_s.Length) {
		code_v = 0;
		for (pos = 2; pos < value_s.Length; pos++) {
			if (-1 == z.hex(value_s[pos])) goto L5;
			code_v = code_v * 16 + z.hex(value_s[pos]);
		}
		o_s = Convert.ToString((char)code_v);
		goto L18;
	}

L5:;
	// An @ found from index 1 on splits off a property such as @LENGTH, so keys that begin with @
	// keep it. Because the key excludes any [ cut, the property must be written before the
	// bracket.
	if (2 < key_s.Length && -1 != (pos = key_s.IndexOf('@', 1))) {
		property_s = key_s.Substring(pos).ToUpper();
		key_s = key_s.Substring(0, pos).ToUpper();
	}

	// Each matched underscore branch sets value_s and jumps to L15, for a count with type '+', or
	// to L16, for a plain value with no item available to properties.
	if (true == key_s.StartsWith("_")) {
		pos = 1;

		// Condition form: _ plus a mode letter, optional R and C flags, an optional comparison,
		// then & and a data name. It produces a fragment of the form left side, operator, value.
		if (0 < key_s.IndexOf('&')) {
			if (pos >= key_s.Length) goto L12;
			if (true == z.equal(key_s[pos], 'L', 'I', 'E')) {
				value_mark_s = "?";
				op_s = " LIKE ";
				like_mark_s = "" + key_s[pos];
			} else if ('N' == key_s[pos]) {
				dot_pos = 1;
			} else if ('V' == key_s[pos]) {
				value_mark_s = "?";
			} else goto L12;

			if ((pos = pos + 1) >= key_s.Length) goto L12;
			// R, like N, makes the left side keep only the text after the last dot of the name; R
			// after N is rejected.
			if ('R' == key_s[pos]) {
				if (0 == dot_pos) {
					dot_pos = 1;
					pos++;
				} else {
					goto L12;
				}
			}
			// C sets dot_pos to -9, which drops the left-side name so only the operator and value
			// remain.
			if ('C' == key_s[pos]) {
				dot_pos = -9;
				pos++;
			}
			if (pos > key_s.Length) goto L12;
			// Comparison letters are read only when not LIKE. E gives =; G gives >, or >= when E
			// follows; L gives <, or <= with E, or <> with G.
			if ("" == op_s) {
				if ('E' == key_s[pos]) {
					op_s = "=";
					pos++;
				} else if ('G' == key_s[pos]) {
					op_s = ">";
					if ((pos = pos + 1) < key_s.Length) {
						if ('E' == key_s[pos]) {
							op2_s = "=";
							pos++;
						}
					}
				} else if ('L' == key_s[pos]) {
					op_s = "<";
					if ((pos = pos + 1) < key_s.Length) {
						if ('E' == key_s[pos]) {
							op2_s = "=";
							pos++;
						} else if ('G' == key_s[pos]) {
							op2_s = ">";
							pos++;
						}
					}
				}
			}

			// The condition must go on with &; anything else reports the key as not found.
			if (pos >= key_s.Length) goto L12;
			if ('&' != key_s[pos]) goto L12;
			pos++;
			string ref_name_s = key_s.Substring(pos);
			string ref_value_s = key_s.Substring(pos);
			// For N or R, dot_pos becomes the index of the last dot: T.COL gives 1 and a left side
			// of COL. With no dot the index is -1, and the whole name is kept.
			if (1 == dot_pos) dot_pos = ref_name_s.LastIndexOf('.');

			// Value modes look the name up first as $ old data, then in data_a, set_a and work_a
			// in that order, with no match reported as not found. The found item goes to
			// z.sql_data with like_mark_s, and the result becomes the right side.
			if ("?" == value_mark_s) {
				if (ref_name_s.StartsWith("$")) {
					if (old_data(ref data_o, ref ref_value_s, ref o_type_c, ref_name_s.Substring(1))) {
						goto L6;
					}
				}
				if (set_data(ref data_o, ref ref_value_s, ref o_type_c, ref_name_s, data_a)) {
					goto L6;
				}
				if (set_data(ref data_o, ref ref_value_s, ref o_type_c, ref_name_s, set_a)) {
					goto L6;
				}
				if (set_data(ref data_o, ref ref_value_s, ref o_type_c, ref_name_s, work_a)) {
					goto L6;
				}
				goto L12;
L6:;
				ref_value_s = z.sql_data(data_o, like_mark_s);
			}

			// Example: _NG&T.COL gives COL>T.COL. _VE&QTY gives QTY= followed by the text
			// z.sql_data returned for QTY.
			value_s = ((-9 == dot_pos) ? "" : ref_name_s.Substring((1 <= dot_pos) ? dot_pos + 1 : 0)) + op_s + op2_s + ref_value_s;
			goto L17;
		}

		// _A_ plus one letter gives its alphabet position as a count: _A_C gives 3.
		if (true == key_s.StartsWith("_A_")) {
			value_s = "";
			if (4 == key_s.Length) {
				if ('A' <= key_s[3] && 'Z' >= key_s[3]) {
					value_s = "" + (key_s[3] - 'A' + 1);
					goto L15;
				}
			}
			goto L12;
		}
		// _A plus a number from 1 to 26 gives the matching letter: _A3 gives C. Bare _A is left to
		// the switch, which returns @.
		if (true == key_s.StartsWith("_A") && 2 < key_s.Length) {
			value_s = "";
			if (2 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(2), '-')) {
				if (0 < pos && 27 > pos) {
					value_s = "" + ((char)('A' + pos - 1));
					goto L16;
				}
			}
			goto L12;
		}
		// _SELECTn yields item n's name, after SELECT for n=1 and after a comma otherwise.
		// _SELECT## yields SELECT ' '. n must lie in 1..data_a.Count-1, the range reported by
		// _DATA_COUNT.
		if (true == key_s.StartsWith("_SELECT")) {
			if ("_SELECT##" == key_s) {
				value_s = "SELECT ' '";
				goto L16;
			}
			if (7 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(7), '-')) {
			} else {
				goto L12;
			}
			if (1 > pos || data_a.Count <= pos) {
				z.err_s = "data count[" + pos + "]";
				return false;
			}
			value_s = ("_SELECT1" != key_s ? "," : "SELECT ") + ((ic_data)data_a[pos]).name_s;
			goto L16;
		}
		// _TEXT1 to _TEXT6 return text_sx entries through z.edit; any other number is not found.
		if (true == key_s.StartsWith("_TEXT")) {
			value_s = "";
			if (5 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(5), '-')) {
				if (0 < pos && 7 > pos) {
					z.edit(ref value_s, text_sx[pos]);
					goto L16;
				}
			}
			goto L12;
		}
		// _EXE_PARAMETERn indexes z.parameter_sx from 1. An out-of-range n or a missing array
		// gives an empty value, not an error.
		if (true == key_s.StartsWith("_EXE_PARAMETER")) {
			value_s = "";
			if (true == z.to_int(ref pos, key_s.Substring(14), '-')) {
				if (0 < pos && null != z.parameter_sx && pos - 1 < z.parameter_sx.Length) value_s = z.parameter_sx[pos - 1];
			}
			goto L16;
		}
		// _ORDER_BY must be tested before _ORDER, which it also starts with. The 1 form gives
		// ORDER BY 1 and the ## form a blank; any other suffix follows a comma, so _ORDER_BY2
		// gives ,2.
		if (true == key_s.StartsWith("_ORDER_BY")) {
			value_s = "_ORDER_BY1" != key_s ? ("_ORDER_BY##" != key_s ? ("," + key_s.Substring(9)) : " ") : "ORDER BY 1";
			goto L16;
		}

		if (true == key_s.StartsWith("_ORDER")) {
			if ("_ORDER_COUNT" == key_s) {
				// When order_count is zero, _ORDER_COUNT falls back to the data item count.
				value_s = "" + (0 != order_count ? order_count : (data_a.Count - 1));
				goto L15;
			}
			value_s = "_ORDER1" != key_s ? ("_ORDER##" != key_s ? ("," + key_s.Substring(6)) : " ") : "ORDER BY 1";
			goto L16;
		}
		// _SQL_VALUE_n reads entry n-1 of sql0_a and takes the type from column 1+(n-1)%columns.
		// With 3 columns, n=5 reads index 4 and column 2. If n exceeds the entry count, the value
		// is empty and the column uses n undecremented.
		if (true == key_s.StartsWith("_SQL_VALUE_")) {
			if (11 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(11), '-')) {
				if (1 > pos) {
					z.err_s = "_SQL_VALUE_[" + pos + "]";
					return false;
				}
			} else {
				goto L12;
			}
			if (sql0_a.Count < pos) {
				value_s = "";
			} else {
				value_s = (string)sql0_a[(pos = pos - 1)];
			}
			pos = 1 + pos % sql_column_cnt_ix[0];
			if (data_a.Count > pos) o_type_c = ((ic_data)data_a[pos]).type1_s[0];
			goto L16;
		}

		// _M_xxxx supplies mwpx's second argument from the key. _W_ also accepts _W_yyy and
		// _W_xxxx_yyy, which supply the third. Missing parts come from z.real_test_s, z.inp_out_s
		// and job_permission_s.
		if (key_s.StartsWith("_M_") || key_s.StartsWith("_W_")) {
			if (7 == key_s.Length) {
				value_s = mwpx(key_s, key_s.Substring(3, 4), z.inp_out_s, job_permission_s);
				goto L16;
			}
			if (true == key_s.StartsWith("_M_")) goto L12;
			if (6 == key_s.Length) {
				value_s = mwpx(key_s, z.real_test_s, key_s.Substring(3, 3), job_permission_s);
				goto L16;
			}
			if (11 == key_s.Length && '_' == key_s[7]) {
				value_s = mwpx(key_s, key_s.Substring(3, 4), key_s.Substring(8, 3), job_permission_s);
				goto L16;
			}
			goto L12;
		}
		// These variants supply a four-character fourth argument. All accept _XX_pppp and
		// _XX_xxxx_pppp; only _WP_ and _WX_ also accept _XX_yyy_pppp and _XX_xxxx_yyy_pppp.
		if (key_s.StartsWith("_MP_") || key_s.StartsWith("_MX_") || key_s.StartsWith("_WP_") || key_s.StartsWith("_WX_")) {
			if (8 == key_s.Length) {
				value_s = mwpx(key_s, z.real_test_s, z.inp_out_s, key_s.Substring(4, 4));
				goto L16;
			}
			if (13 == key_s.Length && '_' == key_s[8]) {
				value_s = mwpx(key_s, key_s.Substring(4, 4), z.inp_out_s, key_s.Substring(9, 4));
				goto L16;
			}
			if (true == key_s.StartsWith("_MP_") || true == key_s.StartsWith("_MX_")) goto L12;
			if (12 == key_s.Length && '_' == key_s[7]) {
				value_s = mwpx(key_s, z.real_test_s, key_s.Substring(4, 3), key_s.Substring(8, 4));
				goto L16;
			}
			if (17 == key_s.Length && '_' == key_s[8] && '_' == key_s[12]) {
				value_s = mwpx(key_s, key_s.Substring(4, 4), key_s.Substring(9, 3), key_s.Substring(13, 4));
				goto L16;
			}
			goto L12;
		}
		// If z.equal matches the key against _UNION1 or _UNION##, the value is empty; any other
		// _UNION key gives UNION.
		if (true == key_s.StartsWith("_UNION")) {
			value_s = z.equal(key_s, "_UNION1", "_UNION##") ? "" : "UNION";
			goto L16;
		}
		// A case that breaks instead of jumping leaves the switch and goes on to the
		// numbered-prefix checks below.
		switch (key_s) {

		case "_":
			value_s = " ";
			goto L16;
		case "_A":
			value_s = "@";
			goto L16;
		case "_C":
			value_s = z.db_o.c_s;
			goto L16;
		case "_CGI_INFO":
			value_s = z.cgi_info_s;
			goto L16;
		case "_CGI_INFO_BEGIN":
			value_s = z.cgi_info_begin_s;
			goto L16;
		case "_CGI_INFO_JOB":
			value_s = z.cgi_info_job_s;
			goto L16;
		case "_CGI_INFO_END":
			value_s = z.cgi_info_end_s;
			goto L16;

		case "_CHECK1_TYPE":
			value_s = z.db_o.check1_type_s;
			goto L16;
		case "_CHECK2_TYPE1":
			value_s = z.check2_type1_char_s + "," + z.check2_type1_nchar_s + "," + z.check2_type1_decimal_s + "," + z.check2_type1_float_s + "," + z.check2_type1_datetime_s
						+ "," + z.check2_type1_int_s;
			goto L16;
		case "_CHECK2_TYPE1_CHAR":
			value_s = z.check2_type1_char_s;
			goto L16;
		case "_CHECK2_TYPE1_NCHAR":
			value_s = z.check2_type1_nchar_s;
			goto L16;
		case "_CHECK2_TYPE1_DECIMAL":
			value_s = z.check2_type1_decimal_s;
			goto L16;
		case "_CHECK2_TYPE1_FLOAT":
			value_s = z.check2_type1_float_s;
			goto L16;
		case "_CHECK2_TYPE1_DATETIME":
			value_s = z.check2_type1_datetime_s;
			goto L16;
		case "_CHECK2_TYPE1_INT":
			value_s = z.check2_type1_int_s;
			goto L16;
		case "_CHECK2_TYPE2_CHAR":
			value_s = z.check2_type2_char_s;
			goto L16;
		case "_CHECK2_TYPE2_NCHAR":
			value_s = z.check2_type2_nchar_s;
			goto L16;
		case "_CHECK2_TYPE2_DECIMAL":
			value_s = z.check2_type2_decimal_s;
			goto L16;

		case "_CODE":
			value_s = code_s;
			goto L16;
		case "_CODE39":
			value_s = code39_s;
			goto L16;
		case "_COMPUTER":
			// _COMPUTER turns hyphens into underscores; _COMPUTER_NAME only upper-cases.
			value_s = Environment.MachineName.ToUpper().Replace('-', '_');
			goto L16;
		case "_COMPUTER_NAME":
			value_s = Environment.MachineName.ToUpper();
			goto L16;
		case "_COUNTER":
			// _COUNTER reads the first entry of z.common_a and carries that entry's type.
			value_s = ((ic_data)z.common_a[0]).data_s;
			o_type_c = ((ic_data)z.common_a[0]).type1_s[0];
			goto L16;
		case "_D":
			value_s = z.db_o.d_s;
			goto L16;
		case "_DATA":
			// _DATA goes through L14, so properties such as @TYPE1 or @OLD stay available for the
			// current item.
			if (true == now_kind()) {
				data_o = now_o;
				goto L14;
			}
			goto L12;
		case "_DATA_COUNT":
			value_s = "" + (data_a.Count - 1);
			goto L15;
		case "_DATA_ALL":
			value_s = data_name_all_s;
			goto L16;
		case "_DATE":
			value_s = date_s;
			goto L16;
		case "_DATE_SELECT":
			value_s = z.db_o.date_select_s;
			goto L16;
		case "_DATE8_SELECT":
			value_s = z.db_o.date8_select_s;
			goto L16;
		case "_DATE_VALUE":
			value_s = z.db_o.date_value_s;
			goto L16;
		case "_DIGIT11":
			value_s = digit11_s;
			goto L16;
		case "_DB":
			value_s = z.db_s;
			goto L16;
		case "_DB_ERROR":
			value_s = z.db_error_s;
			goto L16;
		case "_DB_SOFT":
			value_s = z.db_soft_s;
			goto L16;
		case "_DRIVES":
			value_s = "";
			// _DRIVES joins the first character of each logical drive root.
			string[] drives = Environment.GetLogicalDrives();
			for (int drive_i = 0; drive_i < drives.Length; drive_i++) {
				string drive_s = drives[drive_i];
				value_s += drive_s[0];
			}
			goto L16;
		case "_E":
			value_s = z.db_o.e_s;
			goto L16;
		case "_EC":
			value_s = z.db_o.ec_s;
			goto L16;
		case "_EDIT":
			value_s = edit_s;
			goto L16;
		case "_EDIT_ERROR":
			value_s = edit_error_s;
			goto L16;
		case "_ENVIRONMENT":
			value_s = environment_s;
			goto L16;
		case "_ERROR":
			value_s = z.err_s;
			goto L16;
		case "_EXE_NAME":
			value_s = z.exe_name_s;
			goto L16;
		case "_EXE_OPTION":
			value_s = z.exe_option_s;
			goto L16;
		case "_EXE_PARAM":
			value_s = z.exe_param_s;
			goto L16;
		case "_EXE_PATH":
			value_s = z.exe_path_s;
			goto L16;
		case "_SETUP":
			value_s = z.setup_s;
			goto L16;
		case "_SPACE":
			value_s = space_s;
			goto L16;
		case "_SQL_FILE":
			value_s = z.job_s + z.hh_s + z.mm_s;
			goto L16;
		case "_SQL_FILE_COUNT":
			value_s = "" + file_record_cnt;
			goto L15;
		case "_SQL_FILE_COLUMN":
			value_s = "" + file_column_cnt;
			goto L15;
		case "_FONT":
			value_s = "" + z.font_org_s;
			goto L16;
		case "_FONT_SIZE":
			value_s = "" + z.font_org_i;
			goto L15;
		case "_FROM_DUAL":
			value_s = z.db_o.from_dual_s;
			goto L16;
		case "_HHMM":
			value_s = z.hh_s + z.mm_s;
			goto L16;
		case "_INP_OUT":
			value_s = z.inp_out_s;
			goto L16;
		case "_INSTANCE":
			value_s = z.instance_s;
			goto L16;
		case "_I":
			value_s = z.os_drive_s + z.DIR_S + "I" + z.DIR_S + "BIN" + z.DIR_S;
			goto L16;
		case "_IV":
			value_s = "I" + ic_version.version1;
			goto L16;
		case "_JAN":
			value_s = jan_s;
			goto L16;
		case "_JOB":
			value_s = z.job_s;
			goto L16;
		case "_JOB_NAME":
			value_s = z.job_name_s;
			goto L16;
		case "_JOB_PERMISSION":
			value_s = job_permission_s;
			goto L16;
		case "_SQL_PERMISSION":
			value_s = sql_permission_s;
			goto L16;
		case "_JOIN_COUNT":
			value_s = "" + join_a.Count;
			goto L15;
		case "_L":
			value_s = "{";
			goto L16;
		case "_LANG":
			value_s = z.lang_s;
			goto L16;
		case "_LANG_SYSTEM":
			value_s = z.lang_system_s;
			goto L16;
		case "_LIST_BOX_COMMENT":
			value_s = z.listbox_o.comment_s;
			goto L16;
		case "_LOCK1":
			value_s = z.db_o.lock1_s;
			goto L16;
		case "_LOCK2":
			value_s = z.db_o.lock2_s;
			goto L16;
		case "_LOGIN_ID":
			value_s = login_id_s;
			goto L16;
		case "_LOGIN_ID_ADMIN":
			value_s = z.db_o.admin_s;
			goto L16;
		case "_LOWER":
			value_s = lower_s;
			goto L16;
		case "_M":
			value_s = mwpx("_M_", z.real_test_s, "", job_permission_s);
			goto L16;
		case "_MX":
			value_s = mwpx("_MX", z.real_test_s, "", job_permission_s);
			goto L16;
		case "_MENU_KIND":
			value_s = z.menu_kind_s;
			goto L16;
		case "_MENU_PERMISSION":
			value_s = z.menu_permission_s;
			goto L16;
		case "_MENU_SECURITY":
			value_s = z.menu_security_s;
			goto L16;
		case "_N":
			value_s = z.db_o.n_s;
			goto L16;
		case "_NAME":
			// When now_kind() is false, _NAME breaks out and continues through the later checks to
			// the general lookup.
			if (true == now_kind()) {
				value_s = now_o.name_s;
				goto L16;
			}
			break;
		case "_NEXT":
			value_s = next_s;
			goto L16;
		case "_NEW_LINE":
			value_s = Environment.NewLine;
			goto L16;
		case "_O":
			value_s = o_o_s;
			goto L16;
		case "_OS":
			value_s = z.OS_S;
			goto L16;
		case "_OS_DRIVE":
			value_s = z.os_drive_s;
			goto L16;
		case "_OS_VERSION":
			value_s = z.os_ver_s;
			goto L16;
		case "_P":
			value_s = z.DIR_S;
			goto L16;
		case "_PASS_DAY":
			// _PASS_DAY takes characters 7 and 8 of z.pass_date_s, or is empty when no date is
			// stored.
			value_s = ("" == z.pass_date_s ? "" : z.pass_date_s.Substring(6, 2));
			goto L16;
		case "_PASSWORD":
			value_s = z.password_s;
			goto L16;
		case "_PASSWORD64_CHECK":
			value_s = z.password64_check_s;
			goto L16;
		case "_PASSWORD_LINK":
			value_s = z.password_s;
			goto L16;
		case "_PAGE_SW":
			value_s = z.page_sw_s;
			goto L16;
		case "_PATH":
			value_s = z.path_s;
			goto L16;
		case "_PERMISSION":
			// Person and permission values are refused with NOT READY until sw_security_b is true.
			if (false == sw_security_b) {
				z.err_s = "NOT READY(" + key_s + ")";
				return false;
			}
			value_s = z.permission_s;
			goto L16;
		case "_PERSON":
			if (false == sw_security_b) {
				z.err_s = "NOT READY(" + key_s + ")";
				return false;
			}
			value_s = z.person_s;
			goto L16;
		case "_PERSON_ADMIN":
			if (false == sw_security_b) {
				z.err_s = "NOT READY(" + key_s + ")";
				return false;
			}
			// The result is 1 only under SECURITY_ADMIN when either permission is ZZZZ or both are
			// equal; otherwise it is 0.
			value_s = z.SECURITY_ADMIN != z.sw_security ? "0" :
					("ZZZZ" == z.permission_s || "ZZZZ" == z.menu_permission_s || z.permission_s == z.menu_permission_s ?  "1" : "0");
			goto L15;
		case "_PERSON_NAME":
			if (false == sw_security_b) {
				z.err_s = "NOT READY(" + key_s + ")";
				return false;
			}
			value_s = z.person_name_s;
			goto L16;
		case "_PROGRAM_COUNT":
			value_s = "" + sql_record_cnt_ix[(int)SQL_PROGRAM_COUNT];
			goto L15;
		case "_PROGRAM_DATA":
			value_s = program_name_data_s;
			goto L16;
		case "_PROGRAM_KEY":
			value_s = program_name_key_s;
			goto L16;
		case "_PROGRAM_NO":
			value_s = "" + z.program_list_o.a.Count;
			goto L15;
		case "_Q":
			value_s = "?";
			goto L16;
		case "_R":
			value_s = "}";
			goto L16;
		case "_READ1_DATA":
			value_s = read1_o.data_s;
			goto L16;
		case "_READ2_DATA":
			value_s = read2_o.data_s;
			goto L16;
		case "_REAL_TEST":
			value_s = z.real_test_s;
			goto L16;
		case "_RECEIVE_LANG":
			value_s = z.receive_lang_s;
			goto L16;
		case "_RECEIVE_SYSTEM":
			value_s = z.receive_system_s;
			goto L16;
		case "_RECEIVE_JOB":
			value_s = z.receive_job_s;
			goto L16;
		case "_RECEIVE_PERSON":
			value_s = z.receive_person_s;
			goto L16;
		case "_RECEIVE_COMPUTER_NAME":
			value_s = z.receive_computer_name_s;
			goto L16;
		case "_RECEIVE":
			value_s = z.receive_s;
			goto L16;
		case "_RECEIVE_SW":
			value_s = z.receive_sw_s;
			goto L16;
		case "_REGISTRY":
			value_s = z.registry_s;
			goto L16;
		case "_REPEAT":
			value_s = z.db_o.repeat_s;
			goto L16;
		case "_S":
			value_s = "#";
			goto L16;
		case "_SERVER":
			value_s = z.server_name_s.Replace('-', '_');
			goto L16;
		case "_SERVER_NAME":
			value_s = z.server_name_s;
			goto L16;
		case "_SET":
			value_s = z.set_s;
			goto L16;
		case "_SET_COUNT":
			value_s = "" + (set_a.Count - 1);
			goto L15;
		case "_SET1":
			value_s = "" + z.db_o.set1_s;
			goto L16;
		case "_SET2":
			value_s = "" + z.db_o.set2_s;
			goto L16;
		case "_SPLIT_COUNT":
			value_s = "" + z.split_count;
			goto L15;
		case "_SQL_1_UPDATE":
			value_s = "" + z.db_record_cnt;
			goto L15;
		case "_SQL_COUNT":
			value_s = "" + sql_record_cnt_ix[(int)SQL_PGM0];
			goto L15;
		case "_SQL_COUNT_123":
			value_s = "" + z.sql_count_123;
			goto L15;
		case "_SQL_COLUMN":
			value_s = "" + sql_column_cnt_ix[(int)SQL_PGM0];
			goto L15;
		case "_SQL_DATETIME":
			value_s = z.db_o.sql_datetime_s;
			goto L16;
		case "_SQL_LENGTH":
			value_s = z.db_o.sql_length_s;
			goto L15;
		case "_SQL_NCHAR":
			value_s = z.db_o.sql_nchar_s;
			goto L16;
		case "_SQL_NULL":
			value_s = z.db_o.sql_null_s;
			goto L16;
		case "_SQL_NVARCHAR":
			value_s = z.db_o.sql_nvarchar_s;
			goto L16;
		case "_SQL_VARCHAR":
			value_s = z.db_o.sql_varchar_s;
			goto L16;
		case "_SQL1_COUNT":
			value_s = "" + sql_record_cnt_ix[(int)SQL_PGM1];
			goto L15;
		case "_SQL1_COLUMN":
			value_s = "" + sql_column_cnt_ix[(int)SQL_PGM1];
			goto L15;
		case "_SQL2_COUNT":
			value_s = "" + sql_record_cnt_ix[(int)SQL_PGM2];
			goto L15;
		case "_SQL2_COLUMN":
			value_s = "" + sql_column_cnt_ix[(int)SQL_PGM2];
			goto L15;
		case "_START":
			value_s = ((ic_data)data_a[0]).data_s;
			goto L16;
		case "_SUBSTR":
			value_s = z.db_o.substr_s;
			goto L16;
		case "_SYSTEM":
			value_s = z.system_s;
			goto L16;
		case "_TT":
			value_s = "~~";
			goto L16;
		case "_T":
			if ("" == table_alias_s) goto L12;
			z.edit(ref value_s, table_alias_s);
			goto L16;
		case "_TABLE":
			if ("" == table_s) goto L12;
			z.edit(ref value_s, table_s);
			goto L16;
		case "_DATETIME":
			value_s = datetime_s;
			goto L16;
		case "_TIMEOUT_CONNECT":
			value_s = "" + z.timeout_connect;
			goto L15;
		case "_TIMEOUT_SQL":
			value_s = "" + z.timeout_sql;
			goto L15;
		case "_TODAY":
			value_s = z.sql_o.sql_date();
			goto L16;
		case "_TODAY_CLIENT":
			// Client date and time are the first 8 or 17 characters of z.datetime's text for the
			// local clock, whereas _TODAY and _TODAY_TIME come from z.sql_o.
			value_s = z.datetime(DateTime.Now, 0).Substring(0, 8);
			goto L16;
		case "_TODAY_TIME":
			value_s = z.sql_o.sql_time();
			goto L16;
		case "_TODAY_TIME_CLIENT":
			value_s = z.datetime(DateTime.Now, 0).Substring(0, 17);
			goto L16;
		case "_TRIM":
			value_s = z.trim_s;
			goto L16;
		case "_UPPER":
			value_s = upper_s;
			goto L16;
		case "_USER":
			value_s = Environment.UserName;
			goto L16;
		case "_USER_DOMAIN":
			value_s = Environment.UserDomainName;
			goto L16;
		case "_VERSION1":
			value_s = "" + ic_version.version1;
			goto L15;
		case "_VERSION2":
			value_s = "" + ic_version.version2;
			goto L15;
		case "_W":
			value_s = mwpx("_W_", z.real_test_s, z.inp_out_s, job_permission_s);
			goto L16;
		case "_WX":
			value_s = mwpx("_WX", z.real_test_s, z.inp_out_s, job_permission_s);
			goto L16;

		case "_WHERE_AND":
			// _WHERE_AND returns the pending connector and then sets it to AND, so the next use
			// yields AND.
			value_s = where_and_s;
			where_and_s = "AND";
			goto L16;
		case "_WINDOW":
			value_s = z.window_s;
			goto L16;
		case "_WMI":
			value_s = wmi_s;
			goto L16;
		case "_WORK":
			// Substring(0, 1) requires z.inp_out_s to be non-empty here.
			value_s = job_permission_s + z.inp_out_s.Substring(0, 1) + "M" + z.computer_s + z.window_s;
			goto L16;
		case "_WORK_TABLE":
			value_s = mwpx("_WP", z.real_test_s, z.inp_out_s, job_permission_s) + "M" + z.computer_s + z.window_s;
			goto L16;
		case "_X":
			value_s = z.x_s;
			goto L16;
		case "_Z_ALL_NAME":
			value_s = z.z_all_name("");
			goto L16;
		case "_Z_ALL_NAME_VALUE":
			value_s = z.z_all_name("'");
			goto L16;
		case "_Z_CREATE":
			value_s = z.z_create();
			goto L16;
		case "_Z_INSERT_NAME":
			value_s = z.z_insert_name();
			goto L16;
		case "_Z_INSERT_VALUE":
			value_s = z.z_insert_value();
			goto L16;
		case "_Z_UPDATE_ADD":
			value_s = z.z_update("ADD", "");
			goto L16;
		case "_Z_UPDATE_CANCEL":
			value_s = z.z_update("CANCEL", "");
			goto L16;
		case "_Z_UPDATE_CHANGE":
			value_s = z.z_update("CHANGE", "");
			goto L16;
		}

		// _JOIN## gives a blank. _JOINn takes n in 1..join_a.Count and sets z.x_s from
		// join_alias_my_a before passing join_a's text to z.edit.
		if (key_s.StartsWith("_JOIN")) {
			if (key_s.StartsWith("_JOIN##")) {
				value_s = " ";
				goto L16;
			}
			if (5 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(5), '-')) {
				if (1 > pos || join_a.Count < pos) {
					z.err_s = "_JOIN" + pos + " _JOIN_COUNT(" + join_a.Count + ") OVER";
					return false;
				}
				z.x_s = z.alias((string)join_alias_my_a[pos - 1]);
				value_s = (string)join_a[pos - 1];
				z.edit(ref value_s, value_s);
				goto L16;
			}
		}

		// _WHERE1 resets the connector to WHERE, and each non-empty clause is wrapped in
		// parentheses and then switches it to AND. A=1 and B=2 give WHERE(A=1) and AND(B=2); if
		// clause 1 is empty, clause 2 gets WHERE.
		if (key_s.StartsWith("_WHERE")) {
			if (key_s.StartsWith("_WHERE##")) {
				value_s = " ";
				goto L16;
			}
			if (6 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(6), '-')) {
				if (1 > pos || set_a.Count <= pos) {
					z.err_s = "_WHERE" + pos + " _SET_COUNT(" + (set_a.Count - 1) + ") OVER";
					return false;
				}
				if (1 == pos) where_and_s = "WHERE";
				if ("" == ((ic_data)set_a[pos]).where_s.Trim()) {
					value_s = "";
				} else {
					value_s = where_and_s + "(" + ((ic_data)set_a[pos]).where_s.Trim() + ")";
					where_and_s = "AND";
				}
				goto L16;
			}
		}

		// _LEFTn yields text only when z.alias leaves alias4 nonzero and the other three zero, and
		// the item's CHECK value is accepted by z.equal. Every other outcome gives an empty
		// fragment, not an error.
		if (key_s.StartsWith("_LEFT")) {
			if (key_s.StartsWith("_LEFT##")) {
				value_s = " ";
				goto L16;
			}
			if (5 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(5), '-')) {
				if (1 > pos || data_a.Count <= pos) {
					z.err_s = "_LEFT" + pos + " _DATA_COUNT(" + (data_a.Count - 1) + ") OVER";
					return false;
				}
				int alias1 = 0;
				int alias2 = 0;
				int alias3 = 0;
				int alias4 = 0;
				z.x_s = z.alias(ref alias1, ref alias2, ref alias3, ref alias4, (ic_data)data_a[pos]);
				if (0 != alias3 || 0 == alias4 || 0 != alias2 || 0 != alias1) {
					value_s = "";
					goto L16;
				}
				char check_c = ' ';
				string check_s = "";
				string check61_s = "";
				string check62_s = "";
				string check63_s = "";
				string check64_s = "";
				string check65_s = "";
				string check66_s = "";
				// Dictionary values come from recursive calls on dictionary_alias_s + CHECKnn& +
				// dictionary_name_s; any failed call also yields an empty fragment.
				if (false == set_data(ref check_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == z.equal(check_s, "SECTION2", "LISTBOX21", "LISTBOX22")) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check61_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK61&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check62_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK62&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check63_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK63&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check64_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK64&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check65_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK65&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}
				if (false == set_data(ref check66_s, ref check_c, ((ic_data)data_a[pos]).dictionary_alias_s + "CHECK66&" + ((ic_data)data_a[pos]).dictionary_name_s)) {
					value_s = "";
					goto L16;
				}

				// The join takes CHECK61 as its table under the ?_X? alias, matches the item's
				// column to CHECK62, adds z.check_and's conditions and excludes rows with Z_CANCEL
				// set. The whole string then goes through z.edit.
				value_s =
					"LEFT OUTER JOIN " + check61_s + " ?_X? "
					+ "ON " + z.set_alias(((ic_data)data_a[pos]).name_s.Trim()) + "." + z.dot_string(((ic_data)data_a[pos]).name_s).Trim()
					+ "=?_X?." + check62_s.Trim()
					+ z.check_and(check_s, check63_s, check64_s, check65_s, check66_s)
					+ " AND ?_X?.Z_CANCEL IS NULL"
				;
				z.edit(ref value_s, value_s);
				goto L16;
			}
		}

		// _n gives item n's name, with the same 1..data_a.Count-1 range as _SELECTn.
		if (1 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(1), '-')) {
			if (1 > pos || data_a.Count <= pos) {
				z.err_s = "data count[" + pos + "]";
				return false;
			}
			value_s = ((ic_data)data_a[pos]).name_s;
			goto L16;
		}
	}

	// Plain keys, and underscore keys nothing above matched, continue here; one-character keys go
	// straight to the general lookup.
	pos = 0;
	if (2 > key_s.Length) goto L9;

	int link_sw = 0;
	// ^ABC becomes @ZZZZ_LINK_ABC_ followed by z.real_test_s, _ and job_permission_s, while
	// ^ABC_XY puts XY in place of the permission. An underscore missing, right after ^, or last
	// falls back to the first form with trailing underscores trimmed.
	if (key_s.StartsWith("^")) {
		link_sw = 1;
		int under_pos = key_s.IndexOf('_');
		if (2 > under_pos || under_pos + 1 == key_s.Length) key_s = "@ZZZZ_LINK_" + key_s.Substring(1).TrimEnd('_') + "_" + z.real_test_s + '_' + job_permission_s;
		else key_s = "@ZZZZ_LINK_" + key_s.Substring(1, under_pos - 1) + "_" + z.real_test_s + '_' + key_s.Substring(under_pos + 1);
	}

	// @ names search z.fix_a and are refused when z.program_c is F. A ^ link yields I_ +
	// z.system_s + _ + the found value. A miss gives an empty value when control_ix[C_ERROR] is
	// nonzero, otherwise an error.
	if (key_s.StartsWith("@")) {
		if ('F' == z.program_c) {
			z.err_s = "FILE JOB Data name [" + i_s + "] NG";
			return false;
		}
		if (true == find_name(ref pos, ref data_o, key_s.Substring(1), z.fix_a)) {
			if (1 == link_sw) {
				value_s = "I_" + z.system_s + "_" + data_o.data_s;
				goto L16;
			}
			goto L14;
		} else if (0 != control_ix[C_ERROR]) {
			value_s = "";
			goto L16;
		} else {
			goto L12;
		}
	}

	if (key_s.StartsWith("&")) {
		// & names search table_a, and &.COL expands to & + table_alias_s + .COL.
		if (true == find_name(ref pos, ref data_o, key_s.StartsWith("&.") ? ("&" + table_alias_s + key_s.Substring(1)) : key_s, table_a)) goto L14;
		goto L12;
	}

	if (true == key_s.StartsWith("$")) {
		if ('T' == z.program_c) {
			z.err_s = "TIME Data name [" + i_s + "] NG";
			return false;
		}
		// $ names read earlier data through old_data and are refused when z.program_c is T.
		if (true == old_data(ref w_dummy_o, ref value_s, ref o_type_c, key_s.Substring(1))) goto L16;
		// When old_data misses and z.equal matches $_SQL_COUNT or $_SQL_COLUMN, or the key is
		// $_SQL_VALUE_n, z.program_list_o is scanned backwards from its second-last entry.
		// Programs whose program_s is NOT are skipped, the first remaining one answers, and with
		// none the value is empty.
		if (true == z.equal(key_s, "$_SQL_COUNT", "$_SQL_COLUMN") || true == key_s.StartsWith("$_SQL_VALUE_")) {
			value_s = "";
			for (int prog_i = z.program_list_o.a.Count - 2; 0 <= prog_i; prog_i--) {
				if ("NOT" == ((ic_program)z.program_list_o.a[prog_i]).program_s) continue;
				if (true == key_s.StartsWith("$_SQL_VALUE_")) {
					// The index and column arithmetic match _SQL_VALUE_, applied to that program's
					// arrays.
					if (12 < key_s.Length && true == z.to_int(ref pos, key_s.Substring(12), '-')) {
						if (1 > pos) goto L12;
					} else {
						goto L12;
					}
					if (((ic_program)z.program_list_o.a[prog_i]).sql0_a.Count < pos) {
						value_s = "";
					} else {
						value_s = (string)((ic_program)z.program_list_o.a[prog_i]).sql0_a[(pos = pos - 1)];
					}
					pos = 1 + pos % ((ic_program)z.program_list_o.a[prog_i]).sql_column_cnt_ix[0];
					if (((ic_program)z.program_list_o.a[prog_i]).data_a.Count > pos) o_type_c = ((ic_data)((ic_program)z.program_list_o.a[prog_i]).data_a[pos]).type1_s[0];
					goto L16;
				}
				if ("$_SQL_COUNT" == key_s) {
					value_s = "" + ((ic_program)z.program_list_o.a[prog_i]).sql_record_cnt_ix[(int)SQL_PGM0];
					goto L15;
				}
				if ("$_SQL_COLUMN" == key_s) {
					value_s = "" + ((ic_program)z.program_list_o.a[prog_i]).sql_column_cnt_ix[(int)SQL_PGM0];
					goto L15;
				}
			}
			goto L16;
		}
		goto L12;
	}

	if (true == key_s.StartsWith("#")) {
		// # names search z.common_a; in T programs they are allowed only when z.sw_cgi is nonzero.
		if ('T' == z.program_c && 0 == z.sw_cgi) {
			z.err_s = "TIME Data name [" + i_s + "] NG";
			return false;
		}
		if (true == find_name(ref pos, ref data_o, key_s.Substring(1), z.common_a)) goto L14;
		if (1 == i_sw) {
			z.err_s = "#" + i_s + " NOT FOUND";
			return false;
		}
		value_s = "";
		goto L16;
	}

	if (key_s.StartsWith("!")) {
		if ('T' == z.program_c) {
			z.err_s = "TIME Data name [" + i_s + "] NG";
			return false;
		}
		// ! names are refused in T programs and while now_kind_s starts with STOP. After get_keep,
		// a value is taken only when z.sql_o.sql_a has exactly two entries and the second is
		// empty.
		if (true == now_kind_s.StartsWith("STOP")) {
			z.err_s = "STOP Data name [" + i_s + "] NG";
			return false;
		}
		get_keep(key_s.Substring(1));
		if (2 == z.sql_o.sql_a.Count && "" == (string)z.sql_o.sql_a[1]) value_s = (string)z.sql_o.sql_a[0];
		else value_s = "";
		goto L16;
	}

L9:;
	// The general lookup order is data_a, set_a, work_a. The first hit goes to L17 with data_o
	// set, so item properties remain available.
	if (true == set_data(ref data_o, ref value_s, ref o_type_c, key_s, data_a)) goto L17;
	if (true == set_data(ref data_o, ref value_s, ref o_type_c, key_s, set_a)) goto L17;
	if (true == set_data(ref data_o, ref value_s, ref o_type_c, key_s, work_a)) goto L17;

L12:;
	z.err_s = "Data name [" + i_s + "] not found";
	return false;
L11:;
	z.err_s = "Property name [" + property_s + "] not found";
	return false;
// L14 copies the found item's value, and its type from the first character of type1_s, or a blank
// when type1_s is empty.
L14:;
	value_s = data_o.data_s;
	o_type_c = (1 > data_o.type1_s.Length ? ' ' : data_o.type1_s[0]);
	goto L17;
// L15 marks counts with type '+' and falls into L16.
L15:;
	o_type_c = '+';
L16:;
	// Once data_o is cleared here, any item property on a system value ends in Property name not
	// found.
	data_o = null;

L17:;
	// The cut is applied before properties, so @LENGTH measures the cut text.
	if (-1 == sub_start) {
		o_s = value_s;
	} else {
		o_s = z.set_unicode(value_s, sub_start, sub_len, unicode_sw);
	}
	// @LENGTH, @FORM_LENGTH and @COUNT work on any resolved string. Other properties read data_o
	// fields and fail when data_o is null or the name is unknown.
	if ("" != property_s) {
		if ("@LENGTH" == property_s) {
			o_s = "" + o_s.Length;
			o_type_c = '+';
		} else if ("@FORM_LENGTH" == property_s) {
			o_s = "" + z.form_length(o_s);
			o_type_c = '+';
		} else if ("@COUNT" == property_s) {
			o_s = "" + z.unicode_length(o_s);
			o_type_c = '+';
		} else {
			if (null == data_o) goto L11;
			if ("@MARK1" == property_s) {
				o_s = "" + data_o.mark1_c;
				o_type_c = ' ';
			} else if ("@MARK2" == property_s) {
				o_s = "" + data_o.mark2_c;
				o_type_c = ' ';
			} else if ("@MARK3" == property_s) {
				o_s = data_o.mark3_s;
				o_type_c = ' ';
			} else if ("@TYPE1" == property_s) {
				o_s = "" + data_o.type1_s;
				o_type_c = ' ';
			} else if ("@TYPE2" == property_s) {
				o_s = "" + data_o.type2_c;
				o_type_c = ' ';
			} else if ("@LENGTH0" == property_s) {
				o_s = "" + data_o.length0;
				o_type_c = '+';
			} else if ("@LENGTH1" == property_s) {
				o_s = "" + data_o.length1;
				o_type_c = '+';
			} else if ("@LENGTH2" == property_s) {
				o_s = "" + data_o.length2;
				o_type_c = '+';
			} else if ("@WHERE" == property_s) {
				o_s = "" + data_o.where_s;
				o_type_c = ' ';
			} else if ("@OLD" == property_s) {
				// @OLD returns data_save_s with the item's own type, while the other field
				// properties report a blank or '+' type.
				o_s = "" + data_o.data_save_s;
				o_type_c = (1 > data_o.type1_s.Length ? ' ' : data_o.type1_s[0]);
			} else goto L11;
		}
	}

L18:;
	if (0 == like_sw) return true;
	o_s = i_s + like_s + ("'" == quote_s ? z.db_o.n_s : "") + quote_s + prefix_s + ((("" == quote_s) && ("" == o_s)) ? "0" : "") + o_s + suffix_s + quote_s;
	return true;
}
}
