// Replacement for the SimpleSQL plug-in's SimpleSQLManager: a component that runs the game's SQL on
// the working database <Application.persistentDataPath>/game.db through sqlite-net-pcl. On first use
// it makes that database, when missing, by running the shipped script Resources/game.sql (next to the
// executable). A SELECT fills the row class by column name; UPDATE, INSERT and DELETE give an empty
// list. The game's SQL writes string literals in double quotes, so the connection allows them.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using SQLitePCL;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		const int c_dqs_dml = 1013; // SQLITE_DBCONFIG_DQS_DML
		const int c_dqs_ddl = 1014; // SQLITE_DBCONFIG_DQS_DDL

		SQLiteConnection m_conn;

		public List<T> Query<T>(string a_sql, params object[] a_args) where T : new()
		{
			return connection().Query<T>(a_sql, a_args);
		}

		SQLiteConnection connection()
		{
			if (m_conn != null)
				return m_conn;
			string path = Path.Combine(Application.persistentDataPath, "game.db");
			if (!File.Exists(path))
				create(path, Path.Combine(AppContext.BaseDirectory, "Resources", "game.sql"));
			m_conn = open(path);
			return m_conn;
		}

		static SQLiteConnection open(string a_path)
		{
			SQLiteConnection conn = new SQLiteConnection(a_path);
			raw.sqlite3_db_config(conn.Handle, c_dqs_dml, 1, out _);
			raw.sqlite3_db_config(conn.Handle, c_dqs_ddl, 1, out _);
			return conn;
		}

		// Runs the whole script into a new file, then puts it in place, so a failed script leaves
		// no half-made database behind.
		static void create(string a_path, string a_script)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(a_path)));
			string temp = a_path + ".new";
			if (File.Exists(temp))
				File.Delete(temp);
			string sql = File.ReadAllText(a_script);
			using (SQLiteConnection conn = open(temp))
			{
				int rc = raw.sqlite3_exec(conn.Handle, sql, null, null, out string error);
				if (rc != raw.SQLITE_OK)
					throw new Exception("SimpleSQL: " + a_script + ": " + error);
			}
			File.Move(temp, a_path);
		}

		void OnDestroy()
		{
			if (m_conn != null)
				m_conn.Close();
			m_conn = null;
		}
	}
}
