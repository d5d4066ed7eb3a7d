/*
 * Drives the inspection viewer through a browser session and checks both the rendered pages and
 * the stored rows. Each test takes a Browser from the shared fixture (the default one, or the one
 * from NewBrowserAsKdoe, which is shown fewer tabs and actions) and opens an inspection by posting
 * the search and clicking its grid link. It then posts further actions, each from the page the
 * previous step returned, since every post is built from that page. Page assertions check what is
 * shown or offered, while Sql reads the tables to confirm what a save or delete did or left
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>View an inspection, through TradeInspectionViewer.aspx (opened from the search grid), its tabs and popups.</summary>
    [Collection("app")]
    public class ViewerTests
    {
        /// <summary>
        /// Search page address; its button1 runs the search and its grid links open inspections by
        /// key.
        /// </summary>
        private const string Search = "View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet";
        /// <summary>
        /// Message expected when results are recorded with no history row selected; shared so both
        /// the positive and negative checks use the same text.
        /// </summary>
        private const string NoSelection = "Select the inspections to record results for.";
        /// <summary>
        /// Shared fixture, which supplies browsers and database queries for every test in the "app"
        /// collection.
        /// </summary>
        private readonly AppFixture m_app;
        public ViewerTests(AppFixture app) { m_app = app; }

        /// <summary>Searches the licences TL-900x and opens the inspection from the grid.</summary>
        private static HtmlPage Open(Browser b, int key)
        {
            // Open searches on the prefix, so every inspection under licences starting with it is
            // listed, and Next and Previous later walk that same grid.
            HtmlPage s = b.Get(Search);
            s = b.Post(s, new Dictionary<string, string> { { "ebApNumber", "TL-900" } }, s.ActionValue("button1"));
            // Clicking the grid link for the key opens that inspection, and the search grid
            // becomes the viewer's opener.
            return b.Post(s, s.ActionValue("gcInspApplKey|" + key));
        }

        /// <summary>
        /// Posts one action from the page, with at most one form field set; when field is null no
        /// form data is sent, so the post carries only the action.
        /// </summary>
        private static HtmlPage Act(Browser b, HtmlPage p, string id, string field = null, string value = null)
        {
            // The action value is read from the page being posted from, so an action the page does
            // not offer cannot be posted through this helper.
            return b.Post(p, field == null ? null : new Dictionary<string, string> { { field, value } }, p.ActionValue(id));
        }

        /// <summary>
        /// Returns the value attribute of the first input whose id ends with the given id, so a
        /// prefixed id such as one ending in "ebInspNo" still matches; the id must be followed by
        /// exactly one space and value. With no match the failed group gives an empty string, which
        /// the equality checks then reject.
        /// </summary>
        private static string Value(HtmlPage p, string id) { return Regex.Match(p.Html, "id=\"[^\"]*" + id + "\" value=\"([^\"]*)\"").Groups[1].Value; }

        /// <summary>
        /// Returns one string per result row, so single-value queries compare against one-element
        /// arrays.
        /// </summary>
        private string[] Sql(string q) { return m_app.Sql(q); }

        [Fact]
        public void OpeningShowsTheInspectionAndEachTabItsContent()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Open(b, 201);
                Assert.Contains("TradeInspectionViewer.aspx", p.Url);
                Assert.Equal("11/03/2026 09:00", Value(p, "ebInspSched"));
                // The no-access tab is not offered when the user can see at least one tab.
                Assert.Null(p.ActionValue("tabPageHidden"));
                Assert.Equal("TL-9001", Value(Act(b, p, "tabPage2"), "ebLICENSENO"));
                Assert.Equal("FAIL", Value(Act(b, p, "tabPage4"), "ebInspResult"));
                Assert.Equal(2, Act(b, p, "tabPage6").GridKeys("gridAttachments").Count);
                Assert.Contains("201", Act(b, p, "tpgApplViewer8").GridKeys("gridDetails"));
                // Assert.Equal compares sequences, so the inspection details must appear in this
                // order.
                Assert.Equal(new[] { "201", "202" }, Act(b, p, "tpgApplViewer9").GridKeys("gridInspectionDetails"));
                // xUnit's Subset checks that its second set lies within its first, so the history
                // grid must hold at least these three inspections and may hold more.
                Assert.Subset(new HashSet<string>(Act(b, p, "tabHistory").GridKeys("historyGrid")), new HashSet<string> { "201", "202", "203" });
            }
        }

        [Fact]
        public void TabsTheUserMayNotSeeAreHiddenAndWithNoneTheNoAccessTabShows()
        {
            // This user sees the License and inspection detail tabs but not the first tab or
            // History.
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage p = Open(b, 201);
                Assert.Equal("TL-9001", Value(p, "ebLICENSENO"));
                Assert.NotNull(p.ActionValue("tpgApplViewer9"));
                Assert.Null(p.ActionValue("tabPage1"));
                Assert.Null(p.ActionValue("tabHistory"));
                Assert.Null(p.ActionValue("tabPageHidden"));

                // Inspection 204 is one this user can see no tab of, so only the no-access tab and
                // its message are offered.
                HtmlPage none = Open(b, 204);
                Assert.NotNull(none.ActionValue("tabPageHidden"));
                Assert.Null(none.ActionValue("tabPage2"));
                Assert.Contains("You do not have access to any part of this inspection.", none.Text);
            }
        }

        [Fact]
        public void EditAndSaveStoresTheNewScheduledDate()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage edit = Act(b, Open(b, 203), "btEdit");
                // The date is entered month first and stored year first with seconds added, as the
                // query result shows.
                HtmlPage saved = Act(b, edit, "btSave", "ebInspSched", "12/30/2026 08:15");

                Assert.Contains("The record has been saved.", saved.Messages);
                Assert.Equal(new[] { "2026-12-30 08:15:00" }, Sql("SELECT SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 203"));
                // After a successful save the page leaves Edit, so Save is no longer offered.
                Assert.Null(saved.ActionValue("btSave"));
            }
        }

        [Fact]
        public void AnUnreadableDateIsRefusedAtItsFieldAndNothingIsSaved()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // The month is out of range, so the field converter rejects the value and names it
                // in the page text.
                HtmlPage refused = Act(b, Act(b, Open(b, 202), "btEdit"), "btSave", "ebInspSched", "31/31/2027 99:99");
                Assert.DoesNotContain("The record has been saved.", refused.Messages);
                Assert.Contains("\"31/31/2027 99:99\" is not a valid datetime.", refused.Text);
                // The stored value is still the seeded one, which shows the refusal happened
                // before any write.
                Assert.Equal(new[] { "2026-12-18 09:00:00" }, Sql("SELECT SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 202"));
            }
        }

        [Fact]
        public void SavingIsRefusedOnASuspendedLicenceAndEditWithoutTheUpdateRight()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // The refusal here comes from the licence's schedule condition, not from the date,
                // which is readable; the stored time stays unchanged.
                HtmlPage refused = Act(b, Act(b, Open(b, 204), "btEdit"), "btSave", "ebInspSched", "12/31/2026 08:15");
                Assert.Contains("The inspection cannot be scheduled: the license does not meet the schedule condition.", refused.Messages);
                Assert.Equal(new[] { "2026-12-20 15:00:00" }, Sql("SELECT SCHEDDTTM FROM APTRADEINSP WHERE APTRADEINSPKEY = 204"));
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                // Edit is refused with a message for a user without the update right, and the page
                // never reaches Edit, so Save is absent.
                HtmlPage p = Act(b, Open(b, 201), "btEdit");
                Assert.Contains("You do not have access to edit this inspection.", p.Messages);
                Assert.Null(p.ActionValue("btSave"));
            }
        }

        [Fact]
        public void NextAndPreviousStepThroughTheOpenersGridAndAreHiddenWithoutOne()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Open(b, 201);
                // Inspection 201 is the first row of the search grid, so Previous is not offered
                // on it.
                Assert.Null(p.ActionValue("btPrevious"));
                p = Act(b, p, "btNext");
                // Stepping must not raise any message; the viewer loads 202 with its own date.
                Assert.Empty(p.Messages);
                Assert.Equal("202", Value(p, "ebInspNo"));
                Assert.Equal("12/18/2026 09:00", Value(p, "ebInspSched"));
                Assert.Equal("201", Value(Act(b, p, "btPrevious"), "ebInspNo"));

                // An inspection opened from the create page's status page has no opener grid, so
                // both stepping buttons are absent.
                HtmlPage create = b.Get("CreateTradeInspection.aspx");
                HtmlPage status = b.Post(create, new Dictionary<string, string>
                {
                    { "ebLicenseNumber", "TL-9001" }, { "ebInspectionType", "FOODRE" }, { "ebAssignedTo", "PLEE" }, { "ebScheduledDateTime", "12/28/2026 10:00" }
                }, create.ActionValue("btnSave"));
                HtmlPage viewer = b.Post(status, status.ActionValue("tbOpenRecord"));
                Assert.Contains("TradeInspectionViewer.aspx", viewer.Url);
                Assert.Null(viewer.ActionValue("btNext"));
                Assert.Null(viewer.ActionValue("btPrevious"));
            }
        }

        [Fact]
        public void TheLicenceViewerOpensFromTheViewer()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage licence = Act(b, Open(b, 201), "btLicense");
                Assert.Contains("TradeLicenseViewer.aspx", licence.Url);
                // The licence viewer shows the business of the licence behind inspection 201.
                Assert.Equal("Baker Street Deli", Value(licence, "ebBusinessName"));
                // Closing the licence viewer returns to the same inspection with its menu actions
                // restored.
                HtmlPage back = Act(b, licence, "btClose");
                Assert.Equal("201", Value(back, "ebInspNo"));
                Assert.NotNull(back.ActionValue("mcInspRecordResults"));
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage p = Open(b, 201);
                Assert.Null(p.ActionValue("mcInspRecordResults"));
                // For this user the record-results menu is missing both on opening and after
                // returning from the licence viewer, so returning does not widen the rights.
                Assert.Null(Act(b, Act(b, p, "btLicense"), "btClose").ActionValue("mcInspRecordResults"));
            }
        }

        [Fact]
        public void LicenceDetailsAreAddedEditedAndDeleted()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // Inspection 205 belongs to licence 201, whose details are the ones queried below.
                HtmlPage p = Act(b, Open(b, 205), "tpgApplViewer8");
                HtmlPage popup = Act(b, p, "gridDetails$add");
                Assert.Equal(new[] { "201", "202" }, popup.GridKeys("LicenseDetailTypeGrid"));
                p = Act(b, popup, "btSelect", "LicenseDetailTypeGrid$sel", "202");
                // The new detail's key is generated, so it is read back from the table by licence
                // and type.
                string added = Sql("SELECT APTRADELICDTLKEY FROM APTRADELICDTL WHERE APTRADELICKEY = 201 AND TRADELICDTLTYPEKEY = 202")[0];
                // GridRows and GridKeys are indexed alike, so the key's position finds the added
                // row; a missing key gives an index of minus one and the lookup fails.
                Assert.Contains("Outdoor Patio", p.GridRows("gridDetails")[p.GridKeys("gridDetails").IndexOf(added)]);

                // btEditDetail opens the detail editor and btEdit with a selected key puts that
                // detail into Edit.
                HtmlPage edit = Act(b, Act(b, p, "btEditDetail"), "btEdit", "gridDetails$sel", "201");
                Assert.Equal("Seating Capacity", Value(edit, "ebDetailType"));
                edit = Act(b, edit, "btSave", "ebDetailValue", "55");
                Assert.Equal(new[] { "55" }, Sql("SELECT DETAILVALUE FROM APTRADELICDTL WHERE APTRADELICDTLKEY = 201"));
                p = Act(b, edit, "btClose");
                // The edited detail is expected as the grid's first row after closing the editor.
                Assert.Contains("55", p.GridRows("gridDetails")[0]);

                // Keys of several selected rows are joined with a newline. Detail 202 is one this
                // user may not delete, so only the added row goes, as the query returning only 202
                // shows.
                p = Act(b, p, "btDeleteDetail", "gridDetails$sel", "202\n" + added);
                Assert.DoesNotContain(added, p.GridKeys("gridDetails"));
                Assert.Equal(new[] { "202" }, Sql("SELECT APTRADELICDTLKEY FROM APTRADELICDTL WHERE APTRADELICDTLKEY IN (202, " + added + ")"));
            }
        }

        [Fact]
        public void ADuplicateLicenceDetailTypeIsNotAddedAndARefusedDeleteKeepsItsRow()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Act(b, Open(b, 205), "tpgApplViewer8");
                // Type 201 is already on the licence, so selecting it again adds no second row and
                // the count stays one.
                p = Act(b, Act(b, p, "gridDetails$add"), "btSelect", "LicenseDetailTypeGrid$sel", "201");
                Assert.Equal(new[] { "1" }, Sql("SELECT COUNT(*) FROM APTRADELICDTL WHERE APTRADELICKEY = 201 AND TRADELICDTLTYPEKEY = 201"));

                // A refused delete leaves the row both in the grid and in the table, and the
                // message names the detail type.
                p = Act(b, p, "btDeleteDetail", "gridDetails$sel", "202");
                Assert.Contains("User does not have access to delete Legacy Note License details.", p.Messages);
                Assert.Contains("202", p.GridKeys("gridDetails"));
                Assert.Single(Sql("SELECT * FROM APTRADELICDTL WHERE APTRADELICDTLKEY = 202"));

                p = Act(b, Open(b, 206), "tpgApplViewer9");
                // Inspection details follow the same rule: the delete of 204 is refused and the
                // row stays stored.
                p = Act(b, p, "btDeleteInspDetail", "gridInspectionDetails$sel", "204");
                Assert.Contains("User does not have access to delete Legacy Remark inspection details.", p.Messages);
                Assert.Single(Sql("SELECT * FROM APTRADEINSPDTL WHERE APTRADEINSPDTLKEY = 204"));
            }
        }

        [Fact]
        public void InspectionDetailsAreAddedDeletedAndShowTheirLog()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Act(b, Open(b, 206), "tpgApplViewer9");
                HtmlPage popup = Act(b, p, "gridInspectionDetails$add");
                Assert.Equal(new[] { "201", "202" }, popup.GridKeys("InspectionDetailTypeGrid"));
                // The popup's select action is not offered until a type row has been chosen with
                // button1.
                Assert.Null(popup.ActionValue("NavBarSelectButton"));
                popup = Act(b, popup, "button1", "InspectionDetailTypeGrid$sel", "202");
                p = Act(b, popup, "NavBarSelectButton", "InspectionDetailTypeGrid$sel", "202");
                string added = Sql("SELECT APTRADEINSPDTLKEY FROM APTRADEINSPDTL WHERE APTRADEINSPKEY = 206 AND APTRADEINSPDTLTYPEKEY = 202")[0];
                Assert.Contains(added, p.GridKeys("gridInspectionDetails"));
                // Deleting 204 together with the new row removes only the new one, since 204's
                // delete is refused.
                p = Act(b, p, "btDeleteInspDetail", "gridInspectionDetails$sel", "204\n" + added);
                Assert.Equal(new[] { "204" }, Sql("SELECT APTRADEINSPDTLKEY FROM APTRADEINSPDTL WHERE APTRADEINSPDTLKEY IN (204, " + added + ")"));

                // The gcKey link opens the change log of inspection detail 201; its button1
                // returns to the viewer.
                HtmlPage log = Act(b, Act(b, Open(b, 201), "tpgApplViewer9"), "gcKey|201");
                Assert.Contains("TradeInspectionDetailLog.aspx", log.Url);
                Assert.Equal("Fire Exits", Value(log, "ebDescription"));
                Assert.Equal(2, log.GridRows("gDetailsLog").Count);
                Assert.Contains("TradeInspectionViewer.aspx", Act(b, log, "button1").Url);
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage popup = Act(b, Act(b, Open(b, 201), "tpgApplViewer9"), "gridInspectionDetails$add");
                // The default user's popup lists types 201 and 202, while this user is offered
                // only 202.
                Assert.Equal(new[] { "202" }, popup.GridKeys("InspectionDetailTypeGrid"));
                HtmlPage viewOnly = Act(b, Open(b, 202), "tpgApplViewer9");
                // On inspection 202 this user sees the grid but has no add or delete actions.
                Assert.True(viewOnly.HasGrid("gridInspectionDetails"));
                Assert.Null(viewOnly.ActionValue("gridInspectionDetails$add"));
                Assert.Null(viewOnly.ActionValue("btDeleteInspDetail"));
            }
        }

        [Fact]
        public void HistoryListsTheLicencesInspectionsAndRecordsResultsOfTheSelectedOnes()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage p = Act(b, Open(b, 201), "tabHistory");
                Assert.Contains("202", p.GridKeys("historyGrid"));
                // Recording results without a selection only returns the message.
                Assert.Contains(NoSelection, Act(b, p, "btRecordResult").Messages);

                HtmlPage recorded = Act(b, p, "btRecordResult", "historyGrid$sel", "202");
                Assert.DoesNotContain(NoSelection, recorded.Messages);
                // With a row selected the selection check passes; the test then accepts either a
                // message that the applet is missing or navigation away from the viewer.
                Assert.True(recorded.Contains("No applet Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet") || !recorded.Url.Contains("TradeInspectionViewer.aspx"));
            }
        }

        [Fact]
        public void TheLicencesMilestoneHidesOrLocksInfoTabFieldsAndNextPreviousFollowIt()
        {
            // Fields of the License tab; Where keeps this order, so each expected array must list
            // fields in the same order.
            string[] fields = { "ebWorkType", "ebOccupancyType", "ebNoOfPlans", "ebNoOfPages", "ebDeclaredValuation", "ebCalculatedValuation" };
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage s = b.Get(Search);
                s = b.Post(s, new Dictionary<string, string> { { "ebApNumber", "TL-70" } }, s.ActionValue("button1"));
                HtmlPage p = Act(b, b.Post(s, s.ActionValue("gcInspApplKey|701")), "tabPage2");
                // A non-null FieldName means the field is shown; for inspection 701 the work type
                // and plan count are hidden.
                Assert.Equal(new[] { "ebOccupancyType", "ebNoOfPages", "ebDeclaredValuation", "ebCalculatedValuation" }, fields.Where(f => p.FieldName(f) != null));
                HtmlPage edit = Act(b, p, "btEdit");
                // In Edit a non-null Field means the field can be changed, so only two of the four
                // shown fields are editable and the rest stay locked.
                Assert.Equal(new[] { "ebOccupancyType", "ebNoOfPages" }, fields.Where(f => edit.Field(f) != null));

                p = Act(b, edit, "btNext");
                Assert.Equal("702", Value(p, "ebInspNo"));
                // Next reloads the field rules for 702, which shows all six; the following
                // inspection shows a different set, and Previous restores 702's.
                Assert.Equal(fields, fields.Where(f => p.FieldName(f) != null));
                p = Act(b, p, "btNext");
                Assert.Equal(new[] { "ebWorkType", "ebNoOfPlans", "ebDeclaredValuation" }, fields.Where(f => p.FieldName(f) != null));
                p = Act(b, p, "btPrevious");
                Assert.Equal(fields, fields.Where(f => p.FieldName(f) != null));
            }
        }

        /// <summary>Searches the licence and opens its inspection on the License tab in Edit.</summary>
        private static HtmlPage EditLicenceTab(Browser b, string licence, int key)
        {
            // Like Open, but for any licence text, then it moves to the License tab and enters
            // Edit.
            HtmlPage s = b.Get(Search);
            s = b.Post(s, new Dictionary<string, string> { { "ebApNumber", licence } }, s.ActionValue("button1"));
            return Act(b, Act(b, b.Post(s, s.ActionValue("gcInspApplKey|" + key)), "tabPage2"), "btEdit");
        }

        [Fact]
        public void SaveStoresTheLicenceValuesChangedOnTheLicenceTabAndKeepsTheReadOnlyOnes()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage edit = EditLicenceTab(b, "TL-7001", 701);
                // The licence type cannot be changed in Edit.
                Assert.Null(edit.Field("ebLicenseType"));
                HtmlPage saved = b.Post(edit, new Dictionary<string, string> { { "ebApplicationName", "Tidy Plumbing & Heating" }, { "ebNoOfPages", "7" } }, edit.ActionValue("btSave"));
                Assert.Null(saved.ActionValue("btSave"));
                // The query joins the values with a bar: the name and page count changed, while
                // the declared value and licence number are still the stored ones.
                Assert.Equal(new[] { "Tidy Plumbing & Heating|7|250000.0|TL-7001" },
                    Sql("SELECT BUSINESSNAME || '|' || NOOFPAGES || '|' || DECLAREDVAL || '|' || LICENSENO FROM APTRADELIC WHERE APTRADELICKEY = 701"));
            }
        }

        [Fact]
        public void AnUnreadableWholeNumberIsRefusedAtItsFieldAndANumberIsStored()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage refused = Act(b, EditLicenceTab(b, "TL-7002", 702), "btSave", "ebNoOfPlans", "abc");
                Assert.DoesNotContain("The record has been saved.", refused.Messages);
                // The whole-number converter rejects the text and names it, and the stored count
                // stays at its seeded value.
                Assert.Contains("\"abc\" is not a valid int32.", refused.Text);
                Assert.Equal(new[] { "2" }, Sql("SELECT NOOFPLANS FROM APTRADELIC WHERE APTRADELICKEY = 702"));
                // The refused page is still in Edit, so Save can be posted again from it with a
                // readable number.
                Act(b, refused, "btSave", "ebNoOfPlans", "5");
                Assert.Equal(new[] { "5" }, Sql("SELECT NOOFPLANS FROM APTRADELIC WHERE APTRADELICKEY = 702"));
            }
        }

        [Fact]
        public void CancelLeavesEditWithAnUnreadableValueAndShowsTheStoredOne()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // Cancel posts the unreadable value but leaves Edit without converting it, so no
                // error text appears.
                HtmlPage cancelled = Act(b, EditLicenceTab(b, "TL-7002", 702), "btCancel", "ebDeclaredValuation", "4x");
                Assert.Null(cancelled.ActionValue("btSave"));
                Assert.DoesNotContain("is not a valid", cancelled.Text);
                // The field shows the stored value without the decimal part that the table query
                // returns.
                Assert.Equal("40000", Value(cancelled, "ebDeclaredValuation"));
                Assert.Equal(new[] { "40000.0" }, Sql("SELECT DECLAREDVAL FROM APTRADELIC WHERE APTRADELICKEY = 702"));
            }
        }
    }
}
