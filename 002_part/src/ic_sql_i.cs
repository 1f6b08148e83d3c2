/*
 * Runs SQL text against a DB2 database through IBM.Data.DB2 for the shared ic_z object, and
 * returns 0 on success or 5 on failure. One connection stays open between calls and is reopened
 * only when the user ID changes. BEGIN TRAN, COMMIT and ROLLBACK are handled by transaction().
 * Other statements are read result set by result set, either into the caller's list or as
 * separator-joined lines written through ic_write. Counts and error codes are left in z.
 */
using System;
using System.Collections;
using System.Data;
using IBM.Data.DB2;

public class ic_sql_i {
	ic_z z;

	int i, sw, column, sw_file;
	/// <summary>
	/// Values of sw: OFF means no connection, ON means open with no transaction, and TRANSACTION
	/// means BeginTransaction was called and transaction() must end it.
	/// </summary>
	int OFF = 0, ON = 1, TRANSACTION = 2;
	string out_s, sep_s;

	/// <summary>
	/// user_id_s is the user of the open connection. It is compared on each call to decide whether
	/// that connection can be reused.
	/// </summary>
	string user_id_s = "", connection_s = "", db_s = "";

// CONSTRUCTER
	public ic_sql_i(ic_z i_z) {
		z = i_z;
		write_o = new ic_write(z);

		db2_command_o = new DB2Command();
		db2_command_o.CommandTimeout = 0;

		db2_connection_o = new DB2Connection();
		if (OFF != sw) {
			close(z.COMMIT);
		}
		db_s = z.db_s;
		// Only the server part is fixed here. The database, user and password are appended when
		// sql() opens the connection.
		connection_s = "Server=" + z.server_name_s + ";";
		sw = OFF;
	}

	// SQL EXECUTION
	public int sql(ArrayList o_data_a, string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s) {
		int status_i = 0;

		z.db_cancel = -1;
		z.db_error_s = string.Empty;
		if ("SQL" == i_command_s) {
			// Only the exact command SQL empties the list, so other non-file commands append after
			// what it already holds.
			o_data_a.Clear();
		}

		// A different user closes the open connection, committing through z.COMMIT, so the block
		// below reconnects as the new user.
		if (OFF != sw && i_user_id_s != user_id_s) {
			close(z.COMMIT);
		}
		user_id_s = i_user_id_s;

		if (OFF == sw) {
			try {
				db2_connection_o.ConnectionString = connection_s + "Database=I_" + z.system_s + ";User ID=" + i_user_id_s
					+ ";Password=" + z.set_char(i_passwd_s) + ";";
				}
			catch (DB2Exception e) {
				db2_error(e);
				goto JUMP;
			}

			try {
				db2_connection_o.Open();
			}
			catch (DB2Exception e) {
				db2_connection_o.Close();
				db2_error(e);
				goto JUMP;
			}
			catch (System.Exception e) {
				db2_connection_o.Close();
				z.err_s = "OLEDB Open()" + e.Message;
				z.db_error_s = db_s + "?";
				goto JUMP;
			}
			sw = ON;

		}

		// FILE2 is tested first because it also starts with FILE. FILE2 uses the name as given,
		// while FILE places it under z.path_s and z.DIR_S.
		if (i_command_s.StartsWith("FILE2")) {
			sw_file = ON;

			if (false == write_o.open(i_file_s, i_add_s, i_encode_s)) {
				goto JUMP;
			}
		}
		else if (i_command_s.StartsWith("FILE")) {
			sw_file = ON;

			if (false == write_o.open(z.path_s + z.DIR_S + i_file_s, i_add_s, i_encode_s)) {
				goto JUMP;
			}
		}
		else {
			sw_file	= 0;
		}

		string tmp_s = i_sql_s.ToUpper();
		if (tmp_s.StartsWith("BEGIN ")) {
			// Skips the spaces after BEGIN. For "begin   tran" the loop stops at index 8, so
			// Substring(8) gives "TRAN".
			for (i = 6; i_sql_s.Length > i; i++) {
				if (' ' != i_sql_s[i]) {
					break;
				}
			}
			// BeginTransaction is called when TRAN follows and no transaction is already active.
			if (tmp_s.Substring(i).StartsWith("TRAN") && TRANSACTION != sw) {
				db2_transaction_o = db2_connection_o.BeginTransaction();
				db2_command_o.Transaction	= db2_transaction_o;
				sw = TRANSACTION;
			}
			// Every statement starting with BEGIN returns here with status 0 and is never sent to
			// the server.
			goto JUMP2;
		}
		else if (tmp_s.StartsWith("COMMIT ") || "COMMIT" == tmp_s.TrimEnd()) {
			if (0 != transaction(0)) {
				goto JUMP;
			}
			goto JUMP2;
		}
		else if (tmp_s.StartsWith("ROLLBACK ") || "ROLLBACK" == tmp_s.TrimEnd()) {
			if (0 != transaction(1)) {
				goto JUMP;
			}
			goto JUMP2;
		}

		z.sql_s = i_sql_s;

		db2_command_o.CommandText = i_sql_s;
		db2_command_o.Connection = db2_connection_o;

		try {
			db2_data_reader_o = db2_command_o.ExecuteReader();
		}
		catch (DB2Exception e) {
			db2_error(e);
			goto JUMP;
		}

		// Record and affected counts add up over all result sets of this call, while the column
		// count is replaced for each set.
		z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
		z.db_error_s = string.Empty;
		while (true) {
			z.db_column_cnt = db2_data_reader_o.FieldCount;
			z.db_cancel = -1;
			for (i = 0; z.db_column_cnt > i; i++) {
				// z.db_cancel holds the index of the first column named exactly Z_CANCEL in the
				// current result set, or -1 when there is none.
				if ("Z_CANCEL" == db2_data_reader_o.GetName(i)) {
					z.db_cancel = i;
					break;
				}
			}
			// RecordsAffected is negative for row-returning statements, so only non-negative
			// values are added.
			z.db_affected_cnt += (0 <= db2_data_reader_o.RecordsAffected) ? db2_data_reader_o.RecordsAffected : 0;
			while (true) {
				// A nonzero z.sql_limit caps the rows read across all result sets. With a limit of
				// 10, the call returns 0 before reading an eleventh row.
				if (0 != z.sql_limit && z.sql_limit <= z.db_record_cnt) {
					db2_data_reader_o.Close();
					goto JUMP2;
				}
				try {
					if (false == db2_data_reader_o.Read()) {
						try {
							// NextResult moves to the next result set, and the outer loop rereads
							// its columns. When no set remains, the reader is closed and the call
							// succeeds.
							if (db2_data_reader_o.NextResult()) {
								break;
							}
						}
						catch (DB2Exception e) {
							db2_error(e);
							goto JUMP;
						}
						db2_data_reader_o.Close();
						goto JUMP2;
					}
				}
				catch (DB2Exception e) {
					db2_error(e);
					goto JUMP;
				}

				z.db_record_cnt++;
				out_s = string.Empty;

				for (column = 0; z.db_column_cnt > column; column++) {
					if (db2_data_reader_o.IsDBNull(column)) {
						tmp_s = string.Empty;
					}
					else if (-1 != Array.IndexOf(dbtype_sx, db2_data_reader_o.GetDataTypeName(column))) {
						tmp_s = z.datetime(db2_data_reader_o.GetDateTime(column), 0);
					}
					else {
						tmp_s = db2_data_reader_o.GetValue(column).ToString().TrimEnd();
						// Byte arrays become their hex bytes concatenated, for example {1,
						// 255} becomes "01FF".
						if ("System.Byte[]" == tmp_s) {
							tmp_s = string.Empty;
							byte[] byte_xx = (byte[]) db2_data_reader_o.GetValue(column);
							foreach (byte byte_x in byte_xx) {
								tmp_s += byte_x.ToString("X2");
							}
						}
					}
					if (OFF == sw_file) {
						// Without a file, each value is appended to one flat list, so a row fills
						// z.db_column_cnt consecutive entries.
						o_data_a.Add(tmp_s);
					}
					else {
						out_s += z.csv_out(ref sep_s, tmp_s, i_file_s);
						// The line is written only after the last column. A failed write ends the
						// call with status 5.
						if (column + 1 != z.db_column_cnt) {
							out_s += sep_s;
						}
						else if (false == write_o.write(out_s)) {
							goto JUMP;
						}
					}
				}
			}
		}

	JUMP:
		status_i = 5;
		if (null != db2_data_reader_o && false == db2_data_reader_o.IsClosed) {
			db2_data_reader_o.Close();
		}
		if (z.sw_cgi == 0) {
			z.err3_s = i_sql_s;
		}
		else {
			z.err3_s = string.Empty;
		}
	// Both exits close the output file and reset z.sql_limit, so a limit applies to one call only.
	JUMP2:
		write_o.close();
		z.sql_limit = 0;
		return status_i;
	}

	/// <summary>
	/// Native error 0 with an ORA- message takes the code from the text. For "ORA-00942: ..." the
	/// zeros are skipped to index 6, the colon sits at 9, and db_error_s becomes db_s plus "942".
	/// </summary>
	void db2_error(DB2Exception i_e) {
		z.err_s = i_e.Message;
		if (0 < i_e.Errors.Count) {
			z.db_error_s = db_s + i_e.Errors[0].NativeError;
		}
		if (db_s + "0" == z.db_error_s && true == i_e.Message.StartsWith("ORA-")) {
			int j;
			for (j = 4; ; j++) {
				if (i_e.Message.Length <= j) {
					return;
				}
				if ('0' != i_e.Message[j]) {
					break;
				}
			}
			int k;
			if (-1 == (k = i_e.Message.IndexOf(':', j))) {
				return;
			}
			z.db_error_s = db_s + i_e.Message.Substring(j, k-j);
		}
	}

// TRANSACTION
	public int transaction(int i_commit) {
		int status_i = 0;

		// Acts only inside a transaction. It commits when i_commit equals z.COMMIT and otherwise
		// rolls back. It returns 1 if that throws, yet sw still goes back to ON.
		if (TRANSACTION == sw) {
			try {
				if (z.COMMIT == i_commit) {
					db2_transaction_o.Commit();
				}
				else {
					db2_transaction_o.Rollback();
				}
			}
			catch (System.Exception e) {
				z.err_s = e.Message;
				status_i = 1;
			}
			sw = ON;
		}
		return status_i;
	}

// CLOSE
	public void close(int i_commit) {
		transaction(i_commit);
		if (OFF != sw) {
			transaction(0);
			db2_connection_o.Close();
		}
		sw = OFF;
	}

// MEMBER VAIABLE
	private DB2Connection db2_connection_o;
	private DB2Transaction db2_transaction_o;
	private DB2Command db2_command_o;
	private DB2DataReader db2_data_reader_o;

	private ic_write write_o;
	/// <summary>
	/// Type names whose values are read with GetDateTime and formatted by z.datetime instead of
	/// printed as text.
	/// </summary>
	string[] dbtype_sx = new string[] {
			"TIMESTAMP"
			};
}
