/*
 * Runs SQL text against a SQL Server database through System.Data.SqlClient for the shared ic_z
 * object, and returns 0 on success or 5 on failure. A connection opened for one user is kept
 * between calls and replaced when the user ID changes, with sw recording closed, open and
 * in-transaction states. BEGIN TRAN, COMMIT and ROLLBACK go through transaction(). Other
 * statements are read result set by result set into the caller's list or into an output file via
 * ic_write.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

public class ic_sql_m {
	ic_z z;
	int i, sw, column, sw_file;
	/// <summary>
	/// sw values: OFF is no connection, ON is open without a transaction, and TRANSACTION is open
	/// with one that transaction() must end.
	/// </summary>
	int OFF = 0, ON = 1, TRANSACTION = 2;
	string out_s, sep_s;
	string user_id_s = "", connection_s = "", db_s = "";

// CONSTRUCTER
	public ic_sql_m(ic_z i_z) {
		z = i_z;
		write_o = new ic_write(z);

		mssql_command_o = new SqlCommand();
		mssql_command_o.CommandTimeout = 0;

		mssql_connection_o = new SqlConnection();
		if (OFF != sw) {
			close(z.COMMIT);
		}
		db_s = z.db_s;
		// This replaces the 0 set above, so queries run with z.timeout_sql.
		mssql_command_o.CommandTimeout = z.timeout_sql;
		// A named instance follows a backslash. Server "srv" with instance "A" gives "Data
		// Source=srv\A;", and an empty instance gives "Data Source=srv;".
		connection_s = "Data Source=" + z.server_name_s +
			(string.Empty != z.instance_s ? "\\" + z.instance_s : string.Empty) + ";";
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

		// A changed user closes the connection, committing through z.COMMIT, and a new one is
		// opened below.
		if (OFF != sw && i_user_id_s != user_id_s) {
			close(z.COMMIT);
		}
		user_id_s = i_user_id_s;

		if (OFF == sw) {
			try {
				// No database is named, so the login's default database is used.
				mssql_connection_o.ConnectionString = connection_s + "User ID=" + user_id_s + ";" +
					"Password=" + z.set_char(i_passwd_s) + ";" + "Connect Timeout=" + z.timeout_connect;
				}
			catch (SqlException e) {
				sql_error(e);
				goto JUMP;
			}

			try {
				mssql_connection_o.Open();
			}
			catch (SqlException e) {
				sql_error(e);
				goto JUMP;
			}
			catch (System.Exception e) {
				z.err_s = e.Message;
				z.db_error_s = db_s + "?";
				goto JUMP;
			}
			sw = ON;
		}
		// FILE2 is checked before FILE because both share the FILE prefix. FILE2 keeps the name as
		// given, while FILE puts it under z.path_s and z.DIR_S.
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
			// A transaction starts only from the ON state. A repeated BEGIN TRAN returns with no
			// effect, and a BEGIN not followed by TRAN falls through and runs as SQL.
			if (tmp_s.Substring(i).StartsWith("TRAN")) {
				if (ON == sw) {
					mssql_transaction_o = mssql_connection_o.BeginTransaction();
					mssql_command_o.Transaction	= mssql_transaction_o;
					sw = TRANSACTION;
				}
				goto JUMP2;
			}
		}
		else if (tmp_s.StartsWith("COMMIT ") || "COMMIT" == tmp_s.TrimEnd()) {
			// transaction() returns 1 only when the commit or rollback throws, and that turns into
			// status 5.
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

		mssql_command_o.CommandText = i_sql_s;
		mssql_command_o.Connection = mssql_connection_o;

		try {
			mssql_data_reader_o = mssql_command_o.ExecuteReader();
		}
		catch (SqlException e) {
			sql_error(e);
			goto JUMP;
		}

		z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
		z.db_error_s = string.Empty;
		while (true) {
			z.db_column_cnt = mssql_data_reader_o.FieldCount;
			// Reset for each result set, so it marks a Z_CANCEL column of the current set only.
			z.db_cancel = -1;
			for (i = 0; z.db_column_cnt > i; i++) {
				if ("Z_CANCEL" == mssql_data_reader_o.GetName(i)) {
					z.db_cancel = i;
					break;
				}
			}
			// Negative RecordsAffected, as for queries, adds nothing.
			z.db_affected_cnt += (0 <= mssql_data_reader_o.RecordsAffected) ? mssql_data_reader_o.RecordsAffected : 0;
			while (true) {
				// With a nonzero z.sql_limit of 10, the call returns 0 once ten rows have been
				// counted across all result sets.
				if (0 != z.sql_limit && z.sql_limit <= z.db_record_cnt) {
					mssql_data_reader_o.Close();
					goto JUMP2;
				}
				try {
					if (false == mssql_data_reader_o.Read()) {
						try {
							// Moves to the next result set, whose columns the outer loop reads
							// again. With no set left, the reader closes and status stays 0.
							if (mssql_data_reader_o.NextResult()) {
								break;
							}
						}
						catch (SqlException e) {
							sql_error(e);
							goto JUMP;
						}
						mssql_data_reader_o.Close();
						goto JUMP2;
					}
				}
				catch (SqlException e) {
					sql_error(e);
					goto JUMP;
				}

				z.db_record_cnt++;
				out_s = string.Empty;
				for (column = 0; z.db_column_cnt > column; column++) {
					if (mssql_data_reader_o.IsDBNull(column)) {
						tmp_s = string.Empty;
					}
					else if (-1 != Array.IndexOf(dbtype_sx, mssql_data_reader_o.GetDataTypeName(column))) {
						tmp_s = z.datetime(mssql_data_reader_o.GetDateTime(column), 0);
					}
					else {
						tmp_s = mssql_data_reader_o.GetValue(column).ToString().TrimEnd();
						// Binary columns print as their type name, so they are rebuilt as the
						// hex bytes joined together. For example {1, 255} becomes "01FF".
						if ("System.Byte[]" == tmp_s) {
							tmp_s = string.Empty;
							byte[] byte_xx = (byte[]) mssql_data_reader_o.GetValue(column);
							foreach (byte byte_x in byte_xx) {
								tmp_s += byte_x.ToString("X2");
							}
						}
					}
					if (OFF == sw_file) {
						// The list gets every column value in order, so each row takes
						// z.db_column_cnt entries.
						o_data_a.Add(tmp_s);
					}
					else {
						out_s += z.csv_out(ref sep_s, tmp_s, i_file_s);
						// Values are joined with sep_s, which z.csv_out sets through ref. The
						// finished line is written after the last column.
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
		// A failure mid-read can leave the reader open, so it is closed before returning.
		if (null != mssql_data_reader_o && false == mssql_data_reader_o.IsClosed) {
			mssql_data_reader_o.Close();
		}
		if (z.sw_cgi == 0) {
			z.err3_s = i_sql_s;
		}
		else {
			z.err3_s = string.Empty;
		}
	// Both exits reset z.sql_limit, so it only limits the current call.
	JUMP2:
		write_o.close();
		z.sql_limit = 0;
		return status_i;
	}

	void sql_error(SqlException i_e) {
		z.err_s = "(" + i_e.LineNumber + ")" + i_e.Message;
		z.db_error_s = db_s + i_e.Errors[0].Number;
	}

// TRANSACTION
	public int transaction(int i_commit) {
		int status_i = 0;

		// Commits when i_commit equals z.COMMIT and otherwise rolls back. An exception yields 1,
		// and sw returns to ON either way.
		if (TRANSACTION == sw) {
			try {
				if (z.COMMIT == i_commit) {
					mssql_transaction_o.Commit();
				}
				else {
					mssql_transaction_o.Rollback();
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
		// Ends any transaction with i_commit, closes an open connection and leaves sw OFF, so the
		// next sql() reconnects.
		transaction(i_commit);
		if (OFF != sw) {
			transaction(0);
			mssql_connection_o.Close();
		}
		sw = OFF;
	}

// MEMBER VAIABLE
	private SqlConnection mssql_connection_o;
	private SqlTransaction mssql_transaction_o;
	private SqlCommand mssql_command_o;
	private SqlDataReader mssql_data_reader_o;

	private ic_write write_o;
	/// <summary>
	/// Matched exactly against GetDataTypeName. Matching columns are formatted by z.datetime.
	/// </summary>
	string[] dbtype_sx = new string[] {
			"datetime"
			, "DBTYPE_DATE"
			, "DBTYPE_DBDATE"
			, "DBTYPE_DBTIME"
			, "DBTYPE_DBTIMESTAMP"
			, "DBTYPE_FILETIME"
			};

}
