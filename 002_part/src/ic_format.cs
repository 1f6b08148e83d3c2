/// <summary>
/// Lays out the fields in z.program_o.data_a on a character grid. It gives each field a line and
/// column, queues marker, title and separator strings on paint_list_o, and sets form size, scroll
/// and click-area values on z.program_o. A first scan checks field widths against X_MAX and picks a
/// layout: a table, with fields as columns, titles staggered over up to six rows and line_occurs
/// records below; or a single-record form, with titles inline and wrapping. The table path returns
/// at once; the form path measures, then paints. If the form overflows Y_MAX it sets C_SCROLL and
/// restarts, so the next scan picks the table.
/// </summary>
internal class ic_format {

	public ic_format() {
	}

	public static int format(ic_z z) {
		int x, ix, i, get_len, get_pos, get_occurs, max_occurs_s, max_occurs_TF, get_line_right;
		int insert_a_blank_line = 0;
		bool flag = false;
		bool single_record, restart, repeat;
		int record_bottom, prompt_title_right, get_set_start, get_set_bottom, last_line, last_column;
		int line_top_offset = 0;
		string s, append_mark0_s, append_mark1_s;
		int m, line;
		ic_data @in, e;
		// Next free column for each of the six staggered title rows; index 5 is the row nearest
		// the data and index 0 the topmost.
		int[] right = new int[6];
		// Runs once, or again after the single-record form overflows Y_MAX and sets restart.
		for (;;) {
			get_line_right = 0;
			last_line = 0;
			last_column = 0;
			line = 0;
			prompt_title_right = 1;
			flag = false;
			append_mark0_s = string.Empty;
			append_mark1_s = string.Empty;

			@in = (ic_data) z.program_o.data_a[0];
			@in.filler = 1;
			// Rows used by the click set, for example top 2 and bottom 4 give 3; a bottom of -1
			// means no click set.
			if (-1 == z.program_o.click_set_bottom) {
				record_bottom = 0;
			}
			else {
				record_bottom = z.program_o.click_set_bottom - z.program_o.click_set_top + 1;
			}
			// Entry 0 is a leading marker column: 12 wide with a MESSAGE title for INPUT, 1 wide
			// when C_0 is set, otherwise 0 wide so later loops skip it.
			if ("INPUT" == z.program_o.program_s) {
				@in.length0 = 12;
				@in.length1 = 12;
				@in.title_s = "MESSAGE    *";
			}
			else
			if (0 != z.program_o.control_ix[z.program_o.C_0]) {
				@in.length0 = 1;
				@in.length1 = 1;
				@in.title_s = "*";
			}
			else {
				@in.length0 = @in.length1 = 0;
				@in.title_s = string.Empty;
			}
			// Titles go through z.edit before any width is measured, so every width below uses the
			// edited text.
			for (m = 0;z.program_o.data_a.Count > m;m++) {
				@in = (ic_data) z.program_o.data_a[m];
				z.edit(ref @in.title_s, @in.title_s);
			}
			single_record = false;
			for (m = 0;z.program_o.data_a.Count > m;m++) {
				@in = (ic_data) z.program_o.data_a[m];
				if ('N' == @in.mark2_c) {
					continue;
				}
				// A field's span is the larger of its value width (capped at X_MAX) and its title
				// width; prompt_title_right is the 1-based column where the next field would
				// start.
				if (z.X_MAX < @in.length0) {
					x = z.X_MAX;
				}
				else {
					x = @in.length0;
				}
				get_len = x;
				if (z.form_length(@in.title_s) > get_len) {
					get_len = z.form_length(@in.title_s);
				}
				if (z.X_MAX < get_len + prompt_title_right - 1) {
					// A field ending past X_MAX forces the single-record form when scrolling is
					// off or for NOT. Otherwise the form widens to fit the desktop if C_WIDTH is
					// clear, or horizontal scrolling is switched on.
					if (0 == z.program_o.control_ix[z.program_o.C_SCROLL] || "NOT" == z.program_o.program_s) {
						single_record = true;
						break;
					}
					if (z.form_x_desktop >= get_len + prompt_title_right - 1 && 0 == z.program_o.control_ix[z.program_o.C_WIDTH]) {
						z.program_o.form_x_max = get_len + prompt_title_right - 1;
						flag = true;
					}
					else {
						z.program_o.sw_x_scroll = 1;
						if (0 == z.program_o.control_ix[z.program_o.C_WIDTH]) {
							z.program_o.form_x_max = z.form_x_desktop;
						}
						flag = true;
					}
				}
				// form_right_max ends up as the rightmost column any field reaches; the table
				// wraps and clamps titles against it.
				if (z.program_o.form_right_max + 1 < get_len + prompt_title_right) {
					z.program_o.form_right_max = get_len + prompt_title_right;
				}
				if (0 != @in.length0) {
					prompt_title_right += x + @in.filler;
				}
			}
			if (!single_record) {
				if ("NOT" != z.program_o.program_s) {
					z.program_o.form_y_max = z.form_y_desktop;
					z.program_o.sw_y_scroll = 2;
					flag = true;
					z.program_o.y_largechange = 1;
					z.program_o.y_maximum = 0;
				}
				// Starts with 12 rows of chrome plus the click set subtracted from the form
				// height, and assumes all six title rows; unused title rows are given back to
				// line_occurs further down.
				if (0 != z.program_o.line_default) {
					z.program_o.line_occurs = z.program_o.line_default;
					z.program_o.form_y_max = z.program_o.line_occurs + record_bottom + 12;
				}
				else {
					z.program_o.line_occurs = z.program_o.form_y_max - record_bottom - 12;
				}
				max_occurs_s = 5;
				if ("NOT" == z.program_o.program_s) {
					z.program_o.line_occurs = 1;
				}
				prompt_title_right = 1;
				line = 0;
				// Provisional placement: a field that would pass form_right_max starts a new band,
				// one title block plus line_occurs rows lower.
				for (m = 0;z.program_o.data_a.Count > m;m++) {
					@in = (ic_data) z.program_o.data_a[m];
					if ('N' == @in.mark2_c) {
						continue;
					}
					if (z.X_MAX < @in.length0) {
						x = z.X_MAX;
					}
					else {
						x = @in.length0;
					}
					if (z.program_o.form_right_max + 1 < x + prompt_title_right) {
						line += max_occurs_s + 3 + z.program_o.line_occurs;
						prompt_title_right = 1;
					}
					@in.line = line;
					@in.column = prompt_title_right;
					if (0 != @in.length0) {
						prompt_title_right += x + @in.filler;
					}
				}
				max_occurs_TF = 0;
				line_top_offset = 4 + record_bottom;
				right[5] = right[4] = right[3] = 1;
				right[2] = right[1] = right[0] = 1;
				e = (ic_data) z.program_o.data_a[0];
				m = 0;
				while (true) {
					if (z.program_o.data_a.Count <= m) {
						// When the loop ends, max_occurs_TF holds the extra title rows used above
						// the lowest one. It is raised by one more when the used rows still reach
						// past prompt_title_right.
						if ( (0 == max_occurs_TF && right[5] > prompt_title_right) ||
							( (1 == max_occurs_TF && right[5] > prompt_title_right && right[4] > prompt_title_right) ||
							(2 == max_occurs_TF && right[5] > prompt_title_right && right[4] > prompt_title_right && right[5] > prompt_title_right) ||
							(3 == max_occurs_TF && right[5] > prompt_title_right && right[4] > prompt_title_right && right[3] > prompt_title_right && right[2] > prompt_title_right) ||
							(4 == max_occurs_TF && right[5] > prompt_title_right && right[4] > prompt_title_right && right[3] > prompt_title_right && right[2] > prompt_title_right && right[1] > prompt_title_right) ) ) {
							max_occurs_TF++;
						}
						// Unused title rows are reclaimed. For example, if titles fit in two rows,
						// max_occurs_TF is 1, so four rows go to line_occurs (or come off
						// form_y_max when line_default fixes the count), and max_occurs_s drops to
						// 1.
						if (max_occurs_s > max_occurs_TF && "NOT" != z.program_o.program_s) {
							if (0 == z.program_o.line_default) {
								z.program_o.line_occurs += max_occurs_s - max_occurs_TF;
							}
							else {
								z.program_o.form_y_max -= max_occurs_s - max_occurs_TF;
							}
							max_occurs_s = max_occurs_TF;
						}
						break;
					}
					@in = (ic_data) z.program_o.data_a[m];
					if (0 == @in.length0 || 'N' == @in.mark2_c) {
						m++;
						continue;
					}
					e = @in;
					// Dry run of the title placement below. It only measures how many title rows
					// are needed and paints nothing.
					get_occurs = z.form_length(@in.title_s);
					get_pos = z.program_o.form_column_offset + @in.column;
					if (get_pos < 1) {
						get_pos = 1;
					}
					// Titles start at their field's column, clamped so they stay inside columns 1
					// through form_right_max.
					if (get_pos + get_occurs > z.program_o.form_right_max + 1) {
						get_pos = z.program_o.form_right_max + 1 - get_occurs;
					}
					// Looks for the lowest row whose free column is at or before get_pos. For
					// example, after a 13-wide title at column 1, right[5] is 15, so a title at
					// column 12 goes up to row 4.
					for (ix = max_occurs_s;0 <= ix;ix--) {
						if (get_pos >= right[ix]) {
							break;
						}
					}
					// No row is free at get_pos, so the title moves to the row with the smallest
					// free column and starts there.
					if (0 > ix) {
						ix = max_occurs_s;
						for (i = max_occurs_s, get_pos = z.program_o.form_right_max + 1;0 <= i;i--) {
							if (get_pos > right[i]) {
								get_pos = right[i];
								ix = i;
							}
						}
					}
					// A title that still does not fit is left out, and its row is not advanced.
					if (z.program_o.form_right_max + 1 >= get_pos + get_occurs) {
						right[ix] = get_pos + get_occurs + 1;
						if (max_occurs_s - ix > max_occurs_TF) {
							max_occurs_TF = max_occurs_s - ix;
						}
					}
					m++;
				}
				// First data row: 4 rows of chrome, the click set, the title rows and the top
				// marker row.
				z.program_o.line_start = 6 + record_bottom + max_occurs_s;
				prompt_title_right = 1;
				line = 0;
				// Placement is redone because the band height depends on max_occurs_s, which may
				// just have shrunk.
				for (m = 0;z.program_o.data_a.Count > m;m++) {
					@in = (ic_data) z.program_o.data_a[m];
					if ('N' == @in.mark2_c) {
						continue;
					}
					if (z.X_MAX < @in.length0) {
						x = z.X_MAX;
					}
					else {
						x = @in.length0;
					}
					if (z.program_o.form_right_max + 1 < x + prompt_title_right) {
						line += max_occurs_s + 3 + z.program_o.line_occurs;
						prompt_title_right = 1;
					}
					@in.line = line;
					@in.column = prompt_title_right;
					if (0 != @in.length0) {
						prompt_title_right += x + @in.filler;
					}
				}
				z.program_o.form_column_offset = 0;
				prompt_title_right = 1;
				line_top_offset = 4 + record_bottom;
				right[5] = right[4] = right[3] = 1;
				right[2] = right[1] = right[0] = 1;
				// Paints one copy of the table for each horizontal block. form_column_offset
				// shifts each copy right by column_offset.
				while (true) {
					e = (ic_data) z.program_o.data_a[0];
					m = 0;
					while (true) {
						if (z.program_o.data_a.Count <= m) {
							break;
						}
						@in = (ic_data) z.program_o.data_a[m];
						// Click bounds are set when m is 0, before the skip test, so they are set
						// even when entry 0 has no width.
						if (0 == m) {
							z.program_o.click_data_top = line_top_offset + max_occurs_s + 1;
							z.program_o.click_data_bottom = line_top_offset + max_occurs_s + 2 + z.program_o.line_occurs;
						}
						if (0 == @in.length0 || 'N' == @in.mark2_c) {
							m++;
							continue;
						}
						e = @in;
						s = string.Empty;
						// Top marker row above the data: the leading column gets an asterisk
						// marker, and other fields get '+', '*' or '-' by mark1_c, repeated across
						// the field width.
						if (0 == m) {
							if ("INPUT" == z.program_o.program_s) {
								s = "********** ";
							}
							s += "*";
						}
						else
						if ('K' == @in.mark1_c) {
							s = string.Empty.PadRight(@in.length0, '+');
						}
						else
						if ('*' == @in.mark1_c) {
							s = string.Empty.PadRight(@in.length0, '*');
						}
						else {
							s = string.Empty.PadRight(@in.length0, '-');
						}
						z.program_o.scroll_y_line_top = line_top_offset + max_occurs_s + 2;
						z.program_o.paint_list_o.add(s, line_top_offset + max_occurs_s + 1, z.program_o.form_column_offset + @in.column, @in.length0, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
						if (z.program_o.column_max < z.program_o.form_column_offset + @in.column + @in.length0) {
							z.program_o.column_max = z.program_o.form_column_offset + @in.column + @in.length0;
						}
						// Bottom marker row below the last data row: '=' for output fields or
						// OUTPUT programs, '#' otherwise.
						s = string.Empty;
						if (0 == m) {
							if ("INPUT" == z.program_o.program_s) {
								s = "========== ";
							}
							s += "#";
						}
						else
						if ('O' == @in.mark2_c || "OUTPUT" == z.program_o.program_s) {
							s = string.Empty.PadRight(@in.length0, '=');
						}
						else {
							s = string.Empty.PadRight(@in.length0, '#');
						}
						z.program_o.paint_list_o.add(s, line_top_offset + max_occurs_s + z.program_o.line_occurs + 2, z.program_o.form_column_offset + @in.column, @in.length0, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
						// Same placement as the dry run, but it paints the title and keeps
						// scroll_x_line_top at the highest title row used.
						get_occurs = z.form_length(@in.title_s);
						get_pos = z.program_o.form_column_offset + @in.column;
						if (get_pos < 1) {
							get_pos = 1;
						}
						if (get_pos + get_occurs > z.program_o.form_right_max + 1) {
							get_pos = z.program_o.form_right_max + 1 - get_occurs;
						}
						for (ix = max_occurs_s;0 <= ix;ix--) {
							if (get_pos >= right[ix]) {
								break;
							}
						}
						if (0 > ix) {
							ix = max_occurs_s;
							for (i = max_occurs_s, get_pos = z.program_o.form_right_max + 1;0 <= i;i--) {
								if (get_pos > right[i]) {
									get_pos = right[i];
									ix = i;
								}
							}
						}
						if (z.program_o.form_right_max + 1 >= get_pos + get_occurs) {
							z.program_o.paint_list_o.add(@in.title_s, line_top_offset + ix, get_pos, get_occurs, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
							right[ix] = get_pos + get_occurs + 1;
						}
						if (z.program_o.scroll_x_line_top > line_top_offset + ix - 1) {
							z.program_o.scroll_x_line_top = line_top_offset + ix - 1;
						}
						m++;
					}
					// With horizontal scrolling, scroll_cnt_max becomes the first visible field
					// whose column lies within X_MAX of column_max.
					if (1 == z.program_o.sw_x_scroll) {
						if ("OUTPUT" == z.program_o.program_s && 0 == z.program_o.control_ix[z.program_o.C_0]) {
							z.program_o.scroll_cnt_start = 1;
						}
						else {
							z.program_o.scroll_cnt_start = 0;
						}
						for (m = 0;z.program_o.data_a.Count > m;m++) {
							@in = (ic_data) z.program_o.data_a[m];
							if (0 == @in.length0 || 'N' == @in.mark2_c) {
								continue;
							}
							z.program_o.scroll_cnt_max = m;
							if (z.X_MAX >= z.program_o.column_max - (z.program_o.form_column_offset + @in.column)) {
								break;
							}
						}
					}
					// Block count is worked out only on the first pass. With fewer than 10 record
					// rows there is one block. Otherwise a block is as wide as the last field's
					// end plus 2, for example 20+10+1+1 = 32, which gives 80/32 = 2 blocks.
					if (0 == insert_a_blank_line) {
						if (10 > z.program_o.line_occurs) {
							get_line_right = 0;
							z.program_o.column_occurs = 1;
						}
						else {
							z.program_o.column_offset = e.column + e.length0 + e.filler;
							z.program_o.column_offset++;
							z.program_o.column_occurs = z.X_MAX / z.program_o.column_offset;
							get_line_right = z.program_o.column_occurs;
							if (0 == z.program_o.column_occurs) {
								z.program_o.column_occurs = 1;
							}
						}
					}
					insert_a_blank_line = 1;
					// If insert_a_blank_line is already 1 from an earlier form pass,
					// get_line_right stays 0 and only one block is painted.
					if (0 >= --get_line_right) {
						break;
					}
					z.program_o.form_column_offset += z.program_o.column_offset;
				}
				// NOT shows a single record, so the form height is cut to just the table.
				if ("NOT" == z.program_o.program_s) {
					z.program_o.begin_line = z.program_o.line_start;
					z.program_o.form_y_max = line_top_offset + max_occurs_s + z.program_o.line_occurs + 3;
					flag = true;
				}
				z.program_o.sw_resize_b = flag;
				return 0;
			}
			restart = false;
			// Single-record form. The first pass (insert_a_blank_line 0) only measures one record;
			// the repeat pass lays out and paints records until the form height is used.
			for (;;) {
				@in = (ic_data) z.program_o.data_a[0];
				z.program_o.line_occurs = 1;
				z.program_o.form_column_offset = z.program_o.column_offset = 0;
				z.program_o.column_occurs = 1;
				z.program_o.line_start = ("NOT" != z.program_o.program_s ? record_bottom + 5 : 4);
				z.program_o.click_data_top = z.program_o.line_start - 1;
				line_top_offset = z.program_o.line_start;
				if ("INPUT" == z.program_o.program_s || 0 != z.program_o.control_ix[z.program_o.C_0]) {
					@in.title_s = string.Empty;
				}
				repeat = false;
				// Each iteration lays out one record, whose fields span line+1 rows.
				for (;;) {
					line = 0;
					append_mark0_s = string.Empty;
					append_mark1_s = string.Empty;
					// On the painting pass each record gets a full-width '=' separator on the row
					// above it.
					if (1 == insert_a_blank_line && "NOT" != z.program_o.program_s) {
						s = string.Empty.PadRight(z.X_MAX, '=');
						z.program_o.paint_list_o.add(s, line_top_offset - 1, 1, z.X_MAX, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
					}
					if ("INPUT" == z.program_o.program_s) {
						prompt_title_right = 11;
						((ic_data) z.program_o.data_a[0]).length0 = ((ic_data) z.program_o.data_a[0]).length1 = 1;
					}
					else
					if (0 != z.program_o.control_ix[z.program_o.C_0]) {
						prompt_title_right = 0;
						((ic_data) z.program_o.data_a[0]).length0 = ((ic_data) z.program_o.data_a[0]).length1 = 1;
					}
					else {
						prompt_title_right = 1;
						((ic_data) z.program_o.data_a[0]).length0 = ((ic_data) z.program_o.data_a[0]).length1 = 0;
					}
					for (m = 0;z.program_o.data_a.Count > m;m++) {
						@in = (ic_data) z.program_o.data_a[m];
						// A zero-width field takes the position of the field before it. Entry 1
						// keeps its own line and column.
						if (0 == @in.length0) {
							if (1 != m) {
								@in.line = last_line;
								@in.column = last_column;
							}
							last_line = @in.line;
							last_column = @in.column;
						}
						else {
							last_line = @in.line;
							last_column = @in.column;
							if (0 == @in.length0 || 'N' == @in.mark2_c) {
								continue;
							}
							if (z.X_MAX < @in.length0) {
								@in.length0 = x = z.X_MAX;
								@in.length1 = x = z.X_MAX;
							}
							else {
								x = @in.length0;
							}
							// Each title gets two marker characters, such as "Name" becoming
							// "Name-#". Entry 0 has no title.
							if (0 != m) {
								append_mark0_s = ('K' == @in.mark1_c) ? "+" : (('*' == @in.mark1_c) ? "*" : "-");
								append_mark1_s = ('O' == @in.mark2_c || "OUTPUT" == z.program_o.program_s) ? "=" : "#";
								s = @in.title_s + append_mark0_s + append_mark1_s;
								x = z.form_length(s);
							}
							else {
								x = 0;
								s = string.Empty;
							}
							get_set_start = line;
							get_set_bottom = prompt_title_right;
							prompt_title_right += x;
							// The title wraps to column 1 of the next line when it would pass
							// X_MAX.
							if (z.X_MAX < prompt_title_right) {
								line++;
								prompt_title_right = 1;
								get_set_start = line;
								get_set_bottom = prompt_title_right;
								prompt_title_right += x;
							}
							// If title plus value will not fit, both move to the next line when
							// they fit together. For example, at column 66 a 6-wide title and
							// 20-wide value move down with the value at column 8. Otherwise only
							// the value wraps, to column 1.
							if (z.X_MAX < prompt_title_right + @in.length0 + 2) {
								if (z.X_MAX > x + @in.length0 + 2) {
									get_set_bottom = 1;
									prompt_title_right = 1 + x;
									get_set_start = line + 1;
								}
								else {
									prompt_title_right = 0;
								}
								line++;
								// A record taller than the screen allows switches on C_SCROLL and
								// restarts the outer loop, which then builds the scrolling table.
								if (z.Y_MAX < z.program_o.line_start + line + 2 && "NOT" != z.program_o.program_s) {
									z.program_o.control_ix[z.program_o.C_SCROLL] = 1;
									restart = true;
									break;
								}
							}
							@in.line = line;
							@in.column = prompt_title_right + 1;
							prompt_title_right += @in.length0 + @in.filler + 1;
							if (1 == insert_a_blank_line && string.Empty != s) {
								z.program_o.paint_list_o.add(s, line_top_offset + get_set_start, get_set_bottom, x + 1, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
							}
						}
					}
					if (restart) {
						break;
					}
					// End of the measuring pass. It sets vertical scroll values, switches to
					// painting and starts the record layout again.
					if (0 == insert_a_blank_line) {
						if ("NOT" != z.program_o.program_s) {
							z.program_o.y_largechange = 1;
							z.program_o.y_maximum = 0;
							if (0 == z.program_o.line_default) {
								z.program_o.form_y_max = z.form_y_desktop;
								flag = true;
							}
						}
						insert_a_blank_line = 1;
						repeat = true;
						break;
					}
					// A record that reaches Y_MAX sets line_max. Vertical scrolling is turned on
					// only when line_max reaches the desktop height.
					if (z.Y_MAX <= z.program_o.line_start + line) {
						z.program_o.line_max = z.program_o.line_start + line + 1;
						if (z.program_o.line_max >= z.form_y_desktop) {
							z.program_o.form_y_max = z.form_y_desktop;
							z.program_o.scroll_y_line_top = z.program_o.line_start;
							z.program_o.sw_y_scroll = 1;
						}
						else {
							z.program_o.form_y_max = z.program_o.line_max + 1;
							flag = true;
						}
					}
					else {
						z.program_o.scroll_y_line_top = z.program_o.line_start;
					}
					// Next record starts below this one's rows plus its separator.
					line_top_offset += line + 2;
					if ("NOT" == z.program_o.program_s) {
						break;
					}
					// Stops when another record would not fit above form_y_max, or when
					// line_default records have been laid out.
					if (z.program_o.line_default != 0) {
						if (line_top_offset + line >= z.program_o.form_y_max - 1 || (z.program_o.line_occurs >= z.program_o.line_default)) {
							break;
						}
					}
					else
					if (line_top_offset + line >= z.program_o.form_y_max - 1) {
						break;
					}
					z.program_o.line_occurs++;
				}
				if (!repeat) {
					break;
				}
			}
			if (!restart) {
				break;
			}
		}

		// Reached only from the single-record form. line_offset is the row stride of one record,
		// and the closing separator marks where the click area and form end.
		if ("NOT" != z.program_o.program_s) {
			z.program_o.line_offset = line + 2;

			s = string.Empty.PadRight(z.X_MAX, '=');
			z.program_o.paint_list_o.add(s, line_top_offset - 1, 1, z.X_MAX, z.font_s, z.font_o, z.brush_ox[z.BACKCOLOR], z);
			z.program_o.click_data_bottom = line_top_offset - 1;

			if (z.program_o.form_y_max != z.program_o.click_data_bottom + 1) {
				z.program_o.form_y_max = z.program_o.click_data_bottom + 1;
				flag = true;
			}

			z.program_o.sw_y_scroll = 2;
		}
		else {
			// NOT has one record, so the form is exactly as tall as it.
			z.program_o.form_y_max = line + z.program_o.line_start + 1;
			flag = true;
		}
		// flag is raised wherever form size or scrolling was changed above.
		z.program_o.sw_resize_b = flag;
		return 0;
	}
}
