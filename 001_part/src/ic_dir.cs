/*
 * Lists the files of one directory one at a time. open takes the file paths, each next call
 * exposes one name relative to that directory plus its last-write time through public fields, and
 * next closes the lister once the list runs out.
 */
using System;
using System.IO;

public class ic_dir
{
        ic_z z;
public  string file_s = ""
                    ,last_write_time_s = "";

        string[] file_sx;
        int sw = 0;
        int cnt = 0;
        int dir = 0;

public ic_dir(ic_z i_z)
{    z = i_z;
}

public bool next()
{    if (sw == 0 || cnt >= file_sx.Length)
        {
            close();
            return false;
        }
        else
        {
            file_s = file_sx[cnt].Substring(dir);
            last_write_time_s = z.datetime(Directory.GetLastWriteTime(file_sx[cnt])
                                          ,0);
            cnt++;
            return true;
        }
}

public bool open(string i_dir_s)
{
    close();
    // A separator is appended when missing so that dir, the prefix length, lets next strip the
    // directory part and leave just the file name; an empty path becomes the separator alone.
    if (i_dir_s.Length == 0 || z.DIR_S[0] != i_dir_s[i_dir_s.Length - 1]) i_dir_s += z.DIR_S;
    dir = i_dir_s.Length;

    try { file_sx = Directory.GetFiles(i_dir_s , "*"); }
    catch (Exception e)
    { z.err_s = "dir(" + i_dir_s + ")" + e.Message; return false; }

    sw = 1;
    return true;
}

public void close()
{
    if (0 != sw)
    {
        cnt = 0;
        sw = 0;
        dir = 0;

        file_sx.Initialize();
        file_s = "";
        last_write_time_s = "";
    }
}
}
