/*
 * Runs SQL statements against DB2 through IBM.Data.DB2 and keeps one connection open from call to
 * call. The connection is reopened only after close or when a call names another user. sql
 * connects when needed and handles BEGIN TRAN, COMMIT and ROLLBACK itself through transaction.
 * Every other statement runs with positional parameters, and sql walks its result sets one after
 * another. Each value becomes a string that is either added to the caller's list or built into a
 * row with z.csv_out and passed to write_o. Counts, the Z_CANCEL column index and error codes go
 * to the shared ic_z object, and sql returns 0 or 5.
 */
using System;
using IBM.Data.DB2;
using System.Collections;

public class ic_sql_i {
    private ic_z z;
    /// <summary>
    /// Connection state. OFF means no open connection, ON means an open one, and TRANSACTION means
    /// an open one with db2_transaction_o active. BEGIN TRAN moves ON to TRANSACTION, transaction
    /// moves it back to ON, and close sets OFF.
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
    /// <summary>
    /// out_s builds one output row in file mode; sep_s is handed to z.csv_out by reference and then
    /// appended between columns.
    /// </summary>
    private string out_s;
    private string sep_s;

    /// <summary>
    /// Holds the user of the open connection; a call with a different user closes and reconnects.
    /// </summary>
    private string user_id_s      = "";
    private string connection_s = "";
    private string db_s         = "";

    private DB2Connection      db2_connection_o;
    private DB2Transaction     db2_transaction_o;
    private DB2Command         db2_command_o;
    private DB2DataReader      db2_data_reader_o;

    private ic_write write_o;

    /// <summary>
    /// Names from GetDataTypeName whose values are read as DateTime and formatted by z.datetime
    /// instead of ToString.
    /// </summary>
    private string[] dbtype_sx = new string[] { "TIMESTAMP" };

    public ic_sql_i(ic_z i_z) {

        z = i_z;

        write_o = new ic_write(z);

        db2_command_o = new DB2Command();
        // A CommandTimeout of 0 lets a statement run without a time limit; this runner doesn't
        // apply z.timeout_sql.
        db2_command_o.CommandTimeout = 0;
            // no timeout

        db2_connection_o = new IBM.Data.DB2.DB2Connection();
            // DB2のコネクション

        if(OFF != sw) close(z.COMMIT);

        // db_s is the prefix of every code this class writes to z.db_error_s.
        db_s = z.db_s;

        // Only the server part is fixed here; sql appends the database, user and password when it
        // connects.
        connection_s  =  "Server=" + z.server_name_s + ";";

        sw = OFF;
    }

    /// <summary>
    /// Returns 0 on success and 5 on failure, with details left in z.err_s and z.db_error_s. An
    /// i_command_s of exactly "SQL" clears o_data_a first, and one starting with FILE2 or FILE
    /// sends rows to a file. Any other command appends to o_data_a.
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
                // The database is I_ followed by z.system_s, so system ABC gives Database=I_ABC;
                // the password goes through z.set_char first.
                db2_connection_o.ConnectionString = connection_s
                    + "Database=I_" + z.system_s
                    + ";User ID=" + i_user_id_s + ";Password="
                    + z.set_char(i_passwd_s) + ";";
            }
            catch(DB2Exception ex) {
                db2_error(ex);
                goto L10;
            }

            // 接続
            //     myConnection.ConnectionString : user/passwdが設定される
            try {
                db2_connection_o.Open();
            }
            catch(IBM.Data.DB2.DB2Exception ex) {
                // The connection is closed again after a failed Open, and sw stays OFF, so the
                // next call rebuilds the string and retries.
                db2_connection_o.Close();
                db2_error(ex);
                goto L10;
            }
            catch(Exception ex) {
                db2_connection_o.Close();
                z.err_s = "OLEDB Open()" + ex.Message;
                z.db_error_s = db_s + "?";
                goto L10;
            }

            sw = ON;
        }

        //////////////////////////////
        // ファイルのオープン
        //////////////////////////////

        if(   i_command_s.StartsWith("FILE2")) { // FILE2:
            // FILE2 must be tested first because a FILE2 command also starts with FILE. FILE2
            // opens i_file_s as given, while FILE puts it under z.path_s and z.DIR_S.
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
        // Unlike the SQL Server runner, any statement starting with "BEGIN " ends here without
        // being run. "BEGIN TRAN…" opens a transaction unless one is open, and anything else is
        // silently skipped.
        if(sql_s.StartsWith("BEGIN ")) {
            // Skips any extra spaces after BEGIN: for "BEGIN   TRAN" i stops at 8, and the
            // uppercased text from there starts with TRAN.
            for(i = 6; i_sql_s.Length > i; i++) {
                if(' ' != i_sql_s[i]) break;
            }
            // A BEGIN TRAN inside an open transaction is ignored. Otherwise the command is bound
            // to the new transaction, so later statements run in it.
            if(sql_s.Substring(i).StartsWith("TRAN") && TRANSACTION != sw) {
                db2_transaction_o = db2_connection_o.BeginTransaction();
                db2_command_o.Transaction = db2_transaction_o;
                sw = TRANSACTION;
            }
            goto L11;
        }

        // COMMIT
        if(sql_s.StartsWith("COMMIT ") || "COMMIT" == sql_s.TrimEnd()) {
            // Matches COMMIT alone or followed by a space, so COMMIT WORK counts but COMMITTED
            // does not. Without an open transaction this returns 0 and does nothing; a failed
            // commit returns 5.
            if(0 != transaction(0)) goto L10;
            goto L11;
        }

        // ROLLBACK
        if(sql_s.StartsWith("ROLLBACK ") || "ROLLBACK" == sql_s.TrimEnd()) {
            // ROLLBACK passes 1 where COMMIT passes 0, and transaction compares the value with
            // z.COMMIT.
            if(0 != transaction(1)) goto L10;
            goto L11;
        }

        //////////////////////////////
        // コマンドの設定
        //////////////////////////////

        z.sql_s = i_sql_s;
        db2_command_o.CommandText = i_sql_s;
        db2_command_o.Parameters.Clear();
        // Parameters are rebuilt on every call: for {"A","B"} they are p0=A and p1=B. A null array
        // adds none.
        for(int j = 0; null != i_value_sx && i_value_sx.Length > j; j++) db2_command_o.Parameters.Add(new DB2Parameter("p" + j, i_value_sx[j]));

        // 接続
        db2_command_o.Connection = db2_connection_o;

        // 設定
        try {
            db2_data_reader_o = db2_command_o.ExecuteReader();
        }
        catch(DB2Exception ex) {
            db2_error(ex);
            goto L10;
        }

        //////////////////////////////
        // dataのクリア
        //////////////////////////////

        z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
        z.db_error_s = "";

      // L3 is entered again for each further result set, so the column count and Z_CANCEL index
      // belong to the current set. RecordsAffected values are summed, with negative ones counted
      // as 0.
      L3:
        while(true) {

        //////////////////////////////
        // データベースのカーソルのオープン
        //////////////////////////////

            // 項目数
            z.db_column_cnt = db2_data_reader_o.FieldCount;

            // ic_cancelのチェック
            z.db_cancel =  -1;
            for(i = 0; z.db_column_cnt > i; i++) {
                // The comparison is case-sensitive, so only a column named exactly Z_CANCEL sets
                // z.db_cancel.
                if("Z_CANCEL" == db2_data_reader_o.GetName(i)) {
                    z.db_cancel = i;
                    break;
                }
            }

            // レコード数
            z.db_affected_cnt +=
                (0 > db2_data_reader_o.RecordsAffected
                    ? 0
                    : db2_data_reader_o.RecordsAffected);

        //////////////////////////////
        // 読み込み
        //////////////////////////////

            while(true) {

                // 件数制限のチェック
                if(0 != z.sql_limit && z.sql_limit <= z.db_record_cnt)
                {
                    // With z.sql_limit 3, the fourth pass finds 3 records, closes the reader and
                    // returns 0. A limit of 0 means no cap.
                    db2_data_reader_o.Close();
                    goto L11;
                }

                // 読み込み
                bool ex;
                try {
                    // A Read error leaves both loops and falls into L10, so the call returns 5 and
                    // keeps any rows already added.
                    ex = db2_data_reader_o.Read();
                }
                catch(DB2Exception o) {
                    db2_error(o);
                    break;
                }
                if(false == ex) {

                    // 次のリザルトセット
                    try {
                       // When a set runs out, NextResult moves to the next set and control returns
                       // to L3. With no set left, the reader closes and the call succeeds.
                       if(db2_data_reader_o.NextResult()) goto L3;
                }
                    catch(DB2Exception o) {
                        db2_error(o);
                        break;
                    }

                    // カーソルのクローズ
                    db2_data_reader_o.Close();
                    goto L11;
                }

                z.db_record_cnt++;

                column = 0;
                out_s = "";
                while(true) {

                    if(column >= z.db_column_cnt) break;

                    string s;
                    if(db2_data_reader_o.IsDBNull(column)) {
                        // NULL becomes an empty string, so in the output it looks the same as an
                        // empty value.
                        s = "";
                    }
                     else if(-1 != Array.IndexOf(dbtype_sx,
                        db2_data_reader_o.GetDataTypeName(column))) {
                        s = z.datetime(db2_data_reader_o.GetDateTime(column), 0);
                    }
                    else {
                        // Trailing whitespace is trimmed, which removes padding from fixed-width
                        // character values.
                        s = db2_data_reader_o.GetValue(column).ToString()
                            .TrimEnd();
                        // Binary values become their bytes' hex digits joined together, for
                        // example bytes 1 and 23 give "0117".
                        if("System.Byte[]" == s) {
                            s = "";
                            byte[] bytes = (byte[])
                            db2_data_reader_o.GetValue(column);
                            foreach(byte b in bytes) {
                                s += b.ToString("X2");
                            }
                        }
                    }

                    column++;

                    if(OFF == sw_file) {
                        // In list mode values go in one by one, so rows are found by splitting
                        // o_data_a every z.db_column_cnt entries.
                        o_data_a.Add(s);
                    }
                    else {
                        // For columns a, b and c, the line is csv_out(a), sep, csv_out(b), sep,
                        // csv_out(c), and it is written once the last column is added.
                        out_s += z.csv_out(ref sep_s, s, i_file_s);

                        if(column == z.db_column_cnt) {
                            if(!write_o.write(out_s)) goto L10;
                        }
                        else
                            out_s += sep_s;
                    }
                } // LAST 2
            }

            // Reached only after a Read or NextResult error, so falling through to L10 makes the
            // call fail.
            break; // L3
        }

      // Failure exit: closes a reader left open, and z.err3_s keeps the failed statement unless
      // z.sw_cgi is non-zero.
      L10: e = 5;

        if(null != db2_data_reader_o && !db2_data_reader_o.IsClosed) db2_data_reader_o.Close();

        if(0 == z.sw_cgi) z.err3_s = i_sql_s;
        else              z.err3_s = "";
      // Both exits meet here, so write_o.close runs and z.sql_limit returns to 0 on every return;
      // a limit covers one call only.
      L11: write_o.close();

        z.sql_limit = 0;

        return e;
    }

    /// <summary>
    /// Puts the message in z.err_s and db_s plus the first native error number in z.db_error_s.
    /// When that number is 0 and the message starts with ORA-, leading zeros after ORA- are skipped
    /// and the text up to the colon is used. For example, "ORA-01234: ..." gives db_s + 1234. With
    /// no colon, or only zeros, the 0 code stays.
    /// </summary>
    private void db2_error(DB2Exception i_e) {
        z.err_s = i_e.Message;
        if(0 < i_e.Errors.Count) z.db_error_s = db_s + i_e.Errors[0].NativeError.ToString();

        if(db_s + "0" != z.db_error_s || !i_e.Message.StartsWith("ORA-")) return;

        int ii = 4;
        while(true) {
            if(i_e.Message.Length <= ii) return;
            if('0' != i_e.Message[ii]) break;
            ii++;
        }

                    int j = i_e.Message.IndexOf(':',ii);
                    if(-1 == j) return;
                    z.db_error_s = db_s + i_e.Message.Substring( ii,j -  ii);
    }

    /// <summary>
    /// Commits when i_commit equals z.COMMIT and rolls back otherwise, returning 1 if that throws.
    /// Outside a transaction it returns 0. sw goes back to ON even after a failure.
    /// </summary>
    public int transaction(int i_commit) {

        int e = 0; // エラー

        if(TRANSACTION == sw) {
            try {
                if(z.COMMIT == i_commit) db2_transaction_o.Commit();
                else               db2_transaction_o.Rollback();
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
    /// Ends any open transaction with i_commit, closes an open connection and sets OFF, so the next
    /// sql call reconnects with its own user and password.
    /// </summary>
    public void close(int i_commit) {

        transaction(i_commit);

        if(OFF != sw) {

            transaction(0);

            db2_connection_o.Close();  // 接続の削除
        }
        sw = OFF;
    }
}
