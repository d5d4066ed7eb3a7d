using System;
using System.Linq;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.CDR.TradeLicense;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// This is the Record Result Group applet class
    /// </summary>
    public class TradeInspectionRecordResultGroupApplet : ChildVisualApplet
    {

        #region Private Constants

        private const string INSPECTIONCOLLECTIONMONIKER = "Welririx.CDR.TradeLicense.InspectionCollection";
        private const string INSPECTIONS = "Inspections";
        private const string INSPECTIONMONIKER = "Welririx.CDR.TradeLicense.Inspection";
        private const string INSPECTION = "Inspection";
        private const string LOADFAILEDMSG = "Could not load Inspection: ";
        private const string BADINSPECTIONCODE = "Inspection code could not be loaded.";
        private const string NEXTVAL = "NextVal";
        private const string NOVIOLATION = "Could not find the code violation in the collection.";
        private const string COPYFAILED = "Failed to copy the inspection.";

        private const string m_TradeReInspection = "ReInspection";
        private const string m_TradeComplianceInfo = "InspectionCodeViolation";
        private const string UPDATED = "Updated";
        private const string m_InspectionCodeViolationInfo = "InspectionCodeViolationCollection";

        #endregion

        #region Constructor

        public TradeInspectionRecordResultGroupApplet()
        {
        }

        #endregion

        #region Private Properties

        protected string SessionPopupSource
        {
            get
            {
                // The key is scoped by the context instance id, so two open group windows do not
                // overwrite each other's popup source.
                return ((Context)VContext).InstanceId + "_" + "SOURCE";
            }
        }

        private int NextGridVal
        {
            get
            {
                // Reads the next grid row value and stores value + 1, so each read moves the
                // counter on by one. SetDefaultValues seeds it at 2, which makes the first read
                // return 2 and the second return 3.
                int iValue = (int)GetStateValue(NEXTVAL);
                SaveStateValue(NEXTVAL, (iValue + 1));
                return (iValue);
            }
        }

        private bool DisplayViolations
        {
            get { return (bool)GetStateValue("bViolations"); }
            set { SaveStateValue("bViolations", value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
		/// Method to load stored state from the Page. 
		/// You can override this to restore items from persisted storage such as user profiles. 
		/// </summary>
		/// <returns>Result returned from calling the RetrieveStateSettings</returns>
        protected override Result RetrieveStateSettings()
        {
            Result oResults = base.RetrieveStateSettings();

            return oResults;
        }


        /// <summary>
        /// cleans up the state values
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Cleans up our applet state variables
            base.CleanUpStateSettings();
            ClearStateValue("bViolations");
            ClearStateValue("CurrentPage");
            ClearStateValue(NEXTVAL);
            ClearStateValue(UPDATED);
            // The popup source is kept in session rather than applet state, so it has to be
            // removed here on its own.
            VContext.Session.Remove(SessionPopupSource);
        }


        /// <summary>
        /// Disables/Enables the Save button
        /// </summary>
        /// <param name="Disable"></param>
        /// <returns></returns>
        private Result DisableSaveButton(bool Disable)
        {
            Result oRslt = Result.Success;
            string sOne = (string)GetControlValueContaining("ebInspResult");
            oRslt += Page.AddCommand(new CmdSetInternalButtonDisabled("nbInspectionResults", "nbSave", Disable));
            return (oRslt);
        }


        /// <summary>
        /// Set values of various controls.
        /// </summary>
        /// <returns>Result object returned from <see cref="ChildApplet.SetDefaultValues()">SetDefaultValues()</see>.</returns>
        protected override Result SetDefaultValues()
        {
            // UPDATED starts as false and is only set to true after a result is recorded, either
            // in a modal or by a direct save. Cancel and close pass it on, so the caller knows
            // whether to reload.
            SaveStateValue(UPDATED, false);
            SaveStateValue(NEXTVAL, 2);
            return (base.SetDefaultValues());
        }
         


        /// <summary>
        /// Init for this applet
        /// </summary>
        /// <returns></returns>
        public Result InitView(int[] InspectionKeys)
        {
            Result oRslt = Result.Success;

            try
            {
                IInspection oReInsp = (IInspection)ServerApplication.NewComponent(INSPECTIONMONIKER, null, CurrentUser);
                if (oReInsp != null)
                    CompList.Add(oReInsp, m_TradeReInspection);

                IInspectionCodeViolation oCompliance = (IInspectionCodeViolation)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolation", null, CurrentUser);
                if (oCompliance != null)
                    CompList.Add(oCompliance, m_TradeComplianceInfo);


                IInspectionCodeViolationCollection oCodeViolationCollection = (IInspectionCodeViolationCollection)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolationCollection", null, CurrentUser);
                if (oCodeViolationCollection != null)
                    CompList.Add(oCodeViolationCollection, m_InspectionCodeViolationInfo);

                IInspectionCollection oInspColl = (IInspectionCollection)NewComponent(INSPECTIONCOLLECTIONMONIKER);
                IInspection oInsp = (IInspection)NewComponent(INSPECTIONMONIKER);

                if (oInspColl != null && oInsp != null)
                {
                    //get our inspection keys from our packed in array
                    for (int i = 0; i < InspectionKeys.Length; i++)
                    {
                        IInspection oNewInsp = (IInspection)NewComponent(INSPECTIONMONIKER);
                        if (oNewInsp != null)
                        {
                            //Set our inspection key and load our inspection
                            oNewInsp.InspectionKey = InspectionKeys[i];
                            oRslt = oNewInsp.LoadByKey();

                            // A load that succeeds but finds no row also counts as failure. The
                            // loop stops at the first bad key, and the window is only opened when
                            // oRslt is still successful afterwards.
                            if (!oRslt.IsSuccess || oRslt.IsNoDataFound)
                            {
                                OpenMessageBox(LOADFAILEDMSG + InspectionKeys[i].ToString());
                                break;
                            }
                            else
                            {
                                //set the insp type and license for our base insp here
                                if (i == 0)
                                {
                                    oInsp.InspectionType = oNewInsp.InspectionType;
                                    oInsp.TradeLicense = oNewInsp.TradeLicense;
                                }
                                else
                                {
                                    int iNew = oNewInsp.InspectionType.InspectionTypeKey;
                                }

                                //add our new insp to our collection to display later
                                oInspColl.Add(oNewInsp);
                            }
                        }
                    }

                    // oRslt holds only the outcome of the last load. An empty key array leaves it
                    // as Success, so the window opens with an empty group.
                    if (oRslt.IsSuccess && !oRslt.IsNoDataFound)
                    {
                        if (oRslt.IsSuccess)
                        {
                            CompList.Add(oInsp, INSPECTION);
                            CompList.Add(oInspColl, INSPECTIONS);
                            SaveStateValue("CurrentPage", "TradeInspectionRecordResultGroup.aspx");
                            oRslt = OpenWindow(PagePath + @"/TradeInspectionRecordResultGroup.aspx", 800, 586);
                        }
                        else
                        {
                            OpenMessageBox(BADINSPECTIONCODE);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return (oRslt);
        }


        /// <summary>
        /// Sets Controls access level to Read/Write or Read Only based on Inspection Status.
        /// </summary>
        /// <returns>Result returned from setting access level</returns>
        private Result SetAccessFromInspectionType()
        {
            Result oResults = Result.Success;
            IInspectionCollection oInspColl = (IInspectionCollection)CompList.GetByID(INSPECTIONS);

            if (oInspColl != null)
            {
                // bValid means the save button is disabled. It starts as true, and the first
                // inspection whose user has both the license type right and the status right sets
                // it to false. Once it is false no later inspection is checked again, so one
                // permitted inspection is enough to enable Save.
                bool bValid = true;

                foreach (IInspection oInsp in oInspColl)
                {
                    string sLicenseType = oInsp.InspectionType.LicenseType.LicenseType;
                    string sInspectionType = oInsp.InspectionType.Code;

                    if (bValid)
                    {
                        if (CurrentUser.HasAccess("CDR", "Trade License", "License Types", sLicenseType, INSPECTION, sInspectionType, "Record Inspection Results", "Record Inspection Results") &&
                            CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", INSPECTION, "Record Inspection Results", "View", "Status", oInsp.TradeLicense.TradeStatus.Code))
                            bValid = false;
                        else
                            bValid = true;
                    }
                }

                // Passing true disables the save button, because the flag is negated relative to
                // its name.
                DisableSaveButton(bValid);
            }

            return (oResults);
        }

        #endregion Private Methods

        #region Overriden Methods and CallBacks

        /// <summary>
        /// Method to customize any actions neccessary when the Page initially comes up.
        /// </summary>
        /// <returns>Result returned from the defined Actions</returns>
        protected override Result InitialLoad()
        {
            Result oResults = Result.Success;
            string sCurrentPage = "";

            sCurrentPage = (string)GetStateValue("CurrentPage");

            // Violations are loaded before the view swap because the load sets DisplayViolations,
            // and the swap reads it.
            oResults += LoadCodeViolationCollection();

            // The grid swap only happens when CurrentPage still names the group page. CurrentPage
            // changes to a modal page after a reinspect or compliance popup opens.
            if (sCurrentPage.Length > 0 && sCurrentPage.CompareTo("TradeInspectionRecordResultGroup.aspx") == 0)
            {
                // Validation is turned off so the swapped user control can load without the page's
                // required-field checks firing.
                PageValidationMode = PageValidationMode.Disable;

                if (DisplayViolations)
                {
                    CmdSwapView oSwapViewCodeViolation;
                    SwapView("uccSwap", PagePath + @"/TradeInspectionCodeViolationGrid.ascx", out oSwapViewCodeViolation);
                }
                else
                {
                    CmdSwapView oSwapViewNoCodeViolation;
                    SwapView("uccSwap", PagePath + @"/NoTradeInspCodeViolationGrid.ascx", out oSwapViewNoCodeViolation);
                }
            }

            // set our access
            oResults += SetAccessFromInspectionType();

            return oResults;
        }

        public Result Rule_swpCodeViolationsGrid(params object[] keys)
        {
            Result oResults = Result.Success;

            CmdSwapView oSwapViewArgs;
            SwapView("uccSwap", PagePath + @"/TradeInspCodeViolationGrid.ascx", out oSwapViewArgs);

            return (oResults);
        }



        /// <summary>
		/// Call back for Result Code popup
		/// </summary>
		/// <returns>Result from the Callback</returns>
        public Result OnResultCodePopup()
        {
            Result oResult = Result.Success;

            // Find which Inspection we clicked the button from
            IInspectionCollection oInspColl = (IInspectionCollection)CompList.GetByID(INSPECTIONS);
            IInspectionResult oPrePopulateCriteria = (IInspectionResult)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.InspectionResult", null, CurrentUser);
            if (oPrePopulateCriteria != null)
            {
                oPrePopulateCriteria.Code = (string)GetControlValueContaining("ebInspResult");
            }

            // Set where we are coming from so we can set our value correctly
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            Result rslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionResultCodePopupApplet", new EventDelegate(PopupClosed), oPrePopulateCriteria, oInspColl);
            return (rslt);
        }


        /// <summary>
        /// Callback when inspection is saved
        /// </summary>
        /// <returns></returns>
        public Result OnInspectionSave()
        {
            Result oResults = Result.Success;
            bool bViolations = false;
            bool bValidAction = false;

            if (ValidatePageControls())
            {
                HashSet<string> restrictedInspections = new HashSet<string>();

                bool bAccessRestrictions = false;

                IInspectionCollection oInspColl = (IInspectionCollection)CompList.GetByID(INSPECTIONS);
                IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);

                if (oMainInsp != null && oInspColl != null)
                {
                    //Verify that inspector is an inspector
                    if (oMainInsp.InspectedBy.EmployeeID != null && oMainInsp.InspectedBy.EmployeeID.Length > 0 && oMainInsp.InspectedBy.EmployeeID.CompareTo(" ") != 0 &&!oMainInsp.InspectedBy.IsInspector)
                    {
                        oResults += DisplayMessage("NotAnInspector", GetDecoratedName("ebInspBy"));
                        return oResults;
                    }

                    // Set the result by user
                    foreach (IInspection oInsp in oInspColl)
                    {
                        oInsp.ResultBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                    }

                    // An empty or single-space result code skips all recording. The method then
                    // returns the current result without closing the window.
                    if (oMainInsp.InspectionResult.Code.Length > 0 && oMainInsp.InspectionResult.Code.CompareTo(" ") != 0)
                    {
                        bool bReInspect = false;

                        //Check if current insp or any other insp checks for partial
                        if (oMainInsp.InspectionResult.CheckForPartial)
                        {
                            if (oMainInsp.IsPartial)
                            {
                                bReInspect = true;
                            }
                            else
                            {
                                foreach (IInspection oInsp in oInspColl)
                                {
                                    if (oInsp.IsPartial)
                                    {
                                        bReInspect = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Should we throw back?
                        if (oMainInsp.InspectionResult.ResultAction == TradeInspectionResultAction.ReInspect || bReInspect)
                        {
                            // Check if any Insp have violations
                            foreach (IInspection oInsp in oInspColl)
                            {
                                if (oInsp.GetOpenCodeViolationCount() > 0)
                                {
                                    bViolations = true;
                                    break;
                                }
                            }

                            // The compliance-info reinspection page is chosen only when the action
                            // is Comply, there is no automatic violation status, and some
                            // inspection has open violations. Any other case in this branch opens
                            // the plain reinspection page.
                            if ((oMainInsp.InspectionResult.ResultAction == TradeInspectionResultAction.Comply && string.IsNullOrEmpty (oMainInsp.InspectionResult.AutoComplianceCodeViolationStatus.Code.Trim()) && bViolations== true))
                            {
                                // Open Compliance Info Button
                                oResults = OpenModalWindow(PagePath + "/TradeComplianceInfoReInspection.aspx", 700, 636, "Reschedule Inspection");
                                // This branch does not return. Because bValidAction is still
                                // false, the recording block below is skipped and the method
                                // returns after the modal opens.
                                SaveStateValue("CurrentPage", "TradeComplianceInfoReInspection.aspx");
                            }
                            else
                            {
                                oResults = OpenModalWindow(PagePath + "/TradeReInspection.aspx", 700, 636, "Reschedule Inspection");
                                SaveStateValue("CurrentPage", "TradeReInspection.aspx");
                                return (oResults);
                            }
                        }
                        else if (oMainInsp.InspectionResult.ResultAction == TradeInspectionResultAction.Comply)
                        {
                            // Check if any Insp have violations
                            foreach (IInspection oInsp in oInspColl)
                            {
                                if (oInsp.GetOpenCodeViolationCount() > 0)
                                {
                                    bViolations = true;
                                    break;
                                }
                            }

                            if (bViolations)
                            {
                                // Open violations with no automatic status mean the user has to
                                // supply compliance details first. Recording then continues in
                                // SaveInspection from the modal.
                                if (oMainInsp.InspectionResult.AutoComplianceCodeViolationStatus.Code.Length == 0 || oMainInsp.InspectionResult.AutoComplianceCodeViolationStatus.Code.CompareTo(" ") == 0)
                                {
                                    // Open Compliance Info Button
                                    oResults += OpenModalWindow(PagePath + "/TradeComplianceInfo.aspx", 500, 336, "Compliance Information");
                                    SaveStateValue("CurrentPage", "TradeComplianceInfo.aspx");
                                    return (oResults);
                                }
                            }

                            bValidAction = true;
                        }
                        else
                            bValidAction = true;

                        if (bValidAction)
                        {
                            //for each insp in group, set the rsult and save it
                            string sNoSchedule = "";
                            string sNoResult = "";

                            foreach (IInspection oInsp in oInspColl)
                            {
                                oInsp.ProcessCollectionsRecursively = true;

                                // Inspections whose type does not accept this result code are not
                                // recorded. They fall through to sNoResult and are listed in the
                                // message.
                                if (CDRUtils.ValidateFilterCode(CDRProductFamily.TradeLicense, CDRFilterCodeGroupType.Inspection, oInsp.InspectionType.InspectionTypeKey, oMainInsp.InspectionResult.Code, CurrentUser))
                                {
                                    string sLicenseType = oInsp.InspectionType.LicenseType.LicenseType;
                                    string sInspectionType = oInsp.InspectionType.Code;

                                    if (!(CurrentUser.HasAccess("CDR", "Trade License", "License Types", sLicenseType, INSPECTION, sInspectionType, "Record Inspection Results", "Record Inspection Results") &&
                                        CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", INSPECTION, "Record Inspection Results", "View", "Status", oInsp.TradeLicense.TradeStatus.Code)))
                                    {
                                        // Inspections without rights are collected by key,
                                        // skipped, and reported together in a single message box.
                                        restrictedInspections.Add(oInsp.InspectionKey.ToString());
                                        bAccessRestrictions = true;
                                        continue;
                                    }

                                    // The first failed record stops the loop. Inspections recorded
                                    // before it stay recorded, and the failure skips the summary
                                    // message and keeps the window open.
                                    oResults = oInsp.RecordInspectionResult(oMainInsp, null, null, false, false);

                                    if (oResults.IsSuccess)
                                        continue;

                                    break;
                                }

                                sNoResult += " " + oInsp.InspectionKey + " ";
                            }

                            if (bAccessRestrictions )
                            {
                                String [] militant = new String [restrictedInspections.Count ]  ; 
                                restrictedInspections.CopyTo(militant);
                                OpenMessageBox(LoadLocalString("RecordResultsInsufficientAccessRights", string.Join(", ", militant ))); 
                            
                            }
                            if (oResults.IsSuccess)
                            {
                                // sNoSchedule is never filled in this method, so only the
                                // not-recorded list can produce a message here.
                                if (sNoResult != "" || sNoSchedule != "")
                                {
                                    //save here to just reload, need a new msg though, one for a single entry schedule
                                    string sMessage = "NotScheduleGroup";
                                    string sLocalMsg = LoadLocalString(sMessage);

                                    sMessage = "NotRecordGroup";
                                    string sLocalMsgResult = LoadLocalString(sMessage);

                                    string sNoScheduleStr = "";

                                    if (sNoSchedule != "")
                                        sNoScheduleStr += string.Format(sLocalMsg, sNoSchedule);

                                    // The format string receives the result code as argument 0 and
                                    // the space-padded key list as argument 1, e.g. " 12  15 ".
                                    if (sNoResult != "")
                                        sNoScheduleStr += string.Format(sLocalMsgResult, oMainInsp.InspectionResult.Code, sNoResult);

                                    // Lets display our result with the corresponding insp that failed
                                    if (sNoScheduleStr != "")
                                        oResults = OpenMessageBox(sNoScheduleStr);
                                }
                            }

                            if (oResults.IsSuccess)
                            {
                                // Save that we have updated
                                SaveStateValue(UPDATED, true);

                                if (oResults.IsSuccess)
                                    // Close our group window
                                    oResults = CloseGroupView();
                            }
                        }
                    }
                }
            }

            return (oResults);
        }


        /// <summary>
        /// OnCodeViolationChange event handler
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Result</returns>
        public Result OnCodeViolationChange(object key)
        {
            Result oRslt = Result.Success;

            try
            {
                //Get our Inspection and create a copy of it to send to our binary edit violation space applet
                IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);

                if (oMainInsp != null)
                {
                    IInspectionCodeViolation oCodeV = null;
                    IInspectionCodeViolation oCodeVCopy = null;

                    foreach (IInspectionCodeViolation oTmpCodeV in oMainInsp.InspectionCodeViolations)
                    {
                        if (oTmpCodeV.InspectionCodeViolationKey == (int)key)
                        {
                            oCodeV = oTmpCodeV;
                            break;
                        }
                    }

                    if (oCodeV != null)
                    {
                        //create our copy and send away to update. If successful update, a refresh will happen
                        //in key changed value...
                        oCodeVCopy = CreateCodeViolationCopy(oCodeV);
                        // A copy is sent so that edits made in the child applet do not touch the
                        // main inspection until UpdateCode copies the fields back.
                        oRslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspCodeViolationGroupApplet", new EventDelegate(UpdateCode), oMainInsp, oCodeVCopy);
                    }
                    else
                    {
                        OpenMessageBox(NOVIOLATION);
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return (oRslt);
        }


        /// <summary>
        /// Method to handle the code violation add callback.
        /// </summary>
        /// <returns>Result object returned from call to CallChildApplet method.</returns>
        public Result OnCodeViolationAdd()
        {
            Result oRslt = Result.Success;

            try
            {
                //Get our Inspection and create a copy of it to send to our binary edit violation space applet
                IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);

                if (oMainInsp != null)
                {
                    //no copy yet for an add, that will be in our binary applet...
                    oRslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspCodeViolationGroupApplet", new EventDelegate(LoadCode), oMainInsp, NextGridVal);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return (oRslt);
        }


        /// <summary>
        /// Call back method to close record results group window
        /// </summary>
        /// <returns>Result</returns>
        public Result OnCloseInspection()
        {
            Result oRslt = Result.Success;

            oRslt = CloseModalView(true);

            return (oRslt);
        }

        public Result OnReInspectionOkay()
        {
            Result oRslt = Result.Success;
            bool bValidEmp = true;

            if (ValidatePageControls())
            {
                IInspection oReInspection = (IInspection)CompList.GetByID(m_TradeReInspection);

                if (oReInspection != null)
                {
                    // Verify that this employee is an inspector
                    if (oReInspection.AssignedTo != null && oReInspection.AssignedTo.EmployeeID.Length > 0 && oReInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        // Yes this employee is an Inspector
                        if (oReInspection.AssignedTo.IsInspector)
                        {
                            // Save that we are Assigned to a new Inspector
                            oReInspection.IsAssigned = true;
                        }
                        // This employee is not an inspector, abort
                        else
                        {
                            bValidEmp = false;
                            oRslt += DisplayMessage("NotAnInspector", GetDecoratedName("EBAssignedTo"));
                        }
                    }
                    else
                    {
                        oReInspection.IsAssigned = false;
                    }

                    if (bValidEmp)
                    {
                        // Save that we have updated
                        SaveStateValue(UPDATED, true);

                        // Closing with "SaveInspection" makes the parent call SaveInspection,
                        // which does the recording with the reinspection and compliance data.
                        oRslt = CloseModalView("SaveInspection", false, false);
                    }
                }
            }

            return (oRslt);
        }


        public Result OnComplyOkay()
        {
            Result oRslt = Result.Success;
            
            if (ValidatePageControls())
            {
                // Save that we have updated
                SaveStateValue(UPDATED, true);

                oRslt = CloseModalView("SaveInspection", false, false);
            }

            return (oRslt);
        }


        /// <summary>
        /// Call back when inspection is saved
        /// </summary>
        /// <param name="bUseDefault">flag to use default result action</param>
        /// <returns>Result</returns>
        public Result SaveInspection(bool bUseDefault, bool bCloseStatus)
        {
            Result oResults = Result.Success;
            bool bValidEmp = true;
            bool bAccessRestrictions = false;
            HashSet < string > restrictedInspections = new HashSet<string>();

            if (ValidatePageControls())
            {
                IInspection oReInspection = (IInspection)CompList.GetByID(m_TradeReInspection);

                if (oReInspection != null)
                {
                    // Verify that this employee is an inspector
                    if (oReInspection.AssignedTo != null && oReInspection.AssignedTo.EmployeeID.Length > 0 && oReInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        // Yes this employee is an Inspector
                        if (oReInspection.AssignedTo.IsInspector)
                        {
                            // Save that we are Assigned to a new Inspector
                            oReInspection.IsAssigned = true;
                        }
                        // This employee is not an inspector, abort
                        else
                        {
                            bValidEmp = false;
                            oResults += DisplayMessage("NotAnInspector", GetDecoratedName("ebInspBy"));
                        }
                    }
                    else
                    {
                        oReInspection.IsAssigned = false;
                    }

                    if (bValidEmp)
                    {
                        IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);
                        IInspectionCollection oInspColl = (IInspectionCollection)CompList.GetByID(INSPECTIONS);
                        IInspectionCodeViolation oCompliance = (IInspectionCodeViolation)CompList.GetByID(m_TradeComplianceInfo);

                        if (oMainInsp != null && oReInspection != null && oInspColl != null && oCompliance != null)
                        {
                            string sNoScheduleStr = "";
                            string sNoSchedule = "";

                            foreach (IInspection oInspection in oInspColl)
                            {
                                oInspection.ProcessCollectionsRecursively = true;

                                if (CDRUtils.ValidateFilterCode(CDRProductFamily.TradeLicense, CDRFilterCodeGroupType.Inspection, oInspection.InspectionType.InspectionTypeKey, oMainInsp.InspectionResult.Code, CurrentUser))
                                {

                                    // The schedule condition handler runs only when a reinspection
                                    // date was set and the type has a handler key above 1. Only a
                                    // boolean false result adds the inspection to the
                                    // not-scheduled list, and the result is still recorded.
                                    if (oReInspection.ScheduledDateTime != NullDefault.DateTimeDefault && oInspection.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
                                    {
                                        object oOut = null;
                                        int iHandlerKey = (int)oInspection.InspectionType.ScheduleConditionFormula.HandlerKey;
                                        // oResults is overwritten here. A failed handler call is
                                        // replaced by the later RecordInspectionResult outcome,
                                        // unless the access check skips that inspection.
                                        oResults = ServerApplication.InvokeSpecificEvent(iHandlerKey, CurrentUser.UserInfo, ref oOut, oInspection.TradeLicense, oReInspection);

                                        if (oResults.IsSuccess && oOut != null && oOut.GetType() == typeof(bool) && (bool)oOut == false)
                                        {
                                            sNoSchedule += " " + oInspection.InspectionKey + " ";
                                        }
                                    }

                                    string sLicenseType = oInspection.InspectionType.LicenseType.LicenseType;
                                    string sInspectionType = oInspection.InspectionType.Code;

                                    if (!(CurrentUser.HasAccess("CDR", "Trade License", "License Types", sLicenseType, INSPECTION, sInspectionType, "Record Inspection Results", "Record Inspection Results") &&
                                            CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", INSPECTION, "Record Inspection Results", "View", "Status", oInspection.TradeLicense.TradeStatus.Code)))
                                    {
                                        restrictedInspections.Add(oInspection.InspectionKey.ToString());
                                        bAccessRestrictions = true;
                                        continue;
                                    }

                                    oResults = oInspection.RecordInspectionResult(oMainInsp, oCompliance, oReInspection, true, true);

                                    if (oResults.IsSuccess)
                                        continue;

                                    break;
                                }
                                    
                                // This is reached only when the filter code rejects the result for
                                // this inspection's type, which marks it as not recorded.
                                sNoScheduleStr += " " + oInspection.InspectionKey + " ";
                            }

                            if (bAccessRestrictions)
                            {
                                String[] militant = new String[restrictedInspections.Count];
                                restrictedInspections.CopyTo(militant);
                                OpenMessageBox(LoadLocalString("RecordResultsInsufficientAccessRights", string.Join (", ", militant)));

                            }

                            if (oResults.IsSuccess)
                            {
                                if (sNoSchedule != "" || sNoScheduleStr != "")
                                {
                                    //save here to just reload, need a new msg though, one for a single entry schedule
                                    string sMessage = "NotScheduleGroup";
                                    string sLocalMsg = LoadLocalString(sMessage);

                                    sMessage = "NotRecordGroup";
                                    string sLocalMsgResult = LoadLocalString(sMessage);

                                    string sNoScheduleFCStr = "";

                                    if (sNoSchedule != "")
                                        sNoScheduleFCStr += string.Format(sLocalMsg, sNoSchedule);

                                    if (sNoScheduleStr != "")
                                        sNoScheduleFCStr += string.Format(sLocalMsgResult, oMainInsp.InspectionResult.Code, sNoScheduleStr);

                                    // Lets display our result with the corresponding insp that failed
                                    if (sNoScheduleFCStr != "")
                                    {
                                        oResults = OpenMessageBox(sNoScheduleFCStr);
                                    }
                                }

                            }

                            if (oResults.IsSuccess)
                            {
                                // Close our group window
                                oResults = CloseGroupView();
                            }
                        }
                    }
                }
            }

            return (oResults);
        }

        /// <summary>
        /// Callback method used to open the popup when the gear icon is clicked for the 
        /// Trade Inspection field.
        /// </summary>
		/// <returns>Result object returned from the call to CallChildApplet method.</returns>
        public Result OnTradeInspectionPopup()
        {
            Result oRslt = Result.Success;

            // Need to call the TradeInspectionPopupApplet to populate the 
            // Trade Inspection field from the popup applet.
            object[] args = { true };

            VContext.Session[SessionPopupSource] = VContext.SourceID;
            oRslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionPopupApplet", new EventDelegate(PopupClosed), args);
            return (oRslt);
        }

        /// <summary>
        /// Result method to manage actions for a popup that returns Grid State information.
        /// </summary>
        /// <param name="info">The returned state information from a standard Display Grid</param>
        /// <returns>Result object to this method indicating the outcome of any actions taken.</returns>
        public Result PopupClosed(params object[] info)
        {
            // Need to determine which field initiated the Gear Icon in order to
            // save the value to the right location
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                // Do not want to perform a "toWindow", reset to false
                PerformToWindow = false;

                // Get the popup value
                String sOriginFieldName = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);
                GridState oGridState = info[0] as GridState;
                // The session key is removed before the selection is checked, so a popup closed
                // with nothing selected still clears the source field name.
                if (oGridState.SelectedKey != null)
                {
                    // Set the appropriate value from the popup
                    return (SetControlValue(sOriginFieldName, Converter.CastToString(oGridState.SelectedKey)));
                }
            }
            return (Result.Success);
        }

        /// <summary>
        /// Callback method to close the record results group window
        /// </summary>
        /// <returns>Result object returned from call to modal window cofirm "close".</returns>
        public Result OnCancelClick()
        {
            bool bUpdated = (bool)GetStateValue(UPDATED);
            return (CloseModalView(bUpdated));
        }

        /// <summary>
        /// REturns the result object returned from call to close the window.
        /// </summary>
        /// <returns>Result object from call to close the window.</returns>
        public Result CloseGroupView()
        {
            bool bShouldConfirm = true;
            return base.CloseView(bShouldConfirm, (bool)GetStateValue(UPDATED));
        }

        /// <summary>
        /// Sends the event to display the "Change Code Violation Status" page.
        /// </summary>
        /// <returns>Result object returned from call to CallChildApplet() method.</returns>
        public Result OnClickUpdateStatus()
        {
            Result oResults = Result.Success;

            GridState oGridState = GetControlValue(GetDecoratedName("gInspCodeViols")) as GridState;
            // The status page opens only when at least one grid row is selected. Otherwise a
            // validation message is attached to the grid.
            if (oGridState != null && oGridState.SelectedRows.Count > 0)
            {
                oResults = CallChildApplet(
                    "Welririx.CDR.TradeLicense.TradeUpdateCodeViolationStatusApplet",
                    new EventDelegate(UpdateCodeViolationStatus));
            }
            else
            {
                oResults += DisplayMessage("GridEntryMustBeSelected", GetDecoratedName("gInspCodeViols"));
            }
            return oResults;
        }

        /// <summary>
        /// Method executed when returning from the "Change Code Violation Status" page.
        /// </summary>
        /// <param name="obj">Parameters from the Change Code Violation Status applet.</param>
        /// <returns>Result object returned from call to save the change in the Code Violation Status field.</returns>
        public Result UpdateCodeViolationStatus(params object[] obj)
        {
            Result oResults = Result.Success;

            // Should always have the three fields entered. We have failsafes in case of issues.
            if (obj != null && obj.Length > 0)
            {
                GridState oGridState = GetControlValue(GetDecoratedName("gInspCodeViols")) as GridState;
                if (oGridState != null && oGridState.SelectedRows.Count > 0)
                {
                    GridState.GridRowCollection selectedRows = oGridState.SelectedRows;

                    // Create a new collection of our standard component type since our binding object has extra fields 
                    // that we do not need to send up to the server when saving.
                    // (This avoids rendering the contents of our main collection useless if we perform a Prepare)
                    IInspectionCodeViolationCollection oCodeViolationCollection = (IInspectionCodeViolationCollection)NewComponent(
                        "Welririx.CDR.TradeLicense.InspectionCodeViolationCollection",
                        CurrentUser);

                    if (oCodeViolationCollection != null)
                    {
                        foreach (GridState.GridRow selectedRow in selectedRows)
                        {
                            // The first cell must be bound to InspectionCodeViolationKey. If it is
                            // not, the loop stops and only rows already gathered are saved.
                            GridState.GridCell cell = selectedRow.Cells[0];

                            // Verify that this cell we are referencing contains the key that we are expecting
                            if (oResults.IsSuccess && cell.Column.Bind.Equals("InspectionCodeViolationKey"))
                            {
                                IInspectionCodeViolation oCodeViolation = (IInspectionCodeViolation)NewComponent(
                                    "Welririx.CDR.TradeLicense.InspectionCodeViolation",
                                    CurrentUser);

                                if (oCodeViolation != null)
                                {
                                    oCodeViolation.InspectionCodeViolationKey = Converter.CastToInt(cell.Value);
                                    oResults += oCodeViolation.LoadByKey();
                                    // Rows are loaded fresh from storage so the bulk update sends
                                    // full records rather than the grid's binding objects.
                                    if (oResults.IsSuccess)
                                    {
                                        string sNewStatus = Converter.CastToString(obj[0]);
                                        DateTime dtStatus = (DateTime)obj[1];
                                        string sNewComment = Converter.CastToString(obj[2]);

                                        // The default value in the status, date or comment field
                                        // means "leave unchanged", so only the fields the user
                                        // filled in are written.
                                        if (!sNewStatus.Equals(NullDefault.StringDefault))
                                        {
                                            oCodeViolation.ViolationStatus.Code = sNewStatus;
                                        }

                                        if (!dtStatus.Equals(NullDefault.DateTimeDefault))
                                        {
                                            oCodeViolation.StatusDateTime = dtStatus;
                                        }

                                        if (!oCodeViolation.Comments.Equals(NullDefault.StringDefault))
                                        {
                                            if (!sNewComment.Equals(NullDefault.StringDefault))
                                            {
                                                // Double breaks already in the old comment are
                                                // collapsed to single ones, and a double break then
                                                // separates the new comment. This keeps a double
                                                // break as the marker between entries.
                                                oCodeViolation.Comments = oCodeViolation.Comments.Replace(@"<br><br>", @"<br>") + @"<br><br>" + sNewComment;
                                            }
                                        }
                                        else
                                        {
                                            oCodeViolation.Comments = sNewComment;
                                        }

                                        oCodeViolationCollection.Add(oCodeViolation);
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Save the inspection code violations and refresh the grid to display the changes
                        if (oResults.IsSuccess)
                        {
                            // The bulk update runs only if every row loaded. One failed load saves
                            // nothing.
                            oResults += oCodeViolationCollection.ManageBulkUpdateCodeViolation();
                            if (oResults.IsSuccess)
                            {
                                oResults += RefreshGrids(oGridState);
                            }
                        }
                    }
                }
            }
            return oResults;
        }

        /// <summary>
        /// Refreshes all grids on the Record Results Group page to display changes.
        /// </summary>
        /// <returns>Result returned from refreshing grids.</returns>
        private Result RefreshGrids(GridState grdCodeViolationState)
        {
            Result oResults = Result.Success;

            // Load code violation collection first in case it is empty
            oResults += LoadCodeViolationCollection();

            // Refresh the Inspection Code Violation grid
            if (oResults.IsSuccess)
            {
                oResults += grdCodeViolationState.Refresh(true);
            }
            
            return (oResults);
        }

        /// <summary>
        /// Display message popup
        /// </summary>
        /// <param name="p_strMsgID"></param>
        /// <param name="p_strControlID"></param>
        /// <returns></returns>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result oResult = Result.Success;
            string sTmp = NullDefault.StringDefault;

            oResult += ServerApplication.Strings.LoadLocalString(ref sTmp, this, p_strMsgID);

            if (oResult.IsSuccess)
            {
                // An empty control id shows an alert box, and any other id attaches the text as a
                // validation message on that control.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    oResult += OpenMessageBox(sTmp, CmdShowMessageBox.MessageBoxType.Alert);
                }
                else
                {
                    oResult += Page.AddCommand(new CmdSetValidationMsg(p_strControlID, sTmp));
                }

                if (!oResult.IsSuccess)
                {
                    oResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.ErrorWithExit, @"DisplayMessage() failed.");
                }
            }
            else
            {
                oResult += new Result(this, ResultCodesApplet.UNABLEToReadResource, ResultSeverity.ErrorWithExit, @"Unable to read resource file in DisplayMessage().");
            }

            return (oResult);
        }

        #endregion

        #region Private Appiyan CallBacks

        /// <summary>
        /// method to update th code
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result UpdateCode(params object[] keys)
        {
            Result oRslt = Result.Success;

            if (keys.Length > 0 && keys[0] is IInspectionCodeViolation)
            {
                IInspectionCodeViolation oCodeV = (IInspectionCodeViolation)keys[0];
                IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);

                // oMainInsp is used without a null check here, unlike in the other handlers.
                foreach (IInspectionCodeViolation oTmpCodeV in oMainInsp.InspectionCodeViolations)
                {
                    // The matching violation is found by key and updated field by field, which
                    // keeps the object the grid is bound to.
                    if (oTmpCodeV.InspectionCodeViolationKey == oCodeV.InspectionCodeViolationKey)
                    {
                        oTmpCodeV.CodeViolation.Code = oCodeV.CodeViolation.Code;
                        oTmpCodeV.CodeViolation.Description = oCodeV.CodeViolation.Description;
                        oTmpCodeV.ViolationDateTime = oCodeV.ViolationDateTime;
                        oTmpCodeV.ViolationStatus.Code = oCodeV.ViolationStatus.Code;
                        oTmpCodeV.StatusDateTime = oCodeV.StatusDateTime;
                        oTmpCodeV.Location = oCodeV.Location;
                        oTmpCodeV.Comments = oCodeV.Comments;
                        oTmpCodeV.CodeViolation.CodeText = oCodeV.CodeViolation.CodeText;
                        break;
                    }
                }

                //Grab our grid and refresh it, we already loaded our collection in
                //the applet we came from so no need to load it again
                GridState oGridState = (GridState)GetControlValueContaining("gInspCodeViols");
                if (oGridState != null)
                {
                    oGridState.Refresh(true);
                }
            }

            return (oRslt);
        }

        /// <summary>
        /// delegate to handle the init view
        /// </summary>
        /// <param name="InspectionKeys"></param>
        /// <returns></returns>
        public Result InitView(object[] InspectionKeys)
        {
            List<int> oInspKeys = new List<int>();

            // Keys arrive as objects from the event and are converted one by one before the typed
            // overload runs.
            foreach (object oKey in InspectionKeys)
            {
                oInspKeys.Add(Converter.CastToInt(oKey));
            }

            return (InitView(oInspKeys.ToArray<int>()));
        }

        /// <summary>
        /// delegate to load the code
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result LoadCode(params object[] keys)
        {
            Result oRslt = Result.Success;

            if (keys.Length > 0)
            {
                bool bRefresh = (bool)keys[0];

                //Refresh the grids...
                if (bRefresh)
                {
                    //Grab our grid and refresh it, we already loaded our collection in
                    //the applet we came from so no need to load it again
                    GridState oGridState = (GridState)GetControlValueContaining("gInspCodeViols");
                    if (oGridState != null)
                    {
                        IInspection oMainInsp = (IInspection)CompList.GetByID(INSPECTION);
                        oGridState.Refresh(true);
                    }
                }
            }

            return (oRslt);
        }

        #endregion Private Appiyan CallBacks


        #region Private

        /// <summary>
        /// Copies the fields the edit applet works on into a new component with the same key. It
        /// returns null when the source is null or the component cannot be created.
        /// </summary>
        private IInspectionCodeViolation CreateCodeViolationCopy(IInspectionCodeViolation CodeV)
        {
            IInspectionCodeViolation oRetCodeV = null;

            try
            {
                oRetCodeV = (IInspectionCodeViolation)NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolation");

                if (CodeV != null && oRetCodeV != null)
                {
                    oRetCodeV.InspectionCodeViolationKey = CodeV.InspectionCodeViolationKey;
                    oRetCodeV.CodeViolation.Code = CodeV.CodeViolation.Code;
                    oRetCodeV.CodeViolation.Description = CodeV.CodeViolation.Description;
                    oRetCodeV.ViolationDateTime = CodeV.ViolationDateTime;
                    oRetCodeV.ViolationStatus.Code = CodeV.ViolationStatus.Code;
                    oRetCodeV.StatusDateTime = CodeV.StatusDateTime;
                    oRetCodeV.Location = CodeV.Location;
                    oRetCodeV.Comments = CodeV.Comments;
                    oRetCodeV.CodeViolation.CodeText = CodeV.CodeViolation.CodeText;
                }
                else
                    oRetCodeV = null;
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return (oRetCodeV);
        }


        /// <summary>
        /// Loads the Code Violation Collection on this Inspection
        /// </summary>
        /// <returns></returns>
        private Result LoadCodeViolationCollection()
        {
            Result oResults = Result.Success;
            // The flag is reset first, so a failed or empty load shows the no-violation view.
            DisplayViolations = false;

            IInspectionCollection oInspColl = (IInspectionCollection)CompList.GetByID(INSPECTIONS);
            IInspectionCodeViolationCollection oCodeViolationCollection = (IInspectionCodeViolationCollection)CompList.GetByID(m_InspectionCodeViolationInfo);

            if (oInspColl != null && oCodeViolationCollection != null)
            {
                // The shared collection is cleared and rebuilt on each call, so repeated refreshes
                // do not add duplicates.
                oResults += oCodeViolationCollection.Clear();

                if (oResults.IsSuccess)
                {
                    foreach (IInspection oInsp in oInspColl)
                    {
                        foreach (IInspectionCodeViolation oCodeViolation in oInsp.InspectionCodeViolations)
                        {
                            // The inspection is reloaded once for each violation while its own
                            // violation list is being enumerated, not once per inspection.
                            oResults += oInsp.LoadByKey();

                            if (oResults.IsSuccess && oCodeViolation != null)
                            {
                                //As long as the status is blank, add it to the collection...
                                if (oCodeViolation.ViolationStatus == null || oCodeViolation.ViolationStatus.Code.CompareTo(" ") == 0)
                                {
                                    oResults += oCodeViolationCollection.Add(oCodeViolation);
                                    if (oResults.HasFailed)
                                        break;
                                }
                            }
                        }
                    }
                }

                // Need to display if we have collection
                if (oResults.IsSuccess && oCodeViolationCollection.Count > 0)
                    DisplayViolations = true;
            }
            return (oResults);
        }
        #endregion

        #region Result Codes

        /// <summary>
        /// Numeric codes for errors raised by DisplayMessage in this applet.
        /// </summary>
        public struct ResultCodesApplet
        {
            public static long FAILEDOperation = 1L;
            public static long UNABLEToReadResource = 2L;
        }

        #endregion
    }
}
