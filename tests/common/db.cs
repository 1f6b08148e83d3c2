using Npgsql;

// The test's own look into PostgreSQL (database i_demo, which tests/run creates).
public static class db
{
    public const string connection_s = "Host=127.0.0.1;Database=i_demo;Username=postgres;Password=pgpass";

    public static object scalar(string i_sql_s, params object[] i_args)
    {
        using (NpgsqlConnection c_o = new NpgsqlConnection(connection_s))
        {
            c_o.Open();
            using (NpgsqlCommand cmd_o = new NpgsqlCommand(i_sql_s, c_o))
            {
                for (int i = 0; i < i_args.Length; i++) cmd_o.Parameters.AddWithValue("p" + i, i_args[i]);
                return cmd_o.ExecuteScalar();
            }
        }
    }
}
