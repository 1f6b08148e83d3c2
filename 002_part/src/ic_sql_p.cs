/*
 * Runs SQL text against a PostgreSQL database through Npgsql for the shared ic_z object, and
 * returns 0 on success or 5 on failure. One connection is reused across calls until the user ID
 * changes, with sw tracking closed, open and in-transaction states. BEGIN TRAN, COMMIT and
 * ROLLBACK go through transaction(). Other statements are read result set by result set into the
 * caller's list or an output file. npgsql_error turns driver messages into the codes left in
 * z.db_error_s.
 */
using System;
using System.Collections;
using System.Data;
using Npgsql;
using NpgsqlTypes;

public class ic_sql_p {
	ic_z z;

	int i, sw, column, sw_file;
	/// <summary>
	/// OFF means no connection, ON means open with no transaction, and TRANSACTION means a
	/// transaction that transaction() will end.
	/// </summary>
	int OFF = 0, ON = 1, TRANSACTION = 2;
	string out_s, sep_s;
	string user_id_s = "", connection_s = "", db_s = "";

// CONSTRUCTER
	public ic_sql_p(ic_z i_z) {
		z = i_z;
		write_o = new ic_write(z);

		npgsql_command_o = new NpgsqlCommand();
		npgsql_command_o.CommandTimeout = 0;

		npgsql_connection_o = new NpgsqlConnection();
		if (OFF != sw) {
			close(z.COMMIT);
		}
		db_s = z.db_s;
		// Overrides the 0 above, so commands use z.timeout_sql.
		npgsql_command_o.CommandTimeout = z.timeout_sql;
		connection_s = "Server=" + z.server_name_s + ";";
		sw = OFF;
	}

	// SQL EXECUTION
	public int sql(ArrayList o_data_a, string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s) {
		int status_i = 0;

		z.db_cancel = -1;
		z.db_error_s = string.Empty;
		if ("SQL" == i_command_s) {
			o_data_a.Clear();
		}

		// A different user closes the connection, committing through z.COMMIT, and the block below
		// opens a new one.
		if (OFF != sw && i_user_id_s != user_id_s) {
			close(z.COMMIT);
		}
		user_id_s = i_user_id_s;

		if (OFF == sw) {
			// user_id_s already holds the original spelling for the change check. The connection
			// uses the lower-cased user, "i_" plus the lower-cased z.system_s, and the password
			// unchanged.
			i_user_id_s = i_user_id_s.ToLower();
			try {
				npgsql_connection_o.ConnectionString = connection_s + "Database=i_" + z.system_s.ToLower() +
					";User ID=" + i_user_id_s.ToLower() + ";Password=" + i_passwd_s + ";Encoding=UNICODE;";
			}
			catch (NpgsqlException e) {
				npgsql_error(e);
				goto JUMP;
			}

			try {
				npgsql_connection_o.Open();
			}
			catch (NpgsqlException e) {
				// A failed Open is followed by Close before the error is recorded and the call
				// ends with status 5.
				npgsql_connection_o.Close();
				npgsql_error(e);
				goto JUMP;
			}
			catch (System.Exception e) {
				npgsql_connection_o.Close();
				z.err_s = "npgsql Open()" + e.Message;
				z.db_error_s = db_s + "?";
				goto JUMP;
			}
			sw = ON;

		}

		// FILE2 must come before FILE, since both start with FILE. FILE2 uses the name as given,
		// while FILE adds z.path_s and z.DIR_S.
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
			for (i = 6; i_sql_s.Length > i; i++) {
				if (' ' != i_sql_s[i]) {
					break;
				}
			}
			// A transaction is begun only from ON, but sw becomes TRANSACTION in either case.
			// BEGIN without TRAN falls through and runs as SQL.
			if (tmp_s.Substring(i).StartsWith("TRAN")) {
				if (ON == sw) {
					npgsql_transaction_o = npgsql_connection_o.BeginTransaction();
					npgsql_command_o.Transaction = npgsql_transaction_o;
				}
				sw = TRANSACTION;
				goto JUMP2;
			}
		}
		else if (tmp_s.StartsWith("COMMIT ") || "COMMIT" == tmp_s.TrimEnd()) {
			// The result of transaction() is not checked, so COMMIT and ROLLBACK return 0 even
			// when they throw. The message still lands in z.err_s.
			transaction(0);
			goto JUMP2;
		}
		else if (tmp_s.StartsWith("ROLLBACK ") || "ROLLBACK" == tmp_s.TrimEnd()) {
			transaction(1);
			goto JUMP2;
		}

		z.sql_s = i_sql_s;

		npgsql_command_o.CommandText = i_sql_s;
		npgsql_command_o.Connection = npgsql_connection_o;

		try {
			npgsql_data_reader_o = npgsql_command_o.ExecuteReader();
		}
		catch (NpgsqlException e) {
			npgsql_error(e);
			goto JUMP;
		}

		z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
		z.db_error_s = string.Empty;
		while (true) {
			z.db_column_cnt = npgsql_data_reader_o.FieldCount;
			z.db_cancel = -1;
			for (i = 0; z.db_column_cnt > i; i++) {
				// Names are upper-cased first, so a column reported as z_cancel also sets
				// z.db_cancel.
				if ("Z_CANCEL" == npgsql_data_reader_o.GetName(i).ToUpper()) {
					z.db_cancel = i;
					break;
				}
			}
			// Only non-negative RecordsAffected values add to the total.
			z.db_affected_cnt += (0 <= npgsql_data_reader_o.RecordsAffected) ? npgsql_data_reader_o.RecordsAffected : 0;
			while (true) {
				// A nonzero z.sql_limit stops the call with status 0 once that many rows have been
				// counted across all result sets.
				if (0 != z.sql_limit && z.sql_limit <= z.db_record_cnt) {
					npgsql_data_reader_o.Close();
					goto JUMP2;
				}
				try {
					if (false == npgsql_data_reader_o.Read()) {
						try {
							// Switches to the next result set, whose columns are read again by the
							// outer loop. With no set left, the call succeeds.
							if (npgsql_data_reader_o.NextResult()) {
								break;
							}
						}
						catch (NpgsqlException e) {
							npgsql_error(e);
							goto JUMP;
						}
						npgsql_data_reader_o.Close();
						goto JUMP2;
					}
				}
				catch (NpgsqlException e) {
					npgsql_error(e);
					goto JUMP;
				}

				z.db_record_cnt++;
				out_s = string.Empty;

				for (column = 0; z.db_column_cnt > column; column++) {
					if (npgsql_data_reader_o.IsDBNull(column)) {
						tmp_s = string.Empty;
					}
					else if (-1 != Array.IndexOf(dbtype_sx, npgsql_data_reader_o.GetDataTypeName(column))) {
						tmp_s = z.datetime(npgsql_data_reader_o.GetDateTime(column), 0);
					}
					else {
						tmp_s = npgsql_data_reader_o.GetValue(column).ToString().TrimEnd();
						// Byte arrays become decimal numbers joined with no separator, so {1, 255}
						// gives "1255".
						if ("System.Byte[]" == tmp_s) {
							tmp_s = string.Empty;
							byte[] byte_xx = (byte[]) npgsql_data_reader_o.GetValue(column);
							foreach (byte byte_x in byte_xx) {
								tmp_s += byte_x;
							}
						}
					}
					if (OFF == sw_file) {
						// Each value goes to one flat list, so a row takes z.db_column_cnt
						// consecutive entries.
						o_data_a.Add(tmp_s);
					}
					else {
						out_s += z.csv_out(ref sep_s, tmp_s, i_file_s);
						// The line is joined with sep_s from z.csv_out and written after the last
						// column. A failed write gives status 5.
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
		// The reader can still be open after a failed read or write, so it is closed here.
		if (null != npgsql_data_reader_o && false == npgsql_data_reader_o.IsClosed) {
			npgsql_data_reader_o.Close();
		}
		if (z.sw_cgi == 0) {
			z.err3_s = i_sql_s;
		}
		else {
			z.err3_s = string.Empty;
		}
	// Both exits close the output file and reset z.sql_limit, so the limit covers one call.
	JUMP2:
		write_o.close();
		z.sql_limit = 0;
		return status_i;
	}

	void npgsql_error(NpgsqlException i_e) {
		z.err_s = "(" + i_e.Position + ")" + i_e.Message;
		// db_error_s starts as db_s plus "0" and keeps that value unless a named case or a parsed
		// code replaces it.
		z.db_error_s = db_s + "0";

		int i;
		i = 0;
		// i is the offset where a numeric code is expected after a known prefix. It is used only
		// when no named case below matches, and an unknown prefix leaves it at 0.
		if (i_e.Message.StartsWith("ORA-")) {
			i = 4;
		}
		else if (i_e.Message.StartsWith("[DB2/NT] SQL")) {
			i = 12;
		}
		else if (i_e.Message.StartsWith(" SQL")) {
			i = 4;
		}
		else if (i_e.Message.StartsWith("ERROR [")) {
			i = 7;
		}

		int i2;
		// When the message contains "ERROR: ", z.err_s keeps the position but drops the text
		// before it.
		if (-1 != (i2 = i_e.Message.IndexOf("ERROR: "))) {
			z.err_s = "(" + i_e.Position + ")" + i_e.Message.Substring(i2);
		}

		// Named cases are tried in order and the first match wins. Phrases or SQLSTATE codes such
		// as 42P07 or 23505 anywhere in the message map to _ALREADY, _NOT_EXIST, _PARSER,
		// _DUPLICATE_KEY or _PERMISSION_DENIED.
		if (-1 != i_e.Message.IndexOf(" already exists")
			|| -1 != i_e.Message.IndexOf("ERROR: 42710: ")
			|| -1 != i_e.Message.IndexOf("ERROR: 42P06: ")
			|| -1 != i_e.Message.IndexOf("ERROR: 42P07: ")
			) {
			z.db_error_s = db_s + "_ALREADY";
			return;
		}
		if (true == i_e.Message.EndsWith(" does not exist")
			|| -1 != i_e.Message.IndexOf("\" does not exist")
			|| -1 != i_e.Message.IndexOf("ERROR: 42883: ")
			|| -1 != i_e.Message.IndexOf("ERROR: 42P01: ")
			) {
			z.db_error_s = db_s + "_NOT_EXIST";
			return;
		}
		if (-1 != i_e.Message.IndexOf("ERROR:  parser: ")) {
			z.db_error_s = db_s + "_PARSER";
			return;
		}
		if (-1 != i_e.Message.IndexOf("ERROR:  Cannot insert a duplicate key ")
			|| -1 != i_e.Message.IndexOf("ERROR:  duplicate key ")
			|| -1 != i_e.Message.IndexOf("ERROR: duplicate key ")
			|| -1 != i_e.Message.IndexOf("ERROR: 23505: ")
			) {
			z.db_error_s = db_s + "_DUPLICATE_KEY";
			return;
		}
		if (-1 != i_e.Message.IndexOf("ERROR:  permission denied ")) {
			z.db_error_s = db_s + "_PERMISSION_DENIED";
			return;
		}
		// Skips zeros at the offset. If the message ends first, db_error_s stays db_s plus "0".
		for (; ; i++) {
			if (i_e.Message.Length <= i) {
				return;
			}
			if ('0' != i_e.Message[i]) {
				break;
			}
		}
		// The code runs until a character outside '0' to 'Z', a range holding digits, capitals and
		// a few punctuation marks. For " SQL0204N is undefined", i starts at 4, skips a zero to 5,
		// and the scan stops at the space at 9, giving "204N".
		for (i2 = i; ; i2++) {
			if (i_e.Message.Length <= i2) {
				return;
			}
			if ('0' > i_e.Message[i2] || 'Z' < i_e.Message[i2]) {
				break;
			}
		}
		z.db_error_s = db_s + i_e.Message.Substring(i, i2-i).ToUpper();
	}

// TRANSACTION
	public int transaction(int i_commit) {
		int status_i = 0;

		// Commits when i_commit equals z.COMMIT and otherwise rolls back. A throw returns 1, and
		// sw goes back to ON in both cases.
		if (TRANSACTION == sw) {
			try {
				if (z.COMMIT == i_commit) {
					npgsql_transaction_o.Commit();
				}
				else {
					npgsql_transaction_o.Rollback();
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
		// Ends a transaction with i_commit, closes an open connection and sets sw to OFF, so the
		// next sql() reconnects.
		transaction(i_commit);
		if (OFF != sw) {
			transaction(0);
			npgsql_connection_o.Close();
		}
		sw = OFF;
	}

// MEMBER VAIABLE
	private NpgsqlConnection npgsql_connection_o;
	private NpgsqlTransaction npgsql_transaction_o;
	private NpgsqlCommand npgsql_command_o;
	private NpgsqlDataReader npgsql_data_reader_o;

	private ic_write write_o;
	/// <summary>
	/// Matched exactly against GetDataTypeName, so spelling and case must equal what Npgsql reports
	/// for those columns.
	/// </summary>
	string[] dbtype_sx = new string[] {
			"timestamp"
			, "timestamp with time zone"
			, "timestamptz"
			};

}
