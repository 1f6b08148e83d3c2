using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;
///<summary>
/// ディレクトリ読み込み　(フォルダ配下を全て探す)
///</summary>
 public class ic_dir
{
     private ic_z z;
     private string[] file_sx;
    private int sw=0;
    private int cnt=0;
    private int dir=0;
    public string file_s="";
    public string last_write_time_s="";
    public ic_dir(ic_z i_z)
    {
        z=i_z;
    }
    public bool next()
    {
        if(0==sw||cnt>=file_sx.Length)
        {
            close();
            return false;
        }
        file_s=file_sx[cnt].Substring(dir);
        last_write_time_s=z.datetime(Directory.GetLastWriteTime(file_sx[cnt]),0);
        cnt++;
        return true;
    }
    public bool open(string i_dir_s)
    {
        close();
        if(0==i_dir_s.Length || z.DIR_S[0]!=i_dir_s[i_dir_s.Length-1]) i_dir_s+=z.DIR_S;
        dir=i_dir_s.Length;
        try 
        {
            file_sx=Directory.GetFiles(i_dir_s,"*");
        }
        catch(Exception e)
        {
            z.err_s="dir("+i_dir_s+")"+e.Message;
            return false;
        }
        sw=1;
        return true;
    }
    public void close()
    {
    	if(0==sw) return;
        cnt=0;sw=0;dir=0;
        file_sx.Initialize();
        file_s="";last_write_time_s="";
    }
}
///<summary>
/// ディレクトリ読み込み　(配下のフォルダ名一覧)
///</summary>
 public class ic_dir_dir
{
     private ic_z z;
     private string[] dir_sx;
    private int sw=0;
    private int cnt=0;
    private int dir=0;
    public string dir_s="";
    public ic_dir_dir(ic_z i_z)
    {
        z=i_z;
    }
    public bool next()
    {
        if(0==sw||cnt>=dir_sx.Length)
        {
            close();
            return false;
        }
        dir_s=dir_sx[cnt].Substring(dir);
        cnt++;
        return true;
    }
    public bool open(string i_dir_s)
    {
        close();
        if(0==i_dir_s.Length || z.DIR_S[0]!=i_dir_s[i_dir_s.Length-1]) i_dir_s+=z.DIR_S;
        dir=i_dir_s.Length;
        try 
        {
            dir_sx=Directory.GetDirectories(i_dir_s,"*");
        }
        catch(Exception e)
        {
            z.err_s="dir_dir("+i_dir_s+")"+e.Message;
            return false;
        }
        sw=1;
        return true;
    }
    public void close()
    {
        if(0==sw) return;
        cnt=0;sw=0;dir=0;
        dir_sx.Initialize();dir_s="";
    }
}

public class ic_read
{
    private ic_z z;
    private int sw=0;
    private FileStream fs=null;
    private StreamReader stream_reader_o=null;
    public string file_s="";
    public string data_s="";
    public ic_read(ic_z i_z)
    {
        z=i_z;
    }
    public int read()
    {        
		if(0==sw)
		{
			z.err_s="read/Not Open";
		    return 5;
		}
		while(true)
		{
//ReadLine
			try 
			{
			    data_s=stream_reader_o.ReadLine();
			}
			catch(Exception e)//i/oエラー
			{
			    z.err_s="read("+file_s+")"+e.Message;
	            close();
			    return 5;
			}
            if(null==data_s)//EOFは正常 下のifが分かりにくい
            {
                data_s="";
                z.err_s="read("+file_s+")At End";
                return 1;
            }
// EOF
		    if(1==data_s.Length && 26==(char)data_s[0]) continue;
		    return 0;
		}
    }
	public bool open(string i_file_s,string i_encoding_s)
	{
	    if(1==sw)
	    {
	        z.err_s="read("+file_s+")/Already open";
	        return false;
	    }
	    file_s=i_file_s;
	    Encoding endodingg=z.encoding(i_encoding_s);
	  	if(null==endodingg) return false; 
		try
		{
		    fs=File.Open(file_s,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			stream_reader_o=new StreamReader(fs,endodingg);
		}
	    catch(Exception e)
	    {
	        z.err_s="read("+file_s+")"+e.Message;
	        close();
	        return false;
	    }
	    sw=1;
	    return true;
	}
    public void close()
    {
        try 
        {
            if(null!=stream_reader_o)
            {
                stream_reader_o.Close();
                stream_reader_o=null;
            }
        }
        catch(Exception)
        {
        }
        try 
        {
            if(null!=fs)
            {
                fs.Close();
                fs=null;
            }
        }
        catch(Exception)
        {
        }		 
        sw=0;
    }
}

public class ic_write
{
    private ic_z z;
    private int sw=0;
    public string file_s="";
    private FileStream fs=null;
    private StreamWriter stream_writer_o=null;
	public ic_write(ic_z i_z)
	{
	    z=i_z;
	}
    public bool write(string i_data_s)
    {
    	if(0==sw)
    	{
			z.err_s="Write/Not Open";
    	    return false;
    	}
		try 
		{
		    stream_writer_o.WriteLine(i_data_s);

		} 
		catch(Exception e) 
		{
		    z.err_s="write("+file_s+")"+e.Message;
	        close();
		    return false;
		}
		return true;
	}
	/// <summary>
    /// open
    /// </summary>
	public bool open(string i_file_s,string i_append_s,string i_encoding_s)
	{
	    if(1==sw)
	    {
	        z.err_s="write("+i_file_s+")/Already open";
	        return false;
	    }
	    file_s=i_file_s;
	    Encoding endodingg=z.encoding(i_encoding_s);
	  	if(null==endodingg) return false; 
		try
		{
		    fs=File.Open(file_s,"ADD"==i_append_s?FileMode.Append:"OT"==i_append_s?FileMode.Create:FileMode.CreateNew,FileAccess.Write,FileShare.Read);
		    stream_writer_o=new StreamWriter(fs,endodingg);
		}
	    catch(Exception e)
	    {
	        z.err_s="write("+file_s+")"+e.Message;
	        close();
	        return false;
	    }
	    sw=1;
	    return true;
	}
    public void close()
    {
        try 
        {
            if(null!=stream_writer_o)
            {
                stream_writer_o.Close();
                stream_writer_o=null;
            }
        }
        catch(Exception)
        {
        }
        try 
        {
            if(null!=fs)
            {
                fs.Close();
                fs=null;
            }
        }
        catch(Exception)
        {
        }		 
        sw=0;
    }
}

