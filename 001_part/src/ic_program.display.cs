/*
 * Formats one data item's text for screen painting and assembles SQL JOIN clauses for the program.
 * display trims a numeric value's decimals, inserts thousands separators, right-aligns it and
 * strips trailing zeros, or reformats date/time strings, then queues the result in paint_list_o at
 * the item's offset from the given line and column. join_after turns the pending join fields
 * (join_cmd_s, join_table_s, join_key_s, join_where_s and the key/alias lists) into one clause,
 * appends it to join_a and clears the per-join state, so it must run once after those fields are
 * filled.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;

using System.Windows.Forms;

using Npgsql;

using IBM.Data.DB2;
using System.Data.OracleClient;

public partial class ic_program {
    // 文字编辑
    public void display(int i_edit, ic_data i_data_o, int i_line, int i_column)
    {
        int a, d;
        string o = i_data_o.data_s;
        // Items marked 'N' are neither formatted nor painted.
        if ('N' == i_data_o.mark2_c) return;

         
        // An i_edit of 0 paints the raw text with no formatting.
        if (0 != i_edit && "" != o) {
            if (z.equal(i_data_o.type1_s, "+", "-")) {
                bool all_zero = false;
                // Unless type2_c is 'Z' or 'E', a value made only of '0', '.' and '-' (such as
                // "0.00") is shown blank.
                if (false == z.equal(i_data_o.type2_c, 'Z', 'E')) {
                    for (a = 0; a < o.Length; a++) {
                        if (z.equal(o[a], '0', '.', '-') == false) {
                            break;
                        }
                    }
                    if (a == o.Length) {
                        o = "";
                        all_zero = true;
                    }
                }
                if (!all_zero) {
                    // 小数点位数处理
                    a = o.LastIndexOf('.');
                    // After this block, a holds the position of the decimal point, or the string
                    // length when there is none, which the separator step below relies on.
                    if (0 == i_data_o.length2) {
                        if (-1 != a) o = o.Substring(0, a);
                        else a = o.Length;
                    } else {
                        if (-1 == a) {
                            a = o.Length;
                            o += ".";
                        }
                        // Pads or cuts the fraction to exactly length2 digits, e.g. "3.1" with
                        // length2 3 becomes "3.100".
                        if (o.Length - a - 1 < i_data_o.length2) o += "".PadRight(i_data_o.length2 - (o.Length - a - 1), '0');
                        else if (o.Length - a - 1 > i_data_o.length2) o = o.Substring(0, i_data_o.length2 + a + 1);
                    }
                    if (false == z.equal(i_data_o.type2_c, 'C', 'E')) {
                        // 千位符
                        if (1 < o.Length && '-' == o[0]) a--;
                        // d is the number of commas needed; they are inserted only if length0
                        // leaves room for all of them.
                        d = (a - 1) / 3;
                        if (0 < d && i_data_o.length0 - o.Length >= d) {
                            // d becomes the digit count before the first comma, e.g. "1234567.00"
                            // gives a=7 and d=1, producing "1,234,567.00".
                            d = a % 3;
                            if (0 == d) d = 3;
                            string s = o;
                            o = "";
                            for (a = 0; s.Length > a; a++) {
                                o += s[a];
                                // Counting stops at the last integer digit so no comma goes before
                                // the point or the end.
                                if (a + 1 == s.Length || '.' == s[a + 1]) d = -1;
                                if (-1 != d && '-' != s[a]) d--;
                                if (0 == d) {
                                    o += ",";
                                    d = 3;
                                }
                            }
                        }
                    }
                }
                // 格式右看齐
                o = o.PadLeft(i_data_o.length0);
                // 数据长度是否过大
                if (i_data_o.length0 < o.Length) o = "".PadLeft(i_data_o.length0, '?');
                // 去掉小数点后不要的0
                else if (-1 != (a = o.LastIndexOf('.'))) {
                    // Trailing zeros are removed right to left, and the point too if nothing
                    // follows it, e.g. "12.500" becomes "12.5".
                    for (a = o.Length - 1; 0 < a; a--) {
                        if ('0' == o[a]) o = o.Substring(0, a);
                        else if ('.' == o[a]) {
                            o = o.Substring(0, a);
                            break;
                        } else break;
                    }
                }
            }
            // 日期时间处理
            if (true == z.equal(i_data_o.type1_s, "D", "T", "E") && true == z.equal(o.Length, 8, 12, 14, 17)) {
                int i = 0;
                // For type "D", a 17-character value is cut to its first 8 characters.
                if ("D" == i_data_o.type1_s && 17 == o.Length) o = o.Substring(0, 8);
                // i is 1 only when length0 is wide enough for the longer edited form of that
                // length.
                if (((8 == o.Length && 10 <= i_data_o.length0) || (12 == o.Length && 16 <= i_data_o.length0)
                    || (14 == o.Length && 19 <= i_data_o.length0) || (17 == o.Length && 23 <= i_data_o.length0))) i = 1;
                o = z.datetime_edit(o, i);
            }
        }
        // 画笔
        if (2 != i_edit) i_data_o.brush_o = (Brush)i_data_o.org_brush_o.Clone();
        // 数据长度是否过大
        if (i_data_o.length0 < o.Length) o = o.Substring(0, i_data_o.length0);
        paint_list_o.add(z.set_display(i_data_o.type2_c, o), i_line + i_data_o.line, i_column + i_data_o.column, i_data_o.length0,
            i_data_o.font_s, i_data_o.font_o, i_data_o.brush_o, z);
    }
    private void join_after()
    {
        string on_s = " ON ";
        sx = join_key_s.Split(',');
        // 外键不能为空
        for (i = 0; i < sx.Length; i++) {
            if ("" != sx[i].Trim()) {
                // A non-empty entry in the comma-separated join_key_s replaces the other-side key
                // at the same index, so join_key_othor_a needs at least that many entries.
                join_key_othor_a.RemoveAt(i);
                join_key_othor_a.Insert(i, sx[i].Trim());
            }
        }
        // 组语句
        j = join_alias_my_a.Count - 1;
        string t_s = (string)join_alias_my_a[j];
        w_s = join_cmd_s.EndsWith("2") ? join_cmd_s.Substring(0, join_cmd_s.Length - 1) : join_cmd_s;
        // A trailing "2" is removed first, so "LEFT2" gives "LEFT OUTER JOIN"; only "INNER" gets
        // no OUTER.
        w_s = w_s + ("INNER" != w_s ? " OUTER" : "") + " JOIN " + join_table_s + " " + t_s;
        for (i = 0; i < join_key_my_a.Count; i++) {
            // join on my-key = other-key
            w_s += on_s + (string)join_alias_my_a[j] + "." + (string)join_key_my_a[i] + "=" + (string)join_alias_other_a[j]
                + "." + (string)join_key_othor_a[i];
            on_s = " AND ";
        }
        if ("" != join_where_s.Trim()) {
            w_s = w_s + " AND(" + join_where_s.Trim() + ")";
        }
        // Without the trailing "2", rows of the joined alias with a non-null Z_CANCEL are
        // excluded.
        if (!join_cmd_s.EndsWith("2")) w_s = w_s + " AND " + (string)join_alias_my_a[j] + ".Z_CANCEL IS NULL";
        join_a.Add(w_s);
        join_cmd_s = "";
        join_key_s = "";
        join_where_s = "";
        join_key_my_a.Clear();
        join_key_othor_a.Clear();
    }
}
