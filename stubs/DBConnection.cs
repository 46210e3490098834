// Stand-in for the maker's JA.Framework.DBConnection library, which is not to be had:
// it hands the real work on to SQLite through Mono.Data.Sqlite.
using System.Data;
using Mono.Data.Sqlite;

namespace JA.Framework.DBConnection
{
	public class DBConnection
	{
		private SqliteConnection _conn;
		private SqliteTransaction _trans;

		public DBConnection(string connectionString)
		{
			_conn = new SqliteConnection(connectionString);
		}

		public void OpenConnection()
		{
			_conn.Open();
		}

		public void BeginTransaction()
		{
			_trans = _conn.BeginTransaction();
		}

		public IDbCommand CreateCommand()
		{
			var cmd = _conn.CreateCommand();
			cmd.Transaction = _trans;
			return cmd;
		}

		public void CommitTransaction()
		{
			_trans.Commit();
		}

		public void CloseConnection()
		{
			_conn.Close();
		}
	}
}
