// Stand-in for the Welririx platform's core types (Welririx.Core): results, contexts,
// conversions and the server application. Written for this module; not the platform's own code.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.Core
{
    /// <summary>How grave a result is; Success and NoDataFound are not failures.</summary>
    public enum ResultSeverity { Success, NoDataFound, Warning, Error, ErrorWithExit, Severe, System }

    /// <summary>The outcome of an operation; results add up to the gravest of them.</summary>
    public class Result
    {
        /// <summary>The shared success result.</summary>
        public static Result Success = new Result(0, ResultSeverity.Success, "");
        /// <summary>The shared result of a look-up that found nothing.</summary>
        public static Result NoDataFound = new Result(1, ResultSeverity.NoDataFound, "No data found");

        public Result(long code, ResultSeverity severity, string description) : this(null, code, severity, description) { }
        public Result(long code, ResultSeverity severity, string description, Exception ex) : this(null, code, severity, description) { Exception = ex; }
        public Result(object source, long code, ResultSeverity severity, string description)
        {
            Source = source; Code = code; Severity = severity; Description = description;
        }

        public object Source { get; private set; }
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public Exception Exception { get; private set; }
        /// <summary>True unless it failed or warns: a look-up that found nothing succeeded.</summary>
        public bool IsSuccess { get { return Severity <= ResultSeverity.NoDataFound; } }
        public bool IsNoDataFound { get { return Severity == ResultSeverity.NoDataFound; } }
        public bool HasFailed { get { return Severity >= ResultSeverity.Error; } }

        /// <summary>Keeps the graver of the two results, the first one on a tie.</summary>
        public static Result operator +(Result a, Result b)
        {
            if (a == null) return b;
            if (b == null) return a;
            return b.Severity > a.Severity ? b : a;
        }

        public override string ToString() { return Description; }
    }

    /// <summary>Plain conversions that treat null and DBNull as empty.</summary>
    public static class Converter
    {
        public static int CastToInt(object o)
        {
            if (o == null || o is DBNull) return 0;
            if (o is int) return (int)o;
            string s = o.ToString().Trim();
            if (s.Length == 0) return 0;
            decimal d;
            return decimal.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        public static string CastToString(object o)
        {
            if (o == null || o is DBNull) return "";
            if (o is DateTime) return ((DateTime)o) == DateTime.MinValue ? "" : ((DateTime)o).ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
            return o.ToString();
        }
    }

    /// <summary>What a user carries into the data layer.</summary>
    public interface IUserInfo
    {
        Welririx.Core.Data.IDataProvider UsersDefaultProvider { get; }
    }

    /// <summary>The context an operation runs in.</summary>
    public class Context
    {
        public Context(string instanceId) { InstanceId = instanceId; }

        /// <summary>The applet instance this context belongs to.</summary>
        public string InstanceId { get; private set; }

        /// <summary>The signed-in user of the current request.</summary>
        public static IAccessUser CurrentUser { get { return AccessUser.Current; } }
    }

    /// <summary>The server application: components by name, strings, formulas and the clock.</summary>
    public static class ServerApplication
    {
        /// <summary>The folder of the module's data (App_Data).</summary>
        public static string DataPath
        {
            get
            {
                string p = HostingEnvironment.IsHosted ? HostingEnvironment.MapPath("~/App_Data") : null;
                return p ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            }
        }

        public static Welririx.Core.Data.SchemaLoader GetSchemaLoader(Welririx.Core.Data.IDataProvider provider) { return new Welririx.Core.Data.SchemaLoader(); }
        public static DateTime GetDateNow() { return DateTime.Now; }
        public static DateTime GetDateToday() { return DateTime.Today; }

        /// <summary>Finds a loaded class by its full name.</summary>
        public static Type FindType(string fullName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName, false);
                if (t != null) return t;
            }
            return null;
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, Type> m_implementations = new System.Collections.Concurrent.ConcurrentDictionary<Type, Type>();

        /// <summary>Finds the concrete class that implements the given interface or class.</summary>
        public static Type FindImplementation(Type t)
        {
            return t.IsAbstract ? m_implementations.GetOrAdd(t, ScanImplementation) : t;
        }

        private static Type ScanImplementation(Type t)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                foreach (Type c in types)
                    if (!c.IsAbstract && c.IsClass && t.IsAssignableFrom(c) && c.GetConstructor(Type.EmptyTypes) != null) return c;
            }
            return null;
        }

        public static T NewComponent<T>(IAccessUser user)
        {
            Type c = FindImplementation(typeof(T));
            return c == null ? default(T) : (T)Create(c, user);
        }

        public static object NewComponent(string moniker, object context, IAccessUser user)
        {
            Type c = FindType(moniker);
            return c == null ? null : Create(c, user);
        }

        internal static object Create(Type c, IAccessUser user)
        {
            object o = Activator.CreateInstance(c);
            Component comp = o as Component;
            if (comp != null) comp.User = user;
            return o;
        }

        /// <summary>
        /// Runs the formula stored under the handler key on the given components and hands back
        /// its value.
        /// </summary>
        public static Result InvokeSpecificEvent(int handlerKey, IUserInfo userInfo, ref object result, params object[] args)
        {
            return Welririx.Core.ExpressionFormula.Formula.Run(handlerKey, ref result, args);
        }

        /// <summary>The module's localized strings (App_Data/Strings.xml).</summary>
        public static class Strings
        {
            private static Hashtable m_strings;

            public static Result LoadLocalString(ref string text, object owner, string id)
            {
                if (m_strings == null)
                {
                    Hashtable h = new Hashtable();
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Path.Combine(DataPath, "Strings.xml"));
                    foreach (XmlElement e in doc.DocumentElement.SelectNodes("string"))
                        h[e.GetAttribute("id")] = e.InnerText;
                    m_strings = h;
                }
                if (id == null || !m_strings.ContainsKey(id)) return Result.NoDataFound;
                text = (string)m_strings[id];
                return Result.Success;
            }
        }
    }
}
