/// <summary>
/// Keeps a stack of ic_program objects, with z.program_o set to the top after each push or pop;
/// each new program receives the previous top, or null for the first.
/// </summary>
public class ic_program_list
{
  ic_z z;
  public System.Collections.ArrayList a = new System.Collections.ArrayList ();

  public ic_program_list (ic_z i_z)
  {
    z = i_z;

    add_last ();
  }

  public void del_last ()
  {
    if (0 < a.Count)
    {
      // Closes the readers and writers of z.program_o, which is expected to be the entry being
      // removed.
      z.program_o.read1_o.close ();
      z.program_o.read2_o.close ();
      z.program_o.write1_o.close ();
      z.program_o.write2_o.close ();
      
      a.RemoveAt (a.Count - 1);
    }

    // With two entries, a pop leaves a[0] current; popping the last entry leaves null.
    z.program_o = 0 >= a.Count ? null : (ic_program) a[a.Count - 1];
  }

  public void add_last ()
  {
    z.program_o = new ic_program (z, 0 >= a.Count ? null : (ic_program) a[a.Count - 1]);
  
    a.Add (z.program_o);
  }
}
