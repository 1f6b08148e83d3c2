/*
 * Provides a borderless popup window, owned by z.form_o, that lists choices for the current input
 * field, plus a per-field record with value conversion. ic_listbox.listbox fills data_a from the
 * field's check2_s (a comma list or a SELECT of one or two columns) or from check1_s (a plain list
 * or a parenthesised rule), then sizes, places and shows the popup. key_down and the mouse and key
 * handlers move or commit the selection, and set writes the chosen value through keyboard_o.auto.
 * position re-syncs the selection to the typed key, and check tests the key against the rule.
 * ic_data holds a field's layout, text and brushes, and its set converts input by type1_s.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
//////////////////////////////////
public class ic_listbox : Form {
    /// <summary>
    /// Flat list of choices with offset entries per row: a value, then an optional comment. A "\0"
    /// entry marks a query that returned no rows.
    /// </summary>
    public ArrayList data_a = new ArrayList ();
    /// <summary>
    /// Entries per row (1 or 2); 0 in rule mode, where check validates input; -1 when no list
    /// applies.
    /// </summary>
    public  int      offset = -1;
    /// <summary>
    /// Row index of the current selection, -1 when none.
    /// </summary>
    public  int      now_cnt = -1;
    public  string   comment_s = string.Empty;
    public  string   check1_s = string.Empty;
    /// <summary>
    /// 0 after clear, 1 in rule mode, 2 once the popup has been built; clear hides the window only
    /// for 2.
    /// </summary>
    public  int      sw;
    //
    private ic_z     z;
    /// <summary>
    /// Scratch fields shared by several methods, so i and j are overwritten by whichever method
    /// runs.
    /// </summary>
    private int      x, xl, y, yl, col, i, j, length_max, check_cnt;
    /// <summary>
    /// Widest form_length found in column 0 and column 1; drives padding and popup width.
    /// </summary>
    private int []   length_max_ix = new int [2];
    private char     check_c;
    private Point    point;
    //
    public ListBox   listbox_o = new ListBox ();
    public ic_listbox (ic_z i_z) {
        z = i_z;
        SetStyle (ControlStyles.Selectable, false);
        ShowInTaskbar = false;
        this.listbox_o.BorderStyle = BorderStyle.None;
        this.listbox_o.Location = new Point (0,  1);
        this.listbox_o.ItemHeight = 14;
        this.listbox_o.Name = "LISTBOX";
        this.listbox_o.TabIndex = 0;
        this.listbox_o.MouseDown += new MouseEventHandler (listbox_mouse_down);
        this.listbox_o.KeyUp += new KeyEventHandler (listbox_key_up);
        this.ControlBox   = false;
        this.Controls.Add (this.listbox_o);
        this.ResumeLayout (false);
        // Owning the popup keeps it tied to the main form.
        z.form_o.AddOwnedForm (this);
    }
    private void listbox_mouse_down (Object i_o, MouseEventArgs  i_e) {
        // A click commits the clicked row. For START or JUDGE it behaves as Enter; otherwise Tab,
        // which set forwards to z.sc_o.main.
        set (z.equal (z.program_o.now_kind_s, "START", "JUDGE") ? Keys.Enter : Keys.Tab);
        z.program_o.keyboard_o.caret_set ();
    }
    private void  listbox_key_up (Object i_o, KeyEventArgs  i_e_o) {
        // Escape returns focus without choosing. Enter commits; other keys apply the row with
        // Keys.None, so no key is forwarded.
        if (i_e_o.KeyCode == Keys.Escape) {
            z.sc_o.Focus ();
        }
        else set (i_e_o.KeyCode == Keys.Enter ? Keys.Enter : Keys.None);
    }
    /// <summary>
    /// Returns true when the key was handled. With no list (offset &lt; 0) it returns false, and in
    /// rule mode it only runs check.
    /// </summary>
    public bool key_down (Keys i_keys_o) {
        int    i;
        if (i_keys_o == Keys.Escape) {
            z.sc_o.main (i_keys_o, false, 1);
            return true;
        }
        if (0 > offset)   
            return false;
        else
        if (offset == 0)
            return check ();
        else
        if (i_keys_o == Keys.Next) {
            // PageDown moves one row; i is the entry index row*offset. It wraps past the end, e.g.
            // Count 6, offset 2, now_cnt 2 -> 3, i = 6 -> back to 0.
            i = ++now_cnt * offset;
            if (data_a.Count <= i)
                i = now_cnt = 0;
        }
        else
        if (i_keys_o == Keys.Prior) {
            // PageUp before the first row jumps to the last one: Count 6, offset 2 gives i = 4 and
            // now_cnt = 2.
            i = --now_cnt * offset;
            if (0 > i) {
                i = data_a.Count - offset;
                now_cnt = i / offset;
            }
        }
        else
        if (i_keys_o == Keys.Enter || i_keys_o == Keys.Tab || i_keys_o == Keys.Down) {
            return set (i_keys_o);
        }
        else {
            // Any other key clears the highlight on row 0; set then finds the row by the typed
            // key.
            if (0 < listbox_o.Items.Count)
                listbox_o.SetSelected (0, false);
            return set (Keys.None);
        }
        // A "\0" placeholder means there is nothing to select, so the key is just consumed.
        if ("\0" != (string)data_a [now_cnt])
            listbox_o.SetSelected (now_cnt, true);
        else
            return true;
        return set (Keys.None);
    }
    public bool position () {
        string   s;
        //
        s = z.program_o.keyboard_o.key ();
        comment_s = string.Empty;
        // In rule mode there is no list to match, so only the rule is checked.
        if (sw == 1) return check ();
        //
        for (i = 0 ; i < data_a.Count ; i += offset) {
            if ((string)data_a [i] == s) {
                ic_listbox j = this;
                // Selects the row whose value equals the typed key and, for two-column lists,
                // loads that row's comment.
                listbox_o.SelectedIndex = j.now_cnt = i / offset;
                if (offset == 2 && data_a.Count > i + 1)
                    comment_s = (string)data_a [i + 1];
                return true;
            }
        }
        // No match: drop the highlight. The catch absorbs the failure when the list has no items.
        try {
            listbox_o.SetSelected (0, false);
        }
        catch {
        }
        return false;
    }
    public bool set (Keys i_keys_o) {
        // With no selected row SelectedIndex is -1, so i is negative and the typed key is looked
        // up among the values instead.
        i = listbox_o.SelectedIndex * offset;
        if (0 > i) {
            string  s = z.program_o.keyboard_o.key ();
            for (i = 0 ; i < data_a.Count ; i += offset)
               if (s == (string)data_a [i])
                    break;
        }
        if (0 > i || data_a.Count <= i) return false;
        if (offset == 2 && data_a.Count > i + 1)
            comment_s = (string)data_a [i + 1];
        else
            comment_s = string.Empty;
        // Rejects values longer than the field's length0. Values shorter than length2 are also
        // rejected unless the type is +, - or F.
        if (z.program_o.now_o.length0 < ((string)data_a [i]).Length) return false;
        if (0 < z.program_o.now_o.length2 && ((string)data_a [i]).Length < z.program_o.now_o.length2 &&
            "+" != z.program_o.now_o.type1_s && "-" != z.program_o.now_o.type1_s && "F" != z.program_o.now_o.type1_s) return false;
        // The value goes into the keyboard buffer; any key but Enter also raises z.sw_on_keyboard.
        z.program_o.keyboard_o.auto (1, (string)data_a [i]);
        if (i_keys_o != Keys.Enter) z.sw_on_keyboard = 1;
        // If the buffer does not read back as the value, the choice did not take.
        if ((string)data_a [i] != z.program_o.keyboard_o.key ()) return false;
        // None and Down only apply the value and report true. Enter and Tab are forwarded to
        // z.sc_o.main, and false is returned.
        switch (i_keys_o) {
          case Keys.None:
          case Keys.Down:     break;
          default:            z.sc_o.main (i_keys_o, false, 1); 
                              return false;
        }
        return true;
    }
    public void clear () { // closetを使うとタスクバーに消してしまう悪臭
        // Hides only a popup that listbox built, and flags the mouse state.
        if (2 == sw) {
            Hide ();
            z.sw_mouse = 2;
        }
        sw = 0;
    }
    /// <summary>
    /// Rebuilds the list for the current field. Returns 9 on error (the column-count case sets
    /// z.err_s), 1 when there is no list or in rule mode, and 0 once the popup is laid out.
    /// </summary>
    public int listbox (int line, int column, Keys i_keys_o) {
        int      x_max;
        bool     select_b = false;
        string   s = string.Empty;
        string[] s_a;
        //
        clear ();
        data_a.Clear ();
        comment_s = string.Empty;
        check1_s  = string.Empty;
        now_cnt = offset = -1;
        length_max_ix [0] = length_max_ix [1] = 0;
        // check2_s is edited into s first. If s is non-empty, or the kind is START, the list holds
        // two entries per row.
        if (!z.edit (ref s, z.program_o.now_o.check2_s)) return 9;
        //
        if (string.Empty != s || "START" == z.program_o.now_kind_s) {
            offset = 2;
            // A SELECT is run through sql_usr into data_a. An empty result gets "\0" placeholders
            // so one row exists. The column count must be 1 or 2 and becomes offset.
            if (z.equal_left ("SELECT ", s)) {
                if (0 != z.sql_o.sql_usr (data_a, s,  z.inp_out_s))            return 9;
                if (0 == z.db_record_cnt) {
                    data_a.Add ("\0");
                    if (2 == z.db_column_cnt) data_a.Add ("\0");
                }
                if (1 > z.db_column_cnt || 2 < z.db_column_cnt) {
                    z.err_s = "CHECK=SELECT ...Row count(1 or 2)";
                    return 9;
                }
                offset = z.db_column_cnt;
                select_b = true;
            }
        } 
        else {
           // Otherwise check1_s decides: empty means no list. Text with '(' becomes a rule, ended
           // with "}" for check's parser.
           if (!z.edit (ref s, z.program_o.now_o.check1_s)) return 9;
           if      (string.Empty == s) return 1;
           else
           if (0 <= s.IndexOf ('(')) {
               check1_s = s + "}";
               sw = 1;
               offset = 0;
               return 1;
           }
           else
               offset = 1;
        }
        if (!select_b) {
            // Plain text is split on commas; with offset 2, items alternate value and comment, so
            // "A,Apple,B,Banana" gives rows A=Apple and B=Banana.
            s_a = s.Split (',');
            for (i = 0 ; i < s_a.Length ; i++)
                data_a.Add (s_a [i]);
        }
        //
        for (i = j = 0 ; i < data_a.Count ; i++) {
            length_max = z.form_length ((string)data_a [i]);
            if (0 == j && (string)data_a [i] == z.program_o.now_o.data_s) now_cnt = i / offset;
            if (length_max_ix [j] < length_max) length_max_ix [j] = length_max;
            if (++j >= offset) j = 0;
        }
        //
        length_max = length_max_ix[0] + length_max_ix[1] + 1;
        if (12 > length_max) length_max = 12;
        if (length_max > z.X_MAX) length_max = z.X_MAX;
        xl = z.x_font * (length_max + 1);
        // Visible rows are Count/offset, or 0 for the placeholder. Past 21 rows the height is
        // fixed at 22 rows and the width grows by two characters.
        if (0 < (i = data_a.Count / offset) && (string)data_a [0] == "\0") i = 0;
        if (21 < i) {
            col = 22;
            xl += z.x_font * 2;
        }
        else
            col = i;
        y     = z.y_font;
        yl    = z.y_font * col;
        x_max = z.X_MAX - length_max;
        // The popup is right-aligned to the X_MAX column or placed at the left edge, one font row
        // below the main form's origin.
        x = (x_max > column - z.program_o.scroll_y_offset || col + 3 < line) ? z.x_font * z.X_MAX - xl : 0;
        listbox_o.Items.Clear ();
        //
        for (i = 0 ; i < data_a.Count ; i += offset) {
            // Placeholder rows are skipped. Each value is padded to column 0's width and, in
            // two-column lists, followed by "=" and its comment.
            if ((string)data_a [i] != "\0")
            listbox_o.Items.Add (
             (string)data_a [i] + string.Empty.PadRight (length_max_ix [0] - z.form_length ((string)data_a [i]))
             + (offset != 1 && data_a.Count > i + 1 ? "=" + data_a [i + 1] :  string.Empty)
            );
        }
        //
        listbox_o.Font = z.font_o;
        this.Text = z.program_o.now_o.title_s;
        //
        ClientSize = new Size (xl, yl);
        listbox_o.ClientSize = new Size (xl, yl);           // 最大補正
        point = z.form_o.DesktopLocation;
        z.sw_on_listbox_b = true;
        SetDesktopLocation (point.X + x, point.Y + y);
        sw = 2;
        // For Down the popup is laid out but not shown. Otherwise it is shown, focus goes back to
        // z.sc_o, the preselected row is highlighted, and size and position are applied again
        // after Show.
        if (i_keys_o != Keys.Down) {
            Show ();
            z.sc_o.Focus ();
            if (0 <= now_cnt)
                listbox_o.SetSelected (now_cnt, true);
            ClientSize = new Size (xl, yl);
            listbox_o.ClientSize = new Size (xl, yl);           // 最大補正
            point = z.form_o.DesktopLocation;
            SetDesktopLocation (point.X + x, point.Y + y);
            z.sw_mouse = 2;
        }
        z.sw_on_listbox_b = false;
        return 0;
    }
    /// <summary>
    /// Keeps the popup at the same offset when the main form moves; does nothing after clear.
    /// </summary>
    public void move () {
        if (sw == 0) return;
        point = z.form_o.DesktopLocation;
        SetDesktopLocation (point.X + x, point.Y + y);
    }
    //
    private bool check_word (ref string s, string i_s) {
        int     old_check_cnt;
        //
        old_check_cnt = check_cnt;
        if (0 > (check_cnt = check1_s.IndexOfAny (i_s.ToCharArray (), check_cnt)))
            return false;
        check_c = check1_s [check_cnt];
        s = check1_s.Substring (old_check_cnt, check_cnt - old_check_cnt);
        check_cnt++;
        return true;
    }
    /// <summary>
    /// Rule text is a comma list of terms ending in "}". Each term is a value or "(low,high)". A
    /// compare result of 0 counts as a hit and 9 as an error. Plain terms pass on a hit; a range
    /// passes unless a bound comparison hits. For "A,B}" and key B, A misses, then B hits and true
    /// is returned.
    /// </summary>
    private bool check () {
        string   s1 = string.Empty, s2 = string.Empty;
        bool     skip_b;
        //
        check_c = ' '; check_cnt = 0;
        if (string.Empty == check1_s) return true;
        while (true) {
           if (!check_word (ref s1, "(,}"))               return false;
           if (check_c == '(') {
               if (string.Empty != s1) {
                   z.err_s = "not Space " + s1 + "(";
                   return false;
               }
               if (!check_word (ref     s1, ",)"))         return false;
               skip_b = false;
               if (string.Empty != s1) {
                   if (0 == (i = z.compare (ref s2, z.program_o.keyboard_o.key (),  z.program_o.now_o.type1_s [0], 0, 0, 1, s1))) {
                       if (!check_word (ref s1, ")"))     return false;
                       skip_b = true;
                   }
                   else
                   if (9 == i)return false;
               }
               if (!skip_b && check_c == ',') {
                   if (!check_word (ref s1, ")"))         return false;
                   if (string.Empty != s1) {
                       if (0 == (i = z.compare (ref s2, z.program_o.keyboard_o.key (),  z.program_o.now_o.type1_s [0], 1, 0, 0, s1)))
                           skip_b = true;
                       else
                       if (9 == i) return false;
                   }
                   if (!skip_b) return true;
               }
           }
           else {
               if (0 == (i = z.compare (ref s2, z.program_o.keyboard_o.key (), z.program_o.now_o.type1_s [0], 0, 1, 0, s1))) return true;
               else
               if (9 == i)                                     return false;
               else
               if (check_c == ',')                             continue;
               break;
           }
           // After a range, only "," or "}" may follow, with nothing between.
           if (!check_word (ref s1, ",}"))                 return false;
           if (string.Empty != s1) {
               z.err_s = "not Space(" + s1 + ")";
               return false;
           }
        }
        return false;
    }
}
//////////////////////////////////
public class ic_data {
    // init
    public  Font     font_o;
    public  Brush    brush_o;
    /// <summary>
    /// Field's base colour, set by org_color; brush_o holds the colour currently in use.
    /// </summary>
    public  Brush    org_brush_o;
    public  Brush    brush_save_o;
    public  string   data_s      = string.Empty, 
                     data_save_s = string.Empty;
    public  string   font_s,
                     name_s      = string.Empty,
                     title_s     = string.Empty,
                     section1_s  = string.Empty,
                     section2_s  = string.Empty,
                     check1_s    = string.Empty,
                     check2_s    = string.Empty,
                     click_s     = string.Empty,
                     message_s   = string.Empty,
                     type1_s     = " ",
                     alias_s     = string.Empty,
                     where_s     = string.Empty;
    /// <summary>
    /// length0 is the longest value the list may insert, length1 the total width, and length2 the
    /// decimal places for + and - types, or else a minimum length.
    /// </summary>
    public  int      line, column, length0, length1, length2, 
                     filler   = 1,
                     left_cnt = -1;
    public  char     mark1_c  = ' ', 
                     mark2_c  = ' ';
    public  string   mark3_s  = string.Empty,
                     dictionary_alias_s = string.Empty, dictionary_name_s = string.Empty;
    public  char     type2_c = ' ';
	/// <summary>
	/// This constructor skips init, so font_o and the brushes stay null.
	/// </summary>
	public ic_data () {}
    public ic_data  (ic_z i_z) {
        init (i_z);
    }
    public ic_data  (string i_s, ic_z i_z) {
        init (i_z);
        name_s  = i_s.ToUpper ();
    }
    public ic_data  (string i_1_s, string i_2_s, string    i_s, ic_z i_z) { 
        init (i_z);
        name_s     = i_1_s.ToUpper ();
        data_s     = i_2_s;
        // An empty type becomes " " so type1_s[0] can always be read.
        type1_s    = string.Empty != i_s ? i_s : " ";
    }
    public ic_data  (string i_1_s, string i_2_s, string    i_s, int  i_line, int i_column, 
                     int    i_length0,  int i_length1, int  i_length2, ic_z i_z) {
        init (i_z);
        name_s     = i_1_s.ToUpper ();
        data_s     = i_2_s;
        type1_s    = string.Empty != i_s ? i_s : " ";
        line       = i_line;
        column     = i_column;
        length0    = i_length0;
        length1    = i_length1;
        length2    = i_length2;
        }
    /// <summary>
    /// Clones the shared font and 'W' brush so per-field colour changes leave z's objects alone.
    /// </summary>
    private void init (ic_z i_z) {
        font_s       = i_z.font_s;
        font_o       = new Font (i_z.font_o, FontStyle.Regular);
        brush_o      = (Brush) i_z.brush ('W').Clone ();
        org_brush_o  = (Brush) i_z.brush ('W').Clone ();
    }
    public void color (string i_s, ic_z i_z) {
        // Colour is picked by the first character of i_s, or ' ' when it is empty.
        brush_o = (Brush) i_z.brush (string.Empty != i_s ? i_s [0] : ' ').Clone ();
    }
    public bool compare_save (string i_s, ic_z z) {
        string   s = string.Empty;
        if (0 == z.compare (ref s, i_s, type1_s [0], 0, 1, 0, data_save_s)) return true;
        return false;
    }
    public void org_color (string i_s, ic_z i_z) {
        org_brush_o = (Brush) i_z.brush (string.Empty != i_s ? i_s [0] : ' ').Clone ();
        color (i_s, i_z);
    }
    /// <summary>
    /// Returns 0 when the value is accepted, 5 for a warning (truncation or over-long text), and 9
    /// when conversion or width fails.
    /// </summary>
    public int  set (string i_s, ic_z i_z) {
        int      rc   = 0, i = 0, j = 0;
        double   fff  = 0;
        decimal  iii  = new decimal (0);
        //
        if (i_z.equal (type1_s, "+", "-")) {
            if (!i_z.to_decimal (ref iii, i_s, type1_s [0], 1)) return 9;
            data_s = iii.ToString ();
            // i is the integer-digit count. Surplus decimals beyond length2 are cut and flagged 5:
            // "12.345" with length2 2 becomes "12.34".
            if (0 > (i = data_s.IndexOf ('.'))) 
                i = data_s.Length;
            else
            if (0 == length2) {
                data_s = data_s.Substring (0, i      );
                j = 5;
            }
            else
            if (length2 < data_s.Length - (i + 1)) {
                data_s = data_s.Substring (0, i + length2 + 1);
                j = 5;
            }
        }
        else 
        if ("F" == type1_s) {
            if (!i_z.to_double (ref   fff, i_s, 1)) return  9;
            data_s = fff.ToString  (  );
        }
        else {
            data_s = i_s;
            if (0 == length1) return 0;
            // Text is cut to length1 by set_unicode, and any change is reported as Length Over.
            data_s = i_z.set_unicode (i_s, 1, length1, 0);
            if (i_s != data_s) {
                i_z.err_s = "Length Over[" + name_s + "=" + i_s + "]";
                return 5;
            }
            return rc;
        }
        if (5 == j)
            i_z.err_s = "Under Flow[" + name_s + "=" + i_s + "]" + length2;
        // Needed width is integer digits + point + length2. "12.34" needs 2 + 1 + 2 = 5, so a
        // length1 of 4 would return 9.
        if (0 != length2) i += 1 + length2;
        if (0 != length1 && i > length1) {
            i_z.err_s = "Over Flow[" + name_s + "=" + i_s + "]" + length1;
            return  9;
        }
        return  j;
    }
}
