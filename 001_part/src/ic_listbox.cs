/*
 * Shows a borderless list popup of allowed values for the current item, z.program_o.now_o. listbox
 * reads check2_s (a SELECT statement or a comma list) or otherwise check1_s (a comma list, or an
 * expression containing '(' that is evaluated by check instead of being shown). Values sit in the
 * flat data_a, offset entries per row: the value, plus a comment when offset is 2. key_down, the
 * mouse and key handlers, and position move the selection, and set writes the chosen value into
 * the keyboard buffer. sw is 0 when idle, 1 when check1_s holds an expression, and 2 once the list
 * has been built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
public class ic_listbox : Form
{
 ic_z    z;
 int     col=0,x,xl,y,yl;
 /// <summary>
 /// offset is entries per data_a row (1 or 2), 0 in expression mode, and -1 when no list exists;
 /// now_cnt is the selected row.
 /// </summary>
 public  int offset=-1,now_cnt=-1;
 /// <summary>
 /// Widest value in slot 0 and widest comment in slot 1, measured with form_length.
 /// </summary>
 int[]   length_max_ix=new int[2];
 int     length_max,check_cnt;
 public  int sw=0;
 char    check_c;
 public  ArrayList     data_a=new ArrayList();
 public  ListBox       listbox_o=new ListBox();
 Point   point;
 public  String        
         comment_s="",
         check1_s="";
 //-----
 public ic_listbox(ic_z i_z)
 {
  z=i_z;
  SetStyle(ControlStyles.Selectable,false);
  ShowInTaskbar=false;
  listbox_o.BorderStyle       =BorderStyle.None;
  listbox_o.Location          =new Point(0,1);
  listbox_o.ItemHeight        =14;
  listbox_o.Name              ="LISTBOX";
  listbox_o.TabIndex          =0;
  listbox_o.MouseDown        +=new MouseEventHandler(listbox_mouse_down);
  listbox_o.KeyUp            +=new KeyEventHandler(listbox_key_up);
  ControlBox                  =false;
  Controls.Add(listbox_o);
  ResumeLayout(false);
  // The popup is owned by the main form.
  z.form_o.AddOwnedForm(this);
 }
 //-----
 void listbox_mouse_down(object i_o,MouseEventArgs i_e)
 {
  set(z.equal(z.program_o.now_kind_s,"START","JUDGE")?Keys.Return
                                                     :Keys.Tab);
  z.program_o.keyboard_o.caret_set();
 }
 //-----
 void listbox_key_up(object i_o,KeyEventArgs i_e_o)
 {
  if(Keys.Escape==i_e_o.KeyCode) z.sc_o.Focus();
  else set(Keys.Return==i_e_o.KeyCode?Keys.Return:Keys.None);
 }
 //-----
 public bool key_down(Keys i_keys_o)
 {
  int      a,i;
  if(Keys.Escape==i_keys_o) 
  {
   z.sc_o.main(i_keys_o,false,1);
   return true;
  }
  // No list has been built, so the key is left to the caller.
  if(0>offset) 
  {
   return false;
  }
  if(0==offset) 
  {
   return check();
  }
  if(Keys.Next==i_keys_o) 
  {
   // Next moves down one row and wraps to row 0 once the row's first entry would be past the end
   // of data_a.
   now_cnt=i=now_cnt+1;
   a=i*offset;
   if(data_a.Count<=a)
   {
    now_cnt=i=0;
    a    =i;
   }
  }
  else if(Keys.Prior==i_keys_o) 
  {
   now_cnt=i=now_cnt-1;
   a=i*offset;
   if(0>a)
   { 
       // Prior before row 0 wraps to the last row: with 6 entries and offset 2, a is 4 and now_cnt
       // is 2.
       a=data_a.Count-offset;
    now_cnt=a/offset;
   }
  }
  else 
  {
   if(  Keys.Return==i_keys_o
     || Keys.Tab   ==i_keys_o
     || Keys.Down  ==i_keys_o) return set(i_keys_o);
   // Any other key clears the selection of the first row before set is called.
   if(0<listbox_o.Items.Count) listbox_o.SetSelected(0,false);
   return set(Keys.None);
  }
  if("\0"!=(String)data_a[now_cnt]) 
  {
   listbox_o.SetSelected(now_cnt,true);
  }
  else return true;
  return set(Keys.None);
 }
 //-----
 public bool position()
 {
        int  a;
  String s=z.program_o.keyboard_o.key();
  comment_s="";
  // In expression mode there is no list to search, so the key is checked against check1_s.
  if(1==sw) return check();
  // Scans only the value entries, stepping over comments, and selects the row equal to the current
  // key.
  for(a=0;data_a.Count>a;a+=offset)
  if(   (String)data_a[a]==s)
  {
   listbox_o.SelectedIndex=now_cnt=a/offset;
   // ダイナミック更新に対する強引なテコ入れ。
   if(2==offset && data_a.Count>a+1) comment_s=(String)data_a[a+1];
   return  true;
  }
  try {listbox_o.SetSelected(0,false);} catch(Exception){}
  return false;
 }
 //----
 public bool set(Keys i_keys_o)
 {
  // With nothing selected SelectedIndex is -1, so a is negative and the row is found instead by
  // matching the current key.
  int    a=listbox_o.SelectedIndex*offset;
  String s;
  if(0>a)
  {
   s=z.program_o.keyboard_o.key();
   for(a=0;data_a.Count>a;a+=offset) if(s==(String)data_a[a]) break;
  }
  if(0>a || data_a.Count<=a) return false;
  if(2==offset && data_a.Count>a+1) comment_s=(String)data_a[a+1];
  else                              comment_s="";
  // A value longer than the item's length0 is refused, as is one shorter than length2 on a
  // non-numeric item.
  if(         z.program_o.now_o.length0<((String)data_a[a]).Length) return false;
  if(         z.program_o.now_o.length2>0
  && ((String)data_a[a]).Length<    z.program_o.now_o.length2 && "+"!=z.program_o.now_o.type1_s 
                                                                   && "-"!=z.program_o.now_o.type1_s 
                                                                   && "F"!=z.program_o.now_o.type1_s) return false;
  //--
  z.program_o.keyboard_o.auto(1,(String)data_a[a]);
  // Any key other than Return marks the value as entered from the keyboard.
  if(Keys.Return!=i_keys_o)z.sw_on_keyboard=1;
  //--
  if(((String)data_a[a])!=z.program_o.keyboard_o.key()) return false;
  // Keys other than None and Down are passed on to sc_o.main, and the call then returns false.
  if(  0!=(int)i_keys_o
    && i_keys_o!=Keys.Down)
  {
   z.sc_o.main(i_keys_o,false,1);
   return false;
  }
  return true;
 }
 //----
 public void clear()
 {
  // Hides the popup only if it was built and shown; sw is reset in every case.
  if(2==sw)
  {
   Hide();
   z.sw_mouse=2;
  }
  sw=0;
 }
 //----
 public int listbox(int line,int column,Keys i_keys_o)
 {
  int    a,i;
  String data_s="";
  bool   select_b=false;
  clear();
  data_a.Clear();
  comment_s="";
  check1_s="";
  // All list state is reset first, so a failed build leaves offset at -1 and key_down ignores
  // keys.
  offset=now_cnt=-1;
  length_max_ix[0]=length_max_ix[1]=0;
  if(!z.edit(ref data_s,z.program_o.now_o.check2_s)) return 9;
  if(""!=data_s || "START"==z.program_o.now_kind_s)
  {
   offset=2;
   if(z.equal_left("SELECT ",data_s))
   {
                if(0!=z.sql_o.sql_usr(data_a,data_s,z.inp_out_s)) return 9;
    // An empty result still gets one "\0" placeholder row so that offset and row math stay valid;
    // the placeholder is never added to the visible list.
    if(0==z.db_record_cnt)
    {
     data_a.Add("\0");
     if(2==z.db_column_cnt) data_a.Add("\0");
    }
    if(1>z.db_column_cnt || 2<z.db_column_cnt)
    {
     z.err_s="CHECK=SELECT ...Row count(1 or 2)";
     return 9;
    }
    offset=z.db_column_cnt;
    select_b=true;
   }
  }
  else
  {
   //--- CHECK解析
   if(!z.edit(ref data_s,z.program_o.now_o.check1_s)) return 9;
   if(""==data_s) return 1;
   //---() 付はファンクション。クリック式ウィンドウなしに編集
   if(-1!=data_s.IndexOf('('))
   {
    // The closing '}' gives check_word a final delimiter to stop on; offset 0 makes key_down call
    // check.
    check1_s=data_s+"}";
    sw=1;
    offset=0;
    return 1;
   }
   //---
   offset=1;
  }
  if(!select_b)
  {
   string[] work_a=data_s.Split(new char   [1]{','}                );
   for(a=0;        a<work_a.Length;a++) data_a.Add(work_a[a]);
  }
  //--- ALIAS項目読み替えの為最大値調和
  for(a=i=0;a<data_a.Count;a++)
  {
   length_max=z.form_length((String)data_a[a]);
   // Only entries in the value column are compared with the item's current data, to preselect its
   // row.
   if(0==i && (String)data_a[a]==z.program_o.now_o.data_s) now_cnt=a/offset;
   if(length_max_ix[i]<length_max) length_max_ix[i]=length_max;
   i++;
   if(i>=offset) i=0;
  }
  // Width is the widest value plus the widest comment plus one for '=', kept between 12 and X_MAX:
  // widths 5 and 8 give 14 and xl = x_font*15.
  length_max=length_max_ix[0]+length_max_ix[1]+1;
  if(12>length_max) length_max=12;
  if(z.X_MAX<length_max)   length_max=z.X_MAX;
  xl=z.x_font*(length_max+1);
  a=data_a.Count/offset;
  if(a>0 && "\0"==(String)data_a[0]) a=0;
  // More than 21 rows caps the height at 22 rows and widens the window by two characters.
  if(21<a) 
  {
   col=22;
   xl+=(z.x_font*2);
  }
  else col=a;
  y       =  z.y_font;
  yl      =  z.y_font*col;
  // The popup goes to the right edge when room remains beside the column or the line is below the
  // list height, and otherwise to the left edge.
  if(z.X_MAX-length_max
  > column-z.program_o.scroll_y_offset
  ||           col+3<line) x=z.x_font*z.X_MAX-xl;
  else                     x=0;
  listbox_o.Items.Clear();
  for(a=0;a<data_a.Count;a+=offset) 
  if("\0"!=(String)data_a[a])
  listbox_o.Items.Add((String)data_a[a]
                     +("".PadRight(length_max_ix[0]-z.form_length((String)data_a[a])))
                     +((1!=offset && data_a.Count>a+1)?"="+data_a[a+1]:""));
  //---
  listbox_o.Font           =             z.font_o;
  Text                     =             z.program_o.now_o.title_s;
  ClientSize               =             new Size(xl,yl);
  //---
  listbox_o.ClientSize     =             new Size(xl,yl);
  point                    =             z.form_o.DesktopLocation;
  z.sw_on_listbox_b        =             true;
  SetDesktopLocation(point.X+x,point.Y+y);
  sw=2;
  // A Down key builds the list without showing it, so only the other keys open the window and set
  // its size and position.
  if(Keys.Down!=i_keys_o) // PF4の場合
  {
   Show();
   z.sc_o.Focus();
   if(0<=now_cnt)    listbox_o.SetSelected(now_cnt,true);
   ClientSize      = new Size(xl,yl);
   listbox_o.ClientSize    = new Size(xl,yl);
   point                   =       z.form_o.DesktopLocation;
   SetDesktopLocation(point.X+x,point.Y+y);
   z.sw_mouse=2;
  }
  z.sw_on_listbox_b=false;
  return 0;
 }
 //----
 public void move()
 {
  // Keeps the popup at the same offset from the main form after the form moves.
  if(0==sw) return;
  point=z.form_o.DesktopLocation;
  SetDesktopLocation(point.X+x,point.Y+y);
 }
 //-----
 bool check_word(ref string s,string i_s)
 {
  // Returns the text from check_cnt up to the next delimiter in i_s, stores that delimiter in
  // check_c and moves past it; it returns false when no delimiter remains.
  int  a=check_cnt;
  if(-1==(check_cnt=check1_s.IndexOfAny(i_s.ToCharArray(),a))) return false;
  check_c=check1_s[check_cnt];
  s=check1_s.Substring(a,check_cnt-a);
  check_cnt++;
  return true;
 }
 //----
 bool check()
 {
  // Walks check1_s as a list of plain values and "(first,second)" groups split by ',' and ended by
  // '}'. Each part is compared with the current key through compare: 0 counts as a hit, 9 aborts
  // with false. A plain value that hits returns true.
  String  a="",b="";
  check_c=' ';
  check_cnt=0;
  if(""==check1_s) return true;
  while(true)
  {
   if(!check_word(ref a,"(,}")) return false;
   if('('==check_c)
   {
    bool hit_b=false;
    // Text right before '(' is rejected, so a group must begin a list entry.
    if(""!=a)
    {
     z.err_s="not Space "+a+"(";
     return false;
    }
    if(!check_word(ref a,",)")) return false;
    if(""!=a)
    {
     int i=z.compare(ref b,z.program_o.keyboard_o.key(),z.program_o.now_o.type1_s[0],0,0,1,a);
     if(0==i) 
     {
      if(!check_word(ref a,")")) return false;
      hit_b=true;
     }
     else if(9==i) return false;
    }   
    // When the first bound gives no hit, the text after ',' is compared with other flags, and a
    // miss there returns true.
    if(!hit_b && ','==check_c)
    {
     if(!check_word(ref a,")")) return false;
     if( ""!=a)
     {
      int i=z.compare(ref b,z.program_o.keyboard_o.key(),z.program_o.now_o.type1_s[0],1,0,0,a);
      if(     0==i) hit_b=true;
      else if(9==i) return false;
     }
     if(!hit_b) return true;
    }
   }
   else
   {
    int i=z.compare(ref b,z.program_o.keyboard_o.key(),z.program_o.now_o.type1_s[0],0,1,0,a);
    if(0==i) return true;
    if(9==i) return false;
    if(','==check_c) continue;
    break;
   }
   // After a group only ',' or '}' may follow, with nothing between them.
   if(!check_word(ref a,",}")) return false;
   if(""!=a)
   {
    z.err_s="not Space("+a+")";
    return false;
   }
  }
  return false;
 }
} // class ic_listbox end
