/*
 * Runs the trade license inspection search screen and adds delete and check-in actions to it, each
 * confirmed in a modal window, plus popups that fill search criteria. State values carry data
 * between steps. CurrentPage tells InitialLoad which page is loading. DeletedKey and CheckInKey
 * hold the inspection chosen in the grid until the confirm handler runs. OnDeleteInspection or
 * CheckInInspections reads the single selected row's key, saves it and opens the modal.
 * InitialLoad then fills the modal's label. OK closes the modal with the name of
 * DeleteTradeInspection or CheckInTradeInspection, which loads the inspection, acts on it, shows a
 * message and searches again.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Search applet for trade license inspections.
	/// </summary>
	public class SearchTradeInspectionsApplet : SearchApplet
	{
		public SearchTradeInspectionsApplet()
		{
		}

        protected string SessionPopupSource
        {
            // Session key unique to this applet instance: an InstanceId of "abc" gives
            // "abc_SOURCE", so two open search applets do not overwrite each other's popup source.
            get { return ((Context)VContext).InstanceId + "_SOURCE"; }
        }

        public override Result InitView()
        {
            // Saving the search page name means InitialLoad matches neither confirm page and
            // leaves both labels alone.
            SaveStateValue("CurrentPage", "SearchTradeInspections.ascx");
            return InitView(false, PagePath + "/SearchTradeInspections.ascx"); 
        } // InitView

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Clears the keys and page name, so a later use of the applet does not reuse a stale
            // inspection key.
            ClearStateValue("CurrentPage");            
            ClearStateValue("DeletedKey");
            ClearStateValue("ApGroupKey");
            ClearStateValue("CheckInKey");
        } // CleanUpStateSettings

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            try
            {
                res = base.InitialLoad();
                if (res.IsSuccess)
                {
                    // The page that is loading decides which confirmation label, if any, gets
                    // filled; both modals load through this same applet.
                    string sPageCurrent = (string)GetStateValue("CurrentPage");

                    if (sPageCurrent.CompareTo("TradeInspectionDeleteConfirm.aspx") == 0)
                    {
                        // Unboxes the key saved by OnDeleteInspection; keys of 1 or less were
                        // never saved as valid, so they are skipped below.
                        int iKey = (int)GetStateValue("DeletedKey");
                        TextButton lblDelTradeInspections = (TextButton)FindControl("tbTradeDeleteConfirm");

                        if (lblDelTradeInspections != null && iKey > 1)
                        {
                            IInspection oInspection = (IInspection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Inspection", null, CurrentUser);
                            
                            if (oInspection != null)
                            {
                                oInspection.InspectionKey = iKey;
                                // res takes the load result; when the load fails, the label keeps
                                // its markup text and the failure is returned.
                                res = oInspection.LoadByKey();
                                
                                if (res.IsSuccess)
                                {
                                    string sConfirm = "  Delete Inspection # " + oInspection.InspectionKey + "?";
    
                                    lblDelTradeInspections.Text = sConfirm;
                                }
                            }
                        } 
                    }
                    //-- Allow Users to Check In an Inspection from Search
                    if (sPageCurrent.CompareTo("TradeInspectionCheckInConfirm.aspx") == 0)
                    {
                        int iKey = (int)GetStateValue("CheckInKey");
                        TextButton lblCheckInTradeInspections = (TextButton)FindControl("tbTradeCheckInConfirm");

                        // The label only exists on the check-in confirm page, so a missing control
                        // skips the lookup.
                        if (lblCheckInTradeInspections != null && iKey > 1)
                        {
                            IInspection oInspection = (IInspection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Inspection", null, CurrentUser);
                            
                            if (oInspection != null)
                            {
                                oInspection.InspectionKey = iKey;
                                res = oInspection.LoadByKey();
                                
                                if (res.IsSuccess)
                                {
                                    string sConfirm = "  Check-In Inspection # " + oInspection.InspectionKey + "?";
    
                                    lblCheckInTradeInspections.Text = sConfirm;
                                    lblCheckInTradeInspections.Font.Underline = true;
                                    // Makes the label a link that zooms to the inspection viewer
                                    // for this key, so the user can open the inspection before
                                    // confirming.
                                    lblCheckInTradeInspections.ClickCommand = new CmdZoom("Welririx.CDR.TradeLicense.TradeInspectionViewerApplet", iKey, null);

                                }
                            }
                        } 
                    }
                 }
            }
            catch(Exception ex)
            {
                // Any exception is shown in an error box instead of propagating; res keeps
                // whatever it held before the throw.
                OpenErrorBox(ex);
            }

            return res;
        } // InitialLoad

        public Result OnDeleteInspection()
		{		
            Result res = Result.Success;
            int iKey = 0;

            // Returns 0 when no grid, no row or several rows are selected (a message is already
            // shown), so neither branch below runs.
            iKey = GetInspectionKey();
            
            // Keys above 1 are valid; a key of exactly 1 means the row has no usable record key.
            if (iKey > 1)
            {
                SaveStateValue("DeletedKey", iKey);
                SaveStateValue("CurrentPage", "TradeInspectionDeleteConfirm.aspx");
                res = OpenModalWindow(PagePath + "/TradeInspectionDeleteConfirm.aspx", 400, 236, "Inspection Delete Confirm");
            }
            else if (iKey == 1)
            {
                OpenMessageBox("There is no APTradeKEY associated with the selected record");
            }

			return res;
		} // onDeleteInspection

        public Result OnDeleteConfirmCancel()
        {
            // Cancel closes the modal without running any handler, so DeletedKey stays in state
            // until CleanUpStateSettings or the next delete.
            return CloseView(false);
        } // OnDeleteConfirmCancel

        public Result OnDeleteConfirmOK()
        {
            // The string matches the DeleteTradeInspection method, which is the step that actually
            // deletes after the modal closes.
            return CloseModalView("DeleteTradeInspection");
        } // OnDeleteConfirmOK

        public Result DeleteTradeInspection()
        {
            Result res = Result.Success;

            try
            {
                int iKey = (int)GetStateValue("DeletedKey");

                if (iKey > 1)
                {
                    // The key read here is the one saved when the modal opened, not the current
                    // grid selection, which may have changed.
                    res = DoTradeDelete(iKey);
                }
            }
            catch(Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        } // DeleteTradeInspection

        /// <summary>
        /// Checks in the inspection saved under CheckInKey by CheckInInspections: it is back from
        /// the mobile device. Then the search runs again.
        /// </summary>
        public Result CheckInTradeInspection()
        {
            Result res = Result.Success;

            try
            {
                int iKey = (int)GetStateValue("CheckInKey");

                if (iKey > 1)
                {
                    IInspection oInspection = (IInspection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Inspection", null, CurrentUser);
                    oInspection.InspectionKey = iKey;
                    res = oInspection.LoadByKey();

                    // Check-in runs only after a successful load, so an unknown key stops before
                    // any change.
                    if (res.IsSuccess)
                        res = oInspection.CheckIn();

                    if (res.IsSuccess)
                    {
                        DisplayMessage("InspCheckedIn", new object[] { iKey });
                        // Searching again refreshes the grid so it shows the inspection's new
                        // state.
                        res += PerformSearch();
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        } // CheckInTradeInspection


        public Result OnCheckInConfirmCancel()
        {
            return CloseView(false);
        } // OnCheckInConfirmCancel

        public Result OnCheckInConfirmOK()
        {
            // Names CheckInTradeInspection as the step that runs once the confirm modal closes.
            return CloseModalView("CheckInTradeInspection");
        } // OnCheckInConfirmOK


        public Result CheckInInspections()
        {		
            Result res = Result.Success;
            int iKey = 0;

            iKey = GetInspectionKey();
            
            if (iKey > 1)
            {
                // Same flow as OnDeleteInspection, but the key goes under CheckInKey so a pending
                // delete key is not overwritten.
                SaveStateValue("CheckInKey", iKey);
                SaveStateValue("CurrentPage", "TradeInspectionCheckInConfirm.aspx");
                res = OpenModalWindow(PagePath + "/TradeInspectionCheckInConfirm.aspx", 400, 236, "Inspection Check-In Confirm");
            }
            else if (iKey == 1)
            {
                OpenMessageBox("There is no APTradeKEY associated with the selected record");
            }

			return res;      
        }


        public Result ShowInspectionAppTypePopup()
        {
            // InspectionAppTypePopupClosed is the callback that receives the popup's grid state
            // when it closes.
            return OpenCustomSearchWindow(new EventDelegate(InspectionAppTypePopupClosed), true, true, PagePath + "/TradeInspectionAppTypePopup.ascx");
        } // ShowInspectionAppTypePopup

        public Result InspectionAppTypePopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState res = info[0] as GridState;

                string strInspectionBind = "InspectionType.Code";

                if (res.SelectedKey != null && strInspectionBind != null && res.SelectedRows.Count > 0)
                {
                    int iColumnIndex = 0;

                    // Finds the column bound to InspectionType.Code; the loop leaves iColumnIndex
                    // at the first match.
                    for (iColumnIndex = 0; iColumnIndex < res.Columns.Count; ++iColumnIndex)
                    {
                        if (res.Columns[iColumnIndex].Bind == strInspectionBind)
                            break;
                    }

                    IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
                    // Writes the code from the first selected row into the first control whose key
                    // contains ebInspType, then returns at once.
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Key.ToString().IndexOf("ebInspType") != -1)
                            return SetControlValue(enumerator.Key.ToString(), Converter.CastToString(res.SelectedRows[0].Cells[iColumnIndex].Value));
                    }
                }
            }

            // Reached when nothing was selected or no matching control was found.
            return Result.NoDataFound;
        } // InspectionAppTypePopupClosed


        public Result OnGroupNamePopup()
        {
            Result res = Result.Success;

            string strControlToUpdate = GetControlValueContaining("ebGroupName").ToString();
            string strApplet = "Welririx.CDR.ApplicationGroupPopupApplet";
            EventDelegate callBack = new EventDelegate(OnGroupClosePopup);
            // The child applet gets a flag, the trade license product family and the name of the
            // control to fill.
            object[] inputs = new object[] { true, Welririx.CDR.CDRProductFamily.TradeLicense, strControlToUpdate };

            res = CallChildApplet(strApplet, callBack, inputs);
            return res;
        }// OnGroupNamePopup

        public Result OnGroupClosePopup(params object[] val)
        {
            Result r = Result.Success;

            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState resultArray = val[0] as GridState;
                if (resultArray != null && resultArray.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow result in resultArray.SelectedRows)
                    {
                        foreach (GridState.GridCell resCell in result.Cells)
                        {
                            if (resCell.Column.ID != null)
                            {
                                // The key column is parsed and saved as ApGroupKey only when above
                                // 1; the name column goes into the source control.
                                if (resCell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    int sSelectedKey = int.Parse(resCell.Value.ToString());
                                    if (sSelectedKey > 1)
                                    {
                                       SaveStateValue("ApGroupKey", sSelectedKey);
                                    }
                                }
                                else if (resCell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
                                {
                                    SetControlValue(base.VContext.SourceID, resCell.Value.ToString());        // sets the returned value into the control
                                }
                            }
                        }
                    }
                }
            }
            // Always returns Success, even when nothing was selected.
            return r;
        }// OnGroupClosePopup

        public override Result PerformSearch()
        {
            Result res = Result.Success;

            string sControlName = null;

            bool bchkValue = false;
            
            DBOperativeCollection operatives = new DBOperativeCollection();

            IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    sControlName = enumerator.Key.ToString();
                    // Matches by suffix because control keys carry a container prefix ahead of the
                    // control ID.
                    if (sControlName.EndsWith("cbNoResultRecorded"))
                    {
                        bchkValue = (bool)enumerator.Value;
                        if(bchkValue == true)
                        {
                            // When the no-result box is checked, the search is limited to
                            // inspections whose result code equals a single space.
                            operatives.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equals, " "));
                        }
                    }
                }
            }
            // Extra where operations go through PerformSearchAddingWhereOps; without any, the
            // plain base search runs.
            if (operatives.Count > 0)
                res = PerformSearchAddingWhereOps(operatives);
            else
                res = base.PerformSearch();

            return res;
        }

        /// <summary>
        /// Returns the full key of the first control whose key ends with sName, or "" when none
        /// matches.
        /// </summary>
        private string GetControlName(string sName)
        {
            string sControlName = "";

            IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Key.ToString().EndsWith(sName))
                    {
                        sControlName = enumerator.Key.ToString();
                        break;
                    }
                }
            }

            return sControlName;
        }
        
        private Result DoTradeDelete(int nSelectedKey)
        {
            Result res = Result.Success;
            
            IInspection oInspection = (IInspection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Inspection", null, CurrentUser);

           if (oInspection != null)
            {
                oInspection.InspectionKey = nSelectedKey;
                res = oInspection.LoadByKey();

                if (res.IsSuccess)
                {
                    // The deletion goes through the inspection's own trade license object, which
                    // receives the loaded inspection.
                    res = oInspection.TradeLicense.DeleteInspection(oInspection);

                    if (res.IsSuccess)
                    {
                        DisplayMessage("InspDeleted", new object[] {nSelectedKey});

                        // Searching again after a delete removes the row from the grid.
                        res += PerformSearch();                    
                    }

                    // A 6012 result shows the ConstraintViolation message and is turned into
                    // Success, so the caller sees no error.
                    if (res.Code == 6012L)
                    {
                        DisplayMessage("ConstraintViolation");
                        res = Result.Success;
                    }
                }
            }

			return(res);
		}

        private int GetInspectionKey()
        {
            int iKey = 0;

            string sControlID = "";
            // Finds the inspections grid by suffix; the first key ending in gTradeInspections
            // wins.
            foreach (DictionaryEntry item in VContext.ControlValues)
            {
                if (item.Key.ToString().EndsWith("gTradeInspections"))
                {
                    sControlID = item.Key.ToString();
                    break;
                }
            }

            if (sControlID != null)
            {
                GridState gs = GetControlValue(sControlID) as GridState;
                if (gs != null)
                {               
                    // Exactly one row must be selected: one row with an InspectionKey cell of
                    // "1534" returns 1534, while zero or two rows show SingleGridEntryOnly and
                    // return 0.
                    if (gs.SelectedRows.Count == 1)
                    {
                        foreach (GridState.GridRow result in gs.SelectedRows)
                        {
                            foreach (GridState.GridCell resCell in result.Cells)
                            {
                                if (resCell.Column.ID != null)
                                {
                                    if (resCell.Column.Bind.CompareTo("Inspection.InspectionKey") == 0)
                                    {
                                        iKey = int.Parse(resCell.Value.ToString());
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DisplayMessage("SingleGridEntryOnly");
                    }
                }
                else
                {
                    // A missing grid state shows GridEntryMustBeSelected and returns 0.
                    DisplayMessage("GridEntryMustBeSelected");
                }
            }

            return iKey;
         }

        private Result DisplayMessage(string sMsgID)
        {
            Result res = Result.Success;
            string sMsg = null;

            // Loads a localized string by its ID; NoDataFound means no text exists, and then no
            // box is opened.
            res = LoadLocalString(ref sMsg, sMsgID);

            if (!res.IsNoDataFound)
            {
                OpenMessageBox(sMsg);
            }

            return res;
        }

        private Result DisplayMessage(string sMsgID, object[] sParam)
        {
            Result res = Result.Success;
            string sMsg = "";

            res = LoadLocalString(ref sMsg, sMsgID);

            if (!res.IsNoDataFound)
            {
                if (sParam != null)
                {
                    int iLen = sParam.Length;
                    // Fills up to five placeholders: a template with {0} and the parameter 1534
                    // shows 1534 there. With six or more parameters, or none, the template is
                    // shown unformatted.
                    switch (iLen)
                    {
                        case 1:
                            sMsg = string.Format(sMsg, sParam[0]);
                            break;
                        case 2:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1]);
                            break;
                        case 3:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2]);
                            break;
                        case 4:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2], sParam[3]);
                            break;
                        case 5:
                            sMsg = string.Format(sMsg, sParam[0], sParam[1], sParam[2], sParam[3], sParam[4]);
                            break;
                    }
                }

                OpenMessageBox(sMsg);
            }

            return res;
        } // DisplayMessage

        public Result TradeLicensesPopup()
        {
            Result res = Result.Success;
            object[] inputs = new object[1] { true };

            // Records which control opened the popup, so PopupClosed knows where to write the
            // chosen key.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            res = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicensesPopupApplet", new EventDelegate(PopupClosed), inputs);
            return res;
        }//TradeLicensesPopup

        public Result PopupClosed(params object[] info)
        {
            if(info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string retControl = (string)VContext.Session[SessionPopupSource];
                // Removed once read, so a later close without a new popup writes nothing.
                VContext.Session.Remove(SessionPopupSource);

                GridState research = info[0] as GridState;
                // The selected key is written as a string into the recorded control; with no key,
                // Success is returned and nothing changes.
                if(research.SelectedKey != null)
                    return SetControlValue(retControl, Converter.CastToString(research.SelectedKey));
            }
            return Result.Success;
        }
	}
}
