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

[RunInstaller(true)] public class installer : Installer
	{
		private ServiceInstaller service;
		private ServiceProcessInstaller process;

		public installer()
		{
			process  =new ServiceProcessInstaller();
			service  =new ServiceInstaller();

			process.Account  =ServiceAccount.LocalSystem;

			service.StartType  =ServiceStartMode.Automatic;
			service.ServiceName  ="I6SRVC";

			Installers.Add(service);
			Installers.Add(process);
		}
	}

public class I6srvc : System.ServiceProcess.ServiceBase
{
	private Thread t1;
	ic_z z=new ic_z();
	/// <summary>
	/// 必要なデザイナ変数です。
	/// </summary>
	private System.ComponentModel.Container components = null;
    public I6srvc():base()
    {
		components=new System.ComponentModel.Container();
		AutoLog=false;
		try {
		    ServiceName=z.SERVICE_NAME_S;
		    ic_server.log_file(0,"Begin",z);
		    ic_s1 i_s1=new ic_s1(z);
		    t1=new Thread(new ThreadStart(i_s1.go));
		} catch (Exception e) {
		    ic_server.log_file(9,"Abort "+e.Message,z);
		  }
	}
	// The main entry point for the process

	static void Main()
	{
		System.ServiceProcess.ServiceBase[] ServicesToRun;
		ServicesToRun = new System.ServiceProcess.ServiceBase[] { new I6srvc() };
		System.ServiceProcess.ServiceBase.Run(ServicesToRun);
	}
    protected override void Dispose( bool disposing )
    {
        if ( disposing )
		    if ( components != null )
			    components.Dispose();

        base.Dispose( disposing );
    }
    protected override void OnStart(string[] args)
    {
		Thread.Sleep(3000);
		ic_server.log_file(1,"Start",z);
		try 
		{
			t1.Start();
		}
		catch(Exception e)
		{
			ic_server.log_file(9,e.Message,z);
		}
	}
    protected override void OnStop()
    {
		ic_server.log_file(1,"Stop",z);
		try 
		{
			t1.Abort();
		}
		catch(Exception e)
		{
			ic_server.log_file(9,e.Message,z);
		}
	}
}

internal class ic_server_thread
{
    private byte zero_b;
    private byte[] get_b;
    private byte[] put_b;
    private int get_length;
    private int put_length=1;
    private ic_z z;
    private ic_socket socket_o;
    private Socket s_o=null;

    public ic_server_thread(Socket i_s,ic_z i_z)
    {
	    s_o=i_s;
	    z=i_z;
	    get_b=new byte[1024+2];
	    put_b=new byte[1024+2];
	    zero_b=48;
	    put_b[0]=zero_b;
	    socket_o=new ic_socket();
    }

    public void go()
    {
	    string cmd_s="";
	    string mode_s,file_s;
		string data_s;
	    int err_sw=0;
	    try 
		{
		    get_length=s_o.Receive(get_b,0,1024+2,0);
		} 
		catch(Exception e) 
		{
		    z.err_s=e.Message;
		    err_sw=1;
		    goto end;
		}
		if(1>get_length)
		{
		    z.err_s="";
		    err_sw=1;
		    goto end;
		}
		//パスに"../","/..","\.."を含まない
		data_s=Encoding.UTF8.GetString(get_b,1,get_length-1);
   		if(data_s.Length<15)
   		{
		    z.err_s="password NG(Length)";
   		    err_sw=(-1);
   		    goto end;
		}
		else
		{
		    string ymdhms_s=z.datetime(DateTime.Now,0).Substring(8,6);
		    int i=0;
		    while(10>i)
		    {
		    	if(data_s.Substring(0,15)== ic_password.pwd15("PASSWORD_SEED",z.server_name_s,data_s.Substring(15)+ymdhms_s)) break;
		    	ymdhms_s=z.before_one_sec(ymdhms_s);//１秒前のｈｈｍｍｓｓ
		    	i++;//１０秒まで
			}
			if(10==i)
			{
			    z.err_s="password NG";
			    err_sw=(-1);
            	goto end;
			}
		    data_s=data_s.Substring(16);
		}
		//../ check
		if(0!=z.dot_dot_check(data_s))
		{
		    z.err_s="../ found";
		    err_sw=-1;
		}
		else
		if(get_b[0]!=zero_b)
		{
		    z.err_s=data_s.Substring(1);
		    err_sw=(-1);
		}
		else
		{
		    string[] sx=data_s.Split(' ');
		    if(7>sx.Length)
		    {
		        z.err_s=data_s.Substring(1);
		        err_sw=(-1);
		    }
		    else
		    {
		        cmd_s=sx[0];	//0:ｺﾏﾝﾄﾞ
		        mode_s=sx[1];	//1:ｶﾚﾝﾄ=server space
		        z.lang_system_s=sx[2];	//2:使用言語 送信側 ic_datata%allow_xx 比較用
		        z.test_s=z.real_test_s=sx[3];	//3:ﾃｽﾄ
		        z.system_s=sx[4];	//4:ｼｽﾃﾑ
		        z.job_s=sx[5];	//5:ｼﾞｮﾌﾞ
		        file_s=sx[6];	//6:ﾌｧｲﾙ
		        string path_s;
		        if("SERVER_BAT"==cmd_s)
		        {
		        }
		        else
		        {
		            if("TMP"==mode_s)//server tmp ﾀﾞｳﾝﾛｰﾄﾞ(put)だけ
		                path_s=z.server_tmp_path()+z.DIR_S+file_s;
		            else
		                path_s=z.server_file_path()+z.DIR_S+z.test_s+z.DIR_S+mode_s+z.DIR_S+file_s;
		            path_s.Replace('/','\\');//\に c#戻し
		            if("SERVER_PUT"==cmd_s)
		            {
						try 
						{
						    s_o.Send(put_b, 0, put_length, 0);
						} 
						catch(Exception e) 
						{
						    z.err_s=e.Message;
						    err_sw=1;
						    goto end;
						}
						    err_sw=socket_o.write(s_o,path_s,z);
		            }
		            else
		                err_sw=socket_o.read(s_o,path_s,z);
		        }
		        if("SERVER_BAT"!=cmd_s) goto end;
		        ///server bat ///////////////////////////////////
		        try 
					{
					    Directory.SetCurrentDirectory(z.server_tmp_path());
					} 
					catch(Exception) 
					{
						z.err_s="Directory ("+z.server_tmp_path()+")";
					    err_sw=-1;
					    goto end;
					}
			    int i,n;
			    for(i=n=0;data_s.Length>i&&2>n;i++)
					if(' '==data_s[i]) n++;
			    string batch_file_s=z.server_file_path()+z.DIR_S+"BAT"+z.DIR_S+mode_s;
			    if(0<=data_s.IndexOfAny(new char[]{'&','|','<','>','^','%','\r','\n'},i))
			    {
				    z.err_s="Command error "+batch_file_s+" "+data_s.Substring(i);
				    err_sw=(-1);
				    goto end;
			    }
			    try 
				{
				    Process p=Process.Start(batch_file_s,data_s.Substring(i));
				    p.WaitForExit();;
				}
				catch(Exception)
				{
				    z.err_s="Command error "+batch_file_s+" "+data_s.Substring(i);
				    err_sw=(-1);
				    goto end;
				}
				try 
				{
				    Directory.SetCurrentDirectory(z.os_drive_s+z.DIR_S);
				} 
				catch(Exception) 
				{
				}
			}
		}
// end
        end:
        if(-1!=err_sw&&"SERVER_PUT"!=cmd_s&&"SERVER_BAT"!=cmd_s) goto end2;
		if( -1==err_sw)//応答
		{
		    string bak_s="9"+z.err_s;
			put_length=Encoding.UTF8.GetByteCount(bak_s);
			Array.Copy(Encoding.UTF8.GetBytes(bak_s),put_b,put_length);
		}
		try 
		{
		    s_o.Send(put_b, 0, put_length, 0);
		} 
		catch(Exception e) 
		{
		    z.err_s=e.Message;
		    err_sw=1;
		}
		end2:
		s_o.Shutdown(SocketShutdown.Both);
		s_o.Close();
		if(1==err_sw&&""!=z.err_s)
		    ic_server.log_file(9,z.err_s,z);
    }
}

internal class ic_s1
{
    private ic_z z;
    public ic_s1(ic_z i_z)
    {
        z=i_z;
    }
    public void go()
    {
		string file_s=z.os_drive_s+z.DIR_S+"I"+z.DIR_S+"FILE"+z.DIR_S+"SERVICE"+z.DIR_S+"I6SRVC.TXT";
		ic_server.log_file(1,"FILE="+file_s,z);
		int server_number=0;
		ic_read read_o=new ic_read(z);

		if(read_o.open(file_s,""))
		{
			if(0==read_o.read()) z.to_int(ref server_number,read_o.data_s,'+');
			read_o.close();
		}

		Socket listener_s=null;
	    try 
		{
		    IPHostEntry ip_o=Dns.GetHostEntry(Dns.GetHostName());
		    if(server_number>ip_o.AddressList.Length-1)
		        server_number=ip_o.AddressList.Length-1;//1台しか無いときはadddress_list[0]
		    ic_server.log_file(1,"IP["+server_number+"]="+
		        ip_o.AddressList[ip_o.AddressList.Length-1-server_number],z);
			int i,j;
            for(i=0,j=ip_o.AddressList.Length-1; -1!=j; j--,i++)
			    ic_server.log_file(1,"IP["+i+"]/"+ip_o.AddressList[j],z);
		    IPEndPoint local_ip_o=new IPEndPoint(ip_o.AddressList[ip_o.AddressList.Length-1-server_number],z.SERVICE_PORT_NO); 
		    listener_s=new Socket(local_ip_o.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
		    listener_s.Bind(local_ip_o);
		    listener_s.Listen(int.MaxValue);
		} 
		catch(Exception e) 
		{
		    ic_server.log_file(9,e.Message,z);
			return;
		}
		while(true)
		{
		    try 
			{
			    Socket s_o=listener_s.Accept();
			    ic_server_thread server_thread_o=new ic_server_thread(s_o,z);
	   	        Thread t1=new Thread(new ThreadStart(server_thread_o.go));
			    t1.Start();
	   		}
	   		catch(Exception e)
	   		{
		    	ic_server.log_file(9,e.Message,z);
			}
		}
    }
}

 internal class ic_server
{
  public static void log_file(int i_i,string i_error_s,ic_z z)
  {
       	    z.log_file(i_i,z.SERVICE_NAME_S+(9==i_i?" Error ":" ")+i_error_s,z.SERVICE_NAME_S+".TXT");
   }
}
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

 public class ic_socket
{
	public int read(Socket s_o,string i_file_s,ic_z z)
	{
	    FileStream fs=null;
		BinaryReader reader_o=null;
		byte[] get_b=new byte[1024+2];
	    byte[] put_b=new byte[1024+2];
	    byte zero_b=48;
	    put_b[0]=zero_b;
	    int get_length;
	    int put_length=1+1;
	    int err_sw=0;
		try 
		{
		    fs=File.Open(i_file_s,FileMode.Open,FileAccess.Read,FileShare.Read);
		    reader_o=new BinaryReader(fs);
		} 
		catch(Exception e) 
		{
		    z.err_s=e.Message;
		    err_sw=-1;
		    goto end;
		}

	    while(true)
	    {
			try 
			{
			    put_length=reader_o.Read(put_b,1,1024)+1;
			} 
			catch(Exception e) 
			{
			    z.err_s=e.Message;
			    err_sw=-1;
			    break;
			}
			try 
			{
			    s_o.Send(put_b, 0, put_length, 0);
			} 
			catch(Exception e) 
			{
			    z.err_s=e.Message;
			    err_sw=1;
			    break;
			}
			try 
			{
			    get_length=s_o.Receive(get_b,0,1024+2,0);
			} 
			catch(Exception e) 
			{
			    z.err_s=e.Message;
			    err_sw=1;
			    break;
			}
			if(zero_b!=get_b[0])
			{
			    if(1<get_length)
			        z.err_s=Encoding.UTF8.GetString(get_b,1,get_length-1);
			    else
			        z.err_s="";
			    err_sw=1;
			    break;
			}
			if(1==put_length)
			{
			    break;
			}
		}
	end: ;
		if(null!=reader_o) reader_o.Close();
		if(null!=fs) fs.Close();
		return err_sw;
	}
	public int write(Socket s_o,string i_file_s,ic_z z)
	{
		FileStream fs=null;
		BinaryWriter writer_o=null;
	    byte[] get_b=new byte[1024+2];
	    byte[] put_b=new byte[1024+2];
	    byte zero_b=48;
	    put_b[0]=zero_b;
	    int get_length;
	    int put_length=1;
	    int err_sw=0;
	    int make_sw=0;
	    while(true)
	    {
			try 
			{
			    get_length=s_o.Receive(get_b,0,1024+2,0);
			}
			catch(Exception e) 
			{
			    z.err_s=e.Message;
			    err_sw=1;
			    break;
			}
			if(zero_b!=get_b[0])
			{
			    if(1<get_length)
			        z.err_s=Encoding.UTF8.GetString(get_b,1,get_length-1);
			    else
			        z.err_s="";
			    err_sw=1;
			    break;
			}
			if(null==fs)//初回のみ
			{
				try 
		        {
				    fs=new FileStream(i_file_s,FileMode.Create,
						FileAccess.Write,FileShare.Read);
				    writer_o=new BinaryWriter(fs);
				} 
				catch(Exception e) 
				{
				    z.err_s=e.Message;
				    err_sw=-1;
				    break;
				}
				make_sw=1;
			}
			if(1<get_length)
			{
				try 
				{
				    writer_o.Write(get_b,1,get_length-1);
				} 
				catch(Exception e) 
				{
				    z.err_s=e.Message;
				    err_sw=-1;
				    break;
				}
			}
			else
			{
			    break;
			}
			try 
			{
			    s_o.Send(put_b, 0, put_length, 0);
			} 
			catch(Exception e) 
			{
			    z.err_s=e.Message;
			    err_sw=1;
			    break;
			}
		}
		if(null!=writer_o) writer_o.Close();
		if(null!=fs) fs.Close();
		if(0!=err_sw&&1==make_sw)
			File.Delete(i_file_s);
		return err_sw;
	}
}
