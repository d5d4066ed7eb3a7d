/*
 * Tests the delete and check-in commands of the trade inspection search, together with the popup
 * lookups that fill its criteria. Act searches one licence, ticks rows and runs a command. Each
 * command opens a confirm page whose btnOk or btnCancel leads back to the search, which runs again
 * with its licence criterion kept. Results are checked on the returned pages and by reading
 * APTRADEINSP directly. Rows 152 and 150 are changed here in the shared database.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>Delete and check in inspections from the search, and the search's lookups.</summary>
    [Collection("app")]
    public class SearchActionsTests
    {
        private const string Search = "View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet";
        private readonly AppFixture m_app;
        public SearchActionsTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// Joins all returned rows with ";"; when no row exists the join gives the empty string,
        /// which the delete test relies on.
        /// </summary>
        private string Row(string key, string columns)
        {
            return string.Join(";", m_app.Sql("SELECT " + columns + " FROM APTRADEINSP WHERE APTRADEINSPKEY = " + key));
        }

        /// <summary>Searches one licence's inspections, ticks the rows with these keys and runs the command.</summary>
        private static HtmlPage Act(Browser b, string licence, string command, params string[] keys)
        {
            HtmlPage page = b.Get(Search);
            page = b.Post(page, new Dictionary<string, string> { { "ebApNumber", licence } }, page.ActionValue("button1"));
            // With no keys passed nothing is ticked, which is what the exactly-one-row test uses.
            return b.Post(page.Select("gTradeInspections", keys), page.ActionValue(command));
        }

        [Fact]
        public void DeleteAsksThenDeletesTheInspectionAndSearchesAgain()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage confirm = Act(b, "TL-1001", "mcDeleteInspection", "152");
                Assert.Contains("TradeInspectionDeleteConfirm.aspx", confirm.Url);
                Assert.Contains("Delete Inspection # 152?", confirm.Text);

                HtmlPage done = b.Post(confirm, confirm.ActionValue("btnOk"));
                Assert.Contains("Inspection #152 has been deleted.", done.Messages);
                // After the delete the search runs again for TL-1001: 101 stays, 152 is gone, and
                // 150 (a TL-2001 inspection) is absent, which shows the licence filter was applied
                // again.
                Assert.Equal("TL-1001", done.Field("ebApNumber"));
                Assert.Contains("101", done.GridKeys("gTradeInspections"));
                Assert.DoesNotContain("152", done.GridKeys("gTradeInspections"));
                Assert.DoesNotContain("150", done.GridKeys("gTradeInspections"));
                Assert.Equal("", Row("152", "APTRADEINSPKEY"));
            }
        }

        [Fact]
        public void AnInspectionThatOtherRowsReferToIsNotDeleted()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // 154 is referenced by other rows, so confirming the delete only reports the
                // refusal and the row stays.
                HtmlPage confirm = Act(b, "TL-1002", "mcDeleteInspection", "154");
                HtmlPage done = b.Post(confirm, confirm.ActionValue("btnOk"));
                Assert.Contains("The inspection cannot be deleted: other records refer to it.", done.Messages);
                Assert.Equal("154", Row("154", "APTRADEINSPKEY"));
            }
        }

        [Fact]
        public void CheckInBringsTheInspectionBackFromTheMobileDevice()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage confirm = Act(b, "TL-2001", "mcCheckInInspection", "150");
                Assert.Contains("TradeInspectionCheckInConfirm.aspx", confirm.Url);
                Assert.Contains("Check-In Inspection # 150?", confirm.Text);

                HtmlPage done = b.Post(confirm, confirm.ActionValue("btnOk"));
                Assert.Contains("Inspection #150 has been checked in.", done.Messages);
                Assert.Contains("150", done.GridKeys("gTradeInspections"));
                // Check-in clears both mobile columns of 150, so both come back empty.
                Assert.Equal("|", Row("150", "MOBILEEMPLOYEE, MOBILEDTTM").Replace("\t", "|"));
                // The untouched 151 keeps its mobile employee and time, which shows that only the
                // confirmed row is changed.
                Assert.Equal("PLEE|2026-12-10 08:05:00", Row("151", "MOBILEEMPLOYEE, MOBILEDTTM"));
            }
        }

        [Fact]
        public void TheConfirmPageKeepsItsPromptAfterTheViewerThatItOpenedCloses()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage confirm = Act(b, "TL-2001", "mcCheckInInspection", "151");
                // The confirm page's tab opens a viewer; closing that viewer must bring back the
                // same prompt and the same inspection, not a blank confirm page.
                HtmlPage viewer = b.Post(confirm, confirm.ActionValue("tbTradeCheckInConfirm"));
                HtmlPage back = b.Post(viewer, viewer.ActionValue("btClose"));
                Assert.Contains("Check-In Inspection # 151?", back.Text);
                Assert.Matches("ebInspNo\" value=\"151\"", b.Post(back, back.ActionValue("tbTradeCheckInConfirm")).Html);
            }
        }

        [Fact]
        public void CancelDeletesAndChecksInNothing()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage confirm = Act(b, "TL-1001", "mcDeleteInspection", "153");
                // Cancel returns to the search without deleting; 153 is still listed and still in
                // the table.
                HtmlPage back = b.Post(confirm, confirm.ActionValue("btnCancel"));
                Assert.Contains("153", back.GridKeys("gTradeInspections"));
                Assert.Equal("153", Row("153", "APTRADEINSPKEY"));

                // Checks-in cancel on the returned page shows no message and leaves the mobile
                // columns of 151 as they were.
                confirm = b.Post(back.Select("gTradeInspections", "151"), back.ActionValue("mcCheckInInspection"));
                back = b.Post(confirm, confirm.ActionValue("btnCancel"));
                Assert.Empty(back.Messages);
                Assert.Equal("PLEE|2026-12-10 08:05:00", Row("151", "MOBILEEMPLOYEE, MOBILEDTTM"));
            }
        }

        [Fact]
        public void DeleteAndCheckInNeedExactlyOneSelectedRow()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage none = Act(b, "TL-1001", "mcDeleteInspection");
                Assert.Contains("Select exactly one inspection.", none.Messages);
                // Two ticked rows are refused the same way as none, and neither row is touched.
                HtmlPage two = b.Post(none.Select("gTradeInspections", "101", "102"), none.ActionValue("mcCheckInInspection"));
                Assert.Contains("Select exactly one inspection.", two.Messages);
                Assert.Equal("102", Row("102", "APTRADEINSPKEY"));
            }
        }

        [Fact]
        public void TheLookupsFillTheirCriteria()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = b.Get(Search);
                // Posting a criterion field's action opens its popup lookup, whose gdSearch grid
                // is keyed by inspection type codes.
                HtmlPage types = b.Post(page, page.ActionValue("ebInspType"));
                Assert.Subset(new HashSet<string>(types.GridKeys("gdSearch")), new HashSet<string> { "FOODINIT", "CONSITE", "LIQPREM" });
                page = b.Post(types.Select("gdSearch", "CONSITE"), types.ActionValue("btnOk"));
                Assert.Equal("CONSITE", page.Field("ebInspType"));
                HtmlPage found = b.Post(page, page.ActionValue("button1"));
                Assert.Contains("105", found.GridKeys("gTradeInspections"));
                // Every result row must carry the chosen type in column index 5.
                Assert.All(found.GridRows("gTradeInspections"), row => Assert.Equal("CONSITE", row[5]));

                // The type criterion is cleared so it does not narrow the group search; "Wat" is
                // the partial text passed to the group lookup.
                HtmlPage groups = b.Post(found, new Dictionary<string, string> { { "ebInspType", "" }, { "ebGroupName", "Wat" } }, found.ActionValue("ebGroupName"));
                // The popup's column index 2 holds the group name; exactly one group matches.
                Assert.Equal(new[] { "Waterfront" }, groups.GridRows("gdSearch").Select(r => r[2]));
                page = b.Post(groups.Select("gdSearch", groups.GridKeys("gdSearch")[0]), groups.ActionValue("btnOk"));
                Assert.Equal("Waterfront", page.Field("ebGroupName"));
                found = b.Post(page, page.ActionValue("button1"));
                // Only keys below 109 are compared, so other rows with higher keys do not affect
                // the check.
                Assert.Equal(new[] { "103", "104", "108" }, found.GridKeys("gTradeInspections").Where(k => int.Parse(k) < 109));

                // The licence lookup fills ebApNumber in the same way as the type and group
                // lookups.
                HtmlPage licences = b.Post(found, found.ActionValue("ebApNumber"));
                page = b.Post(licences.Select("gdSearch", "TL-2001"), licences.ActionValue("btnOk"));
                Assert.Equal("TL-2001", page.Field("ebApNumber"));
            }
        }
    }
}
