using System;
class I6srvcx
{
	static int STANDARD_RIGHTS_REQUIRED=0x000F0000;
	static int SERVICE_WIN32_OWN_PROCESS=0x00000010;
	//
	static int SERVICE_QUERY_CONFIG=0x00000001;
	static int SERVICE_CHANGE_CONFIG=0x00000002;
	static int SERVICE_QUERY_STATUS=0x00000004;
	static int SERVICE_ENUMERATE_DEPENDENTS=0x00000008;
	static int SERVICE_START=0x00000010;
	static int SERVICE_STOP=0x00000020;
	static int SERVICE_PAUSE_CONTINUE=0x00000040;
	static int SERVICE_INTERROGATE=0x00000080;
	static int SERVICE_USER_DEFINED_CONTROL=0x00000100;
	static int SERVICE_ALL_ACCESS=STANDARD_RIGHTS_REQUIRED|SERVICE_QUERY_CONFIG|SERVICE_CHANGE_CONFIG|
	SERVICE_QUERY_STATUS|SERVICE_ENUMERATE_DEPENDENTS|SERVICE_START|SERVICE_STOP|SERVICE_PAUSE_CONTINUE|SERVICE_INTERROGATE|
	SERVICE_USER_DEFINED_CONTROL;
	//
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern int OpenSCManager(
		string lpMachineName,
		string lpDatabaseName,
		int dwDesiredAccess
);
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern int CreateService(
		int hSCManager,
		string lpServiceName,
		string lpDisplayName,
		int dwDesiredAccess,
		int dwServiceType,
		int dwStartType,
		int dwErrorControl,
		string lpBinaryPathName,
		string lpLoadOrderGroup,
		int lpdwTagId,
		string lpDependencies,
		string lpServiceStartName,
		string lpPassword);
	//
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern int OpenService(
		int hSCManager,
		string service_s,
		int SERVICE_ALL_ACCESS);
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern bool StartService(
		int hService/*SC_HANDLE*/,
		int dwNumServiceArgs/*DWORD*/,
		ref string lpServiceArgVectors/*ref LPCTSTR*/
);
	//
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern bool DeleteService(
		int hService
);
	//
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern void CloseServiceHandle(
		int hSCManager
);
	//
	struct SERVICE_STATUS {
		int dwServiceType;
		int dwCurrentState;
		int dwControlsAccepted;
		int dwWin32ExitCode;
		int dwServiceSpecificExitCode;
		int dwCheckPoint;
		int dwWaitHint;
	}
	//
	[System.Runtime.InteropServices.DllImport("ADVAPI32.dll")]
	static extern bool ControlService(
		int hService,
		int dwControl,
		ref SERVICE_STATUS lpServiceStatus
);
	//
	[System.Runtime.InteropServices.DllImport("kernel32.dll")]
	static extern int GetLastError(
);

	// https://ja.wikipedia.org/wiki/%E3%82%B3%E3%83%B3%E3%82%BD%E3%83%BC%E3%83%AB%E5%85%A5%E5%8A%9B
	static int Main(string[] arg_sx)
	{
		int reti;
		int status=0;
		//
		int SC_MANAGER_CONNECT=0x00000001 ;//Required to connect to the service control manager.
		int SC_MANAGER_CREATE_SERVICE=0x00000002 ;//Required to create a service object and add it to the database.
		int SC_MANAGER_ENUMERATE_SERVICE=0x00000004 ;//Required to list the services that are in the database.
		int SC_MANAGER_LOCK=0x00000008 ;//Required to acquire a lock on the database.
		int SC_MANAGER_QUERY_LOCK_STATUS=0x00000010 ;//Required to retrieve the lock status of the database.
		int SC_MANAGER_MODIFY_BOOT_CONFIG=0x00000020 ;//Required to report the boot configuration status.
		int r_=
		STANDARD_RIGHTS_REQUIRED //Combines DELETE, READ_CONTROL, WRITE_DAC, and WRITE_OWNER access.
		|SC_MANAGER_CONNECT
		|SC_MANAGER_CREATE_SERVICE
		|SC_MANAGER_ENUMERATE_SERVICE
		|SC_MANAGER_LOCK
		|SC_MANAGER_QUERY_LOCK_STATUS
		|SC_MANAGER_MODIFY_BOOT_CONFIG
		;
		//
		ic_z z=new ic_z();
		string request_s,file_s,service_s;
		if(2<arg_sx.Length)service_s=arg_sx[2];else service_s="I6SRVC";
		if(1<arg_sx.Length)file_s=arg_sx[1].ToUpper();else file_s=z.os_drive_s+z.DIR_S+"I"+z.DIR_S+"FILE"+z.DIR_S+"SERVICE"+z.DIR_S+"I6SRVCW.EXE";
		if(0<arg_sx.Length)request_s=arg_sx[0].ToUpper();else {
			Console.WriteLine("I6SRVCXW service=("+service_s+") program=["+file_s+"]");
			Console.WriteLine("[ADD,REMOVE]");
			request_s=Console.ReadLine().ToUpper();}
		//
		reti=OpenSCManager(null,null,r_);
		if(0==reti){Console.WriteLine("Error OpenSCManager()="+GetLastError());return 9;}
		//
		if("REMOVE"==request_s)status=remove(reti,service_s,request_s);
		else if("ADD"==request_s)status=add(reti,service_s,file_s);
		else status=9;
		CloseServiceHandle(reti);
		//
		if(0==arg_sx.Length){Console.WriteLine("PAUSE");request_s=Console.ReadLine();}
		return(status);
	}
	static int add(int hSCManager,string service_s,string file_s)
	{
		int reti;
		int status=0;
		int SERVICE_AUTO_START=2;
		int SERVICE_ERROR_NORMAL=1;
		string wk_s;
		//
		reti=CreateService(hSCManager,service_s,service_s,
				SERVICE_ALL_ACCESS,SERVICE_WIN32_OWN_PROCESS, SERVICE_AUTO_START, SERVICE_ERROR_NORMAL,file_s,
				null,0,null,null,null);
		//
		if(0==reti)
		{
			if(1073==GetLastError())Console.WriteLine("CreateService("+service_s+") Allready");
			reti=OpenService(hSCManager,service_s,SERVICE_ALL_ACCESS);
			if(0==reti){Console.WriteLine("Error OpenService("+service_s+")=="+GetLastError());return 9;}
		}
		//
		wk_s=null;
		if(!StartService(reti,0,ref wk_s))
		{
			if(1056==GetLastError())Console.WriteLine("StartService("+service_s+") Allready");
			else {Console.WriteLine("Error StartService("+service_s+")="+GetLastError());status=9;}
		}
		else Console.WriteLine("StartService("+service_s+")["+file_s+"] OK");
		CloseServiceHandle(reti);
		return(status);
	}
	static int remove(int hSCManager,string service_s,string file_s)
	{
		int SERVICE_CONTROL_STOP=0x00000001 ;//Notifies a service that it should stop.
		int reti,status=0;
		int request_i;
		SERVICE_STATUS service_status;
		service_status=new SERVICE_STATUS();
		request_i=SERVICE_CONTROL_STOP;
		//
		reti=OpenService(hSCManager,service_s,SERVICE_ALL_ACCESS);
		if(0==reti)
		{
			if(1060==GetLastError()){Console.WriteLine("StartService("+service_s+") Not Found");return 9;}
			else {Console.WriteLine("Error1 OpenService("+service_s+")=="+GetLastError());return 9;}
		}
		ControlService(reti,request_i,ref service_status);
		CloseServiceHandle(reti);
		//
		reti=OpenService(hSCManager,service_s,SERVICE_ALL_ACCESS);
		if(0==reti){Console.WriteLine("Error2 OpenService("+service_s+")=="+GetLastError());return 9;}
		//
		if(!DeleteService(reti)){Console.WriteLine("Error DeleteService("+service_s+")=="+GetLastError());status=9;}
		else Console.WriteLine("DeleteService("+service_s+") OK");
		CloseServiceHandle(reti);

		return(status);
	}
}
