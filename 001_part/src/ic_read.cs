/*
 * Reads a text file line by line. open resolves the encoding through i_z and opens the file while
 * allowing others to read and write it. read fills data_s and returns 0 for a line, 1 at the end,
 * and 5 when the file is not open or on an error. Failures leave the reason in z.err_s.
 */
using System;
using System.IO;
using System.Text;

public class ic_read
{
    ic_z z;

    int sw = 0;
    FileStream fs = null;
    StreamReader stream_reader_o = null;

public string   file_s = ""
               ,data_s = "";

public ic_read(ic_z i_z)
{    z = i_z;
}
public int read()
{
    if (0 == sw)
		 { z.err_s = "read/Not Open";return 5;}
        while (true)
        {
            try { data_s = stream_reader_o.ReadLine(); }
            catch (Exception e)
            {
                z.err_s = "read(" + file_s + ")" + e.Message;
                close(); return 5;
            }
            if (null == data_s)
            {
                // Reaching the end does not close the file, so the caller must still call close.
                data_s = ""; z.err_s = "read(" + file_s + ")At End"; return 1;
            }
            // A line holding only the character with code 26 is skipped and the next line is read.
            if (1 == data_s.Length && 26 == (int)data_s[0]) continue;
            return 0;
        }
}
public bool open(string i_file_s,string i_encoding_s)
{    if (1 == sw )
      { z.err_s = "read(" + file_s + ")/Already open";
        return false;}

     file_s = i_file_s;
     Encoding encoding;
     if ((encoding = z.encoding(i_encoding_s)) == null) return false;

     try
         {fs = File.Open(file_s ,FileMode.Open ,FileAccess.Read ,FileShare.ReadWrite);
          stream_reader_o = new StreamReader(fs,encoding);}
   catch (Exception e) 
     {z.err_s = "read(" + file_s + ")" + e.Message;close();return false;}
   sw = 1;
   return true;
}

public void close()
{
    try { if (null != stream_reader_o) { stream_reader_o.Close(); stream_reader_o = null; } }
    catch (Exception) { }
    try { if (null != fs) { fs.Close(); fs = null; } }
    catch (Exception) { }
    sw = 0;
}
}
