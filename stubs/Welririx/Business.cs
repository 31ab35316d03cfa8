// Stand-in for the Welririx platform's business components: each component class is a table of
// the same name, keyed by <Class>Key; its int, string, DateTime and bool properties are columns, a
// property that is another component is the column <Property>Key, and a ComponentCollection holds
// the rows of another table that point at this one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	public interface IBusinessComponent
	{
		bool ProcessCollectionsRecursively { get; set; }
		Result LoadByKey();
		Result LoadByID();
		Result Add();
		Result Update();
		Result Delete();
		Result CopyFrom(IBusinessComponent source);
		object GetProperty(string path);
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
	}

	public abstract class BusinessComponent : IBusinessComponent
	{
		/// <summary>The key of a component that is not stored yet; stored keys start at 2.</summary>
		public const int NewKey = 1;

		public bool ProcessCollectionsRecursively { get; set; }
		public object User { get; set; }
		internal BusinessComponent Owner;

		protected BusinessComponent() { Key = NewKey; }

		string Table { get { return GetType().Name; } }
		internal string KeyName { get { return Table + "Key"; } }
		/// <summary>The business ID, by which LoadByID finds a row.</summary>
		protected virtual string IDName { get { return "Code"; } }

		internal int Key
		{
			get { return (int)GetProperty(KeyName); }
			set { GetType().GetProperty(KeyName).SetValue(this, value); }
		}

		static bool IsColumn(Type t) { return t == typeof(int) || t == typeof(string) || t == typeof(DateTime) || t == typeof(bool); }

		IEnumerable<PropertyInfo> Columns { get { return GetType().GetProperties().Where(p => p.CanWrite && IsColumn(p.PropertyType) && p.DeclaringType != typeof(BusinessComponent)); } }
		IEnumerable<PropertyInfo> References { get { return GetType().GetProperties().Where(p => typeof(IBusinessComponent).IsAssignableFrom(p.PropertyType)); } }
		IEnumerable<ComponentCollection> Collections { get { return GetType().GetProperties().Where(p => p.PropertyType == typeof(ComponentCollection)).Select(p => (ComponentCollection)p.GetValue(this)); } }

		#region Values
		public object GetProperty(string path)
		{
			object target = this;
			foreach (string name in path.Split('.'))
				target = target == null ? null : target.GetType().GetProperty(name).GetValue(target);
			return target;
		}

		/// <summary>Sets a property by path, converting the value to the property's type.</summary>
		public void SetProperty(string path, object value)
		{
			int dot = path.LastIndexOf('.');
			object target = dot < 0 ? this : GetProperty(path.Substring(0, dot));
			PropertyInfo property = target.GetType().GetProperty(path.Substring(dot + 1));
			if (value != null && !property.PropertyType.IsInstanceOfType(value))
				value = Convert.ChangeType(value, property.PropertyType);
			property.SetValue(target, value);
		}

		public Result CopyFrom(IBusinessComponent source)
		{
			foreach (PropertyInfo p in Columns)
				p.SetValue(this, p.GetValue(source));
			return Result.Success;
		}

		internal void Fill(DataRow row)
		{
			foreach (PropertyInfo p in Columns)
			{
				object value = row[p.Name];
				p.SetValue(this, value == DBNull.Value ? (p.PropertyType == typeof(DateTime) ? NullDefault.DateTimeDefault : null) : value);
			}
			foreach (PropertyInfo p in References)
			{
				if (Owner != null && p.PropertyType.IsInstanceOfType(Owner))
					p.SetValue(this, Owner);
				else if (row[p.Name + "Key"] != DBNull.Value)
				{
					var reference = (BusinessComponent)p.GetValue(this);
					reference.Key = (int)row[p.Name + "Key"];
					reference.LoadByKey();
				}
			}
			foreach (ComponentCollection c in Collections)
				if (c.AutoLoad) c.Load();
		}

		/// <summary>The column values to write; a reference not stored yet is first found by its ID.</summary>
		Dictionary<string, object> Values()
		{
			var values = Columns.ToDictionary(p => p.Name, p => p.GetValue(this));
			foreach (PropertyInfo p in References)
			{
				var reference = (BusinessComponent)p.GetValue(this);
				if (reference != null && reference.Key == NewKey && reference.GetType().GetProperty(reference.IDName) != null && reference.GetProperty(reference.IDName) != null)
					reference.LoadByID();
				values[p.Name + "Key"] = reference == null ? null : (object)reference.Key;
			}
			return values;
		}
		#endregion

		#region Loading
		Result Load(string column, object value)
		{
			Result found = Result.Success;
			Result result = Attempt(() =>
			{
				DataTable rows = Db.Query("SELECT * FROM " + Table + " WHERE " + column + " = @p0", new[] { value });
				if (rows.Rows.Count == 0) found = Result.Fail(ResultSeverity.Error, "No " + Table + " with " + column + " " + value, true);
				else Fill(rows.Rows[0]);
			});
			return result + found;
		}

		public Result LoadByKey() { return Load(KeyName, Key); }
		public Result LoadByID() { return Load(IDName, GetProperty(IDName)); }
		#endregion

		#region Writing
		/// <summary>Runs a data operation; an exception becomes an error result.</summary>
		Result Attempt(Action action)
		{
			try
			{
				action();
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.Fail(ResultSeverity.Error, ex.Message);
			}
		}

		public Result Add()
		{
			return Attempt(() =>
			{
				Key = (int)Db.Query("SELECT IFNULL(MAX(" + KeyName + "), 1) + 1 FROM " + Table, new object[0]).Rows[0][0];
				Dictionary<string, object> values = Values();
				Db.Execute("INSERT INTO " + Table + " (" + string.Join(", ", values.Keys) + ") VALUES ("
					+ string.Join(", ", values.Keys.Select((k, i) => "@p" + i)) + ")", values.Values.ToArray());
				WriteCollections();
			});
		}

		public Result Update()
		{
			return Attempt(() =>
			{
				Dictionary<string, object> values = Values();
				values.Remove(KeyName);
				Db.Execute("UPDATE " + Table + " SET " + string.Join(", ", values.Keys.Select((k, i) => k + " = @p" + i))
					+ " WHERE " + KeyName + " = @p" + values.Count, values.Values.Concat(new object[] { Key }).ToArray());
				WriteCollections();
			});
		}

		public Result Delete()
		{
			return Attempt(() => Db.Execute("DELETE FROM " + Table + " WHERE " + KeyName + " = @p0", Key));
		}

		/// <summary>With ProcessCollectionsRecursively: removed items are deleted, new ones added, the rest updated.</summary>
		void WriteCollections()
		{
			if (!ProcessCollectionsRecursively) return;
			foreach (ComponentCollection collection in Collections)
			{
				foreach (BusinessComponent removed in collection.Removed)
					Throw(removed.Delete());
				collection.Removed.Clear();
				foreach (BusinessComponent item in collection)
				{
					item.References.First(p => p.PropertyType.IsInstanceOfType(this)).SetValue(item, this);
					Throw(item.Key == NewKey ? item.Add() : item.Update());
				}
			}
		}

		static void Throw(Result result)
		{
			if (!result.IsSuccess) throw new ApplicationException(result.Message);
		}
		#endregion

		#region Transactions
		public Result BeginTransaction() { return Attempt(Db.Begin); }
		public Result CommitTransaction() { return Attempt(() => Db.End(true)); }
		public Result RollBackTransaction() { return Attempt(() => Db.End(false)); }
		#endregion
	}
}

namespace Welririx
{
	using Welririx.Core;
	using Welririx.Core.Business;

	/// <summary>
	/// The components of another table that point at their owner. In the namespace Welririx, so
	/// that it is found before System.ComponentModel's class of the same name.
	/// </summary>
	public class ComponentCollection : IEnumerable
	{
		readonly BusinessComponent m_Owner;
		readonly Type m_ItemType;
		readonly List<BusinessComponent> m_Items = new List<BusinessComponent>();
		internal readonly List<BusinessComponent> Removed = new List<BusinessComponent>();

		/// <summary>Whether the collection is loaded with its owner.</summary>
		public bool AutoLoad { get; set; }

		public ComponentCollection(BusinessComponent owner, Type itemType)
		{
			m_Owner = owner;
			m_ItemType = itemType;
			AutoLoad = true;
		}

		public IEnumerator GetEnumerator() { return m_Items.ToList().GetEnumerator(); }

		public void Clear()
		{
			m_Items.Clear();
			Removed.Clear();
		}

		public Result Add(object item)
		{
			m_Items.Add((BusinessComponent)item);
			return Result.Success;
		}

		public void Remove(object item)
		{
			var component = (BusinessComponent)item;
			if (m_Items.Remove(component) && component.Key != BusinessComponent.NewKey) Removed.Add(component);
		}

		/// <summary>A new item, not yet in the collection.</summary>
		public BusinessComponent NewItem()
		{
			var item = (BusinessComponent)Activator.CreateInstance(m_ItemType);
			item.Owner = m_Owner;
			return item;
		}

		internal void Load()
		{
			Clear();
			foreach (DataRow row in Db.Query("SELECT * FROM " + m_ItemType.Name + " WHERE " + m_Owner.KeyName + " = @p0", new object[] { m_Owner.Key }).Rows)
			{
				BusinessComponent item = NewItem();
				item.Fill(row);
				m_Items.Add(item);
			}
		}
	}
}
