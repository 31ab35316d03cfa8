// Stand-in for the Welririx platform's data layer: search operatives turned into SQL with
// parameters, on one SQLite file whose path is the Database setting of web.config.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Configuration;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator { StartsWith, IsNull, LessThanOrEqualTo, GreaterThan }

	/// <summary>And joins conditions conjunctively; None leaves them alternatives (OR).</summary>
	public enum Concatinator { None, And }

	public abstract class DBOperative
	{
		/// <summary>How this condition joins the ones before it: AND, or OR for None.</summary>
		public Concatinator Join = Concatinator.And;
		public object Value;

		internal abstract string ToSql(List<object> parameters);
	}

	public class DBOperativeCollection : List<DBOperative>
	{
		/// <summary>The conditions joined by join, or each by its own Join when join is null.</summary>
		internal string ToSql(List<object> parameters, string join)
		{
			string sql = "";
			foreach (DBOperative op in this)
			{
				if (sql.Length > 0) sql += " " + (join ?? (op.Join == Concatinator.And ? "AND" : "OR")) + " ";
				sql += op.ToSql(parameters);
			}
			return sql;
		}
	}

	/// <summary>A condition on one field, named "Object.Field"; the object is the table.</summary>
	public class IDOperativeByCommonID : DBOperative
	{
		public readonly string Field;
		public readonly ComparisonOperator Operator;

		public IDOperativeByCommonID(string source, string field, ComparisonOperator op, object value)
		{
			Field = field;
			Operator = op;
			Value = value;
		}

		internal override string ToSql(List<object> parameters)
		{
			string column = Field.Split('.')[1];
			if (Operator == ComparisonOperator.IsNull) return column + " IS NULL";
			parameters.Add(Value);
			string p = "@p" + (parameters.Count - 1);
			switch (Operator)
			{
				case ComparisonOperator.StartsWith: return column + " LIKE " + p + " || '%'";
				case ComparisonOperator.LessThanOrEqualTo: return column + " <= " + p;
				default: return column + " > " + p;
			}
		}
	}

	/// <summary>
	/// A parenthesised group: join says how the group joins the conditions before it, within how
	/// its members join each other.
	/// </summary>
	public class IDOpNestCollection : DBOperative
	{
		readonly DBOperativeCollection m_Operatives;
		readonly Concatinator m_Within;

		public IDOpNestCollection(DBOperativeCollection operatives, Concatinator join, Concatinator within)
		{
			m_Operatives = operatives;
			Join = join;
			m_Within = within;
		}

		internal override string ToSql(List<object> parameters)
		{
			return "(" + m_Operatives.ToSql(parameters, m_Within == Concatinator.And ? "AND" : "OR") + ")";
		}
	}

	/// <summary>The SQLite file; made from App_Data's *.sql scripts when it is missing.</summary>
	public static class Db
	{
		[ThreadStatic] static SqliteTransaction s_Transaction;

		static string FilePath
		{
			get { return HostingEnvironment.MapPath(WebConfigurationManager.AppSettings["Database"]); }
		}

		static SqliteConnection Open()
		{
			lock (typeof(Db))
			{
				bool create = !File.Exists(FilePath);
				var connection = new SqliteConnection("Data Source=" + FilePath);
				connection.Open();
				if (create)
					foreach (string script in Directory.GetFiles(Path.GetDirectoryName(FilePath), "*.sql").OrderBy(f => f))
						Execute(connection, File.ReadAllText(script), new object[0]);
				return connection;
			}
		}

		static int Execute(SqliteConnection connection, string sql, IList parameters)
		{
			using (SqliteCommand command = Command(connection, sql, parameters))
				return command.ExecuteNonQuery();
		}

		static SqliteCommand Command(SqliteConnection connection, string sql, IList parameters)
		{
			var command = new SqliteCommand(sql, connection, s_Transaction);
			for (int i = 0; i < parameters.Count; i++)
			{
				object value = parameters[i];
				if (value is DateTime)
					value = (DateTime)value == NullDefault.DateTimeDefault ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
				command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
			}
			return command;
		}

		/// <summary>Runs a statement, in the thread's transaction when one is open.</summary>
		public static int Execute(string sql, params object[] parameters)
		{
			if (s_Transaction != null) return Execute(s_Transaction.Connection, sql, parameters);
			using (SqliteConnection connection = Open())
				return Execute(connection, sql, parameters);
		}

		/// <summary>The rows a query returns; whole numbers come back as int.</summary>
		public static DataTable Query(string sql, IList parameters)
		{
			SqliteConnection connection = s_Transaction != null ? s_Transaction.Connection : Open();
			try
			{
				var table = new DataTable();
				using (SqliteCommand command = Command(connection, sql, parameters))
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++)
						table.Columns.Add(reader.GetName(i), reader.GetFieldType(i) == typeof(long) ? typeof(int) : reader.GetFieldType(i));
					while (reader.Read())
					{
						var values = new object[reader.FieldCount];
						for (int i = 0; i < values.Length; i++)
							values[i] = reader.IsDBNull(i) ? DBNull.Value : table.Columns[i].DataType == typeof(int) ? Convert.ToInt32(reader.GetValue(i)) : reader.GetValue(i);
						table.Rows.Add(values);
					}
				}
				return table;
			}
			finally
			{
				if (s_Transaction == null) connection.Dispose();
			}
		}

		/// <summary>The rows of a table that meet the operatives.</summary>
		public static DataTable Select(string table, DBOperativeCollection wheres)
		{
			var parameters = new List<object>();
			string where = wheres.ToSql(parameters, null);
			return Query("SELECT * FROM " + table + (where.Length > 0 ? " WHERE " + where : ""), parameters);
		}

		public static void Begin()
		{
			if (s_Transaction == null) s_Transaction = Open().BeginTransaction();
		}

		public static void End(bool commit)
		{
			if (s_Transaction == null) return;
			SqliteConnection connection = s_Transaction.Connection;
			if (commit) s_Transaction.Commit(); else s_Transaction.Rollback();
			s_Transaction = null;
			connection.Dispose();
		}
	}
}
