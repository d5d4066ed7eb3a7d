// Stand-in for the Welririx platform's web controls (Welririx.UI.Web.Controls): plain HTML
// renderings of the controls, the commands an applet sends to its page, and the grid state.
// Written for this module; not the platform's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.UI.Web.Controls
{
    #region Control contracts

    /// <summary>A control whose value is posted with the form and may bind to a component.</summary>
    public interface IValueControl
    {
        string ClientID { get; }
        string Bind { get; }
        object Value { get; set; }
        void ReadPost(NameValueCollection form);
    }

    /// <summary>A control that runs an applet method when it is clicked.</summary>
    public interface IActionControl
    {
        string ActionMethod { get; }
    }

    /// <summary>Base of the platform's controls: a caption and a validation message.</summary>
    public abstract class WxControl : WebControl
    {
        protected WxControl() : base(HtmlTextWriterTag.Div) { }
        public string Label { get { return (string)ViewState["Label"]; } set { ViewState["Label"] = value; } }
        public string Text { get { return (string)ViewState["Text"] ?? ""; } set { ViewState["Text"] = value; } }
        public string Bind { get; set; }
        public string Format { get; set; }
        public bool Required { get { return ViewState["Required"] is bool && (bool)ViewState["Required"]; } set { ViewState["Required"] = value; } }
        internal string ValidationMessage { get; set; }

        /// <summary>Shown or hidden; a setting is kept in the view state, as ASP.NET keeps it.</summary>
        public override bool Visible { get { return base.Visible; } set { base.Visible = value; ViewState["Visible"] = value; } }

        /// <summary>What the control was given (its view state, with its visibility), to give back when its view shows again.</summary>
        internal Dictionary<string, object> State
        {
            get { return ViewState.Keys.Cast<string>().ToDictionary(k => k, k => ViewState[k]); }
            set { foreach (KeyValuePair<string, object> e in value) ViewState[e.Key] = e.Value; if (ViewState["Visible"] is bool) base.Visible = (bool)ViewState["Visible"]; }
        }

        protected void RenderLabel(HtmlTextWriter w)
        {
            if (!string.IsNullOrEmpty(Label)) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Label) + (Required ? " *" : "") + "</label> ");
        }

        protected void RenderValidation(HtmlTextWriter w)
        {
            if (!string.IsNullOrEmpty(ValidationMessage)) w.Write(" <span class=\"validation\">" + HttpUtility.HtmlEncode(ValidationMessage) + "</span>");
        }

        protected static void RenderAction(HtmlTextWriter w, Control c, string text)
        {
            w.Write("<button type=\"submit\" name=\"__ACT\" value=\"" + c.UniqueID + "\">" + HttpUtility.HtmlEncode(text) + "</button>");
        }
    }

    /// <summary>A container that renders its children in a block.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class Container : WebControl
    {
        public Container() : base(HtmlTextWriterTag.Div) { }
        public string Text { get; set; }

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (!string.IsNullOrEmpty(Text)) w.Write("<h3>" + HttpUtility.HtmlEncode(Text) + "</h3>");
            base.RenderContents(w);
        }
    }

    #endregion

    #region Controls

    /// <summary>A text field; Popup names the applet method its lookup button runs.</summary>
    public class EditBox : WxControl, IValueControl, IActionControl
    {
        public event EventHandler TextChanged;
        public string Popup { get; set; }
        public string ActionMethod { get { return Popup; } }
        public object Value { get { return Text; } set { Text = Converter.CastToString(value); } }

        public void ReadPost(NameValueCollection form)
        {
            string v = form[ClientID];
            if (v == null || v == Text) return;
            Text = v;
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            RenderLabel(w);
            w.Write("<input type=\"text\" name=\"" + ClientID + "\" id=\"" + ClientID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Text) + "\"" + (Enabled ? "" : " disabled=\"disabled\"") + " />");
            if (!string.IsNullOrEmpty(Popup) && Enabled) RenderAction(w, this, "...");
            RenderValidation(w);
        }
    }

    /// <summary>A check box whose value is a bool.</summary>
    public class CheckBox : WxControl, IValueControl
    {
        public bool Checked { get { return ViewState["Checked"] is bool && (bool)ViewState["Checked"]; } set { ViewState["Checked"] = value; } }
        public object Value { get { return Checked; } set { Checked = (bool)Welririx.Core.Data.DataDictionary.ToType(value, typeof(bool)); } }
        public void ReadPost(NameValueCollection form) { Checked = form[ClientID] != null; }

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<input type=\"checkbox\" name=\"" + ClientID + "\" id=\"" + ClientID + "\" value=\"on\"" + (Checked ? " checked=\"checked\"" : "") + (Enabled ? "" : " disabled=\"disabled\"") + " /> ");
            RenderLabel(w);
        }
    }

    /// <summary>A from-to criterion of a search; its value is the pair of texts.</summary>
    public class SearchRange : WxControl, IValueControl
    {
        public string From { get { return (string)ViewState["From"] ?? ""; } set { ViewState["From"] = value; } }
        public string To { get { return (string)ViewState["To"] ?? ""; } set { ViewState["To"] = value; } }
        public object Value { get { return new[] { From, To }; } set { } }

        public void ReadPost(NameValueCollection form)
        {
            if (form[ClientID + "_from"] != null) From = form[ClientID + "_from"];
            if (form[ClientID + "_to"] != null) To = form[ClientID + "_to"];
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            RenderLabel(w);
            w.Write("<input type=\"text\" name=\"" + ClientID + "_from\" value=\"" + HttpUtility.HtmlAttributeEncode(From) + "\" /> to ");
            w.Write("<input type=\"text\" name=\"" + ClientID + "_to\" value=\"" + HttpUtility.HtmlAttributeEncode(To) + "\" />");
        }
    }

    /// <summary>A line of text (with the controls it holds); with a Method it is a link that runs that applet method.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class Label : WxControl, IActionControl
    {
        public bool IsVisible { set { Visible = value; } }
        public string Method { get; set; }
        public string ActionMethod { get { return Method; } }
        protected override void RenderContents(HtmlTextWriter w) { if (Method != null) RenderAction(w, this, Text); else w.Write(HttpUtility.HtmlEncode(Text)); RenderChildren(w); }
    }

    /// <summary>A button that runs the applet method named by Method.</summary>
    public class Button : WxControl, IActionControl
    {
        public string Method { get; set; }
        public string ActionMethod { get { return Method; } }
        /// <summary>False for a button that discards what was typed (a Cancel): the posted values are not read.</summary>
        public bool CausesValidation { get; set; } = true;
        protected override void RenderContents(HtmlTextWriter w) { if (Enabled) RenderAction(w, this, Text); }
    }

    /// <summary>A command of a menu or grid that runs the applet method named by Method.</summary>
    public class MenuCommand : Button
    {
        public MenuCommand() { }
        public MenuCommand(string text, string method) { Text = text; Method = method; }
    }

    /// <summary>The commands of a menu.</summary>
    public class MenuCommandCollection : List<MenuCommand> { }

    /// <summary>A text that runs its command when it is clicked.</summary>
    public class TextButton : Button
    {
        public Command ClickCommand { get { return (Command)ViewState["ClickCommand"]; } set { ViewState["ClickCommand"] = value; } }
        /// <summary>Without a method or command it is plain text.</summary>
        protected override void RenderContents(HtmlTextWriter w) { if (Method == null && ClickCommand == null) w.Write(HttpUtility.HtmlEncode(Text)); else base.RenderContents(w); }
    }

    /// <summary>A bar of buttons.</summary>
    public class NavigationBar : Container { }
    /// <summary>A titled group of controls.</summary>
    public class GroupBox : Container { }
    /// <summary>An area of controls.</summary>
    public class GroupArea : Container { }
    /// <summary>The layout of search criteria over their result grid.</summary>
    public class SearchGridLayout : Container { }
    /// <summary>The page's header.</summary>
    public class Header : Container { }
    /// <summary>A free text block.</summary>
    public class TextTemplate : Container { }
    /// <summary>The attachments of a record, shown with the rights of the access items named.</summary>
    public class AttachmentsCtl : Container
    {
        public int AddAccessId { get; set; }
        public int DeleteAccessId { get; set; }
        public int ViewAccessId { get; set; }
    }

    /// <summary>A comments area.</summary>
    public class HTMLComments : WxControl, IValueControl
    {
        public object Value { get { return Text; } set { Text = Converter.CastToString(value); } }
        public void ReadPost(NameValueCollection form) { if (form[ClientID] != null) Text = form[ClientID]; }
        protected override void RenderContents(HtmlTextWriter w)
        {
            RenderLabel(w);
            w.Write("<textarea name=\"" + ClientID + "\" id=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
        }
    }

    /// <summary>How a grid column shows its value.</summary>
    public enum DataType { Default, MonikerSensitiveZoom }

    /// <summary>A column of a grid, bound to a common ID.</summary>
    public class GridColumn : WebControl
    {
        public GridColumn() { }
        public GridColumn(string id, string header, string commonId) { ID = id; Header = header; Bind = commonId; }
        public string Header { get; set; }
        public string Bind { get; set; }
        public DataType DataType { get; set; }
        public int DecimalPlaces { get; set; }
        public bool HideAlways { get; set; }
        public string Moniker { get; set; }
        public string Zoom { get; set; }
        public string ZoomColumn { get; set; }
    }

    /// <summary>The columns of a grid.</summary>
    [Serializable]
    public class GridColumnCollection : List<GridColumn> { }

    /// <summary>
    /// A grid of rows, each with a selection box; its rows come from its GridState, or from the
    /// component collection that Bind names. Add, Edit (the selected row) and Delete (the selected
    /// rows) run the applet methods that AddMethod, EditMethod and DeleteMethod name, when allowed.
    /// </summary>
    [ParseChildren(false), PersistChildren(true)]
    public class Grid : WebControl
    {
        private readonly GridColumnCollection m_columns = new GridColumnCollection();
        private bool m_canAdd, m_canDelete, m_canEdit;
        public Grid() : base(HtmlTextWriterTag.Div) { }

        public GridColumnCollection Columns { get { return m_columns; } }
        public int AddAccessID { get; set; }
        public int DeleteAccessID { get; set; }
        public int ViewAccessID { get; set; }
        public bool CanAdd { get { return State != null ? State.CanAdd : m_canAdd; } set { m_canAdd = value; if (State != null) State.CanAdd = value; } }
        public bool CanDelete { get { return State != null ? State.CanDelete : m_canDelete; } set { m_canDelete = value; if (State != null) State.CanDelete = value; } }
        public bool CanEdit { get { return State != null ? State.CanEdit : m_canEdit; } set { m_canEdit = value; if (State != null) State.CanEdit = value; } }
        public string Bind { get; set; }
        public string AddMethod { get; set; }
        public string EditMethod { get; set; }
        public string DeleteMethod { get; set; }
        /// <summary>The bind of the column whose value is the row key; the root component's key when unset.</summary>
        public string KeyColumn { get; set; }
        public bool MultiSelect { get; set; }
        public string SortColumn { get; set; }
        public bool UseBindForId { get; set; }
        /// <summary>The state the page gives the grid.</summary>
        public GridState State { get; set; }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is GridColumn) m_columns.Add((GridColumn)obj);
            else base.AddParsedSubObject(obj);
        }

        public Result AddData(DataTablePager t) { return State == null ? Result.NoDataFound : State.AddData(t); }

        private string GridButton(string verb, string text) { return "<button type=\"submit\" name=\"__ACT\" value=\"" + UniqueID + "$" + verb + "\">" + text + "</button>"; }

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<table class=\"grid\" id=\"" + ClientID + "_table\"><tr><th></th>");
            foreach (GridColumn c in m_columns) if (!c.HideAlways) w.Write("<th>" + HttpUtility.HtmlEncode(c.Header ?? c.ID) + "</th>");
            w.Write("</tr>");
            if (State != null)
                foreach (GridState.GridRow r in State.Rows)
                {
                    string key = Convert.ToString(r.Key);
                    w.Write("<tr data-key=\"" + HttpUtility.HtmlAttributeEncode(key) + "\"><td><input type=\"checkbox\" name=\"" + ClientID + "$sel\" value=\"" + HttpUtility.HtmlAttributeEncode(key) + "\"" + (State.IsSelected(r.Key) ? " checked=\"checked\"" : "") + " /></td>");
                    foreach (GridColumn c in m_columns)
                        if (!c.HideAlways)
                        {
                            string text = HttpUtility.HtmlEncode(Converter.CastToString(r.Cells[c.Bind] == null ? null : r.Cells[c.Bind].Value));
                            w.Write("<td>" + (string.IsNullOrEmpty(c.Zoom) ? text : "<button type=\"submit\" name=\"__ACT\" value=\"" + HttpUtility.HtmlAttributeEncode(UniqueID + "|" + c.ID + "|" + key) + "\">" + text + "</button>") + "</td>");
                        }
                    w.Write("</tr>");
                }
            w.Write("</table>");
            if (CanAdd && AddMethod != null && AddAccessID != -1) w.Write(GridButton("add", "Add"));
            if (CanEdit && EditMethod != null) w.Write(GridButton("edit", "Edit"));
            if (CanDelete && DeleteMethod != null) w.Write(GridButton("delete", "Delete"));
            base.RenderContents(w);
        }
    }

    #endregion

    #region Grid state

    /// <summary>The columns, rows and selections of a grid, kept with its applet.</summary>
    [Serializable]
    public class GridState
    {
        private readonly GridColumnCollection m_columns = new GridColumnCollection();
        private readonly GridRowCollection m_rows = new GridRowCollection();
        private readonly ArrayList m_selected = new ArrayList();
        private readonly ArrayList m_deleted = new ArrayList();

        public GridState(string id) { ID = id; }

        public string ID { get; private set; }
        public GridColumnCollection Columns { get { return m_columns; } }
        public GridRowCollection Rows { get { return m_rows; } }
        public bool CanAdd { get; set; }
        public bool CanDelete { get; set; }
        public bool CanEdit { get; set; }
        /// <summary>The bind of the column whose value is the row key (the first column when unset).</summary>
        public string KeyBind { get; set; }
        /// <summary>The bind of the column that orders the rows (the grid's SortColumn); the table's order when unset.</summary>
        internal string SortBind { get; set; }
        public ArrayList DeletedKeys { get { return m_deleted; } }
        public GridRowCollection AddedRows { get { return new GridRowCollection(); } }
        public GridRowCollection UpdatedRows { get { return new GridRowCollection(); } }
        public object[] SelectedKeys { get { return m_selected.ToArray(); } }
        public object SelectedKey { get { return m_selected.Count > 0 ? m_selected[0] : null; } }

        public GridRowCollection SelectedRows
        {
            get
            {
                GridRowCollection rows = new GridRowCollection();
                foreach (GridRow r in m_rows) if (IsSelected(r.Key)) rows.Add(r);
                return rows;
            }
        }

        internal bool IsSelected(object key)
        {
            foreach (object k in m_selected) if (Convert.ToString(k) == Convert.ToString(key)) return true;
            return false;
        }

        /// <summary>Takes the keys posted from the grid's selection boxes.</summary>
        internal void SetSelection(string[] keys)
        {
            m_selected.Clear();
            if (keys == null) return;
            foreach (string k in keys)
                foreach (GridRow r in m_rows)
                    if (Convert.ToString(r.Key) == k) { m_selected.Add(r.Key); break; }
        }

        /// <summary>Replaces the rows with those of the table; a cell takes the table column named by its column's bind.</summary>
        public Result AddData(DataTablePager t)
        {
            m_rows.Clear();
            m_selected.Clear();
            List<GridRow> rows = new List<GridRow>();
            foreach (DataRow dr in t.Rows)
            {
                GridRow row = new GridRow();
                string keyCol = KeyBind != null && t.Columns.Contains(KeyBind) ? KeyBind : t.Columns[0].ColumnName;
                row.Key = dr[keyCol] is DBNull ? null : dr[keyCol];
                foreach (GridColumn c in m_columns)
                    row.Cells.Add(new GridCell(c, c.Bind != null && t.Columns.Contains(c.Bind) && !(dr[c.Bind] is DBNull) ? dr[c.Bind] : null));
                rows.Add(row);
            }
            foreach (GridRow row in SortBind == null ? rows.AsEnumerable() : rows.OrderBy(r => r.Cells[SortBind] == null ? null : r.Cells[SortBind].Value)) m_rows.Add(row);
            return t.Rows.Count > 0 ? Result.Success : Result.NoDataFound;
        }

        public void AddData(DataTablePager t, bool b) { AddData(t); }

        public Result ClearSelections()
        {
            m_selected.Clear();
            return Result.Success;
        }

        /// <summary>The items that the grid was last filled from, when it binds a component collection.</summary>
        internal IEnumerable Items { get; set; }

        /// <summary>Reads each item that the grid lists anew from its row, so that the grid shows what is stored.</summary>
        public Result Refresh(bool b)
        {
            if (Items != null) foreach (Welririx.Core.Business.IComponent i in Items.OfType<Welririx.Core.Business.IComponent>()) i.LoadByKey();
            return Result.Success;
        }

        /// <summary>A cell of a row.</summary>
        [Serializable]
        public class GridCell
        {
            public GridCell(GridColumn column, object value) { Column = column; Value = value; }
            public GridColumn Column { get; private set; }
            public object Value { get; set; }
        }

        /// <summary>The cells of a row, by position or by their column's bind.</summary>
        [Serializable]
        public class GridCellCollection : IEnumerable
        {
            private readonly List<GridCell> m_cells = new List<GridCell>();
            public GridCell this[int i] { get { return m_cells[i]; } }
            public GridCell this[string bind] { get { return m_cells.Find(c => c.Column.Bind == bind); } }
            public int Count { get { return m_cells.Count; } }
            internal void Add(GridCell c) { m_cells.Add(c); }
            public IEnumerator GetEnumerator() { return m_cells.GetEnumerator(); }
        }

        /// <summary>A row with its key.</summary>
        [Serializable]
        public class GridRow
        {
            private readonly GridCellCollection m_cells = new GridCellCollection();
            public object Key { get; set; }
            public GridCellCollection Cells { get { return m_cells; } }
        }

        /// <summary>A list of rows.</summary>
        [Serializable]
        public class GridRowCollection : IEnumerable
        {
            private readonly List<GridRow> m_rows = new List<GridRow>();
            public int Count { get { return m_rows.Count; } }
            public GridRow this[int i] { get { return m_rows[i]; } }
            internal void Add(GridRow r) { m_rows.Add(r); }
            internal void Clear() { m_rows.Clear(); }
            public IEnumerator GetEnumerator() { return m_rows.GetEnumerator(); }
        }
    }

    #endregion

    #region Commands

    /// <summary>An instruction from an applet to its page, applied before the page renders.</summary>
    [Serializable]
    public abstract class Command
    {
        internal abstract void Apply(Page page);
    }

    /// <summary>The kinds of message box.</summary>
    public class CmdShowMessageBox : Command
    {
        public enum MessageBoxType { OK, Alert, Warning }
        public CmdShowMessageBox(string message, MessageBoxType type) { Message = message; }
        public string Message { get; private set; }
        internal override void Apply(Page page) { page.ShowMessage(Message); }
    }

    /// <summary>Shows a validation message beside a control.</summary>
    public class CmdSetValidationMsg : Command
    {
        private readonly string m_id, m_msg;
        public CmdSetValidationMsg(string id, string msg) { m_id = id; m_msg = msg; }

        internal override void Apply(Page page)
        {
            WxControl c = page.FindByAnyId(m_id) as WxControl;
            if (c != null) c.ValidationMessage = m_msg;
            page.ShowMessage(m_msg);
        }
    }

    /// <summary>Sets an attribute of a control: Visible, Required, or a grid's CanAdd, CanDelete, CanView.</summary>
    public class CmdSetControlAttribute : Command
    {
        private readonly string m_id, m_attribute;
        private readonly bool m_value;
        public CmdSetControlAttribute(string controlId, string attribute, bool value) { m_id = controlId; m_attribute = attribute; m_value = value; }

        internal override void Apply(Page page)
        {
            Control c = page.FindByAnyId(m_id);
            if (c == null) return;
            switch (m_attribute)
            {
                case "Visible": c.Visible = m_value; break;
                case "Required": if (c is WxControl) ((WxControl)c).Required = m_value; break;
                case "CanAdd": if (c is Grid) ((Grid)c).CanAdd = m_value; break;
                case "CanDelete": if (c is Grid) ((Grid)c).CanDelete = m_value; break;
                case "CanView": c.Visible = m_value; break;
            }
        }
    }

    /// <summary>Opens the named applet on the given key.</summary>
    [Serializable]
    public class CmdZoom : Command
    {
        public CmdZoom(string moniker, int key, object arg) { Moniker = moniker; Key = key; }
        public string Moniker { get; private set; }
        public int Key { get; private set; }
        internal override void Apply(Page page) { }
    }

    #endregion
}
