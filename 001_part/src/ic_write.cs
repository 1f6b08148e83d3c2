/*
 * Writes text lines to a file. open resolves the encoding through i_z and opens the file in one of
 * three modes, write adds one line per call, and close releases the writer and stream. Failures
 * return false and leave the reason in z.err_s, and a failed write also closes the file.
 */
using System;
using System.IO;
using System.Text;

public class ic_write
{
        ic_z z;

        int sw = 0;
public string   file_s = "";

        FileStream fs = null;
        StreamWriter stream_writer_o = null;

public ic_write(ic_z i_z)
{    z = i_z;
}
public bool write(string i_data_s)
{    if (0 == sw)
		 {z.err_s = "Write/Not Open";return false;}
     try {stream_writer_o.WriteLine(i_data_s);}
   catch (Exception e) 
     {z.err_s = "write(" + file_s + ")" + e.Message;
      close();
      return false;}
   return true;
}

public bool open(string i_file_s ,string i_append_s,string i_encoding_s)
{    if (1 == sw )
      {z.err_s = "write(" + i_file_s + ")/Already open";
       return false;}

    file_s = i_file_s;
     Encoding encoding;
     if ((encoding = z.encoding(i_encoding_s)) == null) return false;

    // "ADD" appends to or creates the file, "OT" creates or truncates it, and any other value uses
    // CreateNew, which fails if the file already exists.
    try {fs = File.Open(file_s
                    ,"ADD" == i_append_s ? FileMode.Append
                   :"OT"  == i_append_s ? FileMode.Create
                   :FileMode.CreateNew ,FileAccess.Write ,FileShare.Read);
         stream_writer_o = new StreamWriter(fs, encoding);}
  catch (Exception e) 
	 {z.err_s = "write(" + file_s + ")" + e.Message;
		  close();
		  return false;}
	sw = 1;return true;
}
public void close()
{
    try { if (null != stream_writer_o) { stream_writer_o.Close(); stream_writer_o = null; } }
    catch (Exception) { }
    try { if (null != fs) { fs.Close(); fs = null; } }
    catch (Exception) { }
    sw = 0;
}
}
