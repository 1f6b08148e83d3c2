using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
 public class ic_socket
{
	private Socket receive_s_o=null;
	//client of ic_server_thread: '0'+pwd15+' '+"CMD MODE LANG TEST SYSTEM JOB FILE"
	public int client(string i_cmd_s,string i_lang_system_s,string i_real_test_s,string i_system_s,string i_job_s,
		string i_mode_s,string i_file_s,string i_server_name_s,string i_path_s,ic_z z)
	{
		byte[] get_b=new byte[1024+2];
		int get_length;
		int err_sw=0;
		Socket s_o=null;
		string data_s=" "+i_cmd_s+" "+i_mode_s+" "+i_lang_system_s+" "+i_real_test_s+" "+i_system_s+" "+i_job_s+" "+i_file_s;
		string file_s=i_path_s+z.DIR_S+i_file_s;
		data_s="0"+ic_password.pwd15("PASSWORD_SEED",i_server_name_s.ToUpper(),data_s+z.datetime(DateTime.Now,0).Substring(8,6))+data_s;
		if(1024+2<Encoding.UTF8.GetByteCount(data_s))
		{
			z.err_s=i_cmd_s+" Length NG";
			return z.SW_ERROR;
		}
		try
		{
			s_o=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
			s_o.Connect(i_server_name_s,z.SERVICE_PORT_NO);
			s_o.Send(Encoding.UTF8.GetBytes(data_s));
			if("SERVER_GET"==i_cmd_s)
			{
				err_sw=write(s_o,file_s,z);
				if(0==err_sw) s_o.Send(new byte[]{48});	//ack of the end frame
			}
			else
			{
				get_length=s_o.Receive(get_b,0,1024+2,0);
				if(48!=get_b[0])
				{
					z.err_s=(1<get_length)?Encoding.UTF8.GetString(get_b,1,get_length-1):"";
					err_sw=z.SW_ERROR;
				}
				else if("SERVER_PUT"==i_cmd_s) err_sw=read(s_o,file_s,z);
			}
		}
		catch(Exception e)
		{
			z.err_s=e.Message;
			err_sw=z.SW_ERROR;
		}
		if(null!=s_o) s_o.Close();
		return (0==err_sw)?0:z.SW_ERROR;
	}
	//UDP datagram to computer i_computer_s, channel i_no_s: lang,system,job,person,computer,data by \n
	public int send(string i_no_s,string i_computer_s,string i_data_s,ic_z z)
	{
		try
		{
			using(UdpClient udp_o=new UdpClient())
			{
				byte[] data_b=Encoding.UTF8.GetBytes(z.lang_s+"\n"+z.system_s+"\n"+z.job_s+"\n"+z.person_s+"\n"
					+Environment.MachineName.ToUpper()+"\n"+i_data_s);
				udp_o.Send(data_b,data_b.Length,i_computer_s,z.SERVICE_PORT_NO+System.Convert.ToInt32(i_no_s));
			}
		}
		catch(Exception e)
		{
			z.err_s="SEND{"+i_no_s+"}"+e.Message;
			return z.SW_ERROR;
		}
		return 0;
	}
	//one datagram on channel i_no_s, then ic_sc.timer_udp confirms the field
	public int receive(string i_no_s,ic_z z)
	{
		Socket s_o;
		if(null==z.sc_o)
		{
			z.err_s="RECEIVE{"+i_no_s+"} NO WINDOW";
			return z.SW_ERROR;
		}
		try
		{
			s_o=new Socket(AddressFamily.InterNetwork,SocketType.Dgram,ProtocolType.Udp);
			s_o.ExclusiveAddressUse=true;
			s_o.Bind(new IPEndPoint(IPAddress.Any,z.SERVICE_PORT_NO+System.Convert.ToInt32(i_no_s)));
		}
		catch(Exception e)
		{
			z.err_s="RECEIVE{"+i_no_s+"}"+e.Message;
			return z.SW_ERROR;
		}
		lock(this) receive_s_o=s_o;
		z.sw_beep_udp=(2==z.sw_beep)?1:0;
		if(2==z.sw_beep) z.sw_beep=0;
		Thread t_o=new Thread(delegate()
		{
			byte[] get_b=new byte[65536];
			int get_length;
			try
			{
				get_length=s_o.Receive(get_b);
			}
			catch(Exception)
			{
				return;	//receive_cancel
			}
			string[] sx=Encoding.UTF8.GetString(get_b,0,get_length).Split(new char[]{'\n'},6);
			if(6!=sx.Length) return;
			z.receive_lang_s=sx[0];
			z.receive_system_s=sx[1];
			z.receive_job_s=sx[2];
			z.receive_person_s=sx[3];
			z.receive_computer_name_s=sx[4];
			z.receive_s=sx[5];
			z.receive_sw_s="1";
			receive_cancel();
			z.sc_o.timer_udp();
		});
		t_o.IsBackground=true;
		t_o.Start();
		return 0;
	}
	public void receive_cancel()
	{
		lock(this)
		{
			if(null!=receive_s_o) receive_s_o.Close();
			receive_s_o=null;
		}
	}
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
