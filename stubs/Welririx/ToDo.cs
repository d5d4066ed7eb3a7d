// Stand-in for the Welririx platform's to-do list host (Welririx.UI.Web): the IToDoList contract,
// the start page's to-do list, the map drawer's hand-over of selected inspections, and the
// schema-driven data source that to-do lists query with. Written for this module; not the
// platform's own code.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.CDR.Common;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;

namespace Welririx.Core.Data
{
    /// <summary>The schema of a query: the component it starts from.</summary>
    public class CDBSchema
    {
        internal string Root;
    }

    /// <summary>Builds query schemas from common IDs.</summary>
    public class SchemaLoader
    {
        /// <summary>Starts a schema at the component that the common ID starts from.</summary>
        public Result GenerateSchemaByCommonID(string product, string commonId, ref CDBSchema schema)
        {
            schema = new CDBSchema { Root = commonId.Split('.')[0] };
            return AddToSchemaByCommonID(product, commonId, ref schema);
        }

        /// <summary>Checks that the schema's component reaches the common ID.</summary>
        public Result AddToSchemaByCommonID(string product, string commonId, ref CDBSchema schema)
        {
            try { new SqlQuery(schema.Root).Column(commonId); }
            catch (ArgumentException ex) { return new Result(5, ResultSeverity.Error, ex.Message); }
            return Result.Success;
        }
    }

    /// <summary>Runs queries over a schema.</summary>
    public class DataSource
    {
        private CDBSchema m_schema;

        public int MaxRecords { get; set; }

        public Result Init(CDBSchema schema, IDataProvider provider)
        {
            m_schema = schema;
            return Result.Success;
        }

        /// <summary>
        /// One table: a column a selected common ID, the conditions ANDed; whole numbers come as
        /// int, as the platform's database gives its keys.
        /// </summary>
        public Result Select_AsSingleTable(DBOperativeCollection selects, DBOperativeCollection conditions, object order, ref DataSetPager pager)
        {
            DataTable t = new SqlQuery(m_schema.Root).Select(selects.Cast<IDOperativeByCommonID>().Select(o => o.QualifiedCommonID).ToList(), conditions, MaxRecords);
            DataTablePager p = new DataTablePager();
            foreach (DataColumn c in t.Columns) p.Columns.Add(c.ColumnName, typeof(object));
            foreach (DataRow r in t.Rows)
                p.Rows.Add(r.ItemArray.Select(v => v is long && (long)v <= int.MaxValue && (long)v >= int.MinValue ? (int)(long)v : v).ToArray());
            pager = new DataSetPager();
            pager.Tables.Add(p);
            return Result.Success;
        }
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// The host's to-do list. It has its IToDoList applet set up and fill the grid (on the start
    /// page it fills it again each time the page opens), lists the
    /// applet's action commands (each runs with the grid's ID), zooms from the grid's zoom columns,
    /// and on the start page opens the applet's full page. On that full page it serves the
    /// page's applet; on the start page it keeps its own applet in the session.
    /// </summary>
    public class ToDoList : Container
    {
        private Grid m_grid;
        private VisualApplet m_applet;
        private bool m_own;

        /// <summary>The class of the IToDoList applet.</summary>
        public string Applet { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            m_applet = VisualApplet.Stack.FirstOrDefault(a => a.InstanceId == Page.Request["__applet"] && a is IToDoList);
            if (m_own = m_applet == null)
            {
                string key = "__wx_todo." + Applet;
                m_applet = Page.Session[key] as VisualApplet;
                if (m_applet == null)
                {
                    Page.Session[key] = m_applet = VisualApplet.Start(Applet, null, null, null, (Page)Page);
                    VisualApplet.Stack.Remove(m_applet);
                }
                m_applet.Attach(new VisualContext(m_applet.InstanceId, (Page)Page, null, 0, Applet, null, null));
            }
            Controls.Add(m_grid = new Grid { ID = "gTradeInspections" });
            GridState gs = m_applet.m_grids[m_grid.ClientID] as GridState;
            if (gs != null) m_grid.Columns.AddRange(gs.Columns);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IToDoList todo = (IToDoList)m_applet;
            IAccessUser user = m_applet.CurrentUser;
            string id = m_grid.ClientID;
            GridState gs = m_applet.m_grids[id] as GridState;
            if (m_own)
            {
                if (gs == null) m_applet.m_grids[id] = gs = new GridState(id);
                m_grid.State = gs;
                if (Page.IsPostBack) gs.SetSelection(Page.Request.Form.GetValues(id + "$sel"));
                m_applet.VContext.ControlValues[id] = gs;
                Action[] pending = m_applet.m_pending.ToArray();
                m_applet.m_pending.Clear();
                foreach (Action a in pending) a();
            }
            if (m_applet.GetStateValue("__todo") == null)
            {
                todo.InitView(null);
                todo.OnValidate();
                todo.SetToDoListGridId(id);
                todo.InitializeToDoListGrid(m_grid, user, new StringDictionary());
                gs.Columns.Clear();
                gs.Columns.AddRange(m_grid.Columns);
                gs.KeyBind = m_grid.Columns.First(c => c.ID == m_grid.KeyColumn).Bind;
                gs.SortBind = m_grid.Columns.Where(c => c.ID == m_grid.SortColumn).Select(c => c.Bind).FirstOrDefault();
                todo.UpdateToDoListGrid(id, gs, user, new StringDictionary());
                m_applet.SaveStateValue("__todo", true);
            }
            else if (m_own && Page.Request.HttpMethod == "GET") todo.UpdateToDoListGrid(id, gs, user, new StringDictionary());
            string act = Page.Request.Form["__ACT"] ?? "";
            if (act.StartsWith(UniqueID + "$")) Act(act.Substring(UniqueID.Length + 1).Split('$'), id);
            else if (m_own && act.StartsWith(m_grid.UniqueID + "|")) Act(("z|" + act.Substring(m_grid.UniqueID.Length + 1)).Split('|'), id);
        }

        /// <summary>The key a zoom column opens its applet on: the row's value of its ZoomColumn, else the row's key.</summary>
        internal static object ZoomKey(Grid grid, GridColumn column, string rowKey)
        {
            GridColumn zc = column.ZoomColumn == null ? null : grid.Columns.Find(c => c.ID == column.ZoomColumn);
            GridState.GridRow row = zc == null || grid.State == null ? null : grid.State.Rows.Cast<GridState.GridRow>().FirstOrDefault(r => Convert.ToString(r.Key) == rowKey);
            string v = row == null || row.Cells[zc.Bind] == null ? rowKey : Converter.CastToString(row.Cells[zc.Bind].Value);
            int k;
            return int.TryParse(v, out k) ? (object)k : v;
        }

        /// <summary>Runs a command ("c$method"), a grid's zoom ("z|column|row key") or opens the full page ("full").</summary>
        private void Act(string[] a, string gridId)
        {
            Page page = (Page)Page;
            if (m_own)
            {
                foreach (VisualApplet x in VisualApplet.Stack.ToArray()) x.RunCleanUp();
                VisualApplet.Stack.Clear();
            }
            Result r = Result.Success;
            if (a[0] == "c") r = (Result)m_applet.GetType().GetMethod(a[1]).Invoke(m_applet, new object[] { gridId });
            else if (a[0] == "z") r = m_applet.CallChildApplet(m_grid.Columns.First(c => c.ID == a[1]).Zoom, null, ZoomKey(m_grid, m_grid.Columns.First(c => c.ID == a[1]), a[2]));
            else
            {
                BusObjPageCollection pages;
                ((IToDoList)m_applet).GetMainBusObjPageCollection(out pages);
                VisualApplet.Start(Applet, null, null, null, page).SetView(m_applet.PagePath + "/" + pages[0].Page, false);
            }
            if (r.HasFailed) page.ShowMessage(r.Description);
            else if (m_own && VisualApplet.Stack.Count > 0) page.FollowApplet();
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            base.RenderContents(w);
            MenuCommandCollection commands = new MenuCommandCollection();
            ((IToDoList)m_applet).PopulateToDoListActionCommands(commands);
            foreach (MenuCommand c in commands) Button(w, "c$" + c.Method, c.Text);
            if (m_own) Button(w, "full", "Open the full list");
        }

        private void Button(HtmlTextWriter w, string act, string text)
        {
            w.Write("<button type=\"submit\" name=\"__ACT\" value=\"" + HttpUtility.HtmlAttributeEncode(UniqueID + "$" + act) + "\">" + HttpUtility.HtmlEncode(text) + "</button> ");
        }
    }

    /// <summary>
    /// Stands in for the host's map drawer: it hands the components of the grid's selected rows,
    /// as a component list, to the applet method that it names.
    /// </summary>
    public class MapDrawer : WxControl
    {
        public string Grid { get; set; }
        public string Moniker { get; set; }
        public string Method { get; set; }

        protected override void RenderContents(HtmlTextWriter w) { RenderAction(w, this, Text); }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            VisualApplet a = VisualApplet.Stack.LastOrDefault(x => x.InstanceId == Page.Request.Form["__applet"]);
            if (a == null || Page.Request.Form["__ACT"] != UniqueID) return;
            ComponentList list = new ComponentList();
            foreach (GridState.GridRow r in ((Grid)((Page)Page).FindByAnyId(Grid)).State.SelectedRows)
            {
                IComponent c = (IComponent)ServerApplication.NewComponent(Moniker, null, a.CurrentUser);
                c.PrimaryKey = r.Key;
                c.LoadByKey();
                list.Add(c, Convert.ToString(r.Key));
            }
            a.GetType().GetMethod(Method).Invoke(a, new object[] { list });
        }
    }
}

namespace Welririx.CDR.Common
{
    using System.Collections.Specialized;
    using Welririx.Core;
    using Welririx.Core.AccessControl;
    using Welririx.Core.Data.Paging;
    using Welririx.UI.Web.Controls;

    /// <summary>An applet whose list the host shows as a to-do list.</summary>
    public interface IToDoList
    {
        /// <summary>Readies the applet for the host.</summary>
        Result InitView(object key);
        /// <summary>Checks the options before the list is pulled.</summary>
        Result OnValidate();
        /// <summary>Names the grid the list is shown in.</summary>
        Result SetToDoListGridId(string gridId);
        /// <summary>Sets up the grid's columns and key, and fills it for the user.</summary>
        Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters);
        /// <summary>Fills the grid's state for the user.</summary>
        Result UpdateToDoListGrid(string gridId, GridState gstate, IAccessUser user, StringDictionary parameters);
        /// <summary>Lists the commands that run on the grid's selected row.</summary>
        Result PopulateToDoListActionCommands(MenuCommandCollection commands);
        /// <summary>Names the applet's full page.</summary>
        Result GetMainBusObjPageCollection(out BusObjPageCollection coll);
    }
}
