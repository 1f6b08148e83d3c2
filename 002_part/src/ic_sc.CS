using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;
using System.Threading;

public class ic_sc : ScrollableControl
{ //  COMPONENT

    bool sw_load_b;
    bool sw_err_msg_b; /// IMEのON/OFF時のエラーメッセージ2重対策 ///
    bool sw_key_down_single_b; /// 1KEYDOWN 1EVENT ///
    public string path_s = string.Empty;
    string[] i_arg_sx;
    ic_form i_form_o;

    int line_cnt; //   STOCK DATA LINE COUNT (FOR SET)
    int column_cnt; //   STOCK DATA COLUMN COUNT (FOR SET)
    int cnt;

    System.Timers.Timer timer_o = new System.Timers.Timer();
    System.Timers.Timer timer_udp_o = new System.Timers.Timer();

    public ic_ybar ybar_o;
    public ic_xbar xbar_o;
    ic_z z;
    ic_read read_o;

    int x_mouse_down = 0;
    int x_mouse_start = 0;
    int x_mouse_stop = 0; //   MOUSE WHEEL(SELECT)
    int x_offset = 0; //   X OFFSET
    int y_mouse_down = 0;
    int y_offset = 0; //   Y OFFSET

    System.Drawing.Point point;
    private System.ComponentModel.Container components_o = null;
    bool control_b;

    public ic_sc(string[] arg_sx, ic_form form_o)
    {
	i_arg_sx = arg_sx;
	i_form_o = form_o;
	i_form_o.Load += new System.EventHandler(on_load);
    } // ic_sc

    protected override void Dispose(bool disposing)
    {
	while (z.program_list_o.a.Count > 0)
	{
	    z.program_o.end();
	    z.program_list_o.del_last();
	    timer(0);
	} // while (z.program_list_o.a.Count > 0);

	z.use_job(0);

	z.window_end();

	if (disposing && components_o != null)
	{
	    components_o.Dispose();
	    components_o = null;
	} // if (disposing && components_o != null);

	base.Dispose(disposing);
    } // Dispose

    public void main(Keys i_keys_o, bool i_shift_b, int i_sw) //  MAIN
    {
	if (-1 == i_sw)
	    goto L3;

    L0:
	z.program_o.display_msg((string)z.lang_a[z.txt_run]);
	z.program_o.main(i_keys_o, i_shift_b, i_sw);

    L1:
	if (z.SW_OFF != z.sw_err) //  ERROR
	{
	    fin();

	    z.sw_program = 0; //  ERROR CLOSE RECOVERY
	}

	if (-1 == z.sw_program)
	    goto L6;

	z.real_test_s = z.test_s;

    L2:
	if (-2 != z.sw_program)
	    goto L4;

	z.sw_program = 0;

	z.program_list_o.add_last();

	Refresh(); //   PAINT DISPLAY

    L3:
        z.program_o.fetch();

	if (z.SW_OFF != z.sw_err) //  ERROR
	    goto L1;

	if (-2 == z.sw_program)
	    goto L2;

	resize(1); //   AUTO RESIZE

	if (-1 == z.sw_program)
	    goto L6;

    L4:
	if ('M' == z.program_c && 1 == z.sw_program) //   AUTO CHANGE MENU
	{
	    z.program_c = 'S';
	    z.sw_program = 0;
	} // if ('M' == z.program_c && 1 == z.sw_program);

	int i_i = z.sw_program;

	bool b = false;

	while (z.program_list_o.a.Count > i_i)
	{
	    z.program_o.end();
	    z.program_list_o.del_last();

	    if (false == b)
	    {
		b = true;

		if (z.program_list_o.a.Count > z.sw_program)
		    i_i = z.sw_program;
	    } // if (false == b);

	    timer(0);
	    z.title_bar(); //   MENU
	}
	z.sw_program = i_i;

        if (z.program_list_o.a.Count == 0)
	{ //   EXIT LAST PROGRAM
	    z.use_job(0);

            if (true == (z.equal(z.program_c, 'F', 'M') || 9 == z.sw_exe)) //   *FILE CALL
	    {
		z.sql_o.sql_close(z.ROLLBACK, 0); //   DB ERROR CLEAR
		z.form_o.Close();
		z.sw_program = i_i;
		return;
	    } // if (true == (z.equal(z.program_c, 'F', 'M') || 9 == z.sw_exe));
	    z.title_bar(); //   MENU
        } // if (0 == z.program_list_o.a.Count);

	resize(1); //   AUTO RESIZE

	if (0 < z.program_list_o.a.Count)
	{ //   RECALL UPPER PROGRAM
	    z.sw_program = 0;

	    if (1 == z.sw_return_sql)
		z.sw_return_sql = 2;
	} // Continue
	else
	{ //   TASK/MENU CHANGE OR NORMAL END
	    z.sw_program = 1;

	    if (z.equal(z.program_c, 'S', 'J'))
	    {
		if ('S' == z.program_c)
		{ //   FORM FILE MENU --> MASTER MENU
		    z.program_c = 'J';
		} // if ('S' == z.program_c);
		else
		{ //   mjob --> mjob00
		    z.program_c = 'M';
		    z.job_s = z.job_s.Substring(0, 8) + "00";
		} // if ('J' == z.program_c);

		z.sw_program = 0;
		z.program_list_o.add_last();

		Refresh(); //   PAINT DISPLAY

		if (read_etc() == false) //   ETC FILE READ
		    goto L5;

		if (z.read_program() == false) //   PROGRAM FILE READ
		    goto L5;

		z.title_bar(); //   MENU

		goto L3;
	    } // if (z.equal(z.program_c, 'S', 'J'));
	} // if (0 < z.program_list_o.a.Count);
        z.sw_program = -1;

        i_keys_o = Keys.None;
        i_sw = 0;

	if (1 == z.sw_return_sql)
	    z.sw_return_sql = 0;

	z.program_o.paint_list_o.on_paint(z);

	goto L0;

    L5:
	z.sw_err = z.SW_ERROR;

	goto L1;

    L6:
	z.sql_o.sql_close(z.ROLLBACK, 1); //   DB ERROR CLEAR
    } // main

    public void on_load(Object i_o, System.EventArgs i_e)
    {
	z = new ic_z(this, i_form_o);

	sw_load_b = true;

	z.program_list_o = new ic_program_list(z);

	timer_o.Elapsed += new ElapsedEventHandler(on_timer); //   TIMEOUT PROCESS
	timer_udp_o.Elapsed += new ElapsedEventHandler(on_timer_udp); //   TIMEOUT PROCESS

	ybar_o = new ic_ybar(); //   YBAR PROCESS SET
	xbar_o = new ic_xbar(); //   XBAR PROCESS SET

	ybar_o.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
	xbar_o.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

	read_o = new ic_read(z);

	path_s = z.os_drive_s + z.DIR_S + "I" + z.DIR_S;
        z.path_s = path_s + "TMP"; //   BECAUSE FILED (130 BEFORE DIR_S(.))

	z.listbox_o = new ic_listbox(z); //   LISTBOX PROCESS SET

	int a_i;

	if (1 < i_arg_sx.Length && 2 == i_arg_sx[0].Length)
	{   //   IN SERVER MODE
	    z.lang_s = i_arg_sx[0].ToUpper();

        } // if (1 < i_arg_sx.Length && 2 == i_arg_sx[0].Length);
        else
	{ //   NORMAL/MENU MODE
	    z.program_c = 'F'; //   FILE MODE

	    z.server_name_s = Environment.MachineName.ToUpper();

	    if (0 < i_arg_sx.Length)
	    {
		a_i = i_arg_sx[0].LastIndexOf('.');

		if (-1 == a_i)
		    a_i = i_arg_sx[0].Length;

		if (2 < a_i && '_' == i_arg_sx[0][a_i - 3])
		    z.lang_s = i_arg_sx[0].Substring(a_i - 2, 2).ToUpper();

		if (i_arg_sx[0].ToUpper().StartsWith("TRACE_"))
		    z.sw_trace_s = "1";
	    } // if (0 < i_arg_sx.Length);
	} // if (1 < i_arg_sx.Length && 2 == i_arg_sx[0].Length);

	if (z.lang(path_s) == false)
	    z.sw_err = z.SW_ABORT;

	z.program_o.msg_data_o.font_o = new System.Drawing.Font(z.font_org_s, z.font_org_i);
	z.program_o.msg_data_o.font_s = z.font_org_s;

	z.graphics_o = CreateGraphics(); //   HANDLE OBTAIN

	z.x_font = (int)z.graphics_o.MeasureString("XXXXXXXXXX", z.font_o).Width / 10; //   X FONT SIZE
	z.y_font = z.font_o.Height + 2; //   Y FONT SIZE

	//   DISPLAY SIZE
	z.form_x_desktop = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width / z.x_font - 10;

	if (z.X_MAX > z.form_x_desktop)
	    z.form_x_desktop = z.X_MAX;

	z.form_y_desktop = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height / z.y_font - 3;

	if (z.Y_MAX > z.form_y_desktop)
	    z.form_y_desktop = z.Y_MAX;

	z.form_o.ClientSize = new System.Drawing.Size(z.x_font * (z.X_MAX + 1), z.y_font * (z.Y_MAX - 1));

	ybar_o.Scroll += new ScrollEventHandler(ybar); //   YBAR EVENT SET
	xbar_o.Scroll += new ScrollEventHandler(xbar); //   XBAR EVENT SET

	MouseDown += new MouseEventHandler(mouse_down); //   MOUSE DOWN try to get the focus
	MouseMove += new MouseEventHandler(mouse_move); //   MOUSE MOVED
	MouseUp += new MouseEventHandler(mouse_up); //   MOUSE UP try to select

	MouseWheel += new MouseEventHandler(mouse_wheel); //   MOUSE WHEEL

	int i_j = 0;
	string s_i = string.Empty;

        PreviewKeyDown += new PreviewKeyDownEventHandler(key_down); //   KEYBOARD(SPECIAL)
	KeyPress += new KeyPressEventHandler(key_press); //   KEYBOARD(CHARACTER)

	if (z.SW_OFF != z.sw_err)
	    goto L2;

	z.common_counter();
	z.common_a.Add(new ic_data("!", z));

	if ('F' == z.program_c) //   FILE MODE
	{
	    string s_arg = 0 < i_arg_sx.Length ? i_arg_sx[0] : "I.TXT";

	    if (program(s_arg) == false) //   PROGRAM FILE READ
		goto L0;
	} // if ('F' == z.program_c);

	for (a_i = 1; a_i < i_arg_sx.Length; a_i++)
	{
	    if ('F' != z.program_c)
	    {
                //    INPUT PARAMETER /////////////
                if (1 == a_i)
		{
		    z.exe_param_s = i_arg_sx[1].ToUpper();

		    z.parameter_sx = i_arg_sx[1].ToUpper().Split('/');

		    if (0 < z.parameter_sx.Length && false == z.to_int(ref z.timeout_connect, z.parameter_sx[0], '+'))
			z.timeout_connect = 30; //  COULD NOT CONVERT NUMERIC (DEFAULT CONNECTOPN TIMEOUT)

		    if (1 < z.parameter_sx.Length && false == z.to_int(ref z.timeout_sql, z.parameter_sx[1], '+'))
                        z.timeout_sql = 600; //  COULD NOT CONVERT NUMERIC (DEFAULT SQL TIMEOUT)

		    if (2 < z.parameter_sx.Length && "TRACE" == z.parameter_sx[2])
			z.sw_trace_s = "1";

		    continue;
		} // if (i_arg == 1);

		//    OPTION PARAMETER ////////////////
		if (2 == a_i)
		{
		    if (2 < i_arg_sx[a_i].Length && ".I" != i_arg_sx[a_i].Substring(i_arg_sx[a_i].Length - 2).ToUpper())
		    {
			if ("I_SERVER" + z.DIR_S + "SET_I.TXT" == i_arg_sx[a_i].ToUpper() && 0 == z.sw_setup)
			    z.sw_setup = -1; //   SETUP MODE (test or real)

			z.program_c = 'F'; //   FILE MODE

			z.server_name_s = Environment.MachineName.ToUpper();

			if (program(i_arg_sx[a_i]) == false) //   PROGRAM FILE READ
			    goto L0;

			continue;
		    }
		    else
			//   ZZZZ_ARG, ZZZZ_SYSTEM, ZZZZ_CONFIG
			if (z.option(path_s + "BIN" + z.DIR_S, i_arg_sx[a_i]) == false)
			goto L2;

		    continue;
		} // if (2 == a_i);

		//    MENU  PARAMETER /////////////////
		if (3 == a_i)
		{
		    if (0 < i_arg_sx[a_i].Length)
		    { //   MENU NAME
			if (3 < i_arg_sx[a_i].Length)
			    z.menu0_s = i_arg_sx[a_i].Substring(0, 4).ToUpper();
			else if (3 == i_arg_sx[a_i].Length)
			    z.menu0_s = "Z" + i_arg_sx[a_i].ToUpper();
			else if (2 == i_arg_sx[a_i].Length)
			    z.menu0_s = "ZZ" + i_arg_sx[a_i].ToUpper();
			else if (1 == i_arg_sx[a_i].Length)
			    z.menu0_s = "ZZZ" + i_arg_sx[a_i].ToUpper();

			if ('A' > z.menu0_s[0] || 'Z' < z.menu0_s[0])
			{
			    z.err_s = "menu0(" + z.menu0_s + ")";
			    goto L2;
			} // if ('A' > ...
		    } // if (0 < i_arg_sx[a_i].Length);

		    if (5 < i_arg_sx[a_i].Length)
		    {
			z.menu1_s = i_arg_sx[a_i].Substring(4, 2);

			if ('0' > z.menu1_s[0] || '4' < z.menu1_s[0]
			    || '0' > z.menu1_s[1] || '9' < z.menu1_s[1]
			    || ('4' == z.menu1_s[0] && '0' != z.menu1_s[1]))
			{
			    z.err_s = "menu1(" + z.menu1_s + ")";
			    goto L2;
			} // if ('0' > ...
		    } // if (5 < i_arg_sx[a_i].Length);

		    if (7 < i_arg_sx[a_i].Length)
		    {
			z.menu2_s = i_arg_sx[a_i].Substring(6, 2);

			if ('0' > z.menu2_s[0] || '4' < z.menu2_s[0]
			    || '0' > z.menu2_s[1] || '9' < z.menu2_s[1]
			    || ('4' == z.menu2_s[0] && '0' != z.menu2_s[1]))
			{
			    z.err_s = "menu2(" + z.menu2_s + ")";
			    goto L2;
			} // if ('0' > ...
		    } // if (7 < i_arg_sx[a_i].Length);

		    if (9 < i_arg_sx[a_i].Length)
		    {
			z.menu3_s = i_arg_sx[a_i].Substring(8, 2);

			if ('0' > z.menu3_s[0] || '4' < z.menu3_s[0]
			    || '0' > z.menu3_s[1] || '9' < z.menu3_s[1]
			    || ('4' == z.menu3_s[0] && '0' != z.menu3_s[1]))
			{
			    z.err_s = "menu3(" + z.menu3_s + ")";
			    goto L2;
			} // if ('0' > ...
		    } // if (9 < i_arg_sx[a_i].Length);

		    z.job_s = z.menu0_s + z.menu1_s + z.menu2_s + z.menu3_s;
		    continue;
		} // if (3 == a_i);

		//    SLEEP/TEST/TRACE PARAMETER ///////////
		if (4 == a_i)
		{
		    string s_arg = i_arg_sx[a_i].ToUpper();

		    //   TEST(TEST,TEST/TRACE)
		    if (s_arg.StartsWith("TEST"))
			z.test_s = z.real_test_s = "TEST";

		    //   TRACE(SERVER or CLIENT or real)
		    if (s_arg.EndsWith("TRACE"))
			z.sw_trace_s = "1";

		    continue;
		} // if (4 == a_i);
	    } // if ('F' != z.program_c);

	    if ((-1 != i_arg_sx[a_i].IndexOf('=')) || 'F' != z.program_c)
	    {
		string s_data = string.Empty;
		s_i = string.Empty;

		z.name_value(ref s_data, ref s_i, i_arg_sx[a_i]);

		if ("ZZZZ_ARG_PASS" == s_data) //   OLD PASS
		{
		    string s_time = z.datetime(DateTime.Now, 0).Substring(0, 14);

		    z.pass_date_s = s_time.Substring(0, 8);
		    s_time = s_time.Substring(8);

		    for (int a_j = 0; a_j < 10; a_j++)
		    { //   CHECK TIMEOUT
			if (ic_password.pwd15(z.permission_s + i_j, z.setup_s, ic_password.pwd15(z.computer_s, z.system_s, z.person_s + z.pass_date_s + s_time) + i_arg_sx[3]) == s_i)
			{ //   SECURITY ON
			    z.sw_security = i_j;
			    z.program_o.display(z.person_name_s, 1, 1, 16, 'N');
			    break;
			} // if (ic_password.pwd15(z.permission_s + i_j, z.setup_s, ...

			s_time = z.before_one_sec(s_time);
		    } // for (int a_j = 0; a_j < 10; a_j++);
		} // if ("ZZZZ_ARG_PASS" == s_data);
		else
		{
		    if ("ZZZZ_ARG_PERSON" == s_data)
		    { // person person_name permisiion no security => security from person file
			((ic_data)z.security_a[z.program_o.PERSON]).data_s = z.person_s = s_i;
		    } // if ("ZZZZ_ARG_PERSON" == s_data);
		    else if ("ZZZZ_ARG_PERSON_NAME" == s_data)
		    {
			z.person_name_s = s_i;
		    } // if ("ZZZZ_ARG_PERSON_NAME" == s_data);
		    else if ("ZZZZ_ARG_PERMISSION" == s_data)
		    {
			z.permission_s = s_i;
		    } // if ("ZZZZ_ARG_PERMISSION" == s_data);
		    else if ("ZZZZ_ARG_ADMIN" == s_data)
		    { //  YEAR CHANGE MODE
			if ("5" == s_i)
			    i_j = z.SECURITY_ADMIN;
			else
			    i_j = z.SECURITY_ON;
		    } // if ("ZZZZ_ARG_ADMIN" == s_data);

		    z.common_set(s_data, s_i);
		} // if ("ZZZZ_ARG_PASS" == s_data) .. else;
	    } // if (-1 != i_arg_sx[a_i].IndexOf('=') || 'F' != z.program_c);
	    else
	    { //   OLD PROGRAM NAME (I6OPT 107) OR BEFORE VERSION **010131
		if (program(i_arg_sx[a_i]) == false) //   PROGRAM FILE READ
		    goto L0;
	    } // else if (-1 != i_arg_sx[a_i].IndexOf('=')); 
	} // for (int a_i = 1; a_i < i_arg_sx.Length; a_i++);

	if (z.change_dir(z.path_s) != 0) //   BECAUSE FILED (130 BEFORE DIR_S(.))
	    goto L2;

	context_menu(); //   CONTEXT MENU SET

	if ("00" != z.job_s.Substring(8, 2)) //   SUB MENU(ZZZZJOB???? OR n*JOB????)
	{
	    z.program_c = 'J'; //   JOB MODE

	    z.sw_exe = 9; //   NOT SET LANGEGE STRING

	    if (read_etc() == false) //   ETC FILE READ
		goto L2;
	} // if ("00" != z.job_s.Substring(8, 2));

	if ('F' != z.program_c)
	{
	    if (z.window_begin() == false) //   WINDOW BEGIN
		goto L0;

	    if ('J' != z.program_c && z.init_fix() == false) //   FIXED FILE READ(ADD/CONDITIONAL)
		goto L2;

	    if (z.read_program() == false) //   PROGRAM FILE READ
		goto L2;
	} // if ('F' != z.program_c);

	main(Keys.None, false, -1);

	return;

    L0:
	caret_set(); //   SET CARET

	return;

    L2:
	z.sw_err = z.SW_ABORT;
	z.sw_program = -9;

	fin();
    } // on_load

    public bool read_etc() //   ETC FILE READ
    {
	int i_i = 0;
	int i_j = 0;
	ic_data o_data_o = new ic_data();

	if (z.init_sw() == false)
	    return (false);

	if (z.init_fix() == false)
	    return (false);

	if (z.program_o.find_name(ref i_i, ref o_data_o, "ZZZZ_VERSION1", z.fix_a) == false)
	{
	    z.err_s = "@ZZZZ_VERSION1 NOT FOUND";
	    return (false);
	}

	if (z.to_int(ref i_j, o_data_o.data_s, '+') == false)
	{
	    z.err_s = "@ZZZZ_VERSION1 NOT NUMERIC";
	    return (false);
	}

	if (i_j != ic_version.version1)
	{
	    z.err_s = "@ZZZZ_VERSION1(" + i_j + ") != " + ic_version.version1 + " UNMATCH";
	    return (false);
	}
	else if ("ZZZZ010511" != z.job_s && "ZZZZ010531" != z.job_s && "ZZZZ010121" != z.job_s
	    && "ZZZZ010137" != z.job_s && false == z.job_s.EndsWith("00"))
	{ //   NOT COPY,LAYOUT
	    if (z.program_o.find_name(ref i_i, ref o_data_o, "ZZZZ_VERSION2", z.fix_a) == false)
	    {
		z.err_s = "@ZZZZ_VERSION2 NOT FOUND(ZZZZ010517,ZZZZ010537 SKIP)";
		return (false);
	    }

	    if (z.to_int(ref i_j, o_data_o.data_s, '+') == false)
	    {
		z.err_s = "@ZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
		return (false);
	    }

	    if (i_j > ic_version.version2)
	    {
		z.err_s = "@ZZZZ_VERSION2(" + i_j + ") > " + ic_version.version2 + " UNMATCH(RUN ZZZZ010511)";
		return (false);
	    } // if (i_j > ic_version.version2);
	} // else if ("ZZZZ010511" != z.job_s && ...

	return (true);
    } // read_etc

    public void scroll() //   SCROLL CHECK EACH KEYDOWN (CALLED EACH CHARACTERRS DISPLAY)
    {
	int i_i = 0;
	int sw = 0;

	if (null == z.program_o || (false == z.equal(z.program_o.now_kind_s, "DATA", "START")))
	    return;

	if (1 == z.program_o.sw_y_scroll) //   YBAR(UP/DOWN)
	{
	    i_i = z.program_o.keyboard_o.caret_line() - z.program_o.scroll_y_line_top;

	    if (0 > i_i)
		i_i = 0;

	    if (z.program_o.scroll_y_offset > i_i) //   PAGE UP CHECK
		goto L0;

	    i_i = z.program_o.keyboard_o.caret_line() - z.program_o.form_y_max + 1;

	    if (z.program_o.scroll_y_offset < i_i) //   PAGE DOWN CHECK
		goto L0;
	}
	goto L1;

    L0:
	sw = 1; //   PAINT RESERVE PROCESSING

	z.program_o.record_start_cnt = ybar_o.Value = z.program_o.scroll_y_offset = i_i; //   SCROLL(DOWN,PAGE DOWN)

    L1:
	if (1 == z.program_o.sw_x_scroll) //   XBAR(RIGHT/LEFT)
	{
	    i_i = z.program_o.keyboard_o.caret_column() - 1; //   1_ORIGIN TO 0_ORINGIN

	    if (z.program_o.scroll_x_offset > i_i) //   PAGE LEFT CHECK
		goto L2;

	    i_i = z.program_o.keyboard_o.caret_column_end() - 1;

	    if (z.program_o.scroll_x_offset + z.program_o.form_x_max < i_i) //   PAGE RIGHT CHECK
	    {
		i_i = z.program_o.keyboard_o.caret_column_end() - 1 - z.program_o.form_x_max;
		goto L2;
	    } // if (z.program_o.scroll_x_offset + z.program_o.form_x_max < i_i);
	}
	goto L3;

    L2:
	if ("START" == z.program_o.now_kind_s)
	    i_i = 0; //   ZERO COLUMN

	sw = 1; //   PAINT RESERVE PROCESSING

	xbar_o.Value = z.program_o.scroll_x_offset = i_i; //   SCROLL(RIGHT,PAGE RIGHT)

    L3:
	if (1 == sw)
	    z.program_o.paint_list_o.on_paint(z);
    } // scroll

    private void key_press(Object i_o, KeyPressEventArgs i_e) //   KEYBOARD(CHARACTER)
    {
	if (0 == z.sw_keyboard)
	    return;

	if (true == control_b) //   CTRL KEY
	{ //   CONFLICT KEYDOWN & KEYPRESS ///////
	    if (0x160016 == i_e.KeyChar.GetHashCode()) //   CTRL+V
		paste();
	    else if (0x7f007f == i_e.KeyChar.GetHashCode())
		goto L1; //   CONFLICT POSSIBLE IN SQL ONLY
	    else if (0x10001 == i_e.KeyChar.GetHashCode()) //   CTRL+A
		copy(); //   COPY(ALL)
	    else if (0x100010 == i_e.KeyChar.GetHashCode()) //   CTRL+P
		print(); //   PRINT
	    else if (0x30003 == i_e.KeyChar.GetHashCode()) //   CTRL+C
		z.program_o.keyboard_o.ctrl_c();
	    else
		goto L1; //   CONFLICT KEYDOWN & KEYPRESS ///////

	    goto L0;
	} // if (true == control_b);

        key_press(i_e.KeyChar); //   CHARACTER
	i_e.Handled = true; //   KEYDOWN NOT PROCESS

	try
	{
	    if (1 == z.program_o.keyboard_o.sw_surrogate)
		return;
	}
	catch (Exception)
	{
	}

	scroll();

      L0:
	caret_set();
      L1: ;
    } // key_press

    void key_press(char i_c) //   KEYBOARD(CHARACTER)
    {
	//   UBUNTU SNAP KEYDOWN AND KEYPRESS
	if (z.equal(i_c, '\r', '\t', '\b', '\u001b'))
	    return;

	int i_sw = z.program_o.keyboard_o.key_press(i_c);

	if (1 == z.program_o.keyboard_o.sw_surrogate)
	    return;

	if (0 != z.listbox_o.sw && false == z.listbox_o.position() && 0 == z.sw_keyboard) //   LIST BOX PROCESS
	{
	    z.sw_on_keyboard = 1; //   IME ON FORCE (BECAUSE NOT ALL INPUT, IME ON FORCE)

	    z.program_o.keyboard_o.caret(); //   SET CARET

	    return;
	} // if (0 != z.listbox_o.sw && false == z.listbox_o.position() && 0 == z.sw_keyboard);

	if (0 == i_sw) //   IME OFF AND IME NOT CONVERTING
	    key_press();
    } // key_press

    public void key_press() //   KEYPRESS KEY SPECIAL CONVERT (IME OFF/ON)
    {
	main(("START" == z.program_o.now_kind_s || "SET" == z.program_o.now_kind_s && 0 == z.program_o.now_cnt ? Keys.None : Keys.Tab), false, 1);
    } // key_press

    private void key_down(Object i_o, PreviewKeyDownEventArgs i_e) //   KEYBOARD(SPECIAL)
    {
	if (0 == z.sw_keyboard)
	{
	    z.beep();

	    return;
	} // if (0 == z.sw_keyboard);

	z.sw_keyboard = 2; //   DISABLED CHECK UBUNTU20

	z.program_o.keyboard_o.caret(0); //   CARET NONE

        control_b = i_e.Control;

	key_down(i_e.KeyCode, i_e.Shift, control_b, i_e.Alt);

	caret_set();
    } // key_down

    void key_down_single(Keys i_keys_o, bool i_shift_b, bool i_control_b, bool i_alt_b)
    {
	if (InvokeRequired)
	{
	    Invoke(new MethodInvoker(delegate { key_down_single(i_keys_o, i_shift_b, i_control_b, i_alt_b); }));
	    return;
	}
	for (;;)
	{
	    if (true == sw_key_down_single_b)
		Thread.Sleep(1000);
	    else
		break;
	} // for (;;);

	sw_key_down_single_b = true;

	key_down(i_keys_o, i_shift_b, i_control_b, i_alt_b);

	sw_key_down_single_b = false;
    } // key_down_single

    void key_down(Keys i_keys_o, bool i_shift_b, bool i_control_b, bool i_alt_b)
    {
	bool b = false;

	switch (i_keys_o)
	{
	    case Keys.Escape:

		if (true == z.program_o.sw_esc_b || ("DATA" == z.program_o.now_kind_s && "INPUT" == z.program_o.program_s))
		    break; //   ESC KEY CORRECT (SET.MESSAGE(WAIT,ABEND),INPUT=WAIT)

		z.beep();

		return;
	    case Keys.Down:

		if ("DATA" == z.program_o.now_kind_s && z.program_o.now_o.mark2_c == '/')
		    return; //   OBSOLETE=/ BUT NO ENTRY

		if ("START" != z.program_o.now_kind_s)
		    b = true; //   RECALL = WITHOUT LIST BOX PROCESS ONLY
		break;
	    case Keys.Up:
	    case Keys.Left:
	    case Keys.Right:
		break;
	    case Keys.Insert:

		if (i_shift_b)
		{
		    this.paste(); //   PASTE
		    return;
		}

		break;
	    case Keys.Delete:

		if (i_shift_b)
		    i_keys_o = Keys.Back;

		break;
	    case Keys.Next: //  PAGE DOWN
		b = true; //   RECALL = WITHOUT LIST BOX PROCESS ONLY
		break;
	    case Keys.Prior: //  PAGE UP
		b = true; //   RECALL = WITHOUT LIST BOX PROCESS ONLY
		break;
	    case Keys.Home:
	    case Keys.End:
		break;
	    case Keys.F1:
		help();
		return;
	    case Keys.F2:
		menu();
		return;
	    case Keys.F3:
		prog();
		return;
	    case Keys.F4:

		if (i_alt_b)
		    return; //   INVALID F4

		job();
		return;
	    case Keys.F5:

		if (i_shift_b)
		    z.program_o.scroll_y_line_up(2);
		else
		    z.program_o.scroll_y_page_up(2);

		if (z.SW_ABORT == z.sw_err)
		    fin();

		return;
	    case Keys.F6:

		if (i_shift_b)
		    z.program_o.scroll_y_line_down(2);
		else
		    z.program_o.scroll_y_page_down(2);

		if (z.SW_ABORT == z.sw_err)
		    fin();

		return;
	    case Keys.F7:

		if (i_shift_b)
		    z.program_o.scroll_x_line_up();
		else
		    z.program_o.scroll_x_page_up();

		return;
	    case Keys.F8:

		if (i_shift_b)
		    z.program_o.scroll_x_line_down();
		else
		    z.program_o.scroll_x_page_down();

		return;
	    case Keys.Back: //   KEYBOARD BACKSPACE
		break;
	    case Keys.Tab:

		if (i_shift_b && "START" != z.program_o.now_kind_s) //   RESCONVERT KEY CONFLICT(SHIFT+TAB AND LEFT)
		    i_keys_o = Keys.Left;

		if ("START" != z.program_o.now_kind_s)
		    b = true; //   RECALL = WITHOUT LIST BOX PROCESS ONLY
		break;
	    case Keys.Return:
		b = true; //   RECALL = WITHOUT LIST BOX PROCESS ONLY
		break;
	    default:
		if (i_keys_o == Keys.None)
		    break;

		return; //   INVALID KEYDOWN
	} // switch (i_keys_o);

	if (true == b)
	{
	    if (0 != z.listbox_o.sw && false == z.listbox_o.key_down(i_keys_o)) //   LIST BOX PROCESS
		return;
	} // if (true == b);

	if (0 != z.program_o.keyboard_o.key_down(i_keys_o, i_shift_b, i_control_b)) //   MOVE RECALL
	{
	    if (0 != z.listbox_o.sw)
		z.listbox_o.position();

	    if (i_keys_o != Keys.Up)
		return;
	} // if (0 != z.program_o.keyboard_o.key_down(i_keys_o, i_shift_b, i_control_b)); //   MOVE RECALL

	main(i_keys_o, i_shift_b, 1); //   KEY DISPOSE
	scroll(); //   SCROLL
    } // key_down

    void err() //   ERROR MESSAGE
    {
	if (string.Empty != z.db_error_s)
	{
	    z.trace(1, "(DB_ERROR):" + z.db_error_s);

	    z.trace(1, "(SQL_ERROR):" + z.sql_s);
	} // if (string.Empty != z.db_error_s);

	z.trace(1, "(ERROR):" + z.err_s + " " + z.err2_s + " " + z.err3_s);

	if (true == sw_err_msg_b) //   IME ON/OFF DOUBLE DISPRAY PREVENT
	    return;

	sw_err_msg_b = true;

	if (z.err_s.Length > 512)
	    z.err_s = z.set_form_length(z.err_s, 512);

	if (z.err2_s.Length > 128)
	    z.err2_s = z.set_form_length(z.err2_s, 128);

	if (z.err3_s.Length > 128)
	    z.err3_s = z.set_form_length(z.err3_s, 128);

	timer(0);

	if ("REAL" == z.test_s && "ZZZZ000000" != z.job_s)
	    z.error_log(z.err_s + " " + z.err2_s + " " + z.err3_s);

	while (DialogResult.OK != System.Windows.Forms.MessageBox.Show(z.err_s + Environment.NewLine + z.err2_s + Environment.NewLine + z.err3_s, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2));

	z.err_s = z.err2_s = z.err3_s = string.Empty;

	sw_err_msg_b = false; //   IME ON/OFF DOUBLE DISPRAY PREVENT

	z.sw_mouse = 2;

	z.sw_err = z.SW_OFF;
    } // err

    void help() //   HELP(MENU)
    {
	if ('F' != z.program_c)
	{
	    z.process_i("ZZZZ010101", "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB=" + z.job_s + " ", "REAL");
	}
    } // help

    void menu() //   MENU
    {
	if ('F' != z.program_c)
	    z.process_i(z.job_s.Substring(0, 8), string.Empty, "REAL");
    } // menu

    void prog() //   PROGRAM
    {
	if ('F' != z.program_c)
	{
	    z.process_i("ZZZZ010201", "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB=" + z.job_s + " ", "REAL");
	}
    } // prog

    void job() //   JOB MENU
    {
	if ('F' != z.program_c)
	    z.process_i("ZZZZ010111", string.Empty, "REAL");
    } // job

    void copy() //   COPY
    {
	int i_i = 1;
	int i_j = 1;

	string s_data = z.text_s + Environment.NewLine;

	for (int i_k = 0; i_k < z.program_o.paint_list_o.paint_a.Count; i_k++)
	{
	    ic_paint o_paint = (ic_paint)z.program_o.paint_list_o.paint_a[i_k];

	    if (o_paint.y > i_i) //   NEW LINE
	    {
		for (; o_paint.y > i_i; i_i++)
		{
		    s_data += Environment.NewLine;
		} // for (; o_paint.y > i_i; i_i++);

		i_j = 1;
	    } // if (o_paint.y > i_i);

	    if (o_paint.x > i_j) //   PADDING
		s_data += string.Empty.PadRight(o_paint.x - i_j);

	    i_j = o_paint.x;

	    s_data += o_paint.data_s;

	    i_j += z.form_length(o_paint.data_s);
	}

	Clipboard.SetDataObject(s_data + Environment.NewLine, true);
    } // copy

    void paste() //   PASTE
    {
	IDataObject o_idataobject = Clipboard.GetDataObject();

	if (!o_idataobject.GetDataPresent(DataFormats.UnicodeText))
	    return;

	if (0 != z.sw_keyboard)
	    z.program_o.keyboard_o.auto(0, (string)o_idataobject.GetData(DataFormats.UnicodeText));

	if (0 == z.sw_keyboard) //   AUTO NOT (KEYBOARD OFF OR KEYBOARD BUFFER OVER)
	    key_press(); //   KEYPRESS KEY SPECIAL CONVERT (IME OFF/ON)
    } // paste

    void print(Object i_o, System.Drawing.Printing.PrintPageEventArgs i_e)
    {
	//    CHARACTER SIZE AUTO SET (DEPEND ON PAGE)
	float f_x = (float)i_e.MarginBounds.Width / (float)z.program_o.form_x_max;
	float f_y = (float)i_e.MarginBounds.Height / 2 / z.program_o.form_y_max;
	float f = (f_x < f_y) ? (float)f_x : (float)f_y;

	System.Drawing.Font o_font = new System.Drawing.Font(z.font_org_s, f);

	try
	{
	    i_e.Graphics.FillRectangle(z.brush_ox[z.BACKCOLOR], i_e.MarginBounds.Left, i_e.MarginBounds.Top, f * z.program_o.form_x_max, f * 2 * z.program_o.form_y_max);
	} // try;
	catch (Exception)
	{
	} // try;

	z.program_o.paint_list_o.on_paint(z, i_e.Graphics, 1, (int)f, (int)f * 2, o_font, i_e.MarginBounds.Left, i_e.MarginBounds.Top + (int)f * 2,
		    i_e.MarginBounds.Left + f * z.program_o.form_x_max);

	//    DISPLAY TITLE
	z.draw_string(i_e.Graphics, (int)f, z.text_s, o_font, Brushes.Black, i_e.MarginBounds.Left, i_e.MarginBounds.Top);
    } // print

    void mouse_wheel(Object i_o, System.Windows.Forms.MouseEventArgs i_e) //   MOUSE ROLL
    {
	if (0 < i_e.Delta)
	    z.program_o.scroll_y_line_up(2);
	else
	    z.program_o.scroll_y_line_down(2);

	caret_set();
    } // mouse_wheel

    int y_mouse(int i_y) //   MOUSE POINT Y
    {
	int i_i = (i_y / z.y_font) + 1; //    0_ORINGIN TO 1_ORIGIN

	if (1 > i_i)
	    i_i = 1;

	return (i_i);
    } // y_mouse

    int x_mouse(int i_x) //   MOUSE POINT X
    {
	int i_i = (i_x + (z.x_font / 2)) / z.x_font; //    0_ORINGIN TO 1_ORIGIN

	if (1 > i_i)
	    i_i = 1;

	return (i_i);
    } // x_mouse

    void mouse_down(Object i_o, System.Windows.Forms.MouseEventArgs i_e) //   MOUSE DOWN/UP
    {
	//   GET FOCUS AND NOT ENT (PREVIOUS SPECIAL KEY INPUT)
	x_mouse_down = x_mouse(i_e.X);
	y_mouse_down = y_mouse(i_e.Y);

	if (z.FOCUS_ON_TO_ON > z.sw_focus)
	{ //   NOT CURRENT FOCUS
	    z.sw_focus = z.FOCUS_ON_TO_ON;

	    if (0 != z.sw_keyboard)
		z.program_o.keyboard_o.caret(); //   SET CARET
	} // if (z.FOCUS_ON_TO_ON > z.sw_focus);
	else
	{
	    if (System.Windows.Forms.MouseButtons.Left != i_e.Button)
		return;

	    z.sw_mouse = 1; //   LEFT BUTTON
	} // if (z.FOCUS_ON_TO_ON > z.sw_focus) .. else;
    } // mouse_down

    void mouse_move(Object i_o, System.Windows.Forms.MouseEventArgs i_e)
    { //   MOUSE MOVE (SELECT)
	if (System.Windows.Forms.MouseButtons.Left != i_e.Button)
	    return;

	if (z.equal(z.sw_mouse, 0, 1) && x_mouse_down != x_mouse(i_e.X))
	    z.sw_mouse = 2;

	//   INTERAL SELECT (mouse_copy)
	if (2 == z.sw_mouse && x_mouse_down < x_mouse(i_e.X))
	{
	    if (z.mouse_paint_o != null)
	    {
		z.mouse_paint_o.on_paint(z); //   ERASE PREVIOUS MOUSE INTERNAL SELECT
		z.mouse_paint_o = null;
	    } // if (z.mouse_paint_o != null);

	    y_offset = z.program_o.offset_y(y_mouse_down, x_mouse_down); //   OFFSET LINE Y COUNT
	    x_offset = z.program_o.offset_x(y_mouse_down); //   OFFSET COLUMN X COUNT

	    for (int i_i = 0; i_i < z.program_o.paint_list_o.paint_a.Count; i_i++)
	    {
		z.mouse_paint_o = (ic_paint)z.program_o.paint_list_o.paint_a[i_i];

		if (z.mouse_paint_o.y - y_offset > y_mouse_down)
		    break;

		if (z.mouse_paint_o.y - y_offset == y_mouse_down && z.mouse_paint_o.x - x_offset <= x_mouse_down && z.mouse_paint_o.x + z.mouse_paint_o.length - x_offset > x_mouse_down)
		{
		    z.sw_mouse = 3; //   INTERNAL SELECT

		    int i_j = x_mouse_down - z.mouse_paint_o.x + x_offset;

		    x_mouse_down -= z.form_position_code(z.mouse_paint_o.data_s, i_j);

		    i_j = x_mouse_down - z.mouse_paint_o.x + x_offset;

		    x_mouse_stop = x_mouse_start = z.form_position(z.mouse_paint_o.data_s, i_j);
		    break;
		} // if (z.mouse_paint_o.y - y_offset == y_mouse_down && z.mouse_paint_o.x - x_offset <= x_mouse_down && ...
	    } // for (int i_i = 0; i_i < z.program_o.paint_list_o.paint_a.Count; i_i++);
	} // if (2 == z.sw_mouse && x_mouse_down < x_mouse(i_e.X));

	if (3 == z.sw_mouse)
	    mouse_copy(x_mouse(i_e.X)); //   INTERAL SELECT
    } // mouse_move

    void mouse_copy(int i_x)
    { //   INTERAL SELECT (mouse_copy)
	if (null == z.mouse_paint_o)
	    return;

	y_offset = z.program_o.offset_y(y_mouse_down, x_mouse_down); //   OFFSET LINE Y COUNT
	x_offset = z.program_o.offset_x(y_mouse_down); //   OFFSET COLUMN X COUNT

	//   DO NOT BEYOND PAINT
	int i_j = z.mouse_paint_o.x + z.mouse_paint_o.length - x_offset;

	if (i_j < i_x)
	    i_x = i_j;

	i_j = i_x - z.mouse_paint_o.x + x_offset;

	i_x += z.form_position_code(z.mouse_paint_o.data_s, i_j);

	if (x_mouse_stop < i_x)
	    x_mouse_stop = i_x;

	//   POSITION PARAMETER
	int i_l, i_m;
	i_l = i_m = (x_mouse_down - 1) * z.x_font; //   GDI+ 1 ORIGIN TO 0 ORIGIN
	int i_n = ((x_mouse_stop - x_mouse_down) * z.x_font);
	i_m += z.x_font / 2 - 1;
	int i_o = (y_mouse_down - 1) * z.y_font; //   GDI+ 1 ORIGIN TO 0 ORIGIN
	int i_p = z.y_font - 1; //   WIDTH

	//   TEXT PARAMETER
	int i_position = z.form_position(z.mouse_paint_o.data_s, x_mouse_stop - z.mouse_paint_o.x + x_offset);

	if (i_position <= x_mouse_start)
	    return;

	string s_data = z.mouse_paint_o.data_s.Substring(x_mouse_start, i_position - x_mouse_start);

	try
	{
	    //   POSITION
	    z.graphics_o.FillRectangle(z.brush('D'), i_m - 1, i_o - 1, i_n, i_p);

	    //   TEXT
	    z.text_renderer(z.graphics_o, s_data, z.mouse_paint_o.font_o, Color.Black, i_l, i_o, i_n + 2, i_p); //   FONT WIDTH/HEIGHT
	} // try;
	catch (Exception)
	{
	    return;
	} // try;

	try
	{
	    Clipboard.SetDataObject(s_data, true);
	} // try;
	catch (Exception)
	{
	} // catch (Exception);
    } // mouse_copy

    void mouse_up(Object i_o, System.Windows.Forms.MouseEventArgs i_e)
    { //   MOUSE UP
	if (System.Windows.Forms.MouseButtons.Left != i_e.Button)
	    goto L1;

	if (3 == z.sw_mouse) //   INTERNAL SELECT
	{
	    z.sw_mouse = 0; //   MOUSE CONTROL NOMAL/WAIT

	    mouse_copy(x_mouse(i_e.X)); //   INTERNAL SELECT

	    return;
	} // if (3 == z.sw_mouse);

	if (2 == z.sw_mouse) //   SELECT
	{
	    z.sw_mouse = 0; //   MOUSE CONTROL NOMAL/WAIT

	    return; //   NOT MOVE CARET,CURSOR
	} // if (2 == z.sw_mouse);

	if (0 == z.sw_keyboard)
	{ //   RESET MOUSE RESERVE DOWN
	    z.sw_mouse = 0; //   MOUSE CONTROL NOMAL/WAIT
	    return;
	} // if (0 == z.sw_keyboard);

	y_offset = z.program_o.offset_y(y_mouse_down, x_mouse_down); //   OFFSET LINE Y COUNT
	x_offset = z.program_o.offset_x(y_mouse_down); //   OFFSET COLUMN X COUNT

	if (1 != z.sw_mouse)
	    return;

	z.sw_mouse = 0; //   MOUSE CONTROL NOMAL/WAIT

	if (1 == y_mouse_down)
	{
	    key_down_single(Keys.Escape, false, false, false);
	    goto L1;
	} // if (1 == y_mouse_down);

	if (y_mouse_down == (z.program_o.keyboard_o.caret_line() - y_offset) && x_mouse_down == z.program_o.keyboard_o.caret_column_form() - x_offset) //   CARET POSITION
	{ //   CARET POINT TO PASTE
	    paste();
	    goto L1;
	} // if (y == z.program_o.keyboard_o.caret_line() - y_offset && x == z.program_o.keyboard_o.caret_column_form() - x_offset); //   CARET POSITION

	if (y_mouse_down == (z.program_o.keyboard_o.caret_line() - y_offset) && (x_mouse_down == z.program_o.keyboard_o.caret_column_form() - x_offset + 1 && 2 == z.program_o.keyboard_o.caret_length())) //   EXCLUDE 2 BYTE CHARACTER)
	{ //   CARET POINT TO PASTE
	    paste();
	    goto L1;
	} // if (y == z.program_o.keyboard_o.caret_line() - y_offset && (x == z.program_o.keyboard_o.caret_column_form() - x_offset + 1 && 2 == z.program_o.keyboard_o.caret_length())); //   EXCLUDE 2 BYTE CHARACTER)

	//   MOUSE POINT
	if ("START" == z.program_o.now_kind_s || "SET" == z.program_o.now_kind_s) //    LIST PAGE
	{
	    if (z.program_o.click_data_top == y_mouse_down) //   PAGE SCROLL
	    { //   PAGE UP
		z.program_o.scroll_y_page_up(1);
		goto L1;
	    } // if (z.program_o.click_data_top == y);

	    if (z.program_o.click_data_bottom == y_mouse_down) //   PAGE SCROLL
	    {
		if (("OUTPUT" == z.program_o.program_s && 0 != z.program_o.control_ix[z.program_o.C_0]) || ("INPUT" == z.program_o.program_s
		    && 0 != z.program_o.control_ix[z.program_o.C_2]))
		{
		    if (z.program_o.line_now + (z.program_o.page_now * z.program_o.form_max) + 1 > z.program_o.record_max) //   MAX CHECK
			goto L1;
		} // if (("OUTPUT" == z.program_o.program_s && 0 != ...

		//    PAGE DOWN
		z.program_o.scroll_y_page_down(1);
		goto L1;
	    } // if (z.program_o.click_data_bottom == y); //   PAGE SCROLL

	    line_cnt = y_mouse_down - z.program_o.line_start + 1 - (0 < z.program_o.form_start ? z.program_o.form_start : 0);

	    if (1 < z.program_o.line_offset)
		line_cnt = (line_cnt + z.program_o.line_offset - 1) / ((1 <= z.program_o.line_offset) ? z.program_o.line_offset : 1);

	    column_cnt = x_mouse_down / ((1 <= z.program_o.column_offset) ? z.program_o.column_offset : 1) + 1;

	    if (column_cnt > z.program_o.column_occurs)
		column_cnt = z.program_o.column_occurs;

	    cnt = line_cnt + ((column_cnt - 1) * z.program_o.line_occurs);

	    if (("OUTPUT" == z.program_o.program_s && 0 != z.program_o.control_ix[z.program_o.C_0]) || ("INPUT" == z.program_o.program_s && 0 != z.program_o.control_ix[z.program_o.C_2]))
	    {
		if (cnt + ((z.program_o.page_now - 1) * z.program_o.form_max) > z.program_o.record_max) //   MAX CHECK
		    goto L0;
	    } // if (("OUTPUT" == z.program_o.program_s && 0 != ...

	    if (line_cnt < 1 || line_cnt > z.program_o.line_occurs)
		goto L0;

	    z.program_o.click_line_cnt = line_cnt;
	    z.program_o.click_column_cnt = column_cnt;

	    if ("SET" == z.program_o.now_kind_s)
	    {
		if (z.program_o.set_input_start == z.program_o.now_cnt && ("OUTPUT" != z.program_o.program_s || 0 != z.program_o.control_ix[z.program_o.C_0]))
		{
		    key_down_single(Keys.Left, false, false, false); //   TITLE TO BLANK
		} // if (z.program_o.set_input_start == z.program_o.now_cnt && ...);
		else
		{
		    goto L1;
		} // if (z.program_o.set_input_start == z.program_o.now_cnt && ...) .. else;
	    } // if ("SET" == z.program_o.now_kind_s);
	    else
	    { //  LINE/COLUMN
		if (z.program_o.line_cnt == z.program_o.click_line_cnt && z.program_o.column_cnt == z.program_o.click_column_cnt)
		{ //   CHECKBOX==CLICK
		    if ("INPUT" == z.program_o.program_s && 0 != z.program_o.control_ix[z.program_o.C_0])
			goto L3; // U_RNO

		    goto L2; // X_LINO,X_RNO
		} // if (z.program_o.line_cnt == z.program_o.click_line_cnt && z.program_o.column_cnt == z.program_o.click_column_cnt);
	    } // if ("SET" == z.program_o.now_kind_s) .. else

	    z.program_o.sw_click_program_b = true;

	    key_down_single(Keys.None, false, false, false); //   GLID SET.TABLE

	L2:
	    if ("OUTPUT" != z.program_o.program_s)
		goto L0;

	L3:
	    key_press('0'); //   CHECKBOX==CLICK
	    goto L1;
	} // if ("START" == z.program_o.now_kind_s || "SET" == z.program_o.now_kind_s);

    L0: //    MENU PAGE
	//   OTHER MENU SKIP HELP MARK(MENU ONLY)
	if ("START" == z.program_o.now_kind_s && y_mouse_down > 1 && z.program_o.click_data_top > y_mouse_down) //   NOT MENU NOT HELP MARK
	    key_down_single(Keys.Left, false, false, false);
	else if ("SET" == z.program_o.now_kind_s && z.program_o.click_set_top <= y_mouse_down && z.program_o.click_set_bottom >= y_mouse_down)
	    mouse_move(z.program_o.set_a, i_e.X, 0, 0); //   PAGE = SET(TOROKU SELECT)
	else if ("DATA" == z.program_o.now_kind_s)
	    mouse_move(z.program_o.data_a, i_e.X, x_offset,
			y_offset + (("NOT" == z.program_o.program_s) ? 0 : 1) - (z.program_o.line_cnt - 1) * z.program_o.line_offset - 1 - z.program_o.scroll_y_line_top);

    L1:
	caret_set();

	if (z.SW_ABORT == z.sw_err)
	    fin();
    } // mouse_up

    void mouse_move(ArrayList i_a, int i_x, int i_x_offset, int i_y_offset)
    { //   MOUSE MOVE (CLICK)
	int i_i = z.program_o.now_cnt;

	for (; -1 != i_i; i_i = ((ic_data)i_a[i_i]).left_cnt)
	{
	    if (0 < i_i && i_a.Count > i_i && true == mouse_move2(i_i, 1, (ic_data)i_a[i_i], i_x, i_x_offset, i_y_offset))
		return;
	} // for (; -1 != i_i; i_i = ((ic_data)i_a[i_i]).left_cnt);

	i_i = z.program_o.now_cnt;

	for (; i_i < i_a.Count; i_i++)
	{
	    if (true == mouse_move2(i_i, 1, (ic_data)i_a[i_i], i_x, i_x_offset, i_y_offset))
		return;
	} // for (; i_i < i_a.Count; i_i++);

	for (i_i = 1; i_i < z.program_o.now_cnt; i_i++)
	{
	    if (true == mouse_move2(i_i, 0, (ic_data)i_a[i_i], i_x, i_x_offset, i_y_offset))
		return;
	} // for (int i_i = 1; i_i < z.program_o.now_cnt; i_i++);
    } // mouse_move

    bool mouse_move2(int i_i, int i_sw, ic_data i_data_o, int i_x, int i_x_offset, int i_y_offset)
    {
	if ('N' == i_data_o.mark2_c)
	    return (false);

	if (true == mouse_point(i_x, i_data_o, i_x_offset, i_y_offset)) //   MOUSE CLICK CHECK
	{
	    if ('O' == i_data_o.mark2_c) //   MENU
	    {
		if ("NOT" == z.program_o.program_s || "SET" == z.program_o.now_kind_s)
		{
		    z.program_o.section_o.section("CLICK", i_data_o);

		    if (true == z.sw_click_b || z.SW_OFF != z.sw_err) //   ERROR : CWORTN-DIP
		    {
			z.sw_click_b = false;

			key_press();
		    } // if (true == z.sw_click_b);
		} // if ("NOT" == z.program_o.program_s || "SET" == z.program_o.now_kind_s);

		return (true);
	    } // if ('O' == i_data_o.mark2_c);
	    else
	    { //   DATA
		if (i_i == z.program_o.now_cnt && "SET" == z.program_o.now_kind_s) //   SET/TOROKU
		{
		    key_down_single(Keys.Return, false, false, false);
		    return (true);
		} // if (i_i == z.program_o.now_cnt && "SET" == z.program_o.now_kind_s);

		if (i_x == z.program_o.now_cnt || 0 == i_sw)
		    return (true); //   ATO(STABLE),INVAILD MENU

		if (i_i < z.program_o.now_cnt)
		    z.program_o.now_cnt = i_i; //   CURRENT E <= X < O
		else
		    z.program_o.skip_cnt = i_i; //   CURRENT E < O <= X

		key_down_single(Keys.None, false, false, false); //   GLID :BLIND SET/TOROKU(ED) DIP(SHOVEL)
		return (true);
	    } // if ('O' == i_data_o.mark2_c) .. else;
	} // if (true == mouse_point(i_x, i_data_o, i_x_offset, i_y_offset));

	return (false);
    } // mouse_move2

    bool mouse_point(int i_x, ic_data i_data_o, int i_x_offset, int i_y_offset) //   MOUSE POINT CHECK
    {
	if (y_mouse_down == i_data_o.line - i_y_offset && i_x >= ((i_data_o.column - i_x_offset - 1) * z.x_font) - 1
	    && i_x < ((i_data_o.column - i_x_offset + i_data_o.length0) * z.x_font) - 1) //   0_ORINGIN TO GDI+1 ORINGIN
	    return (true);

	return (false);
    } // mouse_point

    public void resize(int i_sw) //   RESIZE(PARENT FORM ONLY)
    {
	if (null == z.program_o)
	    return;

	int i_x_form = z.x_font * (z.program_o.form_x_max + 1) + ((0 == z.program_o.sw_y_scroll) ? 0 : 1) * z.y_font; //   X SIZE
	int i_y_form = z.y_font * (z.program_o.form_y_max - 1) + (z.program_o.sw_x_scroll * z.y_font); //   Y SIZE

	point = z.form_o.DesktopLocation;

	System.Drawing.Size size_o = SystemInformation.PrimaryMonitorSize;

	if (1 == i_sw || z.program_o.sw_x_scroll != z.scroll_x_now || z.program_o.sw_y_scroll != z.scroll_y_now || i_x_form != z.x_now || i_y_form != z.y_now)
	{ //   RESIZE CONTROL
	    if (i_y_form != z.y_now || i_x_form != z.x_now)
		z.form_o.ClientSize = new System.Drawing.Size(i_x_form, i_y_form); //   RESIZE PARENT FORM

	    if (1 == i_sw || z.program_o.sw_x_scroll != z.scroll_x_now || i_x_form != z.x_now)
	    { //   RESIZE XBAR
		if (size_o.Width - point.X - (z.y_font * 5) < i_x_form)
		    point.X = z.x_font;

		if (0 == z.program_o.sw_x_scroll)
		    this.Controls.Remove(xbar_o); //   NOT XBAR
		else
		{
		    xbar_o.Value = 0; //   XBAR VALUE
		    z.program_o.scroll_cnt = xbar_o.Value; //   PGRESS SCROLL PAGE
		    xbar_o.SmallChange = 1; //   ARROW KEY MOVE LINE
		    xbar_o.LargeChange = z.program_o.form_x_max; //   PAGE MOVE COLUMN
		    xbar_o.Maximum = z.program_o.form_right_max; //   XBAR RANGE
		    xbar_o.Size = new System.Drawing.Size(z.x_font * z.program_o.form_x_max, z.y_font); //   PAINT XBAR SIZE
		    xbar_o.Dock = DockStyle.Bottom; //   WELL FIT
		    this.Controls.Add(xbar_o);
		} // if (0 == z.program_o.sw_x_scroll) .. else;

		z.scroll_x_now = z.program_o.sw_x_scroll; //   SCROLL XBAR CHANGE
	    } // if (1 == i_sw || z.program_o.sw_x_scroll != z.scroll_x_now || i_x_form != z.x_now);

	    if (1 == i_sw || z.program_o.sw_y_scroll != z.scroll_y_now || i_y_form != z.y_now) //   RESIZE YBAR
	    {
		if (size_o.Height - point.Y - (z.y_font * 5) < i_y_form)
		    point.Y = z.y_font;

		if (0 == z.program_o.sw_y_scroll)
		    this.Controls.Remove(ybar_o); //   NOT YBAR
		else
		{
		    ybar_o.Value = 0; //   YBAR VALUE

		    ybar_o.SmallChange = 1; //   ARROW KEY MOVE LINE
		    ybar_o.Maximum = z.program_o.y_maximum; //   YBAR RANGE
		    ybar_o.LargeChange = z.program_o.y_largechange; //   PAGE SIZE

		    z.program_o.scroll_cnt = ybar_o.Value / (ybar_o.Maximum > ybar_o.LargeChange ? ybar_o.Maximum : 1); //   PGRESS SCROLL PAGE
		    ybar_o.Size = new System.Drawing.Size(z.y_font, z.y_font * z.program_o.form_y_max); //   PAINT YBAR SIZE
		    ybar_o.Dock = DockStyle.Right; //   WELL FIT
		    this.Controls.Add(ybar_o);
		} // if (0 == z.program_o.sw_y_scroll) .. else;

		z.scroll_y_now = z.program_o.sw_y_scroll; //   SCROLL YBAR CHANGE
	    } // if (1 == i_sw || z.program_o.sw_y_scroll != z.scroll_y_now || i_y_form != z.y_now);

	    z.y_now = i_y_form;
	    z.x_now = i_x_form;

	    z.form_o.SetDesktopLocation(point.X, point.Y); //   FORM CENTERING
	} // if (1 == i_sw || z.program_o.sw_x_scroll != z.scroll_x_now || z.program_o.sw_y_scroll != z.scroll_y_now || i_x_form != z.x_now || i_y_form != z.y_now);
    } // resize

    void ybar(Object i_o, System.Windows.Forms.ScrollEventArgs i_e) //   YBAR SCROLL
    {
	z.program_o.scroll_y(ybar_o.Value + 1, 2); //   SCROLL Y PAGE

	if (z.SW_ABORT == z.sw_err)
	    fin();
    } // ybar

    void xbar(Object i_o, System.Windows.Forms.ScrollEventArgs i_e) //   XBAR SCROLL
    {
	z.program_o.scroll_x(xbar_o.Value); //   SCROLL X PAGE
    } // xbar

    protected override void OnResize(System.EventArgs i_e) //   RESIZE
    {
	if (true == sw_load_b)
	{ //   PARENT FORM IS LOAD
	    resize(1);
	}
    } // OnResize

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs i_e) //   PAINT
    {
	if (z.FOCUS_OFF_TO_ON == z.sw_focus) //   NO MINIMIZE/MAXIMIZE
	    z.sw_focus = z.FOCUS_ON_TO_ON;

	try
	{
	    z.program_o.paint_list_o.on_paint(z); //   PAINT DISPLAY
	}
	catch (Exception)
	{
	} // try;

	fin();
	caret_set(); //   SET CARET
    } // OnPaint

    public void fin() //   ERROR CHECK
    {
	if (true == sw_err_msg_b) //   IME ON/OFF DOUBLE DISPRAY PREVENT
	    return;

	bool abort_b = z.SW_ABORT == z.sw_err;
	if (z.SW_OFF != z.sw_err)
	    err();

	if ((abort_b && 'J' != z.program_c) || -9 == z.sw_program)
	    z.form_o.Close();
    } // fin

    public bool program(string i_s)
    {
	z.program_name_a.Add(i_s);

	string s_i = (z.program_name_a.Count - 1).ToString();

	if (read_o.open(i_s, string.Empty) == false)
	{
	    z.sw_err = z.SW_ABORT;

	    return (false);
	} // if (read_o.open(i_s, string.Empty) == false);

	int i_j = 0;

	while (0 == read_o.read())
	{
	    if (0 == i_j && "* SET_I.TXT EXAMPLEAUTHOR" == read_o.data_s && -1 == z.sw_setup)
	    {
		z.sw_setup = 1;
		z.person_s = " (SETUP)";
	    } // if (0 == i_j && ... == read_o.data_s && -1 == z.sw_setup);

	    z.program_a.Add(s_i);
	    z.program_a.Add(i_j.ToString());
	    z.program_a.Add(read_o.data_s);

	    i_j += 1;
	} // while (0 == read_o.read());

	read_o.close();

	return (true);
    } // program

    protected override void OnLostFocus(System.EventArgs i_e) //   LOST FOCUS
    {
	try
	{
	    z.sw_focus = z.FOCUS_OFF;

	    if (0 != z.sw_keyboard)
		z.program_o.keyboard_o.caret(); //   CARET RESET
	} // try;
	catch (Exception)
	{
	} // catch;
    } // OnLostFocus

    protected override void OnGotFocus(System.EventArgs i_e) //   GOT FOCUS
    {
	if (z.equal(z.sw_focus, z.FOCUS_START, z.FOCUS_OFF))
	    z.sw_focus = z.FOCUS_OFF_TO_ON;

	caret_set(); //   SET CARET
    } // OnGotFocus

    void context_menu() //   CONTEXT MENU SET(RIGHT BUTTON)
    {
	ContextMenu o_context = new ContextMenu();

	//   FUNCTION
	if ('F' != z.program_c) //   NOT FILE MODE
	{
	    MenuItem o_help = new MenuItem();
	    MenuItem o_menu = new MenuItem();
	    MenuItem o_prog = new MenuItem();
	    MenuItem o_job = new MenuItem();

	    o_help.Text = "       (F1)=Help";
	    o_menu.Text = "       (F2)=Menu";
	    o_prog.Text = "       (F3)=Program Source";
	    o_job.Text = "       (F4)=Menu List";

	    o_help.Click += new EventHandler(help);
	    o_menu.Click += new EventHandler(menu);
	    o_prog.Click += new EventHandler(prog);
	    o_job.Click += new EventHandler(job);

		o_context.MenuItems.Add(o_help);
		o_context.MenuItems.Add(o_menu);
		o_context.MenuItems.Add(o_prog);
		o_context.MenuItems.Add(o_job);
	} // if ('F' != z.program_c);

	//   SCROLL
	MenuItem o_scroll_y_page_up = new MenuItem();
	MenuItem o_scroll_y_line_up = new MenuItem();
	MenuItem o_scroll_y_page_down = new MenuItem();
	MenuItem o_scroll_y_line_down = new MenuItem();
	MenuItem o_scroll_x_page_up = new MenuItem();
	MenuItem o_scroll_x_line_up = new MenuItem();
	MenuItem o_scroll_x_page_down = new MenuItem();
	MenuItem o_scroll_x_line_down = new MenuItem();
	MenuItem o_print = new MenuItem();
	MenuItem o_copy = new MenuItem();
	MenuItem o_paste = new MenuItem();
	MenuItem o_ime_on = new MenuItem();
	MenuItem o_ime_off = new MenuItem();

	o_scroll_y_page_up.Text = "       (F5)=Scroll Up Page";
	o_scroll_y_line_up.Text = "(Shift+F5)=Scroll Up";
	o_scroll_y_page_down.Text = "       (F6)=Scroll Down Page";
	o_scroll_y_line_down.Text = "(Shift+F6)=Scroll Down";
	o_scroll_x_page_up.Text = "       (F7)=Scroll Rigth Page";
	o_scroll_x_line_up.Text = "(Shift+F7)=Scroll Rigth";
	o_scroll_x_page_down.Text = "       (F8)=Scroll Left Page";
	o_scroll_x_line_down.Text = "(Shift+F8)=Scroll Left";
	o_print.Text = "  (Ctrl+P)=Print";
	o_copy.Text = "  (Ctrl+A)=All Copy";
	o_paste.Text = "  (Ctrl+V)=Paste";
	o_ime_on.Text = "IME On";
	o_ime_off.Text = "IME Off";

	o_scroll_y_page_up.Click += new EventHandler(scroll_y_page_up);
	o_scroll_y_line_up.Click += new EventHandler(scroll_y_line_up);
	o_scroll_y_page_down.Click += new EventHandler(scroll_y_page_down);
	o_scroll_y_line_down.Click += new EventHandler(scroll_y_line_down);
	o_scroll_x_page_up.Click += new EventHandler(scroll_x_page_up);
	o_scroll_x_line_up.Click += new EventHandler(scroll_x_line_up);
	o_scroll_x_page_down.Click += new EventHandler(scroll_x_page_down);
	o_scroll_x_line_down.Click += new EventHandler(scroll_x_line_down);
	o_print.Click += new EventHandler(print);
	o_copy.Click += new EventHandler(copy);
	o_paste.Click += new EventHandler(paste);
	o_ime_on.Click += new EventHandler(ime_on);
	o_ime_off.Click += new EventHandler(ime_off);

        o_context.MenuItems.Add(o_scroll_y_page_up);
        o_context.MenuItems.Add(o_scroll_y_line_up);
        o_context.MenuItems.Add(o_scroll_y_page_down);
        o_context.MenuItems.Add(o_scroll_y_line_down);
	o_context.MenuItems.Add(o_scroll_x_page_up);
	o_context.MenuItems.Add(o_scroll_x_line_up);
	o_context.MenuItems.Add(o_scroll_x_page_down);
	o_context.MenuItems.Add(o_scroll_x_line_down);
	o_context.MenuItems.Add(o_print);
	o_context.MenuItems.Add(o_copy);
	o_context.MenuItems.Add(o_paste);
	o_context.MenuItems.Add(o_ime_on);
	o_context.MenuItems.Add(o_ime_off);

	ContextMenu = o_context;
    } // context_menu

    //   MENU    PROCESS
    void help(Object o, System.EventArgs e_o)
    {
	help();
    } // help

    void menu(Object o, System.EventArgs e_o)
    {
	menu();
    } // menu

    void prog(Object o, System.EventArgs e_o)
    {
	prog();
    } // prog

    void job(Object o, System.EventArgs e_o)
    {
	job();
    } // job

    //   SCROLL PROCESS
    void scroll_y_page_up(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_y_page_up(2);

	if (z.SW_ABORT == z.sw_err)
	    fin();

	caret_set();
    } // scroll_y_page_up

    void scroll_y_page_down(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_y_page_down(2);

	if (z.SW_ABORT == z.sw_err)
	    fin();

	caret_set();
    } // scroll_y_page_down

    void scroll_y_line_up(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_y_line_up(2);

	if (z.SW_ABORT == z.sw_err)
	    fin();

	caret_set();
    } // scroll_y_line_up

    void scroll_y_line_down(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_y_line_down(2);

	if (z.SW_ABORT == z.sw_err)
	    fin();

	caret_set();
    } // scroll_y_line_down

    void scroll_x_page_up(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_x_page_up();
    } // scroll_x_page_up

    void scroll_x_page_down(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_x_page_down();
    } // scroll_x_page_Down

    void scroll_x_line_up(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_x_line_up();
    } // scroll_x_line_up

    void scroll_x_line_down(Object o, System.EventArgs e_o)
    {
	z.program_o.scroll_x_line_down();
    } // scroll_x_line_down

    void copy(Object o, System.EventArgs e_o)
    {
	copy();
    } // copy

    void paste(Object o, System.EventArgs e_o)
    {
	paste();
	caret_set();
    } // paste

    void print(Object s, System.EventArgs e_o)
    {
	print();
    } // print

    //   IME    ON       OFF    PROCESS
    void ime_on(Object o, System.EventArgs e_o)
    {
	z.sc_o.ImeMode = ImeMode.On;
    } // ime_on

    void ime_off(Object o, System.EventArgs e_o)
    {
	z.sc_o.ImeMode = ImeMode.Off;
    } // ime_off

    void print()
    {
	try
	{
	    System.Drawing.Printing.PrintDocument prt = new System.Drawing.Printing.PrintDocument();

	    System.Windows.Forms.PrintDialog o_dialog = new System.Windows.Forms.PrintDialog();

	    o_dialog.Document = prt;

	    DialogResult o_result = o_dialog.ShowDialog();

	    if (o_result == DialogResult.OK)
	    {
		prt.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(print);
		prt.Print();
	    } // if (o_result == DialogResult.OK);
	}
	catch (Exception o_exception)
	{
	    MessageBox.Show(o_exception.Message, "Print", MessageBoxButtons.OK);
	} // catch;
    } // print

    public void timer(int i_i)
    {
	z.timer = i_i;

	if (0 == z.timer)
	{
	    if (1 == z.sw_beep)
		z.sw_beep = 0;

	    timer_o.Stop();
	    timer_o.Close();
	}
	else
	{
	    timer_o.Interval = z.timer;
	    timer_o.AutoReset = true;
	    timer_o.Start();
	} // if (0 == z.timer);
    } // timer

    public void timer_udp()
    {
	timer_udp_o.Interval = 1;
	timer_udp_o.AutoReset = true;
	timer_udp_o.Start();
    } // timer_udp

    void on_timer(Object i_o, ElapsedEventArgs i_e)
    { //   TIMEOUT
	if (1 != z.sw_keyboard)
	    return;

	timer_o.Stop();
	timer_o.Close();

	if (0 != z.sw_beep)
	    z.beep();

	key_down_single(Keys.Return, false, false, false);

	Refresh();
    } // on_timer

    void on_timer_udp(Object i_o, ElapsedEventArgs i_e)
    { //   UDP/IP TIMEOUT
	if (1 != z.sw_keyboard)
	    return;

	timer_udp_o.Stop();
	timer_udp_o.Close();

	z.socket_o.receive_cancel();

	if (0 != z.sw_beep_udp)
	    z.beep();

	key_down_single(Keys.Return, false, false, false);

	Refresh();
    } // on_timer_udp

    void caret_set()
    {
	try
	{
	    z.program_o.keyboard_o.caret_set();
	}
	catch (Exception)
	{
	}
    } // caret_set

    [STAThread] //   MAIN
	public static int Main(string[] i_arg_sx)
    {
	for (int i_i = 0; i_i < i_arg_sx.Length; i_i++)
	{ //   SLEEP
	    if (i_arg_sx[i_i].StartsWith("ZZZZ_ARG_SLEEP="))
	    {
		int i_j;

		try
		{
		    i_j = Convert.ToInt32(i_arg_sx[i_i].Substring(15));
		}
		catch (Exception)
		{
		    i_j = 30;
		}

		if (1 > i_j)
		    i_j = 30;

		Thread.Sleep(i_j * 1000);
	    } // if (i_arg_sx[i_i].StartsWith("ZZZZ_ARG_SLEEP="));
	} // for (int i_i = 0; i_i < i_arg_sx.Length; i_i++); //   SLEEP

	if (ic_version.version("MENU", i_arg_sx))
	    return (0);

	Application.Run(new ic_form(i_arg_sx));

	return (0);
    } // Main
}
