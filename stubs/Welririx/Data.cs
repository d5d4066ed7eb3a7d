// Stand-in for the Welririx platform's data layer (Welririx.Core.Data): where-operatives by
// common ID, the data dictionary that maps common IDs to tables, columns and joins, and SQLite
// access (Mono.Data.Sqlite). Values always go into SQL as parameters. Written for this module;
// not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;

namespace Welririx.Core.Data
{
    /// <summary>How an operative compares its common ID with its value.</summary>
    public enum ComparisonOperator
    {
        Equal, EQUAL, EqualTo, Equals, Is, IS_EMPTY, DBNk, NotEquals, IsNot,
        Greater, GreaterThan, GreaterThen, GreaterThanOrEqual, LessThan, LessOrEqual, LessThanOrEqual, LessorEEqual,
        Begins, Like, Includes, In
    }

    /// <summary>How the operatives of a nested collection are joined.</summary>
    public enum Concatinator { NONE, And, AND, Or, OR }

    /// <summary>One condition of a query.</summary>
    [Serializable]
    public abstract class IDOperativeBase
    {
        public object Value { get; protected set; }
        /// <summary>The SQL of the condition, its values added to the query as parameters.</summary>
        internal abstract string ToSql(SqlQuery q);
    }

    /// <summary>A condition on a common ID, such as "Inspection.TradeLicense.LicenseNumber".</summary>
    [Serializable]
    public class IDOperativeByCommonID : IDOperativeBase
    {
        public IDOperativeByCommonID(string product, string commonId) : this(product, commonId, ComparisonOperator.Is, null) { }

        public IDOperativeByCommonID(string product, string commonId, object value)
            : this(product, commonId, value is ComparisonOperator ? (ComparisonOperator)value : ComparisonOperator.Equal, value is ComparisonOperator ? null : value) { }

        public IDOperativeByCommonID(string product, string commonId, ComparisonOperator op, object value)
        {
            Product = product; QualifiedCommonID = commonId; Operator = op; Value = value;
        }

        public string Product { get; private set; }
        public string QualifiedCommonID { get; set; }
        public ComparisonOperator Operator { get; private set; }

        internal override string ToSql(SqlQuery q)
        {
            string col = q.Column(QualifiedCommonID);
            object v = Value;
            bool isNull = v == null || v is DBNull || (v is string && ((string)v).Equals("null", StringComparison.OrdinalIgnoreCase));
            switch (Operator)
            {
                case ComparisonOperator.IS_EMPTY:
                case ComparisonOperator.DBNk:
                    return col + " IS NULL";
                case ComparisonOperator.NotEquals:
                case ComparisonOperator.IsNot:
                    return isNull ? col + " IS NOT NULL" : "NOT (" + (v is IEnumerable && !(v is string) ? In(q, col, (IEnumerable)v) : Compare(q, col, "=", v)) + ")";
                case ComparisonOperator.Greater:
                case ComparisonOperator.GreaterThan:
                case ComparisonOperator.GreaterThen:
                    return col + " > " + q.Param(v);
                case ComparisonOperator.GreaterThanOrEqual:
                    return col + " >= " + q.Param(v);
                case ComparisonOperator.LessThan:
                    return col + " < " + q.Param(v);
                case ComparisonOperator.LessOrEqual:
                case ComparisonOperator.LessThanOrEqual:
                case ComparisonOperator.LessorEEqual:
                    return col + " <= " + q.Param(v);
                case ComparisonOperator.Begins:
                    return col + " LIKE " + q.Param(Convert.ToString(v) + "%");
                case ComparisonOperator.Like:
                    string pattern = Convert.ToString(v).Replace('*', '%');
                    return col + " LIKE " + q.Param(pattern.Contains("%") ? pattern : pattern + "%");
                case ComparisonOperator.Includes:
                    return v is IEnumerable && !(v is string) ? In(q, col, (IEnumerable)v) : col + " LIKE " + q.Param("%" + v + "%");
                default:
                    if (isNull) return col + " IS NULL";
                    return v is IEnumerable && !(v is string) ? In(q, col, (IEnumerable)v) : Compare(q, col, "=", v);
            }
        }

        /// <summary>Text compares as the platform's database does: trailing blanks and case do not count.</summary>
        private static string Compare(SqlQuery q, string col, string op, object v)
        {
            // A flag asked for as 'Y' or 'N' matches a flag stored as 1 or 0.
            if ("Y".Equals(v) || "N".Equals(v)) return "(" + col + " " + op + " " + q.Param(v) + " OR " + col + " " + op + " " + q.Param("Y".Equals(v) ? 1 : 0) + ")";
            if (v is string) return "RTRIM(" + col + ") " + op + " RTRIM(" + q.Param(v) + ") COLLATE NOCASE";
            return col + " " + op + " " + q.Param(v);
        }

        private static string In(SqlQuery q, string col, IEnumerable values)
        {
            List<string> ps = new List<string>();
            bool text = true;
            foreach (object o in values) { ps.Add(q.Param(o is string ? ((string)o).TrimEnd() : o)); text &= o is string; }
            if (text) col = "RTRIM(" + col + ") COLLATE NOCASE";
            return ps.Count == 0 ? "0 = 1" : col + " IN (" + string.Join(", ", ps.ToArray()) + ")";
        }
    }

    /// <summary>A group of operatives, ORed within the group when either concatenator says Or.</summary>
    [Serializable]
    public class IDOpNestCollection : IDOperativeBase
    {
        private readonly DBOperativeCollection m_ops;
        private readonly bool m_or;

        public IDOpNestCollection(DBOperativeCollection c, Concatinator a, Concatinator b)
        {
            m_ops = c;
            m_or = a == Concatinator.Or || a == Concatinator.OR || b == Concatinator.Or || b == Concatinator.OR;
        }

        internal override string ToSql(SqlQuery q)
        {
            return m_ops.Count == 0 ? "1 = 1" : "(" + m_ops.ToSql(q, m_or ? " OR " : " AND ") + ")";
        }
    }

    /// <summary>The conditions of a query, ANDed.</summary>
    [Serializable]
    public class DBOperativeCollection : CollectionBase
    {
        public IDOperativeBase this[int i] { get { return (IDOperativeBase)List[i]; } }

        public void Add(IDOperativeBase op) { List.Add(op); }

        /// <summary>
        /// Adds the comparison that the expression states on a property path of the component T
        /// ("c => c.TradeLicense.GracePeriodExpireDate > today").
        /// </summary>
        public void Add<T>(System.Linq.Expressions.Expression<Func<T, bool>> predicate)
        {
            System.Linq.Expressions.BinaryExpression b = (System.Linq.Expressions.BinaryExpression)predicate.Body;
            string path = "";
            for (System.Linq.Expressions.Expression e = Strip(b.Left); e is System.Linq.Expressions.MemberExpression; e = Strip(((System.Linq.Expressions.MemberExpression)e).Expression))
                path = "." + ((System.Linq.Expressions.MemberExpression)e).Member.Name + path;
            object v = System.Linq.Expressions.Expression.Lambda(b.Right).Compile().DynamicInvoke();
            ComparisonOperator op;
            switch (b.NodeType)
            {
                case System.Linq.Expressions.ExpressionType.GreaterThan: op = ComparisonOperator.GreaterThan; break;
                case System.Linq.Expressions.ExpressionType.GreaterThanOrEqual: op = ComparisonOperator.GreaterThanOrEqual; break;
                case System.Linq.Expressions.ExpressionType.LessThan: op = ComparisonOperator.LessThan; break;
                case System.Linq.Expressions.ExpressionType.LessThanOrEqual: op = ComparisonOperator.LessOrEqual; break;
                case System.Linq.Expressions.ExpressionType.NotEqual: op = ComparisonOperator.NotEquals; break;
                default: op = ComparisonOperator.Equal; break;
            }
            Add(new IDOperativeByCommonID("", ServerApplication.FindImplementation(typeof(T)).Name + path, op, v));
        }

        private static System.Linq.Expressions.Expression Strip(System.Linq.Expressions.Expression e)
        {
            return e.NodeType == System.Linq.Expressions.ExpressionType.Convert ? ((System.Linq.Expressions.UnaryExpression)e).Operand : e;
        }

        internal string ToSql(SqlQuery q, string joiner)
        {
            List<string> parts = new List<string>();
            foreach (IDOperativeBase op in List) parts.Add(op.ToSql(q));
            return string.Join(joiner, parts.ToArray());
        }
    }

    /// <summary>Reads values as the database gives them.</summary>
    public interface IDataProvider
    {
        int GetInt(object value);
    }

    /// <summary>The provider of the module's SQLite database.</summary>
    public class DataProvider : IDataProvider
    {
        public static readonly DataProvider Default = new DataProvider();
        public int GetInt(object value) { return Converter.CastToInt(value); }
    }

    /// <summary>A field or reference of a component in the data dictionary.</summary>
    public class DictField
    {
        public string Name;
        public string Column;
        /// <summary>For a reference: the component it refers to.</summary>
        public string Component;
    }

    /// <summary>A component in the data dictionary: its table, key, fields and references.</summary>
    public class DictComponent
    {
        public string Name;
        public string Table;
        public bool Identity;
        public DictField Key;
        public List<DictField> Fields = new List<DictField>();
        public List<DictField> Refs = new List<DictField>();

        public DictField Field(string name) { return Fields.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }
        public DictField Ref(string name) { return Refs.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase)); }
    }

    /// <summary>The module's data dictionary (App_Data/DataDictionary.xml) and the value conversions.</summary>
    public static class DataDictionary
    {
        private static Dictionary<string, DictComponent> m_components;

        public static DictComponent GetComponent(string name)
        {
            if (m_components == null)
            {
                Dictionary<string, DictComponent> d = new Dictionary<string, DictComponent>(StringComparer.OrdinalIgnoreCase);
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(ServerApplication.DataPath, "DataDictionary.xml"));
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("component"))
                {
                    DictComponent c = new DictComponent { Name = e.GetAttribute("name"), Table = e.GetAttribute("table"), Identity = e.GetAttribute("identity") == "true" };
                    foreach (XmlElement f in e.SelectNodes("field"))
                        c.Fields.Add(new DictField { Name = f.GetAttribute("name"), Column = f.GetAttribute("column") });
                    foreach (XmlElement f in e.SelectNodes("ref"))
                        c.Refs.Add(new DictField { Name = f.GetAttribute("name"), Column = f.GetAttribute("column"), Component = f.GetAttribute("component") });
                    c.Key = c.Field(e.GetAttribute("key"));
                    d[c.Name] = c;
                }
                m_components = d;
            }
            DictComponent r;
            return name != null && m_components.TryGetValue(name, out r) ? r : null;
        }

        public static bool IsEmpty(object v)
        {
            return v == null || v is DBNull || "".Equals(v) || 0.Equals(v) || 0m.Equals(v) || false.Equals(v) || DateTime.MinValue.Equals(v);
        }

        /// <summary>A value as it is stored: dates as sortable text, flags as 1 or 0, enums as numbers.</summary>
        public static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is DateTime) return (DateTime)v == DateTime.MinValue ? (object)DBNull.Value : ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (v is bool) return (bool)v ? 1 : 0;
            if (v is Enum) return Convert.ToInt32(v);
            return v;
        }

        /// <summary>A stored value as the given property type, empty values as the type's empty value.</summary>
        public static object ToType(object v, Type t)
        {
            bool empty = v == null || v is DBNull;
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null) return empty || "".Equals(v) ? null : ToType(v, u);
            if (t == typeof(string)) return empty ? Business.NullDefault.StringDefault : Convert.ToString(v, CultureInfo.InvariantCulture);
            if (t == typeof(int)) return v is string && ((string)v).Trim().Length > 0 ? int.Parse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture) : Converter.CastToInt(v);
            if (t == typeof(long)) return empty ? 0L : Convert.ToInt64(v, CultureInfo.InvariantCulture);
            if (t == typeof(decimal)) return empty || "".Equals(v) ? 0m : Convert.ToDecimal(v, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return !empty && (v is bool ? (bool)v : "1|true|y|yes|on".Split('|').Contains(v.ToString().Trim().ToLowerInvariant()));
            if (t == typeof(DateTime))
            {
                if (empty || v.ToString().Trim().Length == 0) return Business.NullDefault.DateTimeDefault;
                return v is DateTime ? v : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
            }
            if (t.IsEnum) return empty ? Enum.ToObject(t, 0) : (v is string && !char.IsDigit(((string)v)[0]) ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, Convert.ToInt32(v)));
            return empty ? null : v;
        }
    }

    /// <summary>
    /// A SELECT over a root component: common IDs become columns, each reference that a path walks
    /// becomes a LEFT JOIN, and values become parameters.
    /// </summary>
    public class SqlQuery
    {
        private readonly DictComponent m_root;
        private readonly List<string> m_joins = new List<string>();
        private readonly Dictionary<string, string> m_aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<object> m_args = new List<object>();

        public SqlQuery(string rootComponent)
        {
            m_root = DataDictionary.GetComponent(rootComponent);
            if (m_root == null) throw new ArgumentException("No component " + rootComponent + " in the data dictionary");
        }

        public DictComponent Root { get { return m_root; } }

        /// <summary>Adds a value as a parameter and gives its name.</summary>
        public string Param(object v)
        {
            m_args.Add(DataDictionary.ToDb(v));
            return "@p" + (m_args.Count - 1);
        }

        /// <summary>The column of a common ID; a reference, or the key of the component it refers to, is the referring column.</summary>
        public string Column(string commonId)
        {
            string[] segs = commonId.Split('.');
            if (!segs[0].Equals(m_root.Name, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(commonId + " does not start at " + m_root.Name);
            DictComponent cur = m_root;
            string alias = "t0", path = segs[0];
            for (int i = 1; i < segs.Length; i++)
            {
                bool last = i == segs.Length - 1;
                DictField f = cur.Field(segs[i]);
                if (last && f != null) return alias + "." + f.Column;
                DictField r = cur.Ref(segs[i]);
                if (r == null) throw new ArgumentException("No " + segs[i] + " in " + cur.Name + " (" + commonId + ")");
                DictComponent target = DataDictionary.GetComponent(r.Component);
                if (last || (i == segs.Length - 2 && target.Key.Name.Equals(segs[i + 1], StringComparison.OrdinalIgnoreCase)))
                    return alias + "." + r.Column;
                path += "." + r.Name;
                string next;
                if (!m_aliases.TryGetValue(path, out next))
                {
                    next = "t" + (m_aliases.Count + 1);
                    m_aliases[path] = next;
                    m_joins.Add(" LEFT JOIN " + target.Table + " " + next + " ON " + next + "." + target.Key.Column + " = " + alias + "." + r.Column);
                }
                alias = next;
                cur = target;
            }
            return alias + "." + cur.Key.Column;
        }

        /// <summary>Runs the query: one result column a common ID, named by it, and again by its database column where that name is free.</summary>
        public DataTable Select(IList<string> commonIds, DBOperativeCollection wheres, int maxRecords)
        {
            StringBuilder sb = new StringBuilder();
            List<string> cols = new List<string>();
            foreach (string id in commonIds) cols.Add(Column(id) + " AS \"" + id + "\"");
            string where = wheres == null || wheres.Count == 0 ? "" : " WHERE " + wheres.ToSql(this, " AND ");
            sb.Append("SELECT ").Append(string.Join(", ", cols.ToArray())).Append(" FROM ").Append(m_root.Table).Append(" t0");
            foreach (string j in m_joins) sb.Append(j);
            sb.Append(where).Append(" ORDER BY t0.").Append(m_root.Key.Column);
            if (maxRecords > 0) sb.Append(" LIMIT ").Append(maxRecords);
            DataTable t = Db.Select(sb.ToString(), m_args.ToArray());
            foreach (string id in commonIds)
            {
                string column = Column(id), name = column.Substring(column.IndexOf('.') + 1);
                if (t.Columns.Contains(name)) continue;
                t.Columns.Add(name, typeof(object));
                foreach (DataRow r in t.Rows) r[name] = r[id];
            }
            return t;
        }
    }

    /// <summary>The module's SQLite database, created from App_Data/Schema.sql and Seed.sql when there is none.</summary>
    public static class Db
    {
        private static readonly object m_lock = new object();
        private static string m_connection;

        private static SqliteConnection Open()
        {
            lock (m_lock)
            {
                if (m_connection == null)
                {
                    string file = Path.Combine(ServerApplication.DataPath, ConfigurationManager.AppSettings["Database"] ?? "TradeLicense.db");
                    bool create = !File.Exists(file);
                    string cs = "Data Source=" + file + ";Version=3;";
                    if (create)
                    {
                        using (SqliteConnection c = new SqliteConnection(cs))
                        {
                            c.Open();
                            using (SqliteTransaction tx = c.BeginTransaction())
                            {
                                foreach (string script in new[] { "Schema.sql", "Seed.sql" })
                                    using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(ServerApplication.DataPath, script)), c, tx))
                                        cmd.ExecuteNonQuery();
                                tx.Commit();
                            }
                        }
                    }
                    m_connection = cs;
                }
            }
            SqliteConnection con = new SqliteConnection(m_connection);
            con.Open();
            return con;
        }

        private static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
        {
            SqliteCommand cmd = new SqliteCommand(sql, c);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, DataDictionary.ToDb(args[i]));
            return cmd;
        }

        public static DataTable Select(string sql, params object[] args)
        {
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = Command(c, sql, args))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                DataTable t = new DataTable();
                for (int i = 0; i < r.FieldCount; i++) t.Columns.Add(r.GetName(i), typeof(object));
                while (r.Read())
                {
                    object[] vals = new object[r.FieldCount];
                    r.GetValues(vals);
                    t.Rows.Add(vals);
                }
                return t;
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = Command(c, sql, args))
            {
                object o = cmd.ExecuteScalar();
                return o is DBNull ? null : o;
            }
        }

        public static int Execute(string sql, params object[] args)
        {
            using (SqliteConnection c = Open())
            using (SqliteCommand cmd = Command(c, sql, args))
                return cmd.ExecuteNonQuery();
        }

        /// <summary>Runs an INSERT and gives the new row's id.</summary>
        public static long Insert(string sql, params object[] args)
        {
            using (SqliteConnection c = Open())
            {
                using (SqliteCommand cmd = Command(c, sql, args)) cmd.ExecuteNonQuery();
                using (SqliteCommand id = new SqliteCommand("SELECT last_insert_rowid()", c)) return Convert.ToInt64(id.ExecuteScalar());
            }
        }
    }
}

namespace Welririx.Core.Data.Paging
{
    /// <summary>A page of rows.</summary>
    public class DataTablePager : DataTable
    {
        public DataTablePager() { }
        public DataTablePager(DataTable t) { Merge(t); }
    }

    /// <summary>The tables of a paged result.</summary>
    public class DataTablePagerCollection : List<DataTablePager> { }

    /// <summary>A paged result of one or more tables.</summary>
    public class DataSetPager
    {
        private readonly DataTablePagerCollection m_tables = new DataTablePagerCollection();
        public DataTablePagerCollection Tables { get { return m_tables; } }
    }
}

namespace Welririx.Core.Data.Paging
{
    /// <summary>A page of business objects that an applet offers the host: its page, namespace and ID.</summary>
    public class BusObjPageItem
    {
        public BusObjPageItem(string page, string ns, string id) { Page = page; Namespace = ns; ID = id; }
        public string Page { get; private set; }
        public string Namespace { get; private set; }
        public string ID { get; private set; }
    }

    /// <summary>The business-object pages of an applet.</summary>
    public class BusObjPageCollection : List<BusObjPageItem> { }
}
