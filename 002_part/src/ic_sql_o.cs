/*
 * Runs SQL text against an Oracle database over one connection that is opened on first use and
 * kept open across calls, with failures reported through ic_z fields. sql() reads each result row
 * cell by cell, either into a list or as separated lines through ic_write, and treats BEGIN TRAN,
 * COMMIT and ROLLBACK as transaction commands. The field sw tracks the session as OFF, ON or
 * TRANSACTION, and transaction() and close() step it back down. A change of user id commits and
 * closes the session before reconnecting.
 */
using System;
using C = System.Collections;
using D = System.Data;
using T = System.Text;
using W = System.Windows.Forms;
using System.Data.OracleClient;
/// <summary>
/// Delegate types with the same signatures as sql, close and transaction, so those methods can be
/// bound to them.
/// </summary>
internal delegate int sql(C.ArrayList o_data_a , string i_command_s , string i_user_id_s , string i_passwd_s , string i_sql_s , string i_file_s , string i_add_s,
 string i_encode_s);
internal delegate void close(int i_commit);
internal delegate void transaction(int i_commit);
/// <summary>
/// ic_sql  Oracleセッション制御
/// </summary>
public class ic_sql_o
{
    const int OFF = 0;
    const int ON = 1;
    const int TRANSACTION = 2;
    /// <summary>
    /// Session state; sql() connects only from OFF.
    /// </summary>
    int sw;
    int column;
    int sw_file ;
    ic_z z;
    OracleConnection OracleConnection_o ;
    OracleCommand OracleCommand_o ;
    OracleDataReader OracleDataReader_o;
    OracleTransaction OracleTransaction_o;
    string[] dbtype_sx = { "TIMESTAMP" , "DATE" };
    /// <summary>
    /// i, column, out_s and sep_s are per-call working values kept in fields, so one instance
    /// serves one sql() call at a time.
    /// </summary>
    int i;
    string out_s;
    string user_id_s = string.Empty;
    string connection_s = string.Empty;
    string db_s = string.Empty;
    string sep_s;

    ic_write write_o;

    public ic_sql_o(ic_z i_z)
    {
        z = i_z;
        write_o = new ic_write(z);
        OracleCommand_o = new OracleCommand();
        OracleConnection_o = new OracleConnection();
        if ( OFF != sw )
        {
            close( z.COMMIT );
        }
        db_s = z.db_s;
        // Targets TCP port 1521 on server_name_s; sql() appends the user id and password on each
        // connect.
        connection_s = "Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = "
                       + z.server_name_s
                       + ")(PORT = 1521))) (CONNECT_DATA = (SERVER = DEDICATED) (SERVICE_NAME = "
                       + z.db_o.oracle_s
                       + ")));";
        sw = OFF;
    }

    /// <summary>
    /// Returns 0 on success and 5 on any failure, with details in z.err_s and z.db_error_s. With
    /// "SQL", each cell goes into o_data_a row after row; the FILE commands write one line per row
    /// instead.
    /// </summary>
    public int sql(C.ArrayList o_data_a , string i_command_s , string i_user_id_s , string i_passwd_s , string i_sql_s , string i_file_s , string i_add_s, string i_encode_s )
    // i_command_s: "SQL":取得, "FILE":ファイル, "FILE2":別ファイル
    {
        int ret = 0;                    // リターンコード
        DateTime d ;
        Byte[] b_x ;
        z.db_cancel = -1;
        z.db_error_s = string.Empty;
        if ( "SQL" == i_command_s ) { o_data_a.Clear(); }
        // Switching users commits and closes the open session, so the connection string is rebuilt
        // for the new id.
        if ( OFF != sw && i_user_id_s != user_id_s )
        {
            close( z.COMMIT );
        }
        user_id_s = i_user_id_s ;
        if ( OFF == sw )
        {
            try
            {
                OracleConnection_o.ConnectionString = connection_s
                                                 + "User ID=" + i_user_id_s
                                                 + ";Password=" + z.set_char( i_passwd_s );
            }
            catch( OracleException e )
            {
                oracle_error(e);
                goto error;
            }
            try
            {
                OracleConnection_o.Open();
            }
            catch( OracleException e )
            {
                oracle_error(e);
                goto error;
            }
            catch( Exception e )
            {
                z.err_s = e.Message;
                z.db_error_s = db_s + "?";
                goto error;
            }
            sw = ON;
        }
        // FILE2 is tested first because it also starts with FILE; FILE2 uses i_file_s as given,
        // FILE places it under z.path_s and z.DIR_S.
        if ( i_command_s.StartsWith( "FILE2" ) )
        {
            sw_file = ON;
            if ( ! write_o.open( i_file_s , i_add_s , i_encode_s ))
            {
                goto error;
            }
        }
        else if ( i_command_s.StartsWith( "FILE" ) )
        {
            sw_file = ON;
            if ( ! write_o.open( z.path_s + z.DIR_S + i_file_s , i_add_s , i_encode_s ) )
            {
                goto error;
            }
        }
        else
        {
            sw_file = OFF;
        }
        string sql_s = i_sql_s.ToUpper();
        // Spaces after BEGIN are skipped, so "begin   tran" also opens a transaction; other BEGIN
        // text falls through and runs as a statement.
        if ( sql_s.StartsWith( "BEGIN " ))
        {
            for( i = 6 ; i_sql_s.Length > i ; i++ )
            {
                if ( ' ' != i_sql_s[i] ) { break ; }
            }
            if ( sql_s.Substring( i ).StartsWith( "TRAN" ) )
            {
                try
                {
                    OracleTransaction_o = OracleConnection_o.BeginTransaction();
                }
                catch( Exception e )
                {
                    z.err_s = e.Message;
                    goto error;
                }
                OracleCommand_o.Transaction = OracleTransaction_o;
                sw = TRANSACTION;
                goto quit;
            }
        }
        // COMMIT passes 0 and ROLLBACK 1; transaction() commits only when its argument equals
        // z.COMMIT and does nothing outside a transaction.
        if ( sql_s.StartsWith( "COMMIT " ) || "COMMIT" == sql_s.TrimEnd())
        {
            if ( 0 != transaction( 0 ) )
            {
                goto error;
            }
            goto quit;
        }
        if ( sql_s.StartsWith( "ROLLBACK " ) || "ROLLBACK" == sql_s.TrimEnd())
        {
            if ( 0 != transaction( 1 ) )
            {
                goto error;
            }
            goto quit;
        }
        z.sql_s = i_sql_s ;
        OracleCommand_o.CommandText = i_sql_s;
        OracleCommand_o.Connection = OracleConnection_o;
        try
        {
            OracleDataReader_o = OracleCommand_o.ExecuteReader();

        }
        catch( OracleException e )
        {
            oracle_error( e );
            goto error;
        }
        z.db_record_cnt = z.db_column_cnt = z.db_affected_cnt = 0 ;
        z.db_error_s = string.Empty;
next2:
        z.db_column_cnt = OracleDataReader_o.FieldCount;
        z.db_cancel = -1;               // Z_CANCEL列存在チェック
        for ( i = 0 ; z.db_column_cnt > i ; i++ )
        {
            // z.db_cancel holds the index of a Z_CANCEL column in the current result set, or -1
            // when there is none.
            if ( "Z_CANCEL" == OracleDataReader_o.GetName( i ) )
            {
                z.db_cancel = i;
                break ;
            }
        }
        // A SELECT reports a negative RecordsAffected, which is counted as 0.
        z.db_affected_cnt += ( 0 <= OracleDataReader_o.RecordsAffected 
                              ?
                              OracleDataReader_o.RecordsAffected
                              :
                              0 );
next:
        if ( 0 != z.sql_limit && z.sql_limit <= z.db_record_cnt )
        {
            goto close;
        }
        try
        {
            if ( ! OracleDataReader_o.Read() )
            {
                // When a result set ends, the next one is read after going back to count its
                // columns.
                if ( OracleDataReader_o.NextResult() ) { goto next2 ; }
                goto close;
            }
        }
        catch( OracleException e )
        {
            oracle_error( e );
            goto error;
        }
        z.db_record_cnt++ ;
        out_s = string.Empty;
        for ( column = 0 ; z.db_column_cnt > column ; )
        {
            // The command argument is reused as the cell buffer, since the command has already
            // been used above.
            if ( OracleDataReader_o.IsDBNull( column ) )
            {
                i_command_s = string.Empty;
            }
            else if ( 0 <= Array.IndexOf( dbtype_sx , OracleDataReader_o.GetDataTypeName( column ) ) )
            {
                d = OracleDataReader_o.GetDateTime( column );
                i_command_s = z.datetime( d , 0 );
            }
            else
            {
                i_command_s = OracleDataReader_o.GetValue( column ).ToString().TrimEnd();
                // Byte arrays print as their type name, so they are rendered as upper-case hex
                // instead, e.g. bytes 0A and FF become "0AFF".
                if ( i_command_s == "System.Byte[]" )
                {
                    i_command_s = string.Empty;
                    b_x = (Byte[])OracleDataReader_o.GetValue( column );
                    foreach ( Byte b in b_x )
                    {
                        i_command_s = i_command_s + b.ToString("X2");
                    }
                }
            }
            column ++;
            if ( sw_file == OFF )
            {
                o_data_a.Add( i_command_s );
            }
            else
            {
                // z.csv_out formats the cell and sets sep_s, which goes between cells; the line is
                // written after the last cell.
                out_s = out_s + z.csv_out( ref sep_s , i_command_s , i_file_s );
                if ( column != z.db_column_cnt ) { out_s += sep_s ; }
                else if( ! write_o.write( out_s ) ) { goto error ; }
            }
        }
        goto next;
//=============================================================================
error:
        ret = 5;
        // The failing SQL is kept in z.err3_s only when z.sw_cgi is 0.
        if ( 0 == z.sw_cgi )
        {
            z.err3_s = i_sql_s;
        }
        else
        {
            z.err3_s = string.Empty;
        }
        goto quit;
close:
        OracleDataReader_o.Close();
// Every exit path, errors included, closes the writer and clears the row limit.
quit:
        write_o.close();
        z.sql_limit = 0 ;
        return ret ;
    }

    /// <summary>
    /// Sets z.db_error_s to db_s plus the Oracle error number without leading zeros, e.g.
    /// "ORA-00942: ..." gives db_s + "942". Other messages, or a number that runs to the end of the
    /// text, leave db_s + "0".
    /// </summary>
    void oracle_error( OracleException i_e )
    {
        z.err_s = i_e.Message;
        z.db_error_s = db_s + "0";
        int i;
        if ( i_e.Message.StartsWith( "ORA-" ))
        {
            i = 4;
        }
        else
        {
            return;
        }
        for ( ; ; i++ )
        {
            if ( i_e.Message.Length <= i ) { return; }
            if ( i_e.Message[i] != '0' ) { break ; }
        }
        int j = i;
        for ( ; ; j++ )
        {
            if ( i_e.Message.Length <= j ) { return ; }
            if ( '0' > i_e.Message[j] || '9' < i_e.Message[j]) { break ; }
        }
        z.db_error_s = db_s + i_e.Message.Substring( i , j - i );
    }

    /// <summary>
    /// Commits or rolls back only in the TRANSACTION state, then returns to ON even if that failed;
    /// returns 1 on failure, otherwise 0.
    /// </summary>
    public int transaction(int i_commit )
    {
        int ret = 0;                    // リターンコード
        if ( TRANSACTION == sw )
        {
            try
            {
                if ( z.COMMIT == i_commit )
                {
                    OracleTransaction_o.Commit();
                }
                else
                {
                    OracleTransaction_o.Rollback();
                }
            }
            catch( Exception e )
            {
                z.err_s = e.Message;
                ret = 1;
            }
            sw = ON;
        }
        return( ret );
    }

    /// <summary>
    /// Ends any open transaction with i_commit, closes the connection and leaves the session OFF,
    /// so the next sql() reconnects.
    /// </summary>
    public void close( int i_commit )
    {
            transaction( i_commit );
        if ( OFF != sw )
        {
            transaction( 0 );
            OracleConnection_o.Close();
        }
        sw = OFF;
    }
}
