/*
 * Holds the shared state of ic_program and runs one screen of it: main takes a single key and
 * drives a step machine (ST_KEY, ST_ENTER, ST_ERROR, ST_NEXT and the rest) inside one while loop,
 * where each case sets step and continues until a return. The cursor is the pair now_a/now_cnt,
 * and now_kind_s (START, DATA, SET, JUDGE or PASSWORD) says which stage it is in. now_a is pointed
 * at data_a or etc_a, and now_o is reloaded from it at each input point. Records fetched by SQL
 * lie flat in sql0_a and are copied into data_a when a START choice is entered. main returns false
 * when it stops at an input item to wait for the next key, and true when control passes on through
 * z.sw_program or z.sw_err.
 */
using System;
using System.Collections;
using System.Windows.Forms;

public partial class ic_program {
    // グローバル変数
    string[] sx;                                //実行条件分解
    int i, j;                                   //汎用インデックス
    string w_s = "";                                 //代入用文字列
    public string[] text_sx;                    //実行文
    public string[] opt_org_sx;                 //オプション退避
    public bool sw_esc_b;                       //強制スキップ用
    public bool sw_click_program_b, sw_resize_b, sw_set_input_b, sw_set_key_input_b, sw_security_b, sw_text_b;
    public int rc;                              //戻りコード
    public int save_now_cnt;                    //数のスタンバイ
    public int now_cnt;                         //項目行の配列の現在位置
    /// <summary>
    /// Target item index used whenever z.sw_exit is non-zero; ST_ERROR and ST_INPUT jump now_cnt
    /// here instead of stepping to the next item.
    /// </summary>
    public int exit_cnt;                        //Ｆ１０用
    public int click_now_cnt;                   //クリック用現在位置
    /// <summary>
    /// Index of the last item that took keyboard input, or -1 for none; on an input error ST_ERROR
    /// returns to it through ST_KEYBOARD.
    /// </summary>
    public int keyboard_cnt;                    //キーボード配列用現在位置
    /// <summary>
    /// First input item of the current pass, or -1; Up (and other keys at the first setting item)
    /// jump back here, and it is reset to -1 when the START choice moves into DATA.
    /// </summary>
    public int keyboard_start_cnt;              //キーボード配列用現在位置開始
    /// <summary>
    /// When non-zero, main returns true right after a program run, with z.sw_program set to -2 and
    /// now_cnt rewound to data_start.
    /// </summary>
    public int sw_program_next;                 //プログラム実行後次の処理へ行かないスイッチ
    public int sw_x_scroll;                     //横スクロール
    public int scroll_x_offset, scroll_x_offset_now, scroll_y_offset, scroll_y_offset_now, scroll_cnt;
    public int data_input_end_cnt;              //処理用入力終了最終行
    public int set_input_end_cnt;               //設定入力最終項目
    public int set_input_start;                 //設定入力先頭項目
    public int click_set_top, click_set_bottom, click_data_top, click_data_bottom;
    public int form_max, form_x_max, form_y_max, form_right_max;
    public int line_cnt, click_line_cnt, line_max, line_default, line_start, line_occurs, line_offset;
    public int column_cnt, click_column_cnt, column_max, column_occurs;
    public int cancel;
    public int data_key_cnt;                    //データ入力キー終了
    public int form_column_offset, column_offset, scroll_cnt_start, scroll_cnt_max, scroll_x_line_top, scroll_y_line_top;
    public int sw_y_scroll;
    public int page_now, page_max;
    /// <summary>
    /// Index into z.lang_a of a message waiting to be shown, or -1 for none; ST_INPUT shows it once
    /// and sets it back to -1.
    /// </summary>
    public int sw_msg = -1;
    /// <summary>
    /// While skip_cnt is greater than now_cnt, ST_INPUT advances by itself as if Tab were pressed;
    /// every exit from ST_INPUT sets it back to -1.
    /// </summary>
    public int skip_cnt;
    public int line_now;                        //先頭行
    /// <summary>
    /// 1-based record number under the cursor; ST_ENTER copies record (record_cnt - 1) out of
    /// sql0_a, so record 1 starts at sql0_a[0].
    /// </summary>
    public int record_cnt;                      //現在レコード
    public int record_start_cnt;                //復元用現在レコード
    //スクロールバー設定
    public int y_maximum, x_maximum, y_largechange;
    //ファイル取得情報
    public int file_record_cnt, file_column_cnt;
    //SQL取得情報
    public int sql_limit_org;                   //max256変更前値
    public int order_count;                     //Orderbyカウンタ
    /// <summary>
    /// Slot 0 of these arrays is the only one read here: sql_column_cnt_ix[0] is the number of
    /// columns per record in sql0_a, and sql_cnt_ix[0] is the scroll offset that decides whether Up
    /// or Down can still scroll.
    /// </summary>
    public int[] sql_record_cnt_ix = new int[5];             //レコードカウント
    public int[] sql_cnt_ix = new int[5];                    //入力項目数
    public int[] sql_column_cnt_ix = new int[5];             //ＳＱＬ　ａ、ｂ、ｃ
    public int[] sw_sql_ix = new int[5];
    const int SQL_PGM0 = 0, SQL_PGM1 = 1, SQL_PGM2 = 2, SQL_PROGRAM_COUNT = 3; //SQL, SQL1, SQL2, PROGRAM
    //出力情報
    public int output_record_cnt, output_column_cnt;
    //値
    public string save_now_kind_s = "";
    /// <summary>
    /// Stage of the cursor; ST_KEY branches on the values START, DATA, SET, JUDGE and PASSWORD.
    /// </summary>
    public string now_kind_s = "";
    /// <summary>
    /// Compared against INPUT, OUTPUT and NOT to choose how Esc, arrow keys, cancel and the program
    /// run behave.
    /// </summary>
    public string program_s = "";
    public string w_data_dummy_s = "";
    public string wmi_s = "";
    public string code_s = "";
    public string date_s = "";
    public string code39_s = "", digit11_s = "", jan_s = "";
    public string login_password_s = "", login_id_s = "";
    /// <summary>
    /// PAGE, LINE or empty; decides whether Up/Down on a setting scroll by page or by line, and an
    /// empty value hides the position block in display_page.
    /// </summary>
    public string page_s = "", table_s = "", table_alias_s = "", table_edit_s = "";
    public string program_name_key_s = "", program_name_key_sep_s = "", program_name_data_s = "", program_name_data_sep_s = "", data_name_all_sep_s = "", data_name_all_s = "";
    public string edit_s = "", datetime_s = "", edit_error_s = "", environment_s = "";
    public string space_s = "", next_s = "", where_and_s = "";
    public string program_permission_s = "", upper_s = "", lower_s = "", o_o_s = "";
    public string sql_permission_s = "", job_permission_s = "", job_permission_default_s = "";
    public string join_cmd_s = "", join_table_s = "", join_key_s = "", join_where_s = "";

    //pub
    //配列参照用　□入力用名称
    public ArrayList set_a = new ArrayList();                     //設定
    /// <summary>
    /// Item 0 holds the START choice "0" to "3" (or ""); items from 1 on receive one SQL record
    /// each time a START choice is entered.
    /// </summary>
    public ArrayList data_a = new ArrayList();                    //処理
    public ArrayList work_a = new ArrayList();                    //作業（関数）
    /// <summary>
    /// Indexed by the START..JUDGE constants below; etc_a[JUDGE] is the judge item that main
    /// switches to.
    /// </summary>
    public ArrayList etc_a = new ArrayList();                     //その他（判断／確認／終了／出力）
    public ArrayList form_a = new ArrayList();                    //FORM入力
    public ArrayList form_data_a = new ArrayList();               //FORM渡し
    public ArrayList name_a = new ArrayList();                    //□入力項目名
    public ArrayList name_start_a = new ArrayList();              //□入力項目名開始
    public ArrayList name_end_a = new ArrayList();                //□入力項目名終了
    public ArrayList save_now_a;                //数のスタンバイ
    /// <summary>
    /// Only a reference: main points it at data_a or etc_a, so writes through now_a change those
    /// lists.
    /// </summary>
    public ArrayList now_a = new ArrayList();                     //カレント■
    public ArrayList font_name_a = new ArrayList();               //フォント名
    public ArrayList font_a = new ArrayList();                    //フォントサイズ
    /// <summary>
    /// Records are stored row after row, sql_column_cnt_ix[0] entries each, so record r (1-based)
    /// starts at (r - 1) * sql_column_cnt_ix[0].
    /// </summary>
    public ArrayList sql0_a = new ArrayList();                    //ＳＱＬ取得用行
    public ArrayList sql1_a = new ArrayList();                    //ＳＱＬ取得用１回目退避行
    public ArrayList sql2_a = new ArrayList();                    //ＳＱＬ取得用２回目退避行
    public ArrayList sql3_a = new ArrayList();                    //ＳＱＬ取得用３回目退避行
    /// <summary>
    /// Indexed by record_cnt and holding ints: -1 means no message, -2 or a z.lang_a index decides
    /// which START options ST_INPUT offers for that record.
    /// </summary>
    public ArrayList msg_a = new ArrayList();                     //エラーメッセージ／選択項目
    public ArrayList table_a = new ArrayList();                   //登録テーブル
    public ArrayList join_alias_my_a = new ArrayList();           //Join元別名
    public ArrayList join_alias_other_a = new ArrayList();        //Join先別名
    public ArrayList join_key_my_a = new ArrayList();             //Join元キー
    public ArrayList join_key_othor_a = new ArrayList();          //Join先キー
    public ArrayList join_a = new ArrayList();                    //テーブルリレーション
    public ArrayList keep_table_a = new ArrayList();
    public ArrayList keep_alias_a = new ArrayList();
    /// <summary>
    /// Positions in item lists: PERSON and PASSWORD are now_cnt values in the password stage, SQL
    /// is passed to section, and JUDGE selects the judge item in etc_a.
    /// </summary>
    public readonly int START = 0;
    public readonly int  PERSON = 0;
    public readonly int PASSWORD = 1;
    public readonly int BEGIN = 0;
    public readonly int  STOP_BEFORE = 1;
    public readonly int STOP_AFTER = 2;
    public readonly int  END = 3;
    public readonly int SQL = 4;
    public readonly int COLOR = 5;
    public readonly int JUDGE = 6;
    public ic_data data_o;                      //data項目
    /// <summary>
    /// After ST_INPUT this is always now_a[now_cnt]; left_cnt, check2_s and data_s on it are
    /// changed during key handling.
    /// </summary>
    public ic_data now_o;                       //現在項目
    public ic_section section_o;
    public ic_read read1_o, read2_o;
    public ic_write write1_o, write2_o;
    public ic_dir dir_o;
    public ic_dir_dir dir_dir_o;
    ic_z z;
    ic_data section_data_o;
    ic_data w_data_o;
    ic_data w_dummy_o;
    ic_data w_data_dummy_o;
    /// <summary>
    /// When true on a DATA item of a NOT program, Enter advances as a bare Enter instead of Tab; it
    /// is cleared after the first such advance or any other DATA stop.
    /// </summary>
    bool sw_data_first_b;
    public ic_keyboard keyboard_o;

    //プライベート
    int sw_caret_keep;                          //キャレット保存スイッチ
    int sw_form;                                //FORM入力繰り返し解除スイッチ
    public int form_start;                      //FORM入力明細開始行
    int data_start;                             //処理項目開始行
    int set_start;                              //設定明細先頭行
    int program_no;                             //プログラム番号
    int record_limit;                           //レコード制限
    /// <summary>
    /// The START Down key stops moving once record_cnt reaches this value.
    /// </summary>
    int record_down_limit;                      //下矢印処理終了レコード位置
    string sql_s = "";
    readonly int SW_DATA = 1;
    readonly int SW_SET = 2;
    readonly int SW_START = 3;
    readonly int SW_WORK = 4;
    readonly int SW_NON = 0;
    readonly int SW_BEGIN_END = 5;
    readonly int SW_ETC = 6;                        //判断／確認／終了／出力
    /// <summary>
    /// Its data_s carries the status line built by display_page and the text of pending non-INPUT
    /// messages.
    /// </summary>
    public ic_data msg_data_o;                  //エラーメッセージ／選択項目
    int sw_data;                                //□項目
    int sw_comment;                             //コメントスイッチ
    int name_start;                             //名称長さ取得位置
    int name2_start;                            //名称長さ取得位置２
    int repeat_start, repeat_max, repeat_cnt;   //繰り返し文の先頭位置、最大位置、カウンタ
    int repeat2_start, repeat2_max, repeat2_cnt;//繰り返しFOREACH文の先頭位置、最大位置、カウンタ
    int program_cnt;                            //prg番号

    public int column;                          //明細処理用桁数
    public int begin_line;                      //入力行数用行数
    public int line;                            //明細処理用行数
    public int record_max;                      //検索用最大レコード
    ArrayList copy_end_a = new ArrayList(), copy_save_a = new ArrayList();          //コンビ　コピー用

    string cmd_s = "", name_name_s = "", name2_name_s = "", name_copy_s = "", seq_s = "";
    string usr_s { get { return z.inp_out_s; } }    //the login of the program's SQL, INP or OUT, as ic_section's default
    /// <summary>
    /// Twenty words whose order matches the C_ constants below, so control_ix[C_x] holds the
    /// setting for word control_sx[x].
    /// </summary>
    readonly string[] control_sx = { "0", "1", "2", "3", "BEGIN_ENTER", "ERROR", "ERROR_SQL", "JUDGE", "MAX", "PROGRAM", "PROGRAM_ERROR", "PROGRAM_TEST", "SCROLL", "SQL_DBO", "SQL_OUT", "SQL_LOGIN", "SQL_TEST", "WIDTH", "2_KEY", "1_TABLE" };               //プログラム制御単語
    /// <summary>
    /// Readonly only fixes the array, not its elements. Polarity differs by word: for C_1, C_2,
    /// C_3, C_2_KEY and C_PROGRAM a 0 enables the behavior in main, while C_0, C_1_TABLE, C_JUDGE
    /// and C_PROGRAM_TEST act when non-zero.
    /// </summary>
    public readonly int[] control_ix = new int[20];           //プログラム制御単語位置
    public readonly int C_0 = 0;
    public readonly int C_1 = 1;
    public readonly int C_2 = 2;
    public readonly int C_3 = 3;
    public readonly int C_BEGIN_ENTER = 4;          //BEGIN/初期値有り/入力有り
    public readonly int C_ERROR = 5;                //設定エラー時動作
    public readonly int C_ERROR_SQL = 6;            //SQLエラー時動作
    public readonly int C_JUDGE = 7;                //判断でＯＦＦスキップ
    public readonly int C_MAX = 8;                  //MAX入力
    public readonly int C_PROGRAM = 9;              //次のプログラムＮＯ
    public readonly int C_PROGRAM_ERROR = 10;        //プログラムエラー時処理
    public readonly int C_PROGRAM_TEST = 11;         //プログラムＴＥＳＴ処理
    public readonly int C_SCROLL = 12;               //スクロールバー表示
    public readonly int C_SQL_DBO = 13;              //DBO修正
    public readonly int C_SQL_OUT = 14;              //出力項目作成
    public readonly int C_SQL_LOGIN = 15;            //ユーザ連絡先取得
    public readonly int C_SQL_TEST = 16;             //ＳＱＬＴＥＳＴ処理
    public readonly int C_WIDTH = 17;                //表幅
    public readonly int C_2_KEY = 18;                //検索キー修正
    public readonly int C_1_TABLE = 19;              //ＤＢ追加変更削除実行
    public string sel_s = "", sel_test_s = "";
    int sw_data_save;
    /// <summary>
    /// Every display overload that takes a string ends up queuing text here rather than drawing at
    /// once.
    /// </summary>
    public ic_paint_list paint_list_o = new ic_paint_list();
    //文字置換関数
    public string mwpx(string i_s, string i_real_test_s, string i_inp_out_s, string i_permission_s) {
        // Only the exact, case-sensitive value REAL passes through as REAL, and only OUT as OUT;
        // anything else, such as "real" or "", becomes TEST or INP before z.db_o.db is called with
        // z.db_s.
        return z.db_o.db(i_s, ("REAL" != i_real_test_s) ? "TEST" : "REAL", ("OUT" != i_inp_out_s) ? "INP" : "OUT", i_permission_s, z.db_s);
    }
    /// <summary>
    /// Handles one key (i_keys_o, with i_shift_b for Shift). When i_sw is 0, key handling is
    /// skipped and stepping resumes from ST_NEXT, and i_sw is also kept as the caret mode when an
    /// error sends input back to the keyboard item.
    /// </summary>
    public bool main(Keys i_keys_o, bool i_shift_b, int i_sw) {
        //処理段階
        const int ST_KEY = 0, ST_ENTER = 1, ST_ERROR = 2, ST_NEXT = 3, ST_CANCEL = 4, ST_RESTART = 5,
                  ST_SET_START = 6, ST_LINE = 7, ST_NO_KEY = 8, ST_KEYBOARD = 9, ST_INPUT = 10;
        int a, d;
        string s;
        bool stop_b;

        // Filled by reference through z.@alias; tx_y decides in ST_ENTER whether a where clause is
        // built.
        int tx_s = 0, tx_x = 0, tx_y = 0, tx_r = 0;     //元位置保存
        int step = ST_KEY;

        // Reset on each call; only ST_KEYBOARD sets it, so the caret mode lasts for one key.
        sw_caret_keep = 0;
        //リスト表示初期化
        if (0 != z.listbox_o.sw) z.listbox_o.clear();
        //スキップ処理
        if (0 == i_sw) {
            // With i_sw 0 and no pending SQL return flag of 2, no key is read and stepping resumes
            // at ST_NEXT.
            if (2 != z.sw_return_sql) step = ST_NEXT;
            else {
                // The flag is consumed here; unless the program is NOT, settings are
                // re-initialized and an Enter is simulated so ST_KEY goes straight to ST_ENTER.
                z.sw_return_sql = 0;
                if (z.equal(program_s, "NOT")) step = ST_NEXT;
                else {                                      //ｽﾄｯﾌﾟ条件処理起動
                    begin_set(set_start);
                    page_s = "PAGE";
                    i_keys_o = Keys.Enter;
                }
            }
        }
        // Each case sets step and continues; the loop is left only by return. Inside ST_KEY, a
        // break only leaves the inner switch, and step is then still whatever was last set.
        while (true) {
            switch (step) {
            case ST_KEY:
                // step is preset to ST_ENTER, so any path below that does not change it ends up
                // processing the current item.
                display(2); //○をＯＮにして表示する
                step = ST_ENTER;
                if (Keys.Enter == i_keys_o) continue;
                //キー押下処理
                if (Keys.Escape == i_keys_o) {                                          //Esc入力時
                    if (z.equal(program_s, "INPUT") && z.equal(now_kind_s, "DATA")) {   //begin/data後 => start移行
                        step = ST_CANCEL;
                        continue;
                    }
                    if (z.equal(now_kind_s, "JUDGE")) {
                        if (z.equal(program_s, "INPUT")) {
                            data_cancel("DATA");
                            display("", 2, 1, 2, 'N');
                            step = ST_RESTART;
                            continue;
                        }
                        if (-1 != data_input_end_cnt) {
                            begin_data();
                            step = ST_NEXT;
                            continue;
                        }
                    }
                    // keyboard_o.auto runs, then the loop continues with step still ST_ENTER.
                    if ('M' == z.program_c) {
                        keyboard_o.auto(1, "00");
                        continue;
                    }
                    z.sw_program = z.program_list_o.a.Count - 1;
                    return true;
                }
                // Any other key on the judge item is ignored, and input restarts there.
                if (z.equal(now_kind_s, "JUDGE")) {
                    step = ST_NO_KEY;
                    continue;
                }
                // Tab on SET or DATA is processed exactly like Enter.
                if ((Keys.Tab == i_keys_o) && z.equal(now_kind_s, "SET", "DATA")) continue;

                switch (now_kind_s)
                {
                    //処理入力／設定入力
                    case "DATA":
                    case "SET":
                        // The arrow-key branch applies on a setting item when no key came in or
                        // when the cursor is on the first setting item.
                        if (z.equal(now_kind_s, "SET") && ((Keys.None == i_keys_o) || (now_cnt == set_input_start))) {
                            // Up and Down scroll a whole page unless page_s is LINE or Shift is
                            // held, in which case they scroll one line.
                            if (Keys.Up == i_keys_o) {                                  //[↑]
                                if ("LINE" != page_s && !i_shift_b)
                                    scroll_y_page_up(1);
                                else
                                    scroll_y_line_up(1);
                                if (z.SW_ABORT == z.sw_err) return true;
                                step = ST_NO_KEY;
                            } else if (Keys.Down == i_keys_o) {                         //[↓]
                                if ("LINE" != page_s && !i_shift_b)
                                    scroll_y_page_down(1);
                                else
                                    scroll_y_line_down(1);
                                if (z.SW_ABORT == z.sw_err) return true;
                                step = ST_NO_KEY;
                            } else if (Keys.Left == i_keys_o) {                         //[←]
                                if (z.equal(program_s, "INPUT")) {
                                    // When z.equal matches 1 against control_ix[C_2] or
                                    // control_ix[C_MAX], only record_max decides whether START can
                                    // be entered; otherwise it needs fetched SQL columns.
                                    if (z.equal(1, control_ix[C_2], control_ix[C_MAX])) {   //検索条件なし
                                        step = (0 < record_max) ? ST_SET_START : ST_NO_KEY;
                                    } else step = (0 < sql_column_cnt_ix[0]) ? ST_SET_START : ST_NO_KEY;
                                } else if (z.equal(program_s, "OUTPUT") && 1 == control_ix[C_0]) {
                                    step = (0 < record_max) ? ST_SET_START : ST_NO_KEY;
                                } else {
                                    // Outside INPUT and the OUTPUT-with-C_0 case, Left only
                                    // toggles page_s between LINE and PAGE.
                                    if (z.equal(page_s, "LINE")) page_s = "PAGE"; else page_s = "LINE";
                                    step = ST_NO_KEY;
                                }
                            } else if (Keys.None == i_keys_o) step = ST_NO_KEY;
                            else if (-1 != keyboard_start_cnt) {                       //Ｂａｃｋで移動
                                now_cnt = keyboard_start_cnt;
                                step = ST_NEXT;
                            }
                        } else {
                            if ((Keys.Up == i_keys_o) && (-1 != keyboard_start_cnt)) {
                                now_cnt = keyboard_start_cnt;
                                step = ST_NEXT;
                            } else if (Keys.Left == i_keys_o) {                         //[←]
                                // left_cnt was stored by ST_INPUT as the previous input item, so
                                // Left steps back one input item, not one list entry.
                                if (-1 != now_o.left_cnt) now_cnt = now_o.left_cnt;
                                step = ST_NO_KEY;
                            } else if (Keys.None == i_keys_o) step = ST_NO_KEY;
                        }
                        break;

                    //スタートパスワード入力
                    case "START":
                        // Tab cycles forward through the columns of a multi-column list and wraps
                        // to column 1 at the last column, or, for OUTPUT or no search condition,
                        // when the next column would pass record_max; e.g. record_cnt 5,
                        // line_occurs 10, record_max 12: 15 > 12, so it wraps.
                        if (Keys.Tab == i_keys_o && 1 < column_occurs) {
                            if (column_cnt == column_occurs ||
                               (z.equal(program_s, "OUTPUT") || z.equal(1, control_ix[C_2], control_ix[C_MAX])) &&
                                record_cnt + line_occurs > record_max) column_cnt = 1;
                            else column_cnt++;
                            set_record_cnt();
                            step = ST_LINE;
                            break;
                        }
                        // Back moves one column left; from column 1 it wraps to the rightmost
                        // column that still holds a record.
                        if (Keys.Back == i_keys_o && 1 < column_occurs) {
                            if (1 < column_cnt) {
                                column_cnt--;
                            } else {
                                a = column_occurs;
                                if (z.equal(program_s, "OUTPUT") || z.equal(1, control_ix[C_2], control_ix[C_MAX])) {
                                    // Counts a down from column_occurs until record_cnt +
                                    // line_occurs * (a - column_cnt) fits; e.g. record_cnt 3,
                                    // line_occurs 10, record_max 18, column_occurs 3: a = 3 gives
                                    // 23, a = 2 gives 13, so column 2.
                                    for (a = column_occurs;
                                         record_cnt + line_occurs * (a - column_cnt) > record_max; a--) ;
                                    if (a == column_cnt) break;
                                }
                                column_cnt = a;
                            }
                            set_record_cnt();
                            step = ST_LINE;
                            break;
                        }
                        //記入されていないデータを入力すると{ENTER}入力したことにして処理を進める
                        if (Keys.None == i_keys_o && !sw_click_program_b) {
                            i_keys_o = Keys.Enter;
                            break;
                        }
                        // The START choice is cleared and repainted before the cursor moves to
                        // another record.
                        now_o.data_s = "";
                        display(0);
                        // A mouse click moves the cursor to the clicked line and column.
                        if (sw_click_program_b) {
                            sw_click_program_b = false;
                            line_cnt = click_line_cnt;
                            column_cnt = click_column_cnt;
                            set_record_cnt();
                            step = ST_LINE;
                            break;
                        }

                        //[↓]
                        if (Keys.Down == i_keys_o) {
                            if (!(record_down_limit > record_cnt)) {
                                step = ST_NO_KEY;
                                break;
                            }
                            record_cnt++;
                            if (line_cnt < line_occurs) line_cnt++; //回数不足の場合
                            else if (column_cnt < column_occurs) {
                                line_cnt = 1;
                                column_cnt++;
                            } else if (sql_cnt_ix[0] + sql_column_cnt_ix[0] < sql0_a.Count - 1) {
                                scroll_y_line_down(0);
                                if (z.SW_ABORT == z.sw_err) return true;
                            }
                            step = ST_LINE;
                            break;
                        }
                        //[↑]
                        if (Keys.Up == i_keys_o) {
                            if (1 == record_cnt) {
                                step = ST_NO_KEY;
                                break;
                            }
                            record_cnt--;
                            if (1 < line_cnt) line_cnt--;
                            else if (1 < column_cnt) {
                                line_cnt = line_occurs;
                                column_cnt--;
                            } else if (sql_cnt_ix[0] > 0) {
                                scroll_y_line_up(0);
                                if (z.SW_ABORT == z.sw_err) return true;
                            }
                            step = ST_LINE;
                            break;
                        }
                        //[←]
                        if (Keys.Left == i_keys_o) {
                            begin_set(set_start);
                            page_s = "PAGE";
                            step = ST_NO_KEY;
                            break;
                        }
                        //[Ｈｏｍｅ]
                        if (Keys.Home == i_keys_o) {
                            set_record_cnt_first();
                            step = ST_LINE;
                            break;
                        }
                        //[Ｅｎｄ]
                        if (Keys.End == i_keys_o) {
                            // Record number of the last cell on the current page; e.g. form_max
                            // 20, page_now 2, line_now 1 gives 20 + 1 + 19 = 40.
                            record_cnt = form_max * (page_now - 1) + line_now + form_max - 1;
                            if (record_cnt <= record_max || z.equal(program_s, "INPUT")) {  //明細行表示以下
                                line_cnt = line_occurs;
                                column_cnt = column_occurs;
                            } else {                                        //明細行表示以上 => 最下段表示
                                record_cnt = record_max - form_max * (page_now - 1) - line_now;
                                line_cnt = record_cnt % line_occurs + 1;
                                column_cnt = record_cnt / line_occurs + 1;
                                record_cnt = record_max;
                            }
                            step = ST_LINE;
                        }
                        // Any other key on START leaves step at ST_ENTER and is processed like
                        // Enter.
                        break;
                    //パスワード変更
                    case "PASSWORD":
                        // Up or Left on the password stage returns to the person item.
                        if (Keys.Up == i_keys_o || Keys.Left == i_keys_o) {        //上左移動は本人入力へ戻る
                            now_cnt = PERSON;
                            step = ST_NO_KEY;
                        } else if (Keys.None == i_keys_o) step = ST_NO_KEY;
                        break;
                }
                continue;

            case ST_ENTER:
                // Items are processed only while no error is pending; otherwise the step goes
                // straight on to error handling.
                if (z.SW_OFF == z.sw_err) {
                    z.err_s = "";
                    display_msg(0);
                    if (z.equal(now_kind_s, "START")) {
                        // Copies the chosen record into data_a[1..]; e.g. 3 columns and record_cnt
                        // 2 give d = 3, so data_a[1..3] take sql0_a[3..5], and any item past the
                        // column count or past the end of sql0_a gets "".
                        d = (record_cnt - 1) * sql_column_cnt_ix[0];
                        for (a = 1; data_a.Count > a; a++, d++)
                            ((ic_data)data_a[a]).data_s = (sql_column_cnt_ix[0] < a || sql0_a.Count <= d) ? "" :
                                (string)sql0_a[d];
                        if (0 != section("SQL", SQL)) return true;
                        // Choices 2 and 3 keep the search condition for later.
                        if (z.equal(((ic_data)data_a[0]).data_s, "2", "3")) data_save("DATA");  //検索条件は退避
                        //-----○1の取得
                        if (z.equal(((ic_data)data_a[0]).data_s, "1") && 0 != control_ix[C_1_TABLE]) {
                            if (0 != table_1()) {
                                if (z.SW_ABORT == z.sw_err) return true;
                                skip_cnt = -1;
                                step = ST_NO_KEY;
                                continue;
                            }
                        }
                    }
                    z.x_s = z.@alias(ref tx_s, ref tx_x, ref tx_y, ref tx_r, ((ic_data)now_a[now_cnt]));
                    ((ic_data)now_a[now_cnt]).where_s = z.equal(tx_y, 0) && "" != ((ic_data)now_a[now_cnt]).data_s.Trim() ? z.set_where(((ic_data)now_a[now_cnt])) : "";
                    // A non-zero result from section() is handled like a table_1 failure: abort
                    // returns, otherwise input resumes on the same item.
                    if (0 != section_o.section()) {
                        if (z.SW_ABORT == z.sw_err) return true;
                        skip_cnt = -1;
                        step = ST_NO_KEY;
                        continue;
                    }
                    // && binds tighter than ||: either (START with choice 0, no error and sw_exit
                    // 0 to 3) or sw_program already -2, and in both cases sw_program must be
                    // negative or equal to the program count.
                    if ((z.equal(now_kind_s, "START") && z.equal(((ic_data)data_a[0]).data_s, "0") && z.equal(z.sw_err, z.SW_OFF) &&
                        z.equal(z.sw_exit, 0, 1, 2, 3) || -2 == z.sw_program) &&
                        (0 > z.sw_program || z.sw_program == z.program_list_o.a.Count)) {
                        z.sw_exit = 0;
                        z.sw_program = -2;
                        return true;
                    }
                    if (0 != section_color()) {
                        return true;
                    }
                }
                //検索キー群の修正
                if (data_key_cnt == now_cnt && z.equal(now_kind_s, "DATA") && (z.equal(((ic_data)data_a[0]).data_s, "2") || (((ic_data)data_a[0]).data_s == "" && control_ix[C_2] == 0)) &&
                    control_ix[C_2_KEY] == 0 && table_s != "" && !z.equal(((ic_data)now_a[now_cnt]).mark2_c, 'O', 'N')) {
                    if (0 != z.sql_o.sql_same(sql_select("Z_CANCEL", 0))) {
                        z.sw_err = z.SW_ERROR;
                    } else if (z.db_record_cnt != 0 && z.equal((string)z.sql_o.sql_a[0], "")) {
                        // z.lang_a entries carry a one-character prefix, which Substring(1) drops
                        // for display; ST_INPUT reads that prefix as well.
                        z.err_s = ((string)z.lang_a[z.txt_ng_find]).Substring(1);
                        z.sw_err = z.SW_ERROR;
                    }
                }
                step = ST_ERROR;
                continue;

            case ST_ERROR:
                //エラー通知処理
                if (z.equal(z.sw_err, z.SW_ERROR)) {
                    skip_cnt = -1;
                    if (-1 != keyboard_cnt) {
                        step = ST_KEYBOARD;
                        continue;
                    }
                    if (z.equal(program_s, "INPUT") && z.equal(now_kind_s, "DATA")) {
                        step = ST_CANCEL;
                        continue;
                    }
                    z.sw_err = z.SW_ABORT;
                }
                //終了検知
                if (!z.equal(z.sw_err, z.SW_OFF) || -1 != z.sw_program) {
                    z.sw_exit = 0;
                    return true;
                }
                //命令文挿入処理
                if (0 <= z.sw_program && z.sw_program != z.program_list_o.a.Count) return false;
                //次へ進む準備（カウンタ設定）
                step = ST_NEXT;
                // START and DATA both walk data_a, so moving from the START choice into DATA only
                // changes now_kind_s and now_cnt.
                if (z.equal(now_kind_s, "START")) {                    //項目０
                    keyboard_cnt = -1;
                    //検索条件入力フラグが入っていれば処理入力へ飛ばす
                    if (z.equal(((ic_data)data_a[0]).data_s, "2", "3")) {
                        if (0 != sw_y_scroll) {
                            // The scroll bar is collapsed while away from the record list;
                            // ST_RESTART restores y_largechange and y_maximum.
                            z.sc_o.ybar_o.LargeChange = 1;
                            z.sc_o.ybar_o.Maximum = 0;
                        }
                        now_kind_s = "DATA";
                        if (0 == z.sw_exit)
                            now_cnt++;
                        else now_cnt = exit_cnt;
                        keyboard_start_cnt = -1;
                    } else if (z.equal(((ic_data)data_a[0]).data_s, "1")) {
                        data_save("DATA");
                        if (0 != sw_y_scroll) {
                            z.sc_o.ybar_o.LargeChange = 1;
                            z.sc_o.ybar_o.Maximum = 0;
                        }
                        // Choice 1 skips DATA input and goes to the judge item, which offers only
                        // option 1.
                        now_a = etc_a; now_kind_s = "JUDGE"; line = 0; column = 0;
                        now_o = (ic_data)etc_a[JUDGE];
                        now_cnt = JUDGE;
                        now_o.check2_s = "1," + z.lang_find("STOP_1");
                        now_o.data_s = "";
                        display(0);
                    }
                    z.sw_exit = 0;
                } else if (0 == z.sw_exit) {
                    now_cnt++;
                } else if (1 == z.sw_exit) { //Incl指定
                    if (now_cnt == exit_cnt) i_keys_o = Keys.None;
                    now_cnt = exit_cnt;
                    z.sw_exit = 0;
                } else if (2 == z.sw_exit) { //まわりの終了後実施
                    now_cnt = exit_cnt;
                    z.sw_exit = 0;
                    step = ST_ENTER;
                } else if (3 == z.sw_exit) { //現位置から実施
                    now_cnt = exit_cnt;
                }
                continue;

            case ST_NEXT:
                stop_b = false;
                // Runs only when the cursor has passed the end of its list.
                while (now_cnt >= now_a.Count) {
                    //検索後のワークを飛ばして処理へ移る
                    if (!(z.equal(now_kind_s, "DATA") && z.equal(program_s, "NOT") && "" != table_s) || !z.equal(control_ix[C_PROGRAM], 0)) {
                        stop_b = true;
                        break;
                    }
                    now_a = etc_a; now_kind_s = "JUDGE"; line = 0; column = 0;
                    now_o = (ic_data)etc_a[JUDGE];
                    now_cnt = JUDGE;
                    // The judge defaults to the first enabled option in the order 2, 3, 1, and
                    // data_a[0] is set to match; with none enabled the choice is cleared.
                    if (z.equal(control_ix[C_2], 0)) {
                        now_o.check2_s = "2," + z.lang_find("STOP_2");
                        ((ic_data)data_a[0]).data_s = "2";
                    } else if (z.equal(control_ix[C_3], 0)) {
                        now_o.check2_s = "3," + z.lang_find("STOP_3");
                        ((ic_data)data_a[0]).data_s = "3";
                    } else if (z.equal(control_ix[C_1], 0)) {
                        now_o.check2_s = "1," + z.lang_find("STOP_1");
                        ((ic_data)data_a[0]).data_s = "1";
                    } else
                        ((ic_data)data_a[0]).data_s = "";
                    now_o.data_s = "";
                    // With C_JUDGE set, the judge item is not shown and processing goes on as if
                    // it had been passed.
                    if (!z.equal(control_ix[C_JUDGE], 0)) {
                        stop_b = true;
                        break;
                    }
                    display(0);
                }
                if (!stop_b) {
                    step = ST_INPUT;
                    continue;
                }
                //判断／確認／終了処理でプログラム取得がＴＲＵＥはプログラム実行
                if (z.equal(now_kind_s, "JUDGE", "DATA") && !z.equal(program_s, "OUTPUT")) {
                    rc = 0;
                    if (z.equal(now_kind_s, "JUDGE"))
                        display("", 2, 1, 2, 'N');
                    // With C_PROGRAM_TEST set and both modes REAL, the program first runs once in
                    // TEST mode, and REAL is restored afterwards.
                    if (!z.equal(control_ix[C_PROGRAM_TEST], 0) && "REAL" == z.test_s && "REAL" == z.real_test_s) {
                        z.real_test_s = "TEST";
                        rc = program(1);
                        z.real_test_s = "REAL";
                        if (z.SW_OFF != rc) {
                            if (z.SW_ABORT == z.sw_err) return true;
                        }
                    }
                    // The real run happens only if the test run returned 0; a non-aborting failure
                    // is turned into SW_ERROR if no error was set yet.
                    if (0 == rc) if (0 != program(control_ix[C_PROGRAM_ERROR])) {
                        if (z.SW_ABORT == z.sw_err) return true;
                        if (z.equal(z.sw_err, z.SW_OFF)) z.sw_err = z.SW_ERROR;
                    }
                    if (z.equal(z.program_c, 'J')) z.sw_use_job = 1;   //ジョブへ更新権限を与える
                    ((ic_data)data_a[0]).data_s = "";
                    //INPUTプログラムは入力した後スタートへ戻る
                    if (z.equal(program_s, "INPUT")) {
                        step = ST_RESTART;
                        continue;
                    }
                    //プログラム実行後子プログラム呼出へ進まないスイッチONなら終了する、Data_Start(ワーク１からの処理)
                    if (0 != sw_program_next) {
                        z.sw_program = -2;
                        now_cnt = data_start;
                        return true;
                    }
                    if (-1 == data_input_end_cnt) {
                        z.sw_program = z.program_list_o.a.Count - 1;
                        return true;
                    }
                    begin_data();
                    data_save("DATA");
                    step = ST_INPUT;
                    continue;
                }
                //パスワード／プログラムＮＯ入力終了時
                if (z.equal(now_kind_s, "PASSWORD")) {
                    // A rejected password returns to the person item; an accepted one ends the
                    // call after begin2.
                    if (!password(0)) {
                        now_cnt = PERSON;
                        step = ST_INPUT;
                        continue;
                    }
                    begin2();
                    return true;
                }
                //設定入力でキー入力有りの時	SQL実行
                if (z.equal(now_kind_s, "SET") && Keys.None != i_keys_o) {
                    if (!run_sql()) if (z.SW_ABORT == z.sw_err) return true;
                    if (z.equal(z.program_c, 'J')) z.sw_use_job = 1;   //ジョブへ更新権限を与える
                    begin_set(set_start);
                    i_keys_o = Keys.None;
                    step = ST_INPUT;
                    continue;
                }
                // Otherwise the cursor returns to the first setting item.
                now_cnt = set_start;
                step = ST_NO_KEY;
                continue;

            case ST_CANCEL:
                data_cancel("DATA");
                step = ST_RESTART;
                continue;

            // Back to the START choice on data_a item 0, with the scroll bar values restored that
            // were collapsed on leaving START.
            case ST_RESTART:
                now_kind_s = "START";
                now_a = data_a;
                now_cnt = 0;
                if (0 != sw_y_scroll) {
                    z.sc_o.ybar_o.LargeChange = y_largechange;
                    z.sc_o.ybar_o.Maximum = y_maximum;
                }
                step = ST_LINE;
                continue;

            // Drops settings input and returns to START in line mode, offering option 0 when C_0
            // is set.
            case ST_SET_START:
                data_cancel("SET");
                now_kind_s = "START";
                now_a = data_a;
                now_cnt = 0;
                if (0 != control_ix[C_0]) {
                    ((ic_data)now_a[0]).check2_s = "0," + z.lang_find("START_0");
                }
                page_s = "LINE";
                step = ST_LINE;
                continue;

            case ST_LINE:
                set_line_column();
                step = ST_NO_KEY;
                continue;

            case ST_NO_KEY:
                // Clearing the key makes ST_INPUT stop and wait instead of treating the key as an
                // advance.
                i_keys_o = Keys.None;
                step = ST_INPUT;
                continue;

            // Returns to the item that last took keyboard input after an error; Down is turned
            // into Tab there.
            case ST_KEYBOARD:
                z.sw_exit = 0;
                now_cnt = keyboard_cnt;
                sw_caret_keep = i_sw;
                if (Keys.Down == i_keys_o) i_keys_o = Keys.Tab;
                step = ST_INPUT;
                continue;

            case ST_INPUT:
                now_o = (ic_data)now_a[now_cnt];
                z.trace(0, "*=*=*(" + now_kind_s + "=" + now_o.name_s + ")*=*=*");
                z.x_s = z.@alias(ref tx_s, ref tx_x, ref tx_y, ref tx_r, now_o);
                z.set_s = z.equal(now_kind_s, "SET") ? "S" : "";
                // Items whose mark2_c is not ' ', '!' or '/' take no input and are processed at
                // once, unless sw_exit is 3.
                if (' ' != ((ic_data)now_a[now_cnt]).mark2_c && '!' != ((ic_data)now_a[now_cnt]).mark2_c &&
                    '/' != ((ic_data)now_a[now_cnt]).mark2_c && 3 != z.sw_exit) {
                    step = ST_ENTER;
                    continue;
                }
                // K-marked items are skipped when the choice is 3: with no error, ST_ERROR simply
                // steps on.
                if ('K' == ((ic_data)now_a[now_cnt]).mark1_c && z.equal(((ic_data)data_a[0]).data_s, "3")) {
                    step = ST_ERROR;
                    continue;
                }
                // '/' items do not move on with Down.
                if ('/' == now_o.mark2_c && Keys.Down == i_keys_o) i_keys_o = Keys.None;
                display_msg(1);
                // Stores the previous input item only when moving forward, so Left can go back to
                // it.
                if (keyboard_cnt < now_cnt) now_o.left_cnt = keyboard_cnt;
                if (z.equal(keyboard_start_cnt, -1)) keyboard_start_cnt = now_cnt;
                keyboard_cnt = now_cnt;
                z.sw_err = z.SW_OFF;
                if (0 != z.sw_exit) {
                    now_cnt = exit_cnt;
                    z.sw_exit = 0;
                    step = ST_ENTER;
                    continue;
                }
                // In mode 2 the scroll bar follows the page, clamped to 0..Maximum; e.g. page_now
                // 3, line_occurs 10, line_now 4 gives 23.
                if (z.equal(sw_y_scroll, 2)) {                       //スクロールバーにて動かす
                    a = (page_now - 1) * line_occurs + line_now - 1;
                    if (0 > a) a = 0;                             //現在位置修正
                    else if (z.sc_o.ybar_o.Maximum < a) a = z.sc_o.ybar_o.Maximum;
                    z.sc_o.ybar_o.Value = a;
                }
                display_page();                                 //ページ／行数表示
                if (-1 != sw_msg) {
                    // In INPUT programs the message is stored per record in msg_a and painted on
                    // that record's row; other programs show it on the status line.
                    if (z.equal(program_s, "INPUT")) {
                        msg_a[record_cnt] = sw_msg;
                        display(((string)z.lang_a[sw_msg]).Substring(1), line + ((ic_data)data_a[0]).line, 1 + column, 10, 'L');
                        sw_msg = -1;
                    } else {
                        msg_data_o.data_s = ((string)z.lang_a[sw_msg]).Substring(1);
                        display_msg(-1);
                        sw_msg = -1;
                    }
                }
                // Builds the START option list for the current record. Options 0, 1 and 3 appear
                // only when msg_a holds -2 or a message prefixed '2'; option 2 appears whenever
                // C_2 is 0. E.g. C_0 = 1 with the others 0 and msg -2 gives 0,1,2,3. s supplies
                // the comma separators, and with no msg_a entry the list stays empty.
                if (z.equal(now_kind_s, "START") && z.equal(program_s, "INPUT")) {   //実行オプション追加選択
                    now_o.check2_s = "";
                    s = "";
                    if (msg_a.Count > record_cnt) {
                        if ((int)msg_a[record_cnt] == -2 || ((int)msg_a[record_cnt] > -1 && '2' == ((string)z.lang_a[(int)msg_a[record_cnt]])[0])) {
                            if (0 != control_ix[C_0]) {
                                now_o.check2_s += "0," + z.lang_find("START_0");
                                s = ",";
                            }
                            if (0 == control_ix[C_1]) {
                                now_o.check2_s += s + "1," + z.lang_find("START_1");
                                s = ",";
                            }
                        }
                        if (0 == control_ix[C_2]) {
                            now_o.check2_s += s + "2," + z.lang_find("START_2");
                            s = ",";
                        }
                        if (((int)msg_a[record_cnt] == -2 || ((int)msg_a[record_cnt] > -1 && '2' == ((string)z.lang_a[(int)msg_a[record_cnt]])[0])) && 0 == control_ix[C_3]) {
                            now_o.check2_s += s + "3," + z.lang_find("START_3");
                            s = ",";
                        }
                    }
                }
                //リスト表示
                if (z.equal(z.listbox_o.listbox(line, column, i_keys_o), 9)) z.sw_err = z.SW_ON;
                keyboard_o.keyboard(now_o, line, column, 0, sw_caret_keep, now_kind_s);          //キーボード編集処理 0:通常 1:強制
                z.sc_o.scroll();   //スクロール情報表示
                // Precedence: DATA with Down, or Enter on SET/START or on the first DATA item of a
                // NOT program, or a pending skip, or an exit request.
                if ((z.equal(now_kind_s, "DATA") && Keys.Down == i_keys_o) ||
                    (z.equal(now_kind_s, "SET", "START") ||
                     z.equal(now_kind_s, "DATA") && z.equal(program_s, "NOT") && sw_data_first_b
                    ) && Keys.Enter == i_keys_o ||
                    skip_cnt > now_cnt || 0 != z.sw_exit) {
                    z.sw_exit = 0;
                    // The advance is sent as Tab, except the first DATA item of a NOT program,
                    // which sends Enter.
                    Keys ab = Keys.None;
                    ab = Keys.Tab;
                    //data入力でカーソルが行頭にある場合は、Enterキー単独入力とみなす
                    if (z.equal(now_kind_s, "DATA") && z.equal(program_s, "NOT") & sw_data_first_b) {
                        ab = Keys.Enter;
                        sw_data_first_b = false;
                        keyboard_o.caret(0);        //キャレット表示中なら消しておく
                        z.sc_o.Refresh();
                    }
                    // An open listbox handles the key itself; when it declines, it is repainted if
                    // no error is set, and the call ends.
                    if (0 != z.listbox_o.sw) {
                        if (!z.listbox_o.key_down(i_keys_o)) {
                            if (z.equal(z.sw_err, z.SW_OFF)) z.listbox_o.listbox(line, column, Keys.None);
                            skip_cnt = -1;
                            return true;
                        }
                    } else if (0 != keyboard_o.key_down(ab, false, false)) {
                        skip_cnt = -1;
                        return true;
                    }
                    // After the advance key is accepted, the new item is repainted and processed.
                    display(2);
                    step = ST_ENTER;
                    continue;
                }
                if (z.equal(now_kind_s, "DATA")) sw_data_first_b = false;
                skip_cnt = -1;
                if (0 != z.sw_exit) {
                    z.sw_exit = 0;
                    step = ST_ENTER;
                    continue;
                }
                // Waits at this input item for the next key.
                return false;
            }
        }
    }
    //明細行のページ／行数を表示する
    public void display_page() {
        string s = "";
        z.edit(ref s, now_o.check1_s);
        msg_data_o.org_brush_o = z.brush('N');
        // A zero length2 and a blank type2_c are left out, while the commas around length2 remain.
        msg_data_o.data_s="{"+("" != page_s?(page_s + " " + page_now + "(" + line_now + ")/" + page_max + " " + record_cnt + "/" + record_max):"")+
            "}{"+now_o.length1+","+(z.equal(now_o.length2,0) ? "" : now_o.length2.ToString()) +
            ","+now_o.type1_s+(' ' == now_o.type2_c ? "" : "," + now_o.type2_c)+"}{"+s+"}"+now_o.title_s;
        display(0, msg_data_o, 3, 1);
    }
    //カラー以外
    public void display(int i_edit,ic_data i_data_o,string i_kind_s)
    {
        display(i_edit, i_data_o, z.equal(i_kind_s, "DATA", "START") ? line : 0, z.equal(i_kind_s, "DATA", "START") ? column : 0);
    }
    /// <summary>
    /// Queues the text with the current font and the brush chosen by the color character, to be
    /// painted later.
    /// </summary>
    public void display(string i_s, int i_line,int i_column,int i_length0, char i_color_c) {
        paint_list_o.add(i_s, i_line,i_column,i_length0, z.font_s, z.font_o, z.brush(i_color_c), z);
    }
    /// <summary>
    /// Repaints the current item at the current line and column.
    /// </summary>
    public void display(int i_edit) {
        display(i_edit, now_o, line, column);
    }
}
