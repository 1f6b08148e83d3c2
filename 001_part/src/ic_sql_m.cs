/*
 * Runs SQL statements against SQL Server through System.Data.SqlClient, following the same flow as
 * the DB2 runner. One connection is kept between calls and reopened when the user changes or after
 * close. Transaction statements are handled in code, and any other statement is executed with @p
 * parameters. Result values become strings that go either into the caller's list or into a file, a
 * row at a time, through z.csv_out and write_o. Counts, the Z_CANCEL column and error codes go to
 * the shared ic_z object, and sql returns 0 or 5.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

public class ic_sql_m {
    private ic_z z;
    /// <summary>
    /// OFF means no connection, ON an open one, and TRANSACTION an open one with
    /// mssql_transaction_o active. BEGIN TRAN, transaction and close move sw between these states.
    /// </summary>
    private int sw = 0;
                        // Switch
    private int OFF = 0;
                        //   off
    private int ON  = 1;
                        //   on
    private int TRANSACTION  = 2;
                        //   transaction

    private int i;
    private int column;
    private int sw_file;
    private string out_s;
    /// <summary>
    /// out_s collects one file row; sep_s is handed to z.csv_out by reference and then put between
    /// columns.
    /// </summary>
    private string sep_s;

    /// <summary>
    /// The user of the open connection; a call with another user commits, closes and reconnects.
    /// </summary>
    private string user_id_s      = "";
    private string connection_s = "";
    private string db_s         = "";

    private SqlConnection      mssql_connection_o;
    private SqlTransaction     mssql_transaction_o;
    private SqlCommand         mssql_command_o;
    private SqlDataReader      mssql_data_reader_o;

    private ic_write write_o;

    /// <summary>
    /// Type names from GetDataTypeName whose values are read as DateTime and formatted by
    /// z.datetime.
    /// </summary>
    private string[] dbtype_sx = new string[] {
        "datetime", "DBTYPE_DATE", "DBTYPE_DBDATE", "DBTYPE_DBTIME",
        "DBTYPE_DBTIMESTAMP", "DBTYPE_FILETIME" };

    public ic_sql_m(ic_z i_z) {

        z = i_z;

        write_o = new ic_write(z);

        mssql_command_o = new SqlCommand();
        mssql_command_o.CommandTimeout = 0;
            // no timeout

        mssql_connection_o = new System.Data.SqlClient.SqlConnection();
            // SQL Server(MSSQL)のコネクション

        if(OFF != sw) close(z.COMMIT);

        db_s = z.db_s;

        // Replaces the 0 set above, so statements time out after z.timeout_sql seconds.
        mssql_command_o.CommandTimeout = z.timeout_sql;

        connection_s  =  "Data Source=" + z.server_name_s + (""==z.instance_s ? ""
            : "\\" + z.instance_s) + ";";

        sw = OFF;
    }

    /// <summary>
    /// Returns 0 on success and 5 on failure, with z.err_s and z.db_error_s set. A command of
    /// exactly "SQL" clears o_data_a first, and commands starting with FILE2 or FILE write to a
    /// file. Other commands append to the list.
    /// </summary>
    public int sql(ArrayList o_data_a, string i_command_s, string i_user_id_s,
        string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s,
        string i_encode_s, string[] i_value_sx) {
    
        int e = 0;
                            // エラー

        z.db_cancel = -1;
        z.db_error_s = "";

        //////////////////////////////
        // data_aのクリア
        //////////////////////////////

        if("SQL" == i_command_s) o_data_a.Clear();

        //////////////////////////////
        // 接続の準備
        //////////////////////////////

        if(OFF != sw && i_user_id_s != user_id_s) close(z.COMMIT);
            // ユーザが異なる場合

        user_id_s = i_user_id_s;

        //////////////////////////////
        // 接続
        //////////////////////////////

        if(OFF == sw) {

            // ユーザ、パスワードの指定
            try {
                // No database is named, so the login's default database applies; Connect Timeout
                // comes from z.timeout_connect.
                mssql_connection_o.ConnectionString = connection_s
                    + "User ID=" + user_id_s +  ";Password=" + z.set_char(i_passwd_s)
                    + ";Connect Timeout="+ z.timeout_connect;
            }
            catch(SqlException ex) {
                sql_error(ex);
                goto L10;
            }

            // 接続
            //     myConnection.ConnectionString : user/passwdが設定される
            try {
                // A failed Open leaves sw OFF, so the next call builds the string and tries again.
                mssql_connection_o.Open();
            }
            catch(SqlException ex) {
                sql_error(ex);
                goto L10;
            }
            catch(Exception ex) {
                z.err_s = ex.Message;
                z.db_error_s = db_s + "?";
                goto L10;
            }

            sw = ON;
        }

        //////////////////////////////
        // ファイルのオープン
        //////////////////////////////

        if(   i_command_s.StartsWith("FILE2")) { // FILE2:
            // FILE2 is checked before FILE because it also starts with FILE. It uses i_file_s as
            // given, while FILE prefixes z.path_s and z.DIR_S.
            sw_file = ON;
            if(!write_o.open(i_file_s, i_add_s, i_encode_s)) goto L10;
        }
        else if(i_command_s.StartsWith("FILE")) { // FILE:
            sw_file = ON;
                          if(!write_o.open(z.path_s + z.DIR_S + i_file_s,
                i_add_s, i_encode_s)) goto L10;
        }
        else sw_file = OFF;  // not FILE:

        //////////////////////////////
        // 文のチェック
        //////////////////////////////

        // BEGIN TRANSACTIONをチェック
        string sql_s = i_sql_s.ToUpper(); // 大文字に変換
        // A BEGIN that isn't followed by TRAN doesn't stop here; it falls through and is executed
        // like any statement.
        if(sql_s.StartsWith("BEGIN ")) {
            for(i = 6; i_sql_s.Length > i; i++) {
                if(' ' != i_sql_s[i]) break;
            }
            // BEGIN TRAN opens a transaction only from ON and is skipped inside one. Either way
            // nothing is sent to the server.
            if(sql_s.Substring(i).StartsWith("TRAN")) {
                if(ON == sw) {
                    mssql_transaction_o = mssql_connection_o.BeginTransaction();
                    mssql_command_o.Transaction = mssql_transaction_o;
                    sw = TRANSACTION;
                }
                goto L11;
            }
        }

        // COMMIT
        if(sql_s.StartsWith("COMMIT ") || "COMMIT" == sql_s.TrimEnd()) {
            // Also matches COMMIT WORK. Without a transaction this returns 0, and a failed commit
            // returns 5.
            if(0 != transaction(0)) goto L10;
            goto L11;
        }

        // ROLLBACK
        if(sql_s.StartsWith("ROLLBACK ") || "ROLLBACK" == sql_s.TrimEnd()) {
            if(0 != transaction(1)) goto L10;
            goto L11;
        }

        //////////////////////////////
        // コマンドの設定
        //////////////////////////////

        z.sql_s = i_sql_s;
        mssql_command_o.CommandText = i_sql_s;
        mssql_command_o.Parameters.Clear();
        // The statement refers to these as @p0, @p1 and so on, in the order of i_value_sx; a null
        // array adds none.
        for(int j = 0; null != i_value_sx && i_value_sx.Length > j; j++) mssql_command_o.Parameters.Add(new SqlParameter("@p" + j, i_value_sx[j]));

        // 接続
        mssql_command_o.Connection = mssql_connection_o;

        // 設定
        try {
            mssql_data_reader_o = mssql_command_o.ExecuteReader();
        }
        catch(SqlException ex) {
            sql_error(ex);
            goto L10;
        }

        //////////////////////////////
        // dataのクリア
        //////////////////////////////

        z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
        z.db_error_s = "";

      // L3 runs again for each further result set; column count and Z_CANCEL are per set, and
      // affected counts add up with negatives counted as 0.
      L3:
        while(true) {

        //////////////////////////////
        // データベースのカーソルのオープン
        //////////////////////////////

            // 項目数
            z.db_column_cnt = mssql_data_reader_o.FieldCount;

            // ic_cancelのチェック
            z.db_cancel =  -1;
            for(i = 0; z.db_column_cnt > i; i++) {
                // Case-sensitive: only a column named exactly Z_CANCEL sets z.db_cancel, otherwise
                // it stays -1.
                if("Z_CANCEL" == mssql_data_reader_o.GetName(i)) {
                    z.db_cancel = i;
                    break;
                }
            }

            // レコード数
            z.db_affected_cnt +=
                (0 > mssql_data_reader_o.RecordsAffected
                    ? 0
                    : mssql_data_reader_o.RecordsAffected);

        //////////////////////////////
        // 読み込み
        //////////////////////////////

            while(true) {

                // 件数制限のチェック
                if(0 != z.sql_limit && z.sql_limit <= z.db_record_cnt)
                {
                    // With z.sql_limit 2 the reader closes after two rows and the call succeeds; 0
                    // means no cap.
                    mssql_data_reader_o.Close();
                    goto L11;
                }

                // 読み込み
                bool ex;
                try {
                    ex = mssql_data_reader_o.Read();
                }
                catch(SqlException o) {
                    sql_error(o);
                    // A read error falls through to the failure exit with code 5, which closes
                    // the reader.
                    break;
                }
                if(false == ex) {

                    // 次のリザルトセット
                    try {
                       // The next result set starts over at L3; when none is left, the reader
                       // closes and the call returns 0.
                       if(mssql_data_reader_o.NextResult()) goto L3;
                }
                    catch(SqlException o) {
                        sql_error(o);
                        break;
                    }

                    // カーソルのクローズ
                    mssql_data_reader_o.Close();
                    goto L11;
                }

                z.db_record_cnt++;

                column = 0;
                out_s = "";
                while(true) {

                    if(column >= z.db_column_cnt) break;

                    string s;
                    if(mssql_data_reader_o.IsDBNull(column)) {
                        // NULL and an empty string give the same output.
                        s = "";
                    }
                     else if(-1 != Array.IndexOf(dbtype_sx,
                        mssql_data_reader_o.GetDataTypeName(column))) {
                        // Values of the listed date and time types are formatted by z.datetime;
                        // others use ToString with trailing whitespace trimmed.
                        s = z.datetime(mssql_data_reader_o.GetDateTime(column), 0);
                    }
                    else {
                        s = mssql_data_reader_o.GetValue(column).ToString()
                            .TrimEnd();
                        // A byte array's ToString gives only its type name. Each byte is therefore
                        // written as two hex digits, so bytes 1 and 23 give "0117".
                        if("System.Byte[]" == s) {
                            s = "";
                            byte[] bytes = (byte[])
                            mssql_data_reader_o.GetValue(column);
                            foreach(byte b in bytes) {
                                s += b.ToString("X2");
                            }
                        }
                    }

                    column++;

                    if(OFF == sw_file) {
                        // List mode adds each value separately, so each row takes z.db_column_cnt
                        // consecutive entries.
                        o_data_a.Add(s);
                    }
                    else {
                        out_s += z.csv_out(ref sep_s, s, i_file_s);

                        if(column == z.db_column_cnt) {
                            // The row goes to write_o only after its last column; a failed write
                            // returns 5.
                            if(!write_o.write(out_s)) goto L10;
                        }
                        else {
                            out_s += sep_s;
                        }
                    }
                } // LAST 2
            }

            // Only a read or NextResult error gets here, and falling through to L10 makes the call
            // fail.
            break; // L3
        }

      // Failure exit; z.err3_s keeps the statement text only when z.sw_cgi is 0.
      L10: e = 5;

        if(null != mssql_data_reader_o && !mssql_data_reader_o.IsClosed) {
            // A Close that throws is ignored, so the failure exit still completes and returns 5.
            try { mssql_data_reader_o.Close(); }
            catch(SqlException) { }
        }

        if(0 == z.sw_cgi) z.err3_s = i_sql_s;
        else              z.err3_s = "";
      // Every path ends here, so write_o is closed and the row limit resets on each call.
      L11: write_o.close();

        z.sql_limit = 0;

        return e;
    }

    /// <summary>
    /// z.err_s gets the line number in brackets before the message, such as "(2)" followed by the
    /// text. z.db_error_s gets db_s plus the number of the first entry in Errors.
    /// </summary>
    private void sql_error(SqlException i_e) {
        z.err_s = "(" + i_e.LineNumber.ToString() + ")" + i_e.Message;
        z.db_error_s = db_s + i_e.Errors[0].Number.ToString();
    }

    /// <summary>
    /// Commits when i_commit equals z.COMMIT, otherwise rolls back; it returns 1 if that throws and
    /// 0 if no transaction is open. sw returns to ON either way.
    /// </summary>
    public int transaction(int i_commit) {

        int e = 0; // エラー

        if(TRANSACTION == sw) {
            try {
                if(z.COMMIT == i_commit) mssql_transaction_o.Commit();
                else               mssql_transaction_o.Rollback();
            }
            catch(Exception i_e) {
                z.err_s = i_e.Message;
                e = 1;
            }
            sw = ON;
        }
        return e;
    }

    /// <summary>
    /// Settles any open transaction with i_commit, closes a live connection, and sets OFF so that
    /// the next call reconnects.
    /// </summary>
    public void close(int i_commit) {

        transaction(i_commit);

        if(OFF != sw) {

            transaction(0);

            mssql_connection_o.Close();  // 接続の削除
        }
        sw = OFF;
    }
}
