/*
 * Runs SQL statements against PostgreSQL through Npgsql, in the same way as the DB2 and SQL Server
 * runners. One connection is kept across calls, and BEGIN TRAN, COMMIT and ROLLBACK are handled
 * locally. Other statements run with p parameters, and their rows go to the caller's list or to a
 * file through z.csv_out and write_o. Role and database names are lowercased when connecting.
 * npgsql_error maps PostgreSQL errors to codes, using the SQLSTATE or the message text, in
 * z.db_error_s. Counts and the Z_CANCEL index go to ic_z, and sql returns 0 or 5.
 */
using System;
using System.Collections;

public class ic_sql_p {
    private ic_z z;
    /// <summary>
    /// OFF means no connection, ON an open one, and TRANSACTION a transaction in
    /// npgsql_transaction_o; transaction returns to ON and close to OFF.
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
    /// out_s holds the file row being built; sep_s is passed to z.csv_out by reference and placed
    /// between columns.
    /// </summary>
    private string out_s;
    private string sep_s;

    /// <summary>
    /// Keeps the caller's spelling, so a change in case alone counts as another user and forces a
    /// reconnect.
    /// </summary>
    private string user_id_s      = "";
    private string connection_s = "";
    private string db_s         = "";

    private Npgsql.NpgsqlConnection      npgsql_connection_o;
    private Npgsql.NpgsqlTransaction     npgsql_transaction_o;
    private Npgsql.NpgsqlCommand         npgsql_command_o;
    private Npgsql.NpgsqlDataReader      npgsql_data_reader_o;

    private ic_write write_o;

    /// <summary>
    /// PostgreSQL type names whose values are read as DateTime and formatted by z.datetime.
    /// </summary>
    private string[] dbtype_sx = new string[] {
        "timestamp", "timestamp with time zone", "timestamptz" };

    public ic_sql_p(ic_z i_z) {

        z = i_z;

        write_o = new ic_write(z);

        npgsql_command_o = new Npgsql.NpgsqlCommand();
        npgsql_command_o.CommandTimeout = 0;
            // no timeout

        npgsql_connection_o = new Npgsql.NpgsqlConnection();
            // Npgsql SQLのコネクション

        if(OFF != sw) close(z.COMMIT);

        db_s = z.db_s;

        // Overrides the 0 above, so statements time out after z.timeout_sql seconds.
        npgsql_command_o.CommandTimeout = z.timeout_sql;

        connection_s  =  "Server=" + z.server_name_s + ";";

        sw = OFF;
    }

    /// <summary>
    /// Returns 0 on success and 5 on failure; the error details are in z.err_s and z.db_error_s.
    /// "SQL" clears o_data_a first, FILE2 and FILE commands write to a file, and other commands
    /// append to o_data_a.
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
            // PostgreSQL folds unquoted names to lower case, so the user is lowercased.
            i_user_id_s = i_user_id_s.ToLower();
            // ユーザ、パスワードの指定
            try {
                // System ABC gives Database=i_abc; the password is passed unchanged, without
                // z.set_char.
                npgsql_connection_o.ConnectionString = connection_s
                    + "Database=i_" + z.system_s.ToLower()
                    + ";User ID=" + i_user_id_s.ToLower() + ";Password="
                    + i_passwd_s + ";";
            }
            catch(Npgsql.NpgsqlException ex) {
                npgsql_error(ex);
                goto L10;
            }

            // 接続
            //     myConnection.ConnectionString : user/passwdが設定される
            try {
                npgsql_connection_o.Open();
            }
            catch(Npgsql.NpgsqlException ex) {
                // After a failed Open the connection is closed and sw stays OFF, so the next call
                // retries.
                npgsql_connection_o.Close();
                npgsql_error(ex);
                goto L10;
            }
            catch(Exception ex) {
                npgsql_connection_o.Close();
                z.err_s = "npgsql Open()" + ex.Message;
                z.db_error_s = db_s + "?";
                goto L10;
            }

            sw = ON;
        }

        //////////////////////////////
        // ファイルのオープン
        //////////////////////////////

        if(   i_command_s.StartsWith("FILE2")) { // FILE2:
            // FILE2 is tested first since it also starts with FILE; it opens i_file_s as given,
            // and FILE prefixes z.path_s and z.DIR_S.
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
        // A BEGIN not followed by TRAN falls through and is executed as a statement.
        if(sql_s.StartsWith("BEGIN ")) {
            for(i = 6; i_sql_s.Length > i; i++) {
                if(' ' != i_sql_s[i]) break;
            }
            if(sql_s.Substring(i).StartsWith("TRAN")) {
                // A new transaction starts only from ON, so a BEGIN TRAN inside one starts nothing
                // and the existing transaction stays in use.
                if(ON == sw) {
                    npgsql_transaction_o = npgsql_connection_o.BeginTransaction();
                    npgsql_command_o.Transaction = npgsql_transaction_o;
                }
                sw = TRANSACTION;
                goto L11;
            }
        }

        // COMMIT
        if(sql_s.StartsWith("COMMIT ") || "COMMIT" == sql_s.TrimEnd()) {
            // The call returns 0 whatever transaction returns, so a failed commit shows only in
            // z.err_s. Without a transaction, nothing happens.
            transaction(0);
            goto L11;
        }

        // ROLLBACK
        if(sql_s.StartsWith("ROLLBACK ") || "ROLLBACK" == sql_s.TrimEnd()) {
            transaction(1);
            goto L11;
        }

        //////////////////////////////
        // コマンドの設定
        //////////////////////////////

        z.sql_s = i_sql_s;
        npgsql_command_o.CommandText = i_sql_s;
        npgsql_command_o.Parameters.Clear();
        // Parameters are rebuilt each call: for {"A","B"} they are p0=A and p1=B, and a null array
        // adds none.
        for(int j = 0; null != i_value_sx && i_value_sx.Length > j; j++) npgsql_command_o.Parameters.Add(new Npgsql.NpgsqlParameter("p" + j, i_value_sx[j]));

        // 接続
        npgsql_command_o.Connection = npgsql_connection_o;

        // 設定
        try {
            npgsql_data_reader_o = npgsql_command_o.ExecuteReader();
        }
        catch(Npgsql.NpgsqlException ex) {
            npgsql_error(ex);
            goto L10;
        }

        //////////////////////////////
        // dataのクリア
        //////////////////////////////

        z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
        z.db_error_s = "";

      // Each further result set restarts here, and affected counts add up across sets with
      // negatives counted as 0.
      L3:
        while(true) {

        //////////////////////////////
        // データベースのカーソルのオープン
        //////////////////////////////

            // 項目数
            z.db_column_cnt = npgsql_data_reader_o.FieldCount;

            // ic_cancelのチェック
            z.db_cancel =  -1;
            for(i = 0; z.db_column_cnt > i; i++) {
                // Names are uppercased before the comparison, so an unquoted z_cancel column,
                // which PostgreSQL reports in lower case, still matches.
                if("Z_CANCEL" == npgsql_data_reader_o.GetName(i).ToUpper()) {
                    z.db_cancel = i;
                    break;
                }
            }

            // レコード数
            z.db_affected_cnt +=
                (0 > npgsql_data_reader_o.RecordsAffected
                    ? 0
                    : npgsql_data_reader_o.RecordsAffected);

        //////////////////////////////
        // 読み込み
        //////////////////////////////

            while(true) {

                // 件数制限のチェック
                if(0 != z.sql_limit && z.sql_limit <= z.db_record_cnt) {
                    
                    // With z.sql_limit 5, the sixth pass closes the reader and returns 0 with five
                    // rows; 0 means no cap.
                    npgsql_data_reader_o.Close();
                    goto L11;
                }

                // 読み込み
                bool ex;
                try {
                    // A Read or NextResult error breaks out to the failure exit, which returns 5
                    // and keeps the rows already added.
                    ex = npgsql_data_reader_o.Read();
                }
                catch(Npgsql.NpgsqlException o) {
                    npgsql_error(o);
                    break;
                }
                if(false == ex) {

                    // 次のリザルトセット
                    try {
                       // Goes on to the next result set if there is one; otherwise the reader
                       // closes and the call succeeds.
                       if(npgsql_data_reader_o.NextResult()) goto L3;
                    }
                    catch(Npgsql.NpgsqlException o) {
                        npgsql_error(o);
                        break;
                    }

                    // カーソルのクローズ
                    npgsql_data_reader_o.Close();
                    goto L11;
                }

                z.db_record_cnt++;

                column = 0;
                out_s = "";
                while(true) {

                    if(column >= z.db_column_cnt) break;

                    string s;
                    if(npgsql_data_reader_o.IsDBNull(column)) {
                        // NULL gives an empty string, just like an empty value.
                        s = "";
                    }
                    else if(-1 != Array.IndexOf(dbtype_sx, npgsql_data_reader_o.GetDataTypeName(column))) {
                        s = z.datetime(npgsql_data_reader_o.GetDateTime(column), 0);
                    }
                    else {
                        s = npgsql_data_reader_o.GetValue(column).ToString()
                            .TrimEnd();
                        if("System.Byte[]" == s) {
                            // byte arrays, whose ToString is just the type name, are written as
                            // two hex digits per byte, so bytes 10 and 255 give 0AFF.
                            s = "";
                            byte[] bytes = (byte[])
                            npgsql_data_reader_o.GetValue(column);
                            foreach(byte b in bytes) {
                                s += b.ToString("X2");
                            }
                        }
                    }

                    column++;

                    if(OFF == sw_file) {
                        // Each value is a separate list entry, z.db_column_cnt entries per row.
                        o_data_a.Add(s);
                    }
                    else {
                        out_s += z.csv_out(ref sep_s, s, i_file_s);

                        if(column == z.db_column_cnt) {
                            // The row is written after its last column, and a write failure
                            // returns 5.
                            if(!write_o.write(out_s)) goto L10;
                        }
                        else {
                            out_s += sep_s;
                        }
                    }
                } // LAST 2
            }

            // Only reached after a read error, so falling through to L10 makes the call fail.
            break; // L3
        }

      // Failure exit; the statement is kept in z.err3_s unless z.sw_cgi is set.
      L10: e = 5;

        if(null != npgsql_data_reader_o && !npgsql_data_reader_o.IsClosed) npgsql_data_reader_o.Close();

        if(0 == z.sw_cgi) z.err3_s = i_sql_s;
        else              z.err3_s = "";
      // Reached on every return: write_o is closed and the limit reset so that it applies to one
      // call.
      L11: write_o.close();

        z.sql_limit = 0;

        return e;
    }

    /// <summary>
    /// Fills z.err_s and z.db_error_s for an Npgsql error. Known SQLSTATEs and message texts map to
    /// suffixes such as _ALREADY or _DUPLICATE_KEY after db_s. Anything else takes a code read from
    /// the message, and if none can be read it stays db_s + 0.
    /// </summary>
    private void npgsql_error(Npgsql.NpgsqlException i_e) {
        Npgsql.PostgresException pg_e = i_e as Npgsql.PostgresException; // the server's own errors
        // For errors that don't come from the server pg_e is null, and the position is empty, so
        // z.err_s starts with "()".
        z.err_s = "(" + pg_e?.Position.ToString() + ")" + i_e.Message;
        z.db_error_s = db_s + "0";

        int ii = 0;
        // ii marks where a code starts after a recognized message prefix; for other messages it
        // starts at 0.
        if(i_e.Message.StartsWith("ORA-"))             ii = 4;
        else if(i_e.Message.StartsWith("[DB2/NT] SQL"))     ii = 12;
        else if(i_e.Message.StartsWith(" SQL"))             ii = 4;
        else if(i_e.Message.StartsWith("ERROR ["))       ii = 7;

        int j;
        string state_s = pg_e?.SqlState;
        // When the message contains "ERROR: ", z.err_s keeps only the text from there on.
        if( -1 != (j = i_e.Message.IndexOf("ERROR: "))) {
            z.err_s = "(" + pg_e?.Position.ToString() + ")" + i_e.Message.Substring(j);
        }

        // SQLSTATE checks work only for server errors; the text checks also cover messages with no
        // SqlState.
        if(-1 != i_e.Message.IndexOf(" already exists")
            || "42710" == state_s // ERROR: 42710: 型"public.line#example101*" は既に存在します。
            || "42P06" == state_s // ERROR: 42P06: スキーマ"public1"は既に存在します。
            || "42P07" == state_s) {  // ERROR: 42P07: リレーション"public.example100"は既に存在します。
            z.db_error_s = db_s + "_ALREADY"; // already exist
        }
        else if(i_e.Message.EndsWith(" does not exist")
            || -1 != i_e.Message.IndexOf("\" does not exist")
            || "42883" == state_s
            || "42P01" == state_s) { // not exist
            z.db_error_s = db_s + "_NOT_EXIST"; // not exist
        }
        else if("42601" == state_s) {
            z.db_error_s = db_s + "_PARSER"; // syntax error
        }
        else if(-1 != i_e.Message.IndexOf("ERROR:  Cannot insert a duplicate key ") // ERROR:  Cannot insert a duplicate key into a unique index pk_r
            || -1 != i_e.Message.IndexOf("ERROR:  duplicate key ") // ERROR:  duplicate key violates unique constraint "cc" 
            || -1 != i_e.Message.IndexOf("ERROR: duplicate key ")
            || "23505" == state_s) { // ERROR: 23505: ダブリキー値は一意性制約"r01_code_key"違反です
            z.db_error_s = db_s + "_DUPLICATE_KEY"; // duplicate key
        }
        else if("42501" == state_s) { // ERROR:  permission denied for relation student_1
            z.db_error_s = db_s + "_PERMISSION_DENIED"; // Permission denied
        }
        else {

            while(true) {
                // A message that is all zeros from ii keeps the db_s + 0 code.
                if(i_e.Message.Length <= ii) return;
                if('0' != i_e.Message[ii]) break;
                ii++;
            }

            int jj = ii;
            // Takes the run of characters from '0' to 'Z', which covers digits and capitals. For
            // "ERROR [42S02] ...", ii is 7 and the run stops at ']', giving db_s + 42S02; a run
            // that reaches the end keeps db_s + 0.
            while(true) {
                if(i_e.Message.Length <= jj) return;
                if('0' > i_e.Message[jj] || 'Z' < i_e.Message[jj]) break;
                jj++;
            }

                z.db_error_s = db_s
                    + i_e.Message.Substring(ii, jj - ii).ToUpper();
        }
    }

    /// <summary>
    /// Commits when i_commit equals z.COMMIT and rolls back otherwise, returning 1 if that throws.
    /// It returns 0 without a transaction, and sw returns to ON either way.
    /// </summary>
    public int transaction(int i_commit) {

        int e = 0; // エラー

        if(TRANSACTION == sw) {
            try {
                if(z.COMMIT == i_commit) npgsql_transaction_o.Commit();
                else               npgsql_transaction_o.Rollback();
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
    /// Settles any open transaction with i_commit, closes an open connection and sets OFF, so the
    /// next call reconnects.
    /// </summary>
    public void close(int i_commit) {

        transaction(i_commit);

        if(OFF != sw) {

            transaction(0);

            npgsql_connection_o.Close();  // 接続の削除
        }
        sw = OFF;
    }
} // class ic_sql_p
