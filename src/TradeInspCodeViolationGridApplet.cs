/*
 * Runs the code-violation grid of a trade license inspection. SetDefaultValues registers an
 * Inspection component under "Inspection"; InitView or InitViewEx then loads it by key and stores
 * its trade status code in state as "StatusCode". SetAccessIdsFromInspType and
 * LoadPrimaryComponent build access-right paths from that code to set the grid's add, edit, delete
 * and view rights. Add, change, type lookup and status update each open a child applet, and their
 * callbacks (LoadCode, PopupClosed, UpdateCodeViolationStatus) reload the component and refresh
 * the grid. Grid client IDs gathered during initialization are saved in state between requests.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
namespace Welririx.CDR.TradeLicense
{
    using Welririx;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;
	using Welririx.Core.Business;
	
	/// <summary>
	/// Summary description for TradeInspCodeViolationGridApplet.
	/// </summary>
	public class TradeInspCodeViolationGridApplet : Welririx.UI.Web.ContainedVisualApplet
	{
		#region Constants
		/// <summary>
		/// ID under which the Inspection component is registered in, and fetched from, CompList by
		/// every method here.
		/// </summary>
		private const string m_TradeInsp = "Inspection";
        /// <summary>
        /// Action flag for adding. InitView and InitViewEx load only int keys greater than this
        /// value, and GetGridCellData reads AddedRows for it and UpdatedRows for anything else.
        /// </summary>
        private const int m_nActionAdd = 1;
        private const int m_nActionUpd = 2;
        /// <summary>
        /// State key under which m_GridNamesList is saved and restored.
        /// </summary>
        private const string m_GridNames = "GridNames";
		#endregion Constants

		#region Private Members
		/// <summary>
		/// Client IDs of grids, filled by InitViewEx and InitialLoad and searched by suffix in
		/// GetGridID; its adders check it for null first.
		/// </summary>
		private ArrayList m_GridNamesList;
		#endregion Private Members

		#region Results Codes
		/// <summary>
		/// Codes passed into the Results built by RefreshComplist and DisplayMessage.
		/// </summary>
		public struct ResultCodesApplet
		{
			public static long NOTBEGINTransaction = 0;
			public static long FAILEDOperation = 1;
			public static long UNABLEToReadResource = 2;
			public static long NULLComplist = 3;
		} 
		#endregion Result Codes

		/// <summary>
		/// This method provides the URL for the applet's UI.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return base.PagePath + "/TradeInspCodeViolationGrid.ascx";
			}
		}

		protected string SessionPopupSource
		{
			get 
			{
				// Session key scoped to this context instance; TradeCVTypePopup stores the source
				// control ID under it and PopupClosed reads and removes it.
				return ((Welririx.Core.Context)this.VContext).InstanceId + "_SOURCE";
			}
		}

		/// <summary>
		/// Sets default values for variables used in this applet.
		/// </summary>
		/// <returns>Result with success or failure information.</returns>
		protected override Result SetDefaultValues()
		{
			// The base runs first, and the list is recreated on every default setup, so any
			// earlier grid names are discarded.
			Result oResult = base.SetDefaultValues();
            m_GridNamesList = new ArrayList();

			//bind the table we want to handle
			if(oResult.IsSuccess)
			{
				// The Inspection component is registered only when the base setup succeeded.
				this.CompList.Add("Welririx.CDR.TradeLicense.Inspection", m_TradeInsp);
			}

			return oResult;
		}

        /// <summary>
        /// Clears stored values.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Both state entries are cleared, so a later RetrieveStateSettings finds no grid list
            // and the status code is read afresh.
            this.ClearStateValue(m_GridNames);
            this.ClearStateValue("StatusCode");
        }

        /// <summary>
        /// Transfers stored values to local members.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result oResult = base.RetrieveStateSettings();
            // If no list was saved, this yields null and the later Add calls are skipped by their
            // null checks.
            m_GridNamesList = (ArrayList)this.GetStateValue(m_GridNames);
            return oResult;
        }

        /// <summary>
        /// Transfers local values such as datasets to be stored.
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            // Saving the list lets names gathered in InitViewEx reach later requests.
            this.SaveStateValue(m_GridNames, m_GridNamesList);
        }

        /// <summary>
        /// Initializes the applet view accounting for view mode differences.
        /// </summary>
        /// <param name="key"><see cref="Welririx.UI.Web.Controls.GridState"/> row selected.</param>
        /// <returns>Result with success or failure information.</returns>
        public override Result InitView(object key)
        {
            Result oResult = Result.Success;

            oResult = base.InitView(key);

            // Only a boxed int is acted on. For key 57 the component is cleared, keyed and loaded;
            // keys 0 and 1 load nothing.
            if (oResult.IsSuccess && key != null && key is int)
            {
                if ((int)key > m_nActionAdd)
                {
                    IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);

                    oInspection.Clear();
                    // Here the key goes through the violations collection's Inspection property
                    // before LoadByKey.
                    oInspection.InspectionCodeViolations.Inspection = (int)key;
                    oResult = oInspection.LoadByKey();

                    if(oResult.IsSuccess)
                    {
                        // The status code is kept only after a successful load; the access checks
                        // read it later.
                        this.SaveStateValue("StatusCode", oInspection.TradeLicense.TradeStatus.Code);
                    }
                }
            }

            return oResult;
        }

        /// <summary>
        /// Does what InitView does, and also records the client IDs of the grids inside the
        /// container that launched this applet.
        /// </summary>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result oResult = Result.Success;

            oResult = base.InitViewEx(key, ucc);

            if (oResult.IsSuccess)
            {
                //Traverse the ucc to get the names of the grids by which this applet 
                //was launched
                if (ucc.Controls.Count > 0)
                {
                    // Only the container's direct children and their own children are searched;
                    // grids nested deeper are not recorded.
                    foreach (System.Web.UI.Control oCtrl in ucc.Controls)
                    {
                        foreach (System.Web.UI.Control oControl in oCtrl.Controls)
                        {
                            if (oControl != null)
                            {
                                Grid grdCheck = oControl as Grid;
                                // A grid is recorded only when the list exists and its client ID
                                // is not empty.
                                if (grdCheck != null)
                                    if (m_GridNamesList != null)
                                        if (grdCheck.ClientID.Length > 0)
                                            m_GridNamesList.Add(grdCheck.ClientID.ToString());
                        
                            }//if Null

                        }//each control
                    }//each container control
                }

                // Same rule as InitView, but this path sets InspectionKey on the component itself.
                if (key != null && key is int)
                {
                    if ((int)key > m_nActionAdd)
                    {
                        IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);

                        oInspection.Clear();
                        oInspection.InspectionKey = (int)key;
                        oResult = oInspection.LoadByKey();

                        if(oResult.IsSuccess)
                        {
                            this.SaveStateValue("StatusCode", oInspection.TradeLicense.TradeStatus.Code);
                        }
                    }
                }
            }

            return oResult;
        }

        /// <summary>
		/// Populates the applet with the current data.
		/// </summary>
		/// <returns>Result with success or failure information.</returns>
		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;

			oResult = base.InitialLoad();

			int iAppletId = base.ParentDelegate.AppletID;

			// When the grid control is not found, rights are not set and no name is recorded, yet
			// the base result is still returned.
			Grid gCodeViol = (Grid)(base.FindControl("gInspCodeViols"));
			if(gCodeViol != null)
			{
				// Rights are set from the trade status, and the result is folded into the base
				// load result.
				oResult += this.SetAccessIdsFromInspType();
                if (m_GridNamesList != null)
                    if (gCodeViol.ClientID.Length > 0)
                        m_GridNamesList.Add(gCodeViol.ClientID.ToString());
			}

			return oResult;
		}

		/// <summary>
		/// Calls Validate for each input control and adds result to the button if one exists.
		/// </summary>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.</returns>
		public override Result OnValidate()
		{
			Result oResult = Result.Success;
			// No checks beyond the base validation.
			oResult = base.OnValidate();

			return oResult;
		}

		/// <summary>
		/// Responds to the command sent by clicking the add button.
		/// </summary>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.</returns>
		public Result OnCodeViolationAdd()
		{
			Result oResult = Result.Success;

			try
			{
				// The component must already be in CompList; otherwise nothing opens and Success
				// is returned.
				IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);
	
				if (oInspection != null)
				{
					// The child gets the add flag, the inspection key and the mode "Add", and
					// reports back through LoadCode.
					oResult = this.CallChildApplet(
						"Welririx.CDR.TradeLicense.TradeInspCodeViolationApplet", 
						new EventDelegate(this.LoadCode), 
						m_nActionAdd, oInspection.InspectionKey, "Add");
				}
			}
			catch (Exception e)
			{
				// An exception is shown in an error box, and the returned result stays as it was
				// before the call.
				base.OpenErrorBox(e);
			}

			return oResult;
		}

		/// <summary>
		/// Responds to the command sent by clicking the change button.
		/// </summary>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.</returns>
		public Result OnCodeViolationChange(Object key)
		{
			Result oResult = Result.Success;

			try
			{
				IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);
	
				if (oInspection != null)
				{
					// The selected grid key takes the place of the add flag, along with the mode
					// "Update".
					oResult = this.CallChildApplet(
						"Welririx.CDR.TradeLicense.TradeInspCodeViolationApplet", 
						new EventDelegate(this.LoadCode), 
						key, oInspection.InspectionKey, "Update");
				}
			}
			catch (Exception e)
			{
				base.OpenErrorBox(e);
			}

			return oResult;
		}

		/// <summary>
		/// Handler for the event raised by TradeInspCodeViolationApplet after an add/change 
		/// attempt is completed.
		/// </summary>
		/// <param name="keys">Array whose first element indicates success or failure.</param>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.</returns>
		public Result LoadCode(params object[] keys)
		{
			Result oResult = Result.Success;
			// The first element must be a bool; an empty array or another type throws.
			bool bSucceed = (bool)keys[0];
			
			if(bSucceed)
			{
				    // The grid state is found by partial name; if it is missing, nothing is
				    // reloaded and Success is still returned.
				    GridState oGridState = (GridState)(this.GetControlValueContaining("gInspCodeViols"));
				    if (oGridState != null)
				    {
					    IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);
					    // The collection is reloaded before the grid refresh so the refresh shows
					    // the saved change.
					    oInspection.InspectionCodeViolations.Load();
					    oGridState.Refresh(true);
				    }
			}

			return oResult;
		}

        public Result TradeCVTypePopup()
        {
            Result oResult = Result.Success;

            IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);
            if(oInspection != null)
            {
                // The control that opened the popup is remembered so PopupClosed can write the
                // chosen key into it.
                this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;

                // Popup arguments: true, the component ID and the inspection's type key.
                object[] arrKeyObj = new object[] { (bool) true, m_TradeInsp, oInspection.InspectionType.InspectionTypeKey};

                oResult = this.CallChildApplet("Welririx.CDR.TradeLicense.TradeCodeViolationTypePopupApplet", new EventDelegate(this.PopupClosed), arrKeyObj);
            }
            else
            {
                this.OpenMessageBox("Unable to load Inspection component.");
            }

            return oResult;
        }

        /// <summary>
        /// Writes the selected key, as a string, into the control that opened the popup. Every
        /// other case returns Success without changing anything.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null)
            {
                if (info.Length > 0)
                {
                    if (info[0] is GridState)
                    {
                        if (this.VContext.Session[this.SessionPopupSource] != null)
                        {
                            string sControlName = (string)this.VContext.Session[this.SessionPopupSource];
                            // The entry is removed before SelectedKey is checked, so closing with
                            // no selection still consumes the stored source.
                            this.VContext.Session.Remove(this.SessionPopupSource);

                            GridState gdSearchState = info[0] as GridState;
                            if (gdSearchState.SelectedKey != null)
                            {
                                return this.SetControlValue(sControlName, Converter.CastToString(gdSearchState.SelectedKey));
                            }
                        }
                    }
                }
            }

            return Result.Success;
        }

        public Result OnClickUpdateStatus()
        {
            Result oResult = Result.Success;

            // Without a grid state or with no selected rows, a validation message is placed next
            // to the grid and the child applet is not opened.
            GridState SelectedInspectionsState = this.GetControlValue(this.GetDecoratedName("gInspCodeViols")) as GridState;

            if (SelectedInspectionsState == null || SelectedInspectionsState.SelectedRows.Count <= 0)
            {
                oResult += this.DisplayMessage("GridEntryMustBeSelected", this.GetDecoratedName("gInspCodeViols"));
                return oResult;
            }

            // The child gets no arguments; the selection is read again when it calls back.
            oResult = this.CallChildApplet("Welririx.CDR.TradeLicense.TradeUpdateCodeViolationStatusApplet", new EventDelegate(this.UpdateCodeViolationStatus));

            return oResult;
        }

        public Result UpdateCodeViolationStatus(params object[] obj)
        {
            Result oResult = Result.Success;

            // The callback must pass the status code, a DateTime and the comments at positions 0,
            // 1 and 2; a non-DateTime at position 1 throws.
            if (obj != null && obj.Length > 0)
            {
                GridState SelectedInspectionsState = this.GetControlValue(this.GetDecoratedName("gInspCodeViols")) as GridState;

                if (SelectedInspectionsState != null && SelectedInspectionsState.SelectedRows.Count > 0)
                {
                    GridState.GridRowCollection SelectedRows = SelectedInspectionsState.SelectedRows;

                    IInspectionCodeViolationCollection UpdatedInspCodeViolationsComps = (IInspectionCodeViolationCollection)this.NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolationCollection", this.CurrentUser);

                    if (UpdatedInspCodeViolationsComps != null)
                    {
                        foreach (GridState.GridRow gridRow in SelectedRows)
                        {
                            // Results accumulate, so one failed load stops processing of all
                            // remaining rows.
                            if (!oResult.IsSuccess)
                                break;

                            GridState.GridCell gridCell = gridRow.Cells[0];
                            // The first cell must be bound to InspectionCodeViolationKey;
                            // otherwise the loop stops, but rows already collected are still
                            // saved.
                            if (!gridCell.Column.Bind.Equals("InspectionCodeViolationKey"))
                                break;

                            IInspectionCodeViolation oTempInspCodeViolationComp = (IInspectionCodeViolation)this.NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolation", this.CurrentUser);
                            if (oTempInspCodeViolationComp != null)
                            {
                                oTempInspCodeViolationComp.InspectionCodeViolationKey = Converter.CastToInt(gridCell.Value);
                                // Each selected violation is loaded fresh by its key into a new
                                // component before any change is made.
                                oResult += oTempInspCodeViolationComp.LoadByKey();

                                if (oResult.IsSuccess)
                                {
                                    string sTempCVStatusCode = Converter.CastToString(obj[0]);
                                    DateTime dtTempCVDateTime = (DateTime)obj[1];
                                    string sTempCVComments = Converter.CastToString(obj[2]);

                                    // A value equal to the NullDefault default leaves the stored
                                    // field unchanged.
                                    if (!sTempCVStatusCode.Equals(NullDefault.StringDefault))
                                        oTempInspCodeViolationComp.ViolationStatus.Code = sTempCVStatusCode;

                                    if (!dtTempCVDateTime.Equals(NullDefault.DateTimeDefault))
                                        oTempInspCodeViolationComp.StatusDateTime = dtTempCVDateTime;

                                    // Existing comments have double breaks collapsed before the
                                    // new text is appended after a double break. For example,
                                    // "A<br><br>B" plus "C" becomes "A<br>B<br><br>C". When no
                                    // comments exist yet, the new text replaces them as is.
                                    if(!oTempInspCodeViolationComp.Comments.Equals(NullDefault.StringDefault))
                                    {
                                        if(!sTempCVComments.Equals(NullDefault.StringDefault))
                                            oTempInspCodeViolationComp.Comments = oTempInspCodeViolationComp.Comments.Replace("<br><br>","<br>") + "<br><br>" + sTempCVComments;
                                    }
                                    else
                                        oTempInspCodeViolationComp.Comments = sTempCVComments;
                                    
                                    UpdatedInspCodeViolationsComps.Add(oTempInspCodeViolationComp);
                                }
                            }
                        }

                        if (oResult.IsSuccess)
                        {
                            // All collected rows are saved in one bulk call, and only if every
                            // load succeeded.
                            oResult += UpdatedInspCodeViolationsComps.ManageBulkUpdateCodeViolation();
                            
                            if(oResult.IsSuccess)
                                oResult += this.RefreshGrids(SelectedInspectionsState);
                        }
                    }
                }
            }

            return oResult;
        }

        /// <summary>
        /// Callback-shaped signature; its arguments are ignored, and it only refreshes the grid if
        /// its state exists.
        /// </summary>
        public Result ReloadInspectionsGrid(params object[] keys)
        {
            Result oResult = Result.Success;

            GridState SelectedInspectionsState = this.GetControlValue(this.GetDecoratedName("gInspCodeViols")) as GridState;
            if (SelectedInspectionsState != null)
                oResult = this.RefreshGrids(SelectedInspectionsState);

            return oResult;
        }
 
		private Result RefreshGrids(GridState grdInspState)
		{
			Result oResult = Result.Success;

            // The component is reloaded first so the grid refresh reads current data.
            oResult += this.RefreshComplist();
            if (oResult.IsSuccess)
            {
                oResult += grdInspState.Refresh(true);
            }

			return oResult;
		}


		private Result RefreshComplist()
		{
			Result oResult = Result.Success;

			IInspection oInspection = (IInspection)this.CompList.GetByID(m_TradeInsp);
			if(oInspection != null)
			{
				// Only keys greater than 1 are reloaded. Clear resets the component, so the key is
				// saved first and restored before LoadByKey.
				if(oInspection.InspectionKey > 1)
				{
					int key = oInspection.InspectionKey;
					oResult += oInspection.Clear();

					if( oResult.IsSuccess )
					{
						oInspection.InspectionKey = key;
						oResult += oInspection.LoadByKey();
					}
				}								
			}
			else
			{
				// A missing component returns a severe result rather than throwing.
				oResult += new Result(ResultCodesApplet.NULLComplist, ResultSeverity.Severe, 
					"Unable to retrive Inspection object from the complist in RefreshComplist()");
			}

			return oResult;
		}
		/// <summary>
		/// Loads the localized string for p_strMsgID. A control ID equal to
		/// NullDefault.StringDefault shows the text in a warning box; any other ID shows it next to
		/// that control. The ID must not be null, since Equals is called on it.
		/// </summary>
		private Result DisplayMessage(string p_strMsgID, string p_strControlID)
		{
			Result oResult = Result.Success;
			string sMessage = NullDefault.StringDefault;
	
			oResult += ServerApplication.Strings.LoadLocalString(ref sMessage, this, p_strMsgID);
			if(oResult.IsSuccess)
			{
				if(p_strControlID.Equals(NullDefault.StringDefault))
				{
					//show the msg in messagebox
					oResult += this.OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.Warning);
				}
				else
				{
					// show the msg next to control.
					oResult += this.Page.AddCommand(new CmdSetValidationMsg(p_strControlID, sMessage));
				}

				// A failure to show the message adds a FAILEDOperation result.
				if (!oResult.IsSuccess)
				{
					oResult += new Result(this, 
						ResultCodesApplet.FAILEDOperation, 
						ResultSeverity.Severe,
						"DisplayMessage() failed.");
				}
			}
			else
			{
				// A failed resource read adds an UNABLEToReadResource result, and nothing is
				// shown.
				oResult += new Result(this, 
					ResultCodesApplet.UNABLEToReadResource, 
					ResultSeverity.Severe,
					"Unable to read resource file in DisplayMessage().");
			}

			return oResult;
		}

		/// <summary>
		/// Returns the value of the first cell bound to sBind in the grid's only added row (flag 1)
		/// or only updated row. It returns "" when the grid is unknown or when there is not exactly
		/// one such row.
		/// </summary>
		private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
		{
			string sData = "";
			string sClientId = "";

			if(sGridName != null && sGridName.Length > 0)
			{
				sClientId = this.GetGridID(sGridName);
				if(sClientId != null)
				{
					GridState grdState = this.GetControlValue(sClientId) as GridState;
					if (grdState != null)
					{
						//if added grid
						GridState.GridRowCollection grdRowCollection = null;
						if(nActionFlag == m_nActionAdd)
						{
							grdRowCollection = grdState.AddedRows;
						}
						else
						{
							grdRowCollection = grdState.UpdatedRows;
						}

						if(grdRowCollection.Count == 1)
						{
							foreach( GridState.GridCell gridCell in grdRowCollection[0].Cells )
							{
								// Cells whose column has no ID are skipped.
								if((gridCell.Column.ID != null) && (gridCell.Column.Bind.CompareTo(sBind) == 0))
								{
									sData = gridCell.Value.ToString();
									break;
								}

							}
						}
					}
				}
			}

			return sData;
		}

		/// <summary>
		/// Returns the first recorded name ending with sGridID. With no match, the loop ends
		/// holding the last name in the list; with an empty list it returns "".
		/// </summary>
		private string GetGridID(string sGridID)
		{
			string sClientName = "";
        
			foreach(string gridName in m_GridNamesList)
			{
				sClientName = gridName;
				if(sClientName.EndsWith(sGridID))
				{
					break;
				}
			}
			return sClientName;
		}

        /// <summary>
		/// Sets the security based on the inspection type.
		/// </summary>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success of failure.</returns>
		private Result SetAccessIdsFromInspType()
		{
			Result oResult = Result.Success;
	
			IInspection oInspection = (IInspection)(this.CompList.GetByID(m_TradeInsp));
	
			// Needs both a parent delegate and the Inspection component; otherwise no rights
			// change.
			if (this.ParentDelegate != null && oInspection != null)
			{
				// The parent supplies the base access path and the access type; both must be set
				// before rights are applied.
				String strBaseAccessPath = (String)this.GetDelegateProperty(this.ParentDelegate, "BaseAccessPath");
				String strAccessType = (String)(this.GetDelegateProperty(this.ParentDelegate, "AccessType"));
	
				String strApplAccessPath = "";
				String strApplAccessPathAppt = "";
	
				if ((strBaseAccessPath != null )&&( strAccessType != null ))
				{
					Grid gevs = (Grid)(this.FindControl(this.GetDecoratedName("gInspCodeViols")));
					Welririx.UI.Web.Controls.Label lblUpdateStatus = (Welririx.UI.Web.Controls.Label)(this.FindControl("lblUpdateStatus"));
					if ((gevs != null) && (lblUpdateStatus != null))
					{
						// Only "RecordResult" and "InspectionViewer" set the prefixes. Any other
						// type leaves both empty, so rights are checked against bare names such as
						// "Add" and "Add/Status/" plus the code.
						switch(strAccessType)
						{
							//from Applications/Applicants/Applicant/Inspection/Record Inspection Results tab / Code Violations tab.
							case "RecordResult":
								strApplAccessPath = strBaseAccessPath + @"View Code Violations/View Code Violations/";
								strApplAccessPathAppt = @"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Code Violations/View Code Violations/";
								break;

								//from Applications/Applicants/Applicant/Inspection/Inspection Viewer tab / Code Violations tab).
							case "InspectionViewer":
								strApplAccessPath = strBaseAccessPath + @"View Code Violations/View Code Violations/";
								strApplAccessPathAppt = @"CDR/Trade License/Status Codes/Inspection/View Inspection/View Code Violations/View Code Violations/";
								break;
						}

						// Each right is checked against two paths: the base path plus the action,
						// and a status path ending with the trade status code.
						gevs.CanAdd = this.CurrentUser.HaveAccRight(strApplAccessPath + "Add", strApplAccessPathAppt + "Add/Status/" + oInspection.TradeLicense.TradeStatus.Code);
						gevs.CanEdit = this.CurrentUser.HaveAccRight(strApplAccessPath + "Update", strApplAccessPathAppt + "Update/Status/" + oInspection.TradeLicense.TradeStatus.Code);
						gevs.CanDelete = this.CurrentUser.HaveAccRight(strApplAccessPath + "Delete", strApplAccessPathAppt + "Delete/Status/" + oInspection.TradeLicense.TradeStatus.Code);
						oResult += this.ShowControl(this.GetDecoratedName("gInspCodeViols"), this.CurrentUser.HaveAccRight(strApplAccessPath + "View Code Violations", strApplAccessPathAppt + "View/Status/" + oInspection.TradeLicense.TradeStatus.Code));

						// The update-status label is hidden without edit rights and is never
						// re-shown here.
						if (!gevs.CanEdit)
							lblUpdateStatus.IsVisible = false;
						
						// The status code is stored only if none is in state yet, so a code saved
						// by InitView or InitViewEx takes precedence.
						object oStatusCode = this.GetStateValue("StatusCode");
						string sCurrentStatus = (oStatusCode != null) ? oStatusCode.ToString() : null;
						if( sCurrentStatus == null)
						{
							this.SaveStateValue("StatusCode", oInspection.TradeLicense.TradeStatus.Code);
						}
					}
				}
			}

			return oResult;
		}

		/// <summary>
		/// This method will be called after the InitContainedView method of an applet is called
		/// so that the applet can load the primary componenent.
		/// </summary>
		/// <remarks>
		/// This usually involves calling Activate of that object and then either filling it up 
		/// with data using Load or setting it to its default state.
		/// </remarks>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.</returns>
		protected override Result LoadPrimaryComponent()
		{
			// Reapplies the same rights on the grid's state, using the stored status code rather
			// than the component. It runs only when a status code is in state.
			Result oResult = base.LoadPrimaryComponent();
            object oStatusCode = this.GetStateValue("StatusCode");
            string sCurrentStatus = (oStatusCode != null) ? oStatusCode.ToString() : null;
            if ((this.ParentDelegate != null) && sCurrentStatus != null)
            {
				String strBaseAccessPath = (String)this.GetDelegateProperty(this.ParentDelegate, "BaseAccessPath");
				String strAccessType = (String)(this.GetDelegateProperty(this.ParentDelegate, "AccessType"));
	
				String strApplAccessPath = "";
				String strApplAccessPathAppt = "";
	
				if ((strBaseAccessPath != null )&&( strAccessType != null ))
				{
					GridState gevs = (GridState)(this.GetControlValueContaining("gInspCodeViols"));
					if (gevs != null)
					{
						switch(strAccessType)
						{
								//from Applications/Applicants/Applicant/Inspection/Record Inspection Results tab / Code Violations tab.
							case "RecordResult":
								strApplAccessPath = strBaseAccessPath + @"View Code Violations/View Code Violations/";
								strApplAccessPathAppt = @"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Code Violations/View Code Violations/";
								break;

								//from Applications/Applicants/Applicant/Inspection/Inspection Viewer tab / Code Violations tab).
							case "InspectionViewer":
								strApplAccessPath = strBaseAccessPath + @"View Code Violations/View Code Violations/";
								strApplAccessPathAppt = @"CDR/Trade License/Status Codes/Inspection/View Inspection/View Code Violations/View Code Violations/";
								break;
						}

						gevs.CanAdd = this.CurrentUser.HaveAccRight(strApplAccessPath + "Add", strApplAccessPathAppt + "Add/Status/" + sCurrentStatus);
						gevs.CanEdit = this.CurrentUser.HaveAccRight(strApplAccessPath + "Update", strApplAccessPathAppt + "Update/Status/" + sCurrentStatus);
						gevs.CanDelete = this.CurrentUser.HaveAccRight(strApplAccessPath + "Delete", strApplAccessPathAppt + "Delete/Status/" + sCurrentStatus);
						// Here the "_Outer" wrapper of the grid is shown or hidden, not the grid
						// itself.
						oResult += this.ShowControl(this.GetDecoratedName("gInspCodeViols") + "_Outer", this.CurrentUser.HaveAccRight(strApplAccessPath + "View Code Violations", strApplAccessPathAppt + "View/Status/" + sCurrentStatus));
						
						// The label is found by suffix among the control values, and is skipped
						// when the returned name equals NullDefault.StringDefault.
						string lblUpdateStatus = this.GetControlName("lblUpdateStatus");
						if(lblUpdateStatus != null && !lblUpdateStatus.Equals(NullDefault.StringDefault) )
						{
							if (!gevs.CanEdit)
							{
								// Unlike SetAccessIdsFromInspType, this sets the label's
								// visibility both ways to follow CanEdit.
								this.SetControlAttribute(lblUpdateStatus, "Visible", false);
							}
							else
							{
                                this.SetControlAttribute(lblUpdateStatus, "Visible", true);
							}
						}
					}
				}
			}

			return oResult;
		}

		/// <summary>
		/// Returns the first key in VContext.ControlValues, in enumeration order, that ends with
		/// sName, or "" when none does.
		/// </summary>
		private string GetControlName(string sName)
		{
			string sRetName = "";
			IDictionaryEnumerator enumVals = this.VContext.ControlValues.GetEnumerator();
			if (enumVals != null)
			{
				while (enumVals.MoveNext())
				{
					if(enumVals.Key.ToString().EndsWith(sName))
					{
						sRetName = enumVals.Key.ToString();
						break;
					}
				}
			}
			return sRetName;
		}
    }
}
