/*
 * Covers recording inspection results: the search of inspections awaiting a result, the
 * single-inspection page, the group page for several inspections, and the re-inspection,
 * compliance, violation and result-code dialogs they open. Most steps go through Act, which posts
 * a page with name/value pairs and a named action, so each test reads as a chain of Act calls on
 * the page the previous one returned. Open selects keys in the search grid and posts button2,
 * landing on the single page for one key and on the group page for several; Viewer reaches an
 * inspection through the inspection search and viewer instead. Row, Status and Count read the
 * database directly, so every step is checked against stored values as well as the rendered page.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>Record inspection results: the search of inspections awaiting results, one inspection, a group, the result code popup.</summary>
    [Collection("app")]
    public class RecordResultTests
    {
        /// <summary>
        /// Applet URL of the awaiting-results search; Open and several tests start from it.
        /// </summary>
        private const string Search = "View.aspx?applet=Welririx.CDR.TradeLicense.TradeInspectionRecordResultSearchApplet";
        private readonly AppFixture m_app;
        public RecordResultTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// Returns one inspection's columns joined by '|', RESULTCODE by default; a missing row
        /// also gives '', so '' can mean either no row or an empty result.
        /// </summary>
        private string Row(string key, string cols = "RESULTCODE") { return m_app.Sql("SELECT " + cols + " FROM APTRADEINSP WHERE APTRADEINSPKEY = " + key).FirstOrDefault() ?? ""; }
        /// <summary>
        /// Reads the inspection number the record-result page shows from the value attribute of the
        /// ebInspectionNo input; no match gives ''.
        /// </summary>
        private static string Shown(HtmlPage page) { return System.Text.RegularExpressions.Regex.Match(page.Html, @"ebInspectionNo""[^>]*value=""(\d+)""").Groups[1].Value; }
        /// <summary>
        /// Status of one violation by key; indexing [0] throws when the key has no row.
        /// </summary>
        private string Status(string cv) { return m_app.Sql("SELECT CVSTATUS FROM APTRADEINSPCV WHERE APTRADEINSPCVKEY = " + cv)[0]; }
        private int Count(string where) { return int.Parse(m_app.Sql("SELECT COUNT(*) FROM APTRADEINSP WHERE " + where)[0]); }

        /// <summary>Opens the inspections from the search: one on the record-result page, several on the group page.</summary>
        private static HtmlPage Open(Browser b, params string[] keys)
        {
            HtmlPage search = b.Get(Search);
            // Several keys are joined with a newline, the way a multi-row grid selection is posted
            // as one field value.
            return b.Post(search, new Dictionary<string, string> { { "gTradeInspections$sel", string.Join("\n", keys) } }, search.ActionValue("button2"));
        }

        /// <summary>Opens the inspection of the licence in the viewer, from the inspection search.</summary>
        private static HtmlPage Viewer(Browser b, string licence, string key)
        {
            // The inner Act searches by licence number with button1; the outer follows the grid
            // link for the inspection key.
            return Act(b, Act(b, b.Get("View.aspx?applet=Welririx.CDR.TradeLicense.SearchTradeInspectionsApplet"), "button1", "ebApNumber", licence), "gcInspApplKey|" + key);
        }

        private static HtmlPage Act(Browser b, HtmlPage page, string action, params string[] fields)
        {
            var d = new Dictionary<string, string>();
            // Fields come in name, value pairs: Act(b, p, "btnOk", "gdSearch$sel", "TL-4003")
            // posts gdSearch$sel=TL-4003, and an odd count throws on the missing value. A null
            // value is passed through unchanged, as the ckEffectiveOnly searches below use.
            for (int i = 0; i < fields.Length; i += 2) d[fields[i]] = fields[i + 1];
            return b.Post(page, d, page.ActionValue(action));
        }

        [Fact]
        public void SearchListsTheUsersInspectionsAwaitingResultsAndOpensThem()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = b.Get(Search);
                Assert.Contains("424", page.GridKeys("gTradeInspections"));
                // Column 6 of every row is the session user, so the default grid holds only that
                // user's inspections.
                Assert.All(page.GridRows("gTradeInspections"), r => Assert.Equal("JSMITH", r[6]));
                // Inspection 420 is left out of this user's grid.
                Assert.DoesNotContain("420", page.GridKeys("gTradeInspections"));

                HtmlPage lookup = Act(b, page, "ebLicenseNumber");
                // The licence lookup writes TL-4003 into the filter, and the search that follows
                // narrows column 2 of every row to that licence.
                page = Act(b, lookup, "btnOk", "gdSearch$sel", "TL-4003");
                Assert.Equal("TL-4003", page.Field("ebLicenseNumber"));
                page = Act(b, page, "button1");
                Assert.All(page.GridRows("gTradeInspections"), r => Assert.Equal("TL-4003", r[2]));

                // button2 with nothing selected stays on the search with a message.
                Assert.Contains("No inspections are selected in the grid.", Act(b, page, "button2").Messages);
                Assert.Contains("TradeInspectionRecordResult.aspx", Open(b, "424").Url);
                Assert.Contains("TradeInspectionRecordResultGroup.aspx", Open(b, "424", "425").Url);
            }
        }

        [Fact]
        public void RecordingOneResultChecksTheCodeAndTheInspectorThenSaves()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = Open(b, "410");
                // Both refusals post from the same loaded page: CANC is refused as a result code,
                // and the given inspector is refused.
                Assert.Contains("Invalid Inspection Result", Act(b, page, "btnAssignInspection", "ebInspectionResult", "CANC").Messages);
                Assert.Contains("Invalid Inspector", Act(b, page, "btnAssignInspection", "ebInspectionResult", "PASS", "ebInspBy", "KDOE").Messages);
                // '' confirms neither refusal wrote a result.
                Assert.Equal("", Row("410"));

                page = Act(b, page, "btnAssignInspection", "ebInspectionResult", "PASS", "ebInspBy", "JSMITH");
                Assert.Contains("The inspection result has been recorded.", page.Messages);
                // The result time comes back as 1 from IS NOT NULL, so the save stamps it;
                // inspector and recorder are both the session user here.
                Assert.Equal("PASS|JSMITH|JSMITH|1", Row("410", "RESULTCODE, INSPECTEDBY, RESULTBY, RESULTDTTM IS NOT NULL"));
            }
        }

        [Fact]
        public void TheResultCodeLookupListsTheCodesOfTheType()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage codes = Act(b, Open(b, "424"), "ebInspectionResult");
                Assert.Contains("CANC", codes.GridKeys("gdSearch"));
                HtmlPage page = Act(b, codes, "btnOk", "gdSearch$sel", "REINSP");
                Assert.Equal("REINSP", page.Field("ebInspectionResult"));
                // Choosing a code in the lookup only fills the field; the stored result stays
                // empty until the page is saved.
                Assert.Equal("", Row("424"));
            }
        }

        [Fact]
        public void NextAndPreviousStepThroughTheSearchGrid()
        {
            using (Browser b = m_app.NewBrowser())
            {
                List<string> keys = b.Get(Search).GridKeys("gTradeInspections");
                HtmlPage page = Open(b, keys[0]);
                // On the record-result page button2 moves to the next key in the search grid's
                // order and button1 moves back, e.g. keys[0] to keys[1] and back.
                page = Act(b, page, "button2");
                Assert.Equal(keys[1], Shown(page));
                Assert.Equal(keys[0], Shown(Act(b, page, "button1")));
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage search = Act(b, b.Get(Search), "button1", "ebLicenseNumber", "TL-4001");
                // For licence TL-4001 the second user's search lists 421 and 604.
                Assert.Equal(new[] { "421", "604" }, search.GridKeys("gTradeInspections"));
                HtmlPage page = Act(b, search, "button2", "gTradeInspections$sel", "421");
                // The page opens for 421 but without the record action.
                Assert.Null(page.ActionValue("btnAssignInspection"));
                page = Act(b, page, "button2");
                Assert.Equal("604", Shown(page));
                Assert.Null(page.ActionValue("btnAssignInspection"));
                // Stepping on to 604 keeps the per-inspection rights: neither record nor
                // save-and-close is offered.
                Assert.Null(page.ActionValue("btnSaveClose"));
            }
        }

        [Fact]
        public void TheRecordResultPageDeletesOnlyTheDetailsTheUserMayDelete()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // From the viewer, mcInspRecordResults opens the record-result page and
                // tpgApplViewer8 its licence-details tab.
                HtmlPage p = Act(b, Act(b, Viewer(b, "TL-9001", "206"), "mcInspRecordResults"), "tpgApplViewer8");
                // A detail of type 202 is added so the delete below can select one deletable
                // detail next to the existing detail 202.
                p = Act(b, Act(b, p, "gridDetails$add"), "btSelect", "LicenseDetailTypeGrid$sel", "202");
                string added = m_app.Sql("SELECT APTRADELICDTLKEY FROM APTRADELICDTL WHERE APTRADELICKEY = 201 AND TRADELICDTLTYPEKEY = 202")[0];
                p = Act(b, p, "btDeleteDetail", "gridDetails$sel", "202\n" + added);
                // The delete removes what it may and names the detail type it refused.
                Assert.Contains("User does not have access to delete Legacy Note License details.", p.Messages);
                // Only 202 is still found, so the added detail was deleted while 202 was kept.
                Assert.Equal(new[] { "202" }, m_app.Sql("SELECT APTRADELICDTLKEY FROM APTRADELICDTL WHERE APTRADELICDTLKEY IN (202, " + added + ")"));

                HtmlPage popup = Act(b, Act(b, p, "tpgApplViewer9"), "gridInspectionDetails$add");
                // The detail type is picked in the popup with button1 and confirmed with
                // NavBarSelectButton before the new inspection detail exists.
                p = Act(b, Act(b, popup, "button1", "InspectionDetailTypeGrid$sel", "202"), "NavBarSelectButton", "InspectionDetailTypeGrid$sel", "202");
                added = m_app.Sql("SELECT APTRADEINSPDTLKEY FROM APTRADEINSPDTL WHERE APTRADEINSPKEY = 206 AND APTRADEINSPDTLTYPEKEY = 202")[0];
                p = Act(b, p, "btDeleteInspDetail", "gridInspectionDetails$sel", "204\n" + added);
                Assert.Contains("User does not have access to delete Legacy Remark inspection details.", p.Messages);
                // The same split holds for inspection details: 204 stays, the added one is gone.
                Assert.Equal(new[] { "204" }, m_app.Sql("SELECT APTRADEINSPDTLKEY FROM APTRADEINSPDTL WHERE APTRADEINSPDTLKEY IN (204, " + added + ")"));
            }
        }

        [Fact]
        public void AReInspectResultSavesBothOnOkAndNeitherOnCancel()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // Counted first so the check below does not depend on rows other tests left for
                // licence 401.
                int before = Count("APTRADELICKEY = 401");
                // REINSP opens the re-inspection dialog before anything is stored.
                HtmlPage dialog = Act(b, Open(b, "412"), "btnAssignInspection", "ebInspectionResult", "REINSP");
                Assert.Contains("TradeReInspection.aspx", dialog.Url);
                Act(b, dialog, "btnCancel");
                Assert.Equal("", Row("412"));
                // Cancel in the dialog drops both the result and the follow-up inspection.
                Assert.Equal(before, Count("APTRADELICKEY = 401"));

                dialog = Act(b, Open(b, "411"), "btnAssignInspection", "ebInspectionResult", "REINSP");
                // The dialog proposes the inspection's current assignee.
                Assert.Equal("JSMITH", dialog.Field("EBAssignedTo"));
                Act(b, dialog, "btnOk", "EBScheduledDateTime", "01/10/2027 09:00", "EBAssignedTo", "MJONES");
                // The assignee posted in the dialog goes to the follow-up only; 411 keeps its own.
                Assert.Equal("REINSP|JSMITH", Row("411", "RESULTCODE, ASSIGNEDTO"));
                // The follow-up is written for licence key 400 with type key 3, the dialog's
                // schedule and assignee, and an empty result.
                Assert.Equal(1, Count("APTRADELICKEY = 400 AND APTRADEINSPTYPEKEY = 3 AND ASSIGNEDTO = 'MJONES' AND SCHEDDTTM = '2027-01-10 09:00:00' AND RESULTCODE = ''"));
            }
        }

        [Fact]
        public void AComplianceResultClosesTheOpenViolations()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage dialog = Act(b, Open(b, "413"), "btnAssignInspection", "ebInspectionResult", "PASS");
                // PASS on this inspection opens the compliance dialog for its open violations.
                Assert.Contains("TradeComplianceInfo.aspx", dialog.Url);
                Act(b, dialog, "btnOk", "EBViolationStatus", "CORR", "EBStatusDateTime", "12/12/2026 10:00");
                Assert.Equal("PASS", Row("413"));
                // OK sets every violation of 413 to the posted status and time.
                Assert.Equal(new[] { "CORR|2026-12-12 10:00:00", "CORR|2026-12-12 10:00:00" }, m_app.Sql("SELECT CVSTATUS, STATUSDTTM FROM APTRADEINSPCV WHERE APTRADEINSPKEY = 413"));

                HtmlPage back = Act(b, Open(b, "414"), "btnSaveClose", "ebInspectionResult", "CLOSE");
                // CLOSE saved with btnSaveClose needs no dialog and returns to the search, where
                // 414 no longer awaits a result.
                Assert.DoesNotContain("414", back.GridKeys("gTradeInspections"));
                Assert.Equal("CLOSE", Row("414"));
                // Its violation 402 is set to CLOSED without a status being posted.
                Assert.Equal("CLOSED", Status("402"));

                int before = Count("APTRADELICKEY = 402");
                dialog = Act(b, Open(b, "415"), "btnAssignInspection", "ebInspectionResult", "PCOMP");
                // PCOMP opens the dialog that sets violation status and schedules a re-inspection
                // together.
                Assert.Contains("TradeComplianceInfoReInspection.aspx", dialog.Url);
                Act(b, dialog, "btnOk", "EBViolationStatus", "CORR", "EBScheduledDateTime", "01/11/2027 10:00");
                Assert.Equal("PCOMP", Row("415"));
                Assert.Equal("CORR", Status("403"));
                // One row is added for licence 402, the follow-up.
                Assert.Equal(before + 1, Count("APTRADELICKEY = 402"));
            }
        }

        [Fact]
        public void AGroupResultNamesTheInspectionsRefusedByCodeOrRights()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage back = Act(b, Open(b, "416", "417"), "nbSave", "ebInspResult", "CANC");
                // The group save records what it can: 417 takes CANC, while 416 is refused and
                // named in the message.
                Assert.Contains(back.Messages, m => m.StartsWith("Result CANC is not allowed for inspections") && m.Contains("416"));
                Assert.Equal("", Row("416"));
                Assert.Equal("CANC|JSMITH", Row("417", "RESULTCODE, RESULTBY"));
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                HtmlPage back = Act(b, Open(b, "420", "421"), "nbSave", "ebInspResult", "PASS");
                // Rights are checked per inspection: 420 is recorded for the second user and 421
                // is refused and named.
                Assert.Contains("You may not record results for inspections 421.", back.Messages);
                Assert.Equal("PASS|KDOE", Row("420", "RESULTCODE, RESULTBY"));
                Assert.Equal("", Row("421"));
            }
        }

        [Fact]
        public void AGroupResultWithDialogsClosesViolationsAndSchedulesReInspections()
        {
            using (Browser b = m_app.NewBrowser())
            {
                int before = Count("1 = 1");
                HtmlPage group = Open(b, "418", "419");
                // The group page lists the open violations of the selected inspections, here only
                // 404.
                Assert.Equal(new[] { "404" }, group.GridKeys("gInspCodeViols"));
                HtmlPage dialog = Act(b, group, "nbSave", "ebInspResult", "PCOMP");
                Assert.Contains("TradeComplianceInfoReInspection.aspx", dialog.Url);
                // One dialog covers the whole group.
                Act(b, dialog, "btnOk", "EBViolationStatus", "CORR", "EBScheduledDateTime", "01/12/2027 10:00", "EBAssignedTo", "PLEE");
                Assert.Equal("PCOMP", Row("418"));
                Assert.Equal("PCOMP", Row("419"));
                Assert.Equal("CORR", Status("404"));
                // Two rows are added, one re-inspection per inspection, both with the dialog's
                // schedule and assignee and marked as assigned.
                Assert.Equal(before + 2, Count("1 = 1"));
                Assert.Equal(2, Count("SCHEDDTTM = '2027-01-12 10:00:00' AND ASSIGNEDTO = 'PLEE' AND ISASSIGNED = 1"));
            }
        }

        [Fact]
        public void TheResultCodePopupSearchesSelectsAndRefusesToDeleteACodeInUse()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage group = Open(b, "424", "425");
                HtmlPage popup = Act(b, group, "ebInspResult");
                // The comparison ignores UNUSED, which is deleted below; the other codes must
                // appear in this order.
                Assert.Equal(new[] { "PASS", "FAIL", "PART", "REINSP", "PCOMP" }, popup.GridKeys("gInspResult").Where(k => k != "UNUSED"));
                // With ckEffectiveOnly posted as null, the search also lists OLDPASS, which the
                // default list leaves out.
                Assert.Contains("OLDPASS", Act(b, popup, "btnSearch", "ckEffectiveOnly", null).GridKeys("gInspResult"));
                popup = Act(b, popup, "btnSearch", "ebResultCode", "PA");
                // The code filter PA narrows the grid to PASS and PART.
                Assert.Equal(new[] { "PASS", "PART" }, popup.GridKeys("gInspResult"));
                popup = Act(b, popup, "btnClear");
                Assert.Equal("", popup.Field("ebResultCode"));
                // Search again after the clear so the grid is back to its full list before the
                // deletes.
                popup = Act(b, popup, "btnSearch");

                popup = Act(b, popup, "gInspResult$delete", "gInspResult$sel", "PASS");
                // A code in use is refused, and its INSPRESULT row stays, as counted below.
                Assert.Contains("The result code cannot be deleted because it is currently in use.", popup.Messages);
                popup = Act(b, popup, "gInspResult$delete", "gInspResult$sel", "UNUSED");
                // An unused code is removed from both the grid and the table.
                Assert.DoesNotContain("UNUSED", popup.GridKeys("gInspResult"));
                Assert.Equal("0", m_app.Sql("SELECT COUNT(*) FROM INSPRESULT WHERE RESULTCODE IN ('UNUSED')")[0]);
                Assert.Equal("1", m_app.Sql("SELECT COUNT(*) FROM INSPRESULT WHERE RESULTCODE IN ('PASS')")[0]);

                group = Act(b, popup, "btnSelect", "gInspResult$sel", "FAIL");
                // btnSelect returns to the group page with the chosen code in its result field.
                Assert.Equal("FAIL", group.Field("ebInspResult"));
                // btnClose leaves the popup back to the group page without choosing.
                Assert.Contains("TradeInspectionRecordResultGroup.aspx", Act(b, Act(b, group, "ebInspResult"), "btnClose").Url);
            }
        }
        [Fact]
        public void GroupViolationsAreAddedChangedAndGivenAStatusThenSavedOnEachInspection()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage group = Open(b, "422", "423");
                Assert.Equal(new[] { "405" }, group.GridKeys("gInspCodeViols"));
                // The new violation goes into gNewCodeViols on the page; its rows per inspection
                // are only checked after nbSave.
                group = Act(b, Act(b, group, "gNewCodeViols$add"), "btnSave", "ebCodeViolation", "FC-4-602", "ebLocation", "Door", "HTMLComments2", "Loose hinge");
                string key = group.GridKeys("gNewCodeViols").Single();
                HtmlPage edit = Act(b, group, "gNewCodeViols$edit", "gNewCodeViols$sel", key);
                Assert.Equal("Door", edit.Field("ebLocation"));
                group = Act(b, edit, "btnClose");
                // Closing the edit dialog without saving returns to the group with no message.
                Assert.Empty(group.Messages);
                group = Act(b, Act(b, group, "gNewCodeViols$edit", "gNewCodeViols$sel", key), "btnSave", "ebLocation", "Back door");
                // Column 2 of the listed row holds the location.
                Assert.Equal("Back door", group.GridRows("gNewCodeViols")[0][2]);

                // lblUpdateStatus needs a selected row of gInspCodeViols, else it answers with a
                // message.
                Assert.Contains("Select an inspection first.", Act(b, group, "lblUpdateStatus").Messages);
                group = Act(b, Act(b, group, "lblUpdateStatus", "gInspCodeViols$sel", "405"), "btnSave", "ebStatus", "CORR", "ebCVComments", "Fixed");
                Assert.Equal("CORR", Status("405"));
                // Once its status is set, 405 leaves the open-violations grid.
                Assert.Empty(group.GridKeys("gInspCodeViols"));

                Act(b, group, "nbSave", "ebInspResult", "CANC");
                Assert.Equal("CANC", Row("422"));
                // Saving the group writes the one new violation to each inspection, with the
                // edited location and the comment.
                Assert.Equal(new[] { "422|Back door|Loose hinge", "423|Back door|Loose hinge" },
                    m_app.Sql("SELECT APTRADEINSPKEY, LOCATION, COMMENTS FROM APTRADEINSPCV WHERE APTRADEINSPKEY IN (422, 423) AND APTRADEINSPCVKEY <> 405 ORDER BY APTRADEINSPKEY"));
            }
        }

        [Fact]
        public void TheViewerOpensTheRecordResultPages()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // A lambda so each check starts from a freshly opened viewer page.
                System.Func<HtmlPage> viewer = () => Viewer(b, "TL-4001", "424");
                Assert.Equal("424", Shown(Act(b, viewer(), "mcInspRecordResults")));
                // From the history tab one selected row opens the single record-result page for
                // it.
                Assert.Equal("424", Shown(Act(b, Act(b, viewer(), "tabHistory"), "btRecordResult", "historyGrid$sel", "424")));
                // Two selected rows open the group page instead.
                Assert.Contains("TradeInspectionRecordResultGroup.aspx", Act(b, Act(b, viewer(), "tabHistory"), "btRecordResult", "historyGrid$sel", "416\n424").Url);
            }
        }

        [Fact]
        public void AViolationAddedOnTheGroupPageKeepsTheCodeChosenInItsLookup()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage lookup = Act(b, Act(b, Open(b, "600", "601"), "gNewCodeViols$add"), "ebCodeViolation");
                // The lookup's codes are compared sorted, so the grid's own order does not matter.
                Assert.Equal(new[] { "FC-3-501", "FC-4-601", "FC-6-501" }, lookup.GridKeys("gdSearch").OrderBy(k => k));
                HtmlPage dialog = Act(b, lookup, "btnOk", "gdSearch$sel", "FC-4-601");
                Assert.Equal("FC-4-601", dialog.Field("ebCodeViolation"));
                Act(b, Act(b, dialog, "btnSave"), "nbSave", "ebInspResult", "FAIL");
                // The code chosen in the lookup is stored as violation key 301 on both
                // inspections.
                Assert.Equal(new[] { "600|301", "601|301" }, m_app.Sql("SELECT APTRADEINSPKEY, CODEVIOLKEY FROM APTRADEINSPCV WHERE APTRADEINSPKEY IN (600, 601) ORDER BY 1"));
            }
        }

        [Fact]
        public void AGroupComplianceWithAnAutomaticStatusClosesTheViolationsOfTheInspectionsRecorded()
        {
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                Act(b, Open(b, "602", "603", "604"), "nbSave", "ebInspResult", "CLOSE");
                // 602 and 603 take CLOSE while 604 stays without a result.
                Assert.Equal("CLOSE|CLOSE|", string.Join("|", Row("602"), Row("603"), Row("604")));
                // The violations of recorded inspections are closed with a status time; 602, on
                // the unrecorded inspection, keeps a blank status and no time.
                Assert.Equal(new[] { "600|CLOSED|1", "601|CLOSED|1", "602| |0" },
                    m_app.Sql("SELECT APTRADEINSPCVKEY, CVSTATUS, STATUSDTTM IS NOT NULL FROM APTRADEINSPCV WHERE APTRADEINSPCVKEY IN (600, 601, 602) ORDER BY 1"));
            }
        }

        [Fact]
        public void TheResultCodePopupKeepsItsListAfterADelete()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage popup = Act(b, Open(b, "605", "606"), "ebInspResult");
                List<string> before = popup.GridKeys("gInspResult");
                Assert.Contains("SPARE", before);
                popup = Act(b, popup, "gInspResult$delete", "gInspResult$sel", "SPARE");
                // After deleting SPARE the grid lists the earlier codes minus SPARE in the same
                // order, so a delete does not reset the list.
                Assert.Equal(before.Where(k => k != "SPARE"), popup.GridKeys("gInspResult"));

                popup = Act(b, Act(b, popup, "btnSearch", "ckEffectiveOnly", null), "gInspResult$delete", "gInspResult$sel", "OLDPASS\nPASS");
                Assert.Contains("The result code cannot be deleted because it is currently in use.", popup.Messages);
                // Deleting two codes in use is refused, and both rows stay.
                Assert.Equal("2", m_app.Sql("SELECT COUNT(*) FROM INSPRESULT WHERE RESULTCODE IN ('OLDPASS', 'PASS')")[0]);
            }
        }

        [Fact]
        public void AViolationAddedInTheViewerWithNoStatusIsOpen()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage tab = Act(b, Viewer(b, "TL-9900", "900"), "tabPage5");
                // The violation is added with a code only, no status posted.
                Act(b, Act(b, tab, "gInspCodeViols$add"), "btnSave", "gdSearch$sel", "302");
                string key = m_app.Sql("SELECT APTRADEINSPCVKEY FROM APTRADEINSPCV WHERE APTRADEINSPKEY = 900")[0];
                // It counts as open: the group page lists it as the only open violation of 900 and
                // 901.
                Assert.Equal(new[] { key }, Open(b, "900", "901").GridKeys("gInspCodeViols"));
                Act(b, Open(b, "900"), "btnSaveClose", "ebInspectionResult", "CLOSE");
                // A CLOSE result on 900 then closes it.
                Assert.Equal("CLOSED", Status(key));
            }
        }

        [Fact]
        public void TheGroupPageListsTheOpenViolationsThatItSaved()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // One new violation, saved by the group with CANC, gives one row for each of 902
                // and 903.
                Act(b, Act(b, Act(b, Open(b, "902", "903"), "gNewCodeViols$add"), "btnSave", "ebCodeViolation", "FC-4-602"), "nbSave", "ebInspResult", "CANC");
                HtmlPage group = Act(b, Act(b, Viewer(b, "TL-9900", "902"), "tabHistory"), "btRecordResult", "historyGrid$sel", "902\n903");
                List<string> listed = group.GridKeys("gInspCodeViols");
                Assert.Equal(2, listed.Count);
                // Reopening the group from the viewer's history lists exactly those saved rows.
                Assert.Equal(m_app.Sql("SELECT APTRADEINSPCVKEY FROM APTRADEINSPCV WHERE APTRADEINSPKEY IN (902, 903) ORDER BY 1"), listed.OrderBy(k => k));
            }
        }

        [Fact]
        public void TheGroupPageRefusesABlankOrUnknownViolationCode()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage dialog = Act(b, Open(b, "904", "905"), "gNewCodeViols$add");
                // An unknown code and a blank code get the same message, and the dialog stays open
                // for another try.
                Assert.Contains("Select the violated code in the list.", Act(b, dialog, "btnSave", "ebCodeViolation", "XX-999").Messages);
                Assert.Contains("Select the violated code in the list.", Act(b, dialog, "btnSave").Messages);
                Act(b, Act(b, dialog, "btnSave", "ebCodeViolation", "FC-4-602"), "nbSave", "ebInspResult", "CANC");
                // FC-4-602 is accepted and stored as violation key 600 on each inspection.
                Assert.Equal(new[] { "904|600", "905|600" }, m_app.Sql("SELECT APTRADEINSPKEY, CODEVIOLKEY FROM APTRADEINSPCV WHERE APTRADEINSPKEY IN (904, 905) ORDER BY 1"));
            }
        }

        [Fact]
        public void TheGroupResultLookupStartsFromTheResultField()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // The result field is posted with the text RE along with its own lookup action, so
                // the popup opens with that text already in its code filter.
                HtmlPage popup = Act(b, Open(b, "906", "907"), "ebInspResult", "ebInspResult", "RE", "ebInspResultDate", "2027-03-01 08:00");
                Assert.Equal("RE", popup.Field("ebResultCode"));
                // With the filter RE the popup lists only REINSP.
                Assert.Equal(new[] { "REINSP" }, popup.GridKeys("gInspResult"));
            }
        }
    }
}
