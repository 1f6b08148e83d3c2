/*
 * Holds one data item: its value, layout sizes, type code, check expressions and the font and
 * brushes used to draw it. Every constructor except the empty one runs init to copy the font and
 * two brush clones from the shared ic_z before any field is set. set validates incoming text by
 * type1_s and stores it in data_s, returning 0 on success, 5 on truncation or length over, and 9
 * on conversion failure or overflow, with the reason left in ic_z.err_s.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
public class ic_data
{
 public  Font          font_o ;
 public  Brush         brush_o,org_brush_o,brush_save_o;
 public  String        font_s ,                 
                       data_s="",data_save_s="",name_s="",title_s="",
                       section1_s="",section2_s="",
                       check1_s ="",check2_s="",click_s="",message_s="",
                       type1_s  =" ",
                       alias_s  ="",where_s="";
 public  int           line     =0,    column=0,
                       length0  =0,    length1 =0,  length2=0,filler=1,
                       left_cnt =-1;
 public  char          mark1_c  =' ', mark2_c = ' ';
 public  String        mark3_s  ="";
 public  String        dictionary_alias_s="",dictionary_name_s="";
 public  char          type2_c  =' ';
 //-----
 public ic_data()
 {}
 public ic_data(ic_z i_z)
 {
  init(i_z);
 }
 public ic_data(String i_s, ic_z i_z)
 {
  init(i_z);
  name_s=i_s.ToUpper();
 }
 public ic_data(String i_1_s,String i_2_s,String i_s, ic_z i_z)
 {
  init(i_z);
  name_s=i_1_s.ToUpper();
  data_s=i_2_s;
  // An empty type becomes a single space so that type1_s[0], read by compare_save and set, always
  // has a character to index.
  type1_s=(""==i_s)?" ":i_s;
 }
 public ic_data(String i_1_s,String i_2_s,String i_s,int i_line,int i_column,int i_length0,int i_length1,int i_length2, ic_z i_z)
 {
  init(i_z);
  name_s  =i_1_s.ToUpper();
  data_s  =i_2_s;
  type1_s =(""==i_s)?" ":i_s;
  line    =i_line;
  column  =i_column;
  length0 =i_length0;
  length1 =i_length1;
  length2 =i_length2;
 }
 void init(ic_z i_z)
 {
  font_s    =i_z.font_s;
  // A new Font is built rather than the shared one assigned, so each item owns its own font
  // object.
  font_o    =new Font(i_z.font_o,FontStyle.Regular);
  brush_o   =(Brush)i_z.brush('W').Clone();
  org_brush_o=(Brush)i_z.brush('W').Clone();
 }
 public void color(string i_s, ic_z i_z)     
                                              { brush_o   = (Brush)i_z.brush(""==i_s ? ' ' : i_s[0]).Clone();}
 public bool compare_save(string i_s, ic_z z)
 {
  string s="";
  // A result of 0 from compare against the saved value counts as a match.
  if(0==z.compare(ref s, i_s, type1_s[0],0,1,0, data_save_s)) return true;
  return false;
 }
 /// <summary>
 /// Sets the original brush and then the current one through color, so both start from the same
 /// code.
 /// </summary>
 public void org_color(string i_s, ic_z i_z) {org_brush_o=(Brush)i_z.brush(""==i_s?' ':i_s[0]).Clone();color(i_s,i_z);}
 public Int32 set(String i_s, ic_z i_z)
 {
  Int32        i=0,j=0;
  double       d=0;
  Decimal      c=new Decimal(0);
  bool         cut_b=false;
  if(i_z.equal(type1_s,"+","-"))
  {
   if(!i_z.to_decimal(ref c,i_s,type1_s[0],1)) return 9;
   data_s=c.ToString();;
   // For "12.345" with length2=2, i is 2 and three decimals exceed two, so data_s becomes "12.34"
   // and the result is 5. Then i grows to 5, and with length1=4 the call returns 9 for overflow.
   if( -1==(i=data_s.IndexOf('.'))) i=data_s.Length;
   else
   {
    if(0==length2)
    {
     data_s=data_s.Substring(0,i);
     cut_b=true;
    }
    else
    {
     if(length2<data_s.Length-(i+1))
     {
      data_s=data_s.Substring(0,i+length2+1);
      cut_b=true;
     }
    }
   }
  }
  else if("F"==type1_s)
  {
   if(!i_z.to_double(ref d,i_s,1)) return 9;
   data_s=d.ToString();;
  }
  else
  {
   data_s=i_s;
   if(0==length1) return 0; // ITEM LENGTH=0の場合
   if(i_s!=(data_s=i_z.set_unicode(i_s,1,length1,0)))
   {
    i_z.err_s="Length Over["+name_s+"="+i_s+"]";
    return 5;
   }
   return 0;
  }
  if(cut_b)
  {
   i_z.err_s="Under Flow["+name_s+"="+i_s+"]"+length2;
   j=5;
  }
  // The digit count is widened by the decimal point plus length2 before it is checked against
  // length1.
  if(0!=length2) i+=(1+length2);
  if(  0!=length1
   && i>length1)
  {
   i_z.err_s="Over Flow["+name_s+"="+i_s+"]"+length1;
   return 9;
  }
  return j;
 }
} // class ic_data end
