/*
 * Runs the page that records a new inspection against a trade license, from first load through
 * validation, optional re-inspection scheduling and saving. SetDefaultValues puts the inspection,
 * license, re-inspection and code-violation components into CompList under fixed keys, and every
 * later handler reads them back from there. SaveTradeInspection may stop early to open the
 * inspection-type popup or the re-inspection modal. OnReInspectionOkay then stores the "SaveInsp"
 * flag as "true", so the next SaveTradeInspection pass skips validation and records the result
 * through ScheduleReInspection. Each lookup popup stores the calling control's ID in session under
 * SessionPopupSource, and the close handlers read and remove it to write the chosen value back.
 */
#pragma warning disable 1591,1573
using System;
using System.Web;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Resources;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;
using Welririx.CDR.TradeLicense;




namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Summary description for CreateTradeInspection.
    /// </summary>
    public class CreateTradeInspectionApplet : ChildVisualApplet
    {
        /* Constants */
        private const string m_INSP = "Inspection";
        /// <summary>
        /// State key for the apply-type value that InitView stores and CleanUpStateSettings
        /// removes.
        /// </summary>
        private const string m_CURRAPPLTYPE = "CurrentApplType";

        /// <summary>
        /// Holds the same text as m_INSP, so both name the same CompList entry.
        /// </summary>
        private const string m_TradeInspection = "Inspection";
        /// <summary>
        /// CompList key of the re-inspection component that the re-inspection modal fills in and
        /// that OnReInspectionOkay and ScheduleReInspection read.
        /// </summary>
        private const string m_TradeReInspection = "ReInspection";
        /// <summary>
        /// CompList key of the code-violation component that ScheduleReInspection passes to
        /// RecordInspectionResult.
        /// </summary>
        private const string m_TradeComplianceInfo = "InspectionCodeViolation";

        /// <summary>
        /// Value that the parameterless InitView saves under m_CURRAPPLTYPE.
        /// </summary>
        private const int CURRENT_APPLY_TYPE = 1;

        /// <summary>
        /// Replaced by the page's ebInspHrs control in InitialLoad and carried in state under
        /// "ebInspectionHours", so its ID is still available after a popup round trip for the
        /// negative-hours message in SaveTradeInspection.
        /// </summary>
        private EditBox ebInspectionHours = new EditBox();

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateTradeInspectionApplet()
            : base()
        {
        }

        #region OVERRIDE Properties_

        /// <summary>
        /// page url
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // Same page that both InitView overloads open.
                return PagePath + @"/CreateTradeInspection.aspx";
            }
        }

        /// <summary>
        /// Session key that holds the ID of the control a popup result must be written to; lookup
        /// handlers set it before calling a child applet and the close handlers remove it.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                // Built from the instance ID, so each applet instance keeps its own entry in the
                // shared session.
                return VContext.InstanceId + "_SOURCE";
            }
        }
        #endregion OVERRIDE Properties_

        #region OVERRIDE Functions_

        /// <summary>
        /// Reimplementation of VisualApplet.InitView
        /// </summary>
        public override Result InitView()
        {
            // Records the apply type before the view is shown in place rather than in a new
            // window.
            SaveStateValue(m_CURRAPPLTYPE, CURRENT_APPLY_TYPE);
            return SetViewPage(PagePath + @"/CreateTradeInspection.aspx");
        }
        /// <summary>
        /// Initialize the page to the default load (3 row blank)
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            // Base load runs first, so the controls exist before FindControl looks them up.
            Result result = base.InitialLoad();
            // Disable modification of licence no field when creating an Inspection from Add Onto Result Inspection
            EditBox licenseNoTemplateNavBar = (EditBox)FindControl("ebLicenseNumber");
            // Set only by InitView(Object); a non-empty license number means the license was
            // chosen by the caller and must not be edited.
            String license = (String)GetStateValue("InitialLICENSENO");

            if (licenseNoTemplateNavBar != null && license != null && license.Length > 0)
                licenseNoTemplateNavBar.Enabled = false;

            // Cleared after one use, so a later load on the same instance leaves the license field
            // editable.
            ClearStateValue("InitialLICENSENO");

            // Binds the field to the live page control and stores it in state for use after
            // popups.
            ebInspectionHours = FindControl<EditBox>("ebInspHrs");
            SaveStateValue("ebInspectionHours", ebInspectionHours);

            return result;
        }

        /// <summary>
        /// Reimplementation of VisualApplet.InitView
        /// </summary>
        /// <param name="objKey"></param>
        /// <returns></returns>
        public Result InitView(Object objKey)
        {
            // Opens the page in an 800 by 636 window with the license number preset, storing the
            // key so InitialLoad can lock the license field.
            Result oResult = Result.Success;

            // The key must be a string or null; any other type throws InvalidCastException here.
            String strLicennceNo = (String)objKey;

            // Read and then cleared by InitialLoad.
            SaveStateValue("InitialLICENSENO", objKey);

            oResult = OpenWindow(PagePath + @"/CreateTradeInspection.aspx", 800, 636);

            // With a license number, both the inspection's license and the separate TradeLicense
            // component get the number; with null nothing is preset and the field stays editable.
            if (strLicennceNo != null)
            {
                IInspection oInspection = (IInspection)CompList.GetByID(m_INSP);
                oInspection.TradeLicense.LicenseNumber = strLicennceNo;

                ITradeLicense oTradeLicense = (ITradeLicense)CompList.GetByID("TradeLicense");
                if (oTradeLicense != null)
                {
                    oTradeLicense.LicenseNumber = strLicennceNo;
                }
            }

            return oResult;
        }
        #endregion OVERRIDE Functions

        #region OVERRIDE Set/ Init_

        /// <summary>
        /// Create all needed objects w/default values
        /// </summary>
        /// <returns>Result</returns>
        protected override Result SetDefaultValues()
        {
            // Components are added only after the base defaults succeed.
            Result oResult = base.SetDefaultValues();
            // Each entry is added only when missing, so repeated calls keep the objects and any
            // values already entered.
            if (oResult.IsSuccess)
            {
                /* Add objects to CompList */
                if (CompList.GetByID(m_INSP) == null)
                    CompList.Add("Welririx.CDR.TradeLicense.Inspection", m_INSP);
                if (CompList.GetByID("TradeLicense") == null)
                    CompList.Add("Welririx.CDR.TradeLicense.TradeLicense", "TradeLicense");

                // A new component is created on every call but added only if no re-inspection
                // entry exists.
                IInspection reInspection = ServerApplication.NewComponent<IInspection>(CurrentUser);
                if (CompList.GetByID(m_TradeReInspection) == null)
                    CompList.Add(reInspection, m_TradeReInspection);

                // Same pattern as the re-inspection: created each time, kept only when the entry
                // is absent.
                IInspectionCodeViolation oCV = ServerApplication.NewComponent<IInspectionCodeViolation>(CurrentUser);
                if (CompList.GetByID(m_TradeComplianceInfo) == null)
                {
                    CompList.Add(oCV, m_TradeComplianceInfo);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Clean up the stored session variables
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears every key this applet stores, including "SaveInsp", so a new session does not
            // start in the second, validation-free save pass.
            base.CleanUpStateSettings();

            ClearStateValue(m_CURRAPPLTYPE);
            ClearStateValue("InitialLICENSENO");
            ClearStateValue(SessionPopupSource);

            ClearStateValue("SaveInsp");

            ClearStateValue("ebInspectionHours");
        }

        /// <summary>
        /// Save all the state settings so we can return to this screen from a popup
        /// </summary>
        protected override void SaveStateSettings()
        {
            // Keeps the hours control so RetrieveStateSettings can restore it after a popup
            // returns.
            base.SaveStateSettings();

            SaveStateValue("ebInspectionHours", ebInspectionHours);
        }

        /// <summary>
        /// Retrieve all the saved state settings and rebuild the screen w/it
        /// </summary>
        /// <returns></returns>
        protected override Result RetrieveStateSettings()
        {
            // Restores the hours control saved by SaveStateSettings or InitialLoad; without it the
            // negative-hours message would use the default control's ID.
            Result rResult = base.RetrieveStateSettings();

            ebInspectionHours = (EditBox)GetStateValue("ebInspectionHours");

            return rResult;
        }

        #endregion OVERRIDE Set/ Init_

        /// <summary>
        /// Create, validate and save the trade inspection...
        /// </summary>
        /// <returns>Result</returns>
        public Result SaveTradeInspection()
        {
            // Runs in two passes: a first pass validates and may open a popup or modal and return,
            // and a second pass, marked by "SaveInsp" equal to "true", skips validation and
            // records the result with the re-inspection.
            Result rResult = Result.Success;
            Boolean bSchedule = false, bFailed = false;

            // With no flag in state the string stays empty, which counts as a first pass.
            String SaveInspInfo = "";
            if (GetStateValue("SaveInsp") != null)
                SaveInspInfo = (String)GetStateValue("SaveInsp");
            // The flag holds for one pass only, so a save after a failed second pass validates again.
            ClearStateValue("SaveInsp");

            // RESULT
            IInspection oTradeInspection = (IInspection)CompList.GetByID(m_INSP);
            // TRADE
            ITradeLicense oTrade = (ITradeLicense)CompList.GetByID("TradeLicense");
            // Without both components nothing is saved and Success is returned.
            if (oTradeInspection != null && oTrade != null)
            {
                // First pass only: fill the inspection from the form and validate it.
                if (SaveInspInfo.CompareTo("true") != 0)
                {
                    String code = "";
                    String desc = "";

                    code = (String)GetControlValContaining("ebInspectionType");
                    desc = (String)GetControlValContaining("ebInspectionDescription");

                    // Loads the license by the number typed, then copies its license type onto the
                    // inspection type so type lookups are limited to that license type.
                    oTradeInspection.TradeLicense.LicenseNumber = (String)GetControlValue("ebLicenseNumber");
                    oTradeInspection.TradeLicense.LoadByID();
                    oTradeInspection.InspectionType.LicenseType.LicenseTypeKey = oTradeInspection.TradeLicense.LicenseType.LicenseTypeKey;

                    // With no description chosen, counts the inspection types of this license type
                    // whose code begins with the entered code; for example an entered "A" matching
                    // two codes opens the type popup and returns, while exactly one match fills in
                    // its description.
                    if (desc == "")
                    {
                        //Check for multiple InspectionTypes legitiate if no description selected
                        IInspectionTypeCollection InspTypeCollection = NewComponent<IInspectionTypeCollection>();
                        DBOperativeCollection operatives = new DBOperativeCollection();
                        operatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.LicenseType", ComparisonOperator.Equal, oTradeInspection.TradeLicense.LicenseType.LicenseTypeKey));
                        operatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.Code", ComparisonOperator.Begins, code));
                        InspTypeCollection.Load(operatives);

                        // The save resumes only when the user saves again after picking a type.
                        if (InspTypeCollection.Count > 1)
                        {
                            rResult += TradeInspectionTypePopup();
                            return rResult;
                        }
                        else if (InspTypeCollection.Count == 1)
                        {
                            // Loads the type by the entered code and license type and writes its
                            // description into the description field; with zero matches the code
                            // goes straight to validation.
                            IInspectionType newInspectionType = NewComponent<IInspectionType>();
                            newInspectionType.Code = code;
                            newInspectionType.LicenseType.LicenseTypeKey = oTradeInspection.TradeLicense.LicenseType.LicenseTypeKey;
                            newInspectionType.Load();
                            rResult += SetControlValueContaining("ebInspectionDescription", newInspectionType.Description);
                        }
                    }

                    // Validate sets bFailed for access, assignee, result and page-control
                    // failures; its messages are already shown.
                    rResult += Validate(oTradeInspection, oTrade, out bFailed);

                    String _Hours = Converter.CastToString(GetControlValueContaining("ebInspHrs"));
                    // Localized text for the hours validation message.
                    String NegativeHours = LoadLocalString("NegativeHours");

                    // A minus sign anywhere in the hours blocks the save, so nothing is added
                    // until the hours are corrected.
                    if(_Hours.Length > 0 && _Hours.Contains("-"))
                    {
                     //Set Validation Message
                         Page.AddCommand(new CmdSetValidationMsg(ebInspectionHours.ID, NegativeHours));
                         bFailed = true;
                     }
                }

                // Continues only when nothing failed and the result is not a no-data result.
                if (rResult.IsSuccess && !rResult.IsNoDataFound && !bFailed)
                {
                    if (SaveInspInfo.CompareTo("true") != 0)
                    {
                        // A partial result whose result code asks for a partial check forces a
                        // re-inspection to be scheduled.
                        if (oTradeInspection.InspectionResult.Code.Trim() != "" && oTradeInspection.InspectionResult.CheckForPartial && oTradeInspection.IsPartial)
                        {
                            bSchedule = true;
                        }

                        // Either case opens a 700 by 636 modal for the re-inspection details and
                        // returns; OnReInspectionOkay then sets the flag for the second pass.
                        if (bSchedule || oTradeInspection.InspectionResult.ResultAction ==  TradeInspectionResultAction.SingleScheduleComplianceInspection)
                        {
                            // bring up 2nd window to get the certain criteria...
                            rResult += OpenModalWindow(PagePath + @"/TradeReInspection.aspx", 700, 636, "Schedule Re-Inspection");
                            return rResult;
                        }
                    }

                    // The schedule condition is checked only when a scheduled date and time has
                    // been entered.
                    if (oTradeInspection.ScheduledDateTime != NullDefault.DateTimeDefault)
                    {
                        rResult += oTradeInspection.CheckScheduleCondition();
                    }
                    if (rResult.IsSuccess)
                    {
                        // Adds the inspection to the license; the result code checked below maps
                        // to the invalid-type message on the type field.
                        rResult += oTrade.AddInspection(oTradeInspection);

                        if (rResult.HasFailed)
                        {
                            if (rResult.Code == 4748003)
                            {
                                rResult += DisplayMessage("InvalidInspType", "ebInspectionType");
                            }
                        }
                        else
                        {
                            // Second pass only: applies the schedule formula and records the
                            // result together with the re-inspection and code violation.
                            if (SaveInspInfo.CompareTo("true") == 0)
                            {
                                rResult += ScheduleReInspection(oTradeInspection);
                            }

                            if (rResult.IsSuccess)
                            {
                                // The license moves to its next state only when a result code was
                                // entered.
                                if (oTradeInspection.InspectionResult.Code.Trim() != "")
                                {
                                    rResult += oTrade.ProcessNextState();
                                }
                                if (rResult.IsSuccess)
                                {
                                    // The license key, inspection number and key are passed on so
                                    // the success message and the viewer applet can show the new
                                    // inspection.
                                    Int32 iLicenseKey = oTradeInspection.TradeLicense.TradeLicenseKey;
                                    String strInspectionNo = oTradeInspection.InspectionKey.ToString();
                                    Int32 iInspectionKey = oTradeInspection.InspectionKey;

                                    // With a parent the view closes back to it; otherwise the home
                                    // page is shown and the status applet opens with the same
                                    // arguments.
                                    if (ParentDelegate != null)
                                        CloseView(iLicenseKey, null, true, true, iLicenseKey, "Successfully created Inspection #", strInspectionNo, "", "Welririx.CDR.TradeLicense.TradeInspectionViewerApplet", iInspectionKey);
                                    else
                                    {
                                        ReturnToHomePage();
                                        CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseStatusApplet", null, true, true, iLicenseKey, "Successfully created Inspection #", strInspectionNo, "", "Welririx.CDR.TradeLicense.TradeInspectionViewerApplet", iInspectionKey);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return rResult;
        }

        /// <summary>
        /// Checks type, access rights, assignee and result for a new inspection, showing a message
        /// for each problem and setting failed so SaveTradeInspection stops. If either argument is
        /// null it returns Success with failed false.
        /// </summary>
        public Result Validate ( IInspection objTradeInspection , ITradeLicense oTrade , out Boolean failed )
        {
            Result oRes = Result.Success;
            failed = false;
            if ( objTradeInspection != null && oTrade != null )
            {
                // The type is validated only when a key of at least 1 and a code that is neither
                // empty nor a single space are present.
                if ( objTradeInspection.InspectionType.InspectionTypeKey >= 1 && objTradeInspection.InspectionType.Code.Length > 0 && objTradeInspection.InspectionType.Code.CompareTo(" ") != 0 )
                {
                    oRes += objTradeInspection.InspectionType.ValidateInspectionType();
                }
                // A blank result code clears the result and the result-by employee, so no partial
                // result is recorded.
                if ( objTradeInspection.InspectionResult.Code.Trim().Equals(NullDefault.StringDefault) )
                {
                    objTradeInspection.InspectionResult.Clear();
                    objTradeInspection.ResultBy.Clear();
                }
                // Failed page controls or type validation set failed without adding a message
                // here.
                if ( ValidatePageControls() && oRes.IsSuccess )
                {

					// CHECK FOR DATA ROW ACCESS IN NEW ACCESS CONTROL MODEL
                    string licenseType = objTradeInspection.InspectionType.LicenseType.LicenseType;
                    string inspType = objTradeInspection.InspectionType.Code;

                    // Access tuple for creating an inspection of this inspection type under this
                    // license type.
                    string[] params2check = new string[8] 
                    { 
                        "CDR",                      //Family
                        "Trade License",            //Module
                        "License Types",            //TS
                        licenseType,                //PK1
                        "Inspection",               //TT
                        inspType,                   //PK2
                        "Create Inspection",        //Action
                        "Create Inspection"         //Sub Action
                    };

                    // Access tuple for creating an inspection while the license has its current
                    // status code.
                    string[] stsparams = new string[8] 
                    { 
                        "CDR",                      //Family
                        "Trade License",            //Module
                        "Status Codes",             //TS
                        "Inspection",               //PK1
                        "Create Inspection",        //PK2
                        "Create",                   //Action
                        "Status",                   //PK3
                        objTradeInspection.TradeLicense.TradeStatus.Code     //PK4
                    };
                    

                    Result permitTypeAccessId = default(Result);
                    Result trStatusId = default(Result);

                    // GetAccessId reports whether each tuple can be resolved; both must resolve
                    // before HasAccess is asked.
                    CurrentUser.GetAccessId(params2check, ref permitTypeAccessId);
                    CurrentUser.GetAccessId(stsparams, ref trStatusId);

                    if (permitTypeAccessId.IsSuccess && trStatusId.IsSuccess)
                    {
                        // Both rights are needed; otherwise the type field gets
                        // InvalidUserAccessInspType.
                        if (CurrentUser.HasAccess(params2check) && CurrentUser.HasAccess(stsparams))
                        {
                            // A blank license number on the license component, empty or one space,
                            // is filled from the inspection's license.
                            if (oTrade.LicenseNumber.Length == 0 || oTrade.LicenseNumber.CompareTo(" ") == 0)
                            {
                                oTrade.LicenseNumber = objTradeInspection.TradeLicense.LicenseNumber;
                            }
                            // An entered assignee must be an inspector; a blank assignee is
                            // allowed.
                            if (objTradeInspection.AssignedTo != null && objTradeInspection.AssignedTo.EmployeeID.Length > 0 && objTradeInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                            {
                                if (!objTradeInspection.AssignedTo.IsInspector)
                                {
                                    oRes += DisplayMessage("InvalidAssignee", "ebAssignedTo");
                                    failed = true;
                                }
                            }
                            // The arrays are reused for the record-results rights, checked only
                            // when a result code is entered.
                            params2check = new string[8] 
                            { 
                                "CDR",                      //Family
                                "Trade License",            //Module
                                "License Types",             //TS
                                licenseType,                 //PK1
                                "Inspection",                //TT
                                inspType,                    //PK2
                                "Record Inspection Results",        //Action
                                "Record Inspection Results"         //Sub Action
                            };

                            stsparams = new string[8] 
                            { 
                                "CDR",                      //Family
                                "Trade License",            //Module
                                "Status Codes",             //TS
                                "Inspection",               //PK1
                                "Record Inspection Results",        //PK2
                                "View",                   //Action
                                "Status",                   //PK3
                                objTradeInspection.TradeLicense.TradeStatus.Code     //PK4
                            };

                            if (objTradeInspection.InspectionResult.Code.Trim() != "")
                            {
                                // Lacking either record-results right marks the result field
                                // invalid.
                                if (!CurrentUser.HasAccess(params2check) || !CurrentUser.HasAccess(stsparams))
                                {
                                    oRes += DisplayMessage("InvalidResultsAccess", "ebInspectionResult");
                                    failed = true;
                                }
                                else
                                {
                                    // The result code must be valid for the RESULTBY filter group
                                    // of this inspection type.
                                    if (!CDRUtils.ValidateFilterCode(CDRProductFamily.TradeLicense, CDRFilterCodeGroupType.RESULTBY, objTradeInspection.InspectionType.InspectionTypeKey, objTradeInspection.InspectionResult.Code, CurrentUser))
                                    {
                                        oRes += DisplayMessage("InvalidResult", "ebInspectionResult");
                                        failed = true;
                                    }
                                    // The current user is set as the result-by employee even when
                                    // the filter check above fails.
                                    objTradeInspection.ResultBy.EmployeeID = CurrentUser.Employee.EmployeeID;
                                }
                            }
                        }
                        else
                        {
                            oRes += DisplayMessage("InvalidUserAccessInspType", "ebInspectionType");
                            failed = true;
                        }
                    }
                    else
                    {
                        // Reached when either access tuple cannot be resolved.
                        oRes += DisplayMessage("InvalidInspTypeAccess", "ebInspectionType");
                        failed = true;
                    }
                }
                else
                {
                    failed = true;
                }
            }

            return oRes;
        }

        /// <summary>
        /// Schedule (potential) reinspection with all the settings from OnReInspectionOKay
        /// 
        /// Record inspection...
        /// </summary>
        /// <returns>Result</returns>
        public Result ScheduleReInspection(IInspection objTradeInspection)
        {
            // Applies the inspection type's schedule formula to the re-inspection and then records
            // the inspection result with the re-inspection and code violation.
            Result rResult = Result.Success;

            IInspection reInspection = (IInspection)CompList.GetByID(m_TradeReInspection);
            IInspectionCodeViolation newCV = (IInspectionCodeViolation)CompList.GetByID(m_TradeComplianceInfo);

            if (objTradeInspection != null && reInspection != null)
            {
                // The formula runs only when the re-inspection has a scheduled date and the
                // formula's handler key is above 1.
                if (reInspection.ScheduledDateTime != NullDefault.DateTimeDefault && objTradeInspection.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
                {
                    Object strValue = null;
                    // The handler's result replaces, rather than adds to, the running result.
                    rResult = ServerApplication.InvokeSpecificEvent(objTradeInspection.InspectionType.ScheduleConditionFormula.HandlerKey,
                                                                     CurrentUser.UserInfo,
                                                                     ref strValue,
                                                                     objTradeInspection.TradeLicense, reInspection);

                    // Only a Boolean false from the handler cancels the schedule; null or any
                    // other type leaves it unchanged.
                    if (rResult.IsSuccess && strValue != null && strValue.GetType() == typeof(Boolean) && ((Boolean)strValue) == false)
                    {
                        reInspection.ScheduledDateTime = NullDefault.DateTimeDefault;
                        // An empty control ID sends this message to a message box.
                        rResult += DisplayMessage("NotSchedule", "");
                    }
                }
                // The result is recorded whether or not the handler succeeded, and its result is
                // combined with the handler's.
                rResult += objTradeInspection.RecordInspectionResult(reInspection, newCV);
            }

            return rResult;
        }

        /// <summary>
        /// private function to display 
        /// </summary>
        /// <param name="p_strMsgID"></param>
        /// <param name="p_strControlID"></param>
        /// <returns></returns>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            // Loads the localized text for the message ID; if that fails nothing is shown and the
            // failed result is returned.
            Result oResult = Result.Success;
            string msg = NullDefault.StringDefault;
            oResult += ServerApplication.Strings.LoadLocalString(ref msg,
              this, p_strMsgID);
            if (oResult.IsSuccess)
            {
                // When the control ID equals NullDefault.StringDefault the text goes to an OK
                // message box; otherwise it becomes that control's validation message.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                    oResult += OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.OK);
                else
                    oResult += SetValidationMessage(p_strControlID, msg);
            }

            return oResult;
        }

        /// <summary>
        /// Popup to allow a user to select the valid trade licenses
        /// </summary>
        /// <returns></returns>
        public Result TradeLicensesPopup()
        {
            Result rResult = Result.Success;
            object[] parms = new object[1] { true };

            // PopupClosed writes the selected license back to this source control.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            rResult = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicensesPopupApplet", new EventDelegate(PopupClosed), parms);

            return rResult;
        }

        /// <summary>
        /// Popup to allow a user to select an appropriate inspection type...
        /// </summary>
        /// <returns></returns>
        public Result TradeInspectionTypePopup()
        {
            Result rResult = Result.Success;
            String strLicenseTypeValue = "";
            String strInspectionDescriptionValue = "";


            // Holds the entered inspection type code, passed with the description so the popup can
            // pre-filter.
            strLicenseTypeValue = (String)GetControlValContaining("ebInspectionType");
            strInspectionDescriptionValue = (String)GetControlValContaining("ebInspectionDescription");

            IInspection tradeInspection = (IInspection)CompList.GetByID(m_INSP);
            if (tradeInspection != null)
            {
                // Loads the license from the typed number so the popup receives the inspection
                // with its license type.
                tradeInspection.TradeLicense.LicenseNumber = (String)GetControlValue("ebLicenseNumber");
                tradeInspection.TradeLicense.LoadByID();
            }
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            rResult = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionTypePopupApplet", new EventDelegate(InspectionTypePopupClosed), true, tradeInspection, true, strLicenseTypeValue, strInspectionDescriptionValue);

            return rResult;
        }

        /// <summary>
        /// Called after the inspection type popup closes... send the result back
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result InspectionTypePopupClosed(params object[] info)
        {
            // Ignores the close unless a GridState came back and a source control is still
            // recorded.
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                String strControl = (String)VContext.Session[SessionPopupSource];
                // Removed right away so a later close cannot write into this control again.
                VContext.Session.Remove(SessionPopupSource);

                GridState selected = info[0] as GridState;
                IInspection tradeInspection = (IInspection)CompList.GetByID(m_INSP);

                if (selected != null && selected.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow row in selected.SelectedRows)
                    {
                        foreach (GridState.GridCell gridCell in row.Cells)
                        {
                            if (gridCell.Column.ID != null)
                            {
                                // Only a key above 1 is copied to the inspection type; int.Parse
                                // throws if the cell is not a number.
                                if (gridCell.Column.Bind.CompareTo("InspectionType.InspectionTypeKey") == 0)
                                {
                                    int InspectionTypeKeyValue = int.Parse(gridCell.Value.ToString());
                                    if (InspectionTypeKeyValue > 1 && tradeInspection != null)
                                    {
                                        tradeInspection.InspectionType.InspectionTypeKey = InspectionTypeKeyValue;
                                    }
                                }
                                else if (gridCell.Column.Bind.CompareTo("InspectionType.Code") == 0)
                                {
                                    // Code and description both go to the same source control, so
                                    // whichever of those columns comes later in the row wins.
                                    this.SetControlValue(strControl, gridCell.Value.ToString());
                                }
                                else if (gridCell.Column.Bind.CompareTo("InspectionType.Description") == 0)
                                {
                                    this.SetControlValue(strControl, gridCell.Value.ToString());
                                }
                            }
                        }
                    }
                }
                
            }

            return Result.Success;
        }
        /// <summary>
        /// Popup closed... need to set the value back to the field identified
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result PopupClosed(params object[] info)
        {
            // A GridState supplies its selected key; any other first argument is written back as
            // its string form.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    String strControl = (String)VContext.Session[SessionPopupSource];
                    // The source key is removed even when no key was selected, so nothing is
                    // written then.
                    VContext.Session.Remove(SessionPopupSource);

                    GridState selected = info[0] as GridState;

                    if (selected.SelectedKey != null)
                    {
                        return SetControlValue(strControl, Converter.CastToString(selected.SelectedKey));
                    }
                }
            }
            else if (info != null && info.Length > 0)
            {
                if (VContext.Session[SessionPopupSource] != null)
                {
                    String strControl = (String)VContext.Session[SessionPopupSource];
                    VContext.Session.Remove(SessionPopupSource);

                    SetControlValue(strControl, info[0].ToString());
                }
            }

            return Result.Success;
        }

        /// <summary>
        /// Allow a user to pull up the result codes...
        /// </summary>
        /// <returns></returns>
        public Result OnResultCodePopup()
        {
            Result rResult = Result.Success;

            // get list info, call applet, when applet returns, set info...
            IInspectionResult inspectionResult = (IInspectionResult)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.InspectionResult", null, CurrentUser);
            if (inspectionResult != null)
            {
                inspectionResult.Code = (String)GetControlValueContaining("ebInspectionResult");
            }

            IInspection tradeInspection = (IInspection)CompList.GetByID(m_INSP);
            // The popup opens only when the inspection exists, because it needs the inspection
            // type key.
            if (tradeInspection != null)
            {
                VContext.Session[SessionPopupSource] = VContext.SourceID;
                // Lists RESULTBY filter codes for this inspection type, starting from the entered
                // code.
                rResult = CallChildApplet("Welririx.CDR.TradeLicense.TradeFilterCodePopupApplet", new EventDelegate(PopupClosed), CDRFilterCodeGroupType.RESULTBY, tradeInspection.InspectionType.InspectionTypeKey, inspectionResult.Code);
            }

            return rResult;
        }

        /// <summary>
        /// Allow a user to look up a trade permit...
        /// </summary>
        /// <returns></returns>
        public Result OnTradeInspectionPopup()
        {
            Result rResult = Result.Success;
            object[] parms = new object[1] { true };
            try
            {
                // Clears the same-trip number when it is exactly 1; for example "1" is cleared,
                // "25" is kept, and "abc" makes int.Parse throw, which the catch also clears.
                if ((GetControlValueContaining("ebSameTripInspNo") != null) &&
                    (Converter.CastToString(GetControlValueContaining("ebSameTripInspNo")).Length > 0) &&
                    (int.Parse(Converter.CastToString(GetControlValueContaining("ebSameTripInspNo"))) == 1))
                {
                    SetControlValueContaining("ebSameTripInspNo", "");
                }
            }
            catch
            {
                SetControlValueContaining("ebSameTripInspNo", "");
            }
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            rResult = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionPopupApplet", new EventDelegate(PopupClosed), parms);
            return rResult;
        }

        /// <summary>
        /// Handle the OK button from the popup on the reinspection
        /// </summary>
        /// <returns>Result</returns>
        public Result OnReInspectionOkay()
        {
            // Validates the re-inspection modal and, when the assignee is acceptable, closes it
            // and sets the flag for the second save pass.
            Result rResult = Result.Success;
            Boolean bProcess = true;

            if (ValidatePageControls())
            {
                IInspection reInspection = (IInspection)CompList.GetByID(m_TradeReInspection);

                // do check of user and inspection type?
                if (reInspection != null)
                {
                    //Validate user is inspector
                    if (reInspection.AssignedTo != null && reInspection.AssignedTo.EmployeeID.Length > 0 && reInspection.AssignedTo.EmployeeID.CompareTo(" ") != 0)
                    {
                        if (reInspection.AssignedTo.IsInspector)
                        {
                            reInspection.IsAssigned = true;
                        }
                        else
                        {
                            bProcess = false;
                            // Shows a message box and leaves the modal open.
                            rResult += DisplayMessage("InvalidAssignee", "");
                        }
                    }
                    else
                    {
                        reInspection.IsAssigned = false;
                    }
                    if (bProcess)
                    {
                        // Replaces any earlier messages' result with the close result.
                        rResult = CloseModalView("SaveTradeInspection");
                        // Read once and cleared by SaveTradeInspection, so only the next save
                        // skips validation.
                        SaveStateValue("SaveInsp", "true");
                    }
                }
            }
            return rResult;
        }

        /// <summary>
        /// allow a user to process the cancel of the screen
        /// </summary>
        /// <returns></returns>
        public Result OnCancelClick()
        {
            // Does not set "SaveInsp", so the next save repeats the full first pass.
            return CloseModalView(false);
        }
    }
}
