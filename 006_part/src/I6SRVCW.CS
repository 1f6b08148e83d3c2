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
