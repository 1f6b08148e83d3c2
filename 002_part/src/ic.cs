/// <summary>
/// Keeps a screen's text as a list of positioned entries and paints them into a character grid. It
/// also holds helpers for database naming, directory listing and line-based file reading and
/// writing. ic_paint_list holds ic_paint entries sorted by row, then column. add and each entry's
/// set paint an entry at once, while the list's on_paint repaints all entries and passes the
/// previous entry's end position by ref so the background between entries is filled. ic_db builds
/// SQL fragments and schema names once set has chosen a database kind, and db combines them;
/// ic_dir, ic_dir_dir, ic_read and ic_write share one pattern where open stores state and a 0/1
/// switch, next, read or write use it, close resets it, and failures put a message in z.err_s.
/// </summary>
public class ic_paint
{
    /// <summary>
    /// Column and row (y) are 1-based cell positions: on_paint draws the entry from pixel
    /// i_xx*(x-1) across and i_yy*(y-1) down, before margins.
    /// </summary>
    public int x;
                                                // x
    public int y;
                                                // y
    public int length;
                                                        // length
    public string data_s = string.Empty;
                                                // データ
    private System.Drawing.Brush brush_o;
                                                // brush
    public System.Drawing.Font font_o;
                                                // font
    public string font_s;
                                                // font s

    public ic_paint(int i_y,int i_x,int i_length,string i_data_s
    ,string i_font_s,System.Drawing.Font i_font_o,System.Drawing.Brush i_brush_o,
    ic_z i_z)
    {
        set(i_y,i_x,i_length,i_data_s,i_font_s,i_font_o,i_brush_o,i_z);
    }

    /// <summary>
    /// Paints just this entry on i_z.graphics_o in screen mode, with i_z.x_font and i_z.y_font as
    /// the cell size and zero margins; set calls it, so every add or update shows at once.
    /// </summary>
    public void on_paint(ic_z i_z)
    {
        // The -1 start values and the -1 end_x mark a lone paint: the gap-filling block is skipped
        // because old_xx is -1, and the updated positions are thrown away.
        float old_xx = -1f;
        float old_yy = -1f;
        float old_x = -1f;
        on_paint(i_z,ref old_xx,ref old_yy,ref old_x,-1f,
        i_z.graphics_o,0,(float)(i_z.x_font),(float)(i_z.y_font),font_o,0f,0f,0f);
    }

    ///表示
    public void on_paint(ic_z i_z,
        ref float old_xx,    // 直前の文字表示の終了位置
        ref float old_yy,    // 直前の文字表示の行位置
        ref float old_x      // 直前の文字表示の位置
        ,float end_x,
        System.Drawing.Graphics i_g,
                            // graphics
        int i_printer,       // 0: 画面 1:プリンター 9:np
        float i_xx,          // 文字の幅
        float i_yy,          // 文字の高さ
        System.Drawing.Font i_font_o,
                            // font
        float i_left,        // 左側の余白
        float i_top,         // 上側の余白
        float i_rigth        // 右側側の余白
        )
    {
        // A null font, as the list's screen repaint passes, means each entry uses the font cloned
        // into it by set.
        if (i_font_o == null)
        {
            i_font_o = font_o;       
        }
        // ウィンドウ範囲
        int xx = x;
        int yy = y;
        // When i_z.equal(1, ...) holds for the program's scroll switches, the cell position is
        // translated by scroll_set; entries it rejects, rows at or past form_y_max and columns
        // past form_x_max are skipped. An early return leaves the ref positions untouched, so the
        // next entry fills its gap from the last entry actually drawn.
        if (i_z.equal(1,i_z.program_o.sw_y_scroll,i_z.program_o.sw_x_scroll))
        {
            if (!i_z.program_o.scroll_set(ref xx,ref yy))
            { 
                return; 
            }

            if (yy >= i_z.program_o.form_y_max)
            { 
                return; 
            }
            if (xx > i_z.program_o.form_x_max)
            { 
                return; 
            }
        }
        // スペースを表示
        if (old_xx != -1f)
        {
            // Closes every row between the previous entry and this one: the rest of row old_yy,
            // from old_x to end_x, is painted in the background colour, then old_x returns to the
            // left edge and the row advances. With old_yy 2 and yy 4, rows 2 and 3 are cleared and
            // old_yy ends at 4.
            while (old_yy < yy)
            {
                float l2 = old_x + i_left;
                float w2 = (end_x - old_x);
                // On the printer the fill is cut so it ends exactly at the right margin i_rigth;
                // l2 700, w2 150 and i_rigth 800 give w2 100.
                if (i_printer == 1 && w2 + l2 > i_rigth)
                {
                    w2 = i_rigth - l2;
                }
                // A drawing exception is swallowed so the remaining rows and entries still paint.
                try
                {
                    // Background fills start 2 pixels above the row top, one pixel higher than the
                    // entry's own box, and span a full row height.
                    i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR],
                    l2,
                    ((i_yy) * (old_yy - 1)) - 2 + i_top,
                    w2,
                    (i_yy));
                }
                catch (System.Exception)
                {
                }
                old_x    = 0f;
                old_yy += 1f;
            }
            // Blank space on the same row between the previous entry's end and this entry's start;
            // old_x 54, i_xx 8 and xx 10 give 72 - 1 - 54 = 17 pixels. Below one pixel, as when
            // entries touch or overlap, nothing is filled.
            float w = (i_xx * (xx - 1)) - 1f - old_x;
            if (1f <= w)
            {
                float l = old_x + i_left;
                if (i_printer == 1 && w + l > i_rigth)
                {
                    w = i_rigth - l;
                }
                try
                {
                    i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR],
                l,
                ((i_yy) * (old_yy-1)) - 2 + i_top,
                w,
                (i_yy));
                }
                catch (System.Exception)
                {
                }
            }

          

        }
        // The entry's box starts one pixel left of its column and is length+1 cells wide, less one
        // pixel; for i_xx 8, xx 3 and length 4 that gives ff = 15 + i_left and w1 = 39.
        float ff = (i_xx * (xx - 1)) - 1f + i_left;
                                                // 始点
        float w1 = (i_xx * (length + 1)) - 1f;
                                                // 長さ
        if (i_printer == 1 && w1 + ff > i_rigth)
        {
            // Same right-margin trim as for the gaps, applied to the entry's own box on the
            // printer.
            w1 = i_rigth - ff;
        }
        // 表示開始
        try
        {
            // Fills the box with the entry's own cloned brush, one pixel shorter than the row
            // height.
            i_g.FillRectangle(brush_o  ,
                    ff,             
                    ((i_yy) * (yy - 1)) - 1 + i_top,
                    w1,
                    (i_yy) - 1
                    );
            // Records the box's right edge, without the left margin, as the start of the next
            // entry's gap fill; with the numbers above, 15 + 39 = 54.
            old_x = (i_xx * (xx - 1)) - 1f + (i_xx * (length + 1)) - 1f;

            // Screen mode 0 goes through i_z.text_renderer at grid coordinates without margins;
            // any other mode uses i_z.draw_string and adds i_left and i_top. Text is drawn in
            // black in both paths, whatever the brush.
            if (i_printer == 0)
            {
                i_z.text_renderer(i_g, data_s, i_font_o,
                System.Drawing.Color.Black,
                i_xx * (xx - 1), (float)((i_yy) * (yy - 1)), w1 + 2, (float)(i_yy) - 1);
            }
            else
            {
                i_z.draw_string(i_g, i_xx, data_s, i_font_o,
                System.Drawing.Brushes.Black,
                (i_xx * (xx - 1)) + i_left, (i_yy * (yy - 1)) + i_top);
            }
        } catch(System.Exception)
        {
        }
    }

    // データをセット
       public void set(int i_y,int i_x,int i_length,string i_data_s
    ,string i_font_s,System.Drawing.Font i_font_o,System.Drawing.Brush i_brush_o,
    ic_z i_z)
    {
        this.x = i_x;
        this.y = i_y;
        this.length = i_length;
        this.data_s = i_data_s;
        // Brush and font are cloned, so the entry keeps its own instances apart from the ones the
        // caller passed.
        brush_o = (System.Drawing.Brush)(i_brush_o.Clone());
        this.font_s = i_font_s;
                           this.font_o = (System.Drawing.Font) (i_font_o.Clone());
                           // Each set repaints the entry immediately through the single-entry
                           // on_paint.
                           on_paint(i_z);
    }
}
///                                             表示リスト
public class ic_paint_list
{
    /// <summary>
    /// ic_paint entries, kept ordered by y and then x by add; on_paint relies on this order to fill
    /// the gaps between consecutive entries.
    /// </summary>
    public System.Collections.ArrayList paint_a = 
                   new  System.Collections.ArrayList ( );
                                                
    public ic_paint_list( )
    {
    }
                                      

    public void on_paint(ic_z i_z)
    {
        // The previous Graphics is disposed before a new one is created from i_z.sc_o; the new one
        // stays in i_z.graphics_o and is also used by later single-entry paints.
        if (i_z.graphics_o != null)
        {
            i_z.graphics_o.Dispose();
        }
        i_z.graphics_o = i_z.sc_o.CreateGraphics();

        // Screen repaint: cell size from i_z.x_font and i_z.y_font, no margins, and a null font so
        // each entry uses its own.
        on_paint(i_z,
        i_z.graphics_o,0,(float)(i_z.x_font),(float)(i_z.y_font),
        null,0f,0f,0f);
    }

    /// <summary>
    /// Paints every entry in list order on i_g, either the screen (i_printer 0) or a printer page
    /// with margins, then on screen clears the rows below the last entry.
    /// </summary>
    public void on_paint(ic_z i_z,
    System.Drawing.Graphics i_g,
                            // graphics
    int i_printer,       // 0: 画面 1:プリンター 9:np
    float i_xx,          // 文字の幅
    float i_yy,          // 文字の高さ
    System.Drawing.Font i_font_o,
                            // font
    float i_left,        // 左側の余白
    float i_top,         // 上側の余白
    float i_rigth        // 右側側の余白
                       )
    {
        // Starting from 0 rather than -1 turns on gap filling in each entry's on_paint, beginning
        // at row 0, column 0.
        float old_xx = 0f;    // 直前の文字表示の終了位置
        float old_yy = 0f;    // 直前の文字表示の行位置
        float old_x  = 0f;    // 直前の文字表示の位置
        // Right end of every background fill; form_x_max 80 and i_xx 8 give 80 * 9 = 720.
        float end_x = ((i_z.program_o.form_x_max)*(i_xx + 1));
        for (int i1 = 0; paint_a.Count > i1; i1++)
        {
            ((ic_paint)paint_a[i1]).on_paint(i_z,ref old_xx,ref old_yy,ref old_x,
            end_x,
            i_g,i_printer,i_xx,i_yy,i_font_o,
            i_left,i_top,i_rigth);
        }
        // Only on screen: after the last entry, the rest of its row and each following row up to
        // and including form_y_max are painted in the background colour. The printer path stops at
        // the last entry.
        while (i_printer == 0)
        {
            if (old_yy > i_z.program_o.form_y_max)
            {
                break;
            }
            try
            {
                i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR],
                    old_x + i_left,
                    ((i_yy) * (old_yy - 1)) - 2 + i_top,
                    end_x - old_x,
                    (i_yy));
            }
            catch (System.Exception)
            {
            }

            old_x    = 0f;
            old_yy += 1f;
        }
        i_z.program_o.keyboard_o.caret();
    }

    // 表示の削除
    public void remove(int i_y)
    {
        // Removes every entry on row i_y, not just the first one found.
        for (int i1 = 0; paint_a.Count > i1; i1++)
        {
            if (i_y == ((ic_paint)paint_a[i1]).y)
                                                
            {
                paint_a.RemoveAt(i1);
                // Stepping back after RemoveAt keeps the entry that slid into slot i1 from being
                // skipped; with entries on rows 3, 3, 4 and i_y 3, both row-3 entries go.
                i1--;
            }
        }
    }

    // 表示の追加
    public void add(string i_data_s, int i_y,int i_x,int i_length
    ,string i_font_s,System.Drawing.Font i_font_o,System.Drawing.Brush i_brush_o,
    ic_z i_z)
    {
        // 特殊コードを?に
        i_data_s = i_data_s.Replace(System.Convert.ToChar(9),'?').
                        Replace(System.Convert.ToChar(13),'?').
                        Replace(System.Convert.ToChar(10),'?');  
        // After tab, CR and LF have become '?', the loop walks the sorted list to the first entry
        // that sorts after (i_y, i_x), so the list stays ordered by row, then column.
        for (int i1 = 0; paint_a.Count > i1; i1++)
                                                 
        {
            ic_paint paint_o = (ic_paint)paint_a[i1];
            // This entry is on a later row, so the new entry goes in front of it.
            if (i_y < paint_o.y)
                                                
            {
                paint_a.Insert(i1,new ic_paint(i_y,i_x,i_length,i_data_s,i_font_s,
                i_font_o,i_brush_o,i_z));
                return;
            }
            // Same row and column: the existing entry is overwritten in place through set, so add
            // never creates a second entry at a position already held.
            if (i_y == paint_o.y &&
                i_x == paint_o.x)
                                                
            {
                paint_o.set(i_y,i_x,i_length,i_data_s,i_font_s,
                i_font_o,i_brush_o,i_z);
                return;
            }
            // Same row, earlier column: insert in front. With entries at (1,5) and (2,3), adding
            // (2,1) goes in at index 1.
            if (i_y == paint_o.y &&
                i_x < paint_o.x)
                                                
            {
                paint_a.Insert(i1,new ic_paint(i_y,i_x,i_length,i_data_s,i_font_s,
                i_font_o,i_brush_o,i_z));
                return;
            }
        }
        // Nothing sorts after the new entry, so it is appended; the constructor paints it at once.
        paint_a.Add(new ic_paint(i_y,i_x,i_length,i_data_s,i_font_s,
        i_font_o,i_brush_o,i_z));
    }

    // 表示リストをクリア
    public void clear()
    {
        // Only the list is emptied; nothing on screen changes until the next on_paint.
        paint_a.Clear();
    }
}
///DB情報
public class ic_db
{
    /// <summary>
    /// These prefixes and suffixes stay empty or null until set fills them; db joins them into
    /// schema names.
    /// </summary>
    public string m_real1_s = string.Empty;
                                                // MAST REAL1
    public string m_real2_s = string.Empty;
                                                // MAST REAL2
    public string m_test1_s;
                                                // MAST TEST1
    public string m_test2_s;
                                                // MAST TEST2
    public string w_real1_s = string.Empty;
                                                // WORK REAL1
    public string w_real2_s = string.Empty;
                                                // WORK REAL2
    public string w_test1_s = string.Empty;
                                                // WORK TEST1
    public string w_test2_s = string.Empty;
                                                // WORK TEST2

    public string cursor1_s = string.Empty;
                                                // CURSOR宣言
    public string cursor2_s = string.Empty;
                                                // CURSOR宣言
    public string set1_s = string.Empty;
                                                // SET宣言
    public string set2_s = string.Empty;
                                                // SET宣言
    public string link_s;
                                                // link
    public string c_s = string.Empty;
                                                // 連結
    public string end_s = string.Empty;
                                                // file end
    public string e_s = string.Empty;
                                                // end
    public string d_s = string.Empty;
                                                // declare
    public string ec_s = string.Empty;
                                                // ,
    public string from_dual_s = string.Empty;
                                                // from dual
    public string date_value_s = string.Empty;
                                                // date set
    public string date_select_s = string.Empty;
                                                // date select
    public string date8_select_s = string.Empty;
                                                // date8 select    
    public string substr_s = string.Empty;
                                                // substr

    public string lock1_s = string.Empty;
                                                // lock1
    public string lock2_s = string.Empty;
                                                // lock2
    public string v_s = string.Empty;
                                                // 変数名先頭
    public string check1_type_s = string.Empty;
                                                // check1型
    public string sql_yyyymm_s = string.Empty;
                                                // SQL:年月
    public string sql_datetime_s = string.Empty;
                                                // SQL:datetime
    public string sql_null_s = string.Empty;
                                                // SQL:NULL
    public string sql_nchar_s = string.Empty;
                                                // SQL:NCHAR
    public string sql_nvarchar_s = string.Empty;
                                                // SQL:NVARCHAR
    public string sql_varchar_s = string.Empty;
                                                // SQL:VARCHAR
    public string sql_length_s = string.Empty;
                                                // SQL:LENGTH
    public string admin_s = string.Empty;
                                                // 管理者
    public string ix_s = string.Empty;
                                                // ix_
    public string found_s = string.Empty;
                                                // 既に存在する
    public string not_found_s = string.Empty;
                                                // 見つからない
    public string n_s = string.Empty;
                                                // n
    public string grant_add_s = string.Empty;
                                                // 追加grant
    public string oracle_s = string.Empty;
                                                // oracle
    public string repeat_s = string.Empty;

    public ic_db()
    {
    }
    // DB名
    public string db(string i_mw_s,string i_real_test_s,string i_inp_out_s,
    string i_permission_s,string i_db_s
    )
    {
        // The second character of i_mw_s picks the master ('M') or work naming. The third
        // character, when not 'X', adds a suffix at the end, so i_mw_s needs at least three
        // characters.
        if (i_mw_s[1] == 'M')
        {
            // Any i_real_test_s other than "REAL" picks the test parts. After set("M","ABC",..),
            // "REAL", permission "P", i_db_s "M" and third character 'X' give
            // "I_ABC_REAL_MAST_P.DBO."; i_db_s "O" would insert "DBO" before the underscore.
            return (("REAL" ==i_real_test_s)? m_real1_s: m_test1_s) +
            (("O" ==i_db_s)? "DBO":string.Empty) + "_" + 
            i_permission_s + (("REAL" ==i_real_test_s)? m_real2_s: m_test2_s) +
            (i_mw_s[2] != 'X'? i_permission_s: string.Empty);
        }
        else
        {
            // Work names insert i_inp_out_s when i_db_s is "O", and unless the third character is
            // 'X' end with the permission plus the first character of i_inp_out_s, which must then
            // be non-empty. After set("O","ABC",..), with "REAL", "IN", "P" and "O": "I_ABC_REAL_"
            // + "IN" + "_P" + "." + "PI" = "I_ABC_REAL_IN_P.PI".
            return (("REAL" ==i_real_test_s)? w_real1_s: w_test1_s) +
            (("O" ==i_db_s)? i_inp_out_s: string.Empty) + "_" + 
            i_permission_s + (("REAL" ==i_real_test_s)? w_real2_s: w_test2_s) +
            (i_mw_s[2] != 'X'? i_permission_s + 
            i_inp_out_s.Substring(0,1): string.Empty);
        }
    }
    // 変数セット
    public int set(string i_db_s,string i_system_s,string i_db_soft_s)
    {
        // These values are reset on every call so they do not carry over from an earlier call;
        // each branch below then overrides what differs for its kind.
        check1_type_s = "CHAR,NCHAR,DECIMAL,INT,FLOAT,VARCHAR,NVARCHAR,DATETIME";
        from_dual_s = string.Empty;
        v_s = "V_";
        e_s = ";";
        d_s = "D";
        ix_s = string.Empty;
        sql_length_s = "LENGTH";
        grant_add_s = string.Empty;
        oracle_s = string.Empty;
        // Branches on i_db_s: "M", "O" and "I" have their own branches, and any other value falls
        // to the last one.
        if ("M" == i_db_s)  // SQL SERVER
        {
            d_s = "@";
            m_real1_s = "I_" + i_system_s + "_REAL_MAST";
            m_real2_s = ".DBO.";
            m_test1_s = "I_" + i_system_s + "_TEST_MAST";
            m_test2_s = ".DBO.";
            w_real1_s = "I_" + i_system_s + "_REAL_WORK";
            w_real2_s = ".DBO.";
            w_test1_s = "I_" + i_system_s + "_TEST_WORK";
            w_test2_s = ".DBO.";
            link_s = ".";
            c_s = "+";
            end_s = string.Empty;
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
            lock2_s = string.Empty;
            sql_yyyymm_s = "CONVERT(CHAR(6),GETDATE(),112)";
            sql_datetime_s = "DATETIME";
            sql_null_s = "NULL";
            sql_nchar_s = "NCHAR";
            sql_nvarchar_s = "NVARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "SA";
            found_s = "M2714";
            not_found_s = "M208";
            // For "M" the extra grant text is added unless i_db_soft_s starts with "M2000".
            if (!i_db_soft_s.StartsWith("M2000"))
            {
                grant_add_s = "VIEW DEFINITION,";
            }
            // The "M" branch overrides the defaults from the top: length function, variable prefix
            // "@" and no statement terminator.
            sql_length_s = "DATALENGTH";
            v_s = "@";
            e_s = string.Empty;
            n_s = "N";
            repeat_s = "REPLICATE";
        }
        else if ("O" == i_db_s)  // ORACLE
        {
            m_real1_s = "I_" + i_system_s + "_REAL_";
            m_real2_s = ".";
            m_test1_s = "I_" + i_system_s + "_TEST_";
            m_test2_s = ".";
            w_real1_s = "I_" + i_system_s + "_REAL_";
            w_real2_s = ".";
            w_test1_s = "I_" + i_system_s + "_TEST_";
            w_test2_s = ".";
            link_s = "..";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = string.Empty;
            set2_s = ":=";
            from_dual_s = "FROM DUAL";
            date_value_s = "SYSDATE";
            date_select_s = 
            "to_char(sysdate,'YYYYMMDDHH24MISS')||'000'";
            date8_select_s = 
            "to_char(sysdate,'YYYYMMDD')";
            substr_s = "SUBSTR";
            lock1_s = string.Empty;
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = 
            "TO_CHAR(SYSDATE,'YYYYMM')";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = "NULL";
            sql_nchar_s = "NCHAR";
            sql_nvarchar_s = "NVARCHAR2";
            sql_varchar_s = "VARCHAR2";
            admin_s = "SYSTEM";
            n_s = "N";
            // oracle_s is "xe" only when i_db_soft_s is exactly "O10EX", otherwise "orcl".
            oracle_s = ("O10EX" == i_db_soft_s)? "xe" : "orcl";
            repeat_s = "LPAD";
        }
        else if ("I" == i_db_s)  // DB2
        {
            // Only this branch sets ix_s; every other call leaves it empty from the reset above.
            ix_s = "ix";
            m_real1_s = "I_" + i_system_s + "_REAL_MAST";
            m_real2_s = ".";
            m_test1_s = "I_" + i_system_s + "_TEST_MAST";
            m_test2_s = ".";
            w_real1_s = "I_" + i_system_s + "_REAL_WORK";
            w_real2_s = ".";
            w_test1_s = "I_" + i_system_s + "_TEST_WORK";
            w_test2_s = ".";
            link_s = string.Empty;
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = string.Empty;
            set2_s = ":=";
            set1_s = string.Empty;
            set2_s = ":=";
            from_dual_s = "FROM SYSIBM.SYSDUMMY1";
            date_value_s = "CURRENT TIMESTAMP";
            date_select_s = "CURRENT TIMESTAMP";
            date8_select_s = 
"(SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)||SUBSTR(CHAR(CURRENT DATE),9,2))";
            substr_s = "SUBSTR";
            lock1_s = string.Empty;
            lock2_s = " FOR UPDATE WITH RS";
            sql_yyyymm_s = 
 "SUBSTR(CHAR(CURRENT DATE),1,4)||SUBSTR(CHAR(CURRENT DATE),6,2)";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = string.Empty;
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "DB2ADMIN";
            n_s = string.Empty;
            repeat_s = "REPEAT";
        }
        else
        {
            m_real1_s = "I_" + i_system_s + "_REAL_MAST";
            m_real2_s = ".";
            m_test1_s = "I_" + i_system_s + "_TEST_MAST";
            m_test2_s = ".";
            w_real1_s = "I_" + i_system_s + "_REAL_WORK";
            w_real2_s = ".";
            w_test1_s = "I_" + i_system_s + "_TEST_WORK";
            w_test2_s = ".";
            link_s = "...";
            c_s = "||";
            end_s = ";";
            ec_s = ";";
            cursor1_s = "CURSOR";
            cursor2_s = "IS";
            set1_s = string.Empty;
            set2_s = ":=";
            date_value_s = "NOW()";
            date_select_s = "NOW()";
            date8_select_s = 
"(SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)||SUBSTR(CAST(NOW() AS CHAR(10)),9,2))";
            substr_s = "SUBSTR";
            lock1_s = string.Empty;
            lock2_s = " FOR UPDATE";
            sql_yyyymm_s = 
 "SUBSTR(CAST(NOW() AS CHAR(10)),1,4)||SUBSTR(CAST(NOW() AS CHAR(10)),6,2)";
            sql_datetime_s = "TIMESTAMP";
            sql_null_s = string.Empty;
            sql_nchar_s = "CHAR";
            sql_nvarchar_s = "VARCHAR";
            sql_varchar_s = "VARCHAR";
            admin_s = "postgres";
            n_s = string.Empty;
            repeat_s = "REPEAT";
        }
        // Always returns 0, even for an unknown i_db_s, which falls to the last branch.
        return 0;
    }
}
/// <summary>
/// ディレクトリー情報
/// </summary>
public class ic_dir
{
                                                
    private ic_z z;
                                                // 共通クラス
    private int sw;
                                                // 0:off 1:on
    private int cnt;
                                                // 件数
    public string file_s = string.Empty;
                                                // file_s
    public string last_write_time_s = string.Empty;
                                                // last_write_time_s
    private int dir;
                                                // ディレクトリー長
    private string[] file_sx;
                                                // 返し値

    public ic_dir(ic_z i_z)
    {
        z = i_z;
    }

/// <summary>
/// 次の情報
/// </summary>
/// <return>あり:1 なし:0</return>
    public bool next()
    {
        // Returns false and closes when open has not succeeded or every name has been handed out;
        // after that it keeps returning false until open is called again.
        if(sw == 0 || cnt >= file_sx.Length)
        {
            close();
            return false;
        }
        // Cuts off the directory prefix measured in open, leaving the bare file name; opening
        // "C:\data" with z.DIR_S "\" gives prefix length 8, and "a.txt" from "C:\data\a.txt".
        file_s = file_sx[cnt].Substring(dir);
        last_write_time_s =
        z.datetime(System.IO.Directory.GetLastWriteTime(file_sx[cnt]),0);
        cnt++;
        return true;
    }

/// <summary>
/// ディレクトリー
/// </summary>
/// <parameter name="i_dir_s">ディレクトリー名</parameter>
/// <return>正常:1 エラー:0</return>
    public bool open(string i_dir_s)
    {
        // Any earlier listing is reset first, so a failed open leaves the object closed.
        close();
        // z.DIR_S is appended unless the path already ends with its first character; an empty path
        // becomes just z.DIR_S.
        if (i_dir_s.Length == 0 || z.DIR_S[0] != i_dir_s[i_dir_s.Length-1])
        {
            i_dir_s = i_dir_s + z.DIR_S;
        }
        dir = i_dir_s.Length;
        try
        {
            // Lists only the files directly in this directory, not those in subdirectories.
            file_sx = System.IO.Directory.GetFiles(i_dir_s,"*");
        }catch(System.Exception e1)
        {
            // Failures are reported through z.err_s and a false result instead of an exception.
            z.err_s = "dir(" + i_dir_s + ")" + e1.Message;
            return false;
        }
        // The switch is set only after the listing succeeded, so next works only after a good
        // open.
        sw = 1;
        return true;
    }

/// <summary>
/// クローズ
/// </summary>
    public void close()
    {
        // Does nothing when not open, so open can call it every time.
        if (sw != 0)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
            file_sx.Initialize();
            file_s = string.Empty;
            last_write_time_s = string.Empty;
        }
    }
}
/// <summary>
/// ディレクトリー情報
/// </summary>
public class ic_dir_dir
{
                                                
    private ic_z z;
                                                // 共通クラス
    private int sw;
                                                // 0:off 1:on
    private int cnt;
                                                // 件数
    public string dir_s = string.Empty;
                                                // dir_s
    private int dir;
                                                // ディレクトリー長
    private string[] dir_sx;
                                                // 返し値

    public ic_dir_dir(ic_z i_z)
    {
        z = i_z;
    }
/// <summary>
/// 次の情報
/// </summary>
/// <return>あり:1 なし:0</return>
    public bool next()
    {
        // Same end rule as ic_dir.next: false and a reset once every name has been returned.
        if(sw == 0 || cnt >= dir_sx.Length)
        {
            close();
            return false;
        }
        // Same prefix stripping as ic_dir, giving subdirectory names relative to the opened path.
        dir_s = dir_sx[cnt].Substring(dir);
        cnt++;
        return true;
    }

/// <summary>
/// ディレクトリー
/// </summary>
/// <parameter name="i_dir_s">ディレクトリー名</parameter>
/// <return>正常:1 エラー:0</return>
    public bool open(string i_dir_s)
    {
        close();
        if (i_dir_s.Length == 0 || z.DIR_S[0] != i_dir_s[i_dir_s.Length-1])
        {
            i_dir_s = i_dir_s + z.DIR_S;
        }
        dir = i_dir_s.Length;
        try
        {
            // Lists only the immediate subdirectories.
            dir_sx = System.IO.Directory.GetDirectories(i_dir_s,"*");
        }catch(System.Exception e1)
        {
            z.err_s = "dir_dir(" + i_dir_s + ")" + e1.Message;
            return false;
        }
        sw = 1;
        return true;
    }

/// <summary>
/// クローズ
/// </summary>
    public void close()
    {
        if (sw != 0)
        {
            cnt = 0;
            sw = 0;
            dir = 0;
            dir_sx.Initialize();
            dir_s = string.Empty;
        }
    }
}
/// <summary>
/// READ
/// </summary>
public class ic_read
{
    private ic_z z;
                                                // 共通クラス
    private int sw;
                                                // 0:off 1:on
    public string file_s = string.Empty;
                                                // ファイル
    public string data_s = string.Empty;
                                                // データ
    private System.IO.FileStream fs;
    private System.IO.StreamReader stream_reader_o;

    public ic_read(ic_z i_z)
    {
         z = i_z;
    }

/// <summary>
/// READ
/// </summary>
    public int read()
    {
        // Return codes: 5 when not open or on a read error, 1 at end of file with data_s empty, 0
        // when data_s holds the next line without its line ending.
        if (sw == 0)
        {
            z.err_s = "read/Not Open";
            return 5;
        }
        do
        {
            try
            {
                data_s = stream_reader_o.ReadLine();
            }
            catch(System.Exception e1)
            {
                z.err_s = "read(" + file_s + ")" + e1.Message;
                // A read error closes the reader, so later calls return 5 as not open.
                close();
                return 5;
            }
            if (data_s == null)
            {
                data_s = string.Empty;
                z.err_s = "read(" + file_s + ")At End";
                return 1;
            }
            // A line made of character 26 alone is skipped, and the next line is read instead.
            if (data_s.Length == 1 && data_s[0] == System.Convert.ToChar(26))
            {
                continue;
            }
            return 0;
        }while(true);
    }

/// <summary>
/// オープン
/// </summary>
    public bool open(string i_file_s,string i_encoding_s)
    {
        // A second open without close fails and keeps the current file, which file_s still names
        // in the message.
        if (sw == 1)
        {
            z.err_s = "read(" + file_s + ")/Already open";
            return false;
        }
        file_s = i_file_s;
        // When z.encoding returns null, open stops before any stream is created.
        System.Text.Encoding e_o = z.encoding(i_encoding_s);
        if (e_o == null)
        {
            return false;
        }
        try
        {
            // FileShare.ReadWrite lets other processes keep reading and writing the file while it
            // is being read.
            fs = System.IO.File.Open(file_s,System.IO.FileMode.Open,
            System.IO.FileAccess.Read,
            System.IO.FileShare.ReadWrite);
            stream_reader_o = new System.IO.StreamReader(fs,e_o);
        }
        catch(System.Exception e1)
        {
            z.err_s = "read(" + file_s + ")" + e1.Message;
            close();
            return false;
        }
        sw = 1;
        return true;
    }

/// <summary>
/// クローズ
/// </summary>
    public void close()
    {
        // Reader and stream are closed in separate try blocks so a failure in one still lets the
        // other close; sw is cleared in every case, so close can be called repeatedly.
        try
        {
            if (stream_reader_o != null)
            {
                stream_reader_o.Close();
                stream_reader_o = null;
            }
        }
        catch(System.Exception)
        {
        }
        try
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }
        catch(System.Exception)
        {
        }
        sw = 0;
    }

}
/// <summary>
/// WRITE
/// </summary>
public class ic_write
{
    private ic_z z;
                                                // 共通クラス
    private int sw;
                                                // 0:off 1:on
    public string file_s = string.Empty;
                                                // ファイル
    private System.IO.FileStream fs;
    private System.IO.StreamWriter stream_writer_o;

    public ic_write(ic_z i_z)
    {
         z = i_z;
    }

/// <summary>
/// WRITE
/// </summary>
    public bool write(string i_data_s)
    {
        // Writing before a successful open only sets z.err_s and returns false.
        if (sw == 0)
        {
            z.err_s = "Write/Not Open";
            return false;
        }
        try
        {
            stream_writer_o.WriteLine(i_data_s);
        }
        catch(System.Exception e1)
        {
            // A write error closes the file, so later writes fail as not open.
            z.err_s = "write(" + file_s + ")" + e1.Message;
            close();
            return false;
        }
        return true;
    }

/// <summary>
/// オープン
/// </summary>
    public bool open(string i_file_s,string i_append_s,string i_encoding_s)
    {
        if (sw == 1)
        {
            z.err_s = "write(" + i_file_s + ")/Already open";
            return false;
        }
        file_s = i_file_s;
        System.Text.Encoding e_o = z.encoding(i_encoding_s);
        if (e_o == null)
        {
            return false;
        }
        try
        {
            // "ADD" appends and creates the file if missing; "OT" creates it or truncates an
            // existing one; any other value uses CreateNew, which throws, reported below, when the
            // file already exists. Other processes may read the file meanwhile but not write it.
            fs = ("ADD" == i_append_s)?
            System.IO.File.Open(file_s,System.IO.FileMode.Append,
            System.IO.FileAccess.Write,System.IO.FileShare.Read) :
             ("OT" == i_append_s)? System.IO.File.Open(file_s,
             System.IO.FileMode.Create,System.IO.FileAccess.Write,
            System.IO.FileShare.Read): System.IO.File.Open(file_s,
            System.IO.FileMode.CreateNew,System.IO.FileAccess.Write,
            System.IO.FileShare.Read);
            // StreamWriter buffers text, so written lines may stay in memory until close runs.
            stream_writer_o = new System.IO.StreamWriter(fs,e_o);
        }
        catch(System.Exception e1)
        {
            z.err_s = "write(" + file_s + ")" + e1.Message;
            close();
            return false;
        }
        sw = 1;
        return true;
    }


/// <summary>
/// クローズ
/// </summary>
    public void close()
    {
        // Same two-step close as ic_read: writer and stream in separate try blocks, and sw cleared
        // whatever happens.
        try
        {
            if (stream_writer_o != null)
            {
                stream_writer_o.Close();
                stream_writer_o = null;
            }
        }
        catch(System.Exception)
        {
        }
        try
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }
        catch(System.Exception)
        {
        }
        sw = 0;
    }
}
