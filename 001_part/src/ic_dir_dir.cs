/*
 * Follows the same open/next/close sequence as the file lister, but over the immediate
 * subdirectories of a path. dir_s holds each name with the directory prefix stripped, and a failed
 * listing leaves the reason in z.err_s.
 */
using System;
using System.IO;

public class ic_dir_dir
{
        ic_z z;
public  string dir_s = "";

        string[] dir_sx;
        int sw = 0;
        int cnt = 0;
        int dir = 0;

public ic_dir_dir(ic_z i_z)
{    z = i_z;
}

public bool next()
{    if (sw == 0 || cnt >= dir_sx.Length)
        { close();return false;}
    else
     {  dir_s = dir_sx[cnt].Substring(dir);cnt++;return true;}
}

public bool open(string i_dir_s)
{    close();
     if (i_dir_s.Length == 0 || z.DIR_S[0] != i_dir_s[i_dir_s.Length - 1]) i_dir_s += z.DIR_S;
     dir = i_dir_s.Length;
   try {dir_sx = Directory.GetDirectories(i_dir_s ,"*");}
   catch (Exception e) 
   {z.err_s = "dir_dir(" + i_dir_s + ")" + e.Message;return false;}
   sw = 1;return true;
}

public void close()
{    if(0 != sw)
      {cnt = 0;sw = 0;dir = 0;
       dir_sx.Initialize();
       dir_s = "";
      }
}
}
