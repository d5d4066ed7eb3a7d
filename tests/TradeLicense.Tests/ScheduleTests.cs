/*
 * Tests the inspection scheduling search and its schedule dialog by driving the web app through a
 * browser fixture and checking both the pages and the APTRADEINSP rows. Each search loads the
 * search page fresh, posts the criteria with the button1 action, and then posts a grid selection
 * with the mcSchedule or mdMap action to reach the dialog. The tests share one fixture database
 * through the "app" collection, so data they change stays changed for later tests. The two parcel
 * tests turn the parcel option on and always turn it back off in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>Schedule inspections: the schedule search, the schedule dialog and the map drawer's hand-over.</summary>
    [Collection("app")]
    public class ScheduleTests
    {
        /// <summary>
        /// Relative URL of the scheduling search applet; the browser resolves it against the
        /// fixture's site.
        /// </summary>
        private const string Search = "View.aspx?applet=Welririx.CDR.TradeLicense.TradeInspectionScheduleSearchApplet";
        private readonly AppFixture m_app;
        public ScheduleTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// Gets the search page first on every call, so no criteria or grid state from an earlier
        /// page is carried into the new search.
        /// </summary>
        private static HtmlPage Find(Browser b, Dictionary<string, string> criteria)
        {
            HtmlPage page = b.Get(Search);
            return b.Post(page, criteria, page.ActionValue("button1"));
        }

        /// <summary>
        /// Searches with the licence prefix TL-50, ticks the given keys in the result grid and
        /// opens the schedule dialog.
        /// </summary>
        private static HtmlPage Open(Browser b, params string[] keys)
        {
            HtmlPage found = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" } });
            return b.Post(found.Select("gTradeInspections", keys), found.ActionValue("mcSchedule"));
        }

        /// <summary>
        /// Returns the first row for one inspection, with the six schedule columns in the order
        /// selected, so expected strings list assignee, assigned flag, date, time preference,
        /// comments and scheduling user.
        /// </summary>
        private string Row(int key) { return m_app.Sql("SELECT ASSIGNEDTO, ISASSIGNED, SCHEDDTTM, TIMEPREF, COMMENTS, SCHEDULEDBY FROM APTRADEINSP WHERE APTRADEINSPKEY = " + key)[0]; }

        [Fact]
        public void SearchListsOpenInspectionsThatTheUserMaySchedule()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // The unscheduled-only filter must return 503 and 504 but not 505.
                List<string> unscheduled = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" }, { "cbUnscheduledOnly", "on" } }).GridKeys("gTradeInspections");
                // The subset check passes when both keys are among the results, and any other keys
                // are allowed.
                Assert.Subset(new HashSet<string>(unscheduled), new HashSet<string> { "503", "504" });
                Assert.DoesNotContain("505", unscheduled);
                List<string> unassigned = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" }, { "cbUnassignedOnly", "on" } }).GridKeys("gTradeInspections");
                Assert.Contains("510", unassigned);
                Assert.DoesNotContain("505", unassigned);
                // With no filter ticked 513 is still absent, so something other than the two
                // checkboxes keeps it out.
                Assert.DoesNotContain("513", Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" } }).GridKeys("gTradeInspections"));
            }
            // A second user sees a different set (504 but not 503 or 505), which shows that the
            // list depends on who is searching.
            using (Browser kdoe = m_app.NewBrowserAsKdoe())
            {
                List<string> keys = Find(kdoe, new Dictionary<string, string> { { "ebApNumber", "TL-50" } }).GridKeys("gTradeInspections");
                Assert.Contains("504", keys);
                Assert.DoesNotContain("505", keys);
                Assert.DoesNotContain("503", keys);
            }
        }

        [Fact]
        public void TheParcelOptionShowsTheParcelSearch()
        {
            // The fixture is shared, so leaving the option on would change the search page for
            // every later test; the finally block turns it back off.
            m_app.Sql("UPDATE TEMPLATESETUP SET PROPERTYOPTION = 1 WHERE FAMILY = 0");
            try
            {
                using (Browser b = m_app.NewBrowser())
                {
                    // A one-day scheduled-date range; the parcel field appears on the page only
                    // while the option is on.
                    HtmlPage page = Find(b, new Dictionary<string, string> { { "srScheduleDate_from", "2026-12-31" }, { "srScheduleDate_to", "2026-12-31" } });
                    Assert.NotNull(page.FieldName("ebParcel"));
                    Assert.Contains("509", page.GridKeys("gTradeInspections"));
                }
            }
            finally { m_app.Sql("UPDATE TEMPLATESETUP SET PROPERTYOPTION = 0 WHERE FAMILY = 0"); }
        }

        [Fact]
        public void ApplySavesTheTickedFieldsOnEveryChosenInspection()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage found = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" }, { "cbUnassignedOnly", "on" } });
                // Ticks two inspections, so a single Apply must save both of them.
                HtmlPage dialog = b.Post(found.Select("gTradeInspections", "501", "502"), found.ActionValue("mcSchedule"));
                Assert.Contains("TradeInspectionSchedule.aspx", dialog.Url);
                var fields = new Dictionary<string, string>
                {
                    { "cbAssignedTo", "on" }, { "ebAssignedTo", "ACLERK" }, { "cbScheduleDate", "on" }, { "ebScheduledDateTime", "12/18/2026 10:00" },
                    { "ebTimePreference", "PM" }, { "cbComments", "on" }, { "hcComments", "Bring a ladder" }
                };
                // Assigning to a user who is not an inspector is refused, and the row for 501
                // shows nothing was saved: assigned flag 0 and every other column empty.
                HtmlPage refused = b.Post(dialog, fields, dialog.ActionValue("btnApply"));
                Assert.Contains("The inspection can only be assigned to an inspector.", refused.Messages);
                Assert.Equal("|0||||", Row(501));

                // The retry posts the refused page itself, so the dialog's selection of both
                // inspections is kept.
                fields["ebAssignedTo"] = "PLEE";
                HtmlPage back = b.Post(refused, fields, refused.ActionValue("btnApply"));
                // After a successful Apply the search page returns with its criteria restored and
                // runs again; 501 is now assigned, so the unassigned-only filter drops it while
                // 510 stays.
                Assert.Contains("View.aspx", back.Url);
                Assert.Equal("on", back.Field("cbUnassignedOnly"));
                Assert.Equal("TL-50", back.Field("ebApNumber"));
                Assert.Contains("510", back.GridKeys("gTradeInspections"));
                Assert.DoesNotContain("501", back.GridKeys("gTradeInspections"));
                // The date typed as month/day/year is stored as year-month-day with seconds; the
                // time preference is empty because its checkbox was never ticked; the last column
                // holds the logged-in user.
                foreach (int key in new[] { 501, 502 }) Assert.Equal("PLEE|1|2026-12-18 10:00:00||Bring a ladder|JSMITH", Row(key));
            }
        }

        [Fact]
        public void ScheduleRefusesNoSelectionAndASuspendedLicence()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage found = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-50" } });
                // Posting the command with nothing ticked keeps the search page and only shows the
                // message.
                Assert.Contains("Select an inspection first.", b.Post(found, found.ActionValue("mcSchedule")).Messages);

                HtmlPage dialog = Open(b, "503");
                HtmlPage refused = b.Post(dialog, new Dictionary<string, string> { { "cbScheduleDate", "on" }, { "ebScheduledDateTime", "12/19/2026 10:00" } }, dialog.ActionValue("btnApply"));
                // A refusal for one inspection is prefixed with its key, and the row is left
                // unchanged.
                Assert.Contains("#503: The inspection cannot be scheduled: the license does not meet the schedule condition.", refused.Messages);
                Assert.Equal("|0||||", Row(503));
            }
        }

        [Fact]
        public void TheMapDrawerHandsItsSelectedInspectionsToTheSchedule()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage found = Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-5003" } });
                // Here the map action opens the dialog with the ticked row, in place of the
                // mcSchedule action.
                HtmlPage dialog = b.Post(found.Select("gTradeInspections", "504"), found.ActionValue("mdMap"));
                b.Post(dialog, new Dictionary<string, string> { { "cbAssignedTo", "on" }, { "ebAssignedTo", "MJONES" } }, dialog.ActionValue("btnApply"));
                // Only the assignee box is ticked, so only the assignee and assigned flag are set;
                // date, time preference and comments stay empty, while the scheduling user is
                // still recorded.
                Assert.Equal("MJONES|1||||JSMITH", Row(504));
            }
        }

        [Fact]
        public void TheParcelSearchNarrowsByParcelParcelAreaAndSupervisor()
        {
            m_app.Sql("UPDATE TEMPLATESETUP SET PROPERTYOPTION = 1 WHERE FAMILY = 0");
            try
            {
                using (Browser b = m_app.NewBrowser())
                {
                    // The expected arrays must match in order: a single parcel number gives 701
                    // only, and the area EAST gives 701 then 703.
                    Assert.Equal(new[] { "701" }, Find(b, new Dictionary<string, string> { { "ebParcel", "P-7001" } }).GridKeys("gTradeInspections"));
                    Assert.Equal(new[] { "701", "703" }, Find(b, new Dictionary<string, string> { { "ebParcelArea", "EAST" } }).GridKeys("gTradeInspections"));
                    // The supervisor criterion is combined with the licence prefix, and a row must
                    // match both.
                    Assert.Equal(new[] { "701", "703" }, Find(b, new Dictionary<string, string> { { "ebApNumber", "TL-70" }, { "ebSupervisor", "MJONES" } }).GridKeys("gTradeInspections"));
                    // A parcel with no inspections gives an empty grid and the no-records message.
                    HtmlPage none = Find(b, new Dictionary<string, string> { { "ebParcel", "P-99" } });
                    Assert.Empty(none.GridKeys("gTradeInspections"));
                    Assert.Contains("No records match the search criteria.", none.Messages);
                }
            }
            finally { m_app.Sql("UPDATE TEMPLATESETUP SET PROPERTYOPTION = 0 WHERE FAMILY = 0"); }
        }
    }
}
