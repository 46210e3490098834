/*
 * A Windows Forms window that, once shown, runs the SQL scripts named in the executable's
 * configuration file and then closes itself. Execute walks the config sections in order, and each
 * ConfigSQLQuery section names a script file whose whole text is run as one command. All scripts
 * share a single connection and transaction, opened on the first script and committed in a finally
 * block after the loop.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using JA.Framework.DBConnection;

namespace ExecSQL
{
	public class ExecSQL : Form
	{
		DBConnection _conn;
		private string connectionString = ConfigurationManager.ConnectionStrings["ExecSQL"].ConnectionString;
		private System.ComponentModel.IContainer components = null;

		public ExecSQL() { this.InitializeComponent(); }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Runs on the UI thread, so the window closes only after every script has run.
			this.Execute();

			this.Close();
		}

		public void Execute()
		{
			var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

			try
			{
				foreach (var section in config.Sections)
				{
					// Sections of any other type are skipped.
					var sqlQuery = section as ConfigSQLQuery;
					if (sqlQuery != null)
					{
						ExecuteSQLQuery(sqlQuery);
					}
				}
			}
			finally
			{
				EndExecuteSQLQuery();
			}
		}

		private void ExecuteSQLQuery(ConfigSQLQuery config)
		{
			string SQLQuery = File.ReadAllText(config.ScriptFileName);

			if (SQLQuery != null)
			{
				ExecuteSQLQuery(SQLQuery);
			}
		}

		private void ExecuteSQLQuery(string sqlQuery)
		{
			// Only the first script opens the connection and transaction; later scripts reuse
			// them, so all their changes are committed together.
			if (_conn == null)
			{
				_conn = new DBConnection(connectionString);
				_conn.OpenConnection();
				_conn.BeginTransaction();
			}

			var cmd = _conn.CreateCommand();
			if (cmd != null)
			{
				try
				{
					cmd.CommandText = sqlQuery;
					cmd.CommandType = CommandType.Text;
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
		}

		private void EndExecuteSQLQuery()
		{
			if (_conn != null)
			{
				_conn.CommitTransaction();
				_conn.CloseConnection();
				// Clearing the field lets a later Execute open a fresh connection.
				_conn = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(455, 205);
			this.Name = "ExecSQL";
			this.Text = "[ExecSQL]";
			this.ResumeLayout(false);
		}
	}

	public sealed class ConfigSQLQuery : ConfigurationSection
	{
		public ConfigSQLQuery()
		{
		}

		/// <summary>
		/// The configuration system converts the string default "0" to Int32.
		/// </summary>
		[ConfigurationProperty("Idx", IsKey = false, IsRequired = false, DefaultValue = "0")]
		public Int32 Idx
		{
			get { return (Int32)this["Idx"]; }
			set { this["Idx"] = value; }
		}

		[ConfigurationProperty("Version", IsKey = false, IsRequired = false, DefaultValue = "")]
		public String Version
		{
			get { return (String)this["Version"]; }
			set { this["Version"] = value; }
		}

		[ConfigurationProperty("ScriptFileName", IsKey = false, IsRequired = false, DefaultValue = "")]
		public String ScriptFileName
		{
			get { return (String)this["ScriptFileName"]; }
			set { this["ScriptFileName"] = value; }
		}

	}

}
