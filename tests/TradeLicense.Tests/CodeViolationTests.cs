/*
 * Drives the inspection viewer's code-violation tab (tabPage5) and log tab (tabPage7) through a
 * browser session, and checks both the rendered grids and the database rows behind them. Each test
 * reaches a tab through Tab, which searches for a single inspection number, opens that row and
 * then posts the tab's action. Dialogs are then opened from grid actions, saved or closed, and the
 * page that comes back is read again. Database checks go through AppFixture.Sql, whose rows come
 * back as column values joined by '|'. The class shares the 'app' collection fixture and its data
 * with the other test classes, so keys created during a test are looked up rather than assumed.
 */
using System.Collections.Generic;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>The code-violation and log tabs of the inspection viewer, with their dialogs.</summary>
    [Collection("app")]
    public class CodeViolationTests
    {
        /// <summary>
        /// Shared fixture injected by xUnit for the 'app' collection; it gives browser sessions and
        /// direct SQL access to the same database the pages write to.
        /// </summary>
        private readonly AppFixture m_app;
        public CodeViolationTests(AppFixture app) { m_app = app; }

        /// <summary>Opens the inspection from the search, then its tab.</summary>
        private static HtmlPage Tab(Browser b, int inspection, string tab)
        {
            // Starts from the search applet because the viewer is only reached by opening a row
            // from the search results.
            HtmlPage p = b.Get("View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet");
            // Setting both ends of the inspection-number range to the same value narrows the
            // search to that one inspection, e.g. 302 to 302.
            p = b.Post(p, new Dictionary<string, string> { { "srInspNo_from", inspection.ToString() }, { "srInspNo_to", inspection.ToString() } }, p.ActionValue("button1"));
            p = b.Post(p, p.ActionValue("|gcInspApplKey|" + inspection));
            // The tab name is posted directly as the action, so a caller passes tabPage5 for
            // violations or tabPage7 for the log.
            return b.Post(p, tab);
        }

        /// <summary>
        /// Reads one violation as 'code key|status|location', the shape the assertions below
        /// compare against.
        /// </summary>
        private string[] Violation(string key) { return m_app.Sql("SELECT CODEVIOLKEY, CVSTATUS, LOCATION FROM APTRADEINSPCV WHERE APTRADEINSPCVKEY = " + key); }

        [Fact]
        public void TheGridListsTheViolationsAndAddsAndChangesThemThroughTheViolationDialog()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Tab(b, 302, "tabPage5");
                // Inspection 302 starts with exactly one violation, key 303.
                Assert.Equal(new[] { "303" }, p.GridKeys("gInspCodeViols"));

                HtmlPage dialog = b.Post(p, p.ActionValue("gInspCodeViols$add"));
                // The add dialog lists the violation codes to choose from; the selected gdSearch
                // key becomes the CODEVIOLKEY of the new row.
                Assert.Equal(new[] { "300", "301", "302" }, dialog.GridKeys("gdSearch"));
                p = b.Post(dialog.Select("gdSearch", "302"), new Dictionary<string, string> { { "ebViolatedLocation", "Back door" } }, dialog.ActionValue("btnSave"));
                // The new key is taken as the highest violation key on inspection 302, which
                // relies on the save having just inserted the newest row.
                string key = m_app.Sql("SELECT MAX(APTRADEINSPCVKEY) FROM APTRADEINSPCV WHERE APTRADEINSPKEY = 302")[0];
                // The status is blank because the add dialog posted none; only code 302 and the
                // location were given.
                Assert.Equal(new[] { "302| |Back door" }, Violation(key));
                Assert.Equal(new[] { "303", key }, p.GridKeys("gInspCodeViols"));

                // Editing reopens the same dialog with the stored location filled in.
                dialog = b.Post(p.Select("gInspCodeViols", key), p.ActionValue("gInspCodeViols$edit"));
                Assert.Equal("Back door", dialog.Field("ebViolatedLocation"));
                // Choosing code 300 and status CORR changes both, while the location saved earlier
                // stays as it was.
                p = b.Post(dialog.Select("gdSearch", "300"), new Dictionary<string, string> { { "ebViolatedStatus", "CORR" } }, dialog.ActionValue("btnSave"));
                Assert.Equal(new[] { "300|CORR|Back door" }, Violation(key));
                // Row index 1 is the edited violation, second after 303.
                Assert.Contains("CORR", p.GridRows("gInspCodeViols")[1]);

                // Posting the field's own name opens its lookup popup; btnOk writes the selected
                // key back into that field.
                HtmlPage popup = b.Post(p, p.ActionValue("ebCVType"));
                Assert.Equal(new[] { "SANIT", "TEMP" }, popup.GridKeys("gdSearch"));
                p = b.Post(popup.Select("gdSearch", "TEMP"), popup.ActionValue("btnOk"));
                Assert.Equal("TEMP", p.Field("ebCVType"));
            }
        }

        [Fact]
        public void TheGridsTakeTheirRightsFromTheViewersAccessPath()
        {
            // A session for the second user, whose rights depend on the inspection opened.
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage food = Tab(b, 300, "tabPage5");
                Assert.Equal(new[] { "300", "301" }, food.GridKeys("gInspCodeViols"));
                // On inspection 300 the grid is shown read-only: the page renders no add, edit or
                // update-status action, so ActionValue returns null for each.
                Assert.Null(food.ActionValue("gInspCodeViols$add"));
                Assert.Null(food.ActionValue("gInspCodeViols$edit"));
                Assert.Null(food.ActionValue("lblUpdateStatus"));
                HtmlPage log = b.Post(food, "tabPage7");
                // The log grid is still rendered for this user, but without add or delete.
                Assert.True(log.HasGrid("gEventLog"));
                Assert.Null(log.ActionValue("gEventLog$add"));
                Assert.Null(log.ActionValue("gEventLog$delete"));

                HtmlPage contractor = Tab(b, 301, "tabPage5");
                // The same user on inspection 301 does get add and update status, so the rights
                // follow the inspection opened, not the user alone.
                Assert.NotNull(contractor.ActionValue("gInspCodeViols$add"));
                Assert.NotNull(contractor.ActionValue("lblUpdateStatus"));
            }
        }

        [Fact]
        public void UpdateStatusSavesTheSelectedViolationsTogether()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Tab(b, 300, "tabPage5");
                // Selecting two rows and posting lblUpdateStatus opens a separate page that
                // changes their status together.
                HtmlPage dialog = b.Post(p.Select("gInspCodeViols", "300", "301"), p.ActionValue("lblUpdateStatus"));
                Assert.Contains("UpdateTradeCodeViolationStatus.aspx", dialog.Url);
                // The date-time is entered as month/day/year hour:minute and is stored as
                // year-month-day hour:minute:second, as the next assertion shows.
                p = b.Post(dialog, new Dictionary<string, string> { { "ebStatus", "CORR" }, { "ebViolatedStatusDateTime", "12/01/2026 10:00" }, { "ebCVComments", "Fixed" } }, dialog.ActionValue("btnSave"));

                // Both rows get the same status and time; the comment is appended after a
                // '<br><br>' separator to the row that already had text, and stands alone on the
                // other.
                Assert.Equal(new[] { "CORR|2026-12-01 10:00:00|Fridge at 9C<br><br>Fixed", "CORR|2026-12-01 10:00:00|Fixed" },
                    m_app.Sql("SELECT CVSTATUS, STATUSDTTM, COMMENTS FROM APTRADEINSPCV WHERE APTRADEINSPKEY = 300 ORDER BY APTRADEINSPCVKEY"));
                Assert.Contains("CORR", p.GridRows("gInspCodeViols")[0]);

                // Key of the first grid row, the one that now holds the combined comment.
                string key = p.GridKeys("gInspCodeViols")[0];
                // Both dialog buttons are tried with no field changed: neither Save nor Cancel may
                // alter the stored comment, and each returns to the viewer grid.
                foreach (string button in new[] { "btnSave", "btnCancel" })
                {
                    dialog = b.Post(p.Select("gInspCodeViols", key), p.ActionValue("gInspCodeViols$edit"));
                    p = b.Post(dialog, dialog.ActionValue(button));
                    Assert.Equal(new[] { "Fridge at 9C<br><br>Fixed" }, m_app.Sql("SELECT COMMENTS FROM APTRADEINSPCV WHERE APTRADEINSPCVKEY = " + key));
                    Assert.True(p.HasGrid("gInspCodeViols"));
                }
            }
        }

        [Fact]
        public void UpdateStatusWithNoRowSelectedAsksForOne()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Tab(b, 301, "tabPage5");
                // With no row selected the post stays on the viewer and shows a message instead of
                // opening the status page.
                p = b.Post(p, p.ActionValue("lblUpdateStatus"));
                Assert.Contains("TradeInspectionViewer.aspx", p.Url);
                Assert.Contains("Select an inspection first.", p.Messages);
            }
        }

        [Fact]
        public void LogEntriesAreAddedChangedAndDeleted()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Tab(b, 301, "tabPage7");
                HtmlPage form = b.Post(p, p.ActionValue("gEventLog$add"));
                // An empty add form is refused with a required-field message; the result page is
                // thrown away and the original form is posted again below.
                Assert.Contains("Log Type is required", b.Post(form, form.ActionValue("btnSave")).Messages);
                p = b.Post(form, new Dictionary<string, string> { { "ebLogType", "TRAVEL" }, { "ebLogFromDate", "11/25/2026 12:30" }, { "ebTotalTime", "0.5" }, { "ebStartedBy", "PLEE" } }, form.ActionValue("btnSave"));
                string key = m_app.Sql("SELECT MAX(APTRADEINSPLOGKEY) FROM APTRADEINSPLOG WHERE APTRADEINSPKEY = 301")[0];
                string sql = "SELECT LOGTYPE, FROMDTTM, TOTALTIME, STARTEDBY, APTRADELICKEY FROM APTRADEINSPLOG WHERE APTRADEINSPLOGKEY = " + key;
                // The licence key 13 is set by the save although the form posted no licence field.
                Assert.Equal(new[] { "TRAVEL|2026-11-25 12:30:00|0.5|PLEE|13" }, m_app.Sql(sql));
                // The existing entry 302 stays first and the new entry is appended.
                Assert.Equal(new[] { "302", key }, p.GridKeys("gEventLog"));

                form = b.Post(p.Select("gEventLog", key), p.ActionValue("gEventLog$edit"));
                Assert.Equal("TRAVEL", form.Field("ebLogType"));
                // Only the total time is posted; the other fields keep their loaded values, as the
                // row read next shows.
                p = b.Post(form, new Dictionary<string, string> { { "ebTotalTime", "0.75" } }, form.ActionValue("btnSave"));
                Assert.Equal(new[] { "TRAVEL|2026-11-25 12:30:00|0.75|PLEE|13" }, m_app.Sql(sql));

                form = b.Post(p, p.ActionValue("gEventLog$add"));
                // An add form left with btnClose inserts nothing, which the single remaining key
                // after the delete confirms.
                p = b.Post(form, form.ActionValue("btnClose"));
                p = b.Post(p.Select("gEventLog", key), p.ActionValue("gEventLog$delete"));
                Assert.Equal(new[] { "302" }, p.GridKeys("gEventLog"));
                // Sql returns no rows for the deleted key, so the delete reaches the database and
                // not only the grid.
                Assert.Empty(m_app.Sql(sql));
            }
        }
    }
}
