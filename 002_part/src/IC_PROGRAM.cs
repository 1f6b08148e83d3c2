/*
 * Handles one key event for a data-entry or listing screen and draws its fields, either inside the
 * same recursive input loop or from the code that drives it. main works as a state machine:
 * now_kind_s ("START" list, "SET" condition area, "DATA" entry, "JUDGE" confirm, "PASSWORD") and
 * program_s pick the reaction, and labels case0 to case11 stand for the steps that goto jumps
 * between. Cursor state lives in shared fields such as now_a, now_cnt, now_o, record_cnt, line_cnt
 * and column_cnt. It is also kept in z, whose sw_err, sw_exit and sw_program fields pass errors,
 * jumps and program switches between calls. The display overloads format a value and queue it in
 * paint_list_o, and join_after turns the collected join fields into one JOIN clause.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

/// <summary>
///プログラム単位の実行クラス
///プログラムの実行中、再帰呼び出しされる。
///再帰の深さは、プログラムｘ回＋セクションｙ回＋ｚ回である
///採用例として、公開プログラム、ＳＱＬ処理、画面表示を行うことより、
///少なくとも表示処理を終了しないのにＳＱＬ処理をしたいためである。
///ＩＣ＿ＭＡＩＮで記述される
///</summary>
public partial class ic_program{
/// <summary>
/// Returns true on the abort, exit, program-end and several nested key paths, and false once the
/// cursor is set on the next input item. i_sw of 0 marks a call that is not recursive, and case10
/// stores i_sw in sw_caret_keep.
/// </summary>
public bool			main( Keys i_keys_o  ,bool i_shift_b ,int i_sw){
	int a,d;
	string o;
	int s=0,x=0,y=0,ac=0;
	Keys ad;
	sw_caret_keep=0;//間違った時のキー入力記憶の廃止
	// Any open list box is closed before the key is handled.
	if(0!=z.listbox_o.sw){
		 z.listbox_o.clear();
	}
	// A call that is not recursive handles no key. When sw_return_sql is 2, it resets the SET area
	// and treats the event as Return. Otherwise it lands directly at case0.
	if(0==i_sw){//再帰呼び出しではない
	//displayまでここ
		if(z.sw_return_sql==2){//結果番号１はリストからの取得
			z.sw_return_sql=0;
			if(program_s=="NOT"){
				goto case0;
			}
			begin_set(set_start);
			page_s="PAGE";
			i_keys_o=Keys.Return;
		}else{
			goto case0;
		}
	}
	display(2);//最初の入力を表示するのに必要
	
	// Return needs no routing and falls through to case1.
	if(i_keys_o==Keys.Return){ 
	}else if(i_keys_o==Keys.Escape){
		if("INPUT"==program_s&&"DATA"==now_kind_s){
			goto case5;
		}else if("JUDGE"==now_kind_s){
			if("INPUT"==program_s){
				data_cancel("DATA");
				display(string.Empty,2,1,2,'N');
				goto case6;
			}else{
				if(data_input_end_cnt!=-1){//最後の入力へ行けそうなら入力へ
					begin_data();
					goto case0;
				}
			}
		}
		// A menu program ('M') is sent the keys "00", while any other program ends by pointing
		// sw_program at the last program in the list.
		if(z.program_c=='M'){
			keyboard_o.auto( 1 ,"00");//メニュー（なにもしない）
		}else{
			z.sw_program=z.program_list_o.a.Count-1;//プログラム終了で戻る
			return true;
		}
	}else{
		// JUDGE ignores other keys through case9, which clears the key and re-enters the current
		// item. Tab in SET or DATA is processed like Return.
		if("JUDGE"==now_kind_s){
			goto case9;
		}else if(i_keys_o==Keys.Tab&&z.equal( now_kind_s,"SET","DATA")){
			goto case1;
		}
		switch(now_kind_s){
		case "DATA":
			// In DATA, Up returns to the first item typed in (keyboard_start_cnt), and Left
			// returns to the item recorded in left_cnt at case11.
			if(i_keys_o==Keys.Up&&keyboard_start_cnt!=-1){//jumpは必用
					now_cnt=keyboard_start_cnt;
					goto case0;
			}else if(i_keys_o==Keys.Left){
				if(now_o.left_cnt!=-1){//jumpは必用
					now_cnt=now_o.left_cnt;
				}
				goto case9;
			}else if(i_keys_o==Keys.None){
				goto case9;
			}
			break;

		case "SET":
			// In SET, any real key on an item other than set_input_start is handled as DATA. Up
			// and Down scroll a page, or a line when page_s is "LINE" or Shift is held.
			if(i_keys_o!=Keys.None&&now_cnt!=set_input_start){
				goto case "DATA";
			}else if(i_keys_o==Keys.Up){
				if("LINE"!=page_s&&i_shift_b==false){
					scroll_y_page_up(1);
				}else{
					scroll_y_line_up(1);
				}
				if(z.SW_ABORT==z.sw_err){
					return true;
			   }
				goto case9;
			}else if(i_keys_o==Keys.Down){
				if("LINE"!=page_s&&i_shift_b==false){
					scroll_y_page_down(1);
				}else{
					scroll_y_line_down(1);
				}
				if(z.SW_ABORT==z.sw_err){
					return true;
			   }
				goto case9;
			}else if(i_keys_o==Keys.Left){
					// Left leaves SET for the START list through case7 only when there are rows
					// (or, for INPUT in the other control mode, columns). Otherwise it toggles
					// page_s between "LINE" and "PAGE".
					if("INPUT"==program_s){
						if(z.equal(1,control_ix[C_2],control_ix[C_MAX])){
							if(0<record_max){//レコードが１以上あるならば
								goto case7;
							}else{
								goto case9;
							}
						}else{
							if(0<sql_column_cnt_ix[0]){//カラム１以上ならば
								goto case7;
							}else{
								goto case9;
							}
						}
					}else if("OUTPUT"==program_s&&control_ix[C_0]==1){
						if(0<record_max){//レコードが１以上あるならば
							goto case7;
						}else{
							goto case9;
						}
					}else{
						if("LINE"==page_s){
							page_s="PAGE";
						}else{
							page_s="LINE";
						}
						goto case9;
					}
			}else if(i_keys_o==Keys.None){
					goto case9;
			}else if(keyboard_start_cnt!=-1){
					now_cnt=keyboard_start_cnt;
					goto case0;
			}
			break;

		case "START":
				// Because && binds tighter than ||, Tab wraps to column 1 either on the last
				// column, or, for OUTPUT or the z.equal control match, when the next column would
				// start past record_max. Example: record_cnt 8, line_occurs 5, record_max 10 gives
				// 13>10, so column_cnt becomes 1.
				if(i_keys_o==Keys.Tab&&1<column_occurs){//タブ(必用)
					if(column_cnt==column_occurs||
						(program_s=="OUTPUT"||z.equal(1,control_ix[C_2],
							control_ix[C_MAX]))
						&&record_cnt+line_occurs>record_max){
						column_cnt=1;
					}else{
						column_cnt++;
					}
					set_record_cnt();
					goto case8;
				}else if(i_keys_o==Keys.Back&&1<column_occurs){//プリント
					if(1<column_cnt){
						column_cnt--;
					}else{
						// From column 1 the loop lowers a to the last column that still holds a
						// record. Example: record_cnt 2, line_occurs 5, record_max 8,
						// column_occurs 3 stops at a=2, since 2+5=7≤8. If a reaches column_cnt,
						// break leaves the switch and the key goes on to case1.
						a=column_occurs;
						if(program_s=="OUTPUT"||z.equal(1,
							control_ix[C_2],control_ix[C_MAX])){
							for(a=column_occurs;
								record_cnt+line_occurs*(a-column_cnt)>
									record_max;a--){
							}//最適化のループです
							if(a==column_cnt){//矢印でカーソルが移動する時、プリントカーソルも移動する
								break;
							}
						}
						column_cnt=a;
					}
					set_record_cnt();
					goto case8;
				}else if(i_keys_o==Keys.None&&sw_click_program_b==false){//マウスクリックは
					i_keys_o=Keys.Return;//エンタキーと同じ扱い
					break;
				}
				now_o.data_s=string.Empty;//明示的にクリア
				display(0);//文字色を本来の色に戻す
				if(sw_click_program_b){//234マウスクリックによって移動
					sw_click_program_b=false;
					line_cnt=click_line_cnt;
					column_cnt=click_column_cnt;
					set_record_cnt();
					goto case8;
				}else if(i_keys_o==Keys.Down){
					if(record_down_limit<=record_cnt){
						goto case9;
					}
					record_cnt++;
					if(line_cnt<line_occurs){
						line_cnt++;
					}else if(column_cnt<column_occurs){
						line_cnt=1;
						column_cnt++;
					}else if(sql_cnt_ix[0]+sql_column_cnt_ix[0]<sql0_a.Count-1){
						scroll_y_line_down(0);
						if(z.SW_ABORT==z.sw_err){
							return true;
					   }
					}
					goto case8;
				}else if(i_keys_o==Keys.Up){
					if(record_cnt==1){
						goto case9;
					}
					record_cnt--;
					if(1<line_cnt){
						line_cnt--;
					}else if(1<column_cnt){
						line_cnt=line_occurs;
						column_cnt--;
					}else if(0<sql_cnt_ix[0]){
						scroll_y_line_up(0);
						if(z.SW_ABORT==z.sw_err){
							return true;
					   }
					}
					goto case8;
				}else if(i_keys_o==Keys.Left){
					begin_set(set_start);
					page_s="PAGE";
					goto case9;
				}else if(i_keys_o==Keys.Home){
					set_record_cnt_first();
					goto case8;
				}else if(i_keys_o==Keys.End){
					record_cnt=form_max*(page_now-1)+line_now+form_max-1;
					if(record_cnt<=record_max||"INPUT"==program_s){
						line_cnt=line_occurs;
						column_cnt=column_occurs;
					}else{
						record_cnt=record_max-form_max*(page_now-1)-line_now;
						line_cnt=record_cnt%line_occurs+1;
						column_cnt=record_cnt/line_occurs+1;
						record_cnt=record_max;
					}
					goto case8;
				}
				break;

		case "PASSWORD":
				// In PASSWORD, Up and Left reset the cursor to the PERSON item.
				if(i_keys_o==Keys.Up||i_keys_o==Keys.Left){//無処理
					now_cnt=PERSON;
					goto case9;
				}else if(i_keys_o==Keys.None){
					goto case9;
				}
				break;
		}
	}
// case1 processes the current item while no error is pending: section code, key checks, and for
// START a load of the selected record.
case1:
	if(z.sw_err==z.SW_OFF){
		z.err_s=string.Empty;
		display_msg(0);
		if("START"==now_kind_s){//startの時の約束事
			// sql0_a is a flat row-major result, so d indexes the first column of the chosen
			// record. Example: record 3 with 4 columns loads sql0_a[8..11] into data_a[1..4], and
			// later items get an empty string.
			d=(record_cnt-1)*sql_column_cnt_ix[0];
			a=1;
			while(data_a.Count>a){
				((ic_data)data_a[a]).data_s=sql_column_cnt_ix[0]<a//カラムより多い時
					||sql0_a.Count<=d?//結果セットより多い時
					string.Empty:(string)sql0_a[d];//なにもしない
				a++;
				d++;
			}
			if(section("SQL",SQL)!=0){
				return true;
			}
			// data_a[0] holds the START choice "0"-"3". Choice "1" with a table configured reads
			// the table through table_1 and re-enters without advancing.
			if(z.equal(((ic_data)data_a[0]).data_s,"2","3")){//2と3の時
				data_save("DATA");//セクションで更新していないデータは入力のため退避
			}
			if("1"==((ic_data)data_a[0]).data_s
				&&control_ix[C_1_TABLE]!=0&&table_1()!=0){//ヘルプの時てーぶる読む
				if(z.SW_ABORT==z.sw_err){
					return true;
				}
				skip_cnt=-1;
				goto case9;//どうせインデックスが０だから
			}
		}

		// where_s gets a condition only when alias returns y==0 and the item holds non-blank text.
		// Otherwise it is cleared.
		z.x_s=z.alias(ref s,ref x,ref y,ref ac,(ic_data)now_a[now_cnt]);
		((ic_data)now_a[now_cnt]).where_s=y==0&&!(string.Empty==
			((ic_data)now_a[now_cnt]).data_s.Trim())?
			z.set_where((ic_data)now_a[now_cnt]):
			string.Empty;
		if(section_o.section()!=0){//そんな、、ケースがあるのですか？OUTPUTの表示の最終行
			if(z.SW_ABORT==z.sw_err){
				return true;
			}
			skip_cnt=-1;
			goto case9;
		}
		
		// Read as (START choice "0" with no error and sw_exit 0-3) or sw_program==-2. A negative
		// or past-the-end sw_program then ends with sw_program set to -2.
		if("START"==now_kind_s&&"0"==((ic_data)data_a[0]).data_s&&z.SW_OFF==z.sw_err&&
			z.equal(z.sw_exit,0,1,2,3)||-2==z.sw_program){
			if(0>z.sw_program||z.sw_program==z.program_list_o.a.Count){//途中終了
				z.sw_exit=0;
				z.sw_program=-2;
				return true;
			}//そうでなければ続ける-1=startの復帰
			//ただし、子プログラムに飛んで、子に入力する場合でCANCELした時は脱出
		}
		if(section_color()!=0){
			return true;
		}
	}
	// On the DATA key item in insert mode, Z_CANCEL is selected by sql_same. A failing query, or a
	// found record whose first value is empty, raises SW_ERROR with the txt_ng_find text minus its
	// first character.
	if(data_key_cnt==now_cnt&&"DATA"==now_kind_s){
		if("2"==((ic_data)data_a[0]).data_s
			||(string.Empty==((ic_data)data_a[0]).data_s&&control_ix[C_2]==0)){//2or3の入力キー
			if(control_ix[C_2_KEY]==0&&string.Empty!=table_s&&
				z.equal( ((ic_data)now_a[now_cnt]).mark2_c  ,'O','N')==false){//なお、表名無しの時は無処理

				if(z.sql_o.sql_same(sql_select("Z_CANCEL",0))!=0){
					z.sw_err=z.SW_ERROR;
				}else if(z.db_record_cnt!=0&&string.Empty==(string)(z.sql_o.sql_a[0])){
							z.err_s=((string)z.lang_a[z.txt_ng_find]).Substring(1);
						z.sw_err=z.SW_ERROR;
				}
			}
		}
	}
// On an error the cursor returns to the last keyed item (case10), or, for INPUT DATA, back to
// START. With neither available, the error becomes SW_ABORT.
case2:
	if(z.SW_ERROR==z.sw_err){
			skip_cnt=-1;//強制的に着地
		if(-1!=keyboard_cnt){
			goto case10;
		}else if("INPUT"==program_s&&"DATA"==now_kind_s){
			goto case5;//escapeでクリアで移動
		}else{
			z.sw_err=z.SW_ABORT;//移動先が無い時
		}
		
	}
	if(z.SW_OFF!=z.sw_err||z.sw_program!=-1){//終了時のprogram
		z.sw_exit=0;//脱出してしまったのでキャンセルする。
		return true;
	}else if(0<=z.sw_program&&z.sw_program!=z.program_list_o.a.Count){
		return false;//１つのプログラムで複数のプログラムを使う
	}
	
	// Leaving START: choices "2" and "3" enter DATA at the next item or exit_cnt. Choice "1"
	// enters JUDGE on etc_a, after the data is saved and the scrollbar range reset.
	if("START"==now_kind_s){
			keyboard_cnt=-1;
			if(z.equal(((ic_data)data_a[0]).data_s,"2","3")){
				if(sw_y_scroll!=0){
					z.sc_o.ybar_o.LargeChange=1;//初期化
					z.sc_o.ybar_o.Maximum=0;
				}
				now_kind_s="DATA";
				if(z.sw_exit==0){//マウスでダブルクリック
					now_cnt++;
				}else{
					now_cnt=exit_cnt;
				}
				//else ShiftKeyDownだから注意
				keyboard_start_cnt=-1;
			}else if("1"==((ic_data)data_a[0]).data_s){
				data_save("DATA");

				if(sw_y_scroll!=0){
					z.sc_o.ybar_o.LargeChange=1;//初期化
					z.sc_o.ybar_o.Maximum=0;
				}
				now_a=etc_a;
				now_kind_s="JUDGE";
				line=0;
				column=0;
				now_o=(ic_data)etc_a[JUDGE];
				now_cnt=JUDGE;
				now_o.check2_s="1,"+z.lang_find("STOP_1");
				now_o.data_s=string.Empty;
				display(0);
			}
			z.sw_exit=0;
	}else if(z.sw_exit==0){
			now_cnt++;
	}else if(z.sw_exit==1){
		if(now_cnt==exit_cnt){
			i_keys_o=Keys.None;//esc!=undeo
		}
		now_cnt=exit_cnt;
		z.sw_exit=0;
	}else if(z.sw_exit==2){//直接
		now_cnt=exit_cnt;
		z.sw_exit=0;
		goto case1;
	}else if(z.sw_exit==3){//直接　ただしプリントだけは保つ
		now_cnt=exit_cnt;
	}
// case0 is the landing loop: an index inside now_a is entered at case11. Running past the end of
// DATA in a NOT program with a table switches to JUDGE and offers the first enabled choice among
// 2, 3 and 1.
case0://着地点
	while(true){
//着地点確認用「a1111b」文字列
		if(now_cnt<now_a.Count){//ヘルプ画面の時、十字キーで画面終了しない	
			goto case11;
		}else if("DATA"==now_kind_s&&"NOT"==program_s&&string.Empty!=table_s&&
				control_ix[C_PROGRAM]==0){//必ず入力してください
			
				now_a=etc_a;
				now_kind_s="JUDGE";
				line=0;
				column=0;
				now_o=(ic_data)etc_a[JUDGE];
				now_cnt=JUDGE;
				if(control_ix[C_2]==0){
					now_o.check2_s="2,"+z.lang_find("STOP_2");
					((ic_data)data_a[0]).data_s="2";
				}else if(control_ix[C_3]==0){
					now_o.check2_s="3,"+z.lang_find("STOP_3");
					((ic_data)data_a[0]).data_s="3";
				}else if(control_ix[C_1]==0){
					now_o.check2_s="1,"+z.lang_find("STOP_1");
					((ic_data)data_a[0]).data_s="1";
				}else{
					((ic_data)data_a[0]).data_s=string.Empty;
				}
				now_o.data_s=string.Empty;
				if(control_ix[C_JUDGE]!=0){
					break;//着地点
				}
				display(0);//スキップはなし

		}else{
			break;
		}
	}
	//直下からの考え方結果セットがゼロとか、jobとかです。
	if(z.equal(now_kind_s,"JUDGE","DATA")&&"OUTPUT"!=program_s){//転送処理
			rc=0;
			if("JUDGE"==now_kind_s){
				display(string.Empty,2,1,2,'N');
			}
			if(control_ix[C_PROGRAM_TEST]!=0&&"REAL"==z.test_s&&"REAL"==z.real_test_s){//テスト時は
				z.real_test_s="TEST" ;
				rc=program(1);
				z.real_test_s="REAL" ;
				if(z.SW_OFF!=rc&&z.SW_ABORT==z.sw_err){
					return true;
				}
			}
			if( rc==0 &&program(control_ix[C_PROGRAM_ERROR])!=0){//キャンセルは脱出
				if(z.SW_ABORT==z.sw_err){
					return true;
				}else if(z.SW_OFF==z.sw_err){
					z.sw_err=z.SW_ERROR;
				}
			}
			if(z.program_c=='J'){//プログラムjob　間でWJのための目印
				z.sw_use_job=1;
			}
			((ic_data)data_a[0]).data_s=string.Empty;
			// After the transfer, INPUT returns to the START list. A chained program sets
			// sw_program to -2 and reloads at data_start. Otherwise the program ends, or restarts
			// input when an input end item exists.
			if(program_s=="INPUT"){
				goto case6;
			}else if(sw_program_next!=0){
				z.sw_program=-2;//１つのプログラムで複数のプログラムを使う-2+1=-1
				now_cnt=data_start;//呼びだし元（親プログラム）から再度入力
				return true;
			}else{
				if(data_input_end_cnt==-1){
					z.sw_program=z.program_list_o.a.Count-1;//プログラム終了で戻る
					return true;
				}else{
					begin_data();
					data_save("DATA");
					goto case11;//要注意！
				}
			}

	}else  if("PASSWORD"==now_kind_s){
			// A failed password only returns to the PERSON item, while a correct one restarts
			// through begin2 and returns true.
			if(password(0)==false){
				now_cnt=PERSON;
				goto case11;//パスワード時は、その入力を脱出するだけ
			}
			/*check_ixのマスクもＰＡＳＳＷＯＲＤがない前提です。
			 */
			begin2();//メニュー一周だから再帰OK
			       return true;
	}else  if("SET"==now_kind_s&&i_keys_o!=Keys.None){//where文とダウンと逆順ソートのコンボ
					// A real key in SET runs the query, resets the SET area and re-enters with no
					// key.
					if(run_sql()==false){
						if(z.SW_ABORT==z.sw_err){
							return true;//Esc
						}
					}
					if(z.program_c=='J'){//プログラムjob　間でWJのための目印
						z.sw_use_job=1;
					}
					begin_set(set_start);
					i_keys_o=Keys.None;
					goto case11;//windows95のマウス操作では、keys.noneのままになっている
	}else{
			now_cnt=set_start;
			goto case9;
	}

// case5 cancels DATA edits and falls into case6, which returns to the START list and restores the
// saved scrollbar range.
case5:	//esc
	data_cancel("DATA");//escでデータコピー元から入力しない
case6:
	now_kind_s="START";
	now_a=data_a;
	now_cnt=0;
	if(sw_y_scroll!=0){
		z.sc_o.ybar_o.LargeChange=y_largechange;//初期化
		z.sc_o.ybar_o.Maximum=y_maximum;
	}
	goto case8;
// case7 cancels SET edits, returns to START, offers choice "0" when C_0 is set and falls through
// case8 and case9.
case7://ESC-なんとく左にもどれるように
	data_cancel("SET");//escで変更を取り消す
	now_kind_s="START";
	now_a=data_a;
	now_cnt=0;
	if(control_ix[C_0]!=0){
		((ic_data)now_a[0]).check2_s="0,"+z.lang_find("START_0");
	}
	page_s="LINE";
case8: set_line_column();//ひっくり返す
		
case9:	i_keys_o=Keys.None;
	goto case11;

// case10 re-enters the last keyed item with i_sw as the caret mode, turning Down into Tab.
case10:
	/*ここはupdateとかinsertの時
	 *上下で、キーボードで指示ある時は
	 */
	z.sw_exit=0;
	now_cnt=keyboard_cnt;
	sw_caret_keep=i_sw;
	if(i_keys_o==Keys.Down){
		i_keys_o=Keys.Tab;
	}
		 
// case11 makes now_a[now_cnt] the current item.
case11://以降は上から来る
	now_o = (ic_data)now_a[now_cnt];//変数切り替ええ
	z.trace(0 ,"*="+"*="+"*"+"("+now_kind_s+"="+now_o.name_s+")"+"*="+"*="+"*");

	z.x_s=z.alias(ref s,ref x,ref y,ref ac,now_o);//now_oが次のカーソル
	z.set_s=("SET"==now_kind_s)?"S":string.Empty;
	
	// Only mark2_c values ' ', '!' and '/' (or sw_exit 3) stop here for input. Any other item is
	// processed at case1 and skipped.
	if(((ic_data)now_a[now_cnt]).mark2_c==' '
		||((ic_data)now_a[now_cnt]).mark2_c=='!'
		||((ic_data)now_a[now_cnt]).mark2_c=='/'
		||z.sw_exit==3){
	}else{
		goto case1;
	}
	// A mark1 'K' item under START choice "3" goes straight to the error step.
	if(((ic_data)now_a[now_cnt]).mark1_c=='K'
		&&"3"==((ic_data)data_a[0]).data_s){
		goto case2;
	}
	if(now_o.mark2_c=='/'&&i_keys_o==Keys.Down){
		i_keys_o=Keys.None;//省略不可能です。
	}
	display_msg(1);//直前のメッセージを残しておく

	// left_cnt remembers the previous item when moving forward, which is what Left in DATA returns
	// to.
	if(keyboard_cnt<now_cnt){//left指定で無ければ、しっかりいれておく
		now_o.left_cnt=keyboard_cnt;
	}
	if(keyboard_start_cnt==-1){
		keyboard_start_cnt=now_cnt;//keyboard_start_cnt　入力の先頭
	}
	keyboard_cnt = now_cnt;//一番最後指示場所を憶える
	z.sw_err=z.SW_OFF;//エラーの伝搬を防ぎ自由な場所へジャンプ
	if(z.sw_exit!=0){
		now_cnt=exit_cnt;
		z.sw_exit=0;
		goto case1;//goto a1111a
	}

	// Keeps the scrollbar on the current row. Example: page 2, line_occurs 5, line_now 3 gives 7,
	// clamped to 0..Maximum.
	if(sw_y_scroll==2){//klistbox.scrollより良さそう
		a=(page_now-1)* line_occurs+line_now-1;
		if(0>a){
			a=0;//マイナスはだめぇ
		}else if(z.sc_o.ybar_o.Maximum<a){
			a=z.sc_o.ybar_o.Maximum;//最後の行を超えて指定した時
		}
		z.sc_o.ybar_o.Value=a;
	}
	display_page();//ページ数表示
	// Each lang_a text starts with a code character, which Substring(1) drops. INPUT keeps the
	// message per record in msg_a and shows it on that row, while other programs show it once in
	// the message area.
	if(sw_msg!=-1){//01つ下の位置が入力された時にエラー表示が現れる
		 if("INPUT"==program_s){
				msg_a[record_cnt]=sw_msg;//１つずれる
				display(((string)z.lang_a[sw_msg]).Substring(1) ,line+((ic_data)data_a[0]).line ,
				 1+column ,10 ,'L' );
				 sw_msg = -1;
			 }else{
					 msg_data_o.data_s=((string)z.lang_a[sw_msg]).Substring(1);
					 display_msg(-1);//-1なら１回限り
					 sw_msg = -1;
			 }//途中で無くなる可能性
	}
	// Builds the "code,label" choice list for the row, with o as the comma before every entry
	// after the first. Choices 0, 1 and 3 need msg_a to be -2 or a message coded '2', while choice
	// 2 needs only C_2==0.
	if("START"==now_kind_s&&"INPUT"==program_s){//二行目のメッセージエリア（入力のみ）必ar行ではありません
			now_o.check2_s=string.Empty;
			o=string.Empty;
			if(msg_a.Count>record_cnt){
				if((int)msg_a[record_cnt]==-2||-1<(int)msg_a[record_cnt]&&
					((string)z.lang_a[(int)msg_a[record_cnt]])[0]=='2'){
					if(control_ix[C_0]!=0){
						now_o.check2_s+="0,"+z.lang_find("START_0");
						o=",";
					}
					if(control_ix[C_1]==0){
						now_o.check2_s+=o+"1,"+z.lang_find("START_1");
						o=",";
					}
				}
				if(control_ix[C_2]==0){
					now_o.check2_s+=o+"2,"+z.lang_find("START_2");
					o=",";
				} 
				if((int)msg_a[record_cnt]==-2||-1<(int)msg_a[record_cnt]&&
					((string)z.lang_a[(int)msg_a[record_cnt]])[0]=='2'){
					if(control_ix[C_3]==0){
						now_o.check2_s+=o+"3,"+z.lang_find("START_3");
						o=",";
					}
				}
			}
	}
	// A list box result of 9 sets SW_ON.
	if(z.listbox_o.listbox( line, column ,i_keys_o )==9){//白いエリアの時は指定できるようにしないといけない
		z.sw_err=z.SW_ON;//ウインドウクローズなどで入力エリアがよわされる
	}

	keyboard_o.keyboard( now_o ,line ,column ,0 ,sw_caret_keep,now_kind_s);//再帰

	z.sc_o.scroll();
//06追加ここから
	//minを改良した！
	if(("DATA"==now_kind_s&&i_keys_o==Keys.Down)||
		((z.equal( now_kind_s,"SET","START")
		||z.equal( now_kind_s,"DATA")
		&&"NOT"==program_s&&sw_data_first_b )
		&&i_keys_o==Keys.Return)||
		(skip_cnt>now_cnt||z.sw_exit!=0)
		){
		z.sw_exit=0;//脱出したので戻す
		ad = Keys.None;
			ad=Keys.Tab;
			if(z.equal( now_kind_s,"DATA")&&
				"NOT"==program_s&&sw_data_first_b){
				ad=Keys.Return; //一回だけ行う
				sw_data_first_b=false;				keyboard_o.caret(0);//180D
				z.sc_o.Refresh();
			}
		// When a list box is open it takes the key. If it declines, the list box is redrawn (when
		// error-free) and main returns true.
		if(z.listbox_o.sw!=0){
			if(z.listbox_o.key_down(i_keys_o)==false){//ＢＳでボタンから脱出Nによりカーソル表示
				if(z.SW_OFF==z.sw_err){
					z.listbox_o.listbox( line, column ,Keys.None );
				}
				skip_cnt=-1;
				return true;
			}
		}else if(keyboard_o.key_down( ad ,false ,false )!=0){
				skip_cnt=-1;
				return true;
		}
		display(2);//HILIGHTEDでおかしくなる
		goto case1;//着地点指示
	}//今表示した値の次から入力もできない
	if(now_kind_s=="DATA"){//アイテムが必用ならば
		sw_data_first_b=false;
	}
	//ここまで再帰用
		skip_cnt=-1;
	// A jump requested during keyboard input is carried out at case1 before returning.
	if( z.sw_exit!=0 ){
		z.sw_exit=0;
		goto case1;//a1111a
	}
	return false;
}

/**************************************/
/*     プログラム中のメッセージ表示  **/
/**************************************/
public void display_page(){
	string o=string.Empty;
	z.edit(ref o, now_o.check1_s);
	msg_data_o.org_brush_o=z.brush('N');
	msg_data_o.data_s="{"+(string.Empty!=page_s?page_s+" "+page_now+"("+line_now+")/"
			+page_max+" "+record_cnt+"/"+record_max:string.Empty)+"}"+
			"{"+now_o.length1+","+(0!=now_o.length2?now_o.length2.ToString():string.Empty)+
			","+now_o.type1_s+(' '!=now_o.type2_c?","+now_o.type2_c:string.Empty )+"}"+
			"{"+o+"}"+now_o.title_s;
	display(0 ,msg_data_o ,3 ,1 );//タイトルエリアに表示　左寄せの例示
}


public void display(int i_edit ,ic_data i_data_o,string i_kind_s){
// DATA and START items are drawn at the current line/column offset, and other kinds at 0,0.
display(i_edit,i_data_o,(z.equal(i_kind_s,"DATA","START"))?line:0,
(z.equal(i_kind_s,"DATA","START"))?column:0);
}
/**************************************/
/*    パブリック（コントロール用）    */
/**************************************/
public void display(string i_s ,int i_line ,int i_column ,
			   		int i_length0  ,char i_color_c){
	// Queues raw text with a brush chosen by the color character.
	paint_list_o.add(i_s ,i_line  ,i_column  ,i_length0  ,
				z.font_s ,z.font_o ,z.brush(i_color_c) , z );
}
public void display(int i_edit) {
	display(i_edit,now_o,line,column);
}
/**************************************/
/*    　 データを表示　　              */
/**************************************/
public void display(int i_edit ,ic_data i_data_o ,int i_line ,int i_column){
int a,b,d;
string o=i_data_o.data_s;
if(i_data_o.mark2_c=='N'){
	return;//描画末端
}
if(i_edit!=0&&o!=string.Empty){
//決まっていないとｔｙ,ｔｙｅ全部出てくるんだよね。
if(z.equal(i_data_o.type1_s,"+","-")){//数値は右寄せと金額レート
	// Except for type2 'Z' or 'E', a number made only of '0', '.' and '-' is shown blank. Example:
	// "0.00" becomes "".
	if(z.equal(i_data_o.type2_c,'Z','E')==false){
				for(a=0;a<o.Length;a++){
					if(z.equal(o[a],'0','.','-')){
					}else{
							goto case0;
					}
				}//すべて０なので仕方ねぇな　しかし、ｍarkeは別途チェックします。
				o=string.Empty;
				goto case1;
	}
case0://ぜろさっぷい
						
		a = o.LastIndexOf('.');//小数点の場合
		if(0!=i_data_o.length2){//小数点レベルあわせを凌駕する。できれば
			if(a==-1){
				a=o.Length;
				o+=".";
			}
			if(o.Length-a-1<i_data_o.length2){
				o+=(string.Empty).PadRight(i_data_o.length2-(o.Length-a-1),'0');
				
			}else if(o.Length-a-1>i_data_o.length2){
				o=o.Substring(0,i_data_o.length2+a+1);
			}
		}else if(a!=-1){//常に小数点が無い場合
				o=o.Substring(0,a);//指定無し小数点　小数点のすべて省略
		}else{
				a= o.Length; 
		}

		// Commas are added unless type2 is 'C' or 'E' and only when length0 leaves room. d starts
		// as the first group's digit count. A leading '-' neither counts nor decrements d, and no
		// comma follows the last digit or the one before '.'. Example: "-1234"→"-1,234".
		if(z.equal(i_data_o.type2_c,'C','E')==false){
			if(o.Length>1&&o[0]=='-'){
				a--;//先頭の「－」省略数
			}
			d=(a-1)/3;
			if(d>0
				&&i_data_o.length0-o.Length>=d){
				d=a%3;
				if(d==0){
					d=3;
				}//１ユニットの数を３の倍数に修正
				string s = o;
				o = string.Empty;
				a=0;

				for(;s.Length>a;a++){
					o=o+s[a];
					if(a+1==s.Length||s[a+1]=='.'){
						d=-1;//直前とピリオドの時は禁則
					}
					if(d!=-1&&s[a]!='-'){
						d--;
					}
					if(d==0){
						o+=",";
						d=3;
					}
				}
			}
		}
// The value is right-aligned in length0, with '?' repeated length0 times on overflow. Trailing
// fraction zeros are then stripped, and the point too when nothing is left after it.
case1:
	o=o.PadLeft(i_data_o.length0);//右寄せに
	if(i_data_o.length0<o.Length){
		o=string.Empty.PadLeft( i_data_o.length0 ,'?');//最後のOがアウトでした。
	
	}else if((a=o.LastIndexOf('.'))!=-1){//常に小数点の処理
		for(a=o.Length-1;0<a;a--){
			if(o[a]=='0'){//上から順にチェックして
				o=o.Substring(0,a);
			}else if(o[a]=='.'){
				o=o.Substring(0,a);//小数点はゼロ省略
				break;
			}else{
				break;//小数点へは来ない
			}
		}
	}
}

// Date/time text of 8, 12, 14 or 17 characters goes to datetime_edit. A 17-character 'D' value is
// cut to 8 first. b is 1 when length0 has room (10, 16, 19 or 23).
if((i_data_o.type1_s== "D"|| i_data_o.type1_s== "T"|| i_data_o.type1_s== "E")
	&&z.equal(o.Length,8,12,14,17)){

					b=0;

					if( i_data_o.type1_s== "D"&&o.Length==17 ){
							o=o.Substring(0, 8);//置き換え
					}

					if(o.Length==8&&10<=i_data_o.length0||
					   o.Length==12&&16<=i_data_o.length0||
					   o.Length==14&&19<=i_data_o.length0||
					   o.Length==17&&23<=i_data_o.length0
					   ){
						b=1;
					}

					o=z.datetime_edit(o,b);//19160409 10分単位ワン
}

}
if(i_edit!=2){
i_data_o.brush_o=(Brush)i_data_o.org_brush_o.Clone();//ＣＯＰＹにより　今後＾自身のhilightedにより変質なし
}


// Text is cut to length0 and queued at the item's line/column plus the given offset.
if(o.Length>i_data_o.length0){//左寄せの時、スクロールは無しです。
	o=o.Substring(0,i_data_o.length0);//領域割当エラーが出る
}
paint_list_o.add(z.set_display(i_data_o.type2_c,o),i_line+i_data_o.line ,
i_column+i_data_o.column, i_data_o.length0  ,
i_data_o.font_s ,i_data_o.font_o ,i_data_o.brush_o ,z);
}

/*******************************************/
/*******************************************/
/**************************************/
/*    プライベート                    */
/**************************************/
//	下はjoin用
private void join_after(){//ガバチョ
string sx_s=" ON ";

// Each non-blank comma part of join_key_s replaces the other-side key at the same index.
sx=join_key_s.Split(new char[]{','});
for(i=0;i<sx.Length;i++){//ここまで
	if(string.Empty!=sx[i].Trim()){
		join_key_othor_a.RemoveAt(i);
		join_key_othor_a.Insert(i,sx[i].Trim());
	}
}
j=join_alias_my_a.Count-1;	
string join_my_alias_s=(string)join_alias_my_a[j];
// A trailing "2" is removed from join_cmd_s, and commands other than "INNER" get " OUTER".
// Example: "LEFT" with keys K1,K2 gives "LEFT OUTER JOIN T b ON b.K1=a.K1 AND b.K2=a.K2", plus
// "AND(where)" and the Z_CANCEL filter.
w_s=!join_cmd_s.EndsWith("2")?join_cmd_s:join_cmd_s.Substring(0,join_cmd_s.Length-1);//innerを優先する
w_s+=("INNER"==w_s?string.Empty:" OUTER")+" JOIN "+join_table_s+" "+join_my_alias_s;
	for(i=0;i<join_key_my_a.Count;i++){
		w_s+=sx_s+(string)join_alias_my_a[j]+"."+(string)join_key_my_a[i]+"="
		+(string)join_alias_other_a[j]+"."+(string)join_key_othor_a[i];
		sx_s=" AND ";
	}
	if(string.Empty!=join_where_s.Trim()){
		w_s+=" AND("+join_where_s.Trim()+")";
	}
	// Only commands not ending in "2" add the Z_CANCEL IS NULL filter.
	if(!join_cmd_s.EndsWith("2")){
		w_s+=" AND "+(string)join_alias_my_a[j]+".Z_CANCEL IS NULL";//リレーションは優しいので拡張
	}
	// The finished clause is appended to join_a, and the command, key, where and key lists are
	// cleared, while the alias lists are kept.
	join_a.Add(w_s);
	join_cmd_s=string.Empty;
	join_key_s=string.Empty;
	join_where_s=string.Empty;
	join_key_my_a.Clear();
	join_key_othor_a.Clear();
}
}
