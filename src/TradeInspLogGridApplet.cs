using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.CDR;
using Welririx.UI.Web;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///Grid Log list applet implementation.
    /// </summary>
    public class TradeInspLogGridApplet : ContainedVisualApplet
    {
        /// <summary>
        /// Component IDs under which the inspection and log components are registered in CompList
        /// and looked up again by every handler.
        /// </summary>
        private const string m_TradeInsp    = "Inspection";
        private const string m_Log          = "Log";
        /// <summary>
        /// Action flags for GetGridCellData: m_nActionAdd reads the grid's added rows, any other
        /// value reads its updated rows.
        /// </summary>
        private const int    m_nActionAdd   = 1;
        private const int    m_nActionUpd   = 2;
        private const string m_GridNames    = "GridNames";
        /// <summary>
        /// State key holding true while the log form is open for Add and false for Edit;
        /// OnClickSaveEventLog saves nothing when it is absent.
        /// </summary>
        private const string m_STATE_IsAddNotUpdate = "IsAddNotUpdate";
        private ArrayList m_GridNamesList;

        #region overrideables
        protected override string PageUrl
        {
            get { return PagePath + "/TradeInspLogGrid.ascx"; }
        }

        /// <summary>
        /// Registers the inspection and log components and starts an empty grid-name list; the
        /// components are added only when the base defaults succeed.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result res = base.SetDefaultValues();

            m_GridNamesList = new ArrayList();

            if (res.IsSuccess)
            {
                this.CompList.Add("Welririx.CDR.TradeLicense.Inspection", m_TradeInsp);
                this.CompList.Add("Welririx.CDR.TradeLicense.Log", m_Log);
            }
            return res;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(m_GridNames);
            this.ClearStateValue("StatusCode");
            this.ClearStateValue(m_STATE_IsAddNotUpdate);
        }

        /// <summary>
        /// The grid-name list is restored from state on each request, so it is null if nothing was
        /// saved, and the null checks before Add depend on that.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result res = base.RetrieveStateSettings();
            this.m_GridNamesList = (ArrayList) this.GetStateValue(m_GridNames);
            return res;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            this.SaveStateValue(m_GridNames, this.m_GridNamesList);
        }

        /// <summary>
        /// Loads the inspection only for an int key greater than 1; any other key leaves the
        /// component as it was and returns the base result.
        /// </summary>
        public override Result InitView(object key)
        {
            Result res = Result.Success;

            res = base.InitView(key);

            if (res.IsSuccess && key != null && key is int && (int)key > 1)
            {
                IInspection comp = (IInspection) this.CompList.GetByID(m_TradeInsp);

                comp.Clear();
                // Here the key is set through Logs.Inspection, while InitViewEx sets InspectionKey
                // for the same load.
                comp.Logs.Inspection = (int)key;

                res = comp.LoadByKey();

                if (res.IsSuccess)
                {
                    // save the status for add/update modes to use
                    this.SaveStateValue("StatusCode", comp.TradeLicense.TradeStatus);
                }
            }

            return res;
        }
        /// <summary>
        /// Collects the client IDs of every Grid found two levels below the container, so that
        /// GetGridID can later resolve a short name such as "gEventLog" to its full client ID.
        /// </summary>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result res = Result.Success;

            res = base.InitViewEx(key, ucc);

            if (res.IsSuccess)
            {
                if (ucc.Controls.Count > 0)
                {
                    foreach (Control c in ucc.Controls)
                    {
                        foreach (Control ctrl in c.Controls)
                        {
                            if (ctrl != null) // otherwise it will crash while looking for controls.
                            {
                                Grid g = ctrl as Grid;
                                if (g != null)
                                {
                                    if (this.m_GridNamesList != null && g.ClientID.Length > 0)
                                    {
                                        this.m_GridNamesList.Add(g.ClientID.ToString());
                                    }
                                }
                            }
                        }
                    }

                }
                // Same key rule as InitView: only an int greater than 1 loads the inspection and
                // saves its status.
                if (key != null && key is int && (int)key > 1)
                {
                    IInspection comp = (IInspection) this.CompList.GetByID(m_TradeInsp);

                    comp.Clear();
                    comp.InspectionKey = (int)key;

                    res = comp.LoadByKey();

                    if (res.IsSuccess)
                    {
                        // save the status for add/update modes to use
                        this.SaveStateValue("StatusCode", comp.TradeLicense.TradeStatus);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// This function is where you perform all your initial loading.  In TYPE 2
        /// applets, this function will be called when the applet is first loaded or
        /// reloaded into the page's reference table.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = base.InitialLoad();

            int nID = this.ParentDelegate.AppletID;

            Grid g = (Grid)this.FindControl("gEventLog");
            if (g != null)
            {
                // Results are summed, so a failure in the access check is carried into the
                // returned result without stopping the rest of the load.
                res = res + this.SetAccessIdsFromInspType();
                if (this.m_GridNamesList != null && g.ClientID.Length > 0)
                {
                    this.m_GridNamesList.Add(g.ClientID.ToString());
                }
            }
            return res;
        }

        #endregion

        #region Validations

        public override Result OnValidate()
        {
            Result res = Result.Success;

            res = base.OnValidate();

            return res;
        }

        #endregion

        #region EventLogGrid

        /// <summary>
        /// OnClick Event function for the "Save" button on TradeInspLogGridUpdate Page.
        /// This function adds or updates a log record through the UI form.
        /// </summary>
        /// <param name="obj">Object parameters.</param>
        public Result OnClickSaveEventLog(params Object[] obj)
        {
            Result res = Result.Success;

            // Nothing is saved when page validation fails, and the modal form then stays open.
            if (ValidatePageControls())
            {
                ILog eventlog = (ILog)this.CompList.GetByID(m_Log);

                if (eventlog != null)
                {
                    // Get Event Log Type
                    IInspection app = (IInspection)this.CompList.GetByID(m_TradeInsp);

                    // With no Add/Update flag in state neither branch runs, res stays successful,
                    // and the modal still closes.
                    if (app != null && this.GetStateValue(m_STATE_IsAddNotUpdate) != null)
                    {
                        // first check whether this is Add or Update
                        bool bIsAdd = (bool) this.GetStateValue(m_STATE_IsAddNotUpdate);

                        if (bIsAdd == false) // UPDATE
                        {
                            res = res + UpdateEventLog(eventlog, app);
                        }
                        else
                        {
                            res = res + AddEventLog(eventlog, app);
                        }
                    }

                    // refresh the grid if Add/Update success
                    if (res.IsSuccess)
                    {
                        // Clear the State value from Session
                        this.ClearStateValue(m_STATE_IsAddNotUpdate);

                        this.CloseModalView("UpdateEventLogGrid");
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Reloads the inspection and then refreshes the log grid; the grid is refreshed only when
        /// the reload succeeds.
        /// </summary>
        public Result UpdateEventLogGrid(params Object[] obj)
        {
            Result res = Result.Success;

            IInspection app = (IInspection)this.CompList.GetByID(m_TradeInsp);

            if (app != null)
            {
                res = res + app.LoadByKey();
                if (res.IsSuccess)
                {
                    GridState state = (GridState)this.GetControlValueContaining("gEventLog");

                    if (state != null)
                    {
                        res += state.Refresh(true);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Ties the new log to the current inspection and its trade license before it is saved;
        /// both keys come from the loaded inspection.
        /// </summary>
        public Result AddEventLog(ILog eventlog, IInspection app)
        {
            Result res = Result.Success;

            eventlog.Inspection.InspectionKey = app.InspectionKey;
            eventlog.TradeLicense.TradeLicenseKey = app.TradeLicense.TradeLicenseKey;

            res = res + eventlog.AddLog();

            return res;
        }

        /// <summary>
        /// UpdateEventLog is a helper function to wrap up calls to set fields
        /// and call the UpdateLog function.
        /// </summary>
        /// <param name="eventlog"></param>
        /// <param name="app"></param>
        /// <returns></returns>
        public Result UpdateEventLog(ILog eventlog, IInspection app)
        {
            Result res = Result.Success;

            res = res + eventlog.UpdateLog();

            return res;
        }

        /// <summary>
        /// Close the modal window TradeInspLogGrid.aspx
        /// </summary>
        public Result OnCloseLogGrid()
        {
            Result res = Result.Success;

            res = CloseModalView(false, false);

            return res;
        }

        /// <summary>
        /// OnClick Event function for the "Add" button on the grid LogGrid.
        /// This function shows LogGridUpdate.aspx page
        /// </summary>
        public Result OnLogAdd()
        {
            Result res = Result.Success;

            ILog eventlog = (ILog)this.CompList.GetByID(m_Log);

            if (eventlog != null)
            {
                // Need to clear the component first. Otherwise all of these fields will remain
                // and not valid when "Add" button is clicked after someone click "Edit" one.
                res = res + eventlog.Clear();

                this.SaveStateValue(m_STATE_IsAddNotUpdate, true);

                res = res + OpenModalWindow(PagePath + "/TradeInspLogGridUpdate.aspx", 620, 436, m_Log);
            }
            return res; 
        }

        /// <summary>
        /// OnClick Event function for the "Edit" button on the grid LogGrid.
        /// This function shows LogGridUpdate.aspx page
        /// </summary>
        /// <param name="obj">Object parameters.</param>
        public Result OnLogChange(params Object[] obj)
        {
            Result res = Result.Success;

            // obj[0] must be the int log key; any other type makes the cast below throw.
            if (obj != null)
            {
                ILog eventlog = (ILog)this.CompList.GetByID(m_Log);

                if (eventlog != null)
                {
                    res += eventlog.Clear();

                    if (res.IsSuccess)
                    {
                        GridState state = (GridState)this.GetControlValueContaining("gEventLog");

                        eventlog.LogKey = (int)obj[0];
                        res += eventlog.LoadByKey();     
                    }
                    if (res.IsSuccess)
                    {
                        // Edit mode is recorded only after the log loads, so a failed load never
                        // opens the form.
                        this.SaveStateValue(m_STATE_IsAddNotUpdate, false);

                        res = res + OpenModalWindow(PagePath + "/TradeInspLogGridUpdate.aspx", 620, 436, m_Log);
                    }
                }
            }
            return res; 
        }


        /// <summary>
        /// OnClick Event function for the "Remove" button on the event grid.
        /// It will call api function to delete the selected log
        /// </summary>
        /// <returns></returns>
        public Result OnLogDelete()
        {
            Result res = Result.Success;

            ILog comp = (ILog)this.NewComponent("Welririx.CDR.TradeLicense.Log");

            string gridname = GetGridID("gEventLog");
            if (gridname != null)
            {
                object obj = GetControlValue(gridname);

                if (obj is GridState)
                {
                    ArrayList delkeys = ((GridState)obj).DeletedKeys;
                    if (delkeys.Count == 1)
                    {
                        string strKeyID = (string)delkeys[0].ToString();

                        try
                        {
                            // The key arrives as a string; a value that is not an int becomes
                            // error 1004 instead of an exception.
                            comp.LogKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(strKeyID);
                        }
                        catch (Exception e)
                        {
                            res = new Result(1004, ResultSeverity.Error, e.Message, e);
                        }

                        // Only keys greater than 1 are deleted.
                        if (res.IsSuccess && comp.LogKey > 1)
                        {
                            res = comp.LoadByKey();
                            if (res.IsSuccess)
                            {
                                res = comp.Delete();
                            }
                        }
                    }
                    IInspection app = (IInspection)this.CompList.GetByID(m_TradeInsp);

                    if (app != null && app.InspectionKey > 1)
                    {
                        // The results of this reload and refresh are discarded, so only the delete
                        // result is returned.
                        app.LoadByKey();
                        GridState state = (GridState)this.GetControlValue(gridname);
                        if (state != null)
                        {
                            state.Refresh(true);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the value of the first cell whose column Bind matches sBind exactly, from the
        /// single added or updated row. It returns "" when the grid is not found, the row count is
        /// not 1, or no column matches.
        /// </summary>
        private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
        {
            string sResultStr = "";

            string sGridID = "";

            // sGridName will be one of the grid's ID: "gEventLog"
            if (sGridName != null && sGridName.Length > 0)
            {
                // make sure the GridID exists in the list of tables.
                sGridID = GetGridID(sGridName);

                if (sGridID != null)
                {
                    GridState state = GetControlValue(sGridID) as Welririx.UI.Web.Controls.GridState;

                    if (state != null)
                    {
                        GridState.GridRowCollection rowcoll = null;

                        if (nActionFlag == m_nActionAdd)
                        {
                            rowcoll = state.AddedRows;
                        }
                        else
                            rowcoll = state.UpdatedRows; // m_nActionUpd 

                        if (rowcoll.Count == 1)
                        {
                            // there should be only one record in the row collection.
                            // get all cells in the row
                            // get the record state that was added
                            foreach (GridState.GridCell cell in rowcoll[0].Cells)
                            {
                                // cell.Column.Bind (exact match)
                                // note1: if the column ID is set on the .aspx form, then the 
                                // grid button click events and others events will be sending
                                // eventargs with a deccorator at the front.
                                // example: 188_16_ValidatedBtn
                                // so, we have to compare the ends of the strings.
                                // note2:
                                // the for loop will return the value of the cell element that has 
                                // a bind value that matches that of sBind parameter passed in.
                                // for applets that are added from the external xml file for applet placement,
                                // the cell.Bind can be set to blank, or whatever is appropriate.
                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo(sBind) == 0)
                                {
                                    // note: cell.Bind is blank for gevLog table. so, we need to 
                                    // use the cell.Column.Bind.
                                    sResultStr = cell.Value.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return sResultStr;
        }

        /// <summary>
        /// Matches on the end of the client ID because the stored IDs carry a naming-container
        /// prefix. It returns "" when nothing matches, and it requires m_GridNamesList to be
        /// non-null.
        /// </summary>
        private string GetGridID(string sGridID)
        {
            string strResult = "";
            string strTempGridID = "";
            foreach (object tgridname in this.m_GridNamesList)
            {
                strTempGridID = (string)tgridname;
                if (strTempGridID.EndsWith(sGridID))
                {
                    strResult = strTempGridID;
                    break;
                }
            }
            return strResult;
        }

        #endregion

        #region Access Rights


        /// <summary>
        /// Set acess rights based on access path (which is set to from the previous applet) 
        /// aspx. It is used to set rights as well as control visibility.
        /// </summary>
        /// <returns></returns>
        private Result SetAccessIdsFromInspType()
        {
            Result res = Result.Success;

            if (this.ParentDelegate != null)
            {
                string strPathMaster = (string)base.GetDelegateProperty(this.ParentDelegate, "BaseAccessPath");
                string strAccMode = (string)base.GetDelegateProperty(this.ParentDelegate, "AccessType");
                string strKeyDecoratorPath = "";

                if (strPathMaster != null && strAccMode != null)
                {
                    bool bCanAdd = false;
                    bool bCanEdit = false;
                    bool bCanDelete = false;
                    bool bCanView = false;

                    // Any other access type leaves the decorator path empty, so the status keys
                    // start with "Add/Status/" and so on.
                    switch (strAccMode)
                    {
                        case "RecordResult":
                            {
                                strKeyDecoratorPath = "CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Log/View Log/";
                                break;
                            }
                        case "InspectionViewer":
                            {
                                strKeyDecoratorPath = "CDR/Trade License/Status Codes/Inspection/View Inspection/View Log/View Log/";
                                break;
                            }
                    }

                    // get the status code back from badged component in session.
                    IInspection inspapp = (IInspection)this.CompList.GetByID(m_TradeInsp);

                    // Without an inspection component all four rights stay false, which hides the
                    // grid and disables add, edit and delete.
                    if (inspapp != null)
                    {
                        // based on the status of the inspection, we will set the proper access ids for the grid.
                        bCanAdd = CurrentUser.HaveAccRight(strPathMaster + "View Log/View Log/Add", strKeyDecoratorPath + "Add/Status/" + inspapp.TradeLicense.TradeStatus.Code);
                        bCanEdit = CurrentUser.HaveAccRight(strPathMaster + "View Log/View Log/Update", strKeyDecoratorPath + "Update/Status/" + inspapp.TradeLicense.TradeStatus.Code);
                        bCanDelete = CurrentUser.HaveAccRight(strPathMaster + "View Log/View Log/Delete", strKeyDecoratorPath + "Delete/Status/" + inspapp.TradeLicense.TradeStatus.Code);      
                        bCanView = CurrentUser.HaveAccRight(strPathMaster + "View Log/View Log/View Log", strKeyDecoratorPath + "View/Status/" + inspapp.TradeLicense.TradeStatus.Code);
                    }

                    // The controls need to be given special treatment to detect whether
                    // we are in the inspection viewer mode, or the other mode.

                    Grid gLog;

                    // try to get the grid in Inspection viewer mode first.
                    gLog = (Grid)this.FindControl(this.GetDecoratedName("gEventLog"));

                    // If the decorated control is found the rights go on the control itself;
                    // otherwise they go on its GridState, and visibility is then set on the
                    // "_Outer" container.
                    if (gLog != null)
                    {
                        // we are in the inspection viewer.
                        // show the controls given state on the decorated grids
                        gLog.CanAdd = bCanAdd;
                        gLog.CanEdit = bCanEdit;
                        gLog.CanDelete = bCanDelete;

                        res += this.ShowControl(this.GetDecoratedName("gEventLog"), bCanView);
                    }
                    else
                    {
                        // we are in the inspection applet.
                        GridState gsLog;

                        // try to get the grid state in Applet mode.
                        gsLog = GetControlValContaining<GridState>(this.GetDecoratedName("gEventLog"));

                        if (gsLog != null)
                        {
                            // show the controls given state on the decorated grids
                            gsLog.CanAdd = bCanAdd;
                            gsLog.CanEdit = bCanEdit;
                            gsLog.CanDelete = bCanDelete;

                            // because we have to set gridstate in applet mode instead of on control,
                            // we have to set visibility on the out containter given the decorated name...
                            // ugly, but it works.
                            // we couldn't use existing functions to get the grid control...get the gridstate,
                            // so, we have to take a shortcut
                            res += this.ShowControl(this.GetDecoratedName("gEventLog") + "_Outer", bCanView);
                        }
                    }
                }
            }
            return res;
        }
        #endregion
        #region IApplet Members

        /// <summary>
        /// The primary key is cast directly to int. The inspection must be loaded before
        /// SetAccessIdsFromInspType runs, because the rights depend on its license status.
        /// </summary>
        protected override Welririx.Core.Result LoadPrimaryComponent()
        {
            Result res = Result.Success;
            IInspection app = (IInspection)this.CompList.GetByID(m_TradeInsp);
            if (app != null)
            {
                app.Clear();
                app.InspectionKey = (int)this.PrimaryKey;
                res = app.LoadByKey();

                //manual refresh of grid applet.
                GridState state = (GridState)this.GetControlValueContaining("gEventLog");
                if (state != null)
                {
                    state.Refresh(true);
                }    
            }

            if (res.IsSuccess)
            {
                // This result replaces the load result.
                res = SetAccessIdsFromInspType();
            }

            return res;
        }

        #endregion
    }
}
