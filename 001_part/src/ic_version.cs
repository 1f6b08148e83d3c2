/*
 * When the arguments are exactly two, both "VERSION" in any case, writes version1 and version2,
 * separated by a tab, to a text file named after i_s under \I\TMP and returns true; otherwise it
 * returns false.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

public static class ic_version
{
    public static readonly int version1 = 6;
    public static readonly int version2 = 6;

    public static bool version(String i_s, String[] i_arg_sx)
    {
        if (2 != i_arg_sx.Length || "VERSION" != i_arg_sx[0].ToUpper() || "VERSION" != i_arg_sx[1].ToUpper()) { //大文字比較
            return false;
        }
        
        String w_tmp = @"\I\TMP\VERSION_" + i_s + ".TXT";
        // Write failures are swallowed, so true is returned even when no file was written.
        try
        {
            FileStream w_f = System.IO.File.Open(w_tmp, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
            StreamWriter w_sw = new StreamWriter(w_f, System.Text.Encoding.Default);
            w_sw.WriteLine("" + version1 + "\t" + version2);
            w_sw.Close();
        }
        catch (Exception ) {
        }

        return true;
    }
}
