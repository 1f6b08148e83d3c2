/*
 * Runs SQL against an Oracle database over one connection that is opened on first use and kept
 * between calls. The field sw holds the state: OFF has no open connection, ON is connected, and
 * TRANSACTION has an open transaction, and sql, transaction and close move it between these. sql
 * is the entry point: it reconnects when the user id changes, then sql_exec handles BEGIN TRAN,
 * COMMIT and ROLLBACK text itself and otherwise runs the statement. Cells go either into a flat
 * list or, as delimited lines, through ic_write, and errors are reported in fields of the shared
 * ic_z object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OracleClient;

/// <summary>
/// Delegate types whose signatures match the sql, transaction and close methods below.
/// </summary>
internal delegate int sql(ArrayList o_data_a, string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s, string[] i_value_sx);
internal delegate void transaction(int i_commit);
internal delegate void close(int i_commit);

public class ic_sql_o
{
    ic_z z;
    int i, sw, column, sw_file;
    /// <summary>
    /// Values of sw, set in the constructor: OFF 0, ON 1, TRANSACTION 2.
    /// </summary>
    int OFF, ON, TRANSACTION;
    
   
    string user_id_s, out_s, sep_s, connection_s, db_s;
    OracleConnection oracle_connection_o;
    OracleTransaction oracle_transaction_o;
    OracleCommand oracle_command_o;
    OracleDataReader oracle_data_reader_o;
    ic_write write_o;

    private string[] dbtype_sx;
    //■[4.2.1]メソッド－ic_sql_oコンストラクタ
    public ic_sql_o(ic_z i_z)
    {
        sw = OFF = 0;
        ON = 1;
        TRANSACTION = 2;
        user_id_s = "";
        connection_s = "";
        db_s = "";
        // Columns with these type names are read as DateTime and formatted by z.datetime.
        dbtype_sx = new string[] { "TIMESTAMP", "DATE" };

        z = i_z;
        write_o = new ic_write(z);
        oracle_command_o = new OracleCommand();
        oracle_connection_o = new OracleConnection();

        if (OFF != sw) close(z.COMMIT);
        
            db_s = z.db_s;   
            // Only host, port 1521 and service name are fixed here; user id and password are
            // appended on each connect in sql_exec.
            connection_s = "Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + z.server_name_s + ")(PORT = 1521))) (CONNECT_DATA = (SERVER = DEDICATED) (SERVICE_NAME = " + z.db_o.oracle_s + ")));";
        sw = OFF;
    }

    // 【解説】　SQLを発行する
    //  FILE=結果をpath_s配下のファイルに出力する  FILE2=結果を引数で指定したファイル名に出力する
    public int sql(ArrayList o_data_a, string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s, string[] i_value_sx)
    {
        int w_rtn_i = 0;
        // -1 means no Z_CANCEL column; a successful query replaces it with that column's index.
        z.db_cancel = -1;
        z.db_error_s = "";
        // Only "SQL" clears the list, and other commands append to the existing entries.
        if ("SQL" == i_command_s) o_data_a.Clear();

        // A different user id needs new credentials, so the open connection is closed with commit
        // and sql_exec reconnects.
        if (OFF != sw && i_user_id_s != user_id_s) close(z.COMMIT);
        user_id_s = i_user_id_s;
        if (!sql_exec(o_data_a, i_command_s, i_user_id_s, i_passwd_s, i_sql_s, i_file_s, i_add_s, i_encode_s, i_value_sx))
        {
            /* エラー */
            w_rtn_i = 5;
            // Any failure returns 5, and the SQL text is kept in err3_s only when sw_cgi is 0.
            if (0 == z.sw_cgi) z.err3_s = i_sql_s;
            else z.err3_s = "";
        }

        // The output file and the row limit last for one call only, so sql_limit must be set again
        // before each limited query.
        write_o.close();
        z.sql_limit = 0;
        return w_rtn_i;
    }

    // 正常終了ならtrue エラーならfalse
    private bool sql_exec(ArrayList o_data_a, string i_command_s, string i_user_id_s, string i_passwd_s, string i_sql_s, string i_file_s, string i_add_s, string i_encode_s, string[] i_value_sx)
    {
        bool w_read_b;
        string w_s;
        if (OFF == sw)
        {
            try
            {
                oracle_connection_o.ConnectionString = this.connection_s + "User ID=" + i_user_id_s + ";Password=" + z.set_char(i_passwd_s) + ";";
            }
            catch (OracleException w_e)
            {
                oracle_error(w_e);
                return false;
            }    

            try
            {
                oracle_connection_o.Open();
            }
            catch (OracleException w_e)
            {
                oracle_error(w_e);
                return false;
            }
            catch (System.Exception w_e)
            {
                z.err_s = w_e.Message;
                z.db_error_s = db_s + "?";
                return false;
            }
            sw = ON;
        }

        // FILE2 must be tested before FILE because it also starts with "FILE"; FILE2 uses i_file_s
        // as given, while FILE places it under z.path_s.
        if (i_command_s.StartsWith("FILE2"))
        {                                   //FILE2
            sw_file = ON;
            if (!write_o.open(i_file_s, i_add_s, i_encode_s)) return false;
        }
        else if (i_command_s.StartsWith("FILE"))
        {                                  //FILE FILE+
            sw_file = ON;
            if (!write_o.open(z.path_s + z.DIR_S + i_file_s, i_add_s, i_encode_s)) return false;
        }
        else sw_file = OFF;

        w_s = i_sql_s.ToUpper();
        if (w_s.StartsWith("BEGIN "))
        {
            // Skips extra spaces after "BEGIN "; a second BEGIN TRAN keeps the transaction that is
            // already open.
            i = 6;
            for (; i_sql_s.Length > i; i++) if (' ' != i_sql_s[i]) break;
            if (w_s.Substring(i).StartsWith("TRAN"))
            {  //begin tran
                if (TRANSACTION != sw)
                {
                    oracle_transaction_o = oracle_connection_o.BeginTransaction();
                    oracle_command_o.Transaction = oracle_transaction_o;
                }
                sw = TRANSACTION;
                return true;
            }
        }
        if (w_s.StartsWith("COMMIT ") || "COMMIT" == w_s.TrimEnd())
        { //commit
            // Passes 0 for commit and 1 for rollback; transaction commits only when the value
            // equals z.COMMIT and returns 0 on success.
            return 0 == transaction(0);
        }
        if (w_s.StartsWith("ROLLBACK ") || "ROLLBACK" == w_s.TrimEnd())
        { //rollback
            return 0 == transaction(1);
        }

        z.sql_s = i_sql_s;

        oracle_command_o.CommandText = i_sql_s;
        oracle_command_o.Parameters.Clear();
        // Values bind in array order as parameters named p0, p1 and so on, and a null array binds
        // none.
        for (int j = 0; null != i_value_sx && i_value_sx.Length > j; j++) oracle_command_o.Parameters.Add(new OracleParameter("p" + j, i_value_sx[j]));
        oracle_command_o.Connection = oracle_connection_o;
        try
        {
            oracle_data_reader_o = oracle_command_o.ExecuteReader();
        }
        catch (OracleException w_e)
        {
            oracle_error(w_e);
            return false;
        }
        z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0;
        z.db_error_s = "";
        do
        {
            z.db_column_cnt = oracle_data_reader_o.FieldCount;	//カラム数

            z.db_cancel = -1;
            for (i = 0; z.db_column_cnt > i; i++) if ("Z_CANCEL" == oracle_data_reader_o.GetName(i))
                {
                    z.db_cancel = i;
                    break;
                }
                        
            // Negative RecordsAffected values, as returned for queries, add nothing to the total.
            z.db_affected_cnt += 0 > oracle_data_reader_o.RecordsAffected ? 0 : oracle_data_reader_o.RecordsAffected;
           
            do
            {
                // A non-zero sql_limit stops reading once that many rows have been counted across
                // all result sets, and the call still reports success.
                if (0 != z.sql_limit && z.sql_limit <= z.db_record_cnt) //select件数を制限
                {
                    oracle_data_reader_o.Close();
                    return true;
                }

                try
                {
                    w_read_b = oracle_data_reader_o.Read(); //次行
                }
                catch (OracleException w_e)
                {
                    oracle_error(w_e);
                    return false;
                }
                if (!w_read_b) break;
                z.db_record_cnt++;
                column = 0;
                out_s = "";
                while (z.db_column_cnt > column)
                {
                    if (oracle_data_reader_o.IsDBNull(column))
                    {
                        w_s = "";
                    }
                    else if (-1 != Array.IndexOf(dbtype_sx, oracle_data_reader_o.GetDataTypeName(column))) w_s = z.datetime(oracle_data_reader_o.GetDateTime(column), 0);
                    else
                    {
                        w_s = oracle_data_reader_o.GetValue(column).ToString().TrimEnd();
                        // Binary values turn into the text "System.Byte[]", so they are replaced
                        // by upper-case hex, two digits per byte: {0x0A, 0xFF} becomes "0AFF".
                        if (w_s == "System.Byte[]")
                        {
                            w_s = "";
                            byte[] bytes = (byte[])oracle_data_reader_o.GetValue(column);
                            foreach (Byte b in bytes)
                            {
                                w_s +=  b.ToString("X2");
                            }
                        }
                    }

                    column++;
                    // In list mode the cells go in row after row, so a caller splits the flat list
                    // by z.db_column_cnt.
                    if (OFF == sw_file) o_data_a.Add(w_s);
                    else
                    {
                        // z.csv_out formats each cell and sets the separator through sep_s; the
                        // line is written after the last column, and a failed write returns false.
                        out_s += z.csv_out(ref sep_s, w_s, i_file_s);

                        if (column != z.db_column_cnt) out_s += sep_s;
                        else if (!write_o.write(out_s)) return false;
                    }
                }
            } while (true);

            try
            {
                w_read_b = oracle_data_reader_o.NextResult(); //次セット
            }
            catch (OracleException w_e)
            {
                oracle_error(w_e);
                return false;
            }
        } while (w_read_b);

        oracle_data_reader_o.Close();
        return true;
    }
    
    private void oracle_error(OracleException i_e)
    {
        z.err_s = i_e.Message;
        z.db_error_s = db_s + "0";
        if (!i_e.Message.StartsWith("ORA-")) return;
        // Takes the error number without leading zeros: "ORA-00942: ..." skips the zeros up to
        // '9', stops at ':' and sets db_error_s to db_s + "942"; other messages keep db_s + "0".
        for (i = 4; i_e.Message.Length > i; i++) if ('0' != i_e.Message[i]) break;
        for (int j = i; i_e.Message.Length > j; j++)
        {
            if ('0' > i_e.Message[j] || '9' < i_e.Message[j])
            {
                z.db_error_s = db_s + i_e.Message.Substring(i, j - i);
                break;
            }
        }
    } 

    public int transaction(int i_commit)
    {
        int w_rtn_i = 0;
        // Acts only while a transaction is open; if commit or rollback throws it sets err_s and
        // returns 1, and either way the state falls back to ON.
        if (TRANSACTION == sw)
        {
            try
            {
                if (z.COMMIT == i_commit) oracle_transaction_o.Commit();
                else oracle_transaction_o.Rollback();
            }
            catch (Exception w_e)
            {
                z.err_s = w_e.Message;
                w_rtn_i = 1;
            }
            sw = ON;
        }
        return w_rtn_i;
    }

    public void close(int i_commit)
    {
        // Ends any open transaction as requested, then closes the connection and returns to OFF.
        transaction(i_commit);
        if (OFF != sw)
        {
            transaction(0);
            oracle_connection_o.Close();
        }
        sw = OFF;
    }
}
