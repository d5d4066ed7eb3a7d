/*
 * Exercises CreateTradeInspection.aspx end to end: the form is fetched, posted with field values
 * and a button, and the test checks the page that comes back, its messages and the APTRADEINSP
 * rows behind it. A saved inspection leads to TradeLicenseStatus.aspx with a confirmation naming
 * the new key. Results that call for a follow-up send the user through TradeReInspection.aspx
 * first, and nothing is written until that dialog is confirmed. Refusals keep the user on the
 * create page, and the tests prove nothing was written by comparing Count before and after.
 */
using System.Collections.Generic;
using Xunit;

namespace TradeLicense.Tests
{
    /// <summary>Create a trade licence inspection, through CreateTradeInspection.aspx and its dialogs.</summary>
    [Collection("app")]
    public class CreateInspectionTests
    {
        /// <summary>
        /// Shared fixture for the 'app' collection, giving sessions and SQL access to the same
        /// database.
        /// </summary>
        private readonly AppFixture m_app;
        public CreateInspectionTests(AppFixture app) { m_app = app; }

        /// <summary>
        /// Counts inspection rows matching a raw SQL condition; '1 = 1' counts the whole table.
        /// </summary>
        private int Count(string where) { return int.Parse(m_app.Sql("SELECT COUNT(*) FROM APTRADEINSP WHERE " + where)[0]); }

        private static HtmlPage Save(Browser b, Dictionary<string, string> fields)
        {
            // Each save starts from a freshly fetched empty form, so values from earlier posts in
            // the session do not carry over.
            HtmlPage page = b.Get("CreateTradeInspection.aspx");
            return b.Post(page, fields, page.ActionValue("btnSave"));
        }

        [Fact]
        public void SavingTheFormCreatesTheInspection()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage done = Save(b, new Dictionary<string, string>
                {
                    { "ebLicenseNumber", "TL-2002" }, { "ebInspectionType", "CONS" }, { "ebAssignedTo", "PLEE" },
                    { "ebScheduledDateTime", "12/21/2026 10:00" }, { "ebLocation", "North gate" }, { "ebInspHrs", "2.5" },
                    { "ebInspectionResult", "PASS" }
                });

                Assert.Contains("TradeLicenseStatus.aspx", done.Url);
                // The new key is parsed from the digits after '#' in the confirmation text.
                string key = System.Text.RegularExpressions.Regex.Match(done.Text, @"Successfully created Inspection #(\d+)").Groups[1].Value;
                // Codes on the form are stored as keys, licence TL-2002 as 14 and type CONS as 4;
                // naming an assignee sets ISASSIGNED to 1, and RESULTBY is the session user rather
                // than the assignee.
                Assert.Equal(new[] { "14|4|PLEE|2026-12-21 10:00:00|North gate|2.5|1|PASS|JSMITH" },
                    m_app.Sql("SELECT APTRADELICKEY, APTRADEINSPTYPEKEY, ASSIGNEDTO, SCHEDDTTM, LOCATION, INSPHRS, ISASSIGNED, RESULTCODE, RESULTBY FROM APTRADEINSP WHERE APTRADEINSPKEY = " + key));
                Assert.Equal(new[] { "ACTIVE" }, m_app.Sql("SELECT TRADELICSTATUS FROM APTRADELIC WHERE LICENSENO = 'TL-2002'"));
            }
        }

        [Fact]
        public void AResultThatAsksForAFollowUpSavesTheReInspectionToo()
        {
            using (Browser b = m_app.NewBrowser())
            {
                // Counted before the save so the checks below do not depend on rows other tests
                // left for licence 15.
                int before = Count("APTRADELICKEY = 15");
                HtmlPage dialog = Save(b, new Dictionary<string, string>
                {
                    { "ebLicenseNumber", "TL-3001" }, { "ebInspectionType", "LIQPREM" }, { "ebAssignedTo", "JSMITH" },
                    { "ebScheduledDateTime", "12/22/2026 09:00" }, { "ebInspectionResult", "FAIL" }
                });
                // A FAIL result on this type opens the re-inspection dialog instead of saving.
                Assert.Contains("TradeReInspection.aspx", dialog.Url);
                // Until the dialog is confirmed the licence has no new rows.
                Assert.Equal(before, Count("APTRADELICKEY = 15"));

                // The dialog's fields are named with a capital EB prefix, unlike the eb fields of
                // the create form.
                HtmlPage done = b.Post(dialog, new Dictionary<string, string> { { "EBScheduledDateTime", "01/05/2027 09:00" }, { "EBAssignedTo", "MJONES" } }, dialog.ActionValue("btnOk"));

                Assert.Contains("Successfully created Inspection #", done.Text);
                // Confirming writes two rows: the original with its FAIL result, schedule and a
                // result time set.
                Assert.Equal(1, Count("APTRADELICKEY = 15 AND RESULTCODE = 'FAIL' AND SCHEDDTTM = '2026-12-22 09:00:00' AND RESULTDTTM IS NOT NULL"));
                // The second row is the follow-up, with an empty result and the dialog's schedule
                // and assignee, marked as assigned.
                Assert.Equal(1, Count("APTRADELICKEY = 15 AND RESULTCODE = '' AND SCHEDDTTM = '2027-01-05 09:00:00' AND ASSIGNEDTO = 'MJONES' AND ISASSIGNED = 1"));
            }
        }

        [Fact]
        public void RefusalsAreShownOnThePageAndSaveNothing()
        {
            // The whole table is counted, since a refusal must write nothing anywhere.
            int before = Count("1 = 1");
            // Each case gives the session user, type, assignee and result to post and the message
            // expected: a non-inspector assignee, a result not allowed for the type, a user
            // without rights for the type and licence, and an unknown type.
            var refusals = new[]
            {
                new { User = "jsmith", Type = "FOODINIT", Assignee = "KDOE", Result = "", Message = "The inspection can only be assigned to an inspector." },
                new { User = "jsmith", Type = "FOODINIT", Assignee = "", Result = "CANC", Message = "The result code is not allowed for this inspection type." },
                new { User = "kdoe", Type = "FOODINIT", Assignee = "", Result = "", Message = "You may not create inspections of this type for this license." },
                new { User = "jsmith", Type = "NOSUCH", Assignee = "", Result = "", Message = "The inspection type or license status has no access settings." },
            };
            // Only the 'kdoe' case uses the second user's session; each case gets its own session
            // so one refusal's page does not feed the next.
            foreach (var r in refusals)
                using (Browser b = r.User == "kdoe" ? m_app.NewBrowserAsKdoe() : m_app.NewBrowser())
                {
                    HtmlPage page = Save(b, new Dictionary<string, string>
                    {
                        { "ebLicenseNumber", "TL-1001" }, { "ebInspectionType", r.Type }, { "ebAssignedTo", r.Assignee }, { "ebInspectionResult", r.Result }
                    });
                    Assert.Contains("CreateTradeInspection.aspx", page.Url);
                    Assert.Contains(r.Message, page.Messages);
                }
            Assert.Equal(before, Count("1 = 1"));
        }

        [Fact]
        public void CancelWithAnUnreadableDateClosesThePageAndCreatesNothing()
        {
            using (Browser b = m_app.NewBrowser())
            {
                int before = Count("1 = 1");
                // The schedule date cannot be parsed, but Cancel must leave without validating it:
                // the browser moves off the page, no datetime error is shown and no row is added.
                HtmlPage page = b.Get("CreateTradeInspection.aspx");
                HtmlPage closed = b.Post(page, new Dictionary<string, string>
                {
                    { "ebLicenseNumber", "TL-2002" }, { "ebInspectionType", "CONS" }, { "ebScheduledDateTime", "13/45/2027 xx" }
                }, page.ActionValue("btnCancel"));

                Assert.DoesNotContain("CreateTradeInspection.aspx", closed.Url);
                Assert.DoesNotContain("is not a valid datetime", closed.Text);
                Assert.Equal(before, Count("1 = 1"));
            }
        }

        [Fact]
        public void TheScheduleConditionOfTheTypeRefusesASuspendedLicence()
        {
            using (Browser b = m_app.NewBrowser())
            {
                int before = Count("APTRADELICKEY = 16");
                HtmlPage page = Save(b, new Dictionary<string, string>
                {
                    { "ebLicenseNumber", "TL-3002" }, { "ebInspectionType", "LIQPREM" }, { "ebScheduledDateTime", "12/22/2026 09:00" }
                });
                // Licence 16 fails the type's schedule condition, so the scheduled save is
                // refused.
                Assert.Contains("The inspection cannot be scheduled: the license does not meet the schedule condition.", page.Messages);
                Assert.Equal(before, Count("APTRADELICKEY = 16"));

                // Adding a FAIL result routes through the re-inspection dialog, and confirming it
                // still writes nothing for this licence.
                HtmlPage dialog = b.Post(page, new Dictionary<string, string> { { "ebInspectionResult", "FAIL" } }, page.ActionValue("btnSave"));
                page = b.Post(dialog, new Dictionary<string, string> { { "EBScheduledDateTime", "01/05/2027 09:00" } }, dialog.ActionValue("btnOk"));
                Assert.Equal(before, Count("APTRADELICKEY = 16"));
                // Once the schedule is cleared, the refusal reported is the assignee rule, and
                // still nothing is saved.
                page = b.Post(page, new Dictionary<string, string> { { "ebScheduledDateTime", "" }, { "ebAssignedTo", "KDOE" } }, page.ActionValue("btnSave"));
                Assert.Contains("The inspection can only be assigned to an inspector.", page.Messages);
                Assert.Equal(before, Count("APTRADELICKEY = 16"));
            }
        }

        [Fact]
        public void NegativeHoursAreRefusedBeforeTheSave()
        {
            using (Browser b = m_app.NewBrowser())
            {
                int before = Count("APTRADELICKEY = 14");
                // Negative hours are refused before any row is written.
                HtmlPage page = Save(b, new Dictionary<string, string> { { "ebLicenseNumber", "TL-2002" }, { "ebInspectionType", "CONSITE" }, { "ebInspHrs", "-3" } });
                Assert.Contains("CreateTradeInspection.aspx", page.Url);
                Assert.Contains("The inspection hours cannot be negative.", page.Messages);
                Assert.Equal(before, Count("APTRADELICKEY = 14"));

                // The refused page keeps the posted licence and type, so only the corrected hours
                // need to be posted for the save to go through.
                HtmlPage done = b.Post(page, new Dictionary<string, string> { { "ebInspHrs", "3" } }, page.ActionValue("btnSave"));
                Assert.Contains("Successfully created Inspection #", done.Text);
                Assert.Equal(before + 1, Count("APTRADELICKEY = 14"));
            }
        }

        [Fact]
        public void LookupsHandTheChosenRowBackToTheirField()
        {
            using (Browser b = m_app.NewBrowser())
            {
                HtmlPage page = b.Get("CreateTradeInspection.aspx");
                // Posting a field's own name opens its lookup; the gdSearch row chosen on btnOk is
                // copied into that field.
                HtmlPage licences = b.Post(page, page.ActionValue("ebLicenseNumber"));
                Assert.Contains("TL-3001", licences.GridKeys("gdSearch"));
                page = b.Post(licences, new Dictionary<string, string> { { "gdSearch$sel", "TL-1002" } }, licences.ActionValue("btnOk"));
                Assert.Equal("TL-1002", page.Field("ebLicenseNumber"));

                // With type FOOD the save does not go through; it returns a type chooser listing
                // type keys 2 and 3.
                HtmlPage types = Save(b, new Dictionary<string, string> { { "ebLicenseNumber", "TL-1002" }, { "ebInspectionType", "FOOD" } });
                Assert.Equal(new[] { "2", "3" }, types.GridKeys("gdSearch"));
                page = b.Post(types, new Dictionary<string, string> { { "gdSearch$sel", "3" } }, types.ActionValue("btnOk"));
                // Choosing key 3 fills both the type code and its description.
                Assert.Equal("FOODRE", page.Field("ebInspectionType"));
                Assert.Equal("Food Re-Inspection", page.Field("ebInspectionDescription"));

                HtmlPage codes = b.Post(page, page.ActionValue("ebInspectionResult"));
                // The result-code lookup lists these four codes, in this order.
                Assert.Equal(new[] { "CANC", "FAIL", "PART", "PASS" }, codes.GridKeys("gdSearch"));
                page = b.Post(codes, new Dictionary<string, string> { { "gdSearch$sel", "PASS" } }, codes.ActionValue("btnOk"));
                Assert.Equal("PASS", page.Field("ebInspectionResult"));

                HtmlPage trips = b.Post(page, page.ActionValue("ebSameTripInspNo"));
                page = b.Post(trips, new Dictionary<string, string> { { "gdSearch$sel", "103" } }, trips.ActionValue("btnOk"));
                Assert.Equal("103", page.Field("ebSameTripInspNo"));

                HtmlPage done = b.Post(page, page.ActionValue("btnSave"));
                Assert.Contains("Successfully created Inspection #", done.Text);
                // The saved row carries every chosen value: licence key 12, type key 3, result
                // PASS and same-trip inspection 103.
                Assert.Equal(1, Count("APTRADELICKEY = 12 AND APTRADEINSPTYPEKEY = 3 AND RESULTCODE = 'PASS' AND SAMETRIP = 103"));
            }
            using (Browser b = m_app.NewBrowserAsKdoe())
            {
                // The second user gets the same chooser with no rows, so the type list is filtered
                // by the user's rights.
                HtmlPage types = Save(b, new Dictionary<string, string> { { "ebLicenseNumber", "TL-1002" }, { "ebInspectionType", "FOOD" } });
                Assert.True(types.HasGrid("gdSearch"));
                Assert.Empty(types.GridKeys("gdSearch"));
            }
        }
    }
}
