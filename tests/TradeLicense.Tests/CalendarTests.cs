/*
 * Exercises the start page's inspection calendar against the shared running application. Each test
 * opens a fresh browser session, shows December 2026 with chosen filter fields, and then reads the
 * rendered grids or posts the move and zoom actions. Results are checked both in the returned HTML
 * (grid rows, row keys, messages, URLs) and directly in APTRADEINSP through the fixture's Sql
 * helper. The tests depend on seeded inspection rows with fixed keys, assignees and dates.
 */
using System.Collections.Generic;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>The inspection calendar on the start page (TradeInspectionCalendarApplet).</summary>
    [Collection("app")]
    public class CalendarTests
    {
        private readonly AppFixture m_app;
        public CalendarTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// Show reloads Default.aspx each time and writes cal_month into the caller's dictionary,
        /// so every test views December 2026 whatever else it sets; Browser.Post resolves the other
        /// keys to form fields by name suffix, and ActionValue finds the __ACT button whose value
        /// ends with cal$show.
        /// </summary>
        private static HtmlPage Show(Browser b, Dictionary<string, string> fields)
        {
            HtmlPage page = b.Get("Default.aspx");
            fields["cal_month"] = "2026-12";
            return b.Post(page, fields, page.ActionValue("cal$show"));
        }

        [Fact]
        public void TheMonthsLastDayHasItsSummary()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage open = Show(b, new Dictionary<string, string> { { "cal_emps", "PLEE" } });
                // GridKeys and GridRows skip the header row the same way, so the index of data-key
                // "2026-12-31" picks that day's row; the count is expected to rise from 1 to 2
                // once cal_done is ticked.
                Assert.Equal(new[] { "2026-12-31", "1 inspection(s)" }, open.GridRows("cal_month")[open.GridKeys("cal_month").IndexOf("2026-12-31")]);
                HtmlPage all = Show(b, new Dictionary<string, string> { { "cal_emps", "PLEE" }, { "cal_done", "on" } });
                Assert.Equal(new[] { "2026-12-31", "2 inspection(s)" }, all.GridRows("cal_month")[all.GridKeys("cal_month").IndexOf("2026-12-31")]);
            }
        }

        [Fact]
        public void TheDayListsTheChosenEmployeesItemsWithOrWithoutUnassignedOnesAndZooms()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // Employees are posted as one comma-separated value. On the 30th the chosen
                // employee has nothing of their own, and only ticking cal_none brings in the
                // unassigned item, whose assignee cell is empty.
                Assert.Equal(new[] { "509" }, Show(b, new Dictionary<string, string> { { "cal_day", "2026-12-31" }, { "cal_emps", "PLEE,MJONES" } }).GridKeys("cal_day"));
                Assert.Empty(Show(b, new Dictionary<string, string> { { "cal_day", "2026-12-30" }, { "cal_emps", "PLEE" } }).GridKeys("cal_day"));
                HtmlPage day = Show(b, new Dictionary<string, string> { { "cal_day", "2026-12-30" }, { "cal_emps", "PLEE" }, { "cal_none", "on" } });
                Assert.Equal(new[] { "2026-12-30 10:00", "", "Trade Inspection", "Inspection FOODINIT", "Open" }, day.GridRows("cal_day")[0]);

                // Zooming row 510 must open the viewer, and closing it must return to the start
                // page with no message.
                HtmlPage viewer = b.Post(day, day.ActionValue("cal$zoom$510"));
                Assert.Contains("TradeInspectionViewer.aspx", viewer.Url);
                HtmlPage back = b.Post(viewer, viewer.ActionValue("btClose"));
                Assert.Contains("Default.aspx", back.Url);
                Assert.Empty(back.Messages);
            }
        }

        [Fact]
        public void RescheduleMovesAnItemOfTheDayUnlessTheScheduleConditionFails()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = Show(b, new Dictionary<string, string> { { "cal_day", "2026-12-29" }, { "cal_emps", "PLEE,MJONES" } });
                // Row 511 fails its schedule condition, so the move is refused with a message, and
                // the database row keeps its assignee and time.
                HtmlPage refused = b.Post(page, new Dictionary<string, string> { { "cal_rkey", "511" }, { "cal_remp", "MJONES" }, { "cal_rdate", "2026-12-27 11:00" } }, page.ActionValue("cal$move"));
                Assert.Contains("LIQPREM cannot be scheduled.", refused.Messages);
                Assert.Equal(new[] { "PLEE|2026-12-29 10:00:00" }, m_app.Sql("SELECT ASSIGNEDTO, SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 511"));
                // Row 512 is refused here only because it is not among the items shown for the
                // 29th; after showing the 28th, where it appears, the same post moves it out of
                // the day list.
                HtmlPage notListed = b.Post(page, new Dictionary<string, string> { { "cal_rkey", "512" }, { "cal_remp", "MJONES" }, { "cal_rdate", "2026-12-27 11:00" } }, page.ActionValue("cal$move"));
                Assert.Contains("Choose an item of the day to move.", notListed.Messages);

                page = Show(b, new Dictionary<string, string> { { "cal_day", "2026-12-28" }, { "cal_emps", "PLEE,MJONES" } });
                HtmlPage moved = b.Post(page, new Dictionary<string, string> { { "cal_rkey", "512" }, { "cal_remp", "MJONES" }, { "cal_rdate", "2026-12-27 11:00" } }, page.ActionValue("cal$move"));
                Assert.DoesNotContain("512", moved.GridKeys("cal_day"));
                // The expected SCHEDULEDBY value differs from the new assignee, so the column
                // records who made the move rather than who received the item.
                Assert.Equal(new[] { "MJONES|2026-12-27 11:00:00|JSMITH" }, m_app.Sql("SELECT ASSIGNEDTO, SCHEDDTTM, SCHEDULEDBY FROM APTRADEINSP WHERE APTRADEINSPKEY = 512"));
            }
        }

        [Fact]
        public void AnItemMovesOnlyToOneOfTheShownEmployees()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = Show(b, new Dictionary<string, string> { { "cal_day", "2027-02-10" }, { "cal_emps", "PLEE" } });
                // An unknown employee and an empty one are both refused, because only employees
                // listed in cal_emps are valid targets; the row must remain unchanged.
                foreach (string emp in new[] { "NOBODY", "" })
                    Assert.Contains("Choose one of the shown employees to move the item to.",
                        b.Post(page, new Dictionary<string, string> { { "cal_rkey", "908" }, { "cal_remp", emp }, { "cal_rdate", "2027-02-11 10:00" } }, page.ActionValue("cal$move")).Messages);
                Assert.Equal(new[] { "PLEE|2027-02-10 10:00:00" }, m_app.Sql("SELECT ASSIGNEDTO, SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 908"));
            }
        }

        [Fact]
        public void AnUnassignedItemMovedToAnEmployeeIsAssigned()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = Show(b, new Dictionary<string, string> { { "cal_day", "2027-03-01" }, { "cal_emps", "PLEE" }, { "cal_none", "on" } });
                // Moving unassigned row 800 to an employee must also set ISASSIGNED to 1, which
                // the schedule search confirms by no longer listing it when only unassigned items
                // are requested.
                b.Post(page, new Dictionary<string, string> { { "cal_rkey", "800" }, { "cal_remp", "PLEE" }, { "cal_rdate", "2027-03-02 10:15" } }, page.ActionValue("cal$move"));
                Assert.Equal(new[] { "PLEE|1|2027-03-02 10:15:00" }, m_app.Sql("SELECT ASSIGNEDTO, ISASSIGNED, SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 800"));
                HtmlPage search = b.Get("View.aspx?applet=Welririx.CDR.TradeLicense.TradeInspectionScheduleSearchApplet");
                Assert.Empty(b.Post(search, new Dictionary<string, string> { { "ebApNumber", "TL-8800" }, { "cbUnassignedOnly", "on" } }, search.ActionValue("button1")).GridKeys("gTradeInspections"));
            }
        }
    }
}
