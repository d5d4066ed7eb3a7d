// Stand-in for the Welririx platform's contained applets (Welririx.UI.Web.ContainedVisualApplet):
// an applet whose view a container (UserControlContainer) of another applet's page hosts, as a
// child of that applet; and the grids that list a component collection. Written for this module;
// not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web
{
    /// <summary>
    /// An applet whose view is hosted by a container on its parent's page. The host calls
    /// InitViewEx with the key and InitialLoad when it first shows it (or the key changed), and
    /// LoadPrimaryComponent on later loads; the applet's own modal windows show on top of the parent.
    /// </summary>
    public abstract class ContainedVisualApplet : VisualApplet
    {
        #region Properties

        /// <summary>The key the host handed to InitViewEx.</summary>
        public object PrimaryKey { get; internal set; }
        internal string HostId { get; set; }
        internal string ViewUrl { get { return PageUrl; } }

        #endregion

        #region Lifecycle

        /// <summary>Takes the key of the record the view shows; the container holds the view.</summary>
        public virtual Result InitViewEx(object key, UserControlContainer ucc)
        {
            PrimaryKey = key;
            return Result.Success;
        }

        /// <summary>Loads the applet's components on a later load of its view.</summary>
        protected virtual Result LoadPrimaryComponent() { return Result.Success; }
        internal Result RunLoadPrimary() { return LoadPrimaryComponent(); }

        /// <summary>Validates the view's controls.</summary>
        public virtual Result OnValidate() { return Result.Success; }

        #endregion

        #region Parent

        /// <summary>The value of a public property of the applet that the delegate names.</summary>
        public object GetDelegateProperty(VisualDelegate d, string prop)
        {
            PropertyInfo p = d == null ? null : d.Applet.GetType().GetProperty(prop);
            return p == null ? null : p.GetValue(d.Applet, null);
        }

        /// <summary>Runs a method of the parent applet.</summary>
        public Result CallParentDelegate(string method, params object[] args)
        {
            return m_parent == null ? Result.NoDataFound : m_parent.Invoke(method, args);
        }

        #endregion

        #region Modal windows

        /// <summary>Shows a modal window of this applet over its parent's page.</summary>
        public new Result OpenModalWindow(string url, int w, int h, string title)
        {
            if (!Stack.Contains(this)) Stack.Add(this);
            m_loadedView = url;
            return SetView(url, true);
        }

        /// <summary>Closes the modal window; back on the parent's page the named method (a string value) runs.</summary>
        public new Result CloseModalView(params object[] values)
        {
            if (m_views.Count > 0) m_views.RemoveAt(m_views.Count - 1);
            if (m_views.Count == 0) Stack.Remove(this);
            string method = values != null && values.Length > 0 ? values[0] as string : null;
            if (method != null) m_pending.Add(() => Invoke(method, null));
            return Result.Success;
        }

        #endregion
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// A place that holds a user control; with a Moniker it hosts that contained applet as a child of
    /// the page's applet, its view inside, on the key that Bind names in the parent's components.
    /// </summary>
    public class UserControlContainer : Container
    {
        #region Properties

        /// <summary>The class of the contained applet that the container hosts.</summary>
        public string Moniker { get; set; }
        /// <summary>The key of the record shown: the CompList ID of the parent's component, then the property.</summary>
        public string Bind { get; set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Finds or starts the contained applet, shows its view, gives it its grids and posted
        /// values; then InitViewEx and InitialLoad when it is new or the key changed, or else
        /// LoadPrimaryComponent, the posted action and the callbacks left for it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Page page = Page as Page;
            VisualApplet parent = page == null ? null : page.m_applet;
            if (Moniker == null || parent == null) return;
            ContainedVisualApplet a = parent.m_contained.FirstOrDefault(x => x.HostId == ID);
            bool fresh = a == null;
            if (fresh)
            {
                a = (ContainedVisualApplet)Activator.CreateInstance(ServerApplication.FindType(Moniker));
                a.m_parent = parent;
                a.HostId = ID;
                parent.m_contained.Add(a);
            }
            a.m_host = this;
            VisualContext ctx = new VisualContext(a.InstanceId, page, null, 0, Moniker, null, null);
            a.Attach(ctx);
            if (Controls.Count == 0)
            {
                Control view = page.LoadControl(a.ViewUrl);
                view.ID = "v";
                Controls.Add(view);
            }
            bool post = page.IsPostBack && page.Request.Form["__applet"] == parent.InstanceId;
            List<IValueControl> values = page.AllControls(this).OfType<IValueControl>().ToList();
            if (post) foreach (IValueControl v in values) v.ReadPost(page.Request.Form);
            foreach (Grid g in page.AllControls(this).OfType<Grid>()) Hosting.AttachGrid(a, g, post ? page.Request.Form : null);
            foreach (WxControl c in page.AllControls(this).OfType<WxControl>())
                ctx.ControlValues[c.ClientID] = c is IValueControl ? ((IValueControl)c).Value : c.Text;
            object key = CollectionGrids.Source(parent, Bind);
            if (fresh || !Equals(key, a.PrimaryKey))
            {
                if (fresh) a.RunDefaults();
                a.InitViewEx(key, this);
                a.RunInitialLoad();
            }
            else
            {
                a.RunRetrieve();
                // A value that cannot be read is refused at its field, and the action does not run.
                bool valid = !post || values.Count(v => !Binder.ToComponent(a, v)) == 0;
                a.RunLoadPrimary();
                string act = post && valid ? page.Request.Form["__ACT"] : null;
                Control source = page.FindByAnyId(act, this);
                IActionControl action = source as IActionControl;
                Result r = null;
                if (action != null)
                {
                    ctx.SourceID = source.ID;
                    r = a.Invoke(action.ActionMethod, null);
                }
                else r = Hosting.RunGridAction(a, page.AllControls(this).OfType<Grid>(), act);
                if (r != null && r.HasFailed) page.ShowMessage(r.Description);
                Action[] pending = a.m_pending.ToArray();
                a.m_pending.Clear();
                foreach (Action p in pending) p();
            }
            a.RunSave();
        }

        /// <summary>Shows the contained applet's components in its controls and grids.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page page = Page as Page;
            ContainedVisualApplet a = page == null || page.m_applet == null ? null : page.m_applet.m_contained.FirstOrDefault(x => x.HostId == ID);
            if (Moniker == null || a == null) return;
            Binder.ToControls(a, page.AllControls(this).OfType<IValueControl>());
            Hosting.FillGrids(a, page.AllControls(this).OfType<Grid>());
        }

        #endregion
    }

    /// <summary>How a page and a container give grids their state, rows and actions.</summary>
    internal static class Hosting
    {
        /// <summary>The container that hosts a contained applet around the control, or null.</summary>
        internal static UserControlContainer HostOf(Control c)
        {
            for (c = c == null ? null : c.Parent; c != null; c = c.Parent)
            {
                UserControlContainer u = c as UserControlContainer;
                if (u != null && u.Moniker != null) return u;
            }
            return null;
        }

        /// <summary>The value at the property path of the object (a leading component name that is no property is passed over), or null.</summary>
        internal static object Value(object o, string path)
        {
            string[] segs = path.Split('.');
            for (int i = 0; i < segs.Length && o != null; i++)
            {
                PropertyInfo p = CollectionGrids.Find(o, segs[i]);
                if (p != null) o = p.GetValue(o, null);
                else if (i > 0 || segs.Length == 1) o = null;
            }
            return o;
        }

        /// <summary>Gives the grid the state the applet keeps for it, with the posted selection.</summary>
        internal static void AttachGrid(VisualApplet a, Grid g, NameValueCollection form)
        {
            GridState gs = a.m_grids[g.ClientID] as GridState;
            if (gs == null)
            {
                a.m_grids[g.ClientID] = gs = new GridState(g.ClientID);
                gs.Columns.AddRange(g.Columns);
                gs.CanAdd = g.CanAdd; gs.CanEdit = g.CanEdit; gs.CanDelete = g.CanDelete;
            }
            g.State = gs;
            if (form != null) gs.SetSelection(form.GetValues(g.ClientID + "$sel"));
            a.VContext.ControlValues[g.ClientID] = gs;
        }

        /// <summary>Fills each grid that binds a component collection (a CompList ID, or a property path from one) with a row an item, keyed by the item's key.</summary>
        internal static void FillGrids(VisualApplet a, IEnumerable<Grid> grids)
        {
            foreach (Grid g in grids.Where(x => x.Bind != null && x.State != null))
            {
                IEnumerable items = CollectionGrids.Source(a, g) as IEnumerable;
                if (items == null) continue;
                DataTablePager t = new DataTablePager();
                t.Columns.Add("__key", typeof(object));
                foreach (string b in g.Columns.Select(c => c.Bind).Where(b => b != null).Distinct()) t.Columns.Add(b, typeof(object));
                foreach (object item in items)
                {
                    DataRow r = t.NewRow();
                    r[0] = g.KeyColumn != null ? Value(item, g.KeyColumn) : ((IComponent)item).PrimaryKey;
                    for (int i = 1; i < t.Columns.Count; i++) r[i] = Value(item, t.Columns[i].ColumnName) ?? DBNull.Value;
                    t.Rows.Add(r);
                }
                g.State.KeyBind = "__key";
                g.State.Items = items;
                g.State.AddData(t);
            }
        }

        /// <summary>Runs a grid's Add, Edit (on the selected row's key) or Delete (of the selected rows), posted as GRID$verb.</summary>
        internal static Result RunGridAction(VisualApplet a, IEnumerable<Grid> grids, string act)
        {
            Grid g = act == null ? null : grids.FirstOrDefault(x => act.StartsWith(x.UniqueID + "$", StringComparison.Ordinal));
            if (g == null) return null;
            a.VContext.SourceID = g.ID;
            switch (act.Substring(g.UniqueID.Length + 1))
            {
                case "add": return g.CanAdd && g.AddAccessID != -1 ? a.Invoke(g.AddMethod, null) : null;
                case "edit": return g.CanEdit && g.State.SelectedKey != null ? a.Invoke(g.EditMethod, new[] { g.State.SelectedKey }) : null;
                case "delete":
                    if (!g.CanDelete) return null;
                    g.State.DeletedKeys.Clear();
                    g.State.DeletedKeys.AddRange(g.State.SelectedKeys);
                    return a.Invoke(g.DeleteMethod, null);
            }
            return null;
        }
    }
}
