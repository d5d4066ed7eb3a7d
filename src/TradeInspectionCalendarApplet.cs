/*
 * Fills calendar views with trade license inspections for chosen employees over the collection's
 * date range, and handles the calendar's zoom and reschedule actions. Both getters build the same
 * query: assigned employee in the given ids (plus a single space for unassigned), scheduled time
 * within the whole days of the range, and, unless completed ones are shown, a result code of a
 * single space. The summary getter adds one item per day that has inspections, holding a localized
 * count, while the detail getter adds one reschedulable item per inspection. OnZoom opens a viewer
 * child applet, whose closing asks the parent to refresh. OnRescheduleItem reloads the inspection,
 * runs its type's schedule condition and, if that does not return false, saves the new assignee
 * and time and adds a fresh item.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Calendar;
using Welririx.UI.Web.Events;
using Welririx.CDR.Common;

namespace Welririx.CDR.TradeLicense
{

	/// <summary>
	/// As an ICalendarPopulator, it receives item collections whose BeginRange and EndRange bound
	/// every query it builds.
	/// </summary>
	public class TradeInspectionCalendarApplet : ContainedVisualApplet, ICalendarPopulator
	{
        //****
        // Constructors
        //****
        //****
        // C.TradeInspectionCalendarApplet.New()
        //****
        public TradeInspectionCalendarApplet() { }

        //****
        // Methods
        //****
        //****
        // M.TradeInspectionCalendarApplet.InitView()
        //****
        public override Welririx.Core.Result InitView() 
        {
            // No setup is needed here, because each getter call runs its own query.
            return Result.Success;
        }

        //****
        // M.TradeInspectionCalendarApplet.GetSummaryCalendarItems()
        //****
        public Result GetSummaryCalendarItems(ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
        {
            Result oResult = Result.Success;
            // Through ref, this variable holds the resource key and, after LoadLocalString, the
            // localized text, so it is reset to the key before each lookup.
            string strInspectionMonthAssignedDisplay = "InspectionMonthAssignedDisplay";

            // An empty id array returns Success with no items and runs no query, even when
            // showUnassigned is true.
            if (oEmployeeIds.Length > 0)
            {
                ArrayList oEmployees = new ArrayList();
                foreach (string strEmployeeId in oEmployeeIds)
                    oEmployees.Add(strEmployeeId);

                // A single space stands for no employee; for example, ids {"E1"} with
                // showUnassigned give the In list {"E1", " "}.
                if (showUnassigned)
                    oEmployees.Add(" ");

                IInspectionCollection oInspections = (IInspectionCollection)NewComponent("Welririx.CDR.TradeLicense.InspectionCollection");
                oInspections.Clear();
                DBOperativeCollection oInspectionOperatives = new DBOperativeCollection();
                oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.In, oEmployees));
                // From midnight of the first day, so an inspection scheduled at 00:00:00 on that
                // day counts too.
                oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.ScheduledDateTime", ComparisonOperator.GreaterThanOrEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
                oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.ScheduledDateTime", ComparisonOperator.LessOrEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
                // An inspection counts as open when its result code is a single space, so this
                // filter drops any inspection that has a result.
                if (!showCompleted)
                    oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));

                // The load result is combined into oResult, and items are built only when the
                // combined result is a success.
                oResult += oInspections.Load(oInspectionOperatives);
                if (oResult.IsSuccess && oInspections.Count > 0)
                {
                    // The loop runs through EndRange, so the last day of the range gets its summary
                    // item too, as the query includes that day.
                    for (DateTime dtDate = oItems.BeginRange; dtDate <= oItems.EndRange; dtDate = dtDate.AddDays(1))
                    {
                        // Every loaded inspection is rescanned for each day; 31 days with 200
                        // inspections means 6200 date comparisons.
                        int iDayInspections = 0;
                        foreach (IInspection oInspection in oInspections)
                        {
                            // Only the date parts are compared, so the time of day does not affect
                            // which day an inspection is counted on.
                            if (oInspection.ScheduledDateTime.Date == dtDate.Date)
                                iDayInspections++;
                        }
                        if (iDayInspections > 0)
                        {
                            strInspectionMonthAssignedDisplay = "InspectionMonthAssignedDisplay";
                            // The day's count is the one format argument; with 3 inspections, the
                            // localized text is filled with "3". The item is added even if the
                            // lookup fails, and that failure only goes into oResult.
                            oResult = oResult + LoadLocalString(ref strInspectionMonthAssignedDisplay, strInspectionMonthAssignedDisplay, new string[1]{iDayInspections.ToString()});
                            oItems.Add(new SummaryCalendarItem(dtDate, strInspectionMonthAssignedDisplay));
                        }
                    }
                }
            }

            return oResult;
        }

        //****
        // M.TradeInspectionCalendarApplet.GetDetailCalendarItems()
        //****
        public Result GetDetailCalendarItems(IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
        {
            Result oResult = Result.Success;
            string strInspectionType = "InspectionAssignedDailyType";
            string strInspectionDesc = "InspectionAssignedDailyDesc";
            // As in the summary getter, empty ids give Success and no items.
            if (oEmployeeIds.Length > 0)
            {
                ArrayList oEmployees = new ArrayList();
                foreach (string strEmployeeId in oEmployeeIds)
                    oEmployees.Add(strEmployeeId);

                if (showUnassigned)
                    oEmployees.Add(" ");

                IInspectionCollection oInspections = (IInspectionCollection)NewComponent("Welririx.CDR.TradeLicense.InspectionCollection");
                // When NewComponent yields null, Success is returned with no items.
                if (oInspections != null)
                {
                    oInspections.Clear();
                    DBOperativeCollection oInspectionOperatives = new DBOperativeCollection();
                    oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.ScheduledDateTime", ComparisonOperator.GreaterThanOrEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
                    oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.ScheduledDateTime", ComparisonOperator.LessOrEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
                    oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.In, oEmployees));
                    if (!showCompleted)
                        oInspectionOperatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));

                    oResult += oInspections.Load(oInspectionOperatives);
                    if (oResult.IsSuccess && oInspections.Count > 0)
                    {
                        foreach (IInspection oInspection in oInspections)
                        {
                            // The keys are reset because the previous iteration's LoadLocalString
                            // replaced them with localized text, which would otherwise be used as
                            // the next key.
                            strInspectionType = "InspectionAssignedDailyType";
                            strInspectionDesc = "InspectionAssignedDailyDesc";
                            LoadLocalString(ref strInspectionType, strInspectionType, new string[0]);
                            LoadLocalString(ref strInspectionDesc, strInspectionDesc, new string[1]{oInspection.InspectionType.Code});
                            // The key is InspectionKey as text, start and end are both
                            // ScheduledDateTime, the owner is the assigned employee id, and the
                            // inspection itself is attached.
                            DetailCalendarItem oCalendarItem = new DetailCalendarItem(oInspection.InspectionKey.ToString(), oInspection.ScheduledDateTime, oInspection.ScheduledDateTime, strInspectionType, oInspection.AssignedTo.EmployeeID, strInspectionDesc, (IComponent)oInspection);
                            oItems.Add(oCalendarItem);
                        }

                        // This runs once after the loop, only when at least one inspection was
                        // loaded, and uses the localized type text from the last iteration.
                        oItems.SetCanReschedule(true, strInspectionType);
                    }
                }
            }

            return oResult;
        }

        public Result OnZoom(string sKey)
        {
            Result oResult = Result.Success;
            // The viewer gets the key converted to int and true as its two arguments, and
            // ViewerClosed is registered to run when it closes.
            oResult = oResult + CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionViewerApplet", new EventDelegate(ViewerClosed), new object[2]{Converter.CastToInt(sKey), true});
            return oResult;
        }

        public Result ViewerClosed(params object[] returnValues)
        { 
            // Asks the parent applet to run its RefreshForChild delegate with no arguments.
            return CallParentDelegate("RefreshForChild", new object[0]);
        }

        public Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items)
        {
            Result oResult = Result.Success;
            
            IInspection oInspection = (IInspection)NewComponent("Welririx.CDR.TradeLicense.Inspection");
            // int.Parse throws on a non-numeric key instead of returning a failed Result.
            oInspection.InspectionKey = int.Parse(key);
            oResult = oInspection.LoadByKey();

            if (oResult.IsSuccess)
            {                
                object oInvokeResult = null;
                // The inspection type's schedule condition formula supplies the handler key, the
                // handler gets the trade license and the inspection, and its value comes back in
                // oInvokeResult.
                oResult = ServerApplication.InvokeSpecificEvent(oInspection.InspectionType.ScheduleConditionFormula.HandlerKey, CurrentUser.UserInfo, ref oInvokeResult, new object[2]{oInspection.TradeLicense, oInspection});
                // Only a boolean false blocks the change; null, true or a value of any other type
                // lets it go ahead.
                if (oResult.IsSuccess && oInvokeResult != null && oInvokeResult.GetType() == typeof(bool) && (bool)oInvokeResult == false)
                    oResult = new Result(4748992L, ResultSeverity.Error, oInspection.InspectionType.Code + " cannot be scheduled.");

                if (oResult.IsSuccess)
                {
                    // The inspector (who is then assigned), time and scheduler are changed only
                    // after the schedule rule passes, and are saved together by Update.
                    oInspection.AssignedTo.EmployeeID = empid;
                    oInspection.IsAssigned = true;
                    oInspection.ScheduledDateTime = startDate;
                    oInspection.ScheduledBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                    // Update's result becomes the method's result, and the new item is added only
                    // if the update succeeds.
                    oResult = oInspection.Update();
                    if (oResult.IsSuccess)
                    {
                        string strInspectionType = "InspectionAssignedDailyType";
                        string strInspectionDesc = "InspectionAssignedDailyDesc";
                        LoadLocalString(ref strInspectionType, strInspectionType, new string[0]);
                        LoadLocalString(ref strInspectionDesc, strInspectionDesc, new string[1] { oInspection.InspectionType.Code });
                        DetailCalendarItem oCalendarItem = new DetailCalendarItem(oInspection.InspectionKey.ToString(), oInspection.ScheduledDateTime, oInspection.ScheduledDateTime, strInspectionType, oInspection.AssignedTo.EmployeeID, strInspectionDesc, (IComponent)oInspection);
                        // Only this new item is marked reschedulable, whereas the detail getter
                        // sets this for the whole collection.
                        oCalendarItem.CanReschedule = true;
                        items.Add(oCalendarItem);
                    }
                }
            }
            
            return oResult;
        }
	}
}
