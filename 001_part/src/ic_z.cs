/*
 * Holds the shared state and helper routines of a script-driven program that runs jobs against a
 * database, draws text on a fixed character grid and can also write a CGI page. Construction reads
 * the version, machine and command-line details, creates the SQL and socket helpers, sets the
 * default font and builds an eleven-brush palette; the two-argument constructor also binds the
 * screen object and the form and creates the writer for the window file. lang loads the message
 * file and its required keys, and read_program fills program_a, for a job through job_program's
 * menu lookup and the UNION query it builds. Most helpers build SQL text, split or format strings,
 * compute check digits or count display columns, and many report failure through the shared err_s
 * field and the SW_OFF/SW_ERROR/SW_ABORT codes. Time-table rows go through a second SQL object, so
 * the script's own connection, error text and record count are left as they were.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

public class ic_z {
  public string VERSION_S;
  /// <summary>
  /// Script command keywords; the number in each trailing comment is that entry's index in this
  /// array.
  /// </summary>
  public readonly string[] command_sx = {
    "BACK",         //command#  0 バック
    "BAT_SERVER",   //command#  1 サーバでバッチ処理
    "BEEP",         //command#  2 BEEP
    "COMMAND",      //command#  3 システム・コマンド
    "COMPUTE",      //command#  4 数値計算
    "COMPUTE_CUT",  //command#  5 数値計算 切捨て
    "COPY_FILE",    //command#  6 ファイルコピー
    "COPY_TABLE",   //command#  7 テーブル全体をコピー
    "CREATE_INDEX", //command#  8 インデックス作成
    "CREATE_OBJECT",//command#  9 オブジェクト作成
    "CREATE_TABLE", //command# 10 テーブル作成
    "CREATE_TABLE1",//command# 11 ユーザID指定 テーブル作成
    "CREATE_TABLE2",//command# 12 ユーザID指定 テーブル作成(空)
    "DIR",          //command# 13 非同期 ディレクトリ処理
    "DIR_NEXT",     //command# 14 非同期 ディレクトリ処理
    "DIR_DIR",      //command# 15 非同期 ディレクトリ処理(ディレクトリのみ
    "DIR_DIR_NEXT", //command# 16 非同期 ディレクトリ処理(ディレクトリのみ
    "DROP_INDEX",   //command# 17 インデックス削除
    "DROP_OBJECT",  //command# 18 オブジェクト削除
    "DROP_TABLE",   //command# 19 テーブル削除
    "ERASE_FILE",   //command# 20 ファイル削除
    "ERROR",        //command# 21 エラー処理
    "EXE",          //command# 22 他のエクゼキュータ実行
    "EXE_I",        //command# 23  Iエクゼキュータ T=>J,L=>l[ひらがな]へ、$一致=>raw
    "EXE_WAIT",     //command# 24  Iエクゼキュータ T=>J,L=>l[ひらがな] 待ち
    "EXIT",         //command# 25 $WINDOW02$ ノーマル終了
    "EXIT2",        //command# 26 $WINDOW02$ Cancel終了
    "EXIT3",        //command# 27 $WINDOW03$ Cancel終了
    "EXPORT",       //command# 28 テーブル取出し
    "IMPORT",       //command# 29 テーブル取込み
    "SQL_FILE",     //command# 30 SQLファイル実行
    "SQL_FILE2",    //command# 31 SQLファイル実行2(エラー停止しない)
    "GRANT",        //command# 32 テーブルにPUBLIC権限を付ける
    "GRANT_PERMISSION",     //command# 33
    "REVOKE_PERMISSION",    //command# 34
    "IF",           //command# 35 if文
    "IF_FILE",      //command# 36 if文 ファイルの存在
    "IF_TABLE",     //command# 37 if文 テーブルの存在
    "INSERT",       //command# 38 レコードを入れる
    "INSERT_FILE",  //command# 39 コピーファイルを作る
    "JUMP",         //command# 40 IF1が真ならJUMPする
    "MESSAGE",      //command# 41 SQLの結果を見てメッセージを出す
    "LINK_SET",     //command# 42 リンクを指定する $WINDOW02$
    "NOP",          //command# 43 NO OPERATION
    "PROGRAM",      //command# 44 次に実行するプログラム名を指定する $PROGRAM$
    "OUTPUT",       //command# 45 データを出力する
    "OUTPUT_CLEAR",  //command# 46 OUTPUT後、
    "PROGRAM",      //command# 47 次に実行するプログラム名を指定する　バッチ用 $PROGRAM$
    "READ1_OPEN",   //command# 48 a番目読み込みをオープンする
    "READ2_OPEN",   //command# 49 b番目読み込みをオープンする
    "READ1_NEXT",   //command# 50 a番目からファイル読み込む
    "READ2_NEXT",   //command# 51 b番目からファイル読み込む
    "READ1_CLOSE",  //command# 52 a番目読み込みをクローズする
    "READ2_CLOSE",  //command# 53 b番目読み込みをクローズする
    "RECEIVE",      //command# 54 ソケットから受信
    "RECEIVE_BEEP", //command# 55 ソケットから受信(ｉ終了時ビープ)
    "REPLACE_ALL",          //command# 56 文字列置換
    "REPLACE_ALL2",         //command# 57 文字列置換(FOOT行も置換)
    "REPLACE_PART",         //command# 58 重複する明細行を統合する
    "REPLACE_PART_ADD",     //command# 59 USER_DEFINEに追加する
    "REPLACE_PART_CHANGE",  //command# 60 USER_DEFINEを変更する
    "REPLACE_PART_CANCEL",  //command# 61 USER_DEFINEをキャンセルする
    "SERVER_BAT",   //command# 62 サーバでバッチ処理
    "SEND",         //command# 63 改行したデータを送信
    "SERVER_BAT",   //command# 64 サーバでバッチ処理
    "SERVER_GET",   //command# 65 サーバからファイルをゲット
    "SERVER_PUT",   //command# 66 サーバへファイルを送る
    "SET",          //command# 67 カウンターを決める
    "SET_DICTIONARY", //command# 68 _I_D_TABLEの作り替え
    "SET_TABLE",    //command# 69 _I_S_TABLEの作り替え
    "SLEEP",        //command# 70
    "SMTP",         //command# 71 メール送信
    "SMTP_MAIL",    //command# 72 メール送信
    "SPLIT_CHAR",   //command# 73 文字列分割 文字
    "SPLIT_FORM",   //command# 74 文字列分割 形式
    "SQL",          //command# 75 オンラインのみSQL文実行
    "SQL_REAL_TEST",//command# 76 本番テスト両方のSQL文実行
    "SQL_SET",      //command# 77 オンラインのみSQLのパラメータ指定
    "SQL1",         //command# 78 SQL文実行結果をoutput_ax[0]へ
    "SQL2",         //command# 79 SQL文実行結果をoutput_ax[1]へ
    "SQL1_NEXT",    //command# 80 SQL文実行結果をoutput_ax[0]へ 前回NEXT
    "SQL2_NEXT",    //command# 81 SQL文実行結果をoutput_ax[1]へ 前回NEXT
    "SQL1_FIRST",   //command# 82 SQL文実行結果をoutput_ax[0]へ 先頭から出力
    "SQL2_FIRST",   //command# 83 SQL文実行結果をoutput_ax[1]へ 先頭から出力
    "TIMER",        //command# 84 タイマー
    "TIMER_BEEP",   //command# 85 タイマー
    "WRITE1_OPEN",  //command# 86 WRITE1_OPEN
    "WRITE2_OPEN",  //command# 87 WRITE2_OPEN
    "WRITE1",       //command# 88 output_a
    "WRITE2",       //command# 89 output_a
    "WRITE1_CLOSE", //command# 90 WRITE1_CLOSE
    "WRITE2_CLOSE", //command# 91 WRITE2_CLOSE
  };
  public string IV_S;
  public string SERVICE_NAME_S;
  public readonly int SERVICE_PORT_NO=65432;
  public string[] parameter_sx;
  public string prog_s;   //program
  public string prog_save_s;
  public string computer_s;
  /// <summary>
  /// Grid size that the two-argument constructor gives the form: 80 columns by 25 rows, copied into
  /// form_x_desktop and form_y_desktop.
  /// </summary>
  public readonly int X_MAX=80;
  public readonly int Y_MAX=25;
  public char head_c='N';
  public string os_drive_s;
  public string os_ver_s;
  /// <summary>
  /// Codes for sql_close; set_db closes the current SQL connection with COMMIT.
  /// </summary>
  public readonly int COMMIT=0;
  public readonly int ROLLBACK=1;
  public readonly int SECURITY_ADMIN=5;
  public readonly int SECURITY_ON=1;
  public readonly int SECURITY_OFF=0;
  /// <summary>
  /// CGI page state: 0 means no CGI output, 1 means the head is open but the body is not, and 2
  /// means cgi_body has already written the body tag.
  /// </summary>
  public int sw_cgi=0;
  public string cgi_info_s="";
  public string cgi_info_begin_s="";
  public string cgi_info_job_s="";
  public string cgi_info_end_s="";
  public string inp_out_s="INP";
  public string receive_lang_s="";
  public string receive_system_s="";
  public string receive_job_s="";
  public string receive_person_s="";
  public string receive_computer_name_s="";
  public string receive_s="";
  public string receive_sw_s="0";
  public ic_program_list program_list_o;
  public ic_program program_o;
  public ic_sql sql_o;
  /// <summary>
  /// Second SQL object used only by time_sql; it is created on first use so that time rows never
  /// share the script's connection.
  /// </summary>
  private ic_sql time_sql_o;
  public ic_sc sc_o;
  public ic_form form_o;
  /// <summary>
  /// Two field definitions for person and password; lang sets their column positions from the
  /// widths of the PERSON and PASSWORD labels.
  /// </summary>
  public ArrayList security_a=new ArrayList();
  /// <summary>
  /// Separator joined into every path built here, for example the BIN, MESSAGE and server folders.
  /// </summary>
  public readonly string DIR_S="/";
  /// <summary>
  /// Letter appended to the language file name and to the menu executable name in server_halt_exe.
  /// </summary>
  public readonly string OS_S="U";
  public readonly string RM_S="RM";
  public bool sw_click_b=false;
  public int sw_program=-1;
  public int sw_exe=0;
  public int prog=0;
  public int sw_setup=0;
  public int sw_mouse=-1;
  public int sw_security=0;
  public int sw_job_use=0;
  public int sw_return_sql=0;
  public int scroll_x_now=0;
  public int x_now=0;
  public int scroll_y_now=0;
  public int y_now=0;
  public int timer=0;
  public int sw_beep=0;
  public int sw_beep_udp=0;
  public int sql_limit=0;
  public int sql_count_123=0;
  public int split_count=0;
  public int timeout_connect=30;
  public int timeout_sql=600;
  public string path_s="";
  public string setup_s="";
  /// <summary>
  /// Job code of at least ten characters; job_program cuts it into parts of 4, 2, 2 and 2
  /// characters for the menu lookup.
  /// </summary>
  public string job_s="ZZZZ000000";
  public string hh_s="";
  public string mm_s="";
  public string jobg_job_s="";
  public string jobg_begin_time_s="";
  public string jobg_begin_job_s="";
  public string jobg_begin_menu_s="";
  public string begin_time_s="";
  public string end_time_s="";
  /// <summary>
  /// While this stays "ZZZZ", menu_check skips its permission and security-level tests.
  /// </summary>
  public string menu_permission_s="ZZZZ";
  public string lang_s="JA";
  public string lang_system_s="";
  public string real_test_s="REAL";
  /// <summary>
  /// "REAL" makes job_program require ZZZZ_TEST=' ' and lets error_log write to the error table;
  /// "TEST" makes use_job skip its counting.
  /// </summary>
  public string test_s="REAL";
  public string server_name_s="";
  public string system_s="";
  public string system_name_s="";
  public string db_s="";
  public string err_s="";
  public string err2_s="";
  public string err3_s="";
  public string scroll_s="";
  /// <summary>
  /// Trace file; trace writes its first line with mode OT and every later line with mode ADD.
  /// </summary>
  public string trace_s="_TRACE.TXT";
  public string trace_add_s="OT";
  /// <summary>
  /// "1" traces every call of trace, "0" traces only calls made with SW_ON, and any other value
  /// traces nothing.
  /// </summary>
  public string sw_trace_s="";
  public string exe_name_s="";
  public string exe_option_s="";
  /// <summary>
  /// Prefixed to exe_option_s by option and passed to the halt run in server_halt_exe.
  /// </summary>
  public string exe_param_s="30/600";
  public string exe_path_s="";
  public string password_s="";
  public string job_name_s="";
  public string title_s="";
  public string menu_kind_s="INPUT";
  public string password_check_s="ng";
  public string password64_check_s="NG";
  public string db_soft_s="";
  public string password_test_s="";
  public string password_real_s="";
  public string menu_security_s="A";
  public string password_link_s="";
  public string instance_s="";
  public string registry_key_s="";
  public string x_s="";
  public string set_s="";
  public string trim_s="";
  public string db_error_s="";
  public string registry_s="";
  public string permission_s="";
  public string person_s=" ";
  public string person_name_s="";
  public string sql_s="";
  public string sql_program_s="";
  /// <summary>
  /// Date order used by datetime_edit: "Y" puts the year first, "M" puts the month first, and any
  /// other value puts the day first; date_sep_s is the separator for mode 1.
  /// </summary>
  public string date_ymd_s="Y";
  public string date_sep_s="-";
  /// <summary>
  /// The check2 strings are comma-separated pairs of a check code and its label; an empty first
  /// code marks the default entry.
  /// </summary>
  public readonly string check2_type1_decimal_s=
          "+,{Numeric}.[0-9],-,{Numeric}-.[0-9]";
  public readonly string check2_type2_decimal_s=
          ",Normal,C,No Comma,Z,Display 0";
  public readonly string check2_type1_nchar_s=
          "/,All,*,All+IME,!,Full All,N,Name[0-9A-Z_(Japanese)],"+
          ":,File Name(Japanese),J,Japanese Only";
  /// <summary>
  /// Type codes whose SQL literals get the national-character prefix from sql_nchar; type2_nchar_s
  /// does the same for the second type code.
  /// </summary>
  public readonly string type1_nchar_s="/*!N:J";
  public readonly string check2_type1_char_s=
          ",Default(ASCII)[^`~{}]],9,[0-9],A,[0-9A-Z],B,BarCode39,"+
          "C,[0-9A-Z] or -,D,Date(8),H,ASCII ALL,I,File Name,M,Name[0-9A-Z_],"+
          "S,String(ASCII)[^`~{}]],"+
          "T,DateTime(17),U,Upper(ASCII)[^ `~{}]],V,(ASCII)[^ ],Z,[A-Z]";
  public readonly string check2_type1_float_s=
          "F,Float";
  public readonly string check2_type1_int_s=
          "+,{Numeric}[0-9],-,{Numeric}-[0-9]";
  public readonly string check2_type1_datetime_s=
          "E,DateTime";
  public readonly string check2_type2_nchar_s=
          ",Normal,I,[^IO],L,[a-z],K,Kana,*,Display *,X,[^{}]";
  public readonly string type2_nchar_s="K";
  public readonly string check2_type2_char_s=
          ",Normal,I,[^IO],L,[a-z],*,Display *,X,[^{}]";
  public string begin_program_s="NOT";
  public string page_sw_s="";
  public char prog_c=' ';
  public int db_record_cnt=0;
  public int db_column_cnt=0;
  public int db_affected_cnt=0;
  public int db_cancel=-1;
  /// <summary>
  /// Named values as ic_data; common_set updates an entry by name or appends one, and
  /// common_counter configures index 0.
  /// </summary>
  public ArrayList common_a=new ArrayList();
  /// <summary>
  /// fix_a and sw_a are filled by init_fix and init_sw through select_etc, with "@" and "%" as the
  /// respective selectors.
  /// </summary>
  public ArrayList fix_a=new ArrayList();
  public ArrayList sw_a=new ArrayList();
  public ic_db db_o=new ic_db();
  public ArrayList person_a=new ArrayList();
  public ArrayList lang_a=new ArrayList();
  public ArrayList lang_name_a=new ArrayList();
  public ArrayList program_a=new ArrayList();
  public ArrayList program_name_a=new ArrayList();
  public char program_c='M';  //program_kind=M(ainu) J(OB)
  public int sw_err=0;
  public int sw_exit=0;
  public int sw_use_job=0;
  private int rc=0;
  /// <summary>
  /// Two-digit window number claimed by window_begin.
  /// </summary>
  public string window_s="00";
  public string pass_date_s="";
  public ic_socket socket_o=null;
  /// <summary>
  /// Character kinds returned by kind_code; form_length turns them into display columns: UNION 0,
  /// HALF 1, FULL 2, KANA 1 and SURROGATE 2.
  /// </summary>
  public readonly int UNION=0;
  public readonly int HALF=1;
  public readonly int FULL=2;
  public readonly int KANA=3;
  public readonly int SURROGATE=4;
  public bool sw_on_listbox_b=false;//f.mouseがリストボックスにあるか
  public ic_paint mouse_paint_o=null;
  /// <summary>
  /// Starts at FOCUS_START (-2); the FOCUS_ constants below are the values it can take.
  /// </summary>
  public int sw_focus=-2;
  public readonly int FOCUS_START=-2;
  public readonly int FOCUS_OFF=-1;
  public readonly int FOCUS_OFF_TO_ON=0;
  public readonly int FOCUS_ON_TO_ON=1;
  public readonly int FOCUS_MOUSE_MOVE=2;
  /// <summary>
  /// Return codes shared by most methods here: SW_OFF means success, SW_ERROR means failure with
  /// err_s set, and SW_ABORT means the input could not be used at all.
  /// </summary>
  public readonly int SW_OFF=0;
  public readonly int SW_ON=1;
  public readonly int SW_ERROR=5;
  public readonly int SW_ABORT=9;
  public int font_height;     //@PITCH 14 -> WEIGHT
  public int x_font;          //@PITCH 14 16   -> X_FONT 8
  public int y_font;          //@PITCH 14 28   -> Y_FONT 14
  public int font_org_i=12;
  public int form_x_desktop;  //@PITCH 14 16  x=> size_x/x_font*2
  public int form_y_desktop;  //@PITCH 14 28  y=> size_y/x_font*2
  public int sw_keyboard=0;
  public int sw_on_keyboard=0;
  /// <summary>
  /// The txt_ fields hold indexes into lang_a for required message keys; lang sets them and fails
  /// when any key is missing.
  /// </summary>
  public int txt_start_0;
  public int txt_start_1;
  public int txt_start_2;
  public int txt_start_3;
  public int txt_xx_1=0;
  public int txt_ok_0=0;
  public int txt_ok_1=0;
  public int txt_ok_2=0;
  public int txt_ok_3=0;
  public int txt_ng_1=0;
  public int txt_xx_none=0;
  public int txt_ng_none=0;
  public int txt_ng_same=0;
  public int txt_ng_xxxx=0;
  public int txt_ng_find=0;
  public int txt_ng_data=0;
  public int txt_person=0;
  public int txt_person_cnt=0;
  public int txt_password=0;
  public int txt_password_cnt=0;
  public int txt_run=0;
  public int txt_not_found=0;
  public string text_s="";
  public string time_s="";
  public string font_org_s="MS Gothic";
  public string font_s="MS Gothic";
  public string menu0_s="ZZZZ";
  public string menu1_s="00";
  public string menu2_s="00";
  public string menu3_s="00";
  public Font font_o;
  /// <summary>
  /// Indexes into brush_ox; each one matches the position of its letter in color_s.
  /// </summary>
  public readonly int WHITE=0;
  public readonly int LIGHTGRAY=1;
  public readonly int BACKCOLOR=2;
  public readonly int DARKGRAY=3;
  public readonly int BLACK=4;
  public readonly int YELOW=5;
  public readonly int RED=6;
  public readonly int GREEN=7;
  public readonly int BLUE=8;
  public Brush[] brush_ox;
  public Graphics graphics_o;
  public int db_reacord_cnt=0;
  public int db_attr_cnt=0;
  private ic_write window_write_o;
  private string window_file_s="";
  /// <summary>
  /// One letter per brush index: W=0, L=1, N=2, D=3, X=4, Y=5, R=6, G=7, B=8, E=9, P=10.
  /// </summary>
  private readonly string color_s="WLNDXYRGBEP";
  private StringFormat sf_o;
  /// <summary>
  /// Log file name fixed by the first log_file call, and the write mode for the next line.
  /// </summary>
  private string log_file_s="";
  private string log_add_s="OT";
  public ic_listbox listbox_o;
  /// <summary>
  /// Builds only the shared state; sc_o, form_o and the window writer stay null, so read_program
  /// for menus, title_bar and window_begin need the two-argument constructor.
  /// </summary>
  public ic_z() {
    set();
  }

  //========================================================================
  private void set() {
    // Version text, the "I<major>" prefix used in file and service names, and the machine details
    // are derived first, because paths and SQL built later depend on them.
    VERSION_S = ""+ic_version.version1+"."+ic_version.version2;
    IV_S="I"+ic_version.version1;
    SERVICE_NAME_S=IV_S+"SRVC";
    server_name_s=Environment.MachineName.ToUpper();
    // The SQL-facing computer name replaces '-' with '_'; server_name_s keeps the raw uppercase
    // machine name, which set_password compares against.
    computer_s=server_name_s.Replace('-','_');
    os_drive_s="/home";
    os_ver_s=Environment.OSVersion.ToString();
    // Executable name is the command line up to its first space, with quotes trimmed. For example,
    // a command line of `"app.exe" JA x` gives app.exe; process_i restarts this same name.
    int ba=Environment.CommandLine.IndexOf(' ');
    if (-1==ba) exe_name_s=Environment.CommandLine.Trim('"');
    else exe_name_s=Environment.CommandLine.Substring(0,ba).Trim('"');
    exe_path_s=Environment.CurrentDirectory;
    sql_o=new ic_sql(this);
    socket_o=new ic_socket();
    sf_o=new StringFormat();
    // Default font; lang may replace the face and size through its FONT entry.
    font_o=new Font(font_org_s,(float)font_org_i);
    font_s=font_org_s;
    // Palette of eleven brushes in color_s order; index 2 follows the system control colour and is
    // also the fallback in brush.
    brush_ox=new Brush[11];
    brush_ox[0]=new SolidBrush(Color.FromArgb(255,255,255));
    brush_ox[1]=new SolidBrush(Color.FromArgb(224,224,224));
    brush_ox[2]=new SolidBrush(Color.FromKnownColor(KnownColor.Control));
    brush_ox[3]=new SolidBrush(Color.FromArgb(128,128,128));
    brush_ox[4]=new SolidBrush(Color.FromArgb(0,0,0));
    brush_ox[5]=new SolidBrush(Color.FromArgb(255,255,128));
    brush_ox[6]=new SolidBrush(Color.FromArgb(255,128,192));
    brush_ox[7]=new SolidBrush(Color.FromArgb(128,255,128));
    brush_ox[8]=new SolidBrush(Color.FromArgb(128,192,255));
    brush_ox[9]=new SolidBrush(Color.FromArgb(255,191,127));
    brush_ox[10]=new SolidBrush(Color.FromArgb(192,128,255));
    security_a.Add(new ic_data("ZZZZ_PERSON","","S",2,0,8,8,1,this));
    security_a.Add(new ic_data("ZZZZ_PASSWORD","","S",2,0,16,16,1,this));
  }
  //========================================================================
  public ic_z(ic_sc i_sc_o,ic_form i_form_o) {
    set();
    // Writer that window_begin uses to hold its $WINDOWnn$ file until window_end closes and
    // deletes it.
    window_write_o=new ic_write(this);
    form_x_desktop=X_MAX;form_y_desktop=Y_MAX;
    sc_o=i_sc_o;
    form_o=i_form_o;
  }
  //========================================================================
  public Brush brush(char i_color_c) {
    // Linear lookup of the colour letter in color_s; an unknown letter gets the BACKCOLOR brush.
    // For example, 'R' is at index 6, so it returns brush_ox[6].
    for (int wa=0;color_s.Length>wa;wa++) if (i_color_c==color_s[wa]) return brush_ox[wa];
    return brush_ox[BACKCOLOR];
  }
  //========================================================================
  public string alias(string i_alias_s) {
    // Drops one leading '&' and one trailing '.'. For example, "&T1." gives "T1", and "&" or "."
    // gives "".
    int wa=0;int wd=0;
    if (i_alias_s.StartsWith("&")) wa=1;
    if (i_alias_s.EndsWith("."))  wd=1;
    return i_alias_s.Substring(wa,i_alias_s.Length-wa-wd);
  }
  //========================================================================
  public string set_alias(string i_name_s) {
    // A name without a dot uses the current program's table alias, so program_o must be set;
    // otherwise the part before the first dot is used, minus a leading 'S'. For example, "SA.COL"
    // gives "A" and "B.COL" gives "B".
    string wa=i_name_s;
    string[] wb=wa.Split('.');
    if (1==wb.Length) return program_o.table_alias_s;
    return (wb[0].Trim().StartsWith("S") ? wb[0].Trim().Substring(1) : wb[0].Trim());
  }
  //========================================================================
  public string alias(ref int o_sya,ref int o_at,ref int o_ast,
      ref int o_amp,ic_data i_data_o) {
    int wa;
    // Counts the run of leading @, *, & and # markers (all counters restart at 0) and stops at the
    // first other character. The rest, minus a trailing '.', is the alias. For example, "@@&X."
    // gives at=2, amp=1 and "X". An empty remainder falls back to the data name's prefix.
    for (o_amp=o_at=o_ast=o_sya=0,wa=0;i_data_o.alias_s.Length>wa;wa++) {
      if ('@'==i_data_o.alias_s[wa]) o_at++;
      else if ('*'==i_data_o.alias_s[wa]) o_ast++;
      else if ('&'==i_data_o.alias_s[wa]) o_amp++;
      else if ('#'==i_data_o.alias_s[wa]) o_sya++;
      else break;
    }
    string wd=i_data_o.alias_s.Substring(wa,i_data_o.alias_s.Length-wa
        -(i_data_o.alias_s.EndsWith(".") ? 1 : 0));
    return ("" != wd ? wd : set_alias(i_data_o.name_s) );
  }
  //========================================================================
  public string set_where(ic_data i_data_o) {
    string wa;
    string wd="";
    string wi=i_data_o.data_s;
    // Chooses the comparison for a WHERE term: numeric types (+, -, F) and datetimes (E) use >=,
    // and other types use LIKE with mode "L", which makes sql_data append a trailing %.
    if (equal(i_data_o.type1_s[0],'+','-','F')) {
      wa=">=";
      if ("" == wi) wi="0";
    }
    else if ('E'==i_data_o.type1_s[0]) {
      if (8>wi.Length) wi="17530101";
      if ("I"==db_s) wi=wi.Substring(0,4)+"-"+wi.Substring(4,2)+"-"
          +wi.Substring(6,2)+" 00:00:00";
      wa=">=";
    }
    else {
      wa=" LIKE ";
      wd="L";
    }
    // mark2 'O' forces an exact "=" with no wildcard.
    if ('O'==i_data_o.mark2_c) {
      wa="=";
      wd="";
    }
    if (""!=i_data_o.mark3_s) {
      wa=i_data_o.mark3_s;
      wd="";
    }
    if (equal(i_data_o.mark3_s,"L","I","E")) {
      wa=" LIKE ";
      wd=i_data_o.mark3_s;
    }
    return set_alias_name(i_data_o.name_s)+wa+sql_data(i_data_o,wd);
  }
  public string set_alias_name(string i_name_s) {
    // Like set_alias, but returns alias.column using the last dotted part. For example, "SA.X.COL"
    // gives "A.COL", and "COL" gives "<table alias>.COL".
    string wa=i_name_s;
    string[] wb=wa.Split('.');
    if (1==wb.Length) return program_o.table_alias_s+"."+i_name_s.Trim();
    return (wb[0].Trim().StartsWith("S") ? wb[0].Trim().Substring(1) : wb[0].Trim())
        +"."+wb[wb.Length-1].Trim();
  }
  //========================================================================
  public string check_and(string i_check_s,
      string i_check63_s,string i_check64_s,string i_check65_s,string i_check66_s) {
    // Joins the four condition fragments, dropping the first one for LISTBOX21, LISTBOX22 and
    // SECTION2. For example, fragments "", "A=1", "", "" give " AND(A=1)", and all-empty fragments
    // give "".
    string wa=(( equal(i_check_s,"LISTBOX21","LISTBOX22","SECTION2")
        ? "" : i_check63_s)+i_check64_s+i_check65_s+i_check66_s).Trim();
    return ""==wa ? "" : " AND("+wa+")" ;
  }
  //========================================================================
  public void beep() {
    System.Media.SystemSounds.Beep.Play();
  }
  //========================================================================
  public int change_dir(string i_s) {
    // On failure the directory is named in err_s and SW_ERROR is returned; on success the current
    // directory of the whole process changes.
    try { System.IO.Directory.SetCurrentDirectory(i_s);
    } catch { err_s="CHANGE_DIR{"+i_s+"}";return SW_ERROR;}
    return SW_OFF;
  }
  //========================================================================
  public string code39(string i_s) {
    // Code 39 check character: the sum of each character's index in the 43-symbol set, taken mod
    // 43. For example, "AB" gives 10+11=21, which is 'L'. Any character outside the set gives "",
    // and an empty input gives "0".
    string wa="0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
    int wd;int wi=0;
    foreach (char wj in i_s) {
      if (-1!=(wd=wa.IndexOf(Char.ToUpper(wj)))) wi+=wd;
      else return "";
    }
    if (43<=wi) wi%=43;
    return ""+wa[wi];
  }
  //========================================================================
  public string comma(string i_s) {
    string wa="";
    string wd="";
    // wi becomes the count of integer digits: the part before the last '.', less one for a leading
    // '-'. Commas are added only when there are at least four digits, and the first group holds
    // wi%3 digits (3 when that is 0). For example, "-1234.5" gives wi=4 and a first group of 1, so
    // the result is "-1,234.5".
    int wi=i_s.LastIndexOf('.');
    if (-1==wi) wi=i_s.Length;
    if (1<i_s.Length && '-'==i_s[0]) wi--;
    int wj=(wi-1)/3;
    if (0<wj) {
      wj=wi%3;
      if (0==wj) wj=3;
      for (wd=i_s,wa="",wi=0;wd.Length>wi;wi++) {
        wa+=wd[wi];
        // Counting stops at the last integer digit, so no comma is ever placed before the '.' or
        // inside the fraction; the sign is not counted as a digit.
        if (wi+1==wd.Length || '.'==wd[wi+1]) wj=-1;
        if (-1!=wj && '-'!=wd[wi]) wj--;
        if (0==wj) {wa=wa+",";wj=3;}
      }
    }
    else wa=i_s;
    return wa;
  }
  //========================================================================
  public int command(string i_s) {
    // Runs the text through sh -i -c inside double quotes and waits for it to finish; because it
    // goes through process, any text containing ../ or ..\ is refused before anything starts.
    return process("sh","-i -c \""+i_s+"\"",true);
  }
  //========================================================================
  public bool menu_check(string i_s,int i_sw) {
    // If the permission is not "ZZZZ": mode 1 is refused, and every other mode also needs security
    // level "A". Mode 0 also needs an INPUT menu, and level "X" is always refused. Each refusal
    // names the check in err_s.
    if ("ZZZZ"!=menu_permission_s) {
      if (1==i_sw) {err_s="("+i_s+") _MENU_PERMISSION != 'ZZZZ'";return false;}
      if ("A"!=menu_security_s) {err_s="("+i_s+")_MENU_SECURYTY != 'A'";return false;}
    }
    if (0==i_sw) if ("INPUT"!=menu_kind_s) {err_s="("+i_s+")"+
        " _MENU_KIND != 'INPUT'";return false;}
    if ("X"==menu_security_s) {err_s="("+i_s+") _MENU_SECURITY = 'X'";return false;}
    return true;
  }
  //========================================================================
  public void common_counter() {
    // Configures index 0, so the length and type are set on the new _COUNTER entry only when
    // common_a was empty before the call.
    common_a.Add(new ic_data("_COUNTER",this));
    ((ic_data)common_a[0]).length0=3;
    ((ic_data)common_a[0]).length1=3;
    ((ic_data)common_a[0]).type1_s="+";
  }
  //========================================================================
  public ic_data common_set(string i_1_s,string i_2_s) {
    int wa;
    // The first entry with the same name is updated in place; a name not present is appended.
    // Either way the entry holding the value is returned.
    for (wa=0;common_a.Count>wa;wa++) {
      if (i_1_s==((ic_data)common_a[wa]).name_s) {
        ((ic_data)common_a[wa]).data_s=i_2_s;
        break;
      }
    }
    if (common_a.Count<=wa) {
      common_a.Add(new ic_data(i_1_s,i_2_s,"",this));
      wa=common_a.Count-1;
    }
    return (ic_data)common_a[wa];
  }
  //========================================================================
  public bool name_value(ref string o_name_s,ref string o_value_s,string i_s) {
    int wa;
    // Splits at the first '='; the name is trimmed and uppercased, and the value is only trimmed.
    // For example, " a = b=c " gives "A" and "b=c". Without '=', the whole text becomes the name
    // and false is returned.
    if (-1==(wa=i_s.IndexOf('='))) {
      o_name_s=i_s.Trim().ToUpper();
      o_value_s="";
      return false;
    }
    o_name_s=i_s.Substring(0,wa).Trim().ToUpper();
    o_value_s=i_s.Substring(wa+1).Trim();
    return true;
  }
  //========================================================================
  public int compare(ref string o_s,string i_1_s,char i_type_c,
      int i_sw_great,int i_sw_equal,int i_sw_less,string i_2_s) {
    decimal wa=0; decimal wd=0;
    double wi=0,wj=0;
    // Returns SW_OFF when the relation found is one the caller enabled, SW_ON when it is not, and
    // SW_ABORT when a number does not parse; o_s receives "=", "<" or ">". Type +/- compares
    // decimals and F compares doubles; any other type compares ordinally after trimming trailing
    // spaces. For example, "10" against "9" is ">" as a number but "<" as text.
    o_s="?";
    if (equal(i_type_c,'+','-')) {
      if (!to_decimal(ref wa,i_1_s,'-',SW_ON)) return SW_ABORT;
      if (!to_decimal(ref wd,i_2_s,'-',SW_ON)) return SW_ABORT;
      if (wa==wd) {o_s="=";if (SW_ON==i_sw_equal) return SW_OFF;return SW_ON;}
      if (wa<wd)  {o_s="<";if (SW_ON==i_sw_less)  return SW_OFF;return SW_ON;}
                  o_s=">";if (SW_ON==i_sw_great) return SW_OFF;return SW_ON;
    }
    if ('F'==i_type_c) {
      if (!to_double(ref wi,i_1_s,SW_ON)) return SW_ABORT;
      if (!to_double(ref wj,i_2_s,SW_ON)) return SW_ABORT;
      if (wi==wj) {o_s="=";if (SW_ON==i_sw_equal) return SW_OFF;return SW_ON;}
      if (wi<wj)  {o_s="<";if (SW_ON==i_sw_less)  return SW_OFF;return SW_ON;}
                  o_s=">";if (SW_ON==i_sw_great) return SW_OFF;return SW_ON;
    }
    i_1_s=i_1_s.TrimEnd();
    i_2_s=i_2_s.TrimEnd();
    if (i_1_s==i_2_s) {o_s="=";if (SW_ON==i_sw_equal) return SW_OFF;return SW_ON;}
    if (0 > String.CompareOrdinal(i_1_s,i_2_s)) {
      o_s="<";if (SW_ON==i_sw_less)  return SW_OFF;return SW_ON;
    }
    o_s=">";if (SW_ON==i_sw_great) return SW_OFF;return SW_ON;
  }
  //========================================================================
  public void csv_in(ArrayList i_a,string i_s,string i_kind_s) {
    int wa;int wd;
    int wi=0;
    i_a.Clear();
    i_kind_s=i_kind_s.ToUpper();
    // CSV mode splits on commas outside double quotes, trims each field, strips surrounding quotes
    // and turns "" into ". A trailing comma adds an empty last field. For example, a,"b,c", gives
    // a / b,c / "". An empty input gives one empty field. Any other kind splits on tabs.
    if (i_kind_s.EndsWith("CSV")) {
      for (wd=wa=0;;wa++) {
        if (i_s.Length<=wa || (','==i_s[wa] && 0==wi)) {
          string wj=i_s.Substring(wd,wa-wd).Trim();
          if (1<wj.Length && '"'==wj[0] && '"'==wj[wj.Length-1])
              wj=wj.Substring(1,wj.Length-2);
          wj=wj.Replace("\"\"","\"");
          i_a.Add(wj);
          if (i_s.Length<=wa) break;
          wd=wa+1;
          if (i_s.Length<=wd) {i_a.Add("");break;}
        }
        else if ('"'==i_s[wa]) {if (0==wi) wi=1;else wi=0;}
      }
    }
    else {
      string[] wj=i_s.Split('\t');
      foreach (string wk in wj) i_a.Add(wk);
    }
  }
  //========================================================================
  public string csv_out(ref string o_s,string i_s,string i_kind_s) {
    i_kind_s=i_kind_s.ToUpper();
    // CR and LF become '?', so every value stays on one output line. o_s receives the separator.
    // CSV values containing a comma or a quote are quoted with their quotes doubled; for example,
    // a"b becomes "a""b". Tab output is never quoted.
    i_s=i_s.Replace('\r','?').Replace('\n','?');
    if (i_kind_s.EndsWith("CSV")) {
      o_s=",";
      if (-1!=i_s.IndexOfAny(",\"".ToCharArray()))
          return "\""+i_s.Replace("\"","\"\"")+"\"";
    }
    else o_s="\t";
    return i_s;
  }
  //========================================================================
  public string date(string i_s) {
    // Builds an eight-digit yyyymmdd from the first eight characters; non-digits and missing
    // positions become '0'. The month is clamped to 01..12; for example, yyyy1345 becomes
    // yyyy1231.
    char[] wa={'0','0','0','0','0','0','0','0'};
    int wd=0;
    while (8>wd && i_s.Length>wd) {
      if ('0'>i_s[wd] || '9'<i_s[wd]) {}
      else wa[wd]=i_s[wd];
      wd++;
    }
    if ('1'<wa[4]) wa[4]='1';
    if ('1'==wa[4]) {
      if ('2'<wa[5]) wa[5]='2';
    }
    else {
      if ('0'==wa[5]) wa[5]='1';
    }
    // A day tens digit above 2 becomes 29 in month 02 and 3x elsewhere. Day 00 becomes 01. A day
    // in the 30s above 30 becomes 30 in months 04, 06, 09 and 11 and 31 otherwise.
    if ('2'<wa[6]) {
      if ('0'==wa[4] && '2'==wa[5]) {wa[6]='2';wa[7]='9';}
      else                          wa[6]='3';
    }
    if ('0'==wa[6]) {if ('0'==wa[7]) wa[7]='1';}
    else if ('3'==wa[6]) if ('0'<wa[7]) {
      if (equal(wa[5],'4','6','9')
          || '1'==wa[4] && '1'==wa[5])  wa[7]='0';
      else                              wa[7]='1';
    }
    // Day 29 of month 02 drops to 28 unless the year is a leap year by the 4/100/400 rule. For
    // example, yyyy0299 with a year not divisible by 4 ends as yyyy0228.
    if ('0'==wa[4] && '2'==wa[5] && '2'==wa[6] && '9'==wa[7]) {
      wd=Convert.ToInt32((new string(wa)).Substring(0,4));
      if (0 == wd%400) {}
      else if (0 == wd%100) wa[7]='8';
      else if (0 == wd%4) {}
      else wa[7]='8';
    }
    return new string(wa);
  }
  //========================================================================
  public string datetime(DateTime i_o,int i_i) {
    string wa="";
    string wd="";
    string wi="";
    string wj="";
    // Mode 0 gives a compact yyyyMMddHHmmssfff; any other mode adds -, space, : and . separators.
    // When the time is exactly midnight with zero milliseconds, only the date part is returned.
    if (0!=i_i) {
      wa="-";
      wd=" ";
      wi=":";
      wj=".";
    }
    return i_o.Year.ToString("d4")+wa+i_o.Month.ToString("d2")+wa
        +i_o.Day.ToString("d2")+
        ((0==i_o.Hour && 0==i_o.Minute
        && 0==i_o.Second && 0==i_o.Millisecond)
        ? ""
        : wd+i_o.Hour.ToString("d2")+wi+i_o.Minute.ToString("d2")+wi
        +i_o.Second.ToString("d2")+wj+i_o.Millisecond.ToString("d3"));
  }
  //========================================================================
  public string datetime_edit(string i_s,int i_sw) {
    string wa="";
    string wd="";
    string wi="";
    string wj="";
    string wk="";
    // Input is compact yyyyMMdd[HHmm[ss[fff]]]; text shorter than 8 is returned unchanged. Mode 0
    // adds no separators, mode 1 uses date_sep_s in date_ymd_s order, and mode 2 forces year-first
    // with '-' for SQL. For example, YYYYMMDD with order "M" and separator "/" becomes MM/DD/YYYY.
    if (0!=i_sw) {
      wd=(1==i_sw ? date_sep_s : "-");
      wi=" ";
      wj=":";
      wk=".";
    }
    if (8>i_s.Length) return i_s;
    if ("Y"==date_ymd_s || 2==i_sw)
        wa=""+i_s[0]+i_s[1]+i_s[2]+i_s[3]+wd+i_s[4]+i_s[5]+wd+i_s[6]+i_s[7];
    else if ("M"==date_ymd_s)
        wa=""+i_s[4]+i_s[5]+wd+i_s[6]+i_s[7]+wd+i_s[0]+i_s[1]+i_s[2]+i_s[3];
    else
        wa=""+i_s[6]+i_s[7]+wd+i_s[4]+i_s[5]+wd+i_s[0]+i_s[1]+i_s[2]+i_s[3];
    // Time parts are added only when present: hours and minutes from length 12, seconds from 14
    // and milliseconds from 17.
    if (11<i_s.Length) wa=wa+wi+i_s[8]+i_s[9]+wj+i_s[10]+i_s[11];
    if (13<i_s.Length) wa=wa+wj+i_s[12]+i_s[13];
    if (16<i_s.Length) wa=wa+wk+i_s[14]+i_s[15]+i_s[16];
    return wa;
  }
  //========================================================================
  public int dot_dot_check(string i_s) {
    // Refuses parent-directory steps in either slash style, setting err_s; process checks both its
    // arguments with this.
    if (-1!=i_s.IndexOf("..\\") || -1!=i_s.IndexOf("../"))
        {err_s="(..) found";return SW_ERROR;}
    return SW_OFF;
  }
  //========================================================================
  public string dot_string(string i_s) {
    // Returns the trimmed text after the last '.', or the whole trimmed text when there is no dot.
    return i_s.Substring(i_s.LastIndexOf('.')+1).Trim();
  }
  //========================================================================
  public int draw_string_len(string i_s,int i_i) {
    if (SURROGATE==kind_code(i_s[i_i])) return 2;
    int wa=1;
    while (true) if (i_i+wa<i_s.Length && UNION==kind_code(i_s[i_i+wa])) wa++;
      else break;
    return wa;
  }
  //========================================================================
  public void text_renderer(Graphics i_g,string i_s,Font i_f,Color i_color,
      float i_x,float i_y,float i_xx,float i_yy) {
    // NoPrefix keeps '&' as a literal character instead of an underline marker.
    TextRenderer.DrawText(i_g,i_s,i_f,new Rectangle((int)i_x,(int)i_y,(int)i_xx,(int)i_yy),
        i_color,TextFormatFlags.NoPrefix);
  }
  //========================================================================
  public bool edit(ref string o_s,string i_s) {
    bool wa=true;
    int wd=0;int wi;
    int wj=0;
    string wk="";string wq="";string wx="";
    o_s="";
    char wy=' ';
    // Replaces each ?name? with the value from program_o.set_data. A single quote toggles wj, so
    // values inside quotes are escaped with sql_string. For example, A='?X?' with X = O'K gives
    // A='O''K'. Quotes inside substituted values are never scanned.
    for (wi=0;i_s.Length>wi;wi++) {
      if ('\''==i_s[wi]) {if (0==wj) wj=1;else wj=0;continue;}
      if ('?' != i_s[wi]) continue;
      o_s=o_s+i_s.Substring(wd,wi-wd);
      wd=wi;
      // A '?' without its pair stops the scan, keeps the rest of the text as written and reports
      // "? not Even".
      if (-1==(wi=i_s.IndexOf('?',wd+1))) {
        if (""==wx) wx="? not Even";
        wa=false;break;
      }
      wk=i_s.Substring(wd+1,wi-wd-1);
      // A failed or empty name keeps its ?name? text, records only the first error for err_s and
      // lets the rest continue, so the caller sees every placeholder that could be filled.
      if (""==wk || !program_o.set_data(ref wq,ref wy,wk)) {
        if (""==wx) { if (""==wk) wx="data name is space"; else wx=err_s;}
        wa=false;
        o_s=o_s+i_s.Substring(wd,wi-wd+1);
      }
      else {
        // An empty numeric value becomes 0, and an empty value directly between quotes becomes a
        // space, matching the blank that set_char stores.
        if (""==wq && equal(wy,'+','-')) wq="0";
        if (""==wq && 0<o_s.Length && '\''==o_s[o_s.Length-1]
            && i_s.Length>wi+1 && '\''==i_s[wi+1]) wq=" ";
        o_s=o_s+(1==wj ? sql_string(wq) : wq);
      }
      if ((wd=wi+1)>=i_s.Length) break;
    }
    if (wd<i_s.Length) o_s=o_s+i_s.Substring(wd);
    if (!wa) err_s=wx;
    return wa;
  }
  //========================================================================
  public bool equal_left(string i_1_s,string i_2_s) {
    int wa=0;
    return equal_left(ref wa,i_1_s,i_2_s);
  }
  //========================================================================
  public bool equal_left(ref int o_index,string i_1_s,string i_2_s) {
    int wa;
    // Skips control characters and spaces from o_index, then compares case-insensitively. On a
    // match, o_index moves just past the keyword; on a miss it is left unchanged. For example, "
    // if x" with "IF" from 0 gives true and index 4.
    for (wa=o_index;i_2_s.Length>wa;wa++) if (' '<i_2_s[wa]) break;
    if (i_2_s.Length<=wa) return false;
    string wd=i_2_s.Substring(wa).ToUpper();
    if (!wd.StartsWith(i_1_s.ToUpper())) return false;
    o_index=wa+i_1_s.Length;
    return true;
  }
  //========================================================================
  public bool init_fix() {
    // Fills fix_a through select_etc with the "@" selector; false means the query failed.
    if (SW_OFF!=sql_o.select_etc(fix_a,"@")) return false;
    return true;
  }
  //========================================================================
  public bool set_name_data(ArrayList i_a,string i_name_s,string i_data_s) {
    ic_data wa=new ic_data();
    // Returns true when the value was changed or a new entry appended, and false when the stored
    // value was already equal.
    if (get_name(ref wa,i_a,i_name_s)) {
      if (i_data_s == wa.data_s) return false;
      wa.data_s=i_data_s;
      return true;
    }
    i_a.Add(new ic_data(i_name_s,i_data_s,"",this));
    return true;
  }
  //========================================================================
  public bool get_name_add(ref ic_data o_data_o,ArrayList i_a,string i_name_s) {
      int wa=0;return get_name(ref wa,ref o_data_o,i_a,i_name_s,1); }
  public bool get_name_add(ref int o_i,ref ic_data o_data_o,ArrayList i_a,
      string i_name_s) { return get_name(ref o_i,ref o_data_o,i_a,i_name_s,1); }
  public bool get_name(ref ic_data o_data_o,ArrayList i_a,string i_name_s) {
      int wa=0;return get_name(ref wa,ref o_data_o,i_a,i_name_s,0); }
  public bool get_name(ref int o_i,ref ic_data o_data_o,ArrayList i_a,
      string i_name_s) { return get_name(ref o_i,ref o_data_o,i_a,i_name_s,0); }
  private bool get_name(ref int o_i,ref ic_data o_data_o,ArrayList i_a,
      string i_name_s,int i_sw) {
    // Searches from o_i onward, so a caller can resume past an earlier match by passing its index
    // plus one; on a match, o_i is left at that index.
    for (;i_a.Count>o_i;o_i++) if (i_name_s==((ic_data)i_a[o_i]).name_s) {
      o_data_o=((ic_data)i_a[o_i]);
      return true;
    }
    // Add mode appends an empty entry when none matches; o_i then already equals the new entry's
    // index, because the loop stopped at the old Count. Otherwise the result is null with index
    // -1.
    if (1==i_sw) {
      i_a.Add(o_data_o=new ic_data(i_name_s,"","",this));
      return true;
    }
    o_data_o=null;o_i=-1;
    return false;
  }
  //========================================================================
  public bool init_sw() {
    if (SW_OFF!=sql_o.select_etc(sw_a,"%")) return false;
    return true;
  }
  //========================================================================
  public bool find_char(char i_c,string i_s) {
    if (-1==i_s.IndexOf(i_c)) return false;
    return true;
  }
  //========================================================================
  public int find_string(ref int o_i,string i_s,string i_find_s) {
    int wa;int wd=0;int wi=0;
    // Finds i_find_s outside single quotes and at parenthesis depth 0. For example, in "X IN (A
    // AND B) AND Y", "AND " skips the inner AND. On a match, the index moves past the pattern and
    // the following whitespace, and the start of the next token is returned; -1 means not found or
    // nothing follows.
    while (i_s.Length>o_i) {
      if ('\''==i_s[o_i]) if (0==wi) wi=1;else wi=0;
      if (0==wi) {
        if ('(' == i_s[o_i]) wd++;
        if (')' == i_s[o_i]) wd--;
        if (0==wd) {
          // A mismatch is tolerated only when both characters are whitespace or control
          // characters, so a space in the pattern matches a tab in the text.
          for (wa=0;i_find_s.Length>wa;wa++)
            if (wa+o_i >= i_s.Length ||
                (i_find_s[wa]!=i_s[wa+o_i]
                && (' '<i_find_s[wa] || ' '<i_s[wa+o_i]))) break;
          if (i_find_s.Length<=wa) {
            o_i+=wa;
            for (;i_s.Length>o_i;o_i++) if (i_s[o_i]>' ') break;
            break;
          }
        }
      }
      o_i++;
    }
    if (i_s.Length>o_i) return o_i;
    return -1;
  }
  //========================================================================
  public int form_length(char i_c) {
    // Display columns of one character from its kind: combining 0, Latin-1 and half-width katakana
    // 1, other wide characters 2.
    int wa=kind_code(i_c);
    if (3>wa) return wa;
    if (3==wa) return 1;
    return 2;
  }
  //========================================================================
  public int form_length(ref int i_i,char i_c) {
    // A surrogate moves the caller's index past its low half, so the pair is counted once, at
    // width 2.
    if (Char.IsSurrogate(i_c)) i_i++;
    return form_length(i_c);
  }
  //========================================================================
  public int form_length(string i_s) {
    return form_length(i_s,i_s.Length);
  }
  //========================================================================
  public int form_length(string i_s,int i_i) {
    int wa=0;
    int wd=0;
    // Sums the columns of the first i_i UTF-16 units. For example, "Aあ" gives 3.
    for (wa=0;i_i>wa && i_s.Length>wa;wa++) {
      wd+=form_length(ref wa,i_s[wa]);
    }
    return wd;
  }
  //========================================================================
  public int form_position(string i_s,int i_i) {
    int wa=0;
    return form_position_sub(ref wa,i_s,i_i);
  }
  //========================================================================
  public int form_position_sub(ref int i_length,string i_s,int i_i) {
    int wa;
    // Walks characters until at least i_i columns are used. It returns the next character index
    // and leaves the column total in i_length; combining marks after a character are skipped with
    // it. For example, "aあb" with i_i 2 stops after "あ" with index 2 and 3 columns.
    for (i_length=wa=0;i_s.Length>wa && i_i>i_length;) {
      int wd=wa;
      i_length+=form_length(ref wa,i_s[wa]);
      if (wa==wd) {
        wa++;
        while (true) if (wa<i_s.Length && UNION==kind_code(i_s[wa])) wa++;
          else break;
      }
      else wa++;
    }
    return wa;
  }
  //========================================================================
  public int form_position_code(string i_s,int i_i) {
    int wa=0;
    int wd=form_position_sub(ref wa,i_s,i_i);
    // SW_OFF when the column count lands exactly on i_i or the text ran out; SW_ON when i_i falls
    // inside a wide character, as in the "aあb" case where 3 is not 2.
    return (wa==i_i || i_s.Length==wd ? SW_OFF : SW_ON);
  }
  //========================================================================
  public bool read_program() {
    program_name_a.Clear();program_a.Clear();
    // Menu mode (M) loads the menu script file through sc_o and sets OUT. Job mode resolves the
    // job through job_program and runs its UNION query into program_a. An empty result is an
    // error.
    if ('M'==program_c) {
      inp_out_s="OUT";
      if (!sc_o.program(sc_o.path_s+"BIN"+DIR_S+IV_S+"_MENU.TXT"))
          return false;
    }
    else {
      if (!job_program()) return false;
      if (SW_OFF!=sql_o.sql_dbo_zzzz(program_a, sql_program_s))
          return false;
    }
    if (0==program_a.Count) {err_s="PROGRAM IS NULL";return false;}
    return true;
  }
  //========================================================================
  public bool job_program() {
    sql_program_s="";
    string wk="";
    // Looks up the job's menu row by language, the four parts of job_s and, in REAL, ZZZZ_TEST='
    // '. The row's permission, security, kind and name are taken by column position in this SELECT
    // order.
    sql_s="SELECT ZZZZ_COPY1,ZZZZ_COPY2,ZZZZ_COPY3,ZZZZ_COPY4,ZZZZ_COPY5,"
        +"ZZZZ_PERMISSION,ZZZZ_SECURITY,ZZZZ_PROGRAM_KIND,ZZZZ_MENU "
        +"FROM "+sql_o.m_real_dbo_zzzz()+"_I_MENU_TABLE "
        +"WHERE ZZZZ_LANG='"+space(sql_string(lang_s))
        +"' AND ZZZZ_MENU0='"+sql_string(job_s.Substring(0,4))+"'"
        +" AND ZZZZ_MENU1='"+sql_string(job_s.Substring(4,2))+"'"
        +" AND ZZZZ_MENU2='"+sql_string(job_s.Substring(6,2))+"'"
        +" AND ZZZZ_MENU3='"+sql_string(job_s.Substring(8,2))+"'"
        +("REAL"==test_s ? " AND ZZZZ_TEST=' '" : "")
        +" AND Z_CANCEL IS NULL";
    if (SW_OFF!=sql_o.sql_dbo_zzzz(sql_s)) return false;
    if (0==db_record_cnt) {err_s="MENU NOT FOUND("+job_s+")";return false;}
    program_o.job_permission_default_s=menu_permission_s=(string)sql_o.sql_a[5];
    menu_security_s=(string)sql_o.sql_a[6];
    menu_kind_s=(string)sql_o.sql_a[7];
    inp_out_s=("INPUT" == menu_kind_s ? "INP" : "OUT");
    job_name_s=(string)sql_o.sql_a[8];
    program_name_a.Add(job_s);
    int wa;
    // While COPY2 equals "ZZZZZZZZZZ", COPY1 names another job to follow. Each name is recorded
    // and its row read again; a sixth follow is refused with an error.
    for (wa=0;"ZZZZZZZZZZ"==(string)sql_o.sql_a[1];wa++) {
      string wi=((string)sql_o.sql_a[0]).Trim();
      program_name_a.Add(wi);
      sql_s="SELECT ZZZZ_COPY1,ZZZZ_COPY2,ZZZZ_COPY3,ZZZZ_COPY4,ZZZZ_COPY5,"
          +"ZZZZ_PERMISSION,ZZZZ_SECURITY,ZZZZ_PROGRAM_KIND,ZZZZ_MENU "
          +"FROM "+sql_o.m_real_dbo_zzzz()+"_I_MENU_TABLE "
          +"WHERE ZZZZ_LANG='"+space(sql_string(lang_s))
          +"' AND ZZZZ_MENU0='"+sql_string(wi.Substring(0,4))+"'"
          +" AND ZZZZ_MENU1='"+sql_string(wi.Substring(4,2))+"'"
          +" AND ZZZZ_MENU2='"+sql_string(wi.Substring(6,2))+"'"
          +" AND ZZZZ_MENU3='"+sql_string(wi.Substring(8,2))+"'"
          +("REAL"==test_s ? " AND ZZZZ_TEST=' '" : "")
          +" AND Z_CANCEL IS NULL";
      if (0!=sql_o.sql_dbo_zzzz(sql_s)) return false;
      if (0==db_record_cnt)
          {err_s="MENU NOT FOUND("+wi+"("+job_s+"))";return false;}
      if (5<=wa) {err_s="MENU 'ZZZZZZZZZZ' 5 OVER ("+wi+"("+job_s+"))";
          return false;}
    }
    for (wa=0;5>wa;wa++) program_name_a.Add(((string)sql_o.sql_a[wa]).Trim());
    // The five COPY names of the final row are appended, and every non-empty name gets a SELECT
    // tagged with its list position. These are joined by UNION and sorted by position, then
    // sequence, into sql_program_s.
    for (wa=0;wa<program_name_a.Count;wa++) if (""!=(string)program_name_a[wa]) {
      sql_program_s=sql_program_s+wk
          +"SELECT '"+wa+"',ZZZZ_SEQ,ZZZZ_PROGRAM "
          +"FROM "+sql_o.m_real_dbo_zzzz()+"_I_PROGRAM_TABLE "
          +"WHERE ZZZZ_JOB='"+sql_string((string)program_name_a[wa])+"' AND Z_CANCEL IS NULL";
      wk=" UNION ";
    }
    sql_program_s+=" ORDER BY 1,2";
    return true;
  }
  //========================================================================
  public bool lang(string i_path_s) {
    ic_read wa=new ic_read(this);
    int wd,wi;
    string wj,wk,wq;
    string[] wx;
    wj=i_path_s+"BIN"+DIR_S+IV_S+"LANG"+lang_s+OS_S+".TXT";
    wk="Tool lang file not found(";
    wq="=) ";
    if (!wa.open(wj,"")) return false;
    // Reads the language file as name=value lines; lines without '=' are skipped. Names and values
    // are kept in parallel lists. Reading must end with SW_ON; anything else is a failure.
    while (SW_OFF==(wd=wa.read())) if (-1!=(wi=wa.data_s.IndexOf('='))) {
      lang_name_a.Add(wa.data_s.Substring(0,wi));
      lang_a.Add(wa.data_s.Substring(wi+1));
    }
    wa.close();
    if (SW_ON!=wd) return false;
    // FONT "face,size" replaces the default font; a size that does not parse leaves the previous
    // size.
    if (-1!=(wi=lang_name_a.IndexOf("FONT",0))) {
      wx=((string)lang_a[wi]).Split(',');
      if (SW_OFF<wx.Length) font_org_s=wx[0];
      if (1<wx.Length) {
        try { font_org_i=Convert.ToInt32(wx[1]);} catch (System.Exception) {}
      }
      font_o=new Font(font_org_s,(float)font_org_i);
      font_s=font_org_s;
    }
    // Each required key's index is stored in its txt_ field; the first missing key stops loading
    // with its name in err_s.
    if (-1==(txt_start_0=lang_name_a.IndexOf("START_0",0))) {
      err_s=wk+"SATRT_0"+wq+wj;return false;}
    if (-1==(txt_start_1=lang_name_a.IndexOf("START_1",0))) {
      err_s=wk+"SATRT_1"+wq+wj;return false;}
    if (-1==(txt_start_2=lang_name_a.IndexOf("START_2",0))) {
      err_s=wk+"SATRT_2"+wq+wj;return false;}
    if (-1==(txt_start_3=lang_name_a.IndexOf("START_3",0))) {
      err_s=wk+"SATRT_3"+wq+wj;return false;}
    if (-1==(txt_xx_1=lang_name_a.IndexOf("XX_1",0))) {
      err_s=wk+"XX_1"+wq+wj;return false;}
    if (-1==(txt_ok_0=lang_name_a.IndexOf("OK_0",0))) {
      err_s=wk+"OK_0"+wq+wj;return false;}
    if (-1==(txt_ok_1=lang_name_a.IndexOf("OK_1",0))) {
      err_s=wk+"OK_1"+wq+wj;return false;}
    if (-1==(txt_ok_2=lang_name_a.IndexOf("OK_2",0))) {
      err_s=wk+"OK_2"+wq+wj;return false;}
    if (-1==(txt_ok_3=lang_name_a.IndexOf("OK_3",0))) {
      err_s=wk+"OK_3"+wq+wj;return false;}
    if (-1==(txt_ng_1=lang_name_a.IndexOf("NG_1",0))) {
      err_s=wk+"NG_1"+wq+wj;return false;}
    if (-1==(txt_xx_none=lang_name_a.IndexOf("XX_NONE",0))) {
      err_s=wk+"XX_NONE"+wq+wj;return false;}
    if (-1==(txt_ng_none=lang_name_a.IndexOf("NG_NONE",0))) {
      err_s=wk+"NG_NONE"+wq+wj;return false;}
    if (-1==(txt_ng_same=lang_name_a.IndexOf("NG_SAME",0))) {
      err_s=wk+"NG_SAME"+wq+wj;return false;}
    if (-1==(txt_ng_xxxx=lang_name_a.IndexOf("NG_XXXX",0))) {
      err_s=wk+"NG_XXXX"+wq+wj;return false;}
    if (-1==(txt_ng_find=lang_name_a.IndexOf("NG_FIND",0))) {
      err_s=wk+"NG_FIND"+wq+wj;return false;}
    if (-1==(txt_ng_data=lang_name_a.IndexOf("NG_DATA",0))) {
      err_s=wk+"NG_DATA"+wq+wj;return false;}
    if (-1==(txt_run=lang_name_a.IndexOf("RUN",0))) {
      err_s=wk+"RUN"+wq+wj;return false;}
    if (-1==(txt_person=lang_name_a.IndexOf("PERSON",0))) {
      err_s=wk+"PERSON"+wq+wj;return false;}
    // The label widths place the two security fields on the form. For example, a person label 4
    // columns wide puts the person field at column 9, and with an 8-column password label the
    // password field goes to column 27.
    txt_person_cnt=(0<=txt_person?form_length((string)lang_a[txt_person]):0);
    ((ic_data)(security_a[0])).column=txt_person_cnt+1+3+1;
    if (-1==(txt_password=lang_name_a.IndexOf("PASSWORD",0))) {
      err_s=wk+"PASSWORD"+wq+wj;return false;}
    txt_password_cnt=(0<=txt_password
        ?form_length((string)lang_a[txt_password]):0);
    ((ic_data)(security_a[1])).column=
        txt_person_cnt+txt_password_cnt+15;
    if (-1==(txt_not_found=lang_name_a.IndexOf("NOT_FOUND",0))) {
      err_s=wk+"NOT_FOUND"+wq+wj;return false;}
    return true;
  }
  //========================================================================
  public string lang_find(string i_s) {
    int wa;
    // Values of MSG_ keys drop their first character; an unknown key gives "".
    if (-1!=(wa=lang_name_a.IndexOf(i_s,0))) {
      if (i_s.StartsWith("MSG_")) return ((string)lang_a[wa]).Substring(1);
      return ((string)lang_a[wa]);
    }
    return "";
  }
  //========================================================================
  public int hex(char i_c) {
    // Value 0..15 of a hex digit in either case, or -1 for any other character.
    if ('0'<=i_c && '9'>=i_c) return Convert.ToInt32(""+i_c);
    switch (Char.ToUpper(i_c)) {
    case 'A': return 10;
    case 'B': return 11;
    case 'C': return 12;
    case 'D': return 13;
    case 'E': return 14;
    case 'F': return 15;
    }
    return -1;
  }
  //========================================================================
  public void log_file(int i_err,string i_msg_s,string i_file_s) {
    // The first call fixes the file name under SHARE/MESSAGE and writes with mode OT; later calls
    // use ADD unless i_err is 0, which goes back to OT. Error level 9 marks the line with "? ".
    if ("" == log_file_s) log_file_s=i_file_s;
    else log_add_s="ADD";
    if (0==i_err) log_add_s="OT";
    ic_write wa=new ic_write(this);
    if (wa.open(server_share_path()+DIR_S+"MESSAGE"+DIR_S+log_file_s
        ,log_add_s,"UTF-8")) {
      wa.write(((9!=i_err ? "  " : "? ")+
          datetime(DateTime.Now,1)+" "+i_msg_s));
      wa.close();
    }
  }
  //========================================================================
  public int error_log(string i_msg_s) {
    trace(0,i_msg_s.Replace('\r',' ').Replace('\n',' '));
    // Every message is traced with line breaks flattened, but only REAL runs insert it into the
    // error table.
    if ("REAL"!=test_s) return SW_OFF;
    int wa;
    int wd=0;
    // The stored text is cut so its display width stays at most 49998 columns, and the cut never
    // splits a surrogate pair.
    for (wa=0;i_msg_s.Length>wa;wa++) {
      int wi=wa;int wj=form_length(ref wa,i_msg_s[wa]);
      if (49998<wd+wj) {wa=wi;break;}
      wd+=wj;
    }
    sql_o.sql_dbo_zzzz("INSERT INTO "
        +sql_o.m_real_dbo_zzzz()+"_I_ERROR_TABLE("
        +z_insert_name()+",ZZZZ_JOB,ZZZZ_COMPUTER,ZZZZ_ERROR) "
        +"VALUES("+z_insert_value()+","+sql_char(job_s)+","+sql_char(computer_s)
        +","+sql_char(i_msg_s.Substring(0,wa))+")");
    return rc;
  }
  //========================================================================
  public string digit11(string i_s) {
    char wa;
    int wd,wi;
    // Weighted mod-11 check digit: weights run 2..7 from the last character leftwards and repeat.
    // For example, "123" uses weights 4, 3, 2, giving 16; 16 mod 11 is 5, so the result is "6".
    // Remainders 0 and 1 both give "0".
    int wj=(i_s.Length-1)%6+1+1;
    for (wi=wd=0;wd<i_s.Length;wd++,wj--) {
      if (1==wj) wj=7;
      wa=(char)(i_s[wd] & 0x0F | '0');
      if ('9' < wa) wa=(char)(wa & 0x37); //=> upper
      wi+=wj*Convert.ToInt32(""+wa);
    }
    wi%=11;
    if (0==wi || 1==wi) return "0";
    return Convert.ToString(11-wi);
  }
  //========================================================================
  public string next(string i_s) {
    // Advances only the first character, wrapping 9→0, z→a and Z→A; other characters are returned
    // as they are, and the rest of the string is dropped.
    if (0==i_s.Length) return "";                       //次
    if ('9'==i_s[0]) return "0";
    if ('z'==i_s[0]) return "a";
    if ('Z'==i_s[0]) return "A";
    if ('0'<=i_s[0] && '9'>i_s[0] ||
        'a'<=i_s[0] && 'z'>i_s[0] ||
        'A'<=i_s[0] && 'Z'>i_s[0]) return ((char)(i_s[0]+1)).ToString();
    return i_s[0].ToString();
  }
  //========================================================================
  public bool option(string i_1_s,string i_2_s) {
    string[] wa;
    ic_read wd=new ic_read(this);
    // Reads the first line of the option file as exactly 11 tab-separated fields; the fields are
    // assigned before the last one is checked, so a failed check still leaves them changed.
    exe_option_s=exe_param_s+" "+i_2_s;
    if (!wd.open(i_1_s+i_2_s,"")) return false;
    if (SW_OFF!=wd.read()) {wd.close();return false;}
    wd.close();
    wa=wd.data_s.Split('\t');
    if (11==wa.Length) {
      lang_system_s=wa[0];server_name_s=wa[1];system_s=wa[2];
      set_db_soft(wa[3]);
      setup_s=wa[4];instance_s=wa[5];system_name_s=wa[6];
      password_real_s=wa[7];password_test_s=wa[8];password_link_s=wa[9];
      if (ic_password.pwd32check(wa[10],this)) return true;
    }
    err_s=i_1_s+i_2_s+" NG";
    return false;
  }
  //========================================================================
  public string jan(string i_s) {
    int wa=i_s.Length;
    // Mod-10 check digit with weights 3 and 1 alternating, arranged so the last character always
    // gets weight 3; non-digits count as 0. For example, "123" gives 3+2+9=14, so the result is
    // "6". Empty input gives "".
    if (1>wa) return "";
    int wd=0;
    wa%=2;
    if (1==wa) wa=3; else wa=1;
    int wi;
    foreach (char wj in i_s) {
      if ('0'>wj || '9'<wj) wi=0;
      else                 wi=Convert.ToInt32(""+wj);
      wd+=wi*wa;
      if (3==wa) wa=1; else wa=3;
    }
    wd%=10;
    wd=10-wd;
    if (10==wd) wd=0;
    return Convert.ToString(wd);
  }
  //========================================================================
  /*
   * UNION     unicode 合成文字,結合文字
   * HALF      unicode 半角c <== 255
   * FULL      unicode 全角c <= UNICODE(EFBC00->FFEF 233852->CAFC
   */
  public int kind_code(char i_c) {
    // Characters up to 255 are HALF. Above that, a nonspacing mark is UNION, U+FF61..U+FF9F
    // (half-width katakana) is KANA, either surrogate half is SURROGATE, and anything else is
    // FULL.
    if (255<i_c) {
      if (System.Globalization.UnicodeCategory.NonSpacingMark
          ==Char.GetUnicodeCategory(i_c))  return UNION;
      if (65377<=i_c && 65439>=i_c)        return KANA;
      if (Char.IsSurrogate(i_c))           return SURROGATE;
      return FULL;
    }
    return HALF;
  }
  //========================================================================

  public int process_i(string i_1_s,string i_2_s,string i_test_s) {
    // Starts this same executable without waiting, passing the language, options, script and test
    // flag. With security on, it adds person, permission, name, admin level and a pass value
    // computed by ic_password.pwd15 from these, the machine, the system and the current HHmmss;
    // every value is escaped with arg_set.
    return process(exe_name_s,lang_s+" "+exe_option_s+" "+i_1_s+" "+i_test_s+" "
        +(SECURITY_OFF==sw_security ? "" :
        "\"ZZZZ_ARG_PERSON="+arg_set(person_s)
        +"\" \"ZZZZ_ARG_PERMISSION="+arg_set(permission_s)
        +"\" \"ZZZZ_ARG_PERSON_NAME="+arg_set(person_name_s)
        +"\" ZZZZ_ARG_ADMIN="+sw_security+"  "
        +"\"ZZZZ_ARG_PASS="+arg_set(ic_password.pwd15(permission_s+sw_security,
        setup_s,ic_password.pwd15(computer_s,system_s,
        person_s+pass_date_s+datetime(DateTime.Now,0).Substring(8,6))+i_1_s))+"\" ")+i_2_s,false);
  }
  //========================================================================
  public int process(string i_1_s,string i_2_s,bool i_b) {
    // Both the program and its arguments are refused if they contain ../ or ..\; CR and LF become
    // spaces, and i_b decides whether to wait for exit. A start failure goes to err_s as SW_ERROR.
    if (SW_OFF!=dot_dot_check(i_1_s)) return SW_ERROR;
    if (SW_OFF!=dot_dot_check(i_2_s)) return SW_ERROR;
    try {
      Process wa=new Process();
      wa=Process.Start(i_1_s.Replace('\r',' ').Replace('\n',' '),
          i_2_s.Replace('\r',' ').Replace('\n',' '));
      if (i_b) wa.WaitForExit();
    } catch(System.Exception wd) {
      err_s="exe("+i_1_s+")"+wd.Message;
      return SW_ERROR;
    }
    return SW_OFF;
  }
  //========================================================================
  public bool prog_left(string i_s) {
    // The prog_ helpers parse the current script line prog_s at the shared cursor prog, and each
    // one advances that cursor.
    return equal_left(ref prog,i_s,prog_s);
  }
  //========================================================================
  public bool prog_word(ref string o_s,string i_s) {
    // Stores the text before the next delimiter from i_s, leaving the delimiter in prog_c;
    // prog_skip does the same move without keeping the text.
    return word(ref o_s,ref prog,ref prog_c,prog_s,i_s,SW_ON);
  }
  //========================================================================
  public bool prog_skip(string i_s) {
    string wa="";
    return word(ref wa,ref prog,ref prog_c,prog_s,i_s,SW_OFF);
  }
  //========================================================================
  public string server_file_path() {
    // Server folders under os_drive_s. For example, with "/home" and system ABC, this gives
    // /home/I/FILE/ABC.I, and the tmp path gives /home/I/TMP/ABC.I/REAL.
    return os_drive_s+DIR_S+"I"+DIR_S+"FILE"+DIR_S+system_s+".I";
  }
  //========================================================================
  public string server_tmp_path() {
    return os_drive_s+DIR_S+"I"+DIR_S+"TMP"+DIR_S+system_s+".I"+DIR_S+test_s;
  }
  //========================================================================
  public string server_share_path() {
    return os_drive_s+DIR_S+"I"+DIR_S+"FILE"+DIR_S+"SHARE";
  }
  //========================================================================
  public int server_halt_exe(string i_color_s,string i_file_s) {
    string wa;
    // Starts the menu executable from the server BIN folder with the _HALT.TXT script and the file
    // and colour arguments, without waiting.
    wa=os_drive_s+DIR_S+"I"+DIR_S+"BIN"+DIR_S;
    try {
      Process.Start(
          wa+IV_S+"MENU"+OS_S+".EXE",
          lang_system_s+" "+exe_param_s+" "+wa
          +IV_S+"_HALT.TXT ZZZZ_ARG_FILE="+i_file_s+" ZZZZ_ARG_COLOR="+i_color_s);
    } catch(System.Exception wd) {
      err_s="(HALT="+i_file_s+")"+wd.Message;
      rc=SW_ERROR;
    }
    return rc;
  }
  //========================================================================
  public string fix_form_length(string i_s,int i_i) {
    // Truncates to i_i columns, then pads with spaces to exactly i_i. For example, "あいう" with 5
    // gives "あい" plus one space.
    string wa=set_form_length(i_s,i_i);
    return wa.PadRight(wa.Length+i_i-form_length(wa));
  }
  //========================================================================
  public string set_form_length(string i_s,int i_i) {
    int wa;int wd;int wi;
    int wj=0;
    if (""!=i_s) {
      // Stops before the character that would pass i_i columns, so a wide character or surrogate
      // pair is never split.
      for (wa=0;wa<i_s.Length;wa++) {
        wi=wa;
        wd=form_length(ref wa,i_s[wa]);
        if (wj+wd>i_i) return i_s.Substring(0,wi);
        wj+=wd;
      }
    }
    return i_s;
  }
  //========================================================================
  public void set_db_soft(string i_db_soft_s) {
    db_soft_s=i_db_soft_s;
    // The database kind is the first letter of the database software name, or "M" when that name
    // is empty.
    db_s=(0==db_soft_s.Length ? "M" : db_soft_s.Substring(0,1));
    set_db();
  }
  //========================================================================
  public void set_db() {
    // Reconfigures db_o and closes the current SQL connection with COMMIT, so the next statement
    // reconnects with the new settings.
    db_o.set(db_s,system_s,db_soft_s);
    sql_o.sql_close(COMMIT,0);
  }
  //========================================================================
  public void set_password(ref string i_s) {
    // Only for one fixed job code, in REAL and on the machine named by server_name_s, the *REAL*,
    // *TEST* and *LINK* markers in the text are replaced with values from ic_password.pwddb.
    if ("ZZZZ010540"==job_s && "REAL"==test_s
        && server_name_s==Environment.MachineName.ToUpper()) {
      i_s=i_s.Replace("*REAL*",ic_password.pwddb(
          password_real_s,"_PASSWORD_REAL",this,"OUT"));
      i_s=i_s.Replace("*TEST*",ic_password.pwddb(
          password_test_s,"_PASSWORD_TEST",this,"OUT"));
      i_s=i_s.Replace("*LINK*",ic_password.pwddb(
          password_link_s,"_PASSWORD_LINK",this,"OUT"));
    }
  }
  //========================================================================
  public string set_char(string i_s) {
    // Quoted, escaped literal; an empty value becomes a single space, the same blank that z_char
    // uses as its column default.
    return "'"+space(sql_string(i_s))+"'";
  }
  //========================================================================
  public string sql_char(string i_s) {
    // Adds db_o.n_s before the literal for national-character columns.
    return db_o.n_s+set_char(i_s);
  }
  //========================================================================
  public string sql_string(string i_s) {
    // Doubles single quotes; database kind "P" also doubles backslashes. For example, O'K becomes
    // O''K.
    return ("P" == db_s
        ? i_s.Replace("'","''").Replace("\\","\\\\") : i_s.Replace("'","''"));
  }
  //========================================================================
  public string sql_data(ic_data i_data_o,string i_s) {
    int wa=0;
    string wd="'";
    string wi=i_data_o.data_s;
    // Numbers with no LIKE mode are unquoted; an empty value, or one made only of 0, sign and '.'
    // characters, becomes 0. Type E goes through datetime_edit mode 2 in quotes. An empty text
    // value becomes ' '.
    if (""==i_s && equal(i_data_o.type1_s,"+","-","F")) {
      wd="";
      if (""==i_data_o.data_s) wi="0";
      for (wa=0;wa<wi.Length;wa++) if ('0'!=wi[wa] && '+'!=wi[wa]
          && '-'!=wi[wa] && '.'!=wi[wa]) break;
      if (wa==wi.Length) wi="0";
    }
    else if ("E"==i_data_o.type1_s) {
      wi=datetime_edit(wi,2);
      wd="'";
    }
    else if (""==i_s && ""==i_data_o.data_s) wi=" ";
    else wi=sql_string(wi);
    return (("'"==wd) && ""!=sql_nchar(i_data_o) ? db_o.n_s : "")
        +wd+(equal(i_s,"I","E")?"%":"")+wi+(equal(i_s,"L","I")?"%":"")+wd;
  }
  //========================================================================
  public string sql_nchar(ic_data i_data_o) {
    // True-prefix test on the first type code and the second type character against type1_nchar_s
    // and type2_nchar_s.
    return (-1!=type1_nchar_s.IndexOf(i_data_o.type1_s[0])
        || -1!=type2_nchar_s.IndexOf(i_data_o.type2_c)
        ? db_o.n_s : "");
  }
  //========================================================================
  public string sql_permission() {
    // Falls back to "ZZZZ" when reading the current program's permission throws, for example while
    // program_o is still null.
    try { return program_o.job_permission_s;
    } catch (System.Exception) { return "ZZZZ"; }
  }
  //========================================================================
  public string type(string i_type_s) {
    string[] wa={"DECIMAL","INT"};
    string[] wd={"FLOAT","DOUBLE"};
    string[] wi={"DATETIME","DATE","TIMESTAMP"};
    // Exact, case-sensitive mapping of column type names to type codes: DECIMAL and INT give "-",
    // FLOAT and DOUBLE give "F", date types give "E", and anything else gives " ".
    if (-1!=Array.IndexOf(wa,i_type_s))  return "-";
    if (-1!=Array.IndexOf(wd,i_type_s))  return "F";
    if (-1!=Array.IndexOf(wi,i_type_s))  return "E";
    return " ";
  }
  //========================================================================
  //  #WORD	EQUAL,COLUMN=15,...
  //		-------i_s-------      W|o[i_index]=i_char
  //      o_char  i_char
  //    ^index(word)
  public bool word(ref string o_s,ref int o_index,ref char o_char_c,
      string i_s,string i_char_s,int sw_set) {
    // Scans for any delimiter in i_char_s while skipping single-quoted text. For example,
    // "EQUAL,COLUMN=15" with ",=" from 0 gives "EQUAL", delimiter ',' and index 6. Quoted text
    // stays in the word with its quotes.
    char[] wa=(i_char_s+"'").ToCharArray();
    int wd=o_index;
    int wi;
    while (i_s.Length>o_index &&
        -1!=(wi=o_index=i_s.IndexOfAny(wa,o_index))) {
      if ('\'' == i_s[o_index]) {
        // An unclosed quote ends the scan like a missing delimiter: index at the end, delimiter 0,
        // rest of text as the word, and false.
        if (i_s.Length<=++o_index || -1==(wi=o_index=i_s.IndexOf('\'',o_index))) break;
        ++o_index;
        continue;
      }
      else {
        if (1==sw_set) o_s=i_s.Substring(wd,o_index-wd).Trim();
        o_char_c=i_s[o_index++];
        return true;
      }
    }
    o_index=i_s.Length;o_char_c=(char)0;
    if (1==sw_set) o_s=(wd<i_s.Length ? i_s.Substring(wd) : "");
    err_s="'"+i_char_s+"' not found";
    return false;
  }
  //========================================================================
  public void title_bar() {
    // Caption shows the window number, program count, job, system, server, language, then job name
    // and title when set, and the version.
    text_s=window_s+" "+program_list_o.a.Count+"/"+job_s+"/"
        +system_s+"/"+server_name_s+"/"+lang_s
        +" "+(""==job_name_s?"":"("+job_name_s+")")
        +(""==title_s ? "" : "["+title_s+"]")+" I VER "+VERSION_S;
    form_o.Text=text_s;
  }
  //========================================================================
  public bool to_decimal(ref decimal o_d,string i_s,char i_type_c,int i_sw) {
    o_d=0;
    // Empty text counts as 0 and succeeds. A negative value is refused, and reset to 0, unless the
    // type is '-'; i_sw 1 also records the reason in err_s.
    if ("" == i_s) return true;
    try { o_d=System.Convert.ToDecimal(i_s);
    } catch (System.Exception) {
      if (1==i_sw) err_s="("+i_s+") Not Decimal";
      return false;
    }
    if ('-'!=i_type_c && 0>o_d) {
      if (1==i_sw) err_s="("+i_s+") Minus";
      o_d=0;
      return false;
    }
    return true;
  }
  //========================================================================
  public bool to_double(ref double o_e,string i_s,int i_sw) {
    o_e=0;
    // Empty text counts as 0 and succeeds.
    if ("" == i_s) return true;
    try { o_e=(double)Convert.ToDouble(i_s);
    } catch (System.Exception) {
      if (1==i_sw) err_s="("+i_s+") not FLOAT(double)";
      return false;
    }
    return true;
  }
  //========================================================================
  public bool to_int(ref int o_i,string i_s,char i_type_c) {
    o_i=0;
    if ("" != i_s) {
      try { o_i=Convert.ToInt32(i_s);
      } catch (System.Exception) { err_s="("+i_s+") not int"; return false; }
    }
    // Negatives need type '-', and type '0' also refuses zero; each refusal resets the value to 0.
    if ('-' != i_type_c && 0 > o_i)
        { err_s="("+i_s+") Minus"; o_i=0; return false; };
        if ('0' == i_type_c && 0 == o_i)
        { err_s="("+i_s+") Zero" ; o_i=0; return false; };
        return true;
  }
  //========================================================================
  public string to_string(ArrayList i_a) {
    string wa="";
    // The elements must be boxed chars; trailing spaces are trimmed from the joined text.
    foreach (char wd in i_a) wa+=wd;
    return wa.TrimEnd();
  }
  //========================================================================
  //#READ path,kind
  public int read(string i_file_s,string i_encoding_s,ref string o_data_s) {
    int wa;
    // Reads only the first line; the read code is returned, and open failure gives SW_ERROR, which
    // window_begin treats as a free slot.
    ic_read wd=new ic_read(this);
    o_data_s="";
    if (!wd.open(i_file_s,i_encoding_s)) return SW_ERROR;
    wa=wd.read();
    o_data_s=wd.data_s;
    wd.close();
    return wa;
  }
  //========================================================================
  public void trace(int i_sw,string i_s) {
    // After the first traced line, the mode switches to ADD for the rest of the run.
    if ("1"==sw_trace_s || ("0"==sw_trace_s && SW_ON==i_sw)) {
      write(trace_s,trace_add_s,"UTF-8",i_s);
      trace_add_s="ADD";
    }
  }
  //========================================================================
  public int use_job(int i_sw) {
    // Counts one use per month, job, computer and person. The call is skipped when i_sw and
    // sw_use_job are both off, and always in TEST. An empty person is stored and matched as "?".
    if (SW_OFF==i_sw && SW_OFF==sw_use_job) return SW_OFF;
    sw_use_job=SW_OFF;
    if ("TEST"==test_s) return SW_OFF;
    string wd=sql_o.m_real_dbo_zzzz()+"_I_USE_TABLE";
    string wa=" WHERE ZZZZ_YEAR_MONTH="+db_o.sql_yyyymm_s
        +" AND ZZZZ_JOB='"+space(sql_string(job_s))+"' AND ZZZZ_COMPUTER='"
        +space(sql_string(computer_s))+"' AND ZZZZ_PERSON='"
        +("" == person_s ? "?" : sql_string(person_s))+"'";
    int wi=SW_OFF;
    // The insert adds a zero row only when none exists, so the following update always finds
    // exactly the row it must increment and un-cancel.
    if (wi!=sql_o.sql_dbo_zzzz("INSERT INTO  "+wd
        +"(Z_ADD,ZZZZ_YEAR_MONTH,ZZZZ_JOB,ZZZZ_COMPUTER,ZZZZ_PERSON,ZZZZ_USE)"
        +"SELECT "+db_o.date_value_s+","+db_o.sql_yyyymm_s+",'"
        +space(sql_string(job_s))+"','"+space(sql_string(computer_s))+"','"
        +("" == person_s ? "?" : sql_string(person_s))
        +"',0 "+db_o.from_dual_s+" WHERE NOT EXISTS(SELECT ZZZZ_YEAR_MONTH FROM "+wd+wa+")"))
        return SW_ERROR;
    if (SW_OFF!=sql_o.sql_dbo_zzzz(
        "UPDATE "+wd+" SET ZZZZ_USE=ZZZZ_USE+1,Z_CANCEL=NULL"+wa))
        return SW_ERROR;
    return SW_OFF;
  }
  //========================================================================
  // TIME's status row of a job group in _I_TIME_TABLE, one a start slot (job, hh, mm, as the
  // caller gives them): RUN with the step at each step, blank with the end time at the end, ERROR
  // with the end time and the error.
  public void update_time(string i_status_s,string i_text_s) {
    string wd=sql_o.m_real_dbo_zzzz()+"_I_TIME_TABLE";
    // Job, hh and mm are passed twice, once for the inserted row and once for the NOT EXISTS check
    // through markers 3 to 5.
    time_sql("INSERT INTO "+wd+"("+z_insert_name()+",ZZZZ_JOB,ZZZZ_HH,ZZZZ_MM) SELECT "
        +z_insert_value()+","+sql_o.parameter(0)+","+sql_o.parameter(1)+","+sql_o.parameter(2)+" "
        +db_o.from_dual_s+" WHERE NOT EXISTS(SELECT ZZZZ_JOB FROM "+wd+time_where(3)+")",
        jobg_job_s,hh_s,mm_s,jobg_job_s,hh_s,mm_s);
    // The end time stays blank while the status is RUN; otherwise it is end_time_s, or the current
    // compact time when end_time_s is empty.
    time_sql("UPDATE "+wd+" SET "+z_update("CHANGE","")+",ZZZZ_STATUS="+sql_o.parameter(0)
        +",ZZZZ_BEGIN_TIME="+sql_o.parameter(1)+",ZZZZ_END_TIME="+sql_o.parameter(2)
        +",ZZZZ_BEGIN_JOB="+sql_o.parameter(3)+",ZZZZ_BEGIN_MENU="+sql_o.parameter(4)
        +",ZZZZ_RUN_JOB="+sql_o.parameter(5)+",ZZZZ_ERROR="+sql_o.parameter(6)+time_where(7),
        i_status_s,jobg_begin_time_s,"RUN"==i_status_s ? "" : ""!=end_time_s ? end_time_s : datetime(DateTime.Now,0),
        jobg_begin_job_s,jobg_begin_menu_s,job_s,i_text_s,jobg_job_s,hh_s,mm_s);
  }
  // The start slot's row: the markers of its job, hh and mm are values i_i to i_i+2.
  private string time_where(int i_i) {
    return " WHERE ZZZZ_JOB="+sql_o.parameter(i_i)+" AND ZZZZ_HH="+sql_o.parameter(i_i+1)
        +" AND ZZZZ_MM="+sql_o.parameter(i_i+2);
  }
  //========================================================================
  // A job group's BEGIN, END and ERROR notices go into the time log beside its steps' rows.
  public void time_send(string i_begin_s,string i_job_s,string i_kind_s,string i_s) {
    insert_time_log(i_begin_s,i_job_s,i_kind_s,i_s);
  }
  //========================================================================
  // One row of _I_TIME_LOG_TABLE: START/STOP of a step (STOP with the step's begin time), a
  // MESSAGE (kind blank) or a notice; Z_ADD is the database's time.
  public void insert_time_log(string i_begin_s,string i_job_s,string i_kind_s,string i_s) {
    time_sql("INSERT INTO "+sql_o.m_real_dbo_zzzz()+"_I_TIME_LOG_TABLE("+z_insert_name()
        +",ZZZZ_JOB,ZZZZ_KIND,ZZZZ_BEGIN_TIME,ZZZZ_LOG) VALUES("+z_insert_value()+","
        +sql_o.parameter(0)+","+sql_o.parameter(1)+","+sql_o.parameter(2)+","+sql_o.parameter(3)+")",
        i_job_s,i_kind_s,i_begin_s,set_form_length(i_s,200));
  }
  //========================================================================
  // The time rows go through a connection of their own, so that a script's connection and
  // transaction stay as they are, and leave the script's error and SQL results untouched. The
  // values go to the database as parameters, in the order of their markers, blank as sql_char
  // gives it.
  private void time_sql(string i_sql_s,params string[] i_value_sx) {
    string wa=err_s;string wd=err3_s;string wi=db_error_s;int wj=db_record_cnt;
    // Each empty value becomes a single space before binding.
    for (int wk=0;i_value_sx.Length>wk;wk++) i_value_sx[wk]=space(i_value_sx[wk]);
    if (null==time_sql_o) time_sql_o=new ic_sql(this);
    // A failure is only traced; err_s and the other fields are then restored, so no caller sees an
    // error from a time row.
    if (SW_OFF!=time_sql_o.sql_dbo_zzzz(i_sql_s,i_value_sx)) trace(1,"(TIME):"+err_s);
    err_s=wa;err3_s=wd;db_error_s=wi;db_record_cnt=wj;
  }
  //========================================================================
  // CGI: the page's body begins once (sw_cgi 2).
  public void cgi_body() {
    if (1!=sw_cgi) return;
    Console.WriteLine("</head><body>");
    sw_cgi=2;
  }
  //========================================================================
  public void cgi_abort(string i_s) {
    // Keeps the message for cgi_end, which prints it HTML-encoded on the page.
    err_s=i_s;
    trace(1,"(CGI):"+i_s);
  }
  //========================================================================
  // CGI: closes the page, with the error (escaped) when there is one.
  public void cgi_end() {
    if (0==sw_cgi) return;
    // A page still in state 1 gets its body tag first, so the closing tags always follow an open
    // body.
    cgi_body();
    if (""!=err_s) Console.WriteLine("<p class=\"red\">"
        +System.Net.WebUtility.HtmlEncode(err_s+" "+err2_s)+"</p>");
    Console.WriteLine("</body></html>");
  }
  //========================================================================
  public bool window_begin() {
    int wa;string wd;
    string wi="";
    // Tries $WINDOW00$.$$$ to $WINDOW99$.$$$; a slot is taken when reading it fails with a code
    // above SW_ON and the writer can open it. That writer holds the file until window_end.
    for (wa=0;100>wa;wa++) {
      string wj=wa.ToString("d2");
      wd="$WINDOW"+wj+"$.$$$";
      if (SW_ON<read(wd,"",ref wi)) if (window_write_o.open(wd,"","")) {
        window_s=wj;window_file_s=wd;
        return true;
      }
    }
    err_s="window 99 orver";
    sw_err=SW_ABORT;
    return false;
  }
  //========================================================================
  public void window_end() {
    // Cancels any socket receive, then closes and deletes the window file; a failed delete is
    // ignored.
    socket_o.receive_cancel();
    if (""!=window_file_s) {
      window_write_o.close();
      try { System.IO.File.Delete(window_write_o.file_s);
      }
      catch (System.Exception) {}
    }
  }
  //========================================================================
  public bool write(string i_file_s,string i_append_s,string i_encoding_s,
      string i_data_s) {
    bool wa;
    ic_write wd=new ic_write(this);
    // Opens, writes one value and closes; the result is the write's success.
    if (!wd.open(i_file_s,i_append_s,i_encoding_s)) return false;
    wa=wd.write(i_data_s);
    wd.close();
    return wa;
  }
  //========================================================================
  public string z_create() {
    // Audit column definitions in CANCEL, CHANGE, ADD, last computer, last job order; z_all_name
    // lists the names in the same order.
    return z_create("CANCEL")+","
        +z_create("CHANGE")+","
        +z_create("ADD")
        +",Z_LAST_COMPUTER"+z_char("15")+",Z_LAST_JOB"+z_char("10");
  }
  //========================================================================
  private string z_char(string i_s) {
    return " CHAR("+i_s+") DEFAULT ' ' NOT NULL";
  }
  //========================================================================
  public string z_insert_name() {
    // Column names matching z_insert_value's four values, in order: Z_ADD, Z_ADD_PERSON,
    // Z_LAST_COMPUTER, Z_LAST_JOB.
    return z_z("ADD","")+","+z_last("");
  }
  //========================================================================
  public string z_insert_value() {
    // The database's current time, then the person, computer and job as blank-padded literals.
    return db_o.date_value_s+",'"+space(sql_string(person_s))
        +"','"+space(sql_string(computer_s))+"','"+space(sql_string(job_s))+"'";
  }
  //========================================================================
  public string z_update(string i_s,string i_o_s) {
    int wa=0;
    string wd="=";
    // ADD_CHANGE1 returns only the column names, ADD_CHANGE2 only the values (for INSERT ...
    // SELECT lists), and other ADD_CHANGE kinds return name=value pairs. Columns read through
    // i_o_s, a prefix such as a table alias.
    if ("ADD_CHANGE1"==i_s) {
      wa=1;
      wd="";
    }
    else if ("ADD_CHANGE2"==i_s) {
      wa=2;
      wd="";
    }
    else if (i_s.StartsWith("ADD_CHANGE")) wa=3;
    // Revives a row: Z_CANCEL becomes null. A live row keeps Z_ADD and its person and gets a new
    // Z_CHANGE. A cancelled row gets a new Z_ADD and keeps its old Z_CHANGE.
    string wj=""+(2==wa ? "" : "Z_CANCEL")+wd
        +(1==wa ? "" : "CAST(NULL AS "+db_o.sql_datetime_s+")")+","
        +(2==wa ? "" : "Z_ADD")+wd+(1==wa ? "" : "CASE WHEN "+i_o_s
        +"Z_CANCEL IS NULL THEN "+i_o_s+"Z_ADD ELSE "+db_o.date_value_s+" END")+","
        +(2==wa ? "" : "Z_ADD_PERSON")+wd+(1==wa ? "" : "CASE WHEN "+i_o_s
        +"Z_CANCEL IS NULL THEN "+i_o_s+"Z_ADD_PERSON ELSE '"+space(sql_string(person_s))
        +"' END")+","
        +(2==wa ? "" : "Z_CHANGE")+wd
        +(1==wa ? "" : "CASE WHEN "+i_o_s+"Z_CANCEL IS NULL THEN "+db_o.date_value_s
        +" ELSE "+i_o_s+"Z_CHANGE END")+","
        +(2==wa ? "" : "Z_CHANGE_PERSON")+wd
        +(1==wa ? "" : "CASE WHEN "+i_o_s+"Z_CANCEL IS NULL THEN '"+space(sql_string(person_s))
        +"' ELSE "+i_o_s+"Z_CHANGE_PERSON END");
    // Plain kinds set Z_<kind> to now and Z_<kind>_PERSON to the person; ADD also clears Z_CANCEL
    // and Z_CHANGE. Every kind ends with the last computer and job.
    if (0==wa) {
      wj=""+("ADD"==i_s ? "Z_CANCEL=CAST(NULL AS "+db_o.sql_datetime_s
          +"),Z_CHANGE=CAST(NULL AS "+db_o.sql_datetime_s+")," : "")+
          "Z_"+i_s+"="+db_o.date_value_s
          +",Z_"+i_s+"_PERSON='"+space(sql_string(person_s))+"'";
    }
    return wj+","+(2==wa ? "" : "Z_LAST_COMPUTER")+wd
        +(1==wa ? "" : "'"+space(sql_string(computer_s))+"'")+","+(2==wa ? "" :
        "Z_LAST_JOB")+wd+(1==wa ? "" : "'"+space(sql_string(job_s))+"'");
  }
  //========================================================================
  private string z_last(string i_sep_s) {
    // i_sep_s wraps each name, for example in quotes for a quoted identifier list.
    return i_sep_s+"Z_LAST_COMPUTER"+i_sep_s+","
        +i_sep_s+"Z_LAST_JOB"+i_sep_s;
  }
  //========================================================================
  private string z_z(string i_s,string i_sep_s) {
    return i_sep_s+"Z_"+i_s+i_sep_s+","+i_sep_s+"Z_"
        +i_s+"_PERSON"+i_sep_s;
  }
  //========================================================================
  public string z_all_name(string i_sep_s) {
    return (z_z("CANCEL",i_sep_s)+","
        +z_z("CHANGE",i_sep_s)+","
        +z_z("ADD",i_sep_s)+","
        +z_last(i_sep_s));
  }
  //========================================================================
  private string z_create(string i_s) {
    return "Z_"+i_s+" "+db_o.sql_datetime_s+" "
        +("ADD"==i_s ?
        "DEFAULT "+db_o.date_value_s+" NOT NULL"
        : db_o.sql_null_s )
        +",Z_"+i_s+"_PERSON"+z_char("8");
  }
  //========================================================================
  private string space(string i_s) {
    // Empty text becomes a single space, matching the blank that z_char gives as the column
    // default.
    return ""==i_s ? " " : i_s;
  }
  //========================================================================
  public void space_cut(ref string i_s) {
    int wa=0;
    // Keeps only the text before the first space.
    if (-1!=(wa=i_s.IndexOf(' ')))
      i_s=i_s.Substring(0,wa);
  }
  //========================================================================
  public string arg_set(string i_s) {
    // '#' is escaped first and decoded last in arg_get, so the #q, #p, #e, #a and #y codes never
    // clash with literal text. For example, a"b#q becomes a#qb#cq and decodes back to a"b#q.
    return i_s.Replace("#","#c").Replace("\"","#q").Replace("%","#p")
        .Replace("!","#e").Replace("`","#a").Replace("\\","#y");
  }
  //========================================================================
  public string arg_get(string i_s) {
    return i_s.Replace("#q","\"").Replace("#p","%").Replace("#e","!")
        .Replace("#a","`").Replace("#y","\\").Replace("#c","#");
  }
  //========================================================================
  public string before_one_sec(string i_s) {
    int wa=0;
    int wd=0;
    int wi=0;
    try {
      // Steps an HHmmss string back one second, borrowing from minutes and hours and wrapping
      // 000000 to 235959. For example, 120000 gives 115959. Text that does not parse is returned
      // unchanged.
      wi=System.Convert.ToInt32(i_s.Substring(4,2));
      if (0<wi) { wi--;i_s=i_s.Substring(0,4)+wi.ToString("D2");}
      else {
        wd=System.Convert.ToInt32(i_s.Substring(2,2));
        if (0<wd) { wd--;i_s=i_s.Substring(0,2)+ wd.ToString("D2")+"59";}
        else {
          wa=System.Convert.ToInt32(i_s.Substring(0,2));
          if (0<wa) wa--;
          else  wa=23;
          i_s=wa.ToString("D2")+"5959";
        }
      }
    } catch (System.Exception) {}
    return i_s;
  }
  //========================================================================
  public string set_display(char i_type2_c,string i_s) {
    // Type '*' masks the trimmed text: '*' for each half-width or kana character, '＊' for each
    // wide character or surrogate pair, and nothing for combining marks. Other types return the
    // text as it is.
    if ('*'==i_type2_c) {
      string wa="";
      i_s=i_s.Trim();
      for (int wd=0;wd<i_s.Length;wd++) {
        int wi=kind_code(i_s[wd]);
        if (equal(wi,HALF,KANA)) wa+="*";
        else if (equal(wi,FULL,SURROGATE)) wa+="＊";
        if (SURROGATE==wi) wd++;
      }
      return wa;
    }
    return i_s;
  }
  //========================================================================
  public int unicode_length(string i_s) {
    int wa=0;
    for (int wd=0;wd<i_s.Length;wd++,wa++) {
      if (Char.IsSurrogate(i_s[wd])) wd++;
      else while (true) if (wd+1<i_s.Length && UNION==kind_code(i_s[wd+1])) wd++;
        else break;
    }
    return wa;
  }
  //========================================================================
  public string set_unicode(string i_s,int i_pos,int i_len,int i_sw) {
    int wa=KANA;
    int wd=0;
    // Skips to the 1-based character position i_pos, keeping pairs and combining marks together. A
    // position past the end gives "", and length -1 returns the rest.
    for (int wi=1;wi<i_pos && wd<i_s.Length;wd++,wi++) {
      if (Char.IsSurrogate(i_s[wd])) wd++;
      while (true)
        if (wd+1<i_s.Length && UNION==kind_code(i_s[wd+1])) wd++;
        else break;
    }
    if (wd>=i_s.Length) return "";
    if (-1==i_len) return i_s.Substring(wd);
    wa=wd;int wj=wd;int wk=0;
    for (wk=0;wk<i_len && wd<i_s.Length;wk++) {
      if (Char.IsSurrogate(i_s[wd])) {
        wd++;wd++;
      }
      else {
        wd++;
        while (true)
          if (wd<i_s.Length && UNION==kind_code(i_s[wd])) wd++;
          else break;
      }
      // With i_sw off, the cut stops before a character that would make the UTF-16 length exceed
      // i_len; for example, a surrogate pair with i_len 1 gives "".
      if (SW_OFF==i_sw) if (i_len<wd-wa) {wd=wj;break;}
      if (wk==i_len-1) break;
      wj=wd;
    }
    if (wd>i_s.Length) wd=i_s.Length;
    return i_s.Substring(wa,wd-wa);
  }
  //========================================================================
  //@encoding
  public System.Text.Encoding encoding(string i_s) {
    System.Text.Encoding wa;
    // Empty text means the system default encoding; an unknown name gives null with err_s set.
    if ("" == i_s) wa=System.Text.Encoding.Default;
    else {
      try { wa=System.Text.Encoding.GetEncoding(i_s);}
      catch (System.ArgumentException) {
        err_s="Encoding("+i_s+") Error";
        wa=null;
      }
    }
    return wa;
  }
  //========================================================================
  //#SPLIT_COMMMA
  public ArrayList split_comma(string i_s) {
    ArrayList wa=new ArrayList();
    int wd=0;
    int wi=0;
    int wj=0;
    // Splits on commas outside single quotes, keeping the quotes. For example, "a,'b,c',d" gives a
    // / 'b,c' / d. A trailing comma adds no empty last piece, and empty input gives an empty list.
    for (wi=0;wi<i_s.Length;wi++) {
      if ('\''==i_s[wi]) wj=(0!=wj ? 0 : 1);
      if (1==wj) continue;
      if (','==i_s[wi]) {
        wa.Add(i_s.Substring(wd,wi-wd));
        wd=wi+1;
      }
    }
    if (wd<i_s.Length) wa.Add(i_s.Substring(wd));
    return wa;
  }
  //========================================================================
  public void draw_string(Graphics i_g,float i_width,string i_s,Font i_f,Brush i_b
      ,float i_x,float i_y) {
    string wa="";
    float wd=i_x;
    // Draws one character per grid cell; a width of 0 means one tenth of the width of ten X's.
    // Wide characters advance two cells, and combining marks are drawn at the previous character's
    // x without advancing. Drawing errors are ignored.
    if (0==i_width) i_width=(float)i_g.MeasureString(
        "XXXXXXXXXX",i_f).Width/10;
    for (int wi=0;wi<i_s.Length;wi++) {
      wa=""+i_s[wi];
      if (Char.IsSurrogate(i_s[wi]) && wi+1<i_s.Length) wa+=(i_s[++wi]);
      try {
        i_g.DrawString(wa,i_f,i_b,UNION==kind_code(wa[0]) ? wd : i_x ,i_y,sf_o);
      }
      catch (System.Exception) {}
      wd=i_x;
      i_x+=(form_length(wa[0])*i_width);
    }
  }
  //=====================================================
  public bool equal(string i_s,string ix1_s) {
    // Each equal overload is true when the first argument equals any of the others; strings
    // compare by value with ==.
    if (i_s == ix1_s) return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s) {
    if (i_s == ix1_s || i_s == ix2_s) return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s) return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s) return true;
    else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s,
      string ix5_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s)
      return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s,
      string ix5_s,string ix6_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s
        || i_s == ix6_s) return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s,
      string ix5_s,string ix6_s,string ix7_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s
        || i_s == ix6_s || i_s == ix7_s) return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s,
      string ix5_s,string ix6_s,string ix7_s,string ix8_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s
        || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s)
      return true;else return false;
  }
  public bool equal(string i_s,string ix1_s,string ix2_s,string ix3_s,string ix4_s,
      string ix5_s,string ix6_s,string ix7_s,string ix8_s,string ix9_s) {
    if (i_s == ix1_s || i_s == ix2_s || i_s == ix3_s || i_s == ix4_s || i_s == ix5_s
        || i_s == ix6_s || i_s == ix7_s || i_s == ix8_s || i_s == ix9_s)
      return true;else return false;
  }
  //=============================================================
  public bool equal(char i_c,char ix1_c) {
    // The char overloads compare by code unit, in the same any-of form.
    if (i_c == ix1_c) return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c) {
    if (i_c == ix1_c || i_c == ix2_c) return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c) return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c) return true;
    else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c,
      char ix5_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c)
      return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c,
      char ix5_c,char ix6_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c
        || i_c == ix6_c) return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c,
      char ix5_c,char ix6_c,char ix7_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c
        || i_c == ix6_c || i_c == ix7_c) return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c,
      char ix5_c,char ix6_c,char ix7_c,char ix8_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c
        || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c)
      return true;else return false;
  }
  public bool equal(char i_c,char ix1_c,char ix2_c,char ix3_c,char ix4_c,
      char ix5_c,char ix6_c,char ix7_c,char ix8_c,char ix9_c) {
    if (i_c == ix1_c || i_c == ix2_c || i_c == ix3_c || i_c == ix4_c || i_c == ix5_c
        || i_c == ix6_c || i_c == ix7_c || i_c == ix8_c || i_c == ix9_c)
      return true;else return false;
  }
  //=============================================================
  public bool equal(int i,int ix1) {
    // The int overloads are used with the SW_ and kind-code constants, for example equal(kind,
    // HALF, KANA).
    if (i == ix1) return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2) {
    if (i == ix1 || i == ix2) return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3) {
    if (i == ix1 || i == ix2 || i == ix3) return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4) return true;
    else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4,
      int ix5) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5)
      return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4,
      int ix5,int ix6) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5
        || i == ix6) return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4,
      int ix5,int ix6,int ix7) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5
        || i == ix6 || i == ix7) return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4,
      int ix5,int ix6,int ix7,int ix8) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5
        || i == ix6 || i == ix7 || i == ix8)
      return true;else return false;
  }
  public bool equal(int i,int ix1,int ix2,int ix3,int ix4,
      int ix5,int ix6,int ix7,int ix8,int ix9) {
    if (i == ix1 || i == ix2 || i == ix3 || i == ix4 || i == ix5
        || i == ix6 || i == ix7 || i == ix8 || i == ix9)
      return true;else return false;
  }
}
