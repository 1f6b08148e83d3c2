/*
 * Represents one text cell on a character grid, with 1-based column x, row y and width length, and
 * draws it with its own brush and font. set copies the inputs and paints at once. When a list
 * painter calls the long on_paint overload for each cell in order, the ref arguments carry the
 * previous cell's end. Each call clears the background gap since the previous cell, draws itself,
 * and then records its own right edge for the next call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ic_paint
{    public int x = 0;
     public int y = 0;
     public int length = 0;
     public string data_s = "";
     
     Brush brush_o;
     public Font font_o;
     public string font_s;
        
   

     /// <summary>
     /// Repaints this cell alone: an old_xx of -1 tells the long overload to skip gap filling, and
     /// the graphics and cell sizes come from i_z.
     /// </summary>
     public void on_paint(ic_z i_z)
     {  float old_xx = -1;
        float old_yy = -1;
        float old_x = -1;
        float end_x = -1;
        on_paint(i_z
                ,ref old_xx
                ,ref old_yy
                ,ref old_x
                , end_x
                , i_z.graphics_o
                , 0
                , i_z.x_font
                , i_z.y_font
                , font_o ,0 , 0 , 0);
     }
     public   void on_paint(ic_z i_z
		            ,ref float old_xx
		            ,ref float old_yy
		            ,ref float old_x
		            , float end_x
		            , Graphics i_g
                , int i_printer
                , float i_xx
                , float i_yy
                , Font i_font_o
                , float i_left  ,float i_top , float i_rigth)
     { int pos_x ,pos_y;
       float start_x , length_x;
       if (i_font_o == null) i_font_o = font_o;
	     pos_x = x;
	     pos_y = y;
       // When this check holds, scroll_set moves the position into view; the cell is not drawn if
       // that fails, if the row reaches form_y_max, or if the column exceeds form_x_max.
       if (i_z.equal(1 ,i_z.program_o.sw_y_scroll,i_z.program_o.sw_x_scroll))
       {
              if (!i_z.program_o.scroll_set(ref pos_x ,ref pos_y)) return;
                if (!(pos_y < i_z.program_o.form_y_max)) return;
                if (pos_x > i_z.program_o.form_x_max) return;
       }
       if (-1 == old_xx)
       {}
       else
       {
           // Clears each row from the previous cell's end to end_x until this cell's row is
           // reached, restarting at x 0 on every new row.
           while (true)
           { 
               if (!(old_yy < pos_y)) break;
               start_x = old_x + i_left   ;
               length_x = end_x - old_x      ;
               if (1 == i_printer)
                 if (length_x + start_x > i_rigth)
                   length_x = i_rigth - start_x;
               
              try
              {i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR],start_x
                                ,(i_yy * (old_yy - 1)) - 2 +  i_top
                                ,length_x
                                ,i_yy);}
                catch (Exception) {}
               old_x = 0;
               old_yy = old_yy + 1;
           } 
           // Then clears the gap on this row between the previous end and this cell's left edge,
           // skipping it when it is under one pixel wide.
           if (!((length_x = (i_xx * (pos_x - 1)) - 1 - old_x) < 1))
           {
            start_x = old_x + i_left;
            if (1 == i_printer)
                 if (length_x + start_x > i_rigth)
                   length_x = i_rigth - start_x;
           try
           {i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR]
                        ,start_x
                        ,(i_yy * (old_yy - 1))  -2 +  i_top
                        ,length_x
                        ,i_yy);}
           catch (Exception) {}
           }
       }
       // The box starts one pixel before column pos_x and spans length+1 columns less one pixel.
       // With i_xx 8, pos_x 3, length 4 and i_left 0, start_x is 15, length_x is 39, and old_x
       // becomes 54.
       start_x  = ((i_xx * (pos_x - 1)) - 1)    +  i_left  ;                                   
       length_x = (i_xx * (length + 1)) - 1            ;                                                              
       // In printer mode the width is cut so the box ends at i_rigth.
       if (1 == i_printer)
                 if (length_x + start_x > i_rigth)
                   length_x = i_rigth - start_x;

       try
       {i_g.FillRectangle(brush_o
                           ,start_x
                           ,(i_yy * (pos_y - 1)) - 1 + i_top
                           ,length_x
                           ,i_yy - 1);
         old_x = (i_xx * (pos_x - 1)) - 1 + (i_xx * (length + 1)) - 1;
           // Screen output draws the text without the i_left/i_top offsets and two pixels wider
           // than the box; printer output adds both offsets.
           if (0 == i_printer)
		         i_z.text_renderer(i_g
                       ,data_s
                       ,i_font_o
                       ,System.Drawing.Color.Black
                       ,i_xx * (pos_x - 1)
                       ,i_yy * (pos_y - 1)
                       ,length_x + 2 ,i_yy - 1);

           else
                i_z.draw_string(i_g
                        ,i_xx              
                        ,data_s
                                ,i_font_o
                                ,Brushes.Black
                                ,(i_xx * (pos_x - 1))   +  i_left
                                ,(i_yy * (pos_y - 1))   +  i_top);
       }
       catch (Exception) {}
     }
     public   void set(int i_y
                   ,int i_x
                   ,int i_length
                   ,string i_data_s
                   ,string i_font_s
                   ,Font i_font_o
                   ,Brush i_brush_o
                   ,ic_z i_z)
     {
		     x = i_x;
             y = i_y;
             length = i_length;
             data_s = i_data_s;
             // The brush and font are cloned so the cell holds its own copies rather than the
             // caller's objects.
             brush_o = (Brush) i_brush_o.Clone();
             
             font_s = i_font_s;
             font_o = (Font) i_font_o.Clone();
             
	         on_paint(i_z);
     }
     public   ic_paint(int i_y ,int i_x ,int i_length ,string i_data_s ,string i_font_s ,Font i_font_o ,Brush i_brush_o ,ic_z i_z)
     { set(i_y ,i_x ,i_length ,i_data_s ,i_font_s ,i_font_o ,i_brush_o ,i_z); }
}
