// Stand-in for the Welririx platform's calendar (Welririx.UI.Web.Calendar): the items a calendar
// populator hands the host, and the start page's calendar, which asks its ICalendarPopulator
// applet for a month's and a day's items, lists them, zooms to an item and moves an item to
// one of the employees that it shows and a date. Written for this module; not the platform's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.CDR.Common;
using Welririx.Core.Business;
using Welririx.UI.Web.Calendar;

namespace Welririx.UI.Web.Calendar
{
    /// <summary>A day's summary in a month.</summary>
    public class SummaryCalendarItem
    {
        public SummaryCalendarItem(DateTime date, string text) { Date = date; Text = text; }
        public DateTime Date { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>An item of a day, for an employee.</summary>
    public class DetailCalendarItem
    {
        public DetailCalendarItem(string key, DateTime start, DateTime end, string type, string empId, string desc, IComponent comp)
        {
            Key = key; Start = start; End = end; Type = type; EmployeeID = empId; Description = desc; Component = comp;
        }

        public string Key { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public string Type { get; private set; }
        public string EmployeeID { get; private set; }
        public string Description { get; private set; }
        public IComponent Component { get; private set; }
        public bool CanReschedule { get; set; }
    }

    /// <summary>The summaries asked for a range of days.</summary>
    public interface ISummaryCalendarItemCollection
    {
        DateTime BeginRange { get; }
        DateTime EndRange { get; }
        void Add(SummaryCalendarItem item);
    }

    /// <summary>The items asked for a range of days.</summary>
    public interface IDetailCalendarItemCollection
    {
        DateTime BeginRange { get; }
        DateTime EndRange { get; }
        void Add(DetailCalendarItem item);
        void SetCanReschedule(bool canReschedule, string type);
    }

    /// <summary>The items of a range of days.</summary>
    public class CalendarItemCollection<T> : List<T>
    {
        public CalendarItemCollection(DateTime begin, DateTime end) { BeginRange = begin; EndRange = end; }
        public DateTime BeginRange { get; private set; }
        public DateTime EndRange { get; private set; }
    }

    /// <summary>The summaries of a range of days.</summary>
    public class SummaryCalendarItemCollection : CalendarItemCollection<SummaryCalendarItem>, ISummaryCalendarItemCollection
    {
        public SummaryCalendarItemCollection(DateTime begin, DateTime end) : base(begin, end) { }
    }

    /// <summary>The items of a range of days.</summary>
    public class DetailCalendarItemCollection : CalendarItemCollection<DetailCalendarItem>, IDetailCalendarItemCollection
    {
        public DetailCalendarItemCollection(DateTime begin, DateTime end) : base(begin, end) { }

        /// <summary>Lets the items of that type be moved, or not.</summary>
        public void SetCanReschedule(bool canReschedule, string type)
        {
            foreach (DetailCalendarItem i in this) if (i.Type == type) i.CanReschedule = canReschedule;
        }
    }

    /// <summary>The host's calendar applet: the parent of the populator applet.</summary>
    public class CalendarHostApplet : VisualApplet
    {
        internal VisualApplet Populator;

        /// <summary>A child closed. The host reads the items anew on every load, so its changes show.</summary>
        public Result RefreshForChild() { return Result.Success; }
    }
}

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// The host's calendar: a month's summaries and a day's items of the chosen employees, with or
    /// without completed and unassigned items, from its ICalendarPopulator applet (kept in the
    /// session as the child of the host's applet). An item zooms; a move names the item, one of the
    /// shown employees and the new date. The choices are kept in the session.
    /// </summary>
    public class InspectionCalendar : WxControl
    {
        private VisualApplet m_applet;
        private SummaryCalendarItemCollection m_month;
        private DetailCalendarItemCollection m_day;
        private string m_emps;
        private string[] m_empIds;
        private bool m_done, m_none;

        /// <summary>The class of the ICalendarPopulator applet.</summary>
        public string Applet { get; set; }

        /// <summary>The posted value of a field (kept for later loads), or else the kept one, or else the default.</summary>
        private string Setting(string name, string value)
        {
            string key = "__wx_cal." + name;
            if (Page.Request.HttpMethod == "POST") Page.Session[key] = Page.Request.Form[UniqueID + "_" + name] ?? "";
            string s = Page.Session[key] as string;
            return string.IsNullOrEmpty(s) ? value : s;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Page page = (Page)Page;
            CalendarHostApplet host = Page.Session["__wx_cal." + Applet] as CalendarHostApplet;
            if (host == null)
            {
                Page.Session["__wx_cal." + Applet] = host = new CalendarHostApplet();
                host.Attach(new VisualContext(host.InstanceId, page, null, 0, typeof(CalendarHostApplet).FullName, null, null));
                host.Populator = VisualApplet.Start(Applet, host, null, null, page);
                VisualApplet.Stack.Remove(host.Populator);
            }
            m_applet = host.Populator;
            host.Attach(new VisualContext(host.InstanceId, page, null, 0, typeof(CalendarHostApplet).FullName, null, null));
            m_applet.Attach(new VisualContext(m_applet.InstanceId, page, null, 0, Applet, null, null));
            Action[] pending = m_applet.m_pending.ToArray();
            m_applet.m_pending.Clear();
            foreach (Action p in pending) p();

            DateTime today = ServerApplication.GetDateToday(), month, day, moveTo;
            if (!DateTime.TryParseExact(Setting("month", ""), "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month)) month = today.AddDays(1 - today.Day);
            if (!DateTime.TryParseExact(Setting("day", ""), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day)) day = today;
            m_emps = Setting("emps", m_applet.CurrentUser.Employee.EmployeeID);
            string[] emps = m_empIds = m_emps.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            m_done = Setting("done", "") != "";
            m_none = Setting("none", "") != "";
            ICalendarPopulator cal = (ICalendarPopulator)m_applet;
            m_day = new DetailCalendarItemCollection(day, day);

            string act = Page.Request.Form["__ACT"] ?? "", form = UniqueID + "_";
            Result r = Result.Success;
            if (act == UniqueID + "$move")
            {
                // Only an item that the day lists, and that may be rescheduled, can be moved, onto a shown employee.
                string key = Page.Request.Form[form + "rkey"];
                cal.GetDetailCalendarItems(m_day, emps, m_done, m_none);
                if (!m_day.Any(i => i.Key == key && i.CanReschedule)) r = new Result(6, ResultSeverity.Error, "Choose an item of the day to move.");
                else if (!emps.Contains(Page.Request.Form[form + "remp"])) r = new Result(6, ResultSeverity.Error, "Choose one of the shown employees to move the item to.");
                else if (!DateTime.TryParse(Page.Request.Form[form + "rdate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out moveTo)) r = new Result(6, ResultSeverity.Error, "Enter the date to move the item to.");
                else r = cal.OnRescheduleItem(key, Page.Request.Form[form + "remp"], moveTo, new DetailCalendarItemCollection(day, day));
            }
            else if (act.StartsWith(UniqueID + "$zoom$"))
            {
                foreach (VisualApplet x in VisualApplet.Stack.ToArray()) x.RunCleanUp();
                VisualApplet.Stack.Clear();
                r = cal.OnZoom(act.Substring(UniqueID.Length + 6));
                if (!r.HasFailed && VisualApplet.Stack.Count > 0) page.FollowApplet();
            }
            if (r.HasFailed) page.ShowMessage(r.Description);

            m_month = new SummaryCalendarItemCollection(month, month.AddMonths(1).AddDays(-1));
            m_day = new DetailCalendarItemCollection(day, day);
            r = cal.GetSummaryCalendarItems(m_month, emps, m_done, m_none) + cal.GetDetailCalendarItems(m_day, emps, m_done, m_none);
            if (r.HasFailed) page.ShowMessage(r.Description);
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            string id = UniqueID;
            w.Write("<h3>Inspection calendar</h3>");
            foreach (string[] f in new[] { new[] { "month", "Month (yyyy-MM)", m_month.BeginRange.ToString("yyyy-MM") }, new[] { "day", "Day (yyyy-MM-dd)", m_day.BeginRange.ToString("yyyy-MM-dd") }, new[] { "emps", "Employees", m_emps } })
                w.Write("<label>" + f[1] + " <input type=\"text\" name=\"" + id + "_" + f[0] + "\" value=\"" + HttpUtility.HtmlAttributeEncode(f[2]) + "\" /></label> ");
            foreach (object[] f in new[] { new object[] { "done", "Show completed", m_done }, new object[] { "none", "Show unassigned", m_none } })
                w.Write("<label><input type=\"checkbox\" name=\"" + id + "_" + f[0] + "\"" + ((bool)f[2] ? " checked=\"checked\"" : "") + " /> " + f[1] + "</label> ");
            w.Write("<button type=\"submit\" name=\"__ACT\" value=\"" + id + "$show\">Show</button>");
            w.Write("<table class=\"grid\" id=\"" + ClientID + "_month_table\"><tr><th>Day</th><th>Inspections</th></tr>");
            foreach (SummaryCalendarItem i in m_month)
                w.Write("<tr data-key=\"" + i.Date.ToString("yyyy-MM-dd") + "\"><td>" + i.Date.ToString("yyyy-MM-dd") + "</td><td>" + HttpUtility.HtmlEncode(i.Text) + "</td></tr>");
            w.Write("</table><table class=\"grid\" id=\"" + ClientID + "_day_table\"><tr><th>Time</th><th>Employee</th><th>Type</th><th>Description</th><th></th></tr>");
            foreach (DetailCalendarItem i in m_day)
                w.Write("<tr data-key=\"" + HttpUtility.HtmlAttributeEncode(i.Key) + "\"><td>" + i.Start.ToString("yyyy-MM-dd HH:mm") + "</td><td>" + HttpUtility.HtmlEncode(i.EmployeeID) + "</td><td>"
                    + HttpUtility.HtmlEncode(i.Type) + "</td><td>" + HttpUtility.HtmlEncode(i.Description) + "</td><td><button type=\"submit\" name=\"__ACT\" value=\"" + id + "$zoom$"
                    + HttpUtility.HtmlAttributeEncode(i.Key) + "\">Open</button></td></tr>");
            w.Write("</table>Move item <select name=\"" + id + "_rkey\"><option value=\"\"></option>");
            foreach (DetailCalendarItem i in m_day.Where(x => x.CanReschedule))
                w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(i.Key) + "\">" + HttpUtility.HtmlEncode(i.Start.ToString("HH:mm") + " " + i.Description) + "</option>");
            w.Write("</select> to employee <select name=\"" + id + "_remp\"><option value=\"\"></option>");
            foreach (string e in m_empIds) w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(e) + "\">" + HttpUtility.HtmlEncode(e) + "</option>");
            w.Write("</select> on <input type=\"text\" name=\"" + id + "_rdate\" /> ");
            w.Write("<button type=\"submit\" name=\"__ACT\" value=\"" + id + "$move\">Reschedule</button>");
        }
    }
}

namespace Welririx.CDR.Common
{
    using System;
    using Welririx.Core;
    using Welririx.UI.Web.Calendar;

    /// <summary>An applet that fills the host's calendar.</summary>
    public interface ICalendarPopulator
    {
        /// <summary>Adds a summary for each day of the range that has items of the employees.</summary>
        Result GetSummaryCalendarItems(ISummaryCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
        /// <summary>Adds the items of the employees in the range.</summary>
        Result GetDetailCalendarItems(IDetailCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);
        /// <summary>Opens the item's record.</summary>
        Result OnZoom(string key);
        /// <summary>Moves the item to the employee and date, and adds it anew to the items.</summary>
        Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items);
    }
}
