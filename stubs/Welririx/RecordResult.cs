// Stand-in for parts of the Welririx platform that recording inspection results uses: a query's
// named source and free-form conditions (Welririx.Core.Data), and swapping the user control shown
// in a container. Written for this module; not the platform's own code.
using System;
using System.Collections;
using System.Linq;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Data
{
    /// <summary>Names the source (a table or view) that a query reads.</summary>
    [Serializable]
    public class IDOperative : IDOperativeBase
    {
        public IDOperative(string product, string name) { Name = name; }
        public string Name { get; private set; }
        internal override string ToSql(SqlQuery q) { return "1 = 1"; }
    }

    /// <summary>A condition written as SQL over the source's names.</summary>
    [Serializable]
    public class IDOpFreeForm : IDOperativeBase
    {
        public IDOpFreeForm(string text) { Text = text; }
        public string Text { get; private set; }
        internal override string ToSql(SqlQuery q) { return "(" + Text + ")"; }
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>Swaps the user control shown in a container.</summary>
    public class CmdSwapView : Command
    {
        public CmdSwapView(string containerId, string url) { ContainerId = containerId; Url = url; }
        public string ContainerId { get; private set; }
        public string Url { get; private set; }
        internal override void Apply(Page page) { }
    }

    /// <summary>Loads the swapped user controls of containers.</summary>
    internal static class GridBinder
    {
        /// <summary>Deletes the items of the grid's collection whose keys are marked deleted, then reads the collection again.</summary>
        internal static Result DeleteRows(VisualApplet a, GridState gs)
        {
            Result r = Result.Success;
            IEnumerable src = CollectionGrids.Source(a, a.FindControl(gs.ID) as Grid) as IEnumerable;
            if (src == null) return r;
            foreach (Component c in src.OfType<Component>().Where(c => gs.DeletedKeys.Cast<object>().Any(k => Convert.ToString(k) == Convert.ToString(c.PrimaryKey))).ToList())
                r += c.Delete();
            gs.DeletedKeys.Clear();
            return r + ((IReadOnlyComponent)src).Load();
        }

        /// <summary>Shows in the container the user control that the applet swapped into it.</summary>
        internal static void LoadSwap(VisualApplet a, UserControlContainer c)
        {
            string url = a.GetStateValue("__swap_" + c.ID) as string;
            if (url == null || c.Controls.Count > 0) return;
            Control uc = c.Page.LoadControl(url);
            uc.ID = "sw";
            c.Controls.Add(uc);
        }
    }
}

namespace Welririx.UI.Web
{
    public abstract partial class ChildVisualApplet
    {
        /// <summary>A grid's Delete: its selected rows, marked deleted, go through DeleteGridRows.</summary>
        public Result DeleteSelectedRows()
        {
            Grid g = FindControl(VContext.SourceID) as Grid;
            return g == null || g.State == null ? Result.NoDataFound : DeleteGridRows(g.State);
        }

        /// <summary>Shows the user control in the container, now and on the page's later loads.</summary>
        public Result SwapView(string containerId, string url, out CmdSwapView cmd)
        {
            cmd = new CmdSwapView(containerId, url);
            SaveStateValue("__swap_" + containerId, url);
            UserControlContainer c = FindControl(containerId) as UserControlContainer;
            if (c != null)
            {
                c.Controls.Clear();
                GridBinder.LoadSwap(this, c);
                foreach (Grid g in Page.AllControls(c).OfType<Grid>()) Hosting.AttachGrid(this, g, null);
            }
            return Result.Success;
        }
    }
}
