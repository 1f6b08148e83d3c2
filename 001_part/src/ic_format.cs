/*
 * Lays out the items of z.program_o.data_a for display: it gives each item a line and column,
 * queues marker strings, labels and titles on z.program_o.paint_list_o, and sets the form size,
 * scroll and click-area fields of z.program_o. A block layout is used unless some item overflows
 * z.X_MAX while C_SCROLL is 0 or program_s is "NOT". In the block layout, titles are packed into
 * up to six rows above a pair of marker rows that enclose line_occurs data lines, and the block
 * can be painted several times across the width. In the other case the flow layout at _23 wraps
 * labelled fields line by line: it measures with ah at 0, then paints with ah at 1, stacking
 * repeated records down the form. A flow record that runs past z.Y_MAX sets C_SCROLL and restarts
 * at L0, which then takes the block layout, and every path ends by copying the resize flag am into
 * sw_resize_b.
 */
using System;

class ic_format
{
 /// <summary>
 /// data_a must hold at least one item, because its first item is read without a check; that item
 /// is handled as a mark column, separate from the others.
 /// </summary>
 public static int format( ic_z                                                 z )
 {
  // ac is the running column, ae the running line or block offset, ab the top row being painted, x
  // the highest title-row index, and ai how many title rows above the bottom one are in use.
  int                                                                       a
     ,                                                                       d
     ,                                                                       i
     ,                                                                       j
     ,                                                                       o
     ,                                                                       s
     ,                                                                       x
     ,                                                                       y
     ,                                                                      ab
     ,                                                                      ac
     ,                                                                      ad
     ,                                                                      ae
     ,                                                                      af
     ,                                                                      ag
     ,                                                                      ah
     ,                                                                      ai
     ,                                                                      aj
     ,                                                                      ak
     ,                                                                      al;
  // Set whenever a form size or scroll field changes, and stored in sw_resize_b on exit.
  bool                                                                      am=false;
  string                                                                    an
        ,                                                                   ao
        ,                                                                   ap
        ,                                                                   aq;
  ic_data                                                                   ar
        ,                                                                   @as;
  // at[d] is the next free column in title row d, so x can be at most 5.
  int[]                                                                     at=new int[6];
  // ah is not reset at L0, so it survives a restart; it stays 0 until a first layout pass has
  // finished.
  ah                                                                       = 0;

// Re-entered from the flow layout after it sets C_SCROLL; the values below are reset on each
// entry.
L0:
  for(;;)
  { a                                                                       = 0;
   ag                                                                       = 0;
   aj                                                                       = 0;
   ak                                                                       = 0;
   ac                                                                       = 1;
   ae                                                                       = 0;
   am                                                                       = false;
   ao                                                                       = "";
   ap                                                                       = "";
   al                                                                       = 0;
   ar                                                                       =(ic_data)z.program_o.data_a[al];
   // The first item always gets a one-column gap after it.
   ar.filler                                                                = 1;
   // y is the inclusive row count from click_set_top to click_set_bottom, or 0 when bottom is -1;
   // for example, top 3 and bottom 5 give 3 extra rows reserved above the data.
   if(-1==z.program_o.click_set_bottom)
                                                                            y = 0;
   else
   {
                                                                            y =
    z.program_o.click_set_bottom                                            -z.program_o.click_set_top+1;
   }
   // The first item is 12 wide with a fixed title in INPUT mode, 1 wide titled "*" when C_0 is
   // set, and otherwise zero width, so the later loops skip it.
   if("INPUT"==z.program_o.program_s)
   {
    ar.length0                                                              = 12;
    ar.length1                                                              = 12;
    ar.title_s                                                              = "MESSAGE    *";
   }
   else
   {
    ar.title_s                                                              = "";
    if(0                                                                    !=
       z.program_o.control_ix[z.program_o.C_0])
    {
     ar.length0                                                             = 1;
     ar.length1                                                             = 1;
     ar.title_s                                                             = "*";
    }
    else
    {
     ar.length0                                                             = 0;
     ar.length1                                                             = 0;
    }
   }
   // Each title is passed by reference to z.edit with its current text, so any change made there
   // is what form_length measures below.
   for(al                                                                   = 0;
                                                                            z.program_o.data_a.Count
                                                                           >al;
       al++                                                                )
   {
    ar                                                                      =(ic_data)z.program_o.data_a[al];
    z.edit(ref((ic_data)z.program_o.data_a[al]).title_s
          ,ar.title_s);
   }
   // The span of a visible item is the wider of min(length0, X_MAX) and its title; only the field
   // width plus filler advances ac.
   for(al                                                                   = 0;
       z.program_o.data_a.Count                                            >al;)
   {
    ar                                                                      =(ic_data)z.program_o.data_a[al];
    if('N'                                                                  ==
       ar.mark2_c)
    { /* skip */
    }
    else
    {
     if(z.X_MAX                                                             <
        ar.length0)
                                                                            o = z.X_MAX;
     else
                                                                            o =
     ar.length0;
     s                                                                      = o;
     if(                                                                                 z.form_length(ar.title_s)                                                >
        s)
                                                                            s = z.form_length(ar.title_s);
     // Example with X_MAX 80: ac 75 and s 10 give 84, an overflow; with C_SCROLL 0 or in NOT mode
     // the block layout is dropped for the flow layout.
     if(z.X_MAX<s+ac-1)
     {
      if(z.program_o.control_ix[z.program_o.C_SCROLL]==0
       ||"NOT"                                                              ==
         z.program_o.program_s)
      { goto _23; }
      // If the desktop is wide enough and C_WIDTH is 0, the form is widened to the span; otherwise
      // horizontal scrolling is turned on and, when C_WIDTH is 0, the form takes the desktop
      // width.
      if(                                                                     z.form_x_desktop
                                                                            >=s+ac-1
       &&0
       ==z.program_o.control_ix[z.program_o.C_WIDTH])
      {
       z.program_o.form_x_max                                               =
        s+ac-1;
       am                                                                   = true;
      }
      else
      {
       z.program_o.sw_x_scroll                                              = 1;
       if(0==
        z.program_o.control_ix[z.program_o.C_WIDTH])
        z.program_o.form_x_max = z.form_x_desktop;
       am = true;
      }
     }
     // form_right_max is only raised here; the wrapping and title placement below treat
     // form_right_max+1 as the last usable column.
     if(z.program_o.form_right_max+1                                        <
       s+ac                                                                 )
     {
      z.program_o.form_right_max                                            =
       s+ac;
     }
     // A zero-length item takes no columns, so the next item starts at the same column.
     if(0                                                                   !=
        ar.length0)
     ac += o+ar.filler;
    }
    al                                                                      =
     al                                                                    + 1;
   }
   // Forms not in NOT mode take the desktop height with vertical scroll mode 2.
   if("NOT"                                                                 !=
      z.program_o.program_s)
   {
    z.program_o.form_y_max                                                  =
     z.form_y_desktop;
    z.program_o.sw_y_scroll                                                 = 2;
    am                                                                      = true;
    z.program_o.y_largechange                                               = 1;
    z.program_o.y_maximum                                                   = 0;
   }
   // Besides the data lines, 12 rows plus y are reserved: with line_default 0, form_y_max 40 and y
   // 3, line_occurs is 25; with line_default 20 and y 3, form_y_max becomes 35.
   if(0!=z.program_o.line_default)
   {
    z.program_o.line_occurs                                                 =
     z.program_o.line_default;
    z.program_o.form_y_max = z.program_o.line_occurs+y+12;
   }
   else
    z.program_o.line_occurs = z.program_o.form_y_max-y-12;
   // x starts at 5, allowing all six title rows, and is trimmed to the rows the titles use.
   x = 5;
   if("NOT"==z.program_o.program_s)
   {
    z.program_o.line_occurs=1;
   }
   // An item that would pass form_right_max+1 wraps to a new block x+3+line_occurs lines lower
   // (title rows, two marker rows and the data lines); for example, x 5 and line_occurs 25 give
   // 33.
   ac                                                                      = 1;
   ae                                                                      = 0;
   for(al = 0;z.program_o.data_a.Count>al;al++)
   {
    ar                                                                     =
     (ic_data)z.program_o.data_a[al];
    if('N'                                                                  ==ar.mark2_c)
    { /* skip */
    }
    else
    {
     if(z.X_MAX<ar.length0)
                                                                            o =
        z.X_MAX;
     else
                                                                            o =
     ar.length0;
     if(z.program_o.form_right_max+1                                       <
        o+ac )
     {
      ae                                                                   +=
       x+3+z.program_o.line_occurs;
      ac                                                                    =
       1;
     }
     ar.line                                                                = ae;
     ar.column                                                              = ac;
     if(0                                                                   !=
        ar.length0)
     ac += o+ar.filler;
    }
   }
   // Dry run of title placement, only to count the title rows needed; nothing is painted here.
   ai                                                                      = 0;
   ab = 4+y;
   at[3]=at[4]=at[5]                                                       = 1;
   at[0]=at[1]=at[2]                                                       = 1;
   @as                                                                     =
    (ic_data)z.program_o.data_a[0];
   for(al                                                                  = 0;;)
   { if(z.program_o.data_a.Count
       <=al)
     {
      // Once past the last item, ai may grow by one when the highest-index title rows checked for
      // its current value already reach past ac.
      if(0==ai&&at[5]>ac
       ||1==ai&&at[5]>ac&&at[4]>ac
       ||2==ai&&at[5]>ac&&at[4]>ac&&at[5]>ac
       ||3==ai
        &&at[5]>ac&&at[4]>ac&&at[3]>ac&&at[2]>ac
       ||4==ai
        &&at[5]>ac&&at[4]>ac&&at[3]>ac&&at[2]>ac
        &&at[1]>ac)
        ai++;
      // Unused title rows are handed back: to the data lines when line_default is 0, otherwise the
      // form height shrinks; with x 5 and ai 1, four rows are freed and x becomes 1.
      if(x>ai && "NOT"!=z.program_o.program_s)
      {
       if(0==z.program_o.line_default)
        z.program_o.line_occurs += x-ai;
       else
        z.program_o.form_y_max =
         z.program_o.form_y_max - (x-ai);
       x = ai;
      }
      break;
     }
     ar = (ic_data)z.program_o.data_a[al];
     // Zero-width and 'N' items get no title.
     if(0                                                                   ==
        ar.length0
      ||'N'                                                                 ==ar.mark2_c)
     { /* skip */
      goto _24;
     }
     @as = ar;
     o                                                                       =
                                                              z.form_length(ar.title_s);
     // The title starts at the item column shifted by form_column_offset, clamped to at least 1
     // and pulled left so it ends by form_right_max+1.
     j = z.program_o.form_column_offset + ar.column;
     if(j<1)
      j = 1;
     if(j+o>z.program_o.form_right_max+1)
      j = z.program_o.form_right_max+1 - o;
     // Searches from the bottom title row x upward for the first row whose free column is at or
     // before j; d ends at -1 if none is found.
     for(d=x;d>=0;d--)
      if(j>=at[d])
       break;
     // Example with every at[] at 1: an 8-wide title at column 1 takes row 5, leaving at[5] at 10;
     // a 5-wide title at column 6 finds row 5 busy, takes row 4, sets at[4] to 12 and ai to 1.
     if(0<=d)
     {
      if(z.program_o.form_right_max+1
         >=j+o                              )
      {
       at[d]                                                                  =
              j+o+1;
       if(x-d>ai)
       ai     = x-d;
      }
      goto _24;
     }
     // With no row free at j, the title goes to the row with the smallest free column, starting
     // there; the strict comparison breaks ties toward the higher index.
     d = x;
     j = z.program_o.form_right_max+1;
     for(i=x;i>=0;i--)
      if(j>at[i])
      {
       j = at[i];
       d = i;
      }
     if(z.program_o.form_right_max+1
         >=j+o                              )
     {
      at[d]                                                                  =
              j+o+1;
      if(x-d>ai)
      ai     = x-d;
     }
    _24:
     al++;
    }
    // Data lines start below the y rows, the x+1 title rows and the top marker row.
    z.program_o.line_start = 6 + y+x;
    ac                                                                      = 1;
    ae                                                                      = 0;
    // Lines and columns are assigned again because x may have shrunk, which changes the block
    // height.
    for(al                                                                  = 0;
        z.program_o.data_a.Count                                           >al
       ;al++                                                                )
    {
     ar                                                                     =
      (ic_data)z.program_o.data_a[al];
     if('N'                                                                 ==
        ar.mark2_c)
     { /* skip */
     }
     else
     {
      if(z.X_MAX<ar.length0)
                                                                            o =
                                                                    z.X_MAX;
      else
                                                                            o =
      ar.length0;
      if(z.program_o.form_right_max+1                                       <
         o+ac )
      {
       ae                                                                   +=
        x+3+z.program_o.line_occurs;
       ac                                                                    =
        1;
      }
      ar.line                                                                =
       ae;
      ar.column                                                             =
       ac;
      if(0                                                                   !=
         ar.length0)
       ac += o+ar.filler;
     }
    }
    // The painting passes start at offset 0, with ab fixed at 4+y and at[] cleared so the titles
    // are packed again as they are painted.
    z.program_o.form_column_offset                                           =
     0;
    ac                                                                      = 1;
    ab = 4+y;
    at[3]=at[4]=at[5]                                                       = 1;
    at[0]=at[1]=at[2]                                                       = 1;
    // One pass for each copy of the block across the width; form_column_offset grows by
    // column_offset between passes.
    for(;;)
    {
     @as                                                                     =
      (ic_data)z.program_o.data_a[0];
     for(al                                                                  = 0;
         z.program_o.data_a.Count                                           >al;
         al++                                                                )
     {
      ar                                                                     =
       (ic_data)z.program_o.data_a[al];
      // On each pass the click area runs from the top marker row to the bottom marker row.
      if(0<al)
      { /* skip */
      }
      else
      {
       z.program_o.click_data_top                                             =
        ab+x+1;
       z.program_o.click_data_bottom                                          =
        ab+x+2+z.program_o.line_occurs;
      }
      if(0                                                                   ==
         ar.length0
       ||'N'                                                                 ==ar.mark2_c)
      { /* skip */
       goto _25;
      }
      @as = ar;
      an                                                                      =
       "";
      // The first item's marker is '*', prefixed in INPUT mode; any other item gets length0 copies
      // of '+' for mark1_c 'K', '*' for '*', and '-' otherwise.
      if(0==al)
      {
       if("INPUT"==z.program_o.program_s)
                                                                            an =
       "********** ";
       an = an + '*';
      }
      else
      an            += "".PadRight(ar.length0,
                                  'K'==ar.mark1_c ? '+' :
                      '*'==ar.mark1_c ? '*' :
                                        '-');
      // The top marker row sits just under the title rows, and the data lines start one row below
      // it.
      z.program_o.scroll_y_line_top                                          =
       ab+x+2;
      z.program_o.paint_list_o.add(an ,
                                                       ab+x+1 ,
                 z.program_o.form_column_offset+ar.column ,
                                      ar.length0 ,
       z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z );
      // column_max tracks the rightmost painted column and feeds the scroll_cnt_max search.
      if(z.program_o.column_max<z.program_o.form_column_offset+
                                ar.column+ar.length0)
       z.program_o.column_max = z.program_o.form_column_offset+
                                ar.column+ar.length0;
      an                                                                      =
       "";
      // The bottom marker row follows the line_occurs data lines; it uses '=' for mark2_c 'O' or
      // OUTPUT mode and '#' otherwise.
      if(0==al)
      {
       if("INPUT"==z.program_o.program_s)
        an = "========== ";
       an = an + '#';
      }
      else
      an            += "".PadRight(ar.length0,
       'O'==ar.mark2_c || "OUTPUT"==z.program_o.program_s
        ? '=' : '#');
      z.program_o.paint_list_o.add(an ,
                                                       ab+x+
                                       z.program_o.line_occurs+2 ,
                 z.program_o.form_column_offset+ar.column ,
                                      ar.length0 ,
       z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z );
      // The same packing as the dry run, now painting each title at row ab+d; scroll_x_line_top is
      // lowered to the row above the highest title.
      o                                                                       =
                                                              z.form_length(ar.title_s);
      j = z.program_o.form_column_offset + ar.column;
      if(j<1)
       j = 1;
      if(j+o>z.program_o.form_right_max+1)
       j = z.program_o.form_right_max+1 - o;
      for(d=x;d>=0;d--)
       if(j>=at[d])
        break;
      if(0<=d)
      {
       if(z.program_o.form_right_max+1
          >=j+o                              )
       z.program_o.paint_list_o.add(ar.title_s ,
        ab+d ,
                                                             0 + j+0 ,
                                                                     o ,
        z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z        );
       if(z.program_o.form_right_max+1>=j+o) at[d] = j+o+1;
      if(z.program_o.scroll_x_line_top>ab+d-1)
       z.program_o.scroll_x_line_top = ab+d-1;
       goto _25;
      }
      d = x;
      j = z.program_o.form_right_max+1;
      for(i=x;i>=0;i--)
       if(j>at[i])
       {
        j = at[i];
        d = i;
       }
      if(z.program_o.form_right_max+1
          >=j+o                              )
      {
       z.program_o.paint_list_o.add(ar.title_s ,
        ab+d ,
                                                             0 + j+0 ,
                                                                     o ,
        z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z        );
       at[d] = j+o+1;
      }
      if(z.program_o.scroll_x_line_top>ab+d-1)
       z.program_o.scroll_x_line_top = ab+d-1;
     _25:;
     }
     // scroll_cnt_max becomes the first visible item whose column leaves at most X_MAX columns up
     // to column_max, or else the last visible item.
     if(1==z.program_o.sw_x_scroll)
     {
      if("OUTPUT"==z.program_o.program_s
        &&0==z.program_o.control_ix[z.program_o.C_0])
       z.program_o.scroll_cnt_start = 1;
      else
       z.program_o.scroll_cnt_start = 0;
      for(al=0;z.program_o.data_a.Count>al;al++)
      { ar = (ic_data)z.program_o.data_a[al];
       if(0                                                                   ==
          ar.length0
        ||'N'                                                                 ==ar.mark2_c)
        continue;
       z.program_o.scroll_cnt_max = al;
       if(z.X_MAX>=z.program_o.column_max-
                   (z.program_o.form_column_offset+ar.column))
        break;
      }
     }
     // Only after the first pass: under 10 data lines there is no repetition; otherwise, with
     // X_MAX 80 and a last item ending at column offset 25, column_occurs is 3 and the passes run
     // at offsets 0, 25 and 50; a result of 0 is forced to 1.
     if(0==ah)
     {
      if(10                                                                  >
         z.program_o.line_occurs)
      {
       ag = 0;
       z.program_o.column_occurs = 1;
      }
      else
      {
       z.program_o.column_offset                                            =
        @as.column+@as.length0+@as.filler;
       z.program_o.column_offset = z.program_o.column_offset+1;
       z.program_o.column_occurs                                            =
        z.X_MAX/z.program_o.column_offset;
       ag = z.program_o.column_occurs;
       if(0!=z.program_o.column_occurs) goto _3;
       z.program_o.column_occurs = 1;
      }
     }
    _3:
     ah = 1;
     // ag counts the passes left; the loop stops once it is no longer positive.
     if(0<--ag)
                                                                            z.program_o.form_column_offset +=
     z.program_o.column_offset;
     else break;
    } /* repeat z.program_o.column_occurs times */
    // In NOT mode the form height is fitted to the title rows, the markers and the data lines.
    if("NOT"==z.program_o.program_s)
    {
     z.program_o.begin_line                                                  =
      z.program_o.line_start;
     z.program_o.form_y_max = ab+x+z.program_o.line_occurs+3;
     am                                                                      =
      true;
    }
    goto _29;
   // Flow layout: each item becomes a label (title plus two marker characters) followed by its
   // field, wrapped at X_MAX; one record of ae+1 lines is repeated down the form.
   _23:
   for(;;)
   {
    ar                                                                      =
     (ic_data)z.program_o.data_a[0];
    z.program_o.line_occurs                                                 = 1;
    z.program_o.column_offset = z.program_o.form_column_offset                            = 0;
    z.program_o.column_occurs                                               = 1;
    z.program_o.line_start                                                  =
     ("NOT"==z.program_o.program_s)
     ? 4
     : y+5;
    z.program_o.click_data_top                                              =
       z.program_o.line_start-1;
    ab                                                                      =
       z.program_o.line_start;
    // The first item's title is cleared in INPUT mode or when C_0 is set.
    if("INPUT"==z.program_o.program_s
       ||0 !=
       z.program_o.control_ix[z.program_o.C_0]
      )
                                                                            ar.title_s = "";
    // Each pass of this loop lays out one record starting at row ab.
    for(;;)
    {
     ae                                                                     = 0;
     ao                                                                     =
     ap                                                                     = "";
     // A '=' separator line is painted above a record only when painting and not in NOT mode.
     if(1==ah
        &&"NOT"!=z.program_o.program_s)
     {
      an             = "".PadRight(z.X_MAX,'=');
      z.program_o.paint_list_o.add(an ,
                                                       ab - 1 ,
                                               1 ,
                                                                z.X_MAX ,
       z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z );
     }
     // The starting column and the first item's width depend on the mode: 11 and 1 for INPUT, 0
     // and 1 with C_0, otherwise 1 and zero width.
     if("INPUT"==z.program_o.program_s)
     {
      ac                                                                     = 11;
      ((ic_data)z.program_o.data_a[0]).length0                               = 1;
      ((ic_data)z.program_o.data_a[0]).length1                               = 1;
     }
     else if(0
             !=z
              .program_o.control_ix[
                  z
                   .program_o
                    .C_0
                  ]
            )
     {
      ac                                                                     = 0;
      ((ic_data)z.program_o.data_a[0]).length0                               = 1;
      ((ic_data)z.program_o.data_a[0]).length1                               = 1;
     }
     else
     {
      ac                                                                     = 1;
      ((ic_data)z.program_o.data_a[0]).length0                               = 0;
      ((ic_data)z.program_o.data_a[0]).length1                               = 0;
     }
     @as                                                                     =
      (ic_data)z.program_o.data_a[0];
     for(al                                                                  =
         0;z.program_o.data_a.Count>al;al++)
     {
      ar                                                                     =
       (ic_data)z.program_o.data_a[al];
      // A zero-length item other than index 1 takes the line and column that the item before it
      // held when it was reached; aj and ak then carry that position forward.
      if(0                                                                   ==
         ar.length0)
      {
       if(1                                                                  !=
          al)
       {
        ar.line = aj;
        ar.column = ak;
       }
       aj = ar.line;
       ak = ar.column;
       goto _26;
      }
      aj = ar.line;
      ak = ar.column;
      if(0
         ==ar.length0
       ||'N'
         ==ar.mark2_c)
      {
       goto _26;
      }
      // An overlong field is shortened to X_MAX in the item itself.
      if(z.X_MAX<ar.length0)
      {
       ar.length0 =
        o         = z.X_MAX;
       ar.length1 =
        o         = z.X_MAX;
      }
      else
       o = ar.length0;
      // Items after the first are labelled with their title plus a mark1_c character and a mark2_c
      // character; the first item has no label.
      if(0<al)
      {
       ao          = 'K'==ar.mark1_c ? "+" :
                    '*'==ar.mark1_c ? "*" :
                                      "-";
       ap                                                                     =
                   'O'==ar.mark2_c
                     || "OUTPUT"==z.program_o.program_s
                    ? "=" : "#";
       aq                                                                     =
        ar.title_s+ao+ap;
       o = z.form_length(aq);
      }
      else
      {
       o = 0;
       aq = "";
      }
      // af and ad keep the row and column of the label before ac moves past it.
      af = ae;
      ad                                                                      =
       ac;
      ac += o;
      // A label that would pass X_MAX starts a new line at column 1.
      if(ac> z.X_MAX)
      {
       ae++;
       ac                                                                     =
        1;
       af                                                                     = ae;
       ad                                                                     =
        ac;
       ac += o;
      }
      // A field that doesn't fit after its label: with X_MAX 80, ac 76 after a 6-wide label and
      // length0 10, 88 exceeds 80, so the label moves to column 1 of the next line and the field
      // goes to column 8; if even that is too wide, ac becomes 0 and only the field moves to the
      // next line.
      if(ac+ar.length0+2> z.X_MAX)
      {
       if(z.X_MAX> o+ar.length0+2)
       {
        ad                                                                     =
         1;
        ac                                                                     =
         1+o;
        af        = ae+1;
       }
       else
        ac       = 0;
       ae++;
       // If the record would pass Y_MAX outside NOT mode, C_SCROLL is set and layout restarts at
       // L0, so the overflow check there keeps the block layout instead of coming back here.
       if(z.Y_MAX<z.program_o.      line_start + ae + 2
         &&"NOT"!=z.program_o.program_s)
       {
        z.program_o.control_ix[
         z.program_o.C_SCROLL ] = 1;
        goto L0;
       }
      }
      // The field starts one column after the label; ac then moves past the field, its filler and
      // one more column.
      ar.line = ae;
      ar.column = ac+1;
      ac += ar.length0+ar.filler+1;
      // Labels are painted only on the painting pass.
      if(1==ah
        &&""!=aq)
       z.program_o.paint_list_o.add(aq ,
                       ab+af ,
                                                       ad ,
                                              o+1 ,
        z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z );
    _26:;
    }
    // After the measuring pass, vertical scrolling is reset and, without line_default, the form
    // takes the desktop height; the layout then runs again with ah at 1 to paint.
    if(0==ah)
    {
     if("NOT"!=z.program_o.program_s)
     {
      z.program_o.y_largechange = 1;
      z.program_o.y_maximum     = 0;
      if(0==z.program_o.line_default)
      {
       z.program_o.form_y_max    = z.form_y_desktop;
       am                        = true;
      }
     }
     ah = 1;
     goto _23;
    }
    // For a record reaching Y_MAX, a form taller than the desktop gets the desktop height and
    // vertical scroll mode 1; otherwise the form is sized to the record.
    if(z.Y_MAX
       <=       z.program_o.line_start+ae)
    {
     z.program_o.line_max                                                    =
      z.program_o.line_start+ae+1;
     if(z.program_o.line_max>=z.form_y_desktop)
     {
      z.program_o.form_y_max                                                 =
       z.form_y_desktop;
      z.program_o.scroll_y_line_top                                          =
       z.program_o.line_start;
      z.program_o.sw_y_scroll                                                = 1;
     }
     else
     {
      z.program_o.form_y_max                                                 =
       z.program_o.line_max+1;
      am                                                                     = true;
     }
    }
    else
     z.program_o.scroll_y_line_top                                           =
      z.program_o.line_start;
    // The next record starts two rows below this one's last line, leaving one row for its
    // separator.
    ab += ae + 2;
    if("NOT"==z.program_o.program_s) goto _28;
    // Records keep being added while another fits above form_y_max-1 and, when line_default is
    // set, until line_occurs reaches it; line_occurs counts the records.
    if(!(ab+ae<z.program_o.form_y_max-1)) break;
    if(z.program_o.line_default!=0
      &&
       !(z.program_o.line_occurs<
         z.program_o.line_default
        )
      ) break;
    z.program_o.line_occurs++;
    an            = "".PadRight(z.X_MAX,'-');
   } /* repeat */
   break;
   }
   break;
  } /* repeat */
  // line_offset is the height of one record in rows, separator included.
  z.program_o.line_offset = ae+2;
  // A closing separator goes under the last record; the click area ends there and the form height
  // is set to take in that row.
  an           = "".PadRight(z.X_MAX,'=');
  z.program_o.paint_list_o.add(an ,
                               ab-1 , 1 , z.X_MAX ,
       z.font_s , z.font_o , z.brush_ox[z.BACKCOLOR] , z );
  z.program_o.click_data_bottom = ab - 1;
  if(z.program_o.form_y_max      !=
     z.program_o.click_data_bottom + 1)
  {
   z.program_o.form_y_max   = z.program_o.click_data_bottom + 1;
   am = true;
  }
  z.program_o.sw_y_scroll = 2;
  goto _29;
 _28:
  z.program_o.form_y_max = z.program_o.line_start+ae+1;
  am = true;
 // Reports whether any form size or scroll field changed during this layout.
 _29:
 z.program_o.sw_resize_b = am;
  return a;
 }
}
