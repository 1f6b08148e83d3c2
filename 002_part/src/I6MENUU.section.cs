/*
 * Screen-program helpers for the current ic_program, plus the stack of running programs that
 * ic_program_list keeps in z. The helpers parse colour switches in program text, search caller
 * programs for named items, and show status and error messages. They build SQL SELECT/WHERE
 * fragments from the key-marked items of set_a and data_a, check a person's password and job or
 * group permission against the security tables, and read and write per-computer KEEP_TABLE values.
 * They also evaluate a one-operator integer expression, run sections while saving and restoring
 * the current kind, array and counter, check key uniqueness across other tables, and check version
 * numbers. ic_program_list adds and removes programs, and each program takes the previous top as
 * its parent.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using Npgsql;
using IBM.Data.DB2;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net.Sockets;
public partial class ic_program{
  //#######################################################
  /** パラメータが一致すれば、+する場合はtrue、-の場合はfalse
     i_i 連続する文字列長,i_1_s色(-+),i_2_s色(-+) */
  int sw_check(int i_i,string i_1_s, string i_2_s) {
    // Returns 0 if any of the next i_i characters is missing or is '='. Otherwise, with '+' or '-'
    // right after them, returns 2 or 1. A prefix of i_1_s (then i_2_s) followed by '+' gives 2,
    // and one followed by '-' gives 1. A bare '-' moves z.prog past it and gives 2, and a bare '+'
    // gives 1.
    int c;
    for(c=0;c<i_i;c++) {
      if(z.prog_s.Length<=z.prog+c) {
        return 0;
      }
      else if(z.prog_s[z.prog+c]=='=') {
        return 0;
      }
    }
    if(z.prog_s.Length>z.prog+i_i && z.equal(z.prog_s[z.prog+i_i],'+','-')) {
      if(z.prog_left(i_1_s+"+")) {
        return 2;
      }
      else if(z.prog_left(i_1_s+"-")) {
        return 1;
      }
      if(string.Empty!=i_2_s) {
        if(z.prog_left(i_2_s+"+")) {
          return 2;
        }
        else if(z.prog_left(i_2_s+"-")) {
          return 1;
        }
      }
      if(z.prog_s[z.prog+i_i]=='-') {
        z.prog+=(i_i +1);
        return 2;
      }
      else {
        return 1;
      }
    }
    else {
      return 0;
    }
  }
  //#######################################################
  bool old_data(ref ic_data i_o,ref string o_s,ref char o_type_c,
       string i_name_s) {
    // The outputs are cleared first, so a caller sees empty values whenever the search fails or is
    // skipped.
    o_s=string.Empty;
    o_type_c=' ';
    if(i_name_s.Length<=0) {
      return false;
    }
    // With only one program on the stack there is no caller to search, and true is returned with
    // the outputs left empty.
    if(1==z.program_list_o.a.Count) {
      return true;
    }
    // The last list entry is the current program, so the search starts at its caller and walks
    // outward. In each program it tries data_a, set_a, work_a and table_a in that order, and the
    // first match wins.
    for(int s=z.program_list_o.a.Count-2;0<=s;s--) {
      if(set_data(ref i_o,ref o_s,ref o_type_c,i_name_s,
           ((ic_program)z.program_list_o.a[s]).data_a)) {
        return true;
      }
      else if(set_data(ref i_o,ref o_s,ref o_type_c,i_name_s,
           ((ic_program)z.program_list_o.a[s]).set_a)) {
        return true;
      }
      else if(set_data(ref i_o,ref o_s,ref o_type_c,i_name_s,
           ((ic_program)z.program_list_o.a[s]).work_a)) {
        return true;
      }
      else if(set_data(ref i_o,ref o_s,ref o_type_c,i_name_s,
           ((ic_program)z.program_list_o.a[s]).table_a)) {
        return true;
      }
    }
    return false;
  }
  //#######################################################
  /** DATA(true)SET WORK等(false) 現画面DATA  */
  public bool now_kind() {
    return(z.equal(now_kind_s,"DATA","SET","PASSWORD","START"));
  }
  //#######################################################
  /** ZZZZ_MESSAGE or ""(true) */
  public void display_msg(string i_s) {
    // The -1 mode keeps this text and picks the brush by whether it is empty: 'N' when empty, 'L'
    // otherwise.
    msg_data_o.data_s=i_s;
    display_msg(-1);
  }
  //#######################################################
  /** No:0  error_flag(-1):msg_data_o.data_s  */
  void display_msg(int i_sw) {
    // The password screen never shows the message line.
    if("PASSWORD"==now_kind_s) {
      return;
    }
    // 0 clears the message. -1 shows msg_data_o.data_s as already set. Any other value shows the
    // screen's message when there is no error, or z.err_s in red and traced when there is.
    if(0==i_sw) {
      msg_data_o.org_brush_o=z.brush('N');
      msg_data_o.data_s=string.Empty;
    }
    else if(-1==i_sw) {
      msg_data_o.org_brush_o=z.brush(
        string.Empty==msg_data_o.data_s?'N':'L');
    }
    else if(z.SW_OFF==z.sw_err) {
      z.edit(ref msg_data_o.data_s,now_o.message_s);
      msg_data_o.org_brush_o=z.brush(
        string.Empty==msg_data_o.data_s?'N':'L');
    }
    else {
      msg_data_o.org_brush_o=z.brush('R');
      msg_data_o.data_s=z.err_s;
      if(string.Empty!=z.db_error_s) {
        z.trace(1,"DB_ERROR:"+z.db_error_s);
      }
      z.trace(1,z.err_s);
    }
    display(0,msg_data_o,2,4);
  }
  //#######################################################
  /** keyによるselect文作成(SELECT ~ FROM ~ WHERE ~) */
  string sql_select(string i_s,int i_lock) {
    z.edit(ref table_edit_s,table_s);
    // Example: with i_s "A" and keys K1 and K2, this gives "SELECT A FROM T WHERE K1=v1 AND
    // K2=v2", where v is z.sql_data's form of each value. The lock1_s and lock2_s texts are added
    // only when i_lock is 1.
    return("SELECT "+i_s+" FROM "+table_edit_s+
        (1!=i_lock?string.Empty:z.db_o.lock1_s)+
        " WHERE"+sql_data_all(" AND ",'K',1,string.Empty)+
        (1!=i_lock?string.Empty:z.db_o.lock2_s));
  }
  //#######################################################
  /** key/(等号)+data/(区切りカンマ) data/(区切り無)
     i_chg_s=CHANGE(changeであれば変更してない項目は無視) */
  string sql_data(ref string o_sep_s,ic_data i_data_o,string i_sep_s,
      int i_name,string i_chg_s) {
    string r;
    // The result starts with the separator passed in, and o_sep_s becomes i_sep_s only after an
    // item is actually emitted. A skipped item therefore never leaves a stray " AND " or comma.
    r=o_sep_s;
    // An item is skipped only in CHANGE mode of the INPUT program, when its value equals the saved
    // value or compare_save reports it equal.
    if("CHANGE"==i_chg_s && "INPUT"==program_s) {
      if(i_data_o.data_s==i_data_o.data_save_s) {
        return string.Empty;// 変更して無ければ無視
      }
      if(i_data_o.compare_save(i_data_o.data_s,z)) {
        return string.Empty;
      }
    }
    o_sep_s=i_sep_s;
    // An "E" item with an empty value gets " IS " instead of "=" before its value. With i_name
    // other than 1 only the value is emitted.
    return(r+
      (1!=i_name?string.Empty:z.dot_string(i_data_o.name_s)+
      ("E"==i_data_o.type1_s && string.Empty==i_data_o.data_s?" IS ":"="))+
      z.sql_data(i_data_o,string.Empty));
  }
  //#######################################################
  /** key+data+dot */
  string sql_data_all(string i_sep_s,char i_mark_c,int i_name,string i_chg_s) {
    int c;
    string r,sep_s;
    r=string.Empty;
    // sep_s starts as a single space and is shared across both loops, so the first emitted item
    // follows " WHERE" with a space and every later one gets i_sep_s.
    sep_s=" ";
    if('K'==i_mark_c) {// key
      // Index 0 of set_a and data_a is skipped. For 'K', keys in set_a come before keys in data_a.
      for(c=1;set_a.Count>c;c++) {
        if('K'==((ic_data)set_a[c]).mark1_c) {
          r+=sql_data(ref sep_s,
              (ic_data)set_a[c],i_sep_s,i_name,i_chg_s);
        }
      }
    }
    for(c=1;data_a.Count>c;c++) {
      if(i_mark_c==((ic_data)data_a[c]).mark1_c) {
        r+=sql_data(ref sep_s,(ic_data)data_a[c],i_sep_s,i_name,
            i_chg_s);
      }
    }
    return r;
  }
  //#######################################################
  /** 1:security admin登録 P:ZZZZ_SECURITY_TABLE */
  bool password(int i_sw) {
    int c;
    string r,pwd_s;
    c=0;
    string s;
    // SET fragment that stamps the use date and computer; the UPDATEs below reuse it.
    s="ZZZZ_USE_DATE="+z.db_o.date_value_s+",ZZZZ_USE_COMPUTER="+
        z.sql_char(z.computer_s);
    // i_sw 1 skips the login check and goes straight to the menu permission check with the
    // existing z.sw_security.
    if(1!=i_sw) {
      // ZZZZ_SECURITY_TABLE
      if(0!=z.sql_o.sql_dbo_zzzz("SELECT ZZZZ_PASSWORD,ZZZZ_SECURITY_MARK,"+
          "ZZZZ_PERSON_NAME,ZZZZ_PERMISSION,CASE WHEN ZZZZ_BEGIN_DATE>"+
          z.db_o.date8_select_s+" THEN ZZZZ_BEGIN_DATE"+
          " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<"+z.db_o.date8_select_s+
          " THEN ZZZZ_END_DATE WHEN ZZZZ_PASSWORD_LIMIT_DATE!=' ' AND "+
          "ZZZZ_PASSWORD_LIMIT_DATE<"+z.db_o.date8_select_s+" THEN 'LIMIT'"+
          " ELSE ' ' END,ZZZZ_ERROR_COUNT FROM "+
          z.sql_o.m_real_dbo_zzzz()+"_I_SECURITY_TABLE WHERE ZZZZ_PERSON="+
          z.sql_char(((ic_data)z.security_a[PERSON]).data_s)+
          " AND ZZZZ_SECURITY_MARK IN(' ','ADMIN') AND Z_CANCEL IS NULL")) {
        return false;
      }
      // Exactly one matching person row is required; none, or more than one, fails the login.
      if(1!=z.db_record_cnt) {// record無し?
        return false;
      }
      // Column 4 holds 'LIMIT' when the password limit has passed, a date when the person is
      // outside the begin/end period, and otherwise blank. The label shows "Change Password",
      // "Person" with the date, or nothing.
      display(("LIMIT"==(string)z.sql_o.sql_a[4] ?"Change Password": 
          string.Empty==(string)z.sql_o.sql_a[4] ?string.Empty :
          "Person "+z.datetime_edit((string)z.sql_o.sql_a[4],1)),2,10+
          ((ic_data)z.security_a[PASSWORD]).column+z.txt_password_cnt,17,
          string.Empty==(string)z.sql_o.sql_a[4] ?'N':'R');
      // A count that is not numeric is treated as 5, which locks the login below.
      if(!z.to_int(ref c,(string)z.sql_o.sql_a[5],'+')) {
        c=5;// ERROR_COUNT 数値変換
      }
      // At 5 errors, or with an expired password, job ZZZZ010121 is started for this person before
      // the login fails.
      if(5==c || "LIMIT"==(string)z.sql_o.sql_a[4]) {// ERROR_COUNT変更
         z.process_i("ZZZZ010121","ZZZZ_ARG_PERSON="+
           z.arg_set(((ic_data)
           z.security_a[PERSON]).data_s),"REAL");
      }
      // Example: a stored count of 3 shows "3/5" in 'N'. A wrong password then adds 1 in the table
      // and shows "4/5". At a stored 5 the login stops here.
      display(0>=c?string.Empty:((string)z.sql_o.sql_a[5])+"/5",2,6+
        ((ic_data)z.security_a[PASSWORD]).column+z.txt_password_cnt,
        3,(5<=c?'R':'N'));
      if(4<c) {// ERROR_COUNT越えている
        return false;
      }
      if(string.Empty!=(string)z.sql_o.sql_a[4]) {// 期限切れ
        return false;
      }
      r=ic_password.pwd(((ic_data)z.security_a[PERSON]).data_s,
        z.setup_s,((ic_data)z.security_a[PASSWORD]).data_s);
      pwd_s=(string)z.sql_o.sql_a[0];
      // The stored password is padded with spaces to 16 characters before it is compared with the
      // value from ic_password.pwd.
      for(;pwd_s.Length<16;pwd_s+=" ") {
      }
      if(r!=pwd_s) {// 不一致?
        // The table count is raised only while below 5, so it stops at 5.
        if(c<5) {// 5回以下?
          z.sql_o.sql_dbo_zzzz("UPDATE "+z.sql_o.m_real_dbo_zzzz()+
              "_I_SECURITY_TABLE SET "+s+",ZZZZ_ERROR_COUNT=ZZZZ_ERROR_COUNT+1"+
              " WHERE ZZZZ_PERSON="+
            z.sql_char(((ic_data)z.security_a[PERSON]).data_s));
        }
        c+=1;
        display(string.Empty+c+"/5",2,6+
          ((ic_data)z.security_a[PASSWORD]).column+z.txt_password_cnt,
          3,(5<=c?'R':'N'));
        return false;
      }
      // On a match the person's security level, permission, name and today's pass date are taken
      // from the row.
      c=0;
      if("ADMIN"==(string)z.sql_o.sql_a[1]) {// security_mark
        z.sw_security=z.SECURITY_ADMIN;
      }
      else {
        z.sw_security=z.SECURITY_ON;
      }
      z.permission_s=(string)z.sql_o.sql_a[3];
      z.person_name_s=(string)z.sql_o.sql_a[2];
      if(z.person_s!=((ic_data)z.security_a[PERSON]).data_s) {
        z.person_s=((ic_data)z.security_a[PERSON]).data_s;
      }
      display(z.person_name_s,1,1,16,'N');
      z.pass_date_s=
        z.datetime(System.DateTime.Now,0).Substring(0,8);// 日を取る
    }
    // Menu security "P", or "J" in TEST mode, needs no further check. "A" needs ADMIN with a
    // matching permission, or "ZZZZ" on either side.
    if("P"!=z.menu_security_s &&
        !("J"==z.menu_security_s && "TEST"==z.test_s)) {
      if("A"==z.menu_security_s) {// ADMIN
        if(!(z.SECURITY_ADMIN==z.sw_security &&
            (z.menu_permission_s==z.permission_s ||
            "ZZZZ"==z.menu_permission_s ||
            "ZZZZ"==z.permission_s))) {// ADMIN権限?
          return false;
        }
      }
      // 変数Mにpermissionが入っていて、管理者でmenu_permissionと一致または
      // security_permissionと一致する
      else if(!(z.SECURITY_ADMIN==z.sw_security &&
        ("ZZZZ"==z.menu_permission_s ||
        z.menu_permission_s==z.permission_s))) {// ADMIN権限?
        // ZZZZ_SECURITY_TABLE ERROR カウントは加算せずMENU
        if(0!=z.sql_o.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>"+
            z.db_o.date8_select_s+" THEN ZZZZ_BEGIN_DATE"+
            " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<"+z.db_o.date8_select_s+
            " THEN ZZZZ_END_DATE ELSE ' ' END FROM "+z.sql_o.m_real_dbo_zzzz()+
            "_I_SECURITY_JOB_TABLE WHERE ZZZZ_PERSON="+
            z.sql_char(((ic_data)z.security_a[PERSON]).data_s)+" AND ZZZZ_JOB="+
            z.sql_char(z.job_s)+" AND Z_CANCEL is NULL ")) {
          return false;
        }
        if(1>z.db_record_cnt) {// record無し?
          // Groups are sorted by the period column, so the blank in-period value comes before
          // dates and an in-period group is tried first.
          if(0!=z.sql_o.sql_dbo_zzzz("SELECT CASE WHEN ZZZZ_BEGIN_DATE>"+
              z.db_o.date8_select_s+" THEN ZZZZ_BEGIN_DATE"+
              " WHEN ZZZZ_END_DATE!=' ' AND ZZZZ_END_DATE<"+z.db_o.date8_select_s+
              " THEN ZZZZ_END_DATE ELSE ' ' END,G2.ZZZZ_GROUP FROM "+
              z.sql_o.m_real_dbo_zzzz()+"_I_SECURITY_G_TABLE G2,"+
              z.sql_o.m_real_dbo_zzzz()+
              "_I_SECURITY_G_JOB_TABLE G3 WHERE ZZZZ_PERSON="+
              z.sql_char(((ic_data)z.security_a[PERSON]).data_s)+" AND ZZZZ_JOB="+
              z.sql_char(z.job_s)+" AND G2.ZZZZ_GROUP=G3.ZZZZ_GROUP AND G2.Z_CANCEL IS NULL"+
              " AND G3.Z_CANCEL IS NULL ORDER BY 1")) {
            return false;
          }
          if(1>z.db_record_cnt) {// record無し?
            return false;
          }
          if(string.Empty!=(string)z.sql_o.sql_a[0]) {// 期間外?
            display("Group "+z.datetime_edit((string)z.sql_o.sql_a[0],1),2,10+
              ((ic_data)z.security_a[PASSWORD]).column+z.txt_password_cnt,17,'R');
            return false;
          }
          z.sql_o.sql_dbo_zzzz("UPDATE "+z.sql_o.m_real_dbo_zzzz()+
              "_I_SECURITY_G_TABLE SET "+s+
              " WHERE ZZZZ_PERSON="+z.sql_char(((ic_data)z.security_a[PERSON]).data_s)+
              " AND ZZZZ_GROUP="+z.sql_char((string)z.sql_o.sql_a[1]));
        }
        else {
          if(string.Empty!=(string)z.sql_o.sql_a[0]) {// 期間外?
            display("Job "+z.datetime_edit((string)z.sql_o.sql_a[0],1),2,10+
              ((ic_data)z.security_a[PASSWORD]).column+z.txt_password_cnt,17,'R');
            return false;
          }
          z.sql_o.sql_dbo_zzzz("UPDATE "+z.sql_o.m_real_dbo_zzzz()+"_I_SECURITY_JOB_TABLE SET "+s+
              "  WHERE ZZZZ_PERSON="+z.sql_char(((ic_data)z.security_a[PERSON]).data_s)+
              " AND ZZZZ_JOB="+z.sql_char(z.job_s));
        }
      }
    }
    // Every successful path resets the error count to 0 and stamps the use date, then removes
    // paint list 2 and marks security as passed.
    z.sql_o.sql_dbo_zzzz("UPDATE "+z.sql_o.m_real_dbo_zzzz()+
        "_I_SECURITY_TABLE SET "+s+
        ",ZZZZ_ERROR_COUNT=0"+
        " WHERE ZZZZ_PERSON="+
        z.sql_char(((ic_data)z.security_a[PERSON]).data_s));
    paint_list_o.remove(2);
    sw_security_b=true;
    return true;
  }
  //#######################################################
  public void display_time() {
    // Uses the first 16 characters of the formatted database time, and z.time_s keeps that text.
    z.time_s=z.datetime_edit(z.sql_o.sql_time(),1).Substring(0,16);
    display(z.time_s,1,62,16,'N');
  }
  //#######################################################
  /** まず1番最初に実行出ないと困る */
  public void set_record_cnt_first() {
    // Mode 0 also resets line_cnt and column_cnt to 1, which the other mode reads.
    set_record_cnt(0);
  }
  //#######################################################
  public void set_record_cnt() {
    set_record_cnt(1);
  }
  //#######################################################
  void set_record_cnt(int i_sw) {
    // Example: form_max 20, page 2, line_now 3 gives 23. With line_cnt 2, column_cnt 3 and
    // line_occurs 5, the other mode adds 1+10 for 34.
    record_cnt=form_max*(page_now-1)+line_now;
    if(0==i_sw) {
      line_cnt=column_cnt=1;
    }
    else {
      record_cnt+=(line_cnt-1)+(column_cnt-1)*line_occurs;
    }
  }
  /**セクション内で色を登録している場合は色設定、intで返す、
    詳細データをALL,全部取ってあり色データがない */
  public int section_color() {
    int r;
    // The COLOR section runs only on DATA, SQL and START screens, and other screens get 0.
    if("DATA"!=now_kind_s && "SQL"!=now_kind_s && "START"!=now_kind_s) {
      return 0;
    }
    string save_now_kind_s,real_test_s,
      sw_trace_s;
    // Kind, real/test mode and trace switch are saved, with tracing off while the COLOR section
    // runs. They are put back afterwards so the section cannot change them for the caller.
    save_now_kind_s=now_kind_s;
    real_test_s=z.real_test_s;
    sw_trace_s=z.sw_trace_s;
    now_kind_s="COLOR";
    z.sw_trace_s="0";
    r=section_o.section("COLOR",(ic_data)etc_a[COLOR]);
    now_kind_s=save_now_kind_s;
    z.real_test_s=real_test_s;
    z.sw_trace_s=sw_trace_s;
    return(r);
  }
  //#######################################################
  /** x_offset(0:右 1:左右),y_offset(1:下 -1:上) */
  public bool scroll_set(ref int o_x,ref int o_y) {
    // A y before the scroll's top line is never shifted. Example: top 5 and offset 3 give y 10→7,
    // kept, and y 7→4, hidden (false).
    if(1==sw_y_scroll) {// MDでscroll行指定有
      if(o_y<scroll_y_line_top) {// scroll前
        return true;
      }
      o_y=o_y-scroll_y_offset;// scroll
      if(o_y<scroll_y_line_top) {// 表示範囲外
        return false;
      }
    }
    // x is shifted only with horizontal scroll on and below click_set_bottom. A shifted x past
    // form_x_max is hidden.
    if(0==sw_x_scroll || o_y<=click_set_bottom) {
      return true;
    }
    o_x=o_x-scroll_x_offset;
    if(o_x>form_x_max) {
      return false;
    }
    return true;
  }
  //#######################################################
  public int get_keep(string i_name_s,bool i_cancelled_b=false) {// 0:成功 他
    // Returns the status from the query, and the row, if any, lands in z.sql_o.sql_a as ZZZZ_KEEP
    // then Z_CANCEL. Cancelled rows are left out unless i_cancelled_b is true.
    return z.sql_o.sql_dbo_zzzz_real_test("SELECT ZZZZ_KEEP,Z_CANCEL"+
        " FROM "+z.sql_o.m_real_dbo_zzzz()+"_KEEP_TABLE WHERE"+
        " ZZZZ_COMPUTER="+z.sql_char(z.computer_s)+
        " AND ZZZZ_NAME="+z.sql_char(i_name_s)+(i_cancelled_b ? "" : " AND Z_CANCEL IS NULL"));
  }
  //#######################################################
  public bool set_keep(string i_name_s,string i_data_s) {
    // get_keep's return code is not checked here; the choice below depends only on how many values
    // sql_a holds.
    get_keep(i_name_s,true);
    // Two values in sql_a mean a row was found; otherwise a new row is inserted. A cancelled row
    // is found here too, so it takes the UPDATE path.
    if(2!=z.sql_o.sql_a.Count) {// record無し?
      if(0!=z.sql_o.sql_dbo_zzzz_real_test("INSERT INTO "+z.sql_o.m_real_dbo_zzzz()+
          "_KEEP_TABLE("+z.z_insert_name()+",ZZZZ_COMPUTER"+
          ",ZZZZ_NAME,ZZZZ_KEEP)VALUES("+
          z.z_insert_value()+","+
          z.sql_char(z.computer_s)+","+
          z.sql_char(i_name_s)+","+
          z.sql_char(i_data_s)+")")) {
        return false;
      }
    }
    else {
      // A row with Z_CANCEL set is updated in "ADD" mode and a live row in "CHANGE" mode, and
      // either way the new KEEP value is written.
      if(0!=z.sql_o.sql_dbo_zzzz_real_test("UPDATE "+z.sql_o.m_real_dbo_zzzz()+
          "_KEEP_TABLE SET "+
          z.z_update(string.Empty!=(string)z.sql_o.sql_a[1]?"ADD":"CHANGE",
          string.Empty)+
          ",ZZZZ_KEEP="+
          z.sql_char(i_data_s)+
          " WHERE ZZZZ_COMPUTER="+
          z.sql_char(z.computer_s)+
          " AND ZZZZ_NAME="+
          z.sql_char(i_name_s))) {
        return false;
      }
    }
    return true;
  }
  //#######################################################
  int repeat(string i_s) {
    int c;// dataのdot位置
    int i1,i2;// 計算値
    string[] repeat_a=new string[]{string.Empty,string.Empty};/* 演算1、演算2 */
    string data_s;
    char type_c;
    char[] dot_c=new char[]{'+','-','*','/'};
    c=0;
    i1=0;
    i2=0;
    data_s=string.Empty;
    type_c=' ';
    // Only one operator is allowed: "A+B" works, "A+B+C" returns -1. The second operand may be 0;
    // with '/' that returns -1.
    if(-1!=(c=i_s.IndexOfAny(dot_c))) {// 複数演算
      // Each operand goes through set_data and then to_int, and any failure returns -1. Since
      // results are clamped to 0 or above, -1 only ever means an error.
      repeat_a=i_s.Split(dot_c);
      if(repeat_a.Length!=2) {
        return -1;
      }
      if(!set_data(ref data_s,ref type_c,repeat_a[0])) {// F|* etc
        return -1;
      }
      if(!z.to_int(ref i1,data_s.Trim(),'+')) {
        return -1;
      }
      if(!set_data(ref data_s,ref type_c,repeat_a[1])) {// F|* etc
        return -1;
      }
      if(!z.to_int(ref i2,data_s.Trim(),'0')) {
        return -1;
      }
      if('+'==i_s[c]) {
        i1=i1+i2;
      }
      else if('-'==i_s[c]) {
        i1=i1-i2;
      }
      else if('*'==i_s[c]) {
        i1=i1*i2;
      }
      else if(0==i2) {
        return -1;
      }
      else {
        // Integer division truncates: "7/2" with values 7 and 2 gives 3.
        i1=i1/i2;
      }
      // Negative results become 0, for example 3-5 gives 0.
      if(0>i1) {
        i1=0;
      }
    }
    else {// 単独演算?
      if(!set_data(ref data_s,ref type_c,i_s)) {// F|* etc
        return -1;
      }
      if(!z.to_int(ref i1,data_s.Trim(),'+')) {
        return -1;
      }
    }
    return i1;
  }
  //#######################################################
  /** セクションコール、カレント項目切り替え戻し、グローバル(i_kind_s,i_cnt)*/
  public int section(string i_kind_s,int i_cnt) {
    int r;
    // 変更前退避
    save_now_kind_s=now_kind_s;
    save_now_a=now_a;
    save_now_cnt=now_cnt;
    // 変更後設定
    now_kind_s=i_kind_s;
    now_a=etc_a;
    now_cnt=i_cnt;
    z.trace(0,"*=*=*("+now_kind_s+")*=*=*");// trace準備する都度起動
    // z.set_s is "S" only while a SET section runs.
    z.set_s=("SET"==now_kind_s?"S":string.Empty);
    r=section_o.section();
    now_kind_s=save_now_kind_s;
    now_a=save_now_a;
    now_cnt=save_now_cnt;
    return(r);
  }
  //################################################################
  public void set_line_column() {
    line=line_start+(line_offset*(line_cnt-1));
    column=column_offset*(column_cnt-1);
  }
  //################################################################
  int table_1() {
    // This local table_s shadows the field, and this.table_s is the source edited into it.
    string table_s=string.Empty;
    int c;
    ArrayList table_a;
    if(string.Empty==program_name_key_s) {
      return 0;
    }
    string[] name_a=program_name_key_s.Split(new char[]{','});
    z.edit(ref table_s,this.table_s);
    z.sql_o.define_table(table_s,usr_s);
    // Only MAST tables are checked, and any other kind returns 0 with no check.
    if("MAST"!=z.sql_o.table_mast_work_s) {
      return 0;// table埋め込みの場合
    }
    table_s="SELECT ZZZZ_NAME FROM "+z.sql_o.table_top_sys_s+
      "ZZZZ_SYS_MAST_"+z.sql_o.table_permission_s+
      "_OBJECT_VIEW O WHERE ZZZZ_KIND='TABLE' AND ZZZZ_NAME<>'"+
      z.sql_o.table_name_s+"'";
    // Adds one EXISTS clause per key name, so the query lists only the other tables that have
    // every key column; "A,B" adds two clauses.
    for(c=0;c<name_a.Length;c++) {
      table_s=table_s+
      " AND EXISTS(SELECT ZZZZ_NAME FROM "+z.sql_o.table_top_sys_s+
      "ZZZZ_SYS_MAST_"+z.sql_o.table_permission_s+
      "_COLUMN_VIEW C WHERE C.ZZZZ_DATA_NAME='"+
      name_a[c]+"' AND C.ZZZZ_NAME=O.ZZZZ_NAME)";
    }
    table_a=new ArrayList();
    if(z.SW_OFF!=(rc=z.sql_o.sql_usr(table_a,table_s,z.inp_out_s))) {
      z.sw_err=rc;
      return rc;
    }
    // Each such table is counted for live rows with the current key values. Any nonzero count sets
    // SW_ERROR and an error naming the table and count.
    for(c=0;c<table_a.Count;c++) {// select重複チェック 以下限りなく少ない
      table_s="SELECT COUNT(*) FROM "+z.sql_o.table_top_s+table_a[c]+
          " WHERE Z_CANCEL IS NULL"+
          " AND "+sql_data_all(" AND ",'K',1,string.Empty);
      if(z.SW_OFF!=(rc=z.sql_o.sql_usr(table_s,z.inp_out_s))) {
        z.sw_err=rc;
        return rc;
      }
      if("0"!=(string)z.sql_o.sql_a[0]) {
        z.err_s="1_TABLE("+table_a[c]+") COUNT("+z.sql_o.sql_a[0]+")";
        z.sw_err=z.SW_ERROR;
        return z.sw_err;
      }
    }
    return 0;
  }
  //#######################################################
  public bool read_etc() {
    int c,version1;
    ic_data result_o;
    c=0;
    version1=0;
    result_o=new ic_data();
    // OLD VERSION
    if(!z.init_sw()) {
      return false;
    }
    else if(!z.init_fix()) {
      return false;
    }
    else if(!z.program_o.find_name(ref c,ref result_o,"ZZZZ_VERSION1",
        z.fix_a)) {
      z.err_s="@ZZZZ_VERSION1 NOT FOUND";
      return false;
    }
    else if(!z.to_int(ref version1,result_o.data_s,'+')) {
      z.err_s="@ZZZZ_VERSION1 NOT NUMERIC";
      return false;
    }
    else if(version1!=ic_version.version1) {
      z.err_s="@ZZZZ_VERSION1("+version1+") != "+ic_version.version1+" UNMATCH";
      return false;
    }
    else if("ZZZZ010511"!=z.job_s && "ZZZZ010531"!=z.job_s &&
        "ZZZZ010121"!=z.job_s && "ZZZZ010137"!=z.job_s) {
      if(!z.program_o.find_name(ref c,ref result_o,"ZZZZ_VERSION2",
          z.fix_a)) {
        z.err_s="@ZZZZ_VERSION2 NOT FOUND";
        return false;
      }
      else if(!z.to_int(ref version1,result_o.data_s,'+')) {
        z.err_s="@ZZZZ_VERSION2 NOT NUMERIC";
        return false;
      }
      else if(version1>ic_version.version2) {
        z.err_s="@ZZZZ_VERSION2("+version1+") > "+ic_version.version2+
            "OLD VERSION(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";
        return false;
      }
    }
    return true;
  }
}
//########################################################
/** 画面共通汎用処理定義
    OPEN(画面表示⇒READ()),SCROLL「"BROWSE"」,LINE_FEED「"BROWSE"」,SECTION要求
    XLOG「"BROWSE","INSERT","CHANGE","REMOVE"→進歩状態別」,
    SQL_TABLE「SELECT FROM,SELECTWクリア(DATA以外)」,
    DATA→SET「"NEW","BROWSE"あれば初期値設定」
    →基本画面(new,browse,change)⇒EXIT⇒BROWSE基本「"CHANGE","BROWSE","PERSON"」,
    FILE_INSERT「INSERT」,REMOVE「"REMOVE"table削除」,RETURN STATUS0
*/
public class ic_program_list{
  /// <summary>
  /// Program stack: the last entry is always z.program_o, and old_data takes entry Count-2 as the
  /// caller.
  /// </summary>
  public ArrayList a=new ArrayList();
  private ic_z z;
  public ic_program_list(ic_z i_z){
    z=i_z;
    // The constructor pushes the first program, so z.program_o is set as soon as the list exists.
    add_last();
  }
  public void del_last() {
    if(0<a.Count) {
      // The reader and writer handles closed are z.program_o's, the top of the stack, before it is
      // popped.
      z.program_o.read1_o.close();
      z.program_o.read2_o.close();
      z.program_o.write1_o.close();
      z.program_o.write2_o.close();
      a.RemoveAt(a.Count-1);
      z.mouse_paint_o=null;
      z.socket_o.receive_cancel();
    }
    // The program below becomes current, or null once the stack is empty.
    z.program_o=(0>=a.Count ? null : (ic_program)a[a.Count-1]);
  }
  public void add_last() {
    // The new program gets the previous top as its parent, or null for the first one. Mouse
    // painting is cleared and pending socket receives are cancelled on both push and pop.
    z.program_o=new ic_program(z,0>=a.Count ? null : (ic_program)a[a.Count-1]);
    a.Add(z.program_o);
    z.mouse_paint_o=null;
    z.socket_o.receive_cancel();
  }
}
