/*
 * Lists inspections assigned to an employee whose result equals a single space and whose trade
 * license passes a grace-period test, and shows them in a to-do list grid. The to-do framework
 * calls InitializeToDoListGrid to build the columns and load the first rows, SetToDoListGridId to
 * record which grid is the list, and UpdateToDoListGrid or RefreshCurrentGrid to refresh it. The
 * "Record Results" command runs OnRecordResult, which opens a child applet on the selected
 * inspection and registers ReloadInspection2 as its callback. Reloads go through
 * LoadNotResolvedInspection and ReturnDataTable, then into either the live Grid or its stored
 * GridState. The grid id and inspector id are shared through applet state keys, and
 * CleanUpStateSettings clears them.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
//Project References

using Welririx.Resources;
using Welririx.CDR.Common;

namespace Welririx.CDR.TradeLicense
{
    public class TradeInspectionCheckToDoListApplet : VisualApplet, IToDoList
    {
        /// <summary>
        /// Key for the Inspection component in CompList, and the key of the bus-object page item in
        /// GetMainBusObjPageCollection.
        /// </summary>
        const string m_INSP = "Inspection"; // for Key of Control or compList
        /// <summary>
        /// State key that holds the to-do grid id. CleanUpStateSettings clears it.
        /// </summary>
        const string m_INSP_GRID_ID = "gTradeInspections";
        /// <summary>
        /// Reads null until SetToDoListGridId runs. RefreshCurrentGrid and LoadDataTableToGridState
        /// each have their own fallback for that case.
        /// </summary>
        string m_DispGridId
        {
            get { return GetStateValue(m_INSP_GRID_ID) as string; }
            set { SaveStateValue(m_INSP_GRID_ID, value); }
        }

        /// <summary>
        /// Each step runs only if the one before it succeeded: the base defaults, then clearing
        /// CompList, then adding a fresh Inspection assigned to the current user's employee.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result retVal = Result.Success;
            try
            {
                retVal = base.SetDefaultValues();

                if (retVal.IsSuccess)
                {
                    retVal = CompList.Clear();

                    if (retVal.IsSuccess)
                    {
                        // If NewComponent returns null, nothing is added and the method still
                        // returns the Success from CompList.Clear.
                        IInspection inspComp = (IInspection)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Inspection", null, CurrentUser);

                        if (inspComp != null)
                        {
                            inspComp.AssignedTo.EmployeeID = CurrentUser.Employee.EmployeeID;

                            CompList.Add(inspComp, m_INSP);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is shown in an error box and not rethrown, so the method returns
                // whatever retVal held before the throw.
                OpenErrorBox(ex);
            }

            return retVal;
        }

        // breadcrumb related, when we need to return to the orignal applet.
        protected override void CleanUpStateSettings()
        {
            // Any other variable OR States setting that need to be clean up eg. Breadcrump

            base.CleanUpStateSettings();

            // These four keys are written by this applet (the grid id twice, under two names, plus
            // the inspector id), so clearing them all makes a return to the applet start without
            // stale ids.
            ClearStateValue(m_INSP_GRID_ID);
            ClearStateValue("CurrentPage");
            ClearStateValue("InspectorID");
            ClearStateValue("GridID");
        }

        // The main bus object page/collection that the list is being built on. This page is use in the to-do list message page.
        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();
            // Links the to-do message page TradeInspectionCheckToDoList.aspx to the Inspection
            // component key.
            BusObjColl.Add(new BusObjPageItem("TradeInspectionCheckToDoList.aspx", "Welririx.CDR.TradeLicense", m_INSP));
            return Result.Success;
        }

        #region IToDoList Implementation
        //Implement this method iff this applet will be a To-Do Msg page.
        //Graceful exit is required. Please look at the "ProcessingInspAssignment.cs"


        public Result InitView(object key)
        {
            // Nothing is prepared per key; the list is built in InitializeToDoListGrid instead.
            return Result.Success;
        }

        // The action needed to be performed when a record result button is clicked. 
        public Result OnRecordResult(string sGridId)
        {
            Result retVal = Result.Success;
            // sGridId is the grid whose GridState holds the current selection. The grid's
            // KeyColumn is APTradeINSPKEY, so the selected key is an inspection key.
            Welririx.UI.Web.Controls.GridState gState = GetControlValue(sGridId) as GridState;

            int iSelectedInspKey = 0; // hold the selected inspection key.

            // SelectedKey is null when no row is selected. In that case the key stays 0.
            object oSelectedInspKey = gState.SelectedKey;

            if (oSelectedInspKey != null)
            {
                // Unboxing cast: the selected key has to be a boxed int.
                iSelectedInspKey = (int)oSelectedInspKey;
            }


            // Only a key above 1 opens the child applet. For example, a key of 0 (no selection)
            // skips the call and returns Success without doing anything.
            if (iSelectedInspKey > 1)
            {
                // call to the Inspection RECORD RESULT APPLET
                retVal = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet",
                                            new EventDelegate(ReloadInspection2), iSelectedInspKey);
            }

            // Returns the child applet call's result, or Success when nothing was opened.
            return retVal;
        }

        //Implement this method iff this applet will be a To-Do Msg page.
        // Not used, call from the ReasignApplet as the auto refresh the GRID after re-assign.
        public Result RefreshCurrentGrid()
        {
            // The result stays NoDataFound in every branch, even after grids are refreshed.
            Result retVal = Result.NoDataFound;

            // Checks for null first so GetControlValue is never asked for a null id before
            // SetToDoListGridId has run.
            object obj = m_DispGridId == null ? null : GetControlValue(m_DispGridId);

            if (obj is GridState)
            {
                ((GridState)obj).Refresh(true);
            }
            else
            {
                // With no to-do grid id recorded, every GridState held in the control values is
                // refreshed.
                IDictionaryEnumerator de = VContext.ControlValues.GetEnumerator();

                // Each entry's value is type-tested, so control values that are not grids are
                // skipped.
                if (de != null)
                {
                    while (de.MoveNext())
                    {
                        if (de.Value is GridState)
                        {
                            GridState gs = de.Value as GridState;
                            gs.Refresh(true);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// gridId and parameters are not used. The rows are always those of the given user's
        /// employee.
        /// </summary>
        public Result UpdateToDoListGrid(string gridId, GridState gstate, IAccessUser user, StringDictionary parameters)
        {
            DataTablePager dt = null;
            // On failure the grid keeps its rows and the failure is returned.
            Result retVal = ReturnDataTable(user.Employee.EmployeeID, out dt);
            if (retVal.IsSuccess)
                gstate.AddData(dt, false);
            return retVal;
        }

        /// <summary>
        /// Stores the id so later reloads and RefreshCurrentGrid know which grid is the to-do list.
        /// </summary>
        public Result SetToDoListGridId(string gridId)
        {
            m_DispGridId = gridId;
            return Result.Success;
        }

        //Implement this method iff this applet will be a To-Do Msg page.
        public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters)
        {
            // Rebuilds the grid from scratch: clears the columns, sets single selection, and sorts
            // on the SCHEDDTTM field of column 5.
            Grid myGrid = grid;
            myGrid.Columns.Clear();
            myGrid.UseBindForId = true; // Set this to false if your DataTable did not use "ID" as the#name of the Key.
            myGrid.MultiSelect = false;
            myGrid.SortColumn = "SCHEDDTTM";


            // "GridID" is the fallback that LoadDataTableToGridState reads when m_DispGridId is
            // null.
            SaveStateValue("GridID", grid.ID);;

            string sEmployeeID = user.Employee.EmployeeID;
            SaveStateValue("InspectorID", sEmployeeID);

            // Naming convention "Object.Attribute"
            DataTablePager dataTable = null;
            // Loads with the passed user's employee id, the same id just saved as "InspectorID".
            ReturnDataTable(user.Employee.EmployeeID, out dataTable);


            GridColumn myColumn;

            //Column 1
            myColumn = new GridColumn("APTradeINSPKEY", "Inspection #", "Inspection.InspectionKey");
            // The inspection-number column zooms into TradeInspectionViewerApplet using its own
            // APTradeINSPKEY value.
            myColumn.DataType = DataType.MonikerSensitiveZoom;
            myColumn.ZoomColumn = "APTradeINSPKEY";
            myColumn.DecimalPlaces = 0;
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myColumn.Zoom = "Welririx.CDR.TradeLicense.TradeInspectionViewerApplet";
            myGrid.Columns.Add(myColumn);

            // Column 2
            myColumn = new GridColumn("LOC", "Location", "Inspection.Location");
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            //Column 3
            myColumn = new GridColumn("INSPTYPE", "Inspection Type", "Inspection.InspectionType.Code");
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            // Column 4
            myColumn = new GridColumn("TYPENO", "Inspection Type #", "Inspection.InspectionTypeNumber");
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            //Column 5
            myColumn = new GridColumn("SCHEDDTTM", "Scheduled On", "Inspection.ScheduledDateTime");
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            //Column 6
            myColumn = new GridColumn("LICENSENO", "License #", "Inspection.TradeLicense.LicenseNumber");
            // The license-number zoom takes its key from APTradeKEY, the hidden column added last,
            // so that column must stay in the grid.
            myColumn.ZoomColumn = "APTradeKEY";
            myColumn.Zoom = "Welririx.CDR.TradeLicense.TradeLicenseViewerApplet";
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myColumn.Width = 100;
            myGrid.Columns.Add(myColumn);

            //Column 7
            myColumn = new GridColumn("APTYPE", "License Type", "Inspection.TradeLicense.LicenseType.LicenseType");
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            // Column - Primary Key of the datatable
            myColumn = new GridColumn("APTradeKEY", "", "Inspection.TradeLicense.TradeLicenseKey");
            // Never shown. It exists so the license key is in each row for the zoom on column 6.
            myColumn.HideAlways = true;
            myColumn.Moniker = "Welririx.CDR.TradeLicense.Inspection";
            myGrid.Columns.Add(myColumn);

            // Makes GridState.SelectedKey the inspection key that OnRecordResult reads.
            myGrid.KeyColumn = "APTradeINSPKEY";

            myGrid.AddData(dataTable);

            return Result.Success;
        }

        //Implement this method iff this applet will be a To-Do Msg page.
        public Result PopulateToDoListActionCommands(MenuCommandCollection commands)
        {
            // The command string "OnRecordResult" names the method that handles the click.
            commands.Add(new MenuCommand("Record Results", "OnRecordResult"));
            return Result.Success;
        }

        //Implement this method iff this applet will be a To-Do Msg page.
        public Result OnValidate()
        {
            /* Do whatever validation you need.

              If you need query options - perform a 
               * query based on current values
               * on the page. Users should have a 
               * method to specify search options 
               * prior to pulling down the To-Do list.
               * */
            return Result.Success;
        }

        #endregion

        // reloads the datatable
        public Result ReloadInspection()
        {
            Result retVal = Result.Success;

            try
            {
                // The inspector id comes from the ebInspector control. A missing or empty value
                // leaves sEmployeeID null.
                object oEmployeeId = GetControlValue("ebInspector");

                string sEmployeeID = null;

                if (oEmployeeId != null && oEmployeeId.ToString().Length > 0)
                {
                    sEmployeeID = oEmployeeId.ToString();
                }

                // A null id is replaced by the current user's employee id inside
                // LoadNotResolvedInspection.
                retVal = LoadNotResolvedInspection(sEmployeeID);
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Adapter with the params signature that EventDelegate needs. Its arguments are ignored
        /// and a full reload runs.
        /// </summary>
        public Result ReloadInspection2(params object[] obj)
        {
            return ReloadInspection();
        }


        public Result InspectorPopupSearch()
        {
            // Opens the inspector popup over Employee records, keyed on Employee.EmployeeID, with
            // SystemPopupClosed as the callback.
            return CallChildApplet("Welririx.Resources.InspectorPopupApplet",
                                                        new EventDelegate(SystemPopupClosed),
                                                        true, true, "Welririx.Resources.Employee", "Employee.EmployeeID");
        }

        private Result LoadNotResolvedInspection(string sEmployeeID)
        {
            Result retVal = Result.Success;

            try
            {
                // Captured before the query. It decides whether the rows go to the live Grid
                // control or to the GridState kept between requests.
                bool inView = InViewPage;

                DataTablePager dt = null;

                if (sEmployeeID == null)
                {
                    // The default when no inspector was chosen: the list shows the logged-in
                    // user's own inspections.
                    sEmployeeID = CurrentUser.Employee.EmployeeID;

                }

                retVal = ReturnDataTable(sEmployeeID, out dt);

                // When the query fails, the grid is left unchanged and the failure is returned.
                if (retVal.IsSuccess)
                {
                    if (inView)
                    {
                        retVal = LoadDataTableToGrid(dt, m_DispGridId);
                    }
                    else
                    {
                        retVal = LoadDataTableToGridState(dt, m_DispGridId);
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }

        private Result LoadDataTableToGrid(DataTablePager table, string sGridName)
        {
            Result retVal = Result.Success;

            try
            {
                // The cast is explicit, so a control with that id that is not a Grid throws and
                // lands in the catch.
                Grid grid = (Grid)FindControl(sGridName);

                if (table != null && grid != null)
                {
                    retVal = grid.AddData(table);
                }
                else
                {
                    // A null table and a missing grid give the same error 32004.
                    retVal = new Result(32004,
                        ResultSeverity.Error,
                        "Invalid data table or grid found while loading search results.");
                }

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }

        private Result LoadDataTableToGridState(DataTablePager table, string sGridName)
        {
            Result retVal = Result.Success;

            try
            {
                if (sGridName == null)
                {
                    // Falls back to the id saved by InitializeToDoListGrid when SetToDoListGridId
                    // has not recorded one.
                    sGridName = (string)GetStateValue("GridID");
                }

                GridState gState = GetControlValue(sGridName) as GridState;

                // A missing GridState, or a control value of another type, makes the as-cast null
                // and returns error 32004.
                if (table != null && gState != null)
                {
                    retVal = gState.AddData(table);
                }
                else
                {
                    retVal = new Result(32004,
                        ResultSeverity.Error,
                        "Invalid data table or grid found while loading search results.");
                }

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Builds one query. It selects the eight fields that back the grid columns, filters on
        /// assignee, result and grace period, and returns at most 200 rows as a single table. dt
        /// stays null on any failure.
        /// </summary>
        private Result ReturnDataTable(string sEmployeeID, out DataTablePager dt)
        {
            Result retVal = Result.Success;
            dt = null;

            try
            {
                // the filter objects
                DBOperativeCollection selectObjs;

                selectObjs = new DBOperativeCollection();

                // Each select entry's field path matches the data field of one grid column, so the
                // result columns line up with the grid.
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.InspectionKey"));
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.InspectionType.Code"));
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                       "Inspection.InspectionTypeNumber"));

                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.TradeLicense.LicenseNumber"));
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.TradeLicense.LicenseType.LicenseType"));
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.ScheduledDateTime"));

                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                                        "Inspection.Location"));
                selectObjs.Add(new IDOperativeByCommonID("CDR.TradeLicense",
                            "Inspection.TradeLicense.TradeLicenseKey"));


                // the conditional filter objects
                DBOperativeCollection conditionObjs = new DBOperativeCollection();

                // Only inspections assigned to the given employee id.
                conditionObjs.Add(new
                                    IDOperativeByCommonID("CDR.TradeLicense",
                                      "Inspection.AssignedTo",
                                      ComparisonOperator.EqualTo, sEmployeeID));

                // Only inspections whose result equals a single space.
                conditionObjs.Add(new
                                    IDOperativeByCommonID("CDR.TradeLicense",
                                      "Inspection.InspectionResult",
                                      ComparisonOperator.EqualTo, " "));

                DBOperativeCollection subCollection = new DBOperativeCollection();

                // The two grace-period tests, expiry after today's server date or no expiry date,
                // are nested as one group with the concatenators passed to IDOpNestCollection.
                subCollection.Add<IInspection>(c => c.TradeLicense.GracePeriodExpireDate > ServerApplication.GetDateToday());
                subCollection.Add<IInspection>(c => c.TradeLicense.GracePeriodExpireDate == null);

                conditionObjs.Add(new IDOpNestCollection(subCollection, Concatinator.And, Concatinator.Or));

                //select object info.
                DataSource myDataSrc = new DataSource();

                if (myDataSrc != null)
                {
                    // setup the schema loader.
                    SchemaLoader gSchemaLoader;
                    // The schema starts from Inspection.TradeLicense, then adds LicenseType and
                    // InspectionType so the selected and filtered paths resolve. Any failed step
                    // returns its result at once.
                    gSchemaLoader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());

                    CDBSchema FieldSchema = null;

                    retVal = gSchemaLoader.GenerateSchemaByCommonID(
                                                          "CDR.TradeLicense", "Inspection.TradeLicense",
                                                          ref FieldSchema);

                    if (!retVal.IsSuccess)
                    {
                        return retVal;
                    }


                    retVal = gSchemaLoader.AddToSchemaByCommonID(
                                                          "CDR.TradeLicense", "Inspection.TradeLicense.LicenseType",
                                                          ref FieldSchema);


                    if (!retVal.IsSuccess)
                    {
                        return retVal;
                    }

                    retVal = gSchemaLoader.AddToSchemaByCommonID(
                                                          "CDR.TradeLicense", "Inspection.InspectionType",
                                                          ref FieldSchema);

                    if (!retVal.IsSuccess)
                    {
                        return retVal;
                    }

                    // finally.. populate the DataSource's schema
                    retVal = myDataSrc.Init(FieldSchema, CurrentUser.GetProvider());

                    if (retVal.IsSuccess)
                    {
                        // Caps the query at 200 rows, so larger lists are cut off.
                        myDataSrc.MaxRecords = 200;

                        // do the query 
                        DataSetPager DSPager = null;

                        retVal = myDataSrc.Select_AsSingleTable(
                                          selectObjs, conditionObjs,
                                          null, ref DSPager);

                        if (retVal.IsSuccess)
                        {
                            // Select_AsSingleTable gives one table, so its rows are at index 0.
                            dt = DSPager.Tables[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }
    }

}
