/*
 * Two cursor-style listers over one directory level: ic_dir walks the files and ic_dir_dir walks
 * the subdirectories. open takes the whole listing at once and stores it. Each call to next moves
 * to the following entry and exposes its name without the directory prefix; ic_dir also gives the
 * entry's last write time as formatted by z.datetime. Errors are written to z.err_s.
 */
using System;
using System.IO;

public class ic_dir {
 private ic_z z;
 public ic_dir(ic_z i_z) { z = i_z; }
//*****************************************************************************
//*      DIR
//*****************************************************************************
 private string[] file_sx;
 private int sw = 0, cnt = 0, dir = 0;
 public string file_s = "", last_write_time_s = "";
 public bool next() {
  // sw is 0 before open and after close, so next returns false without touching the null array.
  // Reaching the end also closes, so any further call returns false too.
  if (0 == sw || cnt >= file_sx.Length) {
   close();
   return false;
  }
  file_s = file_sx[cnt].Substring(dir);
  last_write_time_s = z.datetime(Directory.GetLastWriteTime(file_sx[cnt]), 0);
  cnt++;
  return true;
 }
//*****************************************************************************
 public bool open(string i_dir_s) {
  close();
  // A trailing separator is added when missing, so that dir, the prefix length, cuts exactly the
  // path and its separator from each entry; an empty path becomes z.DIR_S alone.
  if (0 == i_dir_s.Length || z.DIR_S[0] != i_dir_s[i_dir_s.Length - 1])
                i_dir_s += z.DIR_S;
  dir = i_dir_s.Length;
  try {
   file_sx = Directory.GetFiles(i_dir_s, "*");
  } catch(Exception e){
   z.err_s = "dir("+i_dir_s+")"+e.Message;
   return false;
  }
  sw = 1;
  return true;
 }
//*****************************************************************************
 public void close() {
  if (0 != sw) {
   cnt = sw = dir = 0;
   file_sx.Initialize();
   file_s = last_write_time_s = "";
  }
 }
}//public class ic_dir {
public class ic_dir_dir {
 private ic_z z;
 public ic_dir_dir(ic_z i_z) { z = i_z; }
//*****************************************************************************
//*      DIR_DIR
//*****************************************************************************
 private string[] dir_sx;
 private int sw = 0, cnt = 0, dir = 0;
 public string dir_s = "";
 public bool next() {
  // Same not-open and end rules as ic_dir.next.
  if (0 == sw || cnt >= dir_sx.Length) {
   close();
   return false;
  }
  dir_s = dir_sx[cnt].Substring(dir);
  cnt++;
  return true;
 }
//*****************************************************************************
 public bool open(string i_dir_s) {
  close();
  if (0 == i_dir_s.Length || z.DIR_S[0] != i_dir_s[i_dir_s.Length - 1])
                i_dir_s += z.DIR_S;
  dir = i_dir_s.Length;
  try {
   dir_sx = Directory.GetDirectories(i_dir_s, "*");
  } catch(Exception e){
   z.err_s = "dir_dir("+i_dir_s+")"+e.Message;
   return false;
  }
  sw = 1;
  return true;
 }
//*****************************************************************************
 public void close() {
  if (0 != sw) {
   cnt = sw = dir = 0;
   dir_sx.Initialize();
   dir_s = "";
  }
 }
}//public class ic_dir_dir {
