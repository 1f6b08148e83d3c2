using System;//https://learn.microsoft.com/ja-jp/dotnet/api/system?view=net-7.0
using System.IO;//https://learn.microsoft.com/ja-jp/dotnet/api/system.io?view=net-7.0
using System.Text;
//
public class ic_dir
{
	ic_z z;
	string[]file_sx;
	int sw=0;
	int cnt=0;
	int dir=0;
	public string file_s="";
	public string last_write_time_s="";

	public ic_dir(ic_z i_z){z=i_z;}

	public bool next()
	{
		if(0==sw||cnt>=file_sx.Length)
		{close();return false;}

		file_s=file_sx[cnt].Substring(dir);//dir配下の名称、不要な文字を省くならz.comma()を使う
		last_write_time_s=z.datetime(Directory.GetLastWriteTime(file_sx[cnt]),0);//UTC
		cnt++;
		return true;
	}

	public bool open(string i_dir_s)
	{
		close();
		if(0==i_dir_s.Length||z.DIR_S[0]!=i_dir_s[i_dir_s.Length-1])i_dir_s+=z.DIR_S;
		dir=i_dir_s.Length;
		//
		try{file_sx=Directory.GetFiles(i_dir_s,"*");}
		catch(Exception x){z.err_s="dir("+i_dir_s+")"+x.Message;return false;}
		//
		sw=1;
		return true;
	}
	public void close()
	{
		if(0!=sw)
		{
			cnt=0;
			sw=0;
			dir=0;
			file_sx.Initialize();
			file_s="";
			last_write_time_s="";
		}
	}
}
//
public class ic_dir_dir
{
	ic_z z;
	string[]dir_sx;
	int sw=0;
	int cnt=0;
	int dir=0;
	public string dir_s="";

	public ic_dir_dir(ic_z i_z){z=i_z;}

	public bool next()
	{
		if(0==sw||cnt>=dir_sx.Length)
		{close();return false;}

		dir_s=dir_sx[cnt].Substring(dir);//dir配下の名称、不要な文字を省くならz.comma()を使う
		cnt++;
		return true;
	}

	public bool open(string i_dir_s)
	{
		close();
		if(0==i_dir_s.Length||z.DIR_S[0]!=i_dir_s[i_dir_s.Length-1])i_dir_s+=z.DIR_S;
		dir=i_dir_s.Length;
		//
		try{dir_sx=Directory.GetDirectories(i_dir_s,"*");}
		catch(Exception x){z.err_s="dir_dir("+i_dir_s+")"+x.Message;return false;}
		//
		sw=1;
		return true;
	}
	public void close()
	{
		if(0!=sw)
		{
			cnt=0;
			sw=0;
			dir=0;
			dir_sx.Initialize();
			dir_s="";
		}
	}
}
//
public class ic_read
{
	ic_z z;
	int sw=0;
	FileStream fs=null;
	StreamReader stream_reader_o=null;
	//
	public string file_s="";
	public string data_s="";

	public ic_read(ic_z i_z){z=i_z;}
	public int read()
	{
		if(0==sw){z.err_s="read/Not Open";return 5;}
		while(true)
		{
			try{data_s=stream_reader_o.ReadLine();}
			catch(Exception x){z.err_s="read("+file_s+")"+x.Message;close();return 5;}
			//
			if(null==data_s){data_s="";z.err_s="read("+file_s+")At End";return 1;}
			//	
			if(1==data_s.Length&&26==data_s[0])continue;

			return 0;
		}
	}
	public bool open(string i_file_s,string i_encoding_s)//UTF-8,Shift_JIS
	{
		if(1==sw){z.err_s="read("+file_s+")/Already open";return false;}

		file_s=i_file_s;
		Encoding enc=z.encoding(i_encoding_s);
		if(null==enc)return false;
		//
		try{
			fs=System.IO.File.Open(file_s,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);//SYNC
			stream_reader_o = new StreamReader(fs,enc);
		}
		catch(Exception x){z.err_s="read("+file_s+")"+x.Message;close();return false;}
		//
		sw=1;
		return true;
	}
	//
	public void close()
	{
		try{if(null!=stream_reader_o){stream_reader_o.Close();stream_reader_o=null;}}
		catch(Exception){}
		//
		try{if(null!=fs){fs.Close();fs=null;}}
		catch(Exception){}
		//
		sw=0;
	}
}
//
public class ic_write
{
	ic_z z;
	int sw=0;
	public string file_s="";
	FileStream fs = null;
	StreamWriter stream_writer_o = null;

	public ic_write(ic_z i_z){z=i_z;}
	public bool write(string i_data_s)
	{
		if(0==sw){z.err_s="Write/Not Open";return false;}
		//
		try{stream_writer_o.WriteLine(i_data_s);}
		catch(Exception x){z.err_s="write("+file_s+")"+x.Message;close();return false;}
		//
		return true;
	}
	public bool open(string i_file_s,string i_append_s,string i_encoding_s)//UTF-8,Shift_JIS
	{
		if(1==sw){z.err_s="write("+i_file_s+")/Already open";return false;}
		//
		file_s=i_file_s;
		Encoding enc=z.encoding(i_encoding_s);
		if(null==enc)return false;
		//
		try
		{
			fs = System.IO.File.Open(file_s, ("ADD"==i_append_s?FileMode.Append:("OT"==i_append_s?FileMode.Create:FileMode.CreateNew)), FileAccess.Write, FileShare.Read);
			stream_writer_o = new StreamWriter(fs,enc);
		}
		catch(Exception x){z.err_s="write("+file_s+")"+x.Message;close();return false;}
		//
		sw=1;
		return true;
	}
	public void close()
	{
		try{if(null!=stream_writer_o){stream_writer_o.Close();stream_writer_o=null;}}
		catch(Exception){}
		//
		try{if(null!=fs){fs.Close();fs=null;}}
		catch(Exception){}
		//
		sw=0;
	}
}
//
public class ic_socket
{
	public ic_socket()
	{
	}
}
