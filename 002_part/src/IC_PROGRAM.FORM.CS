using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;

public partial class ic_program {

//10**********************************
//    プログラム実行
//**********************************************************************
public void begin2() {
  line = begin_line;
  if ( section("BEGIN",BEGIN) != 0 ) {
    z.sw_err = z.SW_ABORT;	return;
  }
  if ( 0 <= z.sw_program && z.sw_program != z.program_list_o.a.Count ) {
    return;
  }
  if ( 'M' == z.program_c || "NOT" == program_s ) {
    begin_data();
    data_save("DATA");
  }
  else {
    if ( 0 == set_start ) {
      display(0 , (ic_data)set_a[0] ,"SET");
    }
    begin_set(1);
  }

  main( (0 == control_ix[C_BEGIN_ENTER] &&
		("NOT"==program_s || 1==z.program_list_o.a.Count || -1!=set_input_end_cnt) )?
		Keys.None : Keys.Enter , false , 0 );

}

//20**********************************
//    データセクションの開始 
//**********************************************************************
private void begin_data() {
  now_kind_s = "DATA";
  now_cnt = data_start;
  keyboard_start_cnt = -1;
  now_a = data_a;
  line = line_offset + ( 0 >= line_start ? 0 : line_start - 1 );
  column = column_offset;
}

//21**********************************
//    セットセクションの開始 
//**********************************************************************
private void begin_set(int i_start) {
  now_kind_s = "SET";
  now_cnt = i_start;
  keyboard_start_cnt = -1;
  now_a = set_a;
  keyboard_cnt = set_input_start;
  line = column = 0;
  data_save("SET");
}

//30**********************************
//    SQL UPDATE
//      0: CANCEL時は全列
//**********************************************************************
private string update(string i_s) {
  string j_s=string.Empty;

  if ( "CANCEL" != i_s ) {
    j_s = sql_data_all(",",' ',1,i_s);
  }
  if ( "CHANGE" == i_s && string.Empty == j_s ) {
    sw_msg = z.txt_ng_same;	return string.Empty;
  }

  return " UPDATE " + table_edit_s + " SET " +
	("CANCEL"==i_s? string.Empty : j_s+program_name_data_sep_s ) +
	z.z_update(i_s,string.Empty) +
	" WHERE " + sql_data_all(" AND " ,'K',1 ,string.Empty);
}

//40**********************************CHANGE
//    変更
//**********************************************************************
private int program_change(int i_sw) {
  int i,j,r_sql_usr;

  if ( "INPUT" == program_s && 0 == i_sw  ) {
    i=1; j=1;
    for ( ; data_a.Count>i; i++ ) {
      if ( ' ' == ((ic_data)data_a[i]).mark1_c ) {
        if ( ((ic_data)data_a[i]).compare_save((string)z.sql_o.sql_a[j++],z) ==
									false ) {
          sw_msg = z.txt_ng_data;	return 1;
        }
      }
    }
  }

  sw_msg = -1;
  string s_update = update("CHANGE");
  if ( -1 != sw_msg ) {
    if ( 0 != i_sw ) {
      r_sql_usr = 0;
    }
    else {
      return 1;
    }
  }
  else {
    r_sql_usr = z.sql_o.sql_usr(s_update,z.inp_out_s);
  }

  if ( 0 == r_sql_usr ) {	sw_msg = z.txt_ok_3;	}
  else {			sw_msg = z.txt_ng_xxxx;	}

  return r_sql_usr;
}

//41**********************************CANCEL
//    取消
//**********************************************************************
private int program_cancel() {
  int r_sql_usr;

  r_sql_usr = z.sql_o.sql_usr( update("CANCEL") ,usr_s );
  if ( 0 == r_sql_usr ) {	sw_msg = z.txt_ok_1;	}
  else {			sw_msg = z.txt_ng_xxxx;	}

  return r_sql_usr;
}

//42**********************************ADD
//    追加
//**********************************************************************
private int program_add() {
  int r_sql_usr;
  string s_insert;

  if ( 0 == z.db_record_cnt ) {
    s_insert = "INSERT INTO " + table_edit_s +
	"(" + program_name_key_s + program_name_data_sep_s +
	program_name_data_s + "," + z.z_insert_name() +
	")VALUES(" + sql_data_all(",",'K',0 ,string.Empty) +
	program_name_data_sep_s +
	sql_data_all(",",' ',0 ,string.Empty) + "," +
	z.z_insert_value() + ")";
  }
  else {
    s_insert = update("ADD");
  }
  r_sql_usr = z.sql_o.sql_usr(s_insert,z.inp_out_s);

  if ( 0 == r_sql_usr ) {	sw_msg = z.txt_ok_2;	}
  else {			sw_msg = z.txt_ng_xxxx;	}

  return r_sql_usr;
}

//50**********************************
//    ボタンON実行
//**********************************************************************
private int program(int i_sw) {
  int r;
  int begin_transaction=0;
  string sw = ((ic_data)data_a[0]).data_s;

  z.err_s = string.Empty;

  if ( string.Empty != ((ic_data)etc_a[STOP_BEFORE]).section1_s ||
       string.Empty != ((ic_data)etc_a[STOP_BEFORE]).section2_s ) {
    if ( 0 != z.sql_o.sql_usr("BEGIN TRANSACTION" ,z.inp_out_s) )goto ERR;
    begin_transaction = 1;
    if ( 0 != section("STOP_BEFORE",STOP_BEFORE) ) {
      sw_msg = z.txt_ng_xxxx;	goto ERR;
    }
  }

  if ( string.Empty != table_s
       && string.Empty != program_name_key_s
       && 0 == control_ix[C_PROGRAM] ) {

    if ( 0 == begin_transaction ) {
      if ( 0 != z.sql_o.sql_usr("BEGIN TRANSACTION" ,z.inp_out_s) )goto ERR;
      begin_transaction = 1;
    }

    // 主キー先行検索　3:  false  and sw=0
    if ( 0 != z.sql_o.sql_same(sql_select(
	"Z_CANCEL" + ("3"!=sw || string.Empty==program_name_data_s? 
		    string.Empty: ","+program_name_data_s),1) ) &&
	0 == i_sw ) {
      goto ERR;
    }

    // 空き番認識チェック
    if ( "2" == sw ) {
      if ( 0 != z.db_record_cnt && 0 < z.sql_o.sql_a.Count &&
	   string.Empty == (string)z.sql_o.sql_a[0] && 0 == i_sw ) {
        sw_msg = z.txt_ng_find;		goto END_err;
      }
    }

    // マスターのデータの有無チェック
    else if ( z.equal(0,z.db_record_cnt,z.sql_o.sql_a.Count) ) {
      if ( 0 == i_sw ) {
        sw_msg = z.txt_ng_none;		goto END_err;
      }
      if ( "1" == sw ) {
	goto END;
      }
      else if ( "3" == sw ) {
        sw="2";
      }
      else {
	sw = string.Empty;
      }
    }

    else if ( string.Empty != (string)z.sql_o.sql_a[0] ) {
      if ( 0 == i_sw ) {
        sw_msg = z.txt_ng_1;		goto END_err;
      }
      if ( "1" == sw ) {
	goto END;
      }
      else if ( "3" == sw ) {
        sw="2";
      }
      else {
	sw = string.Empty;
      }
    }
    // SQL UPDATE && COMMIT
    if ( "3" == sw )	{ r = program_change(i_sw); }
    else if ( "1" == sw){ r = program_cancel(); }
    else if ( "2" == sw){ r = program_add(); }
    else 		{ r = 0; }
    if ( 0 != r )	{ goto END_err; }

  }

END:
  if ( "2" == ((ic_data)data_a[0]).data_s ) { sw_msg = z.txt_ok_2; }
  else if ( "3" == ((ic_data)data_a[0]).data_s ){ sw_msg = z.txt_ok_3; }
  else if ( "1" == ((ic_data)data_a[0]).data_s ){ sw_msg = z.txt_ok_1; }
  else if ( "0" == ((ic_data)data_a[0]).data_s ){ sw_msg = z.txt_ok_0; }

  // プログラム実行後のSECTION実行
  // ERR:  sw_msgの登録が必要
  if ( string.Empty != ((ic_data)etc_a[STOP_AFTER]).section1_s ||
       string.Empty != ((ic_data)etc_a[STOP_AFTER]).section2_s ) {
    if ( 0 == begin_transaction ) {
      if ( 0 != z.sql_o.sql_usr("BEGIN TRANSACTION" ,z.inp_out_s) )goto ERR;
      begin_transaction = 1;
    }
    if ( 0 != section("STOP_AFTER",STOP_AFTER) ) {
      sw_msg = z.txt_ng_xxxx;	goto ERR;
    }
  }

  if ( 1 == begin_transaction ) {
    z.sql_o.sql_same("COMMIT TRANSACTION");
  }
  data_to_sql0();
  return 0;

END_err:
  if ( string.Empty == z.err_s ) {
    z.err_s = ( (string)z.lang_a[sw_msg]).Substring(1);
  }

ERR:
  if ( 1 == begin_transaction ) {
    z.sql_o.sql_same("ROLLBACK TRANSACTION");
  }
  data_to_sql0();
  return 1;

}

//51**********************************
//    SQL0へDATAの退避
//  ERR:  sw_msgの登録が必要
//**********************************************************************
private void data_to_sql0() {
  int j,r_sql;
  if ( "INPUT" == program_s ) {
    r_sql = (record_cnt-1)*sql_column_cnt_ix[0];
    for ( j=1 ;
	   sql_column_cnt_ix[0]>=j && data_a.Count>j ; j++,r_sql++ ) {
      sql0_a[r_sql] = ((ic_data)data_a[j]).data_s;
    }
  }
}

//60**********************************
//    SQL実行
//	0: SQL実行不可
//	1: 現時点でリレーションは使用していない
//    リレーション利用の一対多の受け入れ時はSQL入力文字数=0のdata_aを利用する
//  **********************************************************************
private bool run_sql() {
  int i,j;
  string sql_keyboard = string.Empty;

  where_and_s = "WHERE";

  z.sql_limit = sql_limit_org;
  sql_limit_org = 0;

  if ( false == z.edit( ref sql_keyboard , sql_s ) ) {
    z.sw_err = z.SW_ERROR;	return false;
  }

  sql_cnt_ix[0] = 0;

  if ( 0 == output_record_cnt ) {
    display_time();
    display_msg( (string)z.lang_a[ z.txt_run ] );

    if ( 0 != z.sql_o.sql_sel(sql0_a,sel_s,sel_test_s,sql_keyboard) ) {
      if ( 0 == control_ix[C_ERROR_SQL] ) {
        z.sw_err = z.SW_ABORT;
      }
      else {
        z.sw_err = z.SW_ERROR;
      }
    }
  }
  else {
    z.db_record_cnt = output_record_cnt;
    z.db_column_cnt = output_column_cnt;
    z.db_affected_cnt = 0;
    z.db_cancel = -1;
  }

  display_msg(string.Empty);

  if ( z.SW_OFF != z.sw_err ) {
    return false;
  }

  sql_record_cnt_ix[0] = z.db_record_cnt;
  sql_column_cnt_ix[0] = z.db_column_cnt;
  z.sql_count_123 = z.db_affected_cnt;

  page_now = 1;
  line_now = 1;
  page_max = z.db_record_cnt / form_max;

  msg_a.Clear();
  msg_a.Add(0);	// dummy

  cancel = z.db_cancel;

  record_start_cnt = record_cnt = 1;

  if ( 0 != z.db_record_cnt % form_max ) {	page_max++;	}

  record_down_limit = record_limit = record_max = z.db_record_cnt;
  i = form_max - record_max % form_max;

  record_limit += i;

  line_cnt = column_cnt = 1;

  if ( "INPUT" == program_s && 0 == control_ix[C_2] &&
					0 == control_ix[C_MAX] ) {
    record_limit += form_max;
    record_down_limit = record_limit;	// レコード記録可能
    page_max++;
    if ( 1 > i ) {
      record_limit++;	page_max++;
    }
    int cnt = form_max * sql_column_cnt_ix[0] * 3;	// ダミーレコード
    for ( i=0 ; cnt>i ; i++ ) {
      sql0_a.Add(string.Empty);
    }
  }

  if ( false == form_data(1) ) {
    return false;
  }

  if ( string.Empty == page_s ) {
    page_s = "PAGE";
  }

  j = 2 <= page_max ? form_max : 1;

  y_largechange = j; 

  y_maximum = ( 1<=page_max? page_max : 1) * form_max - 1 + (j-form_max);

  z.sc_o.ybar_o.Maximum = y_maximum;
  z.sc_o.ybar_o.LargeChange = j;

  return true;
}

//**********************************  SCROLL_X 前へ
//
//**********************************************************************
  public void scroll_x_page_down() {
    scroll_x(scroll_x_offset + form_x_max);
  }

//**********************************  SCROLL_X 次へ
//
//**********************************************************************
  public void scroll_x_page_up() {
    scroll_x(scroll_x_offset - form_x_max);
  }

//**********************************  SCROLL_X 次へ
//
//**********************************************************************
  public void scroll_x_line_down() {
   scroll_x(scroll_x_offset + 1);
  }


//**********************************  SCROLL_X 前へ
//
//**********************************************************************
  public void scroll_x_line_up() {
    scroll_x(scroll_x_offset - 1);
  }

//**********************************  SCROLL_X
//
//**********************************************************************
  public void scroll_x(int i_i)
  {
    if ( 0 == sw_x_scroll )	return;

    if ( 0 > i_i ) {
      i_i = 0;
    }
    else if ( z.sc_o.xbar_o.Maximum < i_i ) {
      i_i = z.sc_o.xbar_o.Maximum;
    }
    if ( i_i != scroll_x_offset ) {
      z.sc_o.xbar_o.Value = scroll_x_offset = i_i;
      paint_list_o.on_paint(z);
    }
  }

//**********************************  SCROLL_Y 前へ
//
//**********************************************************************
  public void scroll_y_page_down( int i_sw ) {
    scroll_y(record_start_cnt + form_max,i_sw);
  }

//**********************************  SCROLL_Y 次へ
//
//**********************************************************************
  public void scroll_y_page_up( int i_sw ) {
    scroll_y(record_start_cnt - form_max,i_sw);
  }

//**********************************  SCROLL_Y 次へ
//
//**********************************************************************
  public void scroll_y_line_down( int i_sw ) {
   scroll_y(record_start_cnt + 1,i_sw);
  }


//**********************************  SCROLL_Y 前へ
//
//**********************************************************************
  public void scroll_y_line_up( int i_sw ) {
    scroll_y(record_start_cnt - 1,i_sw);
  }

//**********************************  SCROLL_Y
//
//**********************************************************************
  public void scroll_y( int i_i , int i_sw ) {

    if ( 0 == sw_y_scroll || 0 == z.sc_o.ybar_o.Maximum )	return;

    if ( 1 > i_i ) {
      i_i = 1;
    }

    int j = i_i - 1;
    if ( 0 > j ) {
      j = 0;
    }
    else if ( j > z.sc_o.ybar_o.Maximum - z.sc_o.ybar_o.LargeChange + 1 ) {
      j = z.sc_o.ybar_o.Maximum - z.sc_o.ybar_o.LargeChange + 1;
    }

    if ( record_start_cnt == j + 1) {
      return;
    }

    if ( 2 == i_sw && "START" == now_kind_s ) {
      main(Keys.Left , false , 1);
    }

    record_start_cnt = j + 1;

    if ( 1 == sw_y_scroll ) {
      z.sc_o.ybar_o.Value =scroll_y_offset = j;
    }
    else {
      int i;

      if ( 0 != i_sw ) {
        record_cnt = record_start_cnt;
        line_cnt = column_cnt = i = 1;
      }

      sql_cnt_ix[0] = ( record_start_cnt - 1 )*sql_column_cnt_ix[0];

      page_now = 1 >= form_max ?
			record_start_cnt : record_start_cnt/form_max + 1;
      line_now = record_start_cnt - form_max*(page_now-1);

      form_data(1);
      display_page();
      z.sc_o.ybar_o.Value = j;
    }
  }

//**********************************
// 画面表示データ作成
// **********************************************************************
public bool form_data( int i_sw ) {
  int i,j,k,r_sql_cnt;
  int w_sql = sql_cnt_ix[0];
  int w_record = form_max*(page_now-1) + line_now;
  int w_msg_ix = -1;

  string w_kind_s = now_kind_s;
  int w_cnt = now_cnt;
  int w_line = line;
  int w_column = column;
  ArrayList w_now_a = new ArrayList(now_a);

  z.page_sw_s = string.Empty;

  for ( i=column=0 ; column_occurs>i ; i++,column+=column_offset ) {
    for ( j=0,line=line_start ; line_occurs>j ; j++,line+=line_offset ) {
      if ( "INPUT" == program_s ) {
        if ( 0 == i_sw ) {
          w_msg_ix = -1;
        }
        else if ( msg_a.Count>w_record ) {
          w_msg_ix = (int)msg_a[w_record];
        }
        else if ( -1 == cancel ||			// ダミーレコード
		w_sql+cancel >= sql0_a.Count ||
		string.Empty == (string)sql0_a[w_sql+cancel]) {
          w_msg_ix = ( record_max < w_record ) ? -1 : -2;
        }
        else {
          w_msg_ix = z.txt_xx_1;
        }

        display(0<=w_msg_ix?((string)z.lang_a[w_msg_ix]).Substring(1):
		string.Empty, line+((ic_data)data_a[0]).line, 1+column, 10, 'L');

        if ( msg_a.Count <= w_record ) {
          msg_a.Add(w_msg_ix);
        }

        display(string.Empty, line+((ic_data)data_a[0]).line,column+12,1,'W');
      }

      if ( "OUTPUT" == program_s && 0 != control_ix[C_0] ) {
        display(string.Empty, line+((ic_data)data_a[0]).line,column+1,1,'W');
      }

      for ( k=1 ; data_a.Count>k ; k++ ) {
        w_data_o = (ic_data)data_a[k];

        if ( 0 == i_sw || sql_column_cnt_ix[0] < k ||
		sql0_a.Count < w_sql+k ||
		( record_max < w_record && 0 > w_msg_ix ) ) {
          w_data_o.data_s = string.Empty;	r_sql_cnt = 0;
        }
        else {
          w_data_o.data_s = (string)sql0_a[ w_sql+k-1 ];
          r_sql_cnt = 1;
        }

        if ( 'N'!=w_data_o.mark2_c && 0!=w_data_o.length0 ) {
          display(r_sql_cnt,w_data_o,line,column);
        }
      }

      if ( 0!=i_sw && record_max >= w_record ) {
        if ( 0 != section("SQL",SQL) ) { return false; }
	now_kind_s = "SQL";

        if ( 0 != section_color() ) { return false; };
      }

      w_sql += sql_column_cnt_ix[0];	w_record++;
    }
  }

  now_kind_s = w_kind_s;  now_cnt = w_cnt;
  now_a = w_now_a;
  line = w_line;  column = w_column;

  return true;
}

//65**********************************
// データセット
//**********************************************************************
private bool data_set(ref string o_s) {
  char t_c= ' ';

  z.prog_word(ref o_s , "\t");
  if ( string.Empty == o_s )	return true;

  if ( false == z.edit( ref o_s , o_s ) )	return false;

  if ( string.Empty == o_s )	return true;
  if ( '$' == o_s[0] ) {
    if ( false == set_data( ref o_s , ref t_c , o_s ) )	return false;
  }
  o_s = o_s.ToUpper();

  return true;
}

//70**********************************
// データ退避作成
//**********************************************************************
public void data_save(string i_s) {
  int i;
  ArrayList w_a = ("SET"==i_s) ? set_a : data_a;

  if ( "DATA" == i_s ) {
    for ( i=0 ; data_a.Count>i ; i++ ) {
      ((ic_data)w_a[i]).brush_o = (Brush)((ic_data)w_a[i]).org_brush_o.Clone();
    }
    section_color();
  }

  for ( i=0 ; w_a.Count>i ; i++ ) {
    ((ic_data)w_a[i]).data_save_s = ((ic_data)w_a[i]).data_s;
    ((ic_data)w_a[i]).brush_save_o = (Brush)((ic_data)w_a[i]).brush_o.Clone();
  }
}

//71**********************************
// データ退避解除
//**********************************************************************
public void data_cancel(string i_s) {
  int i;
  ArrayList w_a = ("SET"==i_s) ? set_a : data_a;

  // data_a,set_aのリストの退避の復元
  for ( i=1 ; w_a.Count>i ; i++ ) {
    ((ic_data)w_a[i]).data_s = ((ic_data)w_a[i]).data_save_s;
    ((ic_data)w_a[i]).brush_o =
	  (Brush)((ic_data)w_a[i]).brush_save_o.Clone();	// 色の復元
    display(2,(ic_data)w_a[i],now_kind_s);
  }
  section_color();
}

//72**********************************
//    SECTION END
//**********************************************************************
public bool end() {
  if ( section("END",END) != 0 ) {
    return false;
  }
  return true;
}

//73**********************************
//    exitサブルーチン
//**********************************************************************
public bool exit(string i_s , string i_cmd_s ) {
  int i = now_cnt;

  if ( z.equal(now_kind_s,"SET","DATA","START") &&
	 find_name(ref i,ref now_o,i_s,now_a) ) {
    if ( i != now_cnt || "EXIT" == i_cmd_s ) {
      exit_cnt = i;
      return true;
    }
  }

  z.err_s = i_cmd_s + "[" + i_s + "] Error";

  return false;
}

//74**********************************
// 名前検索
//**********************************************************************
public bool find_name(ref ic_data o_data_o , ref string o_kind_s , string i_s) {
  int i = 1;
  o_kind_s = "DATA";

  if ( find_name(ref i,ref o_data_o,i_s,data_a)) {
    return true;
  }

  i = 0;
  o_kind_s = "SET";

  if ( find_name(ref i,ref o_data_o,i_s,set_a)) {
    return true;
  }

  i = 0;
  o_kind_s = "WORK";

  if ( find_name(ref i,ref o_data_o,i_s,work_a)) {
    return true;
  }

  i = 0;
  o_kind_s = "TABLE";

  if ( find_name(ref i,ref o_data_o,i_s,table_a)) {
    return true;
  }
  return false;
}

//75**********************************
// 名前検索
//**********************************************************************
public bool find_name(ref int o_i , ref ic_data o_data_o , string i_s ,
							ArrayList i_a ) {
  i_s = i_s.ToUpper();
  while ( i_a.Count > o_i ) {
    if ( ((ic_data)i_a[o_i]).name_s == i_s ) {
      o_data_o = (ic_data)i_a[o_i];
      return true;
    }
    o_i++;
  }

  o_i = -1;
  o_data_o = null;
  return false;
}

//75**********************************
// 横スクロールオフセット
//**********************************************************************
public int offset_x( int i_line ) {
  if ( 1 == sw_x_scroll && i_line > click_set_bottom ) {
    return scroll_x_offset;
  }
  return 0;
}

//76**********************************
// 縦スクロールオフセット
//**********************************************************************
public int offset_y ( int i_line , int i_column ) {

  if ( 1 == sw_y_scroll && i_line >= scroll_y_line_top ) {
    return scroll_y_offset;
  }

  return 0;
}

//91**********************************
// データ検索
// **********************************************************************
public bool set_data(ref ic_data o_data_o , ref string o_s  ,
			ref char o_c , string i_s ,   ArrayList i_a ) {
  int i;
  for ( i=0 ; i_a.Count>i ; i++ ) {
    if ( ((ic_data)i_a[i]).name_s == i_s ) {
      o_data_o = (ic_data)i_a[i];
      o_s = o_data_o.data_s;
      o_c = 1<=o_data_o.type1_s.Length? o_data_o.type1_s[0] : ' ';
      return true;
    }
  }
  o_data_o = null;  o_s = string.Empty;  o_c = ' ';
  return false;
}

//92**********************************
// データ検索
// **********************************************************************
public bool set_data( ref string o_s  , ref char o_type_c , string i_s ) {

  return set_data(ref o_s , ref o_type_c , i_s , 0 );
}
}
