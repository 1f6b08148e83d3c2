/*
 * When called with exactly two arguments that both read VERSION in any letter case, writes
 * version1 and version2, tab-separated, to a text file named after i_s and returns true; any other
 * arguments return false.
 */
using System;
using I = System.IO;
using T = System.Text;
/// <summary>
/// ic_version アプリケーション・バージョン管理
/// </summary>
public static class ic_version
{
    public static readonly int version1 = 6;
    public static readonly int version2 = 6 ;
    public static bool version(string i_s, string [] i_arg_sx )
    {
        if ( i_arg_sx.Length != 2
             || "VERSION" != i_arg_sx[0].ToUpper()
             || "VERSION" != i_arg_sx[1].ToUpper()
           )
        {
            return false;
        }
        string work_s = "/home/I/TMP/VERSION_" + i_s + ".TXT" ;
        // Write errors are swallowed, so true is returned even if the file was not written.
        try
        {
            I.FileStream os = I.File.Open( work_s , I.FileMode.Create , I.FileAccess.Write , I.FileShare.Read );
            I.StreamWriter writer_o = new I.StreamWriter( os , T.Encoding.Default );
            writer_o.WriteLine( string.Empty 
                               + version1
                               + "\t"
                               + version2
                              );
            writer_o.Close();
        }
        catch
        {
        }
        return true;
    }
}
