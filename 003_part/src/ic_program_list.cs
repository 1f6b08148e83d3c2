/*
 * Keeps a stack of ic_program objects and sets z.program_o to the top after each push or pop; each
 * new program is given the previous top.
 */
using System.Collections;

public class ic_program_list
{
    ic_z z;
    public ArrayList a = new ArrayList();
    public ic_program_list(ic_z i_z)     {
        z = i_z;
        add_last();
    }
    public void del_last()     {
        if (0 < a.Count) {
            z.program_o.read1_o.close();
            z.program_o.read2_o.close();
            z.program_o.write1_o.close();
            z.program_o.write2_o.close();
            a.RemoveAt(a.Count - 1);
        }
        // Once the list is empty, z.program_o becomes null.
        z.program_o = (0 < a.Count) ? (ic_program) a[a.Count - 1] : null;
    }

    public void add_last()     {
        z.program_o = new ic_program(z, (0 < a.Count) ? (ic_program) a[a.Count - 1] : null);
        a.Add(z.program_o);
    }
}
