/*
 * Keeps a screen's painted cells in an ArrayList ordered by row, then column, and repaints them.
 * add keeps that order and replaces a cell at an occupied position, and each new or changed cell
 * paints itself at once. A full repaint walks the list in order so each cell can clear the
 * background left since the previous one. It then clears everything after the last cell and
 * restores the caret. remove and clear only change the list and do not repaint.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class ic_paint_list
{
	public ArrayList paint_a = new ArrayList();

	public void on_paint(ic_z i_z)
	{  if (null != i_z.graphics_o) i_z.graphics_o.Dispose();
	   i_z.graphics_o = i_z.sc_o.CreateGraphics();
	   on_paint(i_z
               ,i_z.graphics_o
               ,0
               ,i_z.x_font
               ,i_z.y_font ,null ,0 ,0 ,0);
	}

	public void on_paint(ic_z i_z
                        ,Graphics i_g
                        ,int i_printer
                        ,float i_xx
                        ,float i_yy
                        ,Font i_font_o
                        ,float i_left  ,float i_top ,float i_rigth)
    {
		  // Starting at 0 rather than -1 makes the first cell clear rows from 0 up to its own row.
		  float old_xx = 0;
		  float old_yy = 0;
		  float old_x = 0;
		  // This is the right limit for clearing: form_x_max columns at i_xx+1 pixels each, so 80
		  // columns at 8 pixels give 80*9 = 720.
		  float end_x = i_z.program_o.form_x_max * (i_xx + 1);

		for (int ix = 0;paint_a.Count > ix;ix++)
		    ((ic_paint) paint_a[ix]).on_paint(i_z
			                             ,ref old_xx
				                         ,ref old_yy
				                         ,ref old_x
					                     ,end_x
                                         ,i_g
                                         ,i_printer
                                         ,i_xx
                                         ,i_yy
                                         ,i_font_o
                                         ,i_left  ,i_top , i_rigth);
		     // On screen only, this finishes the last cell's row and clears every remaining row up
		     // to form_y_max, using the cell painter's row geometry.
		     while (true)
		     { if (0 != i_printer) break;
			     if (!(old_yy <= i_z.program_o.form_y_max))break;
                 try 
                 { i_g.FillRectangle(i_z.brush_ox[i_z.BACKCOLOR],
                                     old_x + i_left
                                     ,(i_yy * (old_yy - 1)) - 2 + i_top
                                     ,end_x - old_x
                                     ,i_yy);
                 }
                 catch (Exception) {}
			     old_x = 0;
			     old_yy ++;
		     }
            i_z.program_o.keyboard_o.caret();
    }
	
	public  void remove(int i_y)
	{	for (int ix = 0;paint_a.Count > ix;ix++) 
			if (i_y == ((ic_paint) paint_a[ix]).y)
			   { paint_a.RemoveAt(ix);ix--;}
	}
	
	public  void add(string i_data_s
                ,int i_y
                ,int i_x
                ,int i_length
                ,string i_font_s
                ,Font i_font_o
                ,Brush i_brush_o
                ,ic_z i_z)
	{
         // Tab, CR and LF become '?' so each cell draws as a single line.
         i_data_s = i_data_s.Replace('\t' ,'?').Replace('\r' ,'?').Replace('\n' ,'?');
	        // The loop skips earlier rows and earlier columns of the same row, then at the first
	        // cell not before the new position either reuses it or inserts before it. For example,
	        // with cells at (2,1), (2,5) and (3,1), adding row 2 column 3 inserts at index 1.
	        for (int ix = 0;paint_a.Count > ix;ix++)
	        {ic_paint rec_o = (ic_paint) paint_a[ix];
		        if (i_y > rec_o.y)
			        continue;
		        if (i_y == rec_o.y)
		        {
			        if (i_x > rec_o.x)     continue;
			        if (i_x == rec_o.x)
				        rec_o.set(i_y
                         ,i_x
                         ,i_length
                         ,i_data_s
                         ,i_font_s
                         ,i_font_o
                         ,i_brush_o
                         ,i_z);
			        else
				        paint_a.Insert(ix ,new ic_paint(i_y
                                                              ,i_x
                                                              ,i_length
                                                              ,i_data_s
                                                              ,i_font_s
                                                              ,i_font_o
                                                              ,i_brush_o
                                                              ,i_z));
			        return;
		        }
		        paint_a.Insert(ix ,new ic_paint(i_y
                                                      ,i_x
                                                      ,i_length
                                                      ,i_data_s
                                                      ,i_font_s
                                                      ,i_font_o
                                                      ,i_brush_o
                                                      ,i_z));
		        return;
	        }
	        // This is reached only when every cell lies before the new position, or when the list
	        // is empty.
	        paint_a.Add(new ic_paint(i_y ,i_x
                                ,i_length
                                ,i_data_s
                                ,i_font_s
                                ,i_font_o
                                ,i_brush_o
                                ,i_z));
    }
    public   void clear()
    {
		this.paint_a.Clear();
    }
}
