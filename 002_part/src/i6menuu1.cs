/*
 * Supplies non-selectable vertical and horizontal scroll bars, and a form whose whole client area
 * is one ic_sc built from the arguments.
 */
using System;
using System.Windows.Forms;
public class ic_ybar:VScrollBar
{
	public ic_ybar()
	{
	  // Clearing Selectable keeps the bar from taking focus away from other controls.
	  SetStyle(ControlStyles.Selectable, false);
	  }
}
public class ic_xbar: HScrollBar
{
	public ic_xbar()
	{
	  SetStyle(ControlStyles.Selectable, false);
	  }
}
public class ic_form: Form
{ 
        public ic_form(System.String[] i_arg_sx)
        { 
          ic_sc m_sc = null;
		    m_sc = new ic_sc(i_arg_sx, this);
            // Fill docking makes the ic_sc resize with the form.
            m_sc.Dock = DockStyle.Fill; Controls.Add(m_sc);
	}
}
