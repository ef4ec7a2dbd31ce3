// 替身：代替厂商共享库 CommonService.Utils.Db（不在本仓库中）。用 SQLite（Microsoft.Data.Sqlite）代替 Oracle，
// 连接串取环境变量 POS_DB（默认 Data Source=pos.db），并在每个连接上注册 Oracle 的 NVL。
using System;
using System.Data;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace CommonService.Utils.Db
{
    public class DbHelper
    {
        private static SqliteConnection Open()
        {
            string connStr = Environment.GetEnvironmentVariable("POS_DB");
            SqliteConnection conn = new SqliteConnection(string.IsNullOrEmpty(connStr) ? "Data Source=pos.db" : connStr);
            conn.Open();
            conn.CreateFunction("NVL", (object value, object other) => value == null || value is DBNull ? other : value);
            return conn;
        }

        /// <summary>
        /// 匿名对象的每个公共属性按同名参数（SQL 中写作 :NAME）绑定
        /// </summary>
        private static SqliteCommand Command(SqliteConnection conn, string sql, object args)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            foreach (PropertyInfo p in args.GetType().GetProperties())
            {
                cmd.Parameters.AddWithValue(":" + p.Name, p.GetValue(args) ?? DBNull.Value);
            }
            return cmd;
        }

        public static DataTable SelectAll(string sql, object args)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = Command(conn, sql, args))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    dt.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        /// <summary>
        /// 在一个事务中执行，返回受影响的行数
        /// </summary>
        public static int InsertOrUpdateSqlWithTran(string sql, object args)
        {
            using (SqliteConnection conn = Open())
            using (SqliteTransaction tran = conn.BeginTransaction())
            using (SqliteCommand cmd = Command(conn, sql, args))
            {
                cmd.Transaction = tran;
                int rows = cmd.ExecuteNonQuery();
                tran.Commit();
                return rows;
            }
        }
    }

    public class DbUtils
    {
        public static string GetString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        public static int GetInt(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }
    }
}
