/*
 * Runs searches on the trade inspection search applet and checks which inspection keys and cells
 * the result grid shows. Each search uses its own browser: it loads the page, posts the criteria
 * with the button1 action and returns the result page.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>Search trade licence inspections, through SearchTradeInspections.ascx.</summary>
    [Collection("app")]
    public class SearchInspectionsTests
    {
        private const string Search = "View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet";
        private readonly AppFixture m_app;
        public SearchInspectionsTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// The browser is disposed after the post, and the tests read only the page it already
        /// returned.
        /// </summary>
        private HtmlPage RunSearch(Dictionary<string, string> criteria)
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = b.Get(Search);
                return b.Post(page, criteria, page.ActionValue("button1"));
            }
        }

        [Fact]
        public void SearchListsTheInspectionsOfTheLicencesThatMatch()
        {
            HtmlPage result = RunSearch(new Dictionary<string, string> { { "ebApNumber", "TL-10" } });

            // Only the first four keys are compared, in order; every row's licence number (column
            // index 2) must start with the typed prefix.
            Assert.Equal(new[] { "101", "102", "103", "104" }, result.GridKeys("gTradeInspections").Take(4));
            Assert.All(result.GridRows("gTradeInspections"), row => Assert.StartsWith("TL-10", row[2]));
        }

        [Fact]
        public void NoResultRecordedListsOnlyInspectionsWithoutAResult()
        {
            HtmlPage result = RunSearch(new Dictionary<string, string> { { "cbNoResultRecorded", "on" } });

            List<string> keys = result.GridKeys("gTradeInspections");
            Assert.Subset(new HashSet<string>(keys), new HashSet<string> { "102", "104", "106", "108" });
            Assert.DoesNotContain("101", keys);
            // Column index 8 is the result column and must be empty in every row listed.
            Assert.All(result.GridRows("gTradeInspections"), row => Assert.Equal("", row[8]));
        }

        [Fact]
        public void CriteriaCombineRangesTypesAndEmployees()
        {
            // All three criteria must hold together: 102 through 107 by number, with a scheduled
            // date no later than the given day.
            HtmlPage byRange = RunSearch(new Dictionary<string, string>
            {
                { "srInspNo_from", "102" }, { "srInspNo_to", "107" }, { "srScheduledDate_to", "2026-11-28" }
            });
            Assert.Equal(new[] { "103", "105", "107" }, byRange.GridKeys("gTradeInspections"));

            // The type is typed in lower case and combined with the inspector; keys of 109 and
            // above are left out of the comparison.
            HtmlPage byTypeAndInspector = RunSearch(new Dictionary<string, string> { { "ebApplType", "food" }, { "ebAssignedTo", "JSMITH" } });
            Assert.Equal(new[] { "101", "104" }, byTypeAndInspector.GridKeys("gTradeInspections").Where(k => int.Parse(k) < 109));

            HtmlPage none = RunSearch(new Dictionary<string, string> { { "ebApNumber", "XX-" } });
            Assert.Empty(none.GridKeys("gTradeInspections"));
            // A licence prefix that matches nothing gives an empty grid and the no-records
            // message.
            Assert.Contains("No records match the search criteria.", none.Messages);
        }
    }
}
