// Stand-in for the Welririx platform's record viewer (Welririx.UI.Web.InfoViewerApplet and
// Welririx.UI.Web.Controls.InfoViewerPage): a record shown in tabs, with edit and save, next and
// previous over the grid that opened it; the tab pane and tab page controls, the commands they take,
// grids that list a component collection, and the query builder of the detail popups. Written for
// this module; not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web
{
    /// <summary>
    /// An applet that shows one record in the tabs of its page: the tab rules fill the tabs, Edit and
    /// Save (the applet's UpdateRule) change the record, Next and Previous step through the keys of the
    /// grid that opened it.
    /// </summary>
    public abstract class InfoViewerApplet : ChildVisualApplet
    {
        #region State

        /// <summary>The key of the record shown.</summary>
        protected object InfoKey { get { return GetStateValue("__ivKey") ?? GetStateValue("InfoViewerInitVal"); } set { SaveStateValue("__ivKey", value); } }

        /// <summary>True while the record is being edited.</summary>
        protected bool Editing { get { return true.Equals(GetStateValue("__ivEdit")); } set { SaveStateValue("__ivEdit", value); } }

        private object[] Keys { get { return GetStateValue("__ivKeys") as object[] ?? OpenerKeys(GetStateValue("InfoViewerGridName") as string); } }

        /// <summary>The keys of the opener's grid that an InitInfoViewer of the applet's own names (state InfoViewerGridName).</summary>
        private object[] OpenerKeys(string grid)
        {
            GridState gs = grid == null || m_parent == null ? null : m_parent.m_grids[grid] as GridState;
            return gs == null ? null : gs.Rows.Cast<GridState.GridRow>().Select(r => r.Key).ToArray();
        }

        private string ComponentName { get { return (GetStateValue("__ivComp") ?? GetStateValue("InfoViewerComponentName")) as string; } }

        #endregion

        #region Opening

        /// <summary>
        /// Names the record (the key of the component held under that ID) and takes the keys of the
        /// opener's grid that holds it, for Next and Previous.
        /// </summary>
        public virtual Result InitInfoViewer(object key, string componentName)
        {
            InfoKey = key;
            SaveStateValue("__ivComp", componentName);
            if (m_parent != null)
            {
                string src = VContext.SourceID ?? "\0";
                GridState gs = m_parent.m_grids.Values.OfType<GridState>()
                    .Where(g => g.Rows.Cast<GridState.GridRow>().Any(r => Convert.ToString(r.Key) == Convert.ToString(key)))
                    .OrderBy(g => g.ID.Contains(src) ? 0 : 1).FirstOrDefault();
                if (gs != null) SaveStateValue("__ivKeys", gs.Rows.Cast<GridState.GridRow>().Select(r => r.Key).ToArray());
            }
            return Result.Success;
        }

        /// <summary>The first tab is filled before the page renders.</summary>
        protected override Result InitialLoad()
        {
            SaveStateValue("__ivFill", true);
            SaveStateValue("__ivFirst", true);
            return Result.Success;
        }

        /// <summary>Runs when a tab's content has loaded.</summary>
        protected override Result InitialLoad(string id) { return Result.Success; }

        /// <summary>The first value of an array, or the value itself.</summary>
        public object UnwrapArray(object o)
        {
            object[] a = o as object[];
            return a != null && a.Length > 0 ? a[0] : o;
        }

        #endregion

        #region Next and previous

        /// <summary>Shows the next record of the opener's grid.</summary>
        public Result InfoNext() { return Step(1); }

        /// <summary>Shows the previous record of the opener's grid.</summary>
        public Result InfoPrevious() { return Step(-1); }

        private Result Step(int by)
        {
            object[] keys = Keys;
            int i = KeyIndex(keys) + by;
            if (keys == null || i < 0 || i >= keys.Length) return Result.NoDataFound;
            object key = keys[i] is string ? keys[i] : (object)Convert.ToInt32(keys[i]);
            return by > 0 ? InfoNextButtonClicked(key, false) : InfoPreviousButtonClicked(key, false);
        }

        /// <summary>Where the record shown stands among the keys, or -1.</summary>
        private int KeyIndex(object[] keys)
        {
            return keys == null ? -1 : Array.FindIndex(keys, k => Convert.ToString(k) == Convert.ToString(InfoKey));
        }

        public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return ShowRecord(val); }
        public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return ShowRecord(val); }

        /// <summary>Reads the record of that key and fills the tabs again.</summary>
        private Result ShowRecord(object key)
        {
            InfoKey = key;
            Editing = false;
            SaveStateValue("__ivFill", true);
            IComponent c = CompList.GetByID(ComponentName);
            if (c == null) return Result.Success;
            c.PrimaryKey = key;
            return c.LoadByKey();
        }

        #endregion

        #region Edit and save

        /// <summary>The Edit button.</summary>
        public Result InfoEdit() { return InfoEditButtonClicked(VContext.SourceID); }

        /// <summary>Makes the tabs' fields editable.</summary>
        public virtual Result InfoEditButtonClicked(string editID)
        {
            Editing = true;
            return Result.Success;
        }

        /// <summary>The Save button: runs the applet's UpdateRule; the fields stay editable when it fails.</summary>
        public Result InfoSave()
        {
            Result r = Invoke("UpdateRule", null);
            if (!r.HasFailed) Editing = false;
            return r;
        }

        /// <summary>The Cancel button: the record is read again.</summary>
        public Result InfoCancel() { return ShowRecord(InfoKey); }

        #endregion

        #region Tabs

        /// <summary>The action of a tab page: shows that tab.</summary>
        public Result InfoSelectTab()
        {
            TabPage tp = FindControl(VContext.SourceID) as TabPage;
            if (tp != null) { SaveStateValue("__tab." + tp.Parent.ID, tp.ID); tp.Controls.Clear(); }
            return Result.Success;
        }

        /// <summary>Makes that tab the current tab of its pane.</summary>
        public void SetCurrentTab(string tabPane, string tabPage)
        {
            Control p = FindControl(tabPane);
            SaveStateValue("__tab." + (p == null ? tabPane : p.ID), tabPage);
        }

        /// <summary>Loads the user control into the tab page, makes it the current tab and reads the grids it holds.</summary>
        public Result FillTab(string tabPaneId, string tabPageId, string url)
        {
            TabPage tp = FindControl(tabPageId) as TabPage;
            if (tp == null) return Result.NoDataFound;
            tp.AppletId = VContext.InstanceId;
            Result r = tp.LoadContent(url);
            SaveStateValue("__tab." + tp.Parent.ID, tp.ID);
            foreach (Grid g in Descendants(tp).OfType<Grid>().Where(g => Hosting.HostOf(g) == null))
            {
                Hosting.AttachGrid(this, g, null);
                IReadOnlyComponent src = CollectionGrids.Source(this, g) as IReadOnlyComponent;
                if (src != null) r += src.Load();
            }
            return r + InitialLoad(tabPageId);
        }

        /// <summary>Refreshes the grids (they show their collections whenever the page renders).</summary>
        public void UpdateGridStates() { }

        /// <summary>Hands the record to the applets the tabs hold.</summary>
        public Result ToChildApplets() { return Result.Success; }

        internal static IEnumerable<Control> Descendants(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in Descendants(x)) yield return y;
            }
        }

        /// <summary>
        /// Before the page renders: the tab commands persist, the current tab of each pane (the first
        /// shown tab when it is hidden) is filled by its rule when it is new, and the fields follow
        /// the edit mode, but for those that the rule disabled (read-only). The access ids that the
        /// rule gave the tab's grids and attachments, and the fields it disabled, hold until the tab
        /// is filled again: no view right hides them, no delete right their Delete button.
        /// </summary>
        internal void BeforeRender(Page page)
        {
            foreach (CmdShowTab c in page.m_commands.OfType<CmdShowTab>().ToList()) SaveStateValue("__hide." + c.TabPage, !c.Show);
            bool fill = GetStateValue("__ivFill") != null;
            ClearStateValue("__ivFill");
            foreach (TabPane pane in page.AllControls().OfType<TabPane>().ToList())
            {
                List<TabPage> tabs = pane.Controls.OfType<TabPage>().ToList();
                foreach (TabPage t in tabs) t.Visible = !true.Equals(GetStateValue("__hide." + t.ID));
                string cur = GetStateValue("__tab." + pane.ID) as string;
                TabPage tp = tabs.FirstOrDefault(t => t.ID == cur && t.Visible) ?? tabs.FirstOrDefault(t => t.Visible);
                if (tp == null) continue;
                bool filled = fill || tp.ID != cur || tp.Controls.Count == 0;
                if (filled)
                {
                    VContext.SourceID = pane.ID;
                    Result r = Invoke(tp.Method, new object[] { tp.ID });
                    if (r.HasFailed) page.ShowMessage(r.Description);
                }
                pane.Current = tp;
                foreach (WebControl c in Descendants(tp).OfType<WebControl>().Where(x => (x is Grid || x is AttachmentsCtl) && Hosting.HostOf(x) == null).ToList())
                {
                    Grid g = c as Grid;
                    AttachmentsCtl ac = c as AttachmentsCtl;
                    if (filled) SaveStateValue("__acc." + c.ID, g != null ? new[] { g.ViewAccessID, g.DeleteAccessID, g.AddAccessID } : new[] { ac.ViewAccessId, ac.DeleteAccessId, 0 });
                    int[] a = GetStateValue("__acc." + c.ID) as int[] ?? new int[3];
                    c.Visible = a[0] != -1;
                    if (g == null) continue;
                    g.AddAccessID = a[2];
                    foreach (Welririx.UI.Web.Controls.Button bt in Descendants(tp).OfType<Welririx.UI.Web.Controls.Button>().Where(x => x.Method == "InfoDeleteRows")) bt.Visible = a[1] != -1;
                }
                if (filled) SaveStateValue("__ro." + pane.ID, Descendants(tp).OfType<WebControl>().Where(c => c is IValueControl && !c.Enabled).Select(c => c.UniqueID).ToArray());
                string[] readOnly = GetStateValue("__ro." + pane.ID) as string[] ?? new string[0];
                foreach (WebControl c in Descendants(pane).OfType<IValueControl>().OfType<WebControl>().Where(c => Hosting.HostOf(c) == null))
                    c.Enabled = (Editing || PageValidationMode == PageValidationMode.Design) && !readOnly.Contains(c.UniqueID);
            }
            object[] keys = Keys;
            int i = KeyIndex(keys);
            if (GetStateValue("__ivFirst") != null && FindControl("btNext") != null && !FindControl("btNext").Visible) SaveStateValue("__ivNoNav", true);
            ClearStateValue("__ivFirst");
            ShowControl("btNext", i >= 0 && i < keys.Length - 1 && GetStateValue("__ivNoNav") == null);
            ShowControl("btPrevious", i > 0 && GetStateValue("__ivNoNav") == null);
            ShowControl("btEdit", !Editing);
            ShowControl("btSave", Editing);
            ShowControl("btCancel", Editing);
        }

        /// <summary>The Delete button of a grid: the selected rows of the page's grids are deleted.</summary>
        public Result InfoDeleteRows()
        {
            Result r = Result.Success;
            foreach (Grid g in Page.AllControls().OfType<Grid>().Where(g => g.State != null && g.State.SelectedKeys.Length > 0 && !(GetStateValue("__acc." + g.ID) is int[] a && a[1] == -1)).ToList())
            {
                g.State.DeletedKeys.Clear();
                foreach (object k in g.State.SelectedKeys) g.State.DeletedKeys.Add(k is string ? k : Convert.ToInt32(k));
                r += DeleteGridRows(g.State);
            }
            return r;
        }

        #endregion
    }

    /// <summary>Grids whose Bind names a collection of the applet's components ("Inspection.InspectionDetails").</summary>
    internal static class CollectionGrids
    {
        /// <summary>The collection that the grid's Bind names, or null.</summary>
        internal static object Source(VisualApplet applet, Grid g) { return Source(applet, g == null ? null : g.Bind); }

        /// <summary>The value that a bind names: a component of the applet's CompList, then a property path, or null.</summary>
        internal static object Source(VisualApplet applet, string bind)
        {
            if (string.IsNullOrEmpty(bind)) return null;
            string[] segs = bind.Split('.');
            object o = applet.CompList.GetByID(segs[0]);
            for (int i = 1; o != null && i < segs.Length; i++) o = Prop(o, segs[i]);
            return o;
        }

        /// <summary>The value of a property of the object (also one that it implements explicitly), or null.</summary>
        internal static object Prop(object o, string name)
        {
            PropertyInfo p = Find(o, name);
            return p == null ? null : p.GetValue(o, null);
        }

        /// <summary>The property of the object of that name, also one that it implements explicitly, or null.</summary>
        internal static PropertyInfo Find(object o, string name)
        {
            return o.GetType().GetProperty(name) ?? o.GetType().GetInterfaces().Select(t => t.GetProperty(name)).FirstOrDefault(x => x != null);
        }
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>A page that shows one record in tabs (run by an InfoViewerApplet).</summary>
    public class InfoViewerPage : Page
    {
        /// <summary>The content of each pane's current tab is loaded again, so its fields post.</summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InfoViewerApplet iv = m_applet as InfoViewerApplet;
            if (iv == null) return;
            foreach (TabPane pane in AllControls().OfType<TabPane>().ToList())
            {
                TabPage tp = pane.Controls.OfType<TabPage>().FirstOrDefault(t => t.ID == iv.GetStateValue("__tab." + pane.ID) as string);
                string url = tp == null ? null : iv.GetStateValue("__url." + tp.ID) as string;
                if (url == null) continue;
                tp.AppletId = iv.InstanceId;
                tp.LoadContent(url);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            InfoViewerApplet iv = m_applet as InfoViewerApplet;
            if (iv != null && Staying) iv.BeforeRender(this);
            base.OnPreRender(e);
        }
    }

    /// <summary>Tabs: a button for each shown tab page, then the current page's content.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class TabPane : WebControl
    {
        public TabPane() : base(HtmlTextWriterTag.Div) { }
        internal TabPage Current { get; set; }

        /// <summary>A pane holds only its tab pages.</summary>
        protected override void AddParsedSubObject(object obj) { if (obj is TabPage) base.AddParsedSubObject(obj); }

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<div class=\"tabs\">");
            foreach (TabPage t in Controls.OfType<TabPage>().Where(t => t.Visible))
                w.Write("<button type=\"submit\" name=\"__ACT\" value=\"" + t.UniqueID + "\"" + (t == Current ? " class=\"current\"" : "") + ">" + HttpUtility.HtmlEncode(t.Text) + "</button>");
            w.Write("</div>");
            if (Current != null) Current.RenderControl(w);
        }
    }

    /// <summary>A tab whose content (a user control) its applet's rule, named by Method, loads.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class TabPage : WebControl, IActionControl
    {
        public TabPage() : base(HtmlTextWriterTag.Div) { }
        public string Text { get; set; }
        /// <summary>The applet whose rule fills the tab.</summary>
        public string Moniker { get; set; }
        /// <summary>The rule that fills the tab.</summary>
        public string Method { get; set; }
        /// <summary>The instance of the applet that the tab belongs to.</summary>
        public string AppletId { get; set; }
        public string ActionMethod { get { return "InfoSelectTab"; } }

        /// <summary>Shows the user control in the tab.</summary>
        public Result LoadContent(string url)
        {
            Controls.Clear();
            Control uc = Page.LoadControl(url);
            uc.ID = ID + "_uc";
            Controls.Add(uc);
            if (AppletId != null) HttpContext.Current.Session[AppletId + ".__url." + ID] = url;
            return Result.Success;
        }
    }

    /// <summary>Shows or hides a tab of a tab pane.</summary>
    public class CmdShowTab : Command
    {
        public CmdShowTab(string tabPane, string tabPage, bool show) { TabPane = tabPane; TabPage = tabPage; Show = show; }
        public string TabPane { get; private set; }
        public string TabPage { get; private set; }
        public bool Show { get; private set; }
        internal override void Apply(Page page) { Control c = page.FindByAnyId(TabPage); if (c != null) c.Visible = Show; }
    }

    /// <summary>Tells the user that the record was saved.</summary>
    public class CmdUpdateRecordSuccess : Command
    {
        internal override void Apply(Page page) { page.ShowMessage("The record has been saved."); }
    }

    /// <summary>Enables or disables a button.</summary>
    public class CmdSetInternalButtonDisabled : Command
    {
        private readonly string m_id;
        private readonly bool m_disabled;
        public CmdSetInternalButtonDisabled(string id, bool disabled) { m_id = id; m_disabled = disabled; }
        public CmdSetInternalButtonDisabled(string bar, string id, bool disabled) : this(id, disabled) { }
        internal override void Apply(Page page) { WebControl c = page.FindByAnyId(m_id) as WebControl; if (c != null) c.Enabled = !m_disabled; }
    }

    /// <summary>Shows or hides a command of an action menu.</summary>
    public class CmdSetActionButtonCommandsVisibility : Command
    {
        private readonly string m_command;
        private readonly bool m_show;
        public CmdSetActionButtonCommandsVisibility(string button, bool b, string command, bool show) { m_command = command; m_show = show; }
        internal override void Apply(Page page) { Control c = page.FindByAnyId(m_command); if (c != null) c.Visible = m_show; }
    }

    /// <summary>Calls a method of a control on the client; the stand-in's controls have none.</summary>
    public class CmdInvokeMethod : Command
    {
        public CmdInvokeMethod(string id, string method) { }
        internal override void Apply(Page page) { }
    }
}

namespace Welririx.Core.Data
{
    /// <summary>Builds a query from a root table, select columns and where operatives over the data dictionary.</summary>
    public class SqlBuilder
    {
        private string m_root, m_order;
        private readonly List<string> m_columns = new List<string>();
        private DBOperativeCollection m_wheres;

        public SqlBuilder(IDataProvider provider) { }

        public void InitializeQuery() { m_root = m_order = null; m_columns.Clear(); m_wheres = null; }
        public void SetAllWhereOperatives(DBOperativeCollection ops) { m_wheres = ops; }

        /// <summary>The first table is the root; the others are joined as the columns' paths need.</summary>
        public void AddTableToQuery(string product, string commonId) { if (m_root == null) m_root = commonId; }
        public void AddSelectColumn(string product, string commonId) { m_columns.Add(commonId); }
        public void AddOrderBy(string product, string commonId) { m_order = commonId; }

        /// <summary>Runs the query; its one table has a column per common ID (and by its database column).</summary>
        public Result ExecuteSql(out DataSetPager pager)
        {
            pager = new DataSetPager();
            DataTable t = new SqlQuery(m_root).Select(m_columns, m_wheres, 0);
            if (m_order != null) { t.DefaultView.Sort = "[" + m_order + "]"; t = t.DefaultView.ToTable(); }
            pager.Tables.Add(new DataTablePager(t));
            return t.Rows.Count > 0 ? Result.Success : Result.NoDataFound;
        }
    }
}
