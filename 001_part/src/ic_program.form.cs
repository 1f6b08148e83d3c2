/*
 * Runs a form-driven record program over the shared field lists: `begin2` runs the BEGIN section
 * and places the cursor on the DATA or SET fields before handing control to `main`. `program`
 * wraps the add, change or cancel SQL in a transaction, with the optional STOP_BEFORE and
 * STOP_AFTER sections run inside it. `run_sql` loads result cells into `sql0_a` and sizes the
 * paging and scrollbar. `form_data` paints one page of those cells into the `data_a` fields. The
 * scroll methods move `record_start_cnt` and repaint. `data_save` and `data_cancel` snapshot and
 * restore field values and brushes.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

public partial class ic_program
{
	public void begin2()
	{
		line = begin_line;

		// A nonzero result from the BEGIN section aborts the program and nothing else runs.
		if(0 != section( "BEGIN", BEGIN ) )
		{
			z.sw_err = z.SW_ABORT;
		}
		else
		{
			// When `sw_program` is non-negative and differs from the program list count, the
			// cursor setup and the call to `main` are skipped.
			if(0 <= z.sw_program && z.program_list_o.a.Count != z.sw_program ) {}
			else
			{
				// Programs with kind 'M' or mode "NOT" start on the DATA fields; the others start
				// on SET field 1, first showing SET field 0 when `set_start` is 0.
				if('M' == z.program_c || "NOT" == program_s )
				{ 
					begin_data();
					data_save("DATA");
				}
				else {
					if(0 == set_start)
						display(0, (ic_data)set_a[0], "SET");
					begin_set(1);
				}

				// Keys.Return makes `main` act as if Enter were pressed at once; Keys.None just
				// waits, unless control C_BEGIN_ENTER is set.
				main (
					(0 == control_ix[C_BEGIN_ENTER] && ("NOT" == program_s || 1 == z.program_list_o.a.Count || -1 != set_input_end_cnt) ) ? Keys.None : Keys.Return,
					false, 0);	
			}
		}
	}

	void begin_data()
	{
		now_kind_s = "DATA";
		now_cnt = data_start;
		keyboard_start_cnt = -1;
		now_a = data_a;

		// Example: with `line_offset` 2 and `line_start` 3, line becomes 2+2=4; a `line_start` of
		// 0 leaves just `line_offset`.
		line = line_offset + (0 < line_start ? line_start-1 : 0);
		column = column_offset;
	}

	void begin_set( int i_start )
	{
		now_kind_s = "SET";
		now_cnt = i_start;
		keyboard_start_cnt = -1;
		now_a = set_a;
		keyboard_cnt = set_input_start;

		// SET fields are placed by their own positions, so the line and column origin is reset to
		// zero before the values are snapshotted.
		line = column = 0;
		data_save("SET");
	}

	/// <summary>
	/// Builds an UPDATE whose SET part holds the data columns (omitted for CANCEL) plus
	/// `z.z_update` columns, and whose WHERE part joins key columns with AND.
	/// </summary>
	string update( string i_s )
	{
		string s1_s = "";

		if( "CANCEL" != i_s ) s1_s = sql_data_all(",",' ', 1, i_s);
		// An empty column list for CHANGE means nothing to write; `sw_msg` is set to `txt_ng_same`
		// and an empty statement is returned, which `program_change` detects through `sw_msg`.
		if( "CHANGE" == i_s && "" == s1_s )
		{
			sw_msg = z.txt_ng_same;
			return "";
		}

		return " UPDATE " + table_edit_s + " SET "
			+ ("CANCEL" == i_s ? "" : s1_s + program_name_data_sep_s)
			+ z.z_update(i_s, "") + " WHERE "
			+ sql_data_all(" AND ", 'K', 1, "");
	}

	int program_change( int i_sw )
	{
		int i, i1;
		int sw_ret = 0;

		if("INPUT" == program_s && 0 == i_sw )
		{
			// Each data field whose `mark1_c` is blank is checked against the next value in
			// `sql_a`, counting from index 1 of the row just selected in `program`; a mismatch
			// stops the change with `txt_ng_data`.
			for( i=1, i1=1; i < data_a.Count; i++ )
			{
				if( ' ' != ((ic_data)data_a[i]).mark1_c ) continue;

				if(!( (ic_data)data_a[i] ).compare_save((string)z.sql_o.sql_a[i1++], z))
				{
					sw_msg = z.txt_ng_data;
					return 1;
				}
			}
		}

		// -1 is a marker: if `update` changes `sw_msg`, the change had nothing to write.
		sw_msg = -1;
		string s1_s = update("CHANGE");
		if( -1 != sw_msg )
		{
			// With a nonzero `i_sw` the empty change is not an error: `sw_ret` stays 0, no SQL
			// runs and `txt_ok_3` is reported.
			if(0 == i_sw) return 1;
		}
		else sw_ret = z.sql_o.sql_usr(s1_s,z.inp_out_s);

		if(0 == sw_ret) sw_msg = z.txt_ok_3;
		else sw_msg = z.txt_ng_xxxx;

		return sw_ret;
    }

    int program_cancel()
	{
		// Passes `usr_s` as the second argument, where the add and change paths pass
		// `z.inp_out_s`.
		int i_sw = z.sql_o.sql_usr(update("CANCEL"),usr_s);

		if(0 == i_sw) {
			sw_msg = z.txt_ok_1;
		}
		else {
			sw_msg = z.txt_ng_xxxx;
		}

		return i_sw;
	}

	int program_add()
	{
		int i_sw;
		string s_s;

		// With no existing row an INSERT is built from key columns, data columns and `z` columns;
		// otherwise the existing row is updated with mode "ADD".
		if(0 == z.db_record_cnt )
		{
			s_s = "INSERT INTO " + table_edit_s
				+ "(" + program_name_key_s + program_name_data_sep_s + program_name_data_s + "," + z.z_insert_name()
				+ ")VALUES(" + sql_data_all(",",'K', 0, "") + program_name_data_sep_s + sql_data_all(",",' ', 0, "")
				+ "," + z.z_insert_value() + ")";
		}
		else s_s = update("ADD");

		i_sw = z.sql_o.sql_usr(s_s,z.inp_out_s);
		if(0 == i_sw) {
			sw_msg = z.txt_ok_2;
		}
		else {
			sw_msg = z.txt_ng_xxxx;
		}

		return i_sw;
	}

	/// <summary>
	/// The mode comes from `data_a[0]`: "1" cancels, "2" adds, "3" changes and "0" only reports.
	/// `sw1` records that a transaction was opened, so COMMIT or ROLLBACK is issued only then.
	/// Returns 0 on success or 1 on failure.
	/// </summary>
	int program(int i_sw)
	{
		int i;
		int sw1 = 0;
		string s_s = ((ic_data)data_a[0]).data_s;
		z.err_s = "";

		if( "" != ((ic_data)etc_a[STOP_BEFORE]).section1_s || "" != ((ic_data)etc_a[STOP_BEFORE]).section2_s ) {
			if(0 != z.sql_o.sql_usr("BEGIN TRANSACTION",z.inp_out_s) ) goto PROGRAM_ROLLBACK;

			sw1 = 1;
			if(0 != section( "STOP_BEFORE", STOP_BEFORE)) { 
				sw_msg = z.txt_ng_xxxx;
				goto PROGRAM_ROLLBACK;
			}
		}

		if( "" != table_s && "" != program_name_key_s && 0 == control_ix[C_PROGRAM] )
		{
			if(0 == sw1)
				if(0 != z.sql_o.sql_usr("BEGIN TRANSACTION",z.inp_out_s) ) goto PROGRAM_ROLLBACK;

			sw1 = 1;
			// Selects Z_CANCEL for the current key, plus the data columns for mode "3". If the
			// select fails and `i_sw` is 0, the transaction rolls back; a nonzero `i_sw` lets
			// processing continue past these checks.
			if(0 != z.sql_o.sql_same( sql_select("Z_CANCEL" + ("3" != s_s || "" == program_name_data_s ? "" : "," + program_name_data_s),1))) if( 0 == i_sw ) goto PROGRAM_ROLLBACK;

			if("2" == s_s )
			{
				// For an add, a found row whose first selected column is empty blocks the add with
				// `txt_ng_find`.
				if( 0 != z.db_record_cnt && 0 < z.sql_o.sql_a.Count && "" == (string)z.sql_o.sql_a[0] )
				if(0 == i_sw )
				{
					sw_msg = z.txt_ng_find;
					goto PROGRAM_CANCEL;
				}
			}
			else
			{
				// When no row is found, mode "1" with a nonzero `i_sw` skips to the end, and mode
				// "3" turns into an add.
				if( z.equal(0, z.db_record_cnt, z.sql_o.sql_a.Count) )
				{
					if(0 == i_sw)
					{
						sw_msg = z.txt_ng_none;
						goto PROGRAM_CANCEL;
					}

					if("1" == s_s ) goto PROGRAM_END;

					if("3" == s_s) s_s = "2";
					else s_s = "";
				}
				else if("" != (string)z.sql_o.sql_a[0] )
				{
					// A row whose first selected column is non-empty is handled like a missing
					// row: it gives `txt_ng_1` when `i_sw` is 0, and is otherwise redirected the
					// same way.
					if(0 == i_sw)
					{
						sw_msg = z.txt_ng_1;
						goto PROGRAM_CANCEL;
					}

					if("1" == s_s ) goto PROGRAM_END;

					if("3" == s_s) s_s = "2";
					else s_s = "";
				}
			}

			if("3" == s_s) i = program_change(i_sw);
			else if("1" == s_s) i = program_cancel();
			else if("2" == s_s) i = program_add();
			else i = 0;

			if(0 != i) goto PROGRAM_CANCEL;
		}

// The success message follows the original mode in `data_a[0]`, not the possibly rewritten `s_s`.
PROGRAM_END:
		if( "2" == ((ic_data)data_a[0]).data_s ) { sw_msg = z.txt_ok_2; }
		else if( "3" == ((ic_data)data_a[0]).data_s ) { sw_msg = z.txt_ok_3; }
		else if( "1" == ((ic_data)data_a[0]).data_s ) { sw_msg = z.txt_ok_1; }
		else if( "0" == ((ic_data)data_a[0]).data_s ) { sw_msg = z.txt_ok_0; }

		if( "" != ((ic_data)etc_a[STOP_AFTER]).section1_s || "" != ((ic_data)etc_a[STOP_AFTER]).section2_s ) {
			if(0 == sw1)
				if(0 != z.sql_o.sql_usr("BEGIN TRANSACTION",z.inp_out_s) ) goto PROGRAM_ROLLBACK;

			sw1 = 1;
			if(0 != section( "STOP_AFTER", STOP_AFTER)) {
				sw_msg = z.txt_ng_xxxx;
				goto PROGRAM_ROLLBACK;
			}
		}

		if(1 == sw1) z.sql_o.sql_same("COMMIT TRANSACTION");

		// The field values are written back into the cached row on both the success and failure
		// paths.
		data_to_sql0();
		return 0;

// The error text is the `lang_a` entry for `sw_msg` with its first character dropped; control then
// falls through to the rollback.
PROGRAM_CANCEL:
		if("" == z.err_s ) z.err_s = ((string)z.lang_a[sw_msg]).Substring(1);

PROGRAM_ROLLBACK:
		if(1 == sw1) z.sql_o.sql_same("ROLLBACK TRANSACTION");

		data_to_sql0();
		return 1;
	}

	void data_to_sql0()
	{
		if( "INPUT" == program_s )
		{
			int i;
			// Example: with `record_cnt` 3 and 4 columns, `i2` starts at 8, so `data_a[1..4]` go
			// to `sql0_a[8..11]`.
			int i2 = (record_cnt-1)*sql_column_cnt_ix[0];

			for(i=1;sql_column_cnt_ix[0]>=i && data_a.Count > i;i++,i2++)
				sql0_a[i2] = ((ic_data)data_a[i]).data_s;
		}
    }

	bool run_sql()
	{
		int i, i1;
		string s_s = "";

		where_and_s = "WHERE";

		// `sql_limit_org` applies to this one run and is then cleared.
		z.sql_limit = sql_limit_org;
		sql_limit_org = 0;

		if(!z.edit(ref s_s, sql_s)) { 
			z.sw_err = z.SW_ERROR;
			return false; 
		}

		sql_cnt_ix[0] = 0;

		// A preset `output_record_cnt` skips the query and takes its record and column counts
		// instead.
		if(0 == output_record_cnt)
		{
			display_time();
			display_msg((string)z.lang_a[z.txt_run]);
			if( 0 != z.sql_o.sql_sel(
				sql0_a,
				sel_s,
				sel_test_s,
				s_s
			))
			{
				// Control C_ERROR_SQL decides whether a failed select aborts or is only an error.
				if(0 == control_ix[C_ERROR_SQL]) z.sw_err = z.SW_ABORT;
				else z.sw_err = z.SW_ERROR;
			}
		}
		else {
			z.db_record_cnt = output_record_cnt;
			z.db_column_cnt = output_column_cnt;
			z.db_affected_cnt = 0;
			z.db_cancel = -1;
		}

		display_msg("");
		if( z.SW_OFF != z.sw_err) return false;

		sql_record_cnt_ix[0] = z.db_record_cnt;
		sql_column_cnt_ix[0] = z.db_column_cnt;
		z.sql_count_123 = z.db_affected_cnt;
		page_now = line_now = 1;

		// `page_max` is rounded up, for example 25 records with `form_max` 10 give 3 pages.
		page_max = z.db_record_cnt/form_max;
		msg_a.Clear();
		msg_a.Add(0);

		cancel = z.db_cancel;
		record_cnt = record_start_cnt = 1;
		if( 0 != z.db_record_cnt%form_max ) page_max++;

		record_down_limit = record_limit = record_max = z.db_record_cnt;
		// Pads `record_limit` up to a page boundary: 25 records give `i` 5 and a limit of 30; 20
		// records give `i` 10 and also 30.
		i = form_max - (record_max%form_max);
		record_limit += i;

		column_cnt = line_cnt = 1;

		// For INPUT without C_2 or C_MAX, an extra blank page is allowed for new records, and
		// `sql0_a` gains three pages of empty cells, for example 10×4×3=120.
		if("INPUT" == program_s && 0 == control_ix[C_2] && 0 == control_ix[C_MAX])
		{
			record_limit += form_max;
			record_down_limit = record_limit;
			page_max++;

			if(1 > i)
			{
				record_limit++;
				page_max++;
			}

			i1 = form_max * sql_column_cnt_ix[0] * 3;
			for(i=0;i1 > i;i++) sql0_a.Add("");
		}

		if( !form_data (1)) return false;

		if("" == page_s) page_s = "PAGE";

		// Example: `page_max` 3 and `form_max` 10 give LargeChange 10 and Maximum 29; fewer than 2
		// pages use a step of 1.
		y_largechange = 2 > page_max ? 1 : form_max;
		y_maximum = (1 > page_max ? 1 : page_max) * y_largechange-1;
        z.sc_o.ybar_o.Maximum = y_maximum;
		z.sc_o.ybar_o.LargeChange = y_largechange;

		return true;
	}

	public void scroll_x_page_down() { scroll_x(scroll_x_offset + form_x_max); }
	public void scroll_x_page_up() { scroll_x(scroll_x_offset - form_x_max); }
	public void scroll_x_line_down() { scroll_x(scroll_x_offset + 1); }
	public void scroll_x_line_up() { scroll_x(scroll_x_offset -1); }

	public void scroll_x( int i_i )
	{
		if(0 == sw_x_scroll) return;
		// The offset is clamped to the scrollbar range, and repainting happens only when it
		// changes.
		if(0 > i_i) i_i = 0;
		else if(z.sc_o.xbar_o.Maximum < i_i) i_i = z.sc_o.xbar_o.Maximum;

		if( i_i != scroll_x_offset )
		{
			scroll_x_offset = z.sc_o.xbar_o.Value = i_i;
			paint_list_o.on_paint( z );
		}
	}

	public void scroll_y_page_down( int i_sw ) { scroll_y(record_start_cnt + form_max, i_sw); }
	public void scroll_y_page_up( int i_sw ) { scroll_y(record_start_cnt - form_max, i_sw); }
	public void scroll_y_line_down( int i_sw ) { scroll_y(record_start_cnt + 1, i_sw); }
	public void scroll_y_line_up( int i_sw ) { scroll_y(record_start_cnt -1, i_sw); }

	public void scroll_y( int i_i, int i_sw )
	{
		if(0 == sw_y_scroll || 0 == z.sc_o.ybar_o.Maximum ) return;
		if(  1 > i_i) i_i = 1;

		// Converts the 1-based record into a 0-based bar value, capped so a full page fits:
		// Maximum 29 with LargeChange 10 caps at 20, meaning record 21.
		int i = i_i - 1;
		if(0 > i) i = 0;
		else if( i > z.sc_o.ybar_o.Maximum - z.sc_o.ybar_o.LargeChange + 1 )
			i = z.sc_o.ybar_o.Maximum - z.sc_o.ybar_o.LargeChange + 1;

		if(record_start_cnt == (i + 1) ) return;

		// With `i_sw` 2 while on START, Keys.Left is sent to `main` before moving.
		if(2 == i_sw && "START" == now_kind_s) { main(Keys.Left, false, 1); }

		record_start_cnt = i + 1;
		// Mode 1 only moves the offset, which `offset_y` applies when painting; the full repaint
		// below is for the other modes.
		if(1 == sw_y_scroll) {
			z.sc_o.ybar_o.Value = scroll_y_offset= i;
			return;
		}

		// A nonzero `i_sw` also moves the cursor to the first shown record.
		if(0 != i_sw)
		{
			record_cnt = record_start_cnt;
			column_cnt = line_cnt = 1;
		}

		sql_cnt_ix[0] = (record_start_cnt-1)*sql_column_cnt_ix[0];
		// Example: `record_start_cnt` 21 with `form_max` 10 gives `page_now` 3 and `line_now` 1.
		if( 1 >= form_max ) page_now = record_start_cnt;
		else page_now = (record_start_cnt/form_max) + 1;

		line_now = record_start_cnt - (form_max*(page_now-1));
		form_data (1);
		display_page();
		z.sc_o.ybar_o.Value = i;
	}

	public bool form_data (int i_sw)
	{
		int i, i1, i2, i3;
		int sql_cnt_ix_save = sql_cnt_ix[0];
		// `record_cnt2` is the absolute record number of the first painted row; it advances once
		// per row across the column and line grid.
		int record_cnt2 = form_max*(page_now-1) + line_now;

		int i_msg = -1;
		string now_kind_save_s = now_kind_s;

		int now_cnt_save = now_cnt;
		int line_save = line;
		int column_save = column;
		ArrayList now_a_save = new ArrayList(now_a);

		z.page_sw_s = "";

		for(i1 = column = 0; column_occurs > i1; i1++)
		{
			for(i2=0,line=line_start; line_occurs > i2; i2++,line+=line_offset)
			{
				if( "INPUT" == program_s )
				{
					// Row message: none when clearing; a cached `msg_a` entry if present;
					// otherwise -2 for an empty cancel cell, or -1 past `record_max`; else
					// `txt_xx_1`.
					if( 0 == i_sw ) i_msg = -1;
					else if(msg_a.Count > record_cnt2 ) i_msg = (int)msg_a[record_cnt2];
					else if(-1 == cancel || sql_cnt_ix_save + cancel >= sql0_a.Count || "" == (string)sql0_a[sql_cnt_ix_save + cancel])
						if(record_max < record_cnt2) i_msg = -1; else i_msg = -2;
					else i_msg = z.txt_xx_1;

					display( 0 > i_msg ? "" : ((string)z.lang_a[i_msg]).Substring(1),
						line + ((ic_data)data_a[0]).line, 1 + column, 10, 'L');
					// `msg_a` grows by appending, so its index matches the record number only
					// while records are painted in order.
					if(!(msg_a.Count > record_cnt2))
						msg_a.Add(i_msg);

					display("",line + ((ic_data)data_a[0]).line, column + 12 , 1, 'W');
				}

				if("OUTPUT" == program_s && 0 != control_ix[C_0] )
					display("",line + ((ic_data)data_a[0]).line, column + 1, 1, 'W');

				for( i3 = 1; data_a.Count > i3; i3++)
				{
					w_data_o = (ic_data)data_a[i3];

					// A field is blanked when clearing, when it lies beyond the column count or
					// past the cached cells, or on an unused new row with no message.
					if( 0 == i_sw || sql_column_cnt_ix[0] < i3 || sql0_a.Count < sql_cnt_ix_save + i3 || record_max < record_cnt2 && 0 > i_msg )
					{
						w_data_o.data_s = "";
						i = 0;
					}
					else {
						w_data_o.data_s = (string)sql0_a[sql_cnt_ix_save + i3 - 1];
						i = 1;
					}

					// Fields marked 'N' or with zero length are not drawn.
					if('N' != w_data_o.mark2_c && 0 != w_data_o.length0 )
						display( i, w_data_o, line, column );
				}

				// Only rows within the loaded records run the SQL section and recoloring, and a
				// failure stops painting at once.
				if( 0 != i_sw && record_max >= record_cnt2 )
				{
					if( 0 != section("SQL",SQL))
						return false;

					now_kind_s = "SQL";
					if(0 != section_color())
					return false;
				}

				sql_cnt_ix_save += sql_column_cnt_ix[0];

				record_cnt2++;
			}

			column += column_offset;
		}

		// Restores the cursor state saved at entry, since the SQL section changes `now_kind_s`.
		now_kind_s = now_kind_save_s;
		now_cnt = now_cnt_save;
		now_a = now_a_save ;

		line = line_save;
		column = column_save ;

		return true;
	}

	bool data_set( ref string o_s )
	{
		char c_c_wk = ' ';

		// Takes the next tab-delimited word, expands it with `z.edit`, resolves a leading '$'
		// through `set_data`, then upper-cases it. Empty input returns true with an empty result.
		z.prog_word(ref o_s, "\t");
		if("" == o_s ) return true;
		if(!z.edit( ref o_s, o_s)) return false;

		if("" == o_s ) return true;

        if ('$' == o_s[0] )
            if (!set_data(ref o_s, ref c_c_wk, o_s))
                return false;
        o_s = o_s.ToUpper();

        return true;
    }

    public void data_save( string i_s )
	{
		ArrayList a = "SET" == i_s ? set_a : data_a;
		int i;

		if( "DATA" == i_s )
		{
			// For DATA, brushes are first reset from their originals and recolored, so the
			// snapshot holds the base colors.
			for(i=0; data_a.Count > i; i++)
				((ic_data)a[i]).brush_o = (Brush)((ic_data)a[i]).org_brush_o.Clone();

			section_color();
		}

		for(i=0; a.Count > i; i++)
		{
			((ic_data)a[i]).data_save_s = ((ic_data)a[i]).data_s;
			((ic_data)a[i]).brush_save_o = (Brush)((ic_data)a[i]).brush_o.Clone();
		}
	}

	public void data_cancel( string i_s )
	{
		ArrayList a = "SET" == i_s ? set_a : data_a;
		// Starts at 1, so element 0 keeps its current value; each restored field is redisplayed.
		for(int i=1; a.Count > i; i++)
		{
			((ic_data)a[i]).data_s = ((ic_data)a[i]).data_save_s;
			((ic_data)a[i]).brush_o = (Brush)((ic_data)a[i]).brush_save_o.Clone();

			display(2, (ic_data)a[i], now_kind_s);
		}

		section_color();
	}

	public bool end()
	{
		if( 0 != section( "END", END ) ) return false;
		return true;
	}

	public bool exit( string i_s, string i_cmd_s )
	{
		int i = now_cnt;

		// The search starts at the current field and must land on a different one, unless the
		// command is EXIT. On success `exit_cnt` is set, and `now_o` is overwritten either way.
		if(z.equal(now_kind_s, "SET", "DATA", "START"))
			if(find_name( ref i, ref now_o, i_s, now_a))
				if( i != now_cnt || "EXIT" == i_cmd_s )
				{
					exit_cnt = i;
					return true;
				}

		z.err_s = i_cmd_s + "[" + i_s + "] Error";
		return false;
	}

	/// <summary>
	/// Searches DATA from index 1, then SET, WORK and TABLE. The kind of the matching list is
	/// returned, and "TABLE" is left in place when nothing matches.
	/// </summary>
	public bool find_name( ref ic_data o_data_o, ref string o_kind_s, string i_s )
	{
		int i = 1;
		o_kind_s = "DATA";

		if( find_name( ref i, ref o_data_o, i_s, data_a) ) return true;

		i = 0;
		o_kind_s = "SET";
		if( find_name( ref i, ref o_data_o, i_s, set_a) ) return true;

		i = 0;
		o_kind_s = "WORK";
		if( find_name( ref i, ref o_data_o, i_s, work_a) ) return true;

		i = 0;
		o_kind_s = "TABLE";
		if( find_name( ref i, ref o_data_o, i_s, table_a) ) return true;

		return false;
	}

	public bool find_name( ref int o_i, ref ic_data o_data_o, string i_s, ArrayList i_a )
	{
		// Matching is against the upper-cased name, starting at `o_i`; a miss sets `o_i` to -1 and
		// the data to null.
		i_s = i_s.ToUpper();

		for(;  i_a.Count > o_i; o_i++)
			if( ((ic_data)i_a[o_i]).name_s == i_s )
		{
			o_data_o = (ic_data)i_a[o_i];
			return true;
		}

		o_i = -1;
		o_data_o = null;

		return false;
	}

	public int offset_x( int i_line )
	{
		// Only lines below `click_set_bottom` shift horizontally, so the SET area stays fixed.
		if( 1 == sw_x_scroll && i_line > click_set_bottom ) return scroll_x_offset;
		return 0;
	}

	public int offset_y(int i_line, int i_column)
	{
		if( 1 == sw_y_scroll && i_line >= scroll_y_line_top ) return scroll_y_offset;
		return 0;
	}

	/// <summary>
	/// Unlike `find_name`, this compares the name as given, without upper-casing, and returns the
	/// first character of `type1_s`, or a blank.
	/// </summary>
	public bool set_data( ref ic_data o_data_o, ref string o_s, ref char o_c, string i_s, ArrayList i_a )
	{
		for(int i=0;i_a.Count > i;i++)
			if( ((ic_data)i_a[i]).name_s == i_s )
		{
			o_data_o = (ic_data)i_a[i];
			o_s = o_data_o.data_s;
			o_c =  1 > o_data_o.type1_s.Length ? ' ' : o_data_o.type1_s[0];
			return true;
		}

		o_data_o = null;
		o_s = "";
		o_c = ' ';
		return false;
	}

	public bool set_data( ref string o_s, ref char o_type_c, string i_s)
	{
		return set_data( ref o_s, ref o_type_c, i_s, 0 );
	}
}
