/*
 * Hosts a text-screen program interpreter in a scrollable WinForms control, driving it from the
 * command line and from user input. When the form loads, on_load builds the shared ic_z state
 * object `z`, measures the font, sizes the form, parses the arguments, loads program text or job
 * settings, and enters main. main is a goto state machine that runs, fetches, calls and unwinds
 * the programs stacked on z.program_list_o, steering by z.sw_program and z.sw_err. Keyboard,
 * mouse, scroll-bar, context-menu and timer events are turned into key codes and passed to main
 * through key_down and key_press. Pending errors are reported through fin and err, which can close
 * the form. resize keeps the client area and scroll bars matched to the current program's form
 * size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Timers;

/// <summary>
///ic_sc(I Control Screen)
/// </summary>
public class ic_sc: ScrollableControl {
  /// <summary>
  /// Command-line arguments kept by the constructor and parsed in on_load once the form has loaded.
  /// </summary>
  private string[] i_arg_sx;
  /// <summary>
  /// Host form; the constructor hooks on_load to its Load event.
  /// </summary>
  private ic_form i_form_o;

  /// <summary>
  /// Click-mapping scratch values that mouse_up fills when it turns a click into a record line, a
  /// column and a cell number.
  /// </summary>
  private int line_cnt;
  private int column_cnt;
  private int cnt;
  /// <summary>
  /// Ctrl state captured in the PreviewKeyDown handler; the KeyPress handler that follows reads it
  /// to route control characters.
  /// </summary>
  private bool control_b=false;

  /// <summary>
  /// Auto-reset timer that timer(n) starts with an interval of n milliseconds; on_timer stops it
  /// and sends Enter.
  /// </summary>
  private System.Timers.Timer timer_o=new System.Timers.Timer(); 
  /// <summary>
  /// 1 ms polling timer started by timer_udp and stopped by the first tick that finds input
  /// pending.
  /// </summary>
  private System.Timers.Timer timer_udp_o=new System.Timers.Timer(); 
  public ic_ybar ybar_o=null;
  public ic_xbar xbar_o=null;
  /// <summary>
  /// Shared interpreter state; it stays null until on_load runs, and almost every member
  /// dereferences it.
  /// </summary>
  private ic_z z=null;
  /// <summary>
  /// Line reader that program() uses to load program text files.
  /// </summary>
  private ic_read read_o;
  /// <summary>
  /// Window position that resize works on before it moves the form.
  /// </summary>
  private Point point;

  /// <summary>
  /// Ends every stacked program before releasing anything else. Each pass calls z.program_o.end(),
  /// then del_last(), then stops the timer. After the stack is empty it releases the job and the
  /// window, then the components.
  /// </summary>
  protected override void Dispose( bool disposing ){
    while(0<z.program_list_o.a.Count){
      z.program_o.end();
      z.program_list_o.del_last();
      timer(0);
    }    
    z.use_job(0);
    z.window_end();
    if(disposing)
      if(components_o!=null){
        components_o.Dispose();
        components_o=null;
      }
    base.Dispose( disposing );
  }
  /// <summary>
  /// Outcome codes in z.sw_program after a step: -1 finishes and rolls back the SQL session, -2
  /// pushes and fetches a new program, and a value of 0 or more at back is the stack depth to keep.
  /// An error at check sets it to 0, so the whole stack unwinds. For example, with 3 programs
  /// stacked and sw_program 1, back pops two and resumes the remaining one.
  /// </summary>
  public void main(Keys i_keys_o, bool i_shift_b, int i_sw){
    // on_load is the only caller that passes -1, so the first pass fetches a statement before
    // anything runs.
    if(-1==i_sw)
      goto fetch;

    run:;
    z.program_o.display_msg((string)z.lang_a[z.txt_run]);
    z.program_o.main(i_keys_o, i_shift_b, i_sw);

    check:;
    // fin reports the error. Resetting sw_program to 0 then makes back pop every program.
    if(z.SW_OFF!=z.sw_err){
      fin();
      z.sw_program=0;
    }
    if(-1==z.sw_program)
      goto finish;
    z.real_test_s=z.test_s;

    call:;
    // -2 is a call request: reset it, push a fresh program, repaint, and fetch its first
    // statement.
    if(-2!=z.sw_program)
      goto back;
    z.sw_program=0;
    z.program_list_o.add_last();
    Refresh();

    fetch:;
    // A fetch error goes back to check, and a nested call request loops to call. Otherwise the
    // window is resized for the fetched program before the finish test.
    z.program_o.fetch();
    if(z.SW_OFF!=z.sw_err)
      goto check;
    if(-2==z.sw_program)
      goto call;
    resize(1);
    if(-1==z.sw_program)
      goto finish;

    back:;
    // An 'M' run that returns 1 becomes 'S' with 0. Every program then pops, the form stays open
    // unless sw_exe is 9, and at the empty-stack branch 'S' turns into 'J' and the job reloads.
    if('M'==z.program_c && 1==z.sw_program){
      z.program_c='S';
      z.sw_program=0;
    }
    // After the first pop, keep_i is read again from z.sw_program when that value is below the new
    // count. So the value in place after the first end() decides how far the rest unwinds.
    int keep_i=z.sw_program;
    bool first_b=false;
    while(keep_i<z.program_list_o.a.Count){
      z.program_o.end();
      z.program_list_o.del_last();
      if(!first_b){
        first_b=true;
        if(z.sw_program<z.program_list_o.a.Count)
          keep_i=z.sw_program;
      }
      timer(0);
      z.title_bar();
    }
    z.sw_program=keep_i;
    // Empty stack: release the job. In 'F' or 'M' mode, or with sw_exe 9, roll back, close the
    // form and leave main, which is the only exit besides finish.
    if(0==z.program_list_o.a.Count){
      z.use_job(0);
      if(z.equal(z.program_c, 'F', 'M') || 9==z.sw_exe){
        z.sql_o.sql_close(z.ROLLBACK, 0);
        z.form_o.Close();
        z.sw_program=keep_i;
        return;
      }
      z.title_bar();
    }
    resize(1);
    if(0<z.program_list_o.a.Count){
      z.sw_program=0;
      // A sw_return_sql of 1 becomes 2 here, so the reset at the end of back, which clears only 1,
      // leaves it set.
      if(1==z.sw_return_sql)
        z.sw_return_sql=2;
    }
    else{
      // With nothing left in 'S' or 'J' mode a new program is loaded. 'S' becomes 'J'. 'J' becomes
      // 'M', and the last two characters of the job code are replaced: "ABCD010203" becomes
      // "ABCD010200".
      z.sw_program=1;
      if(z.equal(z.program_c, 'S', 'J')){
        if('S'==z.program_c)
          z.program_c='J';
        else{
          z.program_c='M';
          z.job_s=z.job_s.Substring(0, 8)+"00";
        }
        z.sw_program=0;
        z.program_list_o.add_last();
        Refresh();
        // A reload failure goes to error, which sets SW_ERROR and unwinds through check.
        if(!read_etc())
          goto error;
        if(!z.read_program())
          goto error;
        z.title_bar();
        goto fetch;
      }
    }
    // The remaining top program is repainted and run again with no key and i_sw 0.
    z.sw_program=-1;
    i_keys_o=Keys.None;
    i_sw=0;
    if(1==z.sw_return_sql)
      z.sw_return_sql=0;
    z.program_o.paint_list_o.on_paint(z);
    goto run;

    error:;
    z.sw_err=z.SW_ERROR;
    goto check;

    finish:;
    // Rolls back the SQL session with the second argument 1 before main returns.
    z.sql_o.sql_close(z.ROLLBACK, 1);
  }
  /// <summary>
  /// Keeps the arguments and defers all setup to the form's Load event, because `z` is only built
  /// there.
  /// </summary>
  public ic_sc(string[] arg_sx, ic_form form_o){
    i_arg_sx=arg_sx;
    i_form_o=form_o;
    i_form_o.Load+=new EventHandler(on_load);
  }
  /// <summary>
  /// Order matters: `z` and its helpers come first, then the language and font metrics, form size
  /// and event wiring, then argument parsing. The arguments are read in one of two layouts. When
  /// the first argument is two characters and more follow, it is a language code and positions 1 to
  /// 4 are parameters, job code and test flags. Otherwise the control runs in 'F' mode and the
  /// arguments are program files or NAME=VALUE settings.
  /// </summary>
  public void on_load(Object i_o, EventArgs i_e){
    z=new ic_z(this, i_form_o);
    sw_load_b=true;
    z.program_list_o=new ic_program_list(z);
    timer_o.Elapsed += new System.Timers.ElapsedEventHandler(on_timer);    
    timer_udp_o.Elapsed += new System.Timers.ElapsedEventHandler(on_timer_udp);    
    ybar_o=new ic_ybar();
    xbar_o=new ic_xbar();
    ybar_o.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Right;
    xbar_o.Anchor=AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;

    read_o=new ic_read(z);
    // Base path "<drive><sep>I<sep>"; the working directory adds "TMP" to it.
    path_s=z.os_drive_s+z.DIR_S+"I"+z.DIR_S;
    
    z.path_s=path_s+"TMP";

    z.listbox_o=new ic_listbox(z);
    int i;

    if(1<i_arg_sx.Length && 2==i_arg_sx[0].Length)
      z.lang_s=i_arg_sx[0].ToUpper();
    else{
      z.program_c='F';
      z.server_name_s=Environment.MachineName.ToUpper();
      if(0<i_arg_sx.Length){
        // In 'F' mode the language comes from a "_XX" suffix before the last dot. For
        // "PROG_EN.TXT", i is 7, the character at 4 is '_', and the language is "EN". A name
        // without a dot uses its full length.
        i=i_arg_sx[0].LastIndexOf('.');
        if(-1==i)
          i=i_arg_sx[0].Length;
        if(2<i && '_'==i_arg_sx[0][i-3])
          z.lang_s=i_arg_sx[0].Substring(i-2, 2).ToUpper();
        if(i_arg_sx[0].ToUpper().StartsWith("TRACE_"))
          z.sw_trace_s="1";
      }
    }

    // A language load failure sets SW_ABORT, so the check after event wiring jumps to finish_1.
    if(!z.lang(path_s))
      z.sw_err=z.SW_ABORT;

    z.program_o.msg_data_o.font_o=new Font(z.font_org_s, (float)z.font_org_i);
    z.program_o.msg_data_o.font_s=z.font_org_s;

    z.graphics_o=this.CreateGraphics();
    // The character cell width is the width of ten 'X' glyphs divided by 10 as an integer (80 px
    // gives 8). The line height is the font height plus 2.
    z.x_font=(int)z.graphics_o.MeasureString("XXXXXXXXXX", z.font_o).Width/10;
    z.y_font=z.font_o.Height+2;

    // Desktop size in character cells, less a margin of 10 columns and 3 lines, but never below
    // X_MAX or Y_MAX.
    z.form_x_desktop=SystemInformation.PrimaryMonitorMaximizedWindowSize.Width/z.x_font-10;
    if(z.X_MAX>z.form_x_desktop)
      z.form_x_desktop=z.X_MAX;
    z.form_y_desktop=SystemInformation.PrimaryMonitorMaximizedWindowSize.Height/z.y_font-3;
    if(z.Y_MAX>z.form_y_desktop)
      z.form_y_desktop=z.Y_MAX;

    z.form_o.ClientSize=new Size(z.x_font*(z.X_MAX+1),
      z.y_font*(z.Y_MAX-1));

    ybar_o.Scroll+=new ScrollEventHandler(ybar);
    xbar_o.Scroll+=new ScrollEventHandler(xbar);

    this.MouseDown+=new MouseEventHandler(mouse_down);
    this.MouseMove+=new MouseEventHandler(mouse_move);
    this.MouseUp+=new MouseEventHandler(mouse_up);
    this.MouseWheel+=new MouseEventHandler(mouse_wheel);
    
    string a;
    string value_s="";
    int permission_i=0;
    // PreviewKeyDown runs before KeyPress for the same key, so key_down sets control_b before
    // key_press reads it.
    this.PreviewKeyDown+=new PreviewKeyDownEventHandler(key_down);

    this.KeyPress+=new KeyPressEventHandler(key_press);

    // Any error so far skips all loading and aborts via finish_1.
    if(z.SW_OFF!=z.sw_err)
      goto finish_1;

    z.common_counter();

    z.common_a.Add(new ic_data("!", z));

		if('F'==z.program_c){
      // With no arguments, 'F' mode loads "I.TXT".
      string program_s=i_arg_sx.Length==0?
        "I.TXT":i_arg_sx[0];
      if(!program(program_s))
        goto finish;
    }

    for(i=1; i<i_arg_sx.Length; i++){
      if('F'!=z.program_c){
        if(1==i){
          // Position 1 is "connect/sql[/TRACE]". For "10/300/TRACE" the connect timeout is 10, the
          // SQL timeout is 300, and tracing is on. A non-numeric part falls back to 30 or 600.
          z.exe_param_s=i_arg_sx[1].ToUpper();
          z.parameter_sx=i_arg_sx[1].ToUpper().Split('/');
          if(0<z.parameter_sx.Length)
            if(!z.to_int(ref z.timeout_connect, z.parameter_sx[0], '+'))
              z.timeout_connect=30;

          if(1<z.parameter_sx.Length)
            if(!z.to_int(ref z.timeout_sql, z.parameter_sx[1], '+'))
              z.timeout_sql=600;

          if(2<z.parameter_sx.Length)
            if("TRACE"==z.parameter_sx[2])
              z.sw_trace_s="1";
        }
        else if(2==i){
          // Position 2: a name over two characters that does not end in ".I" switches to 'F' mode
          // and is loaded as program text. Any other name is handed to z.option with the BIN
          // directory.
          if(2<i_arg_sx[i].Length &&
            ".I"!=i_arg_sx[i].Substring(i_arg_sx[i].Length-2).ToUpper()){
            // Naming this setup file while sw_setup is 0 arms it with -1, and program() checks
            // that value on the file's first line.
            if("I_SERVER"+z.DIR_S+"SET_I.TXT"==i_arg_sx[i].ToUpper() && 0==z.sw_setup)
              z.sw_setup=-1;
            z.program_c='F';
            z.server_name_s=Environment.MachineName.ToUpper();
            if(!program(i_arg_sx[i]))
              goto finish;
          }
          else{
            if(!z.option(path_s+"BIN"+z.DIR_S, i_arg_sx[i]))
              goto finish_1;
          }
        }
        else if(3==i){
          // Position 3 builds the job code. The first four characters give menu0, padded on the
          // left with 'Z' when shorter ("AB" gives "ZZAB"), and it must start with a letter A to
          // Z. Pairs at offsets 4, 6 and 8 must each be "00" to "39" or "40". So "ABCD010203"
          // yields ABCD, 01, 02, 03.
          if(0<i_arg_sx[i].Length){
            if(3<i_arg_sx[i].Length)
              z.menu0_s=i_arg_sx[i].Substring(0, 4).ToUpper();
            else if(3==i_arg_sx[i].Length)
              z.menu0_s="Z"+i_arg_sx[i].ToUpper();
            else if(2==i_arg_sx[i].Length)
              z.menu0_s="ZZ"+i_arg_sx[i].ToUpper();
            else if(1==i_arg_sx[i].Length)
              z.menu0_s="ZZZ"+i_arg_sx[i].ToUpper();
            if('A'>z.menu0_s[0] || 'Z'<z.menu0_s[0]){
              z.err_s="menu0("+z.menu0_s+")";
              goto finish_1;
            }
          }

          if(5<i_arg_sx[i].Length){
            z.menu1_s=i_arg_sx[i].Substring(4, 2);
            if('0'>z.menu1_s[0] || '4'<z.menu1_s[0] ||
              '0'>z.menu1_s[1] || '9'<z.menu1_s[1] ||
              '4'==z.menu1_s[0] && '0'!=z.menu1_s[1]){
              z.err_s="menu1("+z.menu1_s+")";
              goto finish_1;
            }
          }

          if(7<i_arg_sx[i].Length){
            z.menu2_s=i_arg_sx[i].Substring(6, 2);
            if('0'>z.menu2_s[0] || '4'<z.menu2_s[0] ||
              '0'>z.menu2_s[1] || '9'<z.menu2_s[1] ||
              '4'==z.menu2_s[0] && '0'!=z.menu2_s[1]){
              z.err_s="menu2("+z.menu2_s+")";
              goto finish_1;
            }
          }

          if(9<i_arg_sx[i].Length){
            z.menu3_s=i_arg_sx[i].Substring(8, 2);
            if('0'>z.menu3_s[0] || '4'<z.menu3_s[0] ||
              '0'>z.menu3_s[1] || '9'<z.menu3_s[1] ||
              '4'==z.menu3_s[0] && '0'!=z.menu3_s[1]){
              z.err_s="menu3("+z.menu3_s+")";
              goto finish_1;
            }
          }
          // The menu parts not supplied by a short argument keep whatever values z already holds.
          z.job_s=z.menu0_s+z.menu1_s+z.menu2_s+z.menu3_s;
        }
        else if(4==i){
          // Position 4: a "TEST" prefix sets test mode and a "TRACE" suffix turns tracing on; both
          // can apply.
          string test_up_s=i_arg_sx[i].ToUpper();
          if(test_up_s.StartsWith("TEST"))
            z.test_s=z.real_test_s="TEST";
          if(test_up_s.EndsWith("TRACE"))
            z.sw_trace_s="1";
        }
        // Outside 'F' mode, positions 1 to 4 are positional only; NAME=VALUE handling starts at
        // position 5.
        if(5>i)
          continue;
      }
      
      // In 'F' mode a bare argument without '=' is one more program file appended to the text.
      if(-1==i_arg_sx[i].IndexOf('=') && 'F'==z.program_c){
        if(!program(i_arg_sx[i]))
          goto finish;

        continue;
      }
      
      string name_s="";
      value_s="";
      
      z.name_value(ref name_s, ref value_s, i_arg_sx[i]);

      // The password is accepted if it matches pwd15 for the current second or any of the nine
      // before it. The first 8 characters of the timestamp form pass_date_s, and the rest is
      // stepped back one second per try. The level granted is the one ZZZZ_ARG_ADMIN set, so that
      // argument must come earlier on the command line.
      if("ZZZZ_ARG_PASS"==name_s){
        a=z.datetime(DateTime.Now, 0).Substring(0, 14);
        z.pass_date_s=a.Substring(0, 8);
        a=a.Substring(8);
        for(int ii=0; ii<10; ii++, a=z.before_one_sec(a)){
          if(value_s==ic_password.pwd15(z.permission_s+permission_i, z.setup_s,
            ic_password.pwd15(z.computer_s, z.system_s, z.person_s+z.pass_date_s+a)+
            i_arg_sx[3])){
            z.sw_security=permission_i;
            z.program_o.display(z.person_name_s, 1, 1, 16, 'N');
            break;
          }
        }
      }
      else{
        // Every name except ZZZZ_ARG_PASS, including the recognised ones, is also stored through
        // common_set.
        if("ZZZZ_ARG_PERSON"==name_s)
          ((ic_data)z.security_a[z.program_o.PERSON]).data_s=z.person_s=value_s;
        else if("ZZZZ_ARG_PERSON_NAME"==name_s)
          z.person_name_s=value_s;
        else if("ZZZZ_ARG_PERMISSION"==name_s)
          z.permission_s=value_s;
        else if("ZZZZ_ARG_ADMIN"==name_s){
          // Admin value "5" grants SECURITY_ADMIN; any other value grants SECURITY_ON.
          if("5"==value_s)
            permission_i=z.SECURITY_ADMIN;
          else
            permission_i=z.SECURITY_ON;
        }
        z.common_set(name_s, value_s);
      }
    }
    // A non-zero result from changing into the temp directory aborts start-up.
    if(0!=z.change_dir(z.path_s))
      goto finish_1;

    this.context_menu();
    // A job code not ending in "00" starts in 'J' mode with sw_exe 9, so an empty stack later
    // closes the form. The check needs job_s to be at least 10 characters.
    if("00"!=z.job_s.Substring(8, 2)){
      z.program_c='J';
      z.sw_exe=9;
      if(!this.read_etc())
        goto finish_1;
    }
    if('F'!=z.program_c){
      if(!z.window_begin())
        goto finish;

			// init_fix is skipped in 'J' mode because read_etc has already run it.
			if('J'!=z.program_c){
        if(!z.init_fix())
          goto finish_1;
      }

      if(!z.read_program())
        goto finish_1;
    }
    // -1 makes main start at its fetch step.
    main(Keys.None, false, -1);
    return;
    
    finish:;
    // The form stays open here; the error left in z.sw_err is reported by fin on the next paint.
    caret_set();
    return;
    
    finish_1:;
    z.sw_err=z.SW_ABORT;
    // -9 makes fin close the form whatever the program mode.
    z.sw_program=-9;
    fin();
  }
  /// <summary>
  /// Runs init_sw and init_fix, then checks versions from the fix list. ZZZZ_VERSION1 must equal
  /// ic_version.version1 exactly. For jobs other than the four listed codes and any code ending in
  /// "00", ZZZZ_VERSION2 must be numeric and no greater than ic_version.version2. Every failure
  /// returns false with z.err_s set.
  /// </summary>
  public bool read_etc(){
    int cnt_i=0;

    if(!z.init_sw())
      return false;

    if(!z.init_fix())
      return false;

    int version=0;
    ic_data data_o=new ic_data();
    
    if(!z.program_o.find_name(ref cnt_i, ref data_o, "ZZZZ_VERSION1", z.fix_a)){
      z.err_s="@ZZZZ_VERSION1 NOT FOUND";
      return false;
    }
    if(!z.to_int(ref version, data_o.data_s, '+')){
      z.err_s="@ZZZZ_VERSION1 NOT NUMERIC";
      return false;
    }
    if(version!=ic_version.version1){
      z.err_s="@ZZZZ_VERSION1("+version+") != "+ic_version.version1+" UNMATCH";
      return false;
    }

    if("ZZZZ010511"!=z.job_s &&
      "ZZZZ010531"!=z.job_s &&
      "ZZZZ010121"!=z.job_s &&
      "ZZZZ010137"!=z.job_s &&
      !z.job_s.EndsWith("00")){
      if(!z.program_o.find_name(ref cnt_i, ref data_o, "ZZZZ_VERSION2", z.fix_a)){
        z.err_s="@ZZZZ_VERSION2 NOT FOUND(ZZZZ010517,ZZZZ010537 SKIP)";
        return false;
      }
      if(!z.to_int(ref version, data_o.data_s, '+')){
        z.err_s="@ZZZZ_VERSION2 NOT NUMERIC(RUN ZZZZ010531)";
        return false;
      }
      if(version>ic_version.version2){
        z.err_s="@ZZZZ_VERSION2("+version+") > "+ic_version.version2+" UNMATCH(RUN ZZZZ010511)";
        return false;
      }
    }
    return true;
  }
  /// <summary>
  /// Set by on_load so that OnResize does nothing before `z` exists.
  /// </summary>
  private bool sw_load_b=false;
  /// <summary>
  /// True while err's message box is open; err and fin return at once meanwhile.
  /// </summary>
  private bool sw_err_msg_b=false;
  public void scroll(){
    int cnt_i=0;
    int sw_i=0;
    if(z.program_o ==null 
      || !z.equal(z.program_o.now_kind_s, "DATA", "START"))
      return;

    if(1==z.program_o.sw_y_scroll){
      cnt_i=z.program_o.keyboard_o.caret_line()-z.program_o.scroll_y_line_top;
      if(0>cnt_i)
        cnt_i=0;
      if(z.program_o.scroll_y_offset>cnt_i)
        goto scroll_y;
      
      cnt_i=z.program_o.keyboard_o.caret_line()-
        z.program_o.form_y_max+1;
      if(z.program_o.scroll_y_offset<cnt_i)
        goto scroll_y;
    }
    goto scroll_x;
    
    scroll_y:;
    sw_i=1;
    ybar_o.Value=z.program_o.scroll_y_offset=cnt_i;
    z.program_o.record_start_cnt=cnt_i;

    scroll_x:;
    if(1==z.program_o.sw_x_scroll){
      cnt_i=z.program_o.keyboard_o.caret_column()-1;
      if(z.program_o.scroll_x_offset>cnt_i)
        goto scroll_x1;
        
      cnt_i=z.program_o.keyboard_o.caret_column_end()-1;
      if(z.program_o.scroll_x_offset+z.program_o.form_x_max<cnt_i){
        cnt_i=z.program_o.keyboard_o.caret_column_end()-1-
          z.program_o.form_x_max;
        goto scroll_x1;
      }
    }
    goto scroll_x2;
    
    scroll_x1:;
    if("START"==z.program_o.now_kind_s)
      cnt_i=0;
    sw_i=1;
    xbar_o.Value=z.program_o.scroll_x_offset=cnt_i;

    scroll_x2:;
    if(1==sw_i)
      z.program_o.paint_list_o.on_paint(z);
  }
  private void key_press(Object i_o, KeyPressEventArgs i_e){
    if(0==z.sw_keyboard)
      return;
    
    // Each constant is compared with the hash code of the typed character. Matches call paste,
    // copy, print or keyboard_o.ctrl_c; one is swallowed; any other character typed with Ctrl is
    // dropped.
    if(control_b){
      if(1441814==i_e.KeyChar.GetHashCode()){
        paste();
        goto success;
      }
      else if(8323199==i_e.KeyChar.GetHashCode())
        return;
      else if(65537==i_e.KeyChar.GetHashCode()){
        copy();
        goto success;
      }
      else if(1048592==i_e.KeyChar.GetHashCode()){
        print();
        goto success;
      }
      else if(196611==i_e.KeyChar.GetHashCode()){
        z.program_o.keyboard_o.ctrl_c();
        goto success;
      }
      else
        return;
    }

    key_press(i_e.KeyChar);
    i_e.Handled=true;
    try{
      // When keyboard_o.sw_surrogate is 1 the handler returns without scrolling or moving the
      // caret; any exception from that check is ignored.
      if(1==z.program_o.keyboard_o.sw_surrogate)
        return;
    }
    catch(Exception){
    }
    scroll();
    
    success:;
    caret_set();
  }
  private void key_press(char i_c){
    // Enter, Tab, Backspace and Escape are left to key_down, which handles them in its switch.
    if(z.equal(i_c, '\r', '\t', (char)8, (char)27))
      return;

    int end_i=z.program_o.keyboard_o.key_press(i_c);
    if(1==z.program_o.keyboard_o.sw_surrogate)
      return;
    // While a list box is open and position() fails with the keyboard off, the caret is only
    // redrawn and main does not run.
    if(0!=z.listbox_o.sw)
      if(!z.listbox_o.position())
        if(0==z.sw_keyboard){
          z.sw_on_keyboard=1;
          z.program_o.keyboard_o.caret();
          return;
        }

    // Only a zero result from keyboard_o.key_press makes the program step run.
    if(0==end_i)
      key_press();
  }
  /// <summary>
  /// Runs main with Keys.None in START, or in SET at field 0, and with (Keys)9, which is Keys.Tab,
  /// otherwise.
  /// </summary>
  public void key_press(){
    main((Keys)(("START"==z.program_o.now_kind_s 
      || "SET"==z.program_o.now_kind_s && 0==z.program_o.now_cnt)?
      0:9), false, 1);
  }
  private void key_down(Object i_o, PreviewKeyDownEventArgs i_e){
    // With the keyboard off every key only beeps. Otherwise the state becomes 2 and the caret is
    // hidden via caret(0) before dispatch.
    if(0==z.sw_keyboard){
      z.beep();
      return;
    }
    z.sw_keyboard=2;
    z.program_o.keyboard_o.caret(0);

    control_b=i_e.Control;

    key_down(i_e.KeyCode, i_e.Shift, control_b, i_e.Alt);

    caret_set();
  }
  private bool sw_key_down_single_b=false;
  /// <summary>
  /// Serializes the synthetic key events raised by mouse and timer handlers. The System.Timers
  /// events run on pool threads, so their calls are passed to the UI thread, and a second caller
  /// waits in 1-second steps until the first one finishes.
  /// </summary>
  private void key_down_single(Keys i_keys_o, bool i_shift_b, bool i_control_b, bool i_alt_b){
    if(InvokeRequired){
      Invoke(new MethodInvoker(delegate{ key_down_single(i_keys_o, i_shift_b, i_control_b, i_alt_b); }));
      return;
    }
    while(sw_key_down_single_b){
      System.Threading.Thread.Sleep(1000);
    }
    sw_key_down_single_b=true;    
    key_down(i_keys_o, i_shift_b, i_control_b, i_alt_b);
    sw_key_down_single_b=false;
  }
  /// <summary>
  /// Filters keys before they reach the program. key_b marks keys the open list box sees first, and
  /// unlisted keys are dropped. Shift+Tab becomes Left. Escape passes only when sw_esc_b is set or
  /// a DATA field of an INPUT program is active. Shift+Insert pastes and Shift+Delete becomes Back.
  /// F1 to F4 launch helpers, and Alt+F4 does nothing here. F5 to F8 scroll.
  /// </summary>
  private void key_down(Keys i_keys_o, bool i_shift_b, bool i_control_b, bool i_alt_b){
    bool key_b=false;

    switch(i_keys_o){
      case Keys.None:
      case Keys.Back:
        break;

      case Keys.Tab:
        if(i_shift_b)
          if("START"!=z.program_o.now_kind_s)
            i_keys_o=Keys.Left;

        if("START"!=z.program_o.now_kind_s)
          key_b=true;

        break;

      case Keys.Return:
        key_b=true;
        break;

      case Keys.Escape:
        if(!z.program_o.sw_esc_b)
          if("DATA" !=z.program_o.now_kind_s
            || "INPUT" !=z.program_o.program_s){
            z.beep();
            return;
          }
        break;

      case Keys.Down:
        // Down does nothing on a DATA field whose mark2_c is '/'.
        if("DATA"==z.program_o.now_kind_s && '/'==z.program_o.now_o.mark2_c)
          return;
        if("START"!=z.program_o.now_kind_s)
          key_b=true;
        break;

      case Keys.Up:
      case Keys.Left:
      case Keys.Right:
        break;

      case Keys.Insert:
        if(i_shift_b){
          paste();
          return;
        }
        break;

      case Keys.Delete:
        if(i_shift_b)
          i_keys_o=Keys.Back;
        break;

      case Keys.Next:
      case Keys.Prior:
        key_b=true;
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
        if(i_alt_b)
          return;
        job();
        return;

      case Keys.F5:
        if(i_shift_b)
          z.program_o.scroll_y_line_up(2);
        else
          z.program_o.scroll_y_page_up(2);
        if(z.SW_ABORT==z.sw_err)
          fin();
        return;
        
      case Keys.F6:
        if(i_shift_b)
          z.program_o.scroll_y_line_down(2);
        else
          z.program_o.scroll_y_page_down(2);
        if(z.SW_ABORT==z.sw_err)
          fin();
        return;

      case Keys.F7:
        if(i_shift_b)
          z.program_o.scroll_x_line_up();
        else
          z.program_o.scroll_x_page_up();
        return;

      case Keys.F8:
        if(i_shift_b)
          z.program_o.scroll_x_line_down();
        else
          z.program_o.scroll_x_page_down();
        return;

      case Keys.IMEConvert:
      case Keys.IMENonconvert:
      case Keys.IMEAccept:
      case Keys.IMEModeChange:
      case Keys.Space:
      case Keys.Select:
      case Keys.Print:
      case Keys.Execute:
      case Keys.Snapshot:
      default:
        return;
    }

    if(key_b){
      // A false return from the list box consumes the key.
      if(0!=z.listbox_o.sw)
        if(!z.listbox_o.key_down(i_keys_o))
          return;
    }

    // A non-zero result means the keyboard handled the key itself and the list box is only
    // repositioned. Up still continues on to main.
    if(0!=z.program_o.keyboard_o.key_down(i_keys_o, i_shift_b, i_control_b)){
      if(0!=z.listbox_o.sw)
        z.listbox_o.position();
      if(Keys.Up==i_keys_o)
        goto down;
      return;
    }
    
    down:;
    
    main(i_keys_o, i_shift_b, 1);
    scroll();
  }
  /// <summary>
  /// Traces the error, then shows it once. The texts are cut to 512 and 128 form columns, and the
  /// timer stops. In REAL mode the error is logged, except for job ZZZZ000000. The box repeats
  /// until OK (DialogResult 1) is chosen. Then the texts and sw_err are cleared, and sw_mouse 2
  /// makes mouse_up ignore the next release.
  /// </summary>
  private void err(){
    if(""!=z.db_error_s){
      z.trace(1, "(DB_ERROR):"+z.db_error_s);
      z.trace(1, "(SQL_ERROR):"+z.sql_s);
    }

    z.trace(1, "(ERROR):"+z.err_s+" "+z.err2_s+" "+z.err3_s);

    if(sw_err_msg_b)
      return;
    sw_err_msg_b=true;

    if(z.err_s.Length>512)
      z.err_s=z.set_form_length(z.err_s, 512);
    if(z.err2_s.Length>128)
      z.err2_s=z.set_form_length(z.err2_s, 128);
    if(z.err3_s.Length>128)
      z.err3_s=z.set_form_length(z.err3_s, 128);

    timer(0);

    if("REAL"==z.test_s && "ZZZZ000000"!=z.job_s){
      z.error_log(z.err_s+" "+z.err2_s+" "+z.err3_s);
    }

    while(1!=(int)MessageBox.Show(z.err_s+Environment.NewLine+
      z.err2_s+Environment.NewLine+z.err3_s, 
      Text, MessageBoxButtons.OKCancel,
      MessageBoxIcon.Error, MessageBoxDefaultButton.Button2));

    z.err3_s=z.err2_s=z.err_s="";
    sw_err_msg_b=false;
    z.sw_mouse=2;
    z.sw_err=z.SW_OFF;
  }
  private void help(Object o, EventArgs e_o){
    help();
  }
  /// <summary>
  /// Outside 'F' mode, F1 and the matching menu item start a separate process with a fixed job
  /// code, passing the current job in its arguments.
  /// </summary>
  private void help(){
    if('F'!=z.program_c)
      z.process_i("ZZZZ010101", "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB="+
        z.job_s+" ", "REAL");
  }
  private void menu(Object o, EventArgs e_o){
    menu();
  }
  /// <summary>
  /// Starts the process for the current job's menu, the first 8 characters of job_s.
  /// </summary>
  private void menu(){
    if('F'!=z.program_c)
      z.process_i(z.job_s.Substring(0, 8), "", "REAL");
  }
  private void prog(Object o, EventArgs e_o){
    prog();
  }
  private void prog(){
    if('F'!=z.program_c)
      z.process_i("ZZZZ010201", "ZZZZ_ARG_BEGIN_ENTER=BEGIN_ENTER ZZZZ_ARG_JOB="+
        z.job_s+" ", "REAL");
  }
  private void job(Object o, EventArgs e_o){
    job();
  }
  private void job(){
    if('F'!=z.program_c)
      z.process_i("ZZZZ010111", "", "REAL");
  }
  private void copy(Object o, EventArgs e_o){
    copy();
  }
  /// <summary>
  /// Rebuilds the screen as text from the paint list. It starts with z.text_s, adds newlines for
  /// skipped lines and spaces for skipped columns, and advances by each item's form_length. An item
  /// "AB" at column 1 leaves the column at 3, so an item at column 6 gets 3 spaces first. Passing
  /// true to SetDataObject keeps the text after the program exits.
  /// </summary>
  private void copy(){
    string data_s=z.text_s+Environment.NewLine;
    int paint_cnt_i;

    int paint_line_cnt_i=1;
    int paint_column_cnt_i=1;

    for(paint_cnt_i=0; paint_cnt_i<z.program_o.paint_list_o.paint_a.Count; 
      paint_cnt_i++){
      ic_paint paint_o=(ic_paint)z.program_o.paint_list_o.paint_a[paint_cnt_i];

      if(paint_o.y>paint_line_cnt_i){
        for(; paint_o.y>paint_line_cnt_i; paint_line_cnt_i++)
          data_s+=Environment.NewLine;
        paint_column_cnt_i=1;
      }

      if(paint_o.x>paint_column_cnt_i)
        data_s+="".PadRight(paint_o.x-paint_column_cnt_i);
        
      paint_column_cnt_i=paint_o.x;
      data_s+=paint_o.data_s;
      paint_column_cnt_i+=z.form_length(paint_o.data_s);
    }

    Clipboard.SetDataObject(data_s+Environment.NewLine, true);
    }
  
  private void paste(Object o, EventArgs e_o){
    paste();
    caret_set();
  }
  private void paste(){
    IDataObject idata_o=Clipboard.GetDataObject();
    if(!idata_o.GetDataPresent(DataFormats.UnicodeText))
      return;

    // Only Unicode text is pasted. Both conditions are tested separately, so if feeding the text
    // turns the keyboard off, main runs right away.
    if(0!=z.sw_keyboard)
      z.program_o.keyboard_o.auto(0, (string)idata_o.GetData(DataFormats.UnicodeText));

    if(0==z.sw_keyboard)
      key_press();
  }
  private void print(Object s, EventArgs e_o){
    print();
  }

  private void print(){
    try{
      PrintDocument print_document_o=new PrintDocument();
      PrintDialog print_dialog_o=new PrintDialog();
      print_dialog_o.Document=print_document_o;
      if(DialogResult.OK==print_dialog_o.ShowDialog()){
        print_document_o.PrintPage+=new PrintPageEventHandler(print);
        print_document_o.Print();
      }
    }
    catch(Exception e_o){
      MessageBox.Show(e_o.Message, "Print", MessageBoxButtons.OK);
    }
  }

  /// <summary>
  /// Scales one character cell to fit the page, with a line twice as tall as a column is wide. A
  /// 650x900 margin and an 80x24 form give 8.125 versus 18.75, so 8.125 is used. That value is also
  /// the font size, and the cells are truncated to 8 by 16. z.text_s is drawn on the top line and
  /// the screen one line lower. A failure filling the background is ignored.
  /// </summary>
  private void print(object i_o, PrintPageEventArgs i_e) {
    float x_mag_f=(float)i_e.MarginBounds.Width/(float)z.program_o.form_x_max;
    float y_mag_f=i_e.MarginBounds.Height/(2.0f*(float)z.program_o.form_y_max);
    float mag_f=x_mag_f<y_mag_f?x_mag_f:y_mag_f;
    Font font_o=new Font(z.font_org_s, mag_f);
    
    try{
      i_e.Graphics.FillRectangle(z.brush_ox[z.BACKCOLOR],
        i_e.MarginBounds.Left,
        i_e.MarginBounds.Top,
        mag_f*z.program_o.form_x_max, mag_f*2.0f*z.program_o.form_y_max);
    }
    catch(Exception){
    }

    z.program_o.paint_list_o.on_paint(z, i_e.Graphics, 1,
      (int)mag_f, (int)mag_f*2, font_o, 
      i_e.MarginBounds.Left, i_e.MarginBounds.Top+(int)mag_f*2,
      i_e.MarginBounds.Left+mag_f*z.program_o.form_x_max);

    z.draw_string(i_e.Graphics, (int)mag_f, z.text_s, font_o, Brushes.Black, 
      i_e.MarginBounds.Left, i_e.MarginBounds.Top);
  }

  private void mouse_wheel(Object i_o, MouseEventArgs i_e){
    // A positive wheel delta scrolls up one line, and any other scrolls down one.
    if(0<i_e.Delta)
      z.program_o.scroll_y_line_up(2);
    else
      z.program_o.scroll_y_line_down(2);

    caret_set();
  }

  /// <summary>
  /// Pixel to 1-based line: with y_font 18, y 40 gives 40/18+1=3; never below 1.
  /// </summary>
  private int y_mouse(int i_y){
    int i=i_y/z.y_font+1;
    if(1>i)
      i=1;
    return i;
  }
  /// <summary>
  /// Pixel to the nearest column boundary: with x_font 8, x 13 gives (13+4)/8=2; never below 1.
  /// </summary>
  private int x_mouse(int i_x){
    int i=(i_x+z.x_font/2)/z.x_font;
    if(1>i)
      i=1;
    return i;
  }

  /// <summary>
  /// Drag-copy state: the press column, and the start and farthest stop reached inside the dragged
  /// paint item.
  /// </summary>
  private int x_mouse_down=0;
  private int x_mouse_start=0;
  private int x_mouse_stop=0;

  private int x_offset=0;
  private int y_mouse_down=0;
  private int y_offset=0;
  /// <summary>
  /// Base directory set in on_load.
  /// </summary>
  public string path_s="";

  private void mouse_down(Object i_o, MouseEventArgs i_e){
    x_mouse_down=x_mouse(i_e.X);
    y_mouse_down=y_mouse(i_e.Y);

    // The first press after focus returns only completes the focus state and redraws the caret; it
    // is never treated as a click.
    if(z.FOCUS_ON_TO_ON>z.sw_focus){
      z.sw_focus=z.FOCUS_ON_TO_ON;     
      if(0!=z.sw_keyboard)
        z.program_o.keyboard_o.caret();
    }
    else{
      if(MouseButtons.Left!=i_e.Button)
        return;
      z.sw_mouse=1;
    }
  }
  /// <summary>
  /// z.sw_mouse runs from 1 (pressed) to 2 (dragging, once the column changes) to 3 (selecting
  /// inside one paint item). Only a rightward drag looks for the item under the press cell.
  /// </summary>
  private void mouse_move(Object i_o, MouseEventArgs i_e){
    if(MouseButtons.Left!=i_e.Button)
      return;
    if(z.equal(z.sw_mouse, 0, 1))
      if(x_mouse_down!=x_mouse(i_e.X))
        z.sw_mouse=2;
    if(2==z.sw_mouse && x_mouse_down<x_mouse(i_e.X)){
      if(null!=z.mouse_paint_o){
        // Repainting the previously selected item erases its old highlight.
        z.mouse_paint_o.on_paint(z);
        z.mouse_paint_o=null;
      }

      y_offset=z.program_o.offset_y(y_mouse_down, x_mouse_down);
      x_offset=z.program_o.offset_x(y_mouse_down);
      
      int i, i2;
      for(i=0; i<z.program_o.paint_list_o.paint_a.Count; i++){
        z.mouse_paint_o=(ic_paint)z.program_o.paint_list_o.paint_a[i];
        if(z.mouse_paint_o.y-y_offset>y_mouse_down){
          break;
        }
        else if(z.mouse_paint_o.y-y_offset==y_mouse_down &&
          z.mouse_paint_o.x-x_offset<=x_mouse_down &&
          z.mouse_paint_o.x+z.mouse_paint_o.length-x_offset>x_mouse_down){
          z.sw_mouse=3;
          
          i2=x_mouse_down-z.mouse_paint_o.x+x_offset;
          // The press column is moved back by form_position_code's offset at that point in data_s.
          // form_position then turns it into the character index where the selection starts.
          x_mouse_down-=z.form_position_code(z.mouse_paint_o.data_s, i2);
          i2=x_mouse_down-z.mouse_paint_o.x+x_offset;
          x_mouse_stop=x_mouse_start=z.form_position(z.mouse_paint_o.data_s, i2);
          break;
        }
      }
    }
    if(3==z.sw_mouse)
      mouse_copy(x_mouse(i_e.X));
  }
  /// <summary>
  /// Clamps the pointer to the item's right edge and only ever extends the stop to the right. It
  /// then draws the highlight and copies the selected substring on every call. It returns without
  /// drawing when nothing past the start is selected or drawing fails.
  /// </summary>
  private void mouse_copy(int i_x){
    if(null==z.mouse_paint_o)
      return;

    y_offset=z.program_o.offset_y(y_mouse_down, x_mouse_down);
    x_offset=z.program_o.offset_x(y_mouse_down);

    int i2=z.mouse_paint_o.x+z.mouse_paint_o.length-x_offset;
    if(i2<i_x)
      i_x=i2;
    i2=i_x-z.mouse_paint_o.x+x_offset;
    i_x+=z.form_position_code(z.mouse_paint_o.data_s, i2);

    if(x_mouse_stop <i_x)
      x_mouse_stop=i_x;

    int x1=(x_mouse_down-1)*z.x_font; 
    int y1=(y_mouse_down-1)*z.y_font;
    int x2=(x_mouse_stop -x_mouse_down)*z.x_font;
    int y2=z.y_font-1; 
    
    x1+=z.x_font/2-1;

    int x3=(x_mouse_down-1)*z.x_font;
    
    int x4=z.form_position(z.mouse_paint_o.data_s, x_mouse_stop-z.mouse_paint_o.x+x_offset);
    if(x4<=x_mouse_start)
      return;
    string data_s=z.mouse_paint_o.data_s.Substring(x_mouse_start, x4-x_mouse_start);
    try{
      z.graphics_o.FillRectangle(z.brush('D'), x1-1, y1-1, x2, y2);
      z.text_renderer(z.graphics_o, data_s, z.mouse_paint_o.font_o,
        Color.Black, x3, y1, x2+2, y2);
    }
    catch(Exception){
      return;
    }
    
    try{
      Clipboard.SetDataObject(data_s, true);
    }
    catch(Exception){
    }
  }

  private void mouse_up(Object i_o, MouseEventArgs i_e){
    // A non-left button skips to finish. An active selection gets a final copy. A drag, or a
    // release with the keyboard off, is ignored.
    if(MouseButtons.Left!=i_e.Button)
      goto finish;
    if(3==z.sw_mouse){
      z.sw_mouse=0;
      mouse_copy(x_mouse(i_e.X));
      return;
    }
    if(2==z.sw_mouse || 0==z.sw_keyboard){
      z.sw_mouse=0;
      return;
    }

    y_offset=z.program_o.offset_y(y_mouse_down, x_mouse_down);
    x_offset=z.program_o.offset_x(y_mouse_down);

    if(1!=z.sw_mouse)
      return;
    
    z.sw_mouse=0;
    
    if(1==y_mouse_down){
      key_down_single(Keys.Escape, false, false, false);
    }
    else if(y_mouse_down==z.program_o.keyboard_o.caret_line()-y_offset &&
      (x_mouse_down==z.program_o.keyboard_o.caret_column_form()-x_offset ||
      x_mouse_down==z.program_o.keyboard_o.caret_column_form()-x_offset+1 &&
      2==z.program_o.keyboard_o.caret_length())){
      paste();
    }
    else{
      if(z.equal(z.program_o.now_kind_s, "START", "SET")){
        if(z.program_o.click_data_top==y_mouse_down){
          z.program_o.scroll_y_page_up(1);
          goto finish;
        }
        else if(z.program_o.click_data_bottom==y_mouse_down){
          if("OUTPUT"==z.program_o.program_s && 0!=z.program_o.control_ix[z.program_o.C_0] ||
            "INPUT"==z.program_o.program_s && 0!=z.program_o.control_ix[z.program_o.C_2])
            if(z.program_o.line_now+z.program_o.page_now*z.program_o.form_max+1>
              z.program_o.record_max)
              goto finish;

          z.program_o.scroll_y_page_down(1);
          goto finish;
        }

        // Maps the click to a record cell. Lines count from the first record's line, below the
        // FORM's heading lines, and are grouped by line_offset, columns by column_offset, and the
        // cells are numbered down each column first: cnt = line + (column-1) * line_occurs.
        line_cnt=y_mouse_down-z.program_o.line_start+1-(0<z.program_o.form_start?z.program_o.form_start:0);

        if(1<z.program_o.line_offset)
          line_cnt=(line_cnt+z.program_o.line_offset-1)/
            ((1>z.program_o.line_offset)?1:z.program_o.line_offset);
        
        // With column_offset 20, x 45 gives column 3, capped at column_occurs.
        column_cnt=x_mouse_down/
          ((1>z.program_o.column_offset)?1:z.program_o.column_offset)+1;
        
        if(column_cnt>z.program_o.column_occurs)
          column_cnt=z.program_o.column_occurs;

        cnt=line_cnt+(column_cnt-1)*z.program_o.line_occurs;
        
        // Earlier pages add (page_now-1)*form_max records. Cell 12 on page 2 with form_max 10 is
        // record 22, and with record_max 20 the click falls through to inside.
        if("OUTPUT"==z.program_o.program_s && 0!=z.program_o.control_ix[z.program_o.C_0] ||
          "INPUT"==z.program_o.program_s && 0!=z.program_o.control_ix[z.program_o.C_2])
          if(cnt+(z.program_o.page_now-1)*z.program_o.form_max>z.program_o.record_max)
            goto inside;

        // click 범위가 아닌 경우
        if(1>line_cnt || z.program_o.line_occurs<line_cnt)
          goto inside;

        z.program_o.click_line_cnt=line_cnt;
        z.program_o.click_column_cnt=column_cnt;

        // SET 프로그램
        if("SET"==z.program_o.now_kind_s){
          // In SET, a click on a record acts only while the input start field is current, and then
          // sends Left.
          if(z.program_o.set_input_start==z.program_o.now_cnt &&
            ("OUTPUT"!=z.program_o.program_s || 0!=z.program_o.control_ix[z.program_o.C_0]))
            key_down_single(Keys.Left, false, false, false);
          else
            goto finish;
        }
        else if(z.program_o.line_cnt==z.program_o.click_line_cnt &&
          z.program_o.column_cnt==z.program_o.click_column_cnt){
          // A click on the current cell goes straight to selection: an INPUT program with C_0
          // presses '0', other non-OUTPUT programs fall to inside.
          if("INPUT"==z.program_o.program_s && 0!=z.program_o.control_ix[z.program_o.C_0])
            goto process;
          goto key_down;
        }
        // A different cell raises sw_click_program_b and sends an empty key so main handles the
        // click; OUTPUT programs then also press '0'.
        z.program_o.sw_click_program_b=true;
        key_down_single(Keys.None, false, false, false);
        key_down:;
        if("OUTPUT"!=z.program_o.program_s)
          goto inside;
        
        process:;
        key_press('0');
        goto finish;
      }

      // Clicks outside record cells: START menu lines above the data act as Left. SET fields are
      // searched without offsets, DATA fields with the scroll and current-record line shift
      // removed. The shift is 0 for NOT programs and 1 for the others.
      inside:;
      
      // START,SET 프로그램 메뉴
      if("START"==z.program_o.now_kind_s && 1<y_mouse_down 
        && z.program_o.click_data_top>y_mouse_down){
        key_down_single(Keys.Left, false, false, false);
      }
      else{
        if("SET"==z.program_o.now_kind_s){
          if(z.program_o.click_set_top<=y_mouse_down 
            && z.program_o.click_set_bottom>=y_mouse_down){
            mouse_move(z.program_o.set_a, i_e.X, 0, 0);
            goto finish;
          }
        }
        if("DATA"==z.program_o.now_kind_s){
          mouse_move(z.program_o.data_a, i_e.X, 
            x_offset,
            y_offset+("NOT"==z.program_o.program_s?0:1)-
            (z.program_o.line_cnt-1)*z.program_o.line_offset-1-
            z.program_o.scroll_y_line_top);
        }
      }
    }
    finish:;
    caret_set();
    // A pending abort is reported and may close the form.
    if(z.SW_ABORT==z.sw_err)
      fin();
  }
  /// <summary>
  /// Searches fields in three passes: back along the left_cnt chain from now_cnt, with index 0
  /// skipped; forward from now_cnt; then 1 up to now_cnt-1 with i_sw 0.
  /// </summary>
  private void mouse_move(System.Collections.ArrayList i_a, int i_x, int i_x_offset, int i_y_offset){
    int i=z.program_o.now_cnt;
    for(; -1!=i; i=((ic_data)i_a[i]).left_cnt)
    	if(0<i && i_a.Count>i)
        if(mouse_move2(i, 1, (ic_data)i_a[i], i_x, i_x_offset, i_y_offset))
          return;

    for(i=z.program_o.now_cnt; i<i_a.Count; i++)
      if(mouse_move2(i, 1, (ic_data)i_a[i], i_x, i_x_offset, i_y_offset))
        return;
    
    for(i=1; i<z.program_o.now_cnt; i++)
      if(mouse_move2(i, 0, (ic_data)i_a[i], i_x, i_x_offset, i_y_offset))
        return;
  }
  private bool mouse_move2(int i_i, int i_sw, ic_data i_data_o, 
    int i_x, int i_x_offset, int i_y_offset){
    // Fields marked 'N' never match.
    if('N'==i_data_o.mark2_c)
      return false;
    
    if(mouse_point(i_x, i_data_o, i_x_offset, i_y_offset)){
      if('O'==i_data_o.mark2_c){
        // An 'O' field in a NOT program or in SET runs its CLICK section. If that set sw_click_b
        // or left an error, the program step runs.
        if("NOT"==z.program_o.program_s || "SET"==z.program_o.now_kind_s){
          z.program_o.section_o.section("CLICK", i_data_o);
          if(z.sw_click_b || z.SW_OFF!=z.sw_err){
            z.sw_click_b=false;
            key_press();
          }
        }
      }
      else if(i_i==z.program_o.now_cnt && "SET"==z.program_o.now_kind_s)
        key_down_single(Keys.Return, false, false, false);
      else if(i_x==z.program_o.now_cnt || 0==i_sw)
        return true;
      else{
        // A click moves the focus to the clicked field: now_cnt moves back to an earlier field,
        // skip_cnt is set for a later one, and an empty key lets main act.
        if(i_i<z.program_o.now_cnt)
          z.program_o.now_cnt=i_i;
        else
          z.program_o.skip_cnt=i_i;
        key_down_single(Keys.None, false, false, false);
      }
      return true;
    }
    return false;
  }
  /// <summary>
  /// Matches the press line against the field line less the y offset, and the pixel x against a
  /// span. For column 5, length0 3, no offset and x_font 8, that span is 31 &lt;= x &lt; 63.
  /// </summary>
  private bool mouse_point(int i_x, ic_data i_data_o, int i_x_offset, int i_y_offset){
    if(y_mouse_down==i_data_o.line-i_y_offset && i_x>=
      (i_data_o.column-i_x_offset-1)*z.x_font-1 && i_x<
      (i_data_o.column-i_x_offset+i_data_o.length0)*z.x_font-1)
      return true;
    
    return false;
  }
  /// <summary>
  /// Adds a y_font-wide strip for the vertical bar and one line for the horizontal bar. With x_font
  /// 8, y_font 18, form_x_max 80 and the vertical bar on, the width is 8*81+18=666. It acts only
  /// when forced (i_sw 1) or when the size or a bar flag differs from the values cached in z. The
  /// form is moved to the x_font/y_font corner if fewer than 5 y_font units would remain on the
  /// primary screen.
  /// </summary>
  public void resize(int i_sw){
    if(null==z.program_o)
      return;

    int x=z.x_font*(z.program_o.form_x_max+1)
      +(0==z.program_o.sw_y_scroll?0:1)*z.y_font;
    int y=z.y_font*(z.program_o.form_y_max-1)
      +z.program_o.sw_x_scroll*z.y_font;
    
    point=z.form_o.DesktopLocation;
    Size size_o=SystemInformation.PrimaryMonitorSize;

    if(1==i_sw || 
       z.program_o.sw_x_scroll!=z.scroll_x_now || 
       z.program_o.sw_y_scroll!=z.scroll_y_now ||
       x!=z.x_now ||
       y!=z.y_now){
      
      if(y!=z.y_now || x!=z.x_now)
        z.form_o.ClientSize=new Size(x, y);

      if(1==i_sw || 
        z.program_o.sw_x_scroll!=z.scroll_x_now ||
        x!=z.x_now){

        if(size_o.Width-point.X-z.y_font*5<x)
          point.X=z.x_font;

        if(0==z.program_o.sw_x_scroll)
          Controls.Remove(xbar_o);
        else{
          // Re-adding a bar resets its position and z.program_o.scroll_cnt to 0, and sets its
          // range from the program's form.
          xbar_o.Value=0;
          z.program_o.scroll_cnt=0;
          xbar_o.SmallChange=1; 
          xbar_o.LargeChange=z.program_o.form_x_max;
          xbar_o.Maximum=z.program_o.form_right_max; 
          xbar_o.Size=new Size(z.x_font*z.program_o.form_x_max, z.y_font);
          xbar_o.Dock=DockStyle.Bottom;
          Controls.Add(xbar_o);
        }
        z.scroll_x_now=z.program_o.sw_x_scroll;
      }
      if(1==i_sw || 
         z.program_o.sw_y_scroll!=z.scroll_y_now ||
         y!=z.y_now){
        
        if(size_o.Height-point.Y-z.y_font*5<y)
          point.Y=z.y_font;

        if(0==z.program_o.sw_y_scroll)
          Controls.Remove(ybar_o);
        else{
          ybar_o.Value=0;
          ybar_o.SmallChange=1;
          ybar_o.Maximum=z.program_o.y_maximum;
          ybar_o.LargeChange=z.program_o.y_largechange;
          z.program_o.scroll_cnt=0;
          ybar_o.Size=new Size(z.y_font, z.y_font*z.program_o.form_y_max);
          ybar_o.Dock=DockStyle.Right;
          Controls.Add(ybar_o);
        }
        z.scroll_y_now=z.program_o.sw_y_scroll;
      }
      z.y_now=y;
      z.x_now=x;
      z.form_o.SetDesktopLocation(point.X, point.Y);
    }
  }
  private void ybar(Object i_o, ScrollEventArgs i_e){
    // The bar value is 0-based and scroll_y takes a 1-based line, hence the +1.
    z.program_o.scroll_y(ybar_o.Value+1, 2);

    if(z.SW_ABORT==z.sw_err)
      fin();
  }
  private void xbar(Object i_o, ScrollEventArgs i_e){
    z.program_o.scroll_x(xbar_o.Value);
  }
  protected override void OnResize(EventArgs i_e){
    // Every resize after load forces a full recompute, which also resets the scroll bars to 0.
    if(sw_load_b)
      resize(1);
  }
  protected override void OnPaint(PaintEventArgs i_e){
    // After OnGotFocus sets FOCUS_OFF_TO_ON, a paint advances the state to FOCUS_ON_TO_ON, the
    // value mouse_down compares against.
    if(z.FOCUS_OFF_TO_ON==z.sw_focus)
      z.sw_focus=z.FOCUS_ON_TO_ON;
    
    try{
      z.program_o.paint_list_o.on_paint(z);
    }
    catch(Exception){
    }

    // Each paint also reports any pending error through fin.
    fin();
    caret_set();
  }
  public void fin(){
    if(sw_err_msg_b)
      return;

    // The abort flag is read first because err resets sw_err to SW_OFF.
    bool abort_b=z.SW_ABORT==z.sw_err;
    if(z.SW_OFF!=z.sw_err)
      err();

    if(abort_b && 'J'!=z.program_c ||
      -9==z.sw_program)
      z.form_o.Close();
  }
  /// <summary>
  /// Records the file name before opening it, so a failed open still leaves it in program_name_a.
  /// Each line adds three entries to z.program_a: file index, line number and text; the second
  /// file's first line adds "1", "0", text. A matching first line while sw_setup is -1 switches to
  /// setup mode.
  /// </summary>
  public bool program(string i_s){
    z.program_name_a.Add(i_s);
    string index_s=(z.program_name_a.Count-1).ToString();

    if(!read_o.open(i_s, "")){
      z.sw_err=z.SW_ABORT;
      return false;
    }
    for(int i=0; 0==read_o.read(); i++){
      if(0==i && "* SET_I.TXT TALVONOR"==read_o.data_s && -1==z.sw_setup){
        z.sw_setup=1;
        z.person_s=" (SETUP)";
      }
      z.program_a.Add(index_s);
      z.program_a.Add(i.ToString());
      z.program_a.Add(read_o.data_s);
    }
    read_o.close();
    return true;
  }
  protected override void OnLostFocus(EventArgs e){
    // Any exception, including one from `z` not yet being built, is swallowed.
    try{
      z.sw_focus=z.FOCUS_OFF;
      if(0!=z.sw_keyboard)
        z.program_o.keyboard_o.caret();
    }
    catch(Exception){
    }
  }
  protected override void OnGotFocus(EventArgs e){
    if(z.equal(z.sw_focus, z.FOCUS_START, z.FOCUS_OFF))
      z.sw_focus=z.FOCUS_OFF_TO_ON;
    caret_set();
  }
  private void context_menu(){
    ContextMenu context_menu_o=new ContextMenu();
    
    // The F1 to F4 items are added only outside 'F' mode. The scroll, print, copy, paste and IME
    // items are always present and call the same methods as their keys.
    if('F'!=z.program_c){
      MenuItem menu_item1_o=new MenuItem();
      MenuItem menu_item2_o=new MenuItem();
      MenuItem menu_item3_o=new MenuItem();
      MenuItem menu_item4_o=new MenuItem();

      menu_item1_o.Text="       (F1)=Help";
      menu_item2_o.Text="       (F2)=Menu";
      menu_item3_o.Text="       (F3)=Program Source";
      menu_item4_o.Text="       (F4)=Menu List";

      menu_item1_o.Click+=new EventHandler(help);
      menu_item2_o.Click+=new EventHandler(menu);
      menu_item3_o.Click+=new EventHandler(prog);
      menu_item4_o.Click+=new EventHandler(job);

      context_menu_o.MenuItems.Add(menu_item1_o);
      context_menu_o.MenuItems.Add(menu_item2_o);
      context_menu_o.MenuItems.Add(menu_item3_o);
      context_menu_o.MenuItems.Add(menu_item4_o);
    }
    MenuItem menu_item5_o=new MenuItem();
    MenuItem menu_item6_o=new MenuItem();
    MenuItem menu_item7_o=new MenuItem();
    MenuItem menu_item8_o=new MenuItem();
    MenuItem menu_item9_o=new MenuItem();
    MenuItem menu_item10_o=new MenuItem();
    MenuItem menu_item11_o=new MenuItem();
    MenuItem menu_item12_o=new MenuItem();
    MenuItem menu_item13_o=new MenuItem();
    MenuItem menu_item14_o=new MenuItem();
    MenuItem menu_item15_o=new MenuItem();
    MenuItem menu_item16_o=new MenuItem();
    MenuItem menu_item17_o=new MenuItem();

    menu_item5_o.Text="       (F5)=Scroll Up Page";
    menu_item6_o.Text="(Shift+F5)=Scroll Up";
    menu_item7_o.Text="       (F6)=Scroll Down Page";
    menu_item8_o.Text="(Shift+F6)=Scroll Down";
    menu_item9_o.Text="       (F7)=Scroll Rigth Page";
    menu_item10_o.Text="(Shift+F7)=Scroll Rigth";
    menu_item11_o.Text="       (F8)=Scroll Left Page";
    menu_item12_o.Text="(Shift+F8)=Scroll Left";
    menu_item13_o.Text="  (Ctrl+P)=Print";
    menu_item14_o.Text="  (Ctrl+A)=All Copy";
    menu_item15_o.Text="  (Ctrl+V)=Paste";
    menu_item16_o.Text="IME On";
    menu_item17_o.Text="IME Off";

    menu_item5_o.Click+=new EventHandler(scroll_y_page_up);
    menu_item6_o.Click+=new EventHandler(scroll_y_line_up);
    menu_item7_o.Click+=new EventHandler(scroll_y_page_down);
    menu_item8_o.Click+=new EventHandler(scroll_y_line_down);
    menu_item9_o.Click+=new EventHandler(scroll_x_page_up);
    menu_item10_o.Click+=new EventHandler(scroll_x_line_up);
    menu_item11_o.Click+=new EventHandler(scroll_x_page_down);
    menu_item12_o.Click+=new EventHandler(scroll_x_line_down);
    menu_item13_o.Click+=new EventHandler(print);
    menu_item14_o.Click+=new EventHandler(copy);
    menu_item15_o.Click+=new EventHandler(paste);
    menu_item16_o.Click+=new EventHandler(ime_on);
    menu_item17_o.Click+=new EventHandler(ime_off);

    context_menu_o.MenuItems.Add(menu_item5_o);
    context_menu_o.MenuItems.Add(menu_item6_o);
    context_menu_o.MenuItems.Add(menu_item7_o);
    context_menu_o.MenuItems.Add(menu_item8_o);
    context_menu_o.MenuItems.Add(menu_item9_o);
    context_menu_o.MenuItems.Add(menu_item10_o);
    context_menu_o.MenuItems.Add(menu_item11_o);
    context_menu_o.MenuItems.Add(menu_item12_o);
    context_menu_o.MenuItems.Add(menu_item13_o);
    context_menu_o.MenuItems.Add(menu_item14_o);
    context_menu_o.MenuItems.Add(menu_item15_o);
    context_menu_o.MenuItems.Add(menu_item15_o);
    context_menu_o.MenuItems.Add(menu_item16_o);
    context_menu_o.MenuItems.Add(menu_item17_o);
    ContextMenu=context_menu_o;
  }
  /// <summary>
  /// Menu scroll handlers behave like F5 and F6: they report an abort and restore the caret.
  /// </summary>
  private void scroll_y_page_up(Object o, EventArgs e_o){
    z.program_o.scroll_y_page_up(2);

    if(z.SW_ABORT==z.sw_err)
      fin();

    caret_set();
  }
  private void scroll_y_page_down(Object o, EventArgs e_o){
    z.program_o.scroll_y_page_down(2);

    if(z.SW_ABORT==z.sw_err)
      fin();

    caret_set();
  }
  private void scroll_y_line_up(Object o, EventArgs e_o){
    z.program_o.scroll_y_line_up(2);

    if(z.SW_ABORT==z.sw_err)
      fin();

    caret_set();
  }
  private void scroll_y_line_down(Object o, EventArgs e_o){
    z.program_o.scroll_y_line_down(2);

    if(z.SW_ABORT==z.sw_err)
      fin();

    caret_set();
  }
  private void scroll_x_page_up(Object o, EventArgs e_o){
    z.program_o.scroll_x_page_up();
  }
  private void scroll_x_page_down(Object o, EventArgs e_o){
    z.program_o.scroll_x_page_down();
  }
  private void scroll_x_line_up(Object o, EventArgs e_o){
    z.program_o.scroll_x_line_up();
  }
  private void scroll_x_line_down(Object o, EventArgs e_o){
    z.program_o.scroll_x_line_down();
  }
  private void ime_on(Object o, EventArgs e_o){
    z.sc_o.ImeMode=ImeMode.On;
  }
  private void ime_off(Object o, EventArgs e_o){
    z.sc_o.ImeMode=ImeMode.Off;
  }

  /// <summary>
  /// 0 stops the timer and clears a sw_beep of 1. Any other value restarts it as an auto-reset
  /// timer with that many milliseconds.
  /// </summary>
  public void timer(int i_i){
    z.timer=i_i;
    if(0==z.timer){
      if(1==z.sw_beep)
        z.sw_beep=0;
      timer_o.Stop();
      timer_o.Close(); 
    }
    else{
      timer_o.Interval=z.timer; 
      timer_o.AutoReset=true;
      timer_o.Start();
    }
  }
  public void timer_udp(){
    timer_udp_o.Interval=1; 
    timer_udp_o.AutoReset=true;
    timer_udp_o.Start();
  }
  private void on_timer(object i_o, ElapsedEventArgs i_e){
    // Timer ticks run on pool threads and are ignored unless the keyboard state is 1. The first
    // such tick stops the timer, optionally beeps, and sends Enter through key_down_single.
    if(1!=z.sw_keyboard)
      return;
    timer_o.Stop();
    timer_o.Close(); 
    if(0!=z.sw_beep)
      z.beep();

    key_down_single(Keys.Return, false, false, false);
    Refresh();
  }
  /// <summary>
  /// Polls every 1 ms until input is pending, then cancels the socket receive and confirms with
  /// Enter, once: ticks already running on other threads find the timer stopped.
  /// </summary>
  private void on_timer_udp(object i_o, ElapsedEventArgs i_e){
    lock(timer_udp_o){
      if(1!=z.sw_keyboard || !timer_udp_o.Enabled)
        return;
      timer_udp_o.Stop();
    }
    timer_udp_o.Close();
    z.socket_o.receive_cancel();
    if(0!=z.sw_beep_udp)
      z.beep();

    key_down_single(Keys.Return, false, false, false);
    Refresh();
  }
  private System.ComponentModel.Container components_o = null;
  /// <summary>
  /// Caret errors, including a missing program, are swallowed so that any handler can call this.
  /// </summary>
  private void caret_set(){
    try{
    z.program_o.keyboard_o.caret_set();
    }
    catch(Exception){
    }
  }
  /// <summary>
  /// STAThread is required for the Clipboard and the dialogs. Each ZZZZ_ARG_SLEEP=n argument delays
  /// start-up by n seconds ("=5" gives 5). A non-numeric n, or n below 1, gives 30. If
  /// ic_version.version handles the arguments, the program exits without opening a window.
  /// </summary>
  [STAThread]
  public static int Main(string[] i_arg_sx){
    int sleep_i=0;
    for(int i=0; i<i_arg_sx.Length; i++){
      if(i_arg_sx[i].StartsWith("ZZZZ_ARG_SLEEP=")){
        try{
          sleep_i=Convert.ToInt32(i_arg_sx[i].Substring(15));
        }
        catch(Exception){
          sleep_i=30;
        }
        if(1>sleep_i)
          sleep_i=30;
        
        System.Threading.Thread.Sleep(sleep_i*1000);
      }
    }
    if(ic_version.version("MENU", i_arg_sx))
      return 0;
    Application.Run(new ic_form(i_arg_sx));
    return 0;
  }
}
