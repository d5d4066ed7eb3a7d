// Stand-in for the Welririx platform's applet model (Welririx.UI.Web): applets, their context
// and the session's applet stack that child applets, windows and popups run on. Written for this
// module; not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Page = Welririx.UI.Web.Controls.Page;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    /// <summary>A callback that an applet hands to a child applet.</summary>
    public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
    /// <summary>The context of an applet during one request.</summary>
    public class VisualContext : Context
    {
        private readonly Hashtable m_values = new Hashtable();

        public VisualContext(string instanceId, Page page, object a, int appletId, string moniker, object b, object c) : base(instanceId)
        {
            Page = page;
            AppletId = appletId;
        }

        /// <summary>The applet (its AppletID) that an event proc is sent to; 0 when not named.</summary>
        internal int AppletId { get; private set; }

        /// <summary>The posted value of each control of the page, by its decorated name.</summary>
        public Hashtable ControlValues { get { return m_values; } }
        public Page Page { get; private set; }
        public HttpSessionState Session { get { return HttpContext.Current.Session; } }
        /// <summary>The ID of the control that started the action.</summary>
        public string SourceID { get; set; }
    }

    /// <summary>A reference to another applet of the stack.</summary>
    public class VisualDelegate
    {
        internal VisualDelegate(VisualApplet applet) { Applet = applet; }
        internal VisualApplet Applet { get; private set; }
        public int AppletID { get { return Applet.GetHashCode(); } }
        public string Moniker { get { return Applet.GetType().FullName; } }
    }

    /// <summary>
    /// The behaviour of a screen. The session keeps a stack of applets; each applet keeps a stack of
    /// views (its window, then the modal windows it opens), and its state values in the session.
    /// </summary>
    public abstract class VisualApplet
    {
        private const string StackKey = "__wx_applets";
        private readonly ComponentList m_compList = new ComponentList();
        internal readonly string m_instanceId = Guid.NewGuid().ToString("N").Substring(0, 12);
        internal readonly List<string> m_views = new List<string>();
        internal readonly Hashtable m_grids = new Hashtable();
        internal readonly List<Action> m_pending = new List<Action>();
        internal readonly Dictionary<string, EventDelegate> m_viewCallbacks = new Dictionary<string, EventDelegate>();
        internal VisualApplet m_parent;
        /// <summary>The contained applets that the views of this applet host, and the container of this one.</summary>
        internal readonly List<ContainedVisualApplet> m_contained = new List<ContainedVisualApplet>();
        internal Control m_host;
        internal EventDelegate m_callback;
        internal string m_openedBy;
        internal string m_loadedView;
        /// <summary>What each control of a view was last given (by view, then control), to give back when the view shows again.</summary>
        internal readonly Dictionary<string, Dictionary<string, Dictionary<string, object>>> m_viewStates = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
        private VisualContext m_ctx;

        #region Session stack

        internal static List<VisualApplet> Stack
        {
            get
            {
                List<VisualApplet> s = HttpContext.Current.Session[StackKey] as List<VisualApplet>;
                if (s == null) HttpContext.Current.Session[StackKey] = s = new List<VisualApplet>();
                return s;
            }
        }

        /// <summary>Creates the named applet on top of the stack, sets its defaults and calls the InitView that fits the arguments.</summary>
        internal static VisualApplet Start(string moniker, VisualApplet parent, EventDelegate callback, object[] args, Page page)
        {
            Type t = ServerApplication.FindType(moniker);
            if (t == null) throw new InvalidOperationException("No applet " + moniker);
            VisualApplet a = (VisualApplet)Activator.CreateInstance(t);
            a.m_parent = parent;
            a.m_callback = callback;
            a.m_ctx = new VisualContext(a.m_instanceId, page, null, 0, moniker, null, null);
            a.m_openedBy = a.m_ctx.SourceID = parent == null || parent.m_ctx == null ? null : parent.m_ctx.SourceID;
            Stack.Add(a);
            a.SetDefaultValues();
            a.CallInitView(args ?? new object[0]);
            return a;
        }

        private Result CallInitView(object[] args)
        {
            foreach (MethodInfo m in GetType().GetMethods().Where(m => m.Name == "InitView"))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool fits = true;
                for (int i = 0; i < ps.Length; i++)
                    if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) fits = false;
                if (fits) return (Result)m.Invoke(this, args);
            }
            MethodInfo all = GetType().GetMethods().FirstOrDefault(m => m.Name == "InitView" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[]));
            if (all != null && args.Length > 1) return (Result)all.Invoke(this, new object[] { args });
            return args.Length == 1 ? InitView(args[0]) : InitView();
        }

        internal void Attach(VisualContext ctx) { m_ctx = ctx; }
        internal string CurrentView { get { return m_views.Count == 0 ? null : m_views[m_views.Count - 1]; } }
        internal string InstanceId { get { return m_instanceId; } }

        /// <summary>Runs the named public method of the applet.</summary>
        internal Result Invoke(string method, object[] args)
        {
            MethodInfo m = GetType().GetMethods().FirstOrDefault(x => x.Name == method && (x.GetParameters().Length == 0 || (x.GetParameters().Length == 1 && (x.GetParameters()[0].ParameterType == typeof(object[]) || x.GetParameters()[0].ParameterType == typeof(object)))))
                ?? GetType().GetMethods().FirstOrDefault(x => x.Name == method && args != null && x.GetParameters().Length == args.Length);
            if (m == null) return new Result(2, ResultSeverity.Error, "No method " + method);
            args = args ?? new object[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] call = ps.Length == 0 ? null : ps.Length == 1 && ps[0].ParameterType == typeof(object[]) ? new object[] { args } : ps.Length == 1 && ps[0].ParameterType == typeof(object) ? new[] { args.FirstOrDefault() } : args;
            try { return m.Invoke(this, call) as Result ?? Result.Success; }
            catch (TargetInvocationException ex) { OpenErrorBox(ex.InnerException); return new Result(3, ResultSeverity.Error, ex.InnerException.Message, ex.InnerException); }
        }

        internal void RunDefaults() { SetDefaultValues(); }
        internal void RunInitialLoad() { InitialLoad(); }
        internal void RunRetrieve() { RetrieveStateSettings(); }
        internal void RunSave() { SaveStateSettings(false); }
        internal void RunCleanUp() { CleanUpStateSettings(); }

        #endregion

        #region Properties

        public ComponentList CompList { get { return m_compList; } }
        public IAccessUser CurrentUser { get { return Context.CurrentUser; } }
        public bool InViewPage { get { return m_views.Count > 0; } }
        public Page Page { get { return m_ctx == null ? null : m_ctx.Page; } }
        public VisualContext VContext { get { return m_ctx; } }
        public VisualDelegate ParentDelegate { get { return m_parent == null ? null : new VisualDelegate(m_parent); } }
        /// <summary>The applets this applet opened that are still open, and the contained applets of its views.</summary>
        public ArrayList ChildDelegates { get { return new ArrayList(Stack.Where(a => a.m_parent == this).Concat(m_contained).Select(a => new VisualDelegate(a)).ToList()); } }

        /// <summary>The virtual folder of the module's pages.</summary>
        public string PagePath { get { return (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/'); } }

        /// <summary>The applet's own page, when it has one.</summary>
        protected virtual string PageUrl { get { return null; } }

        #endregion

        #region Lifecycle

        public virtual Result InitView() { return PageUrl == null ? Result.Success : SetView(PageUrl, false); }
        public virtual Result InitView(object key) { return InitView(); }
        protected virtual Result SetDefaultValues() { return Result.Success; }
        protected virtual Result InitialLoad() { return Result.Success; }
        protected virtual Result InitialLoad(string id) { return InitialLoad(); }
        protected virtual Result RetrieveStateSettings() { return Result.Success; }
        protected virtual void SaveStateSettings() { }
        protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
        protected virtual void CleanUpStateSettings() { }
        public virtual Result GetMainBusObjPageCollection(out Welririx.Core.Data.Paging.BusObjPageCollection coll) { coll = null; return Result.NoDataFound; }

        #endregion

        #region State

        public void SaveStateValue(string key, object value) { m_ctx.Session[m_instanceId + "." + key] = value; }
        public object GetStateValue(string key) { return m_ctx.Session[m_instanceId + "." + key]; }
        public void ClearStateValue(string key) { m_ctx.Session.Remove(m_instanceId + "." + key); }

        #endregion

        #region Views and child applets

        /// <summary>Shows the view in place of the current one, or pushes it as a modal window.</summary>
        internal Result SetView(string url, bool modal)
        {
            if (modal || m_views.Count == 0) m_views.Add(url);
            else m_views[m_views.Count - 1] = url;
            return Result.Success;
        }

        public Result OpenModalWindow(string url, int w, int h, string title) { return SetView(url, true); }

        public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
        {
            if (ServerApplication.FindType(moniker) == null)
            {
                if (Page != null) Page.ShowMessage("No applet " + moniker);
                return new Result(this, 4, ResultSeverity.Error, "No applet " + moniker);
            }
            Start(moniker, this, callback, args, Page);
            return Result.Success;
        }

        public static Result CallEventProc(VisualContext ctx, string method, object[] args, bool b)
        {
            VisualApplet a = Stack.Concat(Stack.SelectMany(x => x.m_contained)).FirstOrDefault(x => ctx.AppletId != 0 && x.GetHashCode() == ctx.AppletId)
                ?? Stack.LastOrDefault(x => x.m_instanceId == ctx.InstanceId) ?? Stack.LastOrDefault();
            return a == null ? Result.NoDataFound : a.Invoke(method, args);
        }

        public Result CloseModalView(params object[] values) { return CloseView(values); }

        /// <summary>
        /// Closes the modal window on top, or else the applet; back on the page below, the named
        /// method (a string value) or the parent's callback runs with the values.
        /// </summary>
        public Result CloseView(params object[] values)
        {
            values = values ?? new object[0];
            string method = values.Length > 0 ? values[0] as string : null;
            if (m_views.Count > 1)
            {
                string view = CurrentView;
                EventDelegate viewCallback;
                m_views.RemoveAt(m_views.Count - 1);
                m_loadedView = CurrentView;
                if (m_viewCallbacks.TryGetValue(view, out viewCallback))
                {
                    m_viewCallbacks.Remove(view);
                    m_pending.Add(() => viewCallback(values));
                }
                else if (method != null && HasMethod(this, method)) m_pending.Add(() => Invoke(method, values.Skip(1).ToArray()));
                return Result.Success;
            }
            CleanUpStateSettings();
            Stack.Remove(this);
            VisualApplet parent = m_parent;
            if (parent != null)
            {
                if (method != null && HasMethod(parent, method)) parent.m_pending.Add(() => parent.Invoke(method, values.Skip(1).ToArray()));
                else if (m_callback != null)
                {
                    EventDelegate cb = m_callback;
                    string source = m_openedBy;
                    parent.m_pending.Add(() => { parent.VContext.SourceID = source; cb(values); });
                }
            }
            return Result.Success;
        }

        private static bool HasMethod(object o, string name) { return o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance) != null; }

        /// <summary>A popup's chosen row: its key goes into the control that opened the popup (the callback's SourceID).</summary>
        public Result SystemPopupClosed(params object[] values)
        {
            GridState gs = values != null && values.Length > 0 ? values[0] as GridState : null;
            return gs == null || gs.SelectedKey == null || VContext.SourceID == null ? Result.Success : SetControlValue(VContext.SourceID, Converter.CastToString(gs.SelectedKey));
        }

        #endregion

        #region Controls

        public Control FindControl(string id) { return Page == null ? null : (m_host != null && m_host.Page == Page ? Page.FindByAnyId(id, m_host) : null) ?? Page.FindByAnyId(id); }
        public T FindControl<T>(string id) where T : class { return FindControl(id) as T; }

        /// <summary>The name under which the control's value is posted, or null when the page has no such control.</summary>
        public string GetDecoratedName(string id)
        {
            Control c = FindControl(id);
            return c == null ? null : c.ClientID;
        }

        public object GetControlValue(string id)
        {
            if (m_ctx.ControlValues.ContainsKey(id)) return m_ctx.ControlValues[id];
            string name = GetDecoratedName(id);
            return name == null ? null : m_ctx.ControlValues[name];
        }

        /// <summary>The value of the control whose name ends with the ID, else of the first whose name contains it; null when there is none (or no ID).</summary>
        public object GetControlValueContaining(string id)
        {
            if (id == null) return null;
            return m_ctx.ControlValues.Cast<DictionaryEntry>().Where(e => e.Key.ToString().IndexOf(id, StringComparison.Ordinal) >= 0)
                .OrderBy(e => !e.Key.ToString().EndsWith(id, StringComparison.Ordinal)).Select(e => e.Value).FirstOrDefault();
        }

        public T GetControlValueContaining<T>(string id) { object o = GetControlValueContaining(id); return o is T ? (T)o : default(T); }
        public object GetControlValContaining(string id) { return GetControlValueContaining(id); }
        public T GetControlValContaining<T>(string id) { return GetControlValueContaining<T>(id); }

        /// <summary>Sets a control's value, and the component property it binds to.</summary>
        public Result SetControlValue(string controlId, string value)
        {
            Control c = FindControl(controlId);
            IValueControl v = c as IValueControl;
            if (v == null) return Result.NoDataFound;
            v.Value = value;
            m_ctx.ControlValues[v.ClientID] = v.Value;
            Welririx.UI.Web.Controls.Binder.ToComponent(this, v);
            return Result.Success;
        }

        public Result SetControlAttribute(string controlId, string attribute, bool value)
        {
            return Page.AddCommand(new CmdSetControlAttribute(controlId, attribute, value));
        }

        public Result ShowControl(string id, bool show)
        {
            Control c = FindControl(id);
            if (c == null) return Result.NoDataFound;
            c.Visible = show;
            return Result.Success;
        }

        /// <summary>True when every required control of the page has a value; the others get a validation message.</summary>
        public bool ValidatePageControls()
        {
            bool ok = true;
            foreach (WxControl c in Page.AllControls().OfType<WxControl>())
                if (c.Required && c.Visible && c is IValueControl && Converter.CastToString(((IValueControl)c).Value).Trim().Length == 0)
                {
                    Page.AddCommand(new CmdSetValidationMsg(c.ClientID, (c.Label ?? c.ID) + " is required"));
                    ok = false;
                }
            return ok;
        }

        #endregion

        #region Messages, strings and components

        public Result OpenMessageBox(string msg) { return OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.OK); }
        public Result OpenMessageBox(string msg, CmdShowMessageBox.MessageBoxType type) { return Page.AddCommand(new CmdShowMessageBox(msg, type)); }
        public Result OpenErrorBox(Exception ex) { return OpenMessageBox("Error: " + ex.Message, CmdShowMessageBox.MessageBoxType.Alert); }

        public Result LoadLocalString(ref string text, string key) { return ServerApplication.Strings.LoadLocalString(ref text, this, key); }

        public Result LoadLocalString(ref string text, string key, string[] args)
        {
            Result r = LoadLocalString(ref text, key);
            if (r.IsSuccess && args != null) text = string.Format(text, args);
            return r;
        }

        public string LoadLocalString(string key)
        {
            string s = null;
            LoadLocalString(ref s, key);
            return s;
        }

        public string LoadLocalString(string key, params string[] args)
        {
            string s = null;
            LoadLocalString(ref s, key, args);
            return s;
        }

        public T NewComponent<T>() { return ServerApplication.NewComponent<T>(CurrentUser); }
        public object NewComponent(string moniker) { return ServerApplication.NewComponent(moniker, null, CurrentUser); }
        public object NewComponent(string moniker, object user) { return ServerApplication.NewComponent(moniker, null, user as IAccessUser ?? CurrentUser); }

        #endregion
    }

    /// <summary>An applet that runs in its own window, opened from another applet or from the menu.</summary>
    public abstract partial class ChildVisualApplet : VisualApplet
    {
        protected ChildVisualApplet() { }

        public bool IsClean { get; set; }
        public PageValidationMode PageValidationMode { get; set; }
        public bool PerformToWindow { get; set; }

        public Result OpenWindow(string url, int w, int h) { return SetView(url, false); }
        public Result SetViewPage(string url) { return SetView(url, false); }

        /// <summary>Closes every applet and goes back to the start page.</summary>
        public void ReturnToHomePage()
        {
            foreach (VisualApplet a in Stack.ToArray()) a.RunCleanUp();
            Stack.Clear();
        }

        public Result SetControlValueContaining(string controlIdPart, string value)
        {
            foreach (DictionaryEntry e in VContext.ControlValues)
                if (e.Key.ToString().IndexOf(controlIdPart, StringComparison.Ordinal) >= 0) return SetControlValue(e.Key.ToString(), value);
            return Result.NoDataFound;
        }

        public Result SetValidationMessage(string id, string msg) { return Page.AddCommand(new CmdSetValidationMsg(id, msg)); }

        /// <summary>Deletes the items of the grid's collection whose keys are marked deleted.</summary>
        protected virtual Result DeleteGridRows(GridState gs) { return GridBinder.DeleteRows(this, gs); }
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>How a page validates its controls.</summary>
    public enum PageValidationMode { Default, Design, Disable }
}
