// Stand-in for the Welririx platform's page (Welririx.UI.Web.Controls.Page): it takes its applet
// from the session's applet stack (or creates the one it names), runs the applet's lifecycle,
// binds controls to components, runs the posted action, applies the applet's commands and
// follows the applet to its next view. Written for this module; not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A page of the module, run by an applet.</summary>
    public class Page : System.Web.UI.Page
    {
        internal readonly List<Command> m_commands = new List<Command>();
        private readonly List<string> m_messages = new List<string>();
        internal VisualApplet m_applet;
        private string m_view;

        /// <summary>The class of the applet that this page starts when it is opened afresh.</summary>
        public string Applet { get; set; }
        public string HeaderTitle { get; set; }

        public Result AddCommand(Command cmd)
        {
            m_commands.Add(cmd);
            return Result.Success;
        }

        /// <summary>True when the page stays on its applet's view (no other view follows).</summary>
        internal bool Staying { get { return m_applet != null && m_applet == VisualApplet.Stack.LastOrDefault() && m_applet.CurrentView == m_view; } }

        internal void ShowMessage(string msg) { if (!string.IsNullOrEmpty(msg) && !m_messages.Contains(msg)) m_messages.Add(msg); }

        #region Control lookup

        /// <summary>Every control of the page (or under the root), depth first.</summary>
        internal IEnumerable<Control> AllControls(Control root = null)
        {
            Stack<Control> s = new Stack<Control>();
            s.Push(root ?? this);
            while (s.Count > 0)
            {
                Control c = s.Pop();
                yield return c;
                for (int i = c.Controls.Count - 1; i >= 0; i--) s.Push(c.Controls[i]);
            }
        }

        /// <summary>The control (under the root) with that ID, decorated name (ClientID) or unique ID; NAME_Outer is the control NAME.</summary>
        internal Control FindByAnyId(string id, Control root = null)
        {
            if (string.IsNullOrEmpty(id)) return null;
            if (id.EndsWith("_Outer", StringComparison.Ordinal)) id = id.Substring(0, id.Length - 6);
            return AllControls(root).FirstOrDefault(c => c.ID == id || c.ClientID == id || c.UniqueID == id)
                ?? AllControls(root).OfType<Grid>().SelectMany(g => g.Columns).FirstOrDefault(c => c.ID == id);
        }

        /// <summary>The controls of the type that this page's applet runs (not those of a contained applet).</summary>
        private IEnumerable<T> Own<T>() { return AllControls().OfType<T>().Where(c => Hosting.HostOf(c as Control) == null); }

        #endregion

        #region Lifecycle

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string id = Request["__applet"];
            List<VisualApplet> stack = VisualApplet.Stack;
            m_applet = stack.FirstOrDefault(a => a.InstanceId == id);
            string name = Applet ?? Request.QueryString["applet"];
            if (m_applet == null && name != null)
            {
                foreach (VisualApplet a in stack.ToArray()) a.RunCleanUp();
                stack.Clear();
                m_applet = VisualApplet.Start(name, null, null, null, this);
            }
            if (m_applet == null) { if (id != null) FollowApplet(); return; }
            if (m_applet != stack.LastOrDefault() || !IsViewOf(m_applet.CurrentView)) { FollowApplet(); return; }
            m_view = m_applet.CurrentView;
            if (m_view.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
            {
                Control uc = LoadControl(m_view);
                uc.ID = "uc";
                Control holder = FindControl("phView") ?? Form;
                holder.Controls.Add(uc);
            }
            foreach (UserControlContainer c in AllControls().OfType<UserControlContainer>().ToList()) GridBinder.LoadSwap(m_applet, c);
        }

        /// <summary>True when this request shows that view (a user control shows on the host page View.aspx).</summary>
        private bool IsViewOf(string view)
        {
            return view != null && string.Equals(ViewUrl(view), Request.FilePath, StringComparison.OrdinalIgnoreCase);
        }

        private string ViewUrl(string view)
        {
            string root = (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/');
            return view.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase) ? root + "/View.aspx" : view;
        }

        /// <summary>Goes to the view of the applet on top of the stack, or to the start page when there is none.</summary>
        internal void FollowApplet()
        {
            VisualApplet top = VisualApplet.Stack.LastOrDefault();
            if (m_messages.Count > 0) Session["__wx_messages"] = m_messages.ToArray();
            string root = (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/');
            Response.Redirect(top == null || top.CurrentView == null ? root + "/Default.aspx" : ViewUrl(top.CurrentView) + "?__applet=" + top.InstanceId, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_applet == null) return;
            VisualContext ctx = new VisualContext(m_applet.InstanceId, this, null, 0, m_applet.GetType().FullName, null, null);
            m_applet.Attach(ctx);
            bool post = IsPostBack && Request.Form["__applet"] == m_applet.InstanceId;
            List<IValueControl> values = Own<IValueControl>().ToList();
            if (post) foreach (IValueControl v in values) v.ReadPost(Request.Form);
            foreach (Grid g in Own<Grid>()) Hosting.AttachGrid(m_applet, g, post ? Request.Form : null);
            Grid result = m_applet is Welririx.Search.SearchApplet ? Own<Grid>().FirstOrDefault() : null;
            if (result != null) ctx.ControlValues[Welririx.Search.SearchApplet.EditBoxGridName] = result.ClientID;
            if (!post)
            {
                bool first = m_applet.m_loadedView != m_view;
                m_applet.m_loadedView = m_view;
                // Back on a view (from a window or child applet over it): its controls keep what they were last given.
                Dictionary<string, Dictionary<string, object>> kept;
                Dictionary<string, object> state;
                if (!first && m_applet.m_viewStates.TryGetValue(m_view, out kept))
                    foreach (WxControl c in Own<WxControl>()) if (kept.TryGetValue(c.UniqueID, out state)) c.State = state;
                Binder.ToControls(m_applet, values);
                CollectValues(ctx, values);
                if (first) m_applet.RunInitialLoad();
                RunPending();
                return;
            }
            CollectValues(ctx, values);
            m_applet.RunRetrieve();
            Control source = FindByAnyId(Request.Form["__ACT"]);
            // A value that cannot be read is refused at its field, and the action does not run; a button
            // that does not cause validation (a Cancel) reads no value.
            if ((source as Button)?.CausesValidation != false && values.Count(v => !Binder.ToComponent(m_applet, v)) > 0) return;
            if (Hosting.HostOf(source) != null) source = null;
            IActionControl action = source as IActionControl;
            if (action != null)
            {
                ctx.SourceID = source.ID;
                TextButton tb = source as TextButton;
                CmdZoom zoom = tb == null ? null : tb.ClickCommand as CmdZoom;
                Result r = zoom != null ? m_applet.CallChildApplet(zoom.Moniker, null, zoom.Key) : m_applet.Invoke(action.ActionMethod, null);
                if (r != null && r.HasFailed) ShowMessage(r.Description);
            }
            else Hosting.RunGridAction(m_applet, Own<Grid>(), Request.Form["__ACT"]);
            string[] zoomAct = (Request.Form["__ACT"] ?? "").Split('|');
            Grid zg = zoomAct.Length == 3 ? FindByAnyId(zoomAct[0]) as Grid : null;
            GridColumn zc = zg == null ? null : zg.Columns.Find(c => c.ID == zoomAct[1]);
            if (zc != null)
            {
                ctx.SourceID = zg.ID;
                Result r = m_applet.CallChildApplet(zc.Zoom, null, ToDoList.ZoomKey(zg, zc, zoomAct[2]));
                if (r.HasFailed) ShowMessage(r.Description);
            }
            m_applet.RunSave();
        }

        /// <summary>Runs the callbacks left for the applet by a window or child applet that closed.</summary>
        private void RunPending()
        {
            Action[] pending = m_applet.m_pending.ToArray();
            m_applet.m_pending.Clear();
            foreach (Action a in pending) a();
        }

        private static void CollectValues(VisualContext ctx, IEnumerable<IValueControl> values)
        {
            foreach (IValueControl v in values) ctx.ControlValues[v.ClientID] = v.Value;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (m_applet != null)
            {
                if (m_view != null) m_applet.m_viewStates[m_view] = Own<WxControl>().ToDictionary(c => c.UniqueID, c => c.State);
                if (m_applet != VisualApplet.Stack.LastOrDefault() || m_applet.CurrentView != m_view)
                {
                    foreach (Command c in m_commands.OfType<CmdShowMessageBox>()) c.Apply(this);
                    FollowApplet();
                    return;
                }
                Hosting.FillGrids(m_applet, Own<Grid>());
                Binder.ToControls(m_applet, Own<IValueControl>());
                ClientScript.RegisterHiddenField("__applet", m_applet.InstanceId);
            }
            foreach (Command c in m_commands) c.Apply(this);
            string[] carried = Session["__wx_messages"] as string[];
            Session.Remove("__wx_messages");
            List<string> all = (carried ?? new string[0]).Concat(m_messages).ToList();
            if (!string.IsNullOrEmpty(HeaderTitle)) Header.Title = HeaderTitle;
            if (Form != null && all.Count > 0)
                Form.Controls.Add(new LiteralControl(string.Concat(all.Select(m => "<div class=\"message\">" + HttpUtility.HtmlEncode(m) + "</div>"))));
        }

        #endregion
    }

    /// <summary>
    /// Copies values between controls and the applet's components: a bind names the CompList ID,
    /// then the property path ("Inspection.TradeLicense.LicenseNumber").
    /// </summary>
    internal static class Binder
    {
        private static bool Resolve(VisualApplet applet, string bind, out object owner, out PropertyInfo prop)
        {
            owner = null; prop = null;
            if (string.IsNullOrEmpty(bind)) return false;
            string[] segs = bind.Split('.');
            owner = applet.CompList.GetByID(segs[0]);
            for (int i = 1; owner != null && i < segs.Length; i++)
            {
                prop = owner.GetType().GetProperty(segs[i]);
                if (prop == null) return false;
                if (i < segs.Length - 1) owner = prop.GetValue(owner, null);
            }
            return owner != null && prop != null;
        }

        internal static void ToControls(VisualApplet applet, IEnumerable<IValueControl> controls)
        {
            foreach (IValueControl c in controls)
            {
                object owner; PropertyInfo p;
                if (Resolve(applet, c.Bind, out owner, out p) && (c as WxControl)?.ValidationMessage == null) c.Value = p.GetValue(owner, null);
            }
        }

        /// <summary>Sets the bound property from the control; false (with a message at the field) when its value cannot be read as the property's type.</summary>
        internal static bool ToComponent(VisualApplet applet, IValueControl c)
        {
            object owner; PropertyInfo p;
            if (!Resolve(applet, c.Bind, out owner, out p) || !p.CanWrite) return true;
            try { p.SetValue(owner, DataDictionary.ToType(c.Value, p.PropertyType), null); }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                WxControl w = c as WxControl;
                if (w != null) w.ValidationMessage = "\"" + c.Value + "\" is not a valid " + (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType).Name.ToLowerInvariant() + ".";
                return false;
            }
            return true;
        }
    }
}
