/*
 * Keeps a stack of ic_program objects in a, with z.program_o at the top; add_last pushes a program
 * built from the previous top, and del_last closes the top's readers and writers, then pops it.
 */
#pragma warning disable 0168
using System;
using System.Collections;
using System.Data.OleDb;
using System.Net.Sockets;
using System.Net.Mail;
using System.Management;
using System.Windows.Forms;
public class ic_program_list {
    ic_z z;
    public ArrayList a=new ArrayList();
    //--------------------------------------
    public ic_program_list(ic_z i_z) { z=i_z; add_last(); }
    public void del_last() {
        // Closes through z.program_o, so it relies on that still being the top entry.
        if(0<a.Count) { // del last
            z.program_o.read1_o.close();
            z.program_o.read2_o.close();
            z.program_o.write1_o.close();
            z.program_o.write2_o.close();
            a.RemoveAt(a.Count-1);
            z.mouse_paint_o=null;
            z.socket_o.receive_cancel();
        }
        // Becomes null once the last entry is removed.
        z.program_o=
            0<a.Count?(ic_program)a[a.Count-1]:null;
    }
    public void add_last() {
        z.program_o=
            new ic_program(z,
                0<a.Count?(ic_program)a[a.Count-1]:null);
        a.Add(z.program_o); z.mouse_paint_o=null;
        z.socket_o.receive_cancel();
    }
}
