using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>The inspector's to-do list (TradeInspectionCheckToDoListApplet): on the start page and its full page.</summary>
    [Collection("app")]
    public class ToDoListTests
    {
        private readonly AppFixture m_app;
        public ToDoListTests(AppFixture app) { m_app = app; }

        [Fact]
        public void TheStartPageListsTheInspectorsOpenInspectionsAndZooms()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage home = b.Get("Default.aspx");
                List<string> keys = home.GridKeys("gTradeInspections");
                Assert.Contains("505", keys);
                foreach (string other in new[] { "506", "508", "513" }) Assert.DoesNotContain(other, keys);
                // The list must be in scheduled-date order: the same keys, sorted by SCHEDDTTM in
                // SQL, must give the same sequence.
                Assert.Equal(m_app.Sql("SELECT APTRADEINSPKEY FROM APTRADEINSP WHERE APTRADEINSPKEY IN (" + string.Join(",", keys) + ") ORDER BY SCHEDDTTM"), keys);

                // The LICENSENO cell action of row 505 opens that licence's viewer.
                HtmlPage licence = b.Post(home, home.ActionValue("gTradeInspections|LICENSENO|505"));
                Assert.Contains("TradeLicenseViewer.aspx", licence.Url);
                Assert.Contains("Sunrise Cafe", licence.Html);
                // A fresh start page is loaded, but the action value from the first page is
                // posted, so the action name must stay the same between loads.
                HtmlPage viewer = b.Post(b.Get("Default.aspx"), home.ActionValue("gTradeInspections|APTradeINSPKEY|505"));
                Assert.Contains("TradeInspectionViewer.aspx", viewer.Url);
                // Previous in the viewer must open the row listed just before 505 on the start
                // page, so 505 must not be the first row.
                Assert.Equal(keys[keys.IndexOf("505") - 1], InspNo(b.Post(viewer, viewer.ActionValue("btPrevious"))));
            }
        }

        /// <summary>
        /// Reads the value of the element whose id ends in ebInspNo; when there is no match the
        /// group value is the empty string.
        /// </summary>
        private static string InspNo(HtmlPage p) { return Regex.Match(p.Html, "id=\"[^\"]*ebInspNo\" value=\"([^\"]*)\"").Groups[1].Value; }

        [Fact]
        public void RecordResultsOnTheSelectedRowReloadsTheListOnReturn()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage home = b.Get("Default.aspx");
                HtmlPage full = b.Post(home, home.ActionValue("todo$full"));
                HtmlPage record = b.Post(full.Select("gTradeInspections", "507"), full.ActionValue("todo$c$OnRecordResult"));
                Assert.Contains("TradeInspectionRecordResult.aspx", record.Url);
                // Saving a PASS result and closing returns to the full list, where 507 no longer
                // appears and the table holds the result code.
                HtmlPage back = b.Post(record, new Dictionary<string, string> { { "ebInspectionResult", "PASS" }, { "ebInspBy", "JSMITH" } }, record.ActionValue("btnSaveClose"));
                Assert.Contains("TradeInspectionCheckToDoList.aspx", back.Url);
                Assert.DoesNotContain("507", back.GridKeys("gTradeInspections"));
                Assert.Equal(new[] { "PASS" }, m_app.Sql("SELECT RESULTCODE FROM APTRADEINSP WHERE APTRADEINSPKEY = 507"));
            }
        }

        [Fact]
        public void TheFullPageListsTheInspectorChosenThroughTheLookup()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage home = b.Get("Default.aspx");
                HtmlPage full = b.Post(home, home.ActionValue("todo$full"));
                Assert.Contains("TradeInspectionCheckToDoList.aspx", full.Url);
                // The full page starts with the logged-in inspector in the field.
                Assert.Equal("JSMITH", full.Field("ebInspector"));
                Assert.Contains("505", full.GridKeys("gTradeInspections"));

                HtmlPage popup = b.Post(full, full.ActionValue("ebInspector"));
                // The inspector popup lists exactly three inspector codes, in this order.
                Assert.Equal(new[] { "JSMITH", "MJONES", "PLEE" }, popup.GridKeys("gdSearch"));
                HtmlPage back = b.Post(popup.Select("gdSearch", "MJONES"), popup.ActionValue("btnOk"));
                Assert.Equal("MJONES", back.Field("ebInspector"));
                // After choosing another inspector, reloading lists 508 and no longer lists 505.
                List<string> keys = b.Post(back, back.ActionValue("btnReload")).GridKeys("gTradeInspections");
                Assert.Contains("508", keys);
                Assert.DoesNotContain("505", keys);
                // With the inspector field cleared, the reload lists 505 again but still not 503.
                keys = b.Post(back, new Dictionary<string, string> { { "ebInspector", "" } }, back.ActionValue("btnReload")).GridKeys("gTradeInspections");
                Assert.Contains("505", keys);
                Assert.DoesNotContain("503", keys);
            }
        }
    }
}
