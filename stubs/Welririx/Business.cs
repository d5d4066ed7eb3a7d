// Stand-in for the Welririx platform's business layer (Welririx.Core.Business): the component
// base that reads and writes a component's row through the module's data dictionary, and the
// applet's component list. Written for this module; not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    /// <summary>A component that can be read.</summary>
    public interface IReadOnlyComponent
    {
        Result Load();
        Result LoadByKey();
    }

    /// <summary>A business component.</summary>
    public interface IComponent : IReadOnlyComponent
    {
        object PrimaryKey { get; set; }
        IUserInfo UserInfo { get; }
    }

    /// <summary>The values that stand for "not set".</summary>
    public static class NullDefault
    {
        public static DateTime DateTimeDefault = DateTime.MinValue;
        public static string StringDefault = "";
    }

    /// <summary>
    /// A component persisted in the table that the data dictionary names for its class: fields map
    /// to columns, references to the key of another component.
    /// </summary>
    [Serializable]
    public abstract class Component : IComponent
    {
        [ThreadStatic] private static int t_depth;
        [NonSerialized] internal IAccessUser User;

        protected Component()
        {
            t_depth++;
            try { Reset(); }
            finally { t_depth--; }
        }

        /// <summary>This class's entry in the data dictionary.</summary>
        protected internal DictComponent Entry { get { return DataDictionary.GetComponent(GetType().Name); } }

        public IUserInfo UserInfo { get { return (User ?? AccessUser.Current).UserInfo; } }

        public object PrimaryKey
        {
            get { return Prop(Entry.Key.Name).GetValue(this, null); }
            set { PropertyInfo p = Prop(Entry.Key.Name); p.SetValue(this, DataDictionary.ToType(value, p.PropertyType), null); }
        }

        /// <summary>True while the key has no value, so Update inserts a row.</summary>
        protected bool IsNew { get { object k = PrimaryKey; return k == null || k.Equals(0) || k.Equals(""); } }

        private PropertyInfo Prop(string name) { return GetType().GetProperty(name); }

        /// <summary>Sets every field to its empty value and every reference to an empty component.</summary>
        private void Reset()
        {
            DictComponent e = Entry;
            if (e == null) return;
            foreach (DictField f in e.Fields)
            {
                PropertyInfo p = Prop(f.Name);
                if (p != null && p.CanWrite) p.SetValue(this, DataDictionary.ToType(null, p.PropertyType), null);
            }
            foreach (DictField f in e.Refs)
            {
                PropertyInfo p = Prop(f.Name);
                if (p == null || !p.CanWrite) continue;
                Component c = p.GetValue(this, null) as Component;
                if (c != null) c.Reset();
                else if (t_depth < 5) p.SetValue(this, ServerApplication.Create(ServerApplication.FindImplementation(p.PropertyType), User), null);
            }
        }

        /// <summary>Empties the component.</summary>
        public virtual Result Clear()
        {
            Reset();
            return Result.Success;
        }

        /// <summary>Reads the row whose key is PrimaryKey.</summary>
        public virtual Result LoadByKey()
        {
            DataTable t = Db.Select("SELECT * FROM " + Entry.Table + " WHERE " + Entry.Key.Column + " = @p0", DataDictionary.ToDb(PrimaryKey));
            if (t.Rows.Count == 0) return Result.NoDataFound;
            Fill(t.Rows[0]);
            return Result.Success;
        }

        /// <summary>Reads the first row that matches the fields that are set (by key when it is set).</summary>
        public virtual Result Load()
        {
            if (!IsNew) return LoadByKey();
            List<string> where = new List<string>();
            List<object> args = new List<object>();
            foreach (DictField f in Entry.Fields)
            {
                if (Prop(f.Name) == null) continue;
                object v = Prop(f.Name).GetValue(this, null);
                if (DataDictionary.IsEmpty(v)) continue;
                where.Add(f.Column + " = @p" + args.Count);
                args.Add(DataDictionary.ToDb(v));
            }
            if (where.Count == 0) return Result.NoDataFound;
            DataTable t = Db.Select("SELECT * FROM " + Entry.Table + " WHERE " + string.Join(" AND ", where.ToArray()) + " LIMIT 1", args.ToArray());
            if (t.Rows.Count == 0) return Result.NoDataFound;
            Fill(t.Rows[0]);
            return Result.Success;
        }

        /// <summary>Copies a row into the fields, and loads each referenced component by its key.</summary>
        protected internal void Fill(DataRow row)
        {
            foreach (DictField f in Entry.Fields)
            {
                PropertyInfo p = Prop(f.Name);
                if (p != null && p.CanWrite) p.SetValue(this, DataDictionary.ToType(row[f.Column], p.PropertyType), null);
            }
            t_depth++;
            try
            {
                foreach (DictField f in Entry.Refs)
                {
                    Component c = Prop(f.Name).GetValue(this, null) as Component;
                    if (c == null) continue;
                    c.Reset();
                    c.PrimaryKey = row[f.Column];
                    if (!c.IsNew && t_depth < 5) c.LoadByKey();
                }
            }
            finally { t_depth--; }
        }

        /// <summary>Inserts the row when the key is not set (taking the new key), else updates it.</summary>
        public virtual Result Update()
        {
            List<string> cols = new List<string>();
            List<object> args = new List<object>();
            bool insert = IsNew;
            foreach (DictField f in Entry.Fields)
            {
                if (f == Entry.Key || Prop(f.Name) == null) continue;
                cols.Add(f.Column);
                args.Add(DataDictionary.ToDb(Prop(f.Name).GetValue(this, null)));
            }
            foreach (DictField f in Entry.Refs)
            {
                Component c = Prop(f.Name).GetValue(this, null) as Component;
                cols.Add(f.Column);
                args.Add(c == null ? "" : DataDictionary.ToDb(c.PrimaryKey));
            }
            if (insert)
            {
                if (!Entry.Identity) { cols.Add(Entry.Key.Column); args.Add(DataDictionary.ToDb(PrimaryKey)); }
                string[] ps = new string[cols.Count];
                for (int i = 0; i < ps.Length; i++) ps[i] = "@p" + i;
                long id = Db.Insert("INSERT INTO " + Entry.Table + " (" + string.Join(", ", cols.ToArray()) + ") VALUES (" + string.Join(", ", ps) + ")", args.ToArray());
                if (Entry.Identity) PrimaryKey = (int)id;
            }
            else
            {
                string[] sets = new string[cols.Count];
                for (int i = 0; i < sets.Length; i++) sets[i] = cols[i] + " = @p" + i;
                args.Add(DataDictionary.ToDb(PrimaryKey));
                Db.Execute("UPDATE " + Entry.Table + " SET " + string.Join(", ", sets) + " WHERE " + Entry.Key.Column + " = @p" + sets.Length, args.ToArray());
            }
            return Result.Success;
        }

        /// <summary>The value of the field as it is stored in the component's row.</summary>
        public object GetOriginalDataValue(string property)
        {
            DataTable t = Db.Select("SELECT * FROM " + Entry.Table + " WHERE " + Entry.Key.Column + " = @p0", DataDictionary.ToDb(PrimaryKey));
            return DataDictionary.ToType(t.Rows.Count == 0 ? null : t.Rows[0][Entry.Field(property).Column], Prop(property).PropertyType);
        }

        /// <summary>Deletes the row.</summary>
        /// <summary>Deletes the row; while other rows still refer to it, the database refuses with code 6012.</summary>
        public virtual Result Delete()
        {
            try
            {
                return Db.Execute("PRAGMA foreign_keys = ON; DELETE FROM " + Entry.Table + " WHERE " + Entry.Key.Column + " = @p0", DataDictionary.ToDb(PrimaryKey)) > 0 ? Result.Success : Result.NoDataFound;
            }
            catch (Mono.Data.Sqlite.SqliteException ex) when (ex.ErrorCode == Mono.Data.Sqlite.SQLiteErrorCode.Constraint)
            {
                return new Result(6012, ResultSeverity.Error, ex.Message, ex);
            }
        }
    }

    /// <summary>The components of an applet, each under an ID.</summary>
    [Serializable]
    public class ComponentList : IEnumerable
    {
        private readonly Hashtable m_items = new Hashtable();

        public int Count { get { return m_items.Count; } }

        public Result Add(IComponent comp, string id)
        {
            m_items[id] = comp;
            return Result.Success;
        }

        /// <summary>Adds a new component of the named class.</summary>
        public Result Add(string moniker, string id)
        {
            object c = ServerApplication.NewComponent(moniker, null, AccessUser.Current);
            if (c == null) return Result.NoDataFound;
            m_items[id] = c;
            return Result.Success;
        }

        public Result Clear()
        {
            m_items.Clear();
            return Result.Success;
        }

        public IComponent GetByID(string id) { return id == null ? null : m_items[id] as IComponent; }
        public T GetById<T>(string id) { return id != null && m_items[id] is T ? (T)m_items[id] : default(T); }
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }
}

namespace Welririx.Core.Business
{
    /// <summary>A list of components of one class, read through the data dictionary.</summary>
    [Serializable]
    public class ComponentCollection<T> : IComponent, IEnumerable where T : class
    {
        private readonly List<T> m_items = new List<T>();

        public object PrimaryKey { get { return null; } set { } }
        public IUserInfo UserInfo { get { return AccessUser.Current.UserInfo; } }
        public int Count { get { return m_items.Count; } }

        public void Add(T item) { m_items.Add(item); }
        public void Clear() { m_items.Clear(); }
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }

        /// <summary>The item whose key is that value, or null.</summary>
        protected T Find(object key)
        {
            return m_items.Find(i => Convert.ToString(((IComponent)i).PrimaryKey) == Convert.ToString(key));
        }

        /// <summary>Replaces the items with those whose rows match the operatives.</summary>
        public Result Load(DBOperativeCollection ops)
        {
            m_items.Clear();
            Type c = ServerApplication.FindImplementation(typeof(T));
            DictComponent entry = DataDictionary.GetComponent(c.Name);
            SqlQuery q = new SqlQuery(entry.Name);
            foreach (DataRow r in q.Select(new[] { entry.Name + "." + entry.Key.Name }, ops, 0).Rows)
            {
                T item = (T)ServerApplication.Create(c, null);
                ((IComponent)item).PrimaryKey = r[0];
                ((IComponent)item).LoadByKey();
                m_items.Add(item);
            }
            return m_items.Count > 0 ? Result.Success : Result.NoDataFound;
        }

        public Result Load() { return Load(new DBOperativeCollection()); }
        public Result LoadByKey() { return Load(); }
    }
}
