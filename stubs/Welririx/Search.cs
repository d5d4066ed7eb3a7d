// Stand-in for the Welririx platform's search applet (Welririx.Search): it turns the criteria of
// its search control into where-operatives, adds its own, runs the query over the data
// dictionary and fills the result grid. Written for this module; not the platform's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Search
{
    /// <summary>An applet that searches with the criteria of its view and lists the rows in its grid.</summary>
    public abstract class SearchApplet : VisualApplet
    {
        private DBOperativeCollection m_defaultOps;
        private bool m_searchOnLoad;
        private readonly List<string> m_searchOnLoadViews = new List<string>();

        /// <summary>The name of the grid of an edit-box popup.</summary>
        public static string EditBoxGridName = "EditBoxGrid";

        public string DefaultTitle { get; set; }

        public Result InitView(bool modal, string url) { return InitView(modal, false, url, null); }
        /// <summary>Shows the search view, searching at once with the operatives.</summary>
        public Result InitView(bool modal, string url, DBOperativeCollection ops) { return InitView(modal, ops != null, url, ops); }
        public Result InitView(bool modal, bool b, string url) { return InitView(modal, b, url, null); }

        /// <summary>Shows the search view; the operatives are added to every search it runs, which starts when the view loads when b is set.</summary>
        public Result InitView(bool modal, bool b, string url, DBOperativeCollection ops)
        {
            m_defaultOps = ops;
            m_searchOnLoad = b;
            return SetView(url, modal);
        }

        /// <summary>Opens a search popup of this applet's own, whose choice comes back to the callback.</summary>
        public Result OpenCustomSearchWindow(EventDelegate d, bool modal, bool searchOnLoad, string url)
        {
            if (searchOnLoad) m_searchOnLoadViews.Add(url);
            m_viewCallbacks[url] = d;
            return SetView(url, true);
        }

        protected override Result InitialLoad()
        {
            return m_searchOnLoad || m_searchOnLoadViews.Contains(CurrentView) ? PerformSearch() : Result.Success;
        }

        public virtual Result PerformSearch() { return PerformSearchAddingWhereOps(null); }

        /// <summary>Searches with the view's criteria, the applet's own operatives and these.</summary>
        public Result PerformSearchAddingWhereOps(DBOperativeCollection ops)
        {
            DBOperativeCollection wheres = new DBOperativeCollection();
            Grid grid = ResultGrid();
            string root = RootOf(grid);
            if (root != null) AddCriteria(wheres, root);
            if (m_defaultOps != null) foreach (IDOperativeBase op in m_defaultOps) wheres.Add(op);
            if (ops != null) foreach (IDOperativeBase op in ops) wheres.Add(op);
            return PerformSearch(wheres, true);
        }

        /// <summary>Runs the query with these operatives and fills the result grid.</summary>
        protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Grid grid = ResultGrid();
            string root = RootOf(grid);
            if (root == null) return Result.NoDataFound;
            SqlQuery q = new SqlQuery(root);
            string keyBind = grid.KeyColumn ?? root + "." + q.Root.Key.Name;
            List<string> binds = new List<string> { keyBind };
            binds.AddRange(grid.Columns.Select(c => c.Bind).Where(b => !string.IsNullOrEmpty(b) && b != keyBind).Distinct());
            DataTablePager table = new DataTablePager(q.Select(binds, wheres, 500));
            grid.State.KeyBind = keyBind;
            Result r = LoadGridData(table, grid.State);
            if (table.Rows.Count == 0)
            {
                string msg = null;
                if (LoadLocalString(ref msg, "NoRecordsFound").IsSuccess) OpenMessageBox(msg);
                return Result.NoDataFound;
            }
            return r;
        }

        protected virtual Result LoadGridData(DataTablePager table, GridState gridState)
        {
            gridState.AddData(table);
            return Result.Success;
        }

        /// <summary>Hands the chosen row back to the applet that opened this one.</summary>
        public Result ReturnSelection()
        {
            return CloseModalView(ResultGrid().State);
        }

        private Grid ResultGrid() { return Page.AllControls().OfType<Grid>().FirstOrDefault(); }

        private static string RootOf(Grid grid)
        {
            string b = grid == null ? null : grid.Columns.Select(c => c.Bind).FirstOrDefault(x => !string.IsNullOrEmpty(x));
            return b == null ? null : b.Split('.')[0];
        }

        /// <summary>
        /// Each criterion with a bind and a value: text begins with the value, a number or date
        /// equals it, a range bounds it, and a ticked box requires the flag.
        /// </summary>
        private void AddCriteria(DBOperativeCollection wheres, string root)
        {
            foreach (WxControl c in Page.AllControls().OfType<WxControl>())
            {
                if (string.IsNullOrEmpty(c.Bind) || !c.Bind.StartsWith(root + ".", StringComparison.OrdinalIgnoreCase)) continue;
                if (c is SearchRange)
                {
                    SearchRange r = (SearchRange)c;
                    if (r.From.Trim().Length > 0) wheres.Add(new IDOperativeByCommonID("", c.Bind, ComparisonOperator.GreaterThanOrEqual, Typed(c.Format, r.From)));
                    if (r.To.Trim().Length > 0)
                    {
                        object to = Typed(c.Format, r.To);
                        wheres.Add(to is DateTime && ((DateTime)to).TimeOfDay == TimeSpan.Zero
                            ? new IDOperativeByCommonID("", c.Bind, ComparisonOperator.LessThan, ((DateTime)to).AddDays(1))
                            : new IDOperativeByCommonID("", c.Bind, ComparisonOperator.LessOrEqual, to));
                    }
                }
                else if (c is Welririx.UI.Web.Controls.CheckBox)
                {
                    if (((Welririx.UI.Web.Controls.CheckBox)c).Checked) wheres.Add(new IDOperativeByCommonID("", c.Bind, ComparisonOperator.Equal, true));
                }
                else if (c is IValueControl)
                {
                    string v = Converter.CastToString(((IValueControl)c).Value).Trim();
                    if (v.Length == 0) continue;
                    object typed = Typed(c.Format, v);
                    wheres.Add(typed is string ? new IDOperativeByCommonID("", c.Bind, ComparisonOperator.Begins, v) : new IDOperativeByCommonID("", c.Bind, ComparisonOperator.Equal, typed));
                }
            }
        }

        /// <summary>A criterion's text as its format says: "int", "date" or text.</summary>
        private static object Typed(string format, string v)
        {
            v = v.Trim();
            if (format == "int") return Converter.CastToInt(v);
            if (format == "date") return DateTime.Parse(v, CultureInfo.InvariantCulture);
            return v;
        }
    }
}
