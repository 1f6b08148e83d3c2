/*
 * Resolves one data-name expression into its text value (o_s) and a one-character type code
 * (o_type_c), and returns false with a message in z.err_s when the name cannot be resolved. Empty
 * input, quoted literals, numbers and short hex literals return at once. Other input may carry a
 * "[from;to]" range and an "@PROPERTY" suffix, which are split off first. The remaining name is
 * matched against underscore keywords, then prefixes (^, @, &, $, #, !), then the data_a, set_a
 * and work_a lists. Every successful branch converges on the labels sharp5, sharp3, sharp4 and
 * sharp2, which apply the range and the property.
 */
using System;
using System.Windows.Forms;

public partial class ic_program
{
	/// <summary>
	/// Returns true with the result in o_s and its type in o_type_c. '-' marks a numeric literal,
	/// '+' a count or length, and ' ' plain text. Otherwise the type comes from the found data
	/// object. Only a '#' name that is not found depends on i_sw: when it is 1 the miss is an
	/// error, and for any other value the result is empty. Three-argument recursive calls resolve
	/// range bounds and dictionary entries. Five-argument calls search one list and fill a data
	/// object.
	/// </summary>
	public bool set_data( ref string o_s, ref char o_type_c, string i_s, int i_sw ) {
		// pos_from stays -1 when there is no range, and sharp2 then returns the whole value.
		// pos_swx starts at 1 and drops to 0 only for a doubled ';'. The variable comma is reused
		// as a hex accumulator and later as the '^' link flag.
		int a = 0, pos_from = -1, pos_to = -1, pos_swx = 1, comma_i;
		string i_s1 = string.Empty, aa = string.Empty, aa1, err_a_plus;
		char ch = ' ';
		o_type_c = ' ';
		o_s = string.Empty;
		// data_o starts as a fresh object rather than null. sharp4 nulls it, which is what makes
		// object-only properties fail after keyword results.
		ic_data data_o = new ic_data();
		string property2 = string.Empty;
		int sw_n = 0, w_i;
		string edit_name_s = string.Empty, edit_name2_s = string.Empty, like_name_sign_s = string.Empty, like_name_sign2_s = string.Empty;
		if ( string.Empty == i_s ) { // empty
			o_s = string.Empty;
			return true;
		}
		// Example: 'it''s' strips the outer quotes and collapses each doubled quote, giving it's.
		// The check needs at least two characters, so a lone ' is not treated as a quoted literal.
		if ( 1 < i_s.Length && '\'' == i_s[0] && '\'' == i_s[i_s.Length - 1] ) { // single quote
			o_s = i_s.Substring( 1, i_s.Length - 2 ).Replace( "''", "'" );
			return true;
		}
		// From here on err_a_plus holds the upper-cased name being resolved. Error messages still
		// quote the original i_s.
		err_a_plus = i_s.ToUpper().Trim();
		// Only a '[' after index 0 starts a range. For NAME[2;5], the name becomes NAME and
		// scanning of the bounds starts just past the '['.
		if ( 0 < ( a = i_s.IndexOf( '[' ) ) ) {
			char ch_data_type_err = ' ';
			err_a_plus = i_s.Substring( 0, a ).Trim().ToUpper();
			++ a;
			// The text before '[' is blank only when it is whitespace. In that case the whole
			// input is resolved as a name with no range.
			if ( string.Empty == err_a_plus ) {
				err_a_plus = i_s.ToUpper().Trim();
				a = 0;
			} else {
				if ( !z.word( ref i_s1, ref a, ref ch, i_s, ";]", 1 ) ) return false;
				// Characters below space are skipped after the first ';'. If the next character is
				// another ';', pos_swx is set to 0 and that ';' is consumed before the upper bound
				// is read.
				if ( ';' == ch ) {
					for (;;) {
						if ( i_s.Length > a && ' ' > i_s[a] ) ++ a;
						else break;
					}
					if ( i_s.Length > a && ';' == i_s[a] ) {
						pos_swx = 0;
						++ a;
					}
				}
				// A bound that is not an integer is resolved recursively as a data name and then
				// parsed again. NAME[#START] therefore works when #START holds a number. A bound
				// that still fails to parse reports the name together with the bad bound.
				if ( !z.to_int( ref pos_from, i_s1, '0' ) && !set_data( ref i_s1, ref ch_data_type_err, i_s1 ) ) return false;
				if ( !z.to_int( ref pos_from, i_s1, '0' ) ) {
					z.err_s = err_a_plus + "[" + i_s1;
					return false;
				}
				if ( ';' == ch ) {
					if ( !z.word( ref i_s1, ref a, ref ch, i_s, "]", 1 ) ) return false;
					// The upper bound follows the same rule as the lower one, with '+' passed to
					// z.to_int instead of '0'.
					if ( !z.to_int( ref pos_to, i_s1, '+' ) && !set_data( ref i_s1, ref ch_data_type_err, i_s1 ) ) return false;
					if ( !z.to_int( ref pos_to, i_s1, '+' ) ) {
						z.err_s = err_a_plus + "[..," + i_s1 + "]";
						return false;
					}
				}
				// Jumping to sharp1 skips the numeric and hex literal checks, because the part
				// before '[' is a name, not a literal.
				goto sharp1;
			}
		}
		decimal a_decimal = 0m;
		double a_double = 0f;
		int comma = 0;
		// A numeric literal is returned unchanged with type '-'. It jumps straight to sharp7, so
		// no range or property applies to it.
		if ( z.to_decimal( ref a_decimal, i_s, '-', 0 ) ) { // ざっくりNUMBERチェック
			o_s = i_s;
			o_type_c = '-';
			goto sharp7;
		}
		if ( z.to_double( ref a_double, i_s , 0 ) ) { // ざっくり小数点チェック
			o_s = i_s;
			o_type_c = '-';
			goto sharp7;
		}
		aa = i_s.ToUpper();
		// 0X plus one to four hex digits yields a single character. For example, 0X7E accumulates
		// 7*16+14 = 126 and returns '~' with type ' '. A non-hex digit abandons the literal and
		// resolves the text as a name instead.
		if ( aa.StartsWith( "0X" ) && 3 <= aa.Length && 6 >= aa.Length ) { // 16進数リテラル
			a = 2;
			for ( ; aa.Length > a ; ++ a ) {
				if ( -1 == z.hex( aa[a] ) ) goto sharp1;
				comma = comma * 16 + z.hex( aa[a] );
			}
			o_s = Convert.ToString( (char)comma );
			goto sharp7;
		}
	sharp1:
		if ( 2 < err_a_plus.Length ) {
			if ( -1 != ( a = err_a_plus.IndexOf( '@', 1 ) ) ) {
				property2 = err_a_plus.Substring( a ).ToUpper();
				err_a_plus = err_a_plus.Substring( 0, a ).ToUpper();
			}
		}
		// The underscore names are handled in this block. Names that match nothing here, in the
		// switch or in the later prefix checks fall through to the list search after the block.
		if ( err_a_plus.StartsWith( "_" ) ) {
			a = 1;
			// This parses the comparison form _<flags><operator>&<name>. For example, _VE&T.COL
			// looks up the value of T.COL and yields T.COL= followed by the value formatted by
			// z.sql_data. With N instead of V, the name is not looked up, and the qualifier before
			// the last '.' is dropped from the left side.
			if ( 0 < err_a_plus.IndexOf( '&' ) ) {
				if ( err_a_plus.Length <= a ) goto sharp6;
				if ( z.equal( err_a_plus[a], 'L', 'I', 'E' ) ) { // 'L'IKE 'I'LIKE 'E'LIKE
					edit_name_s = "?";
					like_name_sign_s = " LIKE ";
					edit_name2_s = string.Empty + err_a_plus[a];
				} else if ( 'N' == err_a_plus[a] ) {
					sw_n = 1;
				} else if ( 'V' == err_a_plus[a] ) {
					edit_name_s = "?";
				} else {
					goto sharp6;
				}
				if ( err_a_plus.Length <= ( a = a + 1 ) ) goto sharp6;
				// R requests the same qualifier stripping as N. Combining the two (NR) is rejected
				// as not found.
				if ( 'R' == err_a_plus[a] ) { // 'R'TRIM
					if ( 0 == sw_n ) {
						sw_n = 1;
						++ a;
					} else {
						goto sharp6;
					}
				}
				// C sets sw_n to -9. That drops the left-hand name entirely, so the result is only
				// the operator followed by the value.
				if ( 'C' == err_a_plus[a] ) {
					sw_n = -9;
					++ a;
				}
				if ( err_a_plus.Length < a ) goto sharp6;
				if ( string.Empty == like_name_sign_s ) {
					if ( 'E' == err_a_plus[a] ) { // =
						like_name_sign_s = "=";
						++ a;
					} else if ( 'G' == err_a_plus[a] ) { // >
						like_name_sign_s = ">";
						// The second operator letter may append '=' (GE gives >=, LE gives <=) or
						// '>' (LG gives <>).
						if ( err_a_plus.Length > ++ a && 'E' == err_a_plus[a] ) { // >=
							like_name_sign2_s = "=";
							++ a;
						}
					} else if ( 'L' == err_a_plus[a] ) { // <
						like_name_sign_s = "<";
						if ( err_a_plus.Length > ++ a ) {
							if ( 'E' == err_a_plus[a] ) { // <=
								like_name_sign2_s = "=";
								++ a;
							} else if ( 'G' == err_a_plus[a] ) { // <>
								like_name_sign2_s = ">";
								++ a;
							}
						}
					}
				}
				if ( err_a_plus.Length <= a ) goto sharp6;
				if ( '&' != err_a_plus[a] ) goto sharp6;
				++ a;
				aa = err_a_plus.Substring( a );
				aa1 = err_a_plus.Substring( a );
				// sw_n becomes the index of the last '.', or -1 when there is none. For T.COL,
				// sw_n is 1 and the left side becomes Substring(2), which is COL.
				if ( 1 == sw_n ) sw_n = aa.LastIndexOf( '.' );
				if ( "?" == edit_name_s ) {
					// The lookup order is old data ($ names), then data_a, set_a and work_a. The
					// first hit fills data_o, which stays set so that sharp2 can still answer
					// object properties.
					if ( aa.StartsWith( "$" ) && old_data( ref data_o, ref aa1, ref o_type_c, aa.Substring( 1 ) ) ) {
					} else if ( set_data( ref data_o, ref aa1, ref o_type_c, aa, data_a ) ) {
					} else if ( set_data( ref data_o, ref aa1, ref o_type_c, aa, set_a ) ) {
					} else if ( set_data( ref data_o, ref aa1, ref o_type_c, aa, work_a ) ) {
					} else {
						goto sharp6;
					}
					aa1 = z.sql_data( data_o, edit_name2_s );
				}
				if ( -9 == sw_n ) { // WHERE CANCELのみ
					aa = string.Empty;
				} else {
					aa = aa.Substring( 1 > sw_n ? 0 : ( sw_n = sw_n + 1  ) );
				}
				aa = aa + like_name_sign_s + like_name_sign2_s + aa1;
				goto sharp2;
			}
			// _A_ followed by one letter gives that letter's position in the alphabet. For
			// example, _A_C gives 3 as a '+' result.
			if ( err_a_plus.StartsWith( "_A_" ) ) {
				aa = string.Empty;
				if ( 4 == err_a_plus.Length && 'A' <= err_a_plus[3] && 'Z' >= err_a_plus[3] ) {
					aa = ( err_a_plus[3] - 'A' + 1 ).ToString();
					goto sharp3;
				}
				goto sharp6;
			}
			// _A followed by a number 1 to 26 gives the matching letter, so _A3 gives C. A bare _A
			// is too short for this branch and is handled by the switch.
			if ( err_a_plus.StartsWith( "_A" ) && 2 < err_a_plus.Length ) {
				aa = string.Empty;
				if ( 2 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 2 ), '-' ) && 0 < a && 27 > a ) {
					aa = string.Empty + (char)( 'A' + a - 1 );
					goto sharp4;
				}
				goto sharp6;
			}
			// _SELECT## gives a placeholder select. _SELECTn names data_a[n], and only the exact
			// text _SELECT1 adds the SELECT keyword, while other numbers get a leading comma. n
			// must be at least 1 and below data_a.Count.
			if ( err_a_plus.StartsWith( "_SELECT" ) ) {
				if ( "_SELECT##" == err_a_plus ) {
					aa = "SELECT ' '";
					goto sharp4;
				} else if ( 7 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 7 ), '-' ) ) {
					if ( 1 > a || data_a.Count <= a ) {
						z.err_s = "data count[" + a + "]";
						return false;
					}
				} else {
					goto sharp6;
				}
				aa = ( "_SELECT1" == err_a_plus ? "SELECT " : "," ) + ( (ic_data)data_a[a] ).name_s;
				goto sharp4;
			}
			if ( err_a_plus.StartsWith( "_TEXT" ) ) {
				aa = string.Empty;
				// Only text_sx indexes 1 to 6 are accepted. The chosen entry passes through z.edit
				// before it is returned.
				if ( 5 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 5 ), '-' ) && 0 < a && 7 > a ) {
					z.edit( ref aa, text_sx[a] );
					goto sharp4;
				}
				goto sharp6;
			}
			if ( err_a_plus.StartsWith( "_EXE_PARAMETER" ) ) {
				aa = string.Empty;
				// The number is a 1-based index into z.parameter_sx. An out-of-range index or a
				// null array gives an empty result instead of an error.
				if ( z.to_int( ref a, err_a_plus.Substring( 14 ), '-' ) && 0 < a && null != z.parameter_sx && a - 1 < z.parameter_sx.Length ) {
					aa = z.parameter_sx[a - 1];
				}
				goto sharp4;
			}
			// _ORDER_BY must be tested before _ORDER because it shares that prefix. _ORDER_BY1
			// opens the clause, _ORDER_BY## gives a blank, and any other suffix is appended after
			// a comma.
			if ( err_a_plus.StartsWith( "_ORDER_BY" ) ) {
				aa =
					"_ORDER_BY1" == err_a_plus ? "ORDER BY 1" :
					"_ORDER_BY##" == err_a_plus ? " " :
					"," + err_a_plus.Substring( 9 );
				goto sharp4;
			}
			if ( err_a_plus.StartsWith( "_ORDER" ) ) {
				if ( "_ORDER_COUNT" == err_a_plus ) {
					// When order_count is zero, the data item count (data_a.Count - 1) is used
					// instead.
					aa = string.Empty + ( 0 == order_count ? data_a.Count - 1 : order_count );
					goto sharp3;
				}
				aa =
					"_ORDER1" == err_a_plus ? "ORDER BY 1" :
					"_ORDER##" == err_a_plus ? " " :
					"," + err_a_plus.Substring( 6 );
				goto sharp4;
			}
			if ( err_a_plus.StartsWith( "_SQL_VALUE_" ) ) { // _SQL_VALUE_?
				if ( 11 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 11 ), '-' ) ) {
					if ( 1 > a ) {
						z.err_s = "_SQL_VALUE_[" + a + "]";
						return false;
					}
				} else {
					goto sharp6;
				}
				// n is a flat 1-based index into sql0_a, and an index past the end gives an empty
				// value. The type is taken from the column the cell falls in. With 3 columns, n=5
				// gives index 4 and 4 % 3 = 1, so the type comes from column 2 (data_a[2]).
				aa = sql0_a.Count < a ? string.Empty : (string)sql0_a[a = a - 1];
				a = 1 + a % sql_column_cnt_ix[0];
				if ( data_a.Count > a ) {
					o_type_c = ( (ic_data)data_a[a] ).type1_s[0];
				}
				goto sharp4;
			}
			// These name forms feed mwpx. By default it receives z.real_test_s, z.inp_out_s and
			// job_permission_s, and each segment written in the name replaces one of those. In
			// _M_XXXX the four characters replace the z.real_test_s argument. In _W_YYY the three
			// characters replace z.inp_out_s. _W_XXXX_YYY replaces both.
			if ( err_a_plus.StartsWith( "_M_" ) || err_a_plus.StartsWith( "_W_" ) ) {
				if ( 7 == err_a_plus.Length ) {
					aa = mwpx( err_a_plus, err_a_plus.Substring( 3, 4 ), z.inp_out_s, job_permission_s );
					goto sharp4;
				}
				if ( err_a_plus.StartsWith( "_M_" ) ) {
					goto sharp6;
				}
				if ( 6 == err_a_plus.Length ) {
					aa = mwpx( err_a_plus, z.real_test_s, err_a_plus.Substring( 3, 3 ), job_permission_s );
					goto sharp4;
				}
				if ( 11 == err_a_plus.Length && '_' == err_a_plus[7] ) {
					aa = mwpx( err_a_plus, err_a_plus.Substring( 3, 4 ), err_a_plus.Substring( 8, 3 ), job_permission_s );
					goto sharp4;
				}
				goto sharp6;
			}
			// In these forms the four characters after the prefix replace job_permission_s. The
			// 13-character form also replaces z.real_test_s. Only the _WP_ and _WX_ forms accept a
			// three-character segment that replaces z.inp_out_s, as in the 12- and 17-character
			// layouts.
			if ( err_a_plus.StartsWith( "_MP_" ) || err_a_plus.StartsWith( "_MX_" ) || err_a_plus.StartsWith( "_WP_" ) || err_a_plus.StartsWith( "_WX_" ) ) {
				if ( 8 == err_a_plus.Length ) {
					aa = mwpx( err_a_plus, z.real_test_s, z.inp_out_s, err_a_plus.Substring( 4, 4 ) );
					goto sharp4;
				}
				if ( 13 == err_a_plus.Length && '_' == err_a_plus[8] ) {
					aa = mwpx( err_a_plus, err_a_plus.Substring( 4, 4 ), z.inp_out_s, err_a_plus.Substring( 9, 4 ) );
					goto sharp4;
				}
				if ( err_a_plus.StartsWith( "_MP_" ) || err_a_plus.StartsWith( "_MX_" ) ) {
					goto sharp6;
				}
				if ( 12 == err_a_plus.Length && '_' == err_a_plus[7] ) {
					aa = mwpx( err_a_plus, z.real_test_s, err_a_plus.Substring( 4, 3 ), err_a_plus.Substring( 8, 4 ) );
					goto sharp4;
				}
				if ( 17 == err_a_plus.Length && '_' == err_a_plus[8] && '_' == err_a_plus[12] ) {
					aa = mwpx( err_a_plus, err_a_plus.Substring( 4, 4 ), err_a_plus.Substring( 9, 3 ), err_a_plus.Substring( 13, 4 ) );
					goto sharp4;
				}
				goto sharp6;
			}
			if ( err_a_plus.StartsWith( "_UNION" ) ) {
				 // _UNION1 and _UNION## give an empty string, and every other _UNION name gives
				 // UNION. A list of selects therefore gets UNION only between its parts.
				 aa = z.equal( err_a_plus, "_UNION1", "_UNION##" ) ? string.Empty : "UNION";
				goto sharp4;
			}
			switch ( err_a_plus ) {
			// These one-letter keywords yield literal characters: a space, @, {, }, #, ? and ~~.
			case "_":
				aa = " ";
				goto sharp4;
			case "_A":
				aa = "@";
				goto sharp4;
			case "_C":
				aa = z.db_o.c_s;
				goto sharp4;
			case "_CGI_INFO":
				aa = z.cgi_info_s; // CgI経由実行文字列
				goto sharp4;
			case "_CGI_INFO_BEGIN":
				aa = z.cgi_info_begin_s; // CgI経由実行の先頭
				goto sharp4;
			case "_CGI_INFO_JOB":
				aa = z.cgi_info_job_s; // CgI経由実行のJOB
				goto sharp4;
			case "_CGI_INFO_END":
				aa = z.cgi_info_end_s; // CgI経由実行の終端
				goto sharp4;
			case "_CHECK1_TYPE":
				aa = z.db_o.check1_type_s;
				goto sharp4;
			case "_CHECK2_TYPE1":
				aa = z.check2_type1_char_s + "," + z.check2_type1_nchar_s + "," + z.check2_type1_decimal_s + "," + z.check2_type1_float_s + "," + z.check2_type1_datetime_s + "," + z.check2_type1_int_s;
				goto sharp4;
			case "_CHECK2_TYPE1_CHAR":
				aa = z.check2_type1_char_s;
				goto sharp4;
			case "_CHECK2_TYPE1_NCHAR":
				aa = z.check2_type1_nchar_s;
				goto sharp4;
			case "_CHECK2_TYPE1_DECIMAL":
				aa = z.check2_type1_decimal_s;
				goto sharp4;
			case "_CHECK2_TYPE1_FLOAT":
				aa = z.check2_type1_float_s;
				goto sharp4;
			case "_CHECK2_TYPE1_DATETIME":
				aa = z.check2_type1_datetime_s;
				goto sharp4;
			case "_CHECK2_TYPE1_INT":
				aa = z.check2_type1_int_s;
				goto sharp4;
			case "_CHECK2_TYPE2_CHAR":
				aa = z.check2_type2_char_s;
				goto sharp4;
			case "_CHECK2_TYPE2_NCHAR":
				aa = z.check2_type2_nchar_s;
				goto sharp4;
			case "_CHECK2_TYPE2_DECIMAL":
				aa = z.check2_type2_decimal_s;
				goto sharp4;
			case "_CODE":
				aa = code_s;
				goto sharp4;
			case "_CODE39":
				aa = code39_s;
				goto sharp4;
			case "_COMPUTER":
				aa = System.Environment.MachineName.ToUpper().Replace( '-', '_' );
				goto sharp4;
			case "_COMPUTER_NAME":
				aa = System.Environment.MachineName.ToUpper();
				goto sharp4;
			case "_COUNTER":
				aa = ( (ic_data)z.common_a[0] ).data_s;
				o_type_c = ( (ic_data)z.common_a[0] ).type1_s[0];
				goto sharp4;
			case "_D":
				aa = z.db_o.d_s;
				goto sharp4;
			case "_DATA":
				// _DATA keeps now_o as data_o through sharp5. The value, type and object
				// properties all come from the current item.
				if ( !now_kind() ) {
					goto sharp6;
				}
				data_o = now_o;
				goto sharp5;
			case "_DATA_COUNT":
				aa = string.Empty + ( data_a.Count - 1 );
				goto sharp3;
			case "_DATA_ALL":
				aa = data_name_all_s;
				goto sharp4;
			case "_DATE":
				aa = date_s;
				goto sharp4;
			case "_DATE_SELECT":
				aa = z.db_o.date_select_s;
				goto sharp4;
			case "_DATE8_SELECT":
				aa = z.db_o.date8_select_s;
				goto sharp4;
			case "_DATE_VALUE":
				aa = z.db_o.date_value_s;
				goto sharp4;
			case "_DIGIT11":
				aa = digit11_s;
				goto sharp4;
			case "_DB":
				aa = z.db_s;
				goto sharp4;
			case "_DB_ERROR":
				aa = z.db_error_s;
				goto sharp4;
			case "_DB_SOFT":
				aa = z.db_soft_s;
				goto sharp4;
			case "_DRIVES":
				aa = string.Empty;
				foreach ( string drive_s in System.Environment.GetLogicalDrives() ) {
					aa += drive_s[0];
				}
				goto sharp4;
			case "_E":
				aa = z.db_o.e_s;
				goto sharp4;
			case "_EC":
				aa = z.db_o.ec_s;
				goto sharp4;
			case "_EDIT":
				aa = edit_s;
				goto sharp4;
			case "_EDIT_ERROR":
				aa = edit_error_s;
				goto sharp4;
			case "_ENVIRONMENT":
				aa = environment_s;
				goto sharp4;
			case "_ERROR":
				aa = z.err_s;
				goto sharp4;
			case "_EXE_NAME":
				aa = z.exe_name_s;
				goto sharp4;
			case "_EXE_OPTION":
				aa = z.exe_option_s;
				goto sharp4;
			case "_EXE_PARAM":
				aa = z.exe_param_s;
				goto sharp4;
			case "_EXE_PATH":
				aa = z.exe_path_s;
				goto sharp4;
			case "_SETUP":
				aa = z.setup_s;
				goto sharp4;
			case "_SPACE":
				aa = space_s;
				goto sharp4;
			case "_SQL_FILE":
				aa = z.job_s + z.hh_s + z.mm_s;
				goto sharp4;
			case "_SQL_FILE_COUNT":
				aa = string.Empty + file_record_cnt;
				goto sharp3;
			case "_SQL_FILE_COLUMN":
				aa = string.Empty + file_column_cnt;
				goto sharp3;
			case "_FONT":
				aa = string.Empty + z.font_org_s;
				goto sharp4;
			case "_FONT_SIZE":
				aa = string.Empty + z.font_org_i;
				goto sharp3;
			case "_FROM_DUAL":
				aa = z.db_o.from_dual_s; // FROM DUAL
				goto sharp4;
			case "_HHMM":
				aa = z.hh_s + z.mm_s;
				goto sharp4;
			case "_INP_OUT":
				aa = z.inp_out_s;
				goto sharp4;
			case "_INSTANCE":
				aa = z.instance_s;
				goto sharp4;
			case "_I":
				aa = z.os_drive_s + z.DIR_S + "I" + z.DIR_S + "BIN" + z.DIR_S;
				goto sharp4;
			case "_IV":
				aa = "I" + ic_version.version1;
				goto sharp4;
			case "_JAN":
				aa = jan_s;
				goto sharp4;
			case "_JOB":
				aa = z.job_s; // 実行JOB
				goto sharp4;
			case "_JOB_NAME":
				aa = z.job_name_s;
				goto sharp4;
			case "_JOB_PERMISSION":
				aa = job_permission_s;
				goto sharp4;
			case "_SQL_PERMISSION":
				aa = sql_permission_s;
				goto sharp4;
			case "_JOIN_COUNT":
				aa = string.Empty + join_a.Count;
				goto sharp3;
			case "_L":
				aa = "{";
				goto sharp4;
			case "_LANG":
				aa = z.lang_s;
				goto sharp4;
			case "_LANG_SYSTEM":
				aa = z.lang_system_s;
				goto sharp4;
			case "_LIST_BOX_COMMENT":
				aa = z.listbox_o.comment_s;
				goto sharp4;
			case "_LOCK1":
				aa = z.db_o.lock1_s;
				goto sharp4;
			case "_LOCK2":
				aa = z.db_o.lock2_s;
				goto sharp4;
			case "_LOGIN_ID":
				aa = login_id_s;
				goto sharp4;
			case "_LOGIN_ID_ADMIN":
				aa = z.db_o.admin_s;
				goto sharp4;
			case "_LOWER":
				aa = lower_s;
				goto sharp4;
			case "_M":
				aa = mwpx( "_M_", z.real_test_s, string.Empty, job_permission_s );
				goto sharp4;
			case "_MX":
				aa = mwpx( "_MX", z.real_test_s, string.Empty, job_permission_s );
				goto sharp4;
			case "_MENU_KIND":
				aa = z.menu_kind_s;
				goto sharp4;
			case "_MENU_PERMISSION":
				aa = z.menu_permission_s;
				goto sharp4;
			case "_MENU_SECURITY":
				aa = z.menu_security_s;
				goto sharp4;
			case "_NAME":
				if ( !now_kind() ) {
					// When there is no current item, the switch exits instead of failing. The name
					// then goes through the remaining prefix checks and the list search.
					break;
				}
				aa = now_o.name_s;
				goto sharp4;
			case "_N":
				aa = z.db_o.n_s;
				goto sharp4;
			case "_NEXT":
				aa = next_s;
				goto sharp4;
			case "_NEW_LINE":
				aa = System.Environment.NewLine;
				goto sharp4;
			case "_O":
				aa = o_o_s; // 起動IDS
				goto sharp4;
			case "_OS":
				aa = z.OS_S;
				goto sharp4;
			case "_OS_DRIVE":
				aa = z.os_drive_s;
				goto sharp4;
			case "_OS_VERSION":
				aa = z.os_ver_s;
				goto sharp4;
			case "_P":
				aa = z.DIR_S; // ディレクトリ記号
				goto sharp4;
			case "_PASS_DAY":
				// This takes the two characters at offset 6 of z.pass_date_s, and gives an empty
				// result when that string is empty.
				aa = z.pass_date_s == string.Empty ? string.Empty : z.pass_date_s.Substring( 6, 2 );
				goto sharp4;
			case "_PASSWORD":
				aa = z.password_s;
				goto sharp4;
			case "_PASSWORD64_CHECK":
				aa = z.password64_check_s;
				goto sharp4;
			case "_PASSWORD_LINK":
				aa = z.password_s;
				goto sharp4;
			case "_PAGE_SW":
				aa = z.page_sw_s;
				goto sharp4;
			case "_PATH":
				aa = z.path_s;
				goto sharp4;
			case "_PERMISSION":
				if ( !sw_security_b ) {
					z.err_s = "NOT READY(" + err_a_plus + ")";
					return false;
				}
				aa = z.permission_s;
				goto sharp4;
			case "_PERSON":
				if ( !sw_security_b ) {
					z.err_s = "NOT READY(" + err_a_plus + ")";
					return false;
				}
				aa = z.person_s;
				goto sharp4;
			case "_PERSON_ADMIN":
				if ( !sw_security_b ) {
					z.err_s = "NOT READY(" + err_a_plus + ")";
					return false;
				}
				if ( z.SECURITY_ADMIN == z.sw_security ) {
					// The result is 1 only under z.SECURITY_ADMIN when either permission is ZZZZ
					// or the two permissions match. Otherwise it is 0.
					if ( "ZZZZ" == z.permission_s || "ZZZZ" == z.menu_permission_s || z.permission_s == z.menu_permission_s ) {
						aa = "1";
						goto sharp3;
					}
				}
				aa = "0";
				goto sharp3;
			case "_PERSON_NAME":
				if ( !sw_security_b ) {
					z.err_s = "NOT READY(" + err_a_plus + ")";
					return false;
				}
				aa = z.person_name_s; // 社員名
				goto sharp4;
			case "_PROGRAM_COUNT":
				aa = string.Empty + sql_record_cnt_ix[3];
				goto sharp3;
			case "_PROGRAM_DATA":
				aa = program_name_data_s;
				goto sharp4;
			case "_PROGRAM_KEY":
				aa = program_name_key_s;
				goto sharp4;
			case "_PROGRAM_NO":
				aa = string.Empty + z.program_list_o.a.Count;
				goto sharp3;
			case "_Q":
				aa = "?";
				goto sharp4;
			case "_R":
				aa = "}";
				goto sharp4;
			case "_READ1_DATA":
				aa = read1_o.data_s;
				goto sharp4;
			case "_READ2_DATA":
				aa = read2_o.data_s;
				goto sharp4;
			case "_REAL_TEST":
				aa = z.real_test_s;
				goto sharp4;
			case "_RECEIVE_LANG":
				aa = z.receive_lang_s;
				goto sharp4;
			case "_RECEIVE_SYSTEM":
				aa = z.receive_system_s;
				goto sharp4;
			case "_RECEIVE_JOB":
				aa = z.receive_job_s;
				goto sharp4;
			case "_RECEIVE_PERSON":
				aa = z.receive_person_s;
				goto sharp4;
			case "_RECEIVE_COMPUTER_NAME":
				aa = z.receive_computer_name_s;
				goto sharp4;
			case "_RECEIVE":
				aa = z.receive_s;
				goto sharp4;
			case "_RECEIVE_SW":
				aa = z.receive_sw_s;
				goto sharp4;
			case "_REGISTRY":
				aa = z.registry_s;
				goto sharp4;
			case "_REPEAT":
				aa = z.db_o.repeat_s; // REPEAT
				goto sharp4;
			case "_S":
				aa = "#";
				goto sharp4;
			case "_SERVER":
				aa = z.server_name_s.Replace( '-', '_' );
				goto sharp4;
			case "_SERVER_NAME":
				aa = z.server_name_s;
				goto sharp4;
			case "_SET":
				aa = z.set_s;
				goto sharp4;
			case "_SET_COUNT":
				aa = string.Empty + ( set_a.Count - 1 );
				goto sharp3;
			case "_SET1":
				aa = string.Empty + z.db_o.set1_s;
				goto sharp4;
			case "_SET2":
				aa = string.Empty + z.db_o.set2_s;
				goto sharp4;
			case "_SPLIT_COUNT":
				aa = string.Empty + z.split_count;
				goto sharp3;
			case "_SQL_1_UPDATE":
				aa = string.Empty + z.db_record_cnt;
				goto sharp3;
			case "_SQL_COUNT":
				aa = string.Empty + sql_record_cnt_ix[0];
				goto sharp3;
			case "_SQL_COUNT_123":
				aa = string.Empty + z.sql_count_123;
				goto sharp3;
			case "_SQL_COLUMN":
				aa = string.Empty + sql_column_cnt_ix[0];
				goto sharp3;
			case "_SQL_DATETIME":
				aa = z.db_o.sql_datetime_s;
				goto sharp4;
			case "_SQL_LENGTH":
				aa = z.db_o.sql_length_s;
				goto sharp3;
			case "_SQL_NCHAR":
				aa = z.db_o.sql_nchar_s;
				goto sharp4;
			case "_SQL_NULL":
				aa = z.db_o.sql_null_s;
				goto sharp4;
			case "_SQL_NVARCHAR":
				aa = z.db_o.sql_nvarchar_s;
				goto sharp4;
			case "_SQL_VARCHAR":
				aa = z.db_o.sql_varchar_s;
				goto sharp4;
			case "_SQL1_COUNT":
				aa = string.Empty + sql_record_cnt_ix[1];
				goto sharp3;
			case "_SQL1_COLUMN":
				aa = string.Empty + sql_column_cnt_ix[1];
				goto sharp3;
			case "_SQL2_COUNT":
				aa = string.Empty + sql_record_cnt_ix[2];
				goto sharp3;
			case "_SQL2_COLUMN":
				aa = string.Empty + sql_column_cnt_ix[2];
				goto sharp3;
			case "_START":
				// Index 0 of data_a holds this start value. Counts elsewhere use Count - 1, and
				// numbered names start at 1.
				aa = ( (ic_data)data_a[0] ).data_s;
				goto sharp4;
			case "_SUBSTR":
				aa = z.db_o.substr_s; // SUBSTR
				goto sharp4;
			case "_SYSTEM":
				aa = z.system_s;
				goto sharp4;
			case "_TT":
				aa = "~~";
				goto sharp4;
			case "_T":
				if ( string.Empty == table_alias_s ) goto sharp6;
				z.edit( ref aa, table_alias_s );
				goto sharp4;
			case "_TABLE":
				if ( string.Empty == table_s ) goto sharp6;
				z.edit( ref aa, table_s );
				goto sharp4;
			case "_DATETIME":
				aa = datetime_s;
				goto sharp4;
			case "_TIMEOUT_CONNECT":
				aa = string.Empty + z.timeout_connect;
				goto sharp3;
			case "_TIMEOUT_SQL":
				aa = string.Empty + z.timeout_sql;
				goto sharp3;
			case "_TODAY":
				aa = z.sql_o.sql_date();
				goto sharp4;
			case "_TODAY_CLIENT":
				aa = z.datetime( System.DateTime.Now, 0 ).Substring( 0, 8 );
				goto sharp4;
			case "_TODAY_TIME":
				aa = z.sql_o.sql_time();
				goto sharp4;
			case "_TODAY_TIME_CLIENT":
				aa = z.datetime( System.DateTime.Now, 0 ).Substring( 0, 17 );
				goto sharp4;
			case "_TRIM":
				aa = z.trim_s;
				goto sharp4;
			case "_UPPER":
				aa = upper_s;
				goto sharp4;
			case "_USER":
				aa = System.Environment.UserName;
				goto sharp4;
			case "_USER_DOMAIN":
				aa = System.Environment.UserDomainName;
				goto sharp4;
			case "_VERSION1":
				aa = string.Empty + ic_version.version1;
				goto sharp3;
			case "_VERSION2":
				aa = string.Empty + ic_version.version2;
				goto sharp3;
			case "_W":
				aa = mwpx( "_W_", z.real_test_s, z.inp_out_s, job_permission_s );
				goto sharp4;
			case "_WX":
				aa = mwpx( "_WX", z.real_test_s, z.inp_out_s, job_permission_s );
				goto sharp4;
			case "_WHERE_AND":
				// This is stateful: it returns the current connective and then switches it to AND.
				// Consecutive uses therefore give the current value first and AND after that.
				aa = where_and_s;
				where_and_s = "AND";
				goto sharp4;
			case "_WINDOW":
				aa = z.window_s;
				goto sharp4;
			case "_WMI":
				aa = wmi_s;
				goto sharp4;
			case "_WORK":
				aa = job_permission_s + z.inp_out_s.Substring( 0, 1 ) + "M" + z.computer_s + z.window_s;
				goto sharp4;
			case "_WORK_TABLE":
				aa = mwpx( "_WP", z.real_test_s, z.inp_out_s, job_permission_s ) + "M" + z.computer_s + z.window_s;
				goto sharp4;
			case "_X":
				aa = z.x_s;
				goto sharp4;
			case "_Z_ALL_NAME":
				aa = z.z_all_name( string.Empty );
				goto sharp4;
			case "_Z_ALL_NAME_VALUE":
				aa = z.z_all_name( "'" );
				goto sharp4;
			case "_Z_CREATE":
				aa = z.z_create();
				goto sharp4;
			case "_Z_INSERT_NAME":
				aa = z.z_insert_name();
				goto sharp4;
			case "_Z_INSERT_VALUE":
				aa = z.z_insert_value();
				goto sharp4;
			case "_Z_UPDATE_ADD":
				aa = z.z_update( "ADD", string.Empty );
				goto sharp4;
			case "_Z_UPDATE_CANCEL":
				aa = z.z_update( "CANCEL", string.Empty );
				goto sharp4;
			case "_Z_UPDATE_CHANGE":
				aa = z.z_update( "CHANGE", string.Empty );
				goto sharp4;
			default:
				break;
			}
		// _JOIN
			if ( err_a_plus.StartsWith( "_JOIN" ) ) {
				if ( err_a_plus.StartsWith( "_JOIN##" ) ) {
					aa = " ";
					goto sharp4;
				} else if ( 5 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 5 ), '-' ) ) {
					// Unlike data_a and set_a, the valid _JOIN range includes join_a.Count itself,
					// because the number is converted to a 0-based index. z.x_s is set from that
					// join's alias before z.edit processes the join text.
					if ( 1 > a || join_a.Count < a ) {
						z.err_s = "_JOIN" + a + " _JOIN_COUNT(" + join_a.Count + ") OVER";
						return false;
					}
					z.x_s = z.alias( (string)join_alias_my_a[a - 1] );
					aa = (string)join_a[a - 1];
					z.edit( ref aa, aa );
					goto sharp4;
				}
			}
		// _WHERE
			if ( err_a_plus.StartsWith( "_WHERE" ) ) {
				if ( err_a_plus.StartsWith( "_WHERE##" ) ) {
					aa = " ";
					goto sharp4;
				} else if ( 6 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 6 ), '-' ) ) {
					if ( 1 > a || set_a.Count <= a ) {
						z.err_s = "_WHERE" + a + " _SET_COUNT(" + ( set_a.Count - 1 ) + ") OVER";
						return false;
					}
					// _WHERE1 resets the connective to WHERE, so clauses must be emitted starting
					// from 1. For example, with set_a[1]="A=1", set_a[2]="" and set_a[3]="B=2",
					// the calls give WHERE(A=1), then an empty string, then AND(B=2).
					if ( 1 == a ) where_and_s = "WHERE";
					if ( string.Empty == ( (ic_data)set_a[a] ).where_s.Trim() ) {
						aa = string.Empty;
					} else {
						aa = where_and_s + "(" + ( (ic_data)set_a[a] ).where_s.Trim() + ")";
						where_and_s = "AND";
					}
					goto sharp4;
				}
			}
		// _LEFT
			if ( err_a_plus.StartsWith( "_LEFT" ) ) {
				if ( err_a_plus.StartsWith( "_LEFT##" ) ) {
					aa = " ";
					goto sharp4;
				} else if ( 5 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 5 ), '-' ) ) {
					int at_alias = 0;
					int alias_together = 0;
					int alias_kind = 0;
					int alias_dot = 0;
					if ( 1 > a || data_a.Count <= a ) {
						z.err_s = "_LEFT" + a + " _DATA_COUNT(" + ( data_a.Count - 1 ) + ") OVER";
						return false;
					}
					z.x_s = z.alias( ref at_alias, ref alias_together, ref alias_kind, ref alias_dot, (ic_data)data_a[a] );
					// A join is built only for the single alias form this check accepts. Every
					// other alias shape yields an empty string rather than an error.
					if ( 0 != alias_kind || 0 == alias_dot || 0 != alias_together || 0 != at_alias ) { // &ピリオドテーブル名だけ
						aa = string.Empty;
						goto sharp4;
					}
					char ch2 = ' ';
					string section_s = string.Empty, check61_s = string.Empty, check62_s = string.Empty, check63_s = string.Empty, check64_s = string.Empty, check65_s = string.Empty, check66_s = string.Empty;
					// The dictionary entries are read through recursive lookups. Any missing
					// entry, or a section other than SECTION2, LISTBOX21 or LISTBOX22, silently
					// gives an empty join.
					if ( !set_data( ref section_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !z.equal( section_s, "SECTION2", "LISTBOX21", "LISTBOX22" ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check61_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK61&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check62_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK62&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check63_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK63&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check64_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK64&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check65_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK65&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					if ( !set_data( ref check66_s, ref ch2, ( (ic_data)data_a[a] ).dictionary_alias_s + "CHECK66&" + ( (ic_data)data_a[a] ).dictionary_name_s ) ) {
						aa = string.Empty;
						goto sharp4;
					}
					// The joined table comes from CHECK61, the join column from CHECK62, and extra
					// conditions from z.check_and. Cancelled rows are excluded. The ?_X? markers
					// pass through z.edit after z.x_s was set above.
					aa = "LEFT OUTER JOIN " + check61_s + " ?_X? ON " + z.set_alias( ( (ic_data)data_a[a] ).name_s.Trim() ) + "." + z.dot_string( ( (ic_data)data_a[a] ).name_s ).Trim()
						+ "=?_X?." + check62_s.Trim()
						+ z.check_and( section_s, check63_s, check64_s, check65_s, check66_s )
						+ " AND ?_X?.Z_CANCEL IS NULL";
					z.edit( ref aa, aa );
					goto sharp4;
				}
			}
			// _n gives the name of data_a[n], and n must lie between 1 and data_a.Count - 1.
			if ( 1 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 1 ), '-' ) ) {
				if ( 1 > a || data_a.Count <= a ) {
					z.err_s = "data count[" + a + "]";
					return false;
				}
				aa = ( (ic_data)data_a[a] ).name_s;
				goto sharp4;
			}
		}
		a = 0;
		if ( err_a_plus.Length >= 2 ) {
			comma = 0;
			// A link name is rewritten into a fixed name and resolved by the '@' branch below.
			// ^ABC gives @ZZZZ_LINK_ABC_<real_test>_<job_permission>. ^ABC_DEF gives
			// @ZZZZ_LINK_ABC_<real_test>_DEF. A trailing underscore, as in ^ABC_, is trimmed, so
			// it behaves like ^ABC.
			if ( err_a_plus.StartsWith( "^" ) ) {
				comma = 1;
				comma_i = err_a_plus.IndexOf( '_' );
				if ( 2 > comma_i || comma_i + 1 == err_a_plus.Length ) {
					err_a_plus = "@ZZZZ_LINK_" + err_a_plus.Substring( 1 ).TrimEnd( '_' ) + "_" + z.real_test_s + '_' + job_permission_s;
				} else {
					err_a_plus = "@ZZZZ_LINK_" + err_a_plus.Substring( 1, ( comma_i - 1 ) ) + "_" + z.real_test_s + '_' + err_a_plus.Substring( comma_i + 1 );
				}
			}
		// FIX JOB
			if ( err_a_plus.StartsWith( "@" ) ) {
				if ( 'F' == z.program_c ) {
					z.err_s = "FILE JOB Data name [" + i_s + "] NG";
					return false;
				}
				if ( find_name( ref a, ref data_o, err_a_plus.Substring( 1 ), z.fix_a ) ) {
					// For a link name, the result is I_<system>_<value> instead of the value
					// itself.
					if ( 1 == comma ) {
						aa = "I_" + z.system_s + "_" + data_o.data_s;
						goto sharp4;
					}
					goto sharp5;
				} else {
					// When control_ix[C_ERROR] is non-zero, a missing fixed name gives an empty
					// result instead of an error.
					if ( 0 != control_ix[C_ERROR] ) {
						aa = string.Empty;
						goto sharp4;
					}
					goto sharp6;
				}
			}
		// TABLE
			if ( err_a_plus.StartsWith( "&" ) ) {
				// &.COL is expanded with the current table alias to &<alias>.COL before table_a is
				// searched.
				if ( find_name( ref a, ref data_o, ( !err_a_plus.StartsWith( "&." ) ? err_a_plus : "&" + table_alias_s + err_a_plus.Substring( 1 ) ), table_a ) ) {
					goto sharp5;
				} else {
					goto sharp6;
				}
			}
		// OLD seg
			if ( err_a_plus.StartsWith( "$" ) ) {
				if ( 'T' == z.program_c ) {
					z.err_s = "TIME Data name [" + i_s + "] NG";
					return false;
				}
				// The old value is read into w_dummy_o. data_o stays empty, so only the length
				// properties work on $ results.
				if ( old_data( ref w_dummy_o, ref aa, ref o_type_c, err_a_plus.Substring( 1 ) ) ) {
					goto sharp4;
				} else if ( z.equal( err_a_plus, "$_SQL_COUNT", "$_SQL_COLUMN" ) || err_a_plus.StartsWith( "$_SQL_VALUE_" ) ) {
					aa = string.Empty;
					// The scan walks the program list backwards from Count-2 and skips entries
					// whose program_s is NOT. The first remaining program answers, and the value
					// or column arithmetic matches _SQL_VALUE_ above. If no program qualifies, the
					// result is empty.
					for ( w_i = z.program_list_o.a.Count - 2 ; 0 <= w_i ; -- w_i ) {
						if ( "NOT" == ( (ic_program)z.program_list_o.a[w_i] ).program_s ) continue;
						if ( err_a_plus.StartsWith( "$_SQL_VALUE_" ) ) {
							if ( 12 < err_a_plus.Length && z.to_int( ref a, err_a_plus.Substring( 12 ), '-' ) ) {
								if ( 1 > a ) {
									goto sharp6;
								}
							} else {
								goto sharp6;
							}
							aa = ( (ic_program)z.program_list_o.a[w_i] ).sql0_a.Count < a ? string.Empty : (string)( (ic_program)z.program_list_o.a[w_i] ).sql0_a[a = a - 1];
							a = 1 + a % ( (ic_program)z.program_list_o.a[w_i] ).sql_column_cnt_ix[0];
							if ( ( (ic_program)z.program_list_o.a[w_i] ).data_a.Count > a ) {
								o_type_c = ( (ic_data)( (ic_program)z.program_list_o.a[w_i] ).data_a[a] ).type1_s[0];
							}
							goto sharp4;
						}
						if ( "$_SQL_COUNT" == err_a_plus ) {
							aa = string.Empty + ( (ic_program)z.program_list_o.a[w_i] ).sql_record_cnt_ix[0];
							goto sharp3;
						}
						if ( "$_SQL_COLUMN" == err_a_plus ) {
							aa = string.Empty + ( (ic_program)z.program_list_o.a[w_i] ).sql_column_cnt_ix[0];
							goto sharp3;
						}
					}
					goto sharp4;
				} else {
					goto sharp6;
				}
			}
		// COMMON
			if ( err_a_plus.StartsWith( "#" ) ) {
				if ( 'T' == z.program_c && 0 == z.sw_cgi ) { // TIME 直接実行 js NG
					z.err_s = "TIME Data name [" + i_s + "] NG";
					return false;
				}
				if ( find_name( ref a, ref data_o, err_a_plus.Substring( 1 ), z.common_a ) ) {
					goto sharp5;
				} else {
					// Only i_sw == 1 turns a missing common name into an error. Any other value
					// gives an empty result.
					if ( 1 == i_sw ) { // _T_ false 対応 # 以下あれば落とす
						z.err_s = "#" + i_s + " NOT FOUND";
						return false;
					}
					aa = string.Empty;
					goto sharp4;
				}
			}
		// KEEP
			if ( err_a_plus.StartsWith( "!" ) ) { // !
				if ( 'T' == z.program_c ) {
					z.err_s = "TIME Data name [" + i_s + "] NG";
					return false;
				}
				if ( now_kind_s.StartsWith( "STOP" ) ) { // stopngはkeep未読
					z.err_s = "STOP Data name [" + i_s + "] NG";
					return false;
				}
				get_keep( err_a_plus.Substring( 1 ) );
				// The keep value is used only when z.sql_o.sql_a holds exactly two entries and the
				// second is empty. Otherwise the result is empty.
				if ( 2 == z.sql_o.sql_a.Count && string.Empty == (string)z.sql_o.sql_a[1] ) {
					aa = (string)z.sql_o.sql_a[0];
				} else {
					aa = string.Empty;
				}
				goto sharp4;
			}
		}
	// DATA seg
		if ( set_data( ref data_o, ref aa, ref o_type_c, err_a_plus, data_a ) ) {
		} else if ( set_data( ref data_o, ref aa, ref o_type_c, err_a_plus, set_a ) ) {
		} else if ( set_data( ref data_o, ref aa, ref o_type_c, err_a_plus, work_a ) ) {
		} else {
			goto sharp6;
		}
		goto sharp2;
	sharp6:
		z.err_s = "Data name [" + i_s + "] not found";
		return false;
	// The value and the first character of type1_s are taken from the found object. data_o stays
	// set, so sharp2 can still answer object properties.
	sharp5:
		aa = data_o.data_s;
		o_type_c = 1 <= data_o.type1_s.Length ? data_o.type1_s[0] : ' ';
		goto sharp2;
	// Numeric results get type '+' and then fall into sharp4.
	sharp3: // 必ず100バイト以下。
		o_type_c = '+';
	sharp4:
		data_o = null;
	sharp2:
		if ( -1 == pos_from ) { // full
			o_s = aa;
		} else {
			o_s = z.set_unicode( aa, pos_from, pos_to, pos_swx );
		}
		if ( string.Empty != property2 ) {
			// @LENGTH counts string characters, while @COUNT and @FORM_LENGTH defer to
			// z.unicode_length and z.form_length. Only these three work without a data object.
			if ( "@LENGTH" == property2 ) {
				o_s = ( o_s.Length ).ToString();
				o_type_c = '+';
			} else if ( "@FORM_LENGTH" == property2 ) {
				o_s = z.form_length( o_s ).ToString();
				o_type_c = '+';
			} else if ( "@COUNT" == property2 ) {
				o_s = z.unicode_length( o_s ).ToString();
				o_type_c = '+';
			} else {
				if ( null == data_o ) {
					z.err_s = "Property name [" + property2 + "] not found";
					return false;
				}
				if ( "@MARK1" == property2 ) {
					o_s = data_o.mark1_c.ToString();
					o_type_c = ' ';
				} else if ( "@MARK2" == property2 ) {
					o_s = data_o.mark2_c.ToString();
					o_type_c = ' ';
				} else if ( "@MARK3" == property2 ) {
					o_s = data_o.mark3_s;
					o_type_c = ' ';
				} else if ( "@TYPE1" == property2 ) {
					// Unlike sharp5, which keeps only the first character, @TYPE1 returns the
					// whole type1_s string.
					o_s = data_o.type1_s.ToString();
					o_type_c = ' ';
				} else if ( "@TYPE2" == property2 ) {
					o_s = data_o.type2_c.ToString();
					o_type_c = ' ';
				} else if ( "@LENGTH0" == property2 ) {
					o_s = data_o.length0.ToString();
					o_type_c = '+';
				} else if ( "@LENGTH1" == property2 ) {
					o_s = data_o.length1.ToString();
					o_type_c = '+';
				} else if ( "@LENGTH2" == property2 ) {
					o_s = data_o.length2.ToString();
					o_type_c = '+';
				} else if ( "@WHERE" == property2 ) {
					o_s = data_o.where_s;
					o_type_c = ' ';
				} else if ( "@OLD" == property2 ) {
					// @OLD returns data_save_s, with the type derived from type1_s the same way as
					// in sharp5.
					o_s = data_o.data_save_s;
					o_type_c = 1 <= data_o.type1_s.Length ? data_o.type1_s[0] : ' ';
				} else {
					z.err_s = "Property name [" + property2 + "] not found";
					return false;
				}
			}
		}
	sharp7:
		return true;
	}
}
