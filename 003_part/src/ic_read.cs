/*
 * Reads a text file line by line in a chosen encoding. open resolves the encoding with z.encoding
 * and opens the file with read-write sharing, read loads the next line into data_s, and close
 * releases both streams. An instance holds one file at a time.
 */
using System;
using System.Text;
using System.IO;

public class ic_read {
 ic_z z;
 public ic_read(ic_z i_z) { z = i_z; }
//*****************************************************************************
//*      READ
//*****************************************************************************
 int sw = 0;
 FileStream fs = null;
 StreamReader stream_reader_o = null;
 public string file_s = "", data_s = "";
 public int read() {
  // Return codes: 0 for a line, 1 at end of file with data_s set to "", and 5 when not open or on
  // a read error, which also closes.
  if (0 == sw) { z.err_s = "read/Not Open"; return 5; }
  do {
   try {
    data_s = stream_reader_o.ReadLine();
   } catch(Exception e) {
    z.err_s = "read("+file_s+")"+e.Message;
    close();
    return 5;
   }
   if (null == data_s) { data_s = ""; z.err_s = "read("+file_s+")At End"; return 1; }
  } while (1 == data_s.Length && 26 == data_s[0]);
  return 0;
 }
 public bool open(string i_file_s, string i_encoding_s) {
  if (1 == sw) { z.err_s = "read("+file_s+")/Already open"; return false; }
  file_s = i_file_s;
  Encoding encoding_o = z.encoding(i_encoding_s);
  if (null == encoding_o) return false;
  try {
   fs = File.Open(file_s, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
   stream_reader_o = new StreamReader(fs, encoding_o);
  } catch(Exception e) {
   z.err_s = "read("+file_s+")"+e.Message;
   close();
   return false;
  }
  sw = 1;
  return true;
 }
 public void close() {
  // Failures while closing are ignored, so close always resets sw.
  try { if (null != stream_reader_o) { stream_reader_o.Close(); stream_reader_o = null; }
  } catch(Exception) { }
  try { if (null != fs) { fs.Close(); fs = null; } }
  catch(Exception) { }
  sw = 0;
 }
}//public class ic_read {
