/*
 * Drives the window that records a trade licence inspection result. It builds a component list
 * holding the inspection, a re-inspection and a code-violation record, then loads the inspection
 * by key and opens the results page. From there it fills the page's tabs on demand and shows or
 * hides tabs, grids, attachment buttons and save buttons by pairing an access right for the
 * licence and inspection type with one for the licence status. Saving starts in
 * OnRecordResultSave: it checks the result code and inspector, then either opens a re-inspection
 * or compliance modal (whose OK handlers close with the name SaveInspection) or records the result
 * directly. Page state (CurrentPage, CurrentInspType, CurrentAction, Updated, InitialResultCode)
 * and session entries prefixed with the instance id carry data between requests;
 * CleanUpStateSettings clears them. Popups leave the opening control's id in session so
 * PopupClosed can write the chosen value back into it.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR.TradeLicense;
using Welririx.CDR;



namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Handlers fetch their business objects from CompList by the three ID constants below and
	/// mostly skip their work when a lookup returns null, so SetDefaultValues must have filled the
	/// list before they run.
	/// </summary>
	public class TradeInspectionRecordResultApplet : InfoViewerApplet
	{
		// Component references in complist out of Inspection
		private const string m_TradeInspection = "Inspection";
		private const string m_TradeReInspection = "ReInspection";
		private const string m_TradeComplianceInfo = "InspectionCodeViolation";

		// Specific Applet
        private const string InspectionDetailsPopupAppletMoniker = "Welririx.CDR.TradeLicense.TradeInspectionDetailsPopupApplet";

		/// <summary>
		/// Passed to NewComponent both when adding an inspection detail after the popup closes and
		/// when loading details to check delete rights.
		/// </summary>
		private const string InspectionDetailMoniker = "Welririx.CDR.TradeLicense.InspectionDetail";

		
		// the action types
		private const int m_nActionAdd = 1;
		private const int m_nActionUpd = 2;

		/// <summary>
		/// State key for a bool that says whether anything was saved during this window's life;
		/// SetDefaultValues sets it false, the save paths set it true, and OnClose and
		/// OnCancelClick hand it back to the caller.
		/// </summary>
		private const string UPDATED = "Updated";

		// Constructor
		public TradeInspectionRecordResultApplet()
		{	
		}

		/// <summary>
		/// The session key properties below are prefixed with the context's instance id, so two
		/// open instances of this applet in one session keep separate entries.
		/// </summary>
		private string InitialValue 
		{
			get 
			{
				return ((Welririx.Core.Context)VContext).InstanceId + "_InfoViewerInitVal";
			}
		}

		public string ComponentName
		{
			get
			{
				return ((Welririx.Core.Context)VContext).InstanceId + "_InfoViewerComponentName";
			}
		}

		private string GridName
		{
			get
			{
				return ((Welririx.Core.Context)VContext).InstanceId + "_InfoViewerGridName";
			}
		}

		private string ZoomColumn
		{
			get 
			{
				return ((Welririx.Core.Context)VContext).InstanceId + "_LastZoomColumn";
			}
		}

		protected override string PageUrl
		{
			get 
			{
				return PagePath + "/TradeInspectionRecordResult.aspx";
			}
		}

		/// <summary>
		/// Session key that holds the SourceID of the control that opened a popup; PopupClosed
		/// reads it to know which control receives the picked value, then removes it.
		/// </summary>
		protected string SessionPopupSource 
		{
			get 
			{
				return ((Welririx.Core.Context)VContext).InstanceId + "_SOURCE";
			}
		}
		/// <summary>
		/// Holds "licenceType/inspectionType", for example "A/X", as written by
		/// SetAccessFromInspectionType; an unset value comes back as an empty string, not null.
		/// </summary>
		protected string CurrentInspType 
		{
			get 
			{
				if (GetStateValue("CurrentInspType") == null)
				{
					return "";
				}
				else
				{
					
					return (string)GetStateValue("CurrentInspType");
				}
			}
			set 
			{
				SaveStateValue("CurrentInspType",value);
			}
		}

		/// <summary>
		/// Splits CurrentInspType at the slash; for "A/X" the result is "CDR/Trade License/License
		/// Types/A/Inspection/X/Record Inspection Results/".
		/// </summary>
		public string BaseAccessPath
		{
			get 
			{
				if (CurrentInspType != null)
				{
					string lType = CurrentInspType.Split('/')[0];
					string iType = CurrentInspType.Split('/')[1];
					return "CDR/Trade License/License Types/" + lType + "/Inspection/" + iType + "/Record Inspection Results/";
				}
				else
				{
					return null;
				}
			}
		}

		public string AccessType
		{
			get 
			{
				// it is RecordResult mode
				return "RecordResult";
			}
		}

		/// <summary>
		/// Result code of the loaded inspection as captured at first load, after Next or Previous,
		/// and at the start of SaveInspection; unset reads as an empty string.
		/// </summary>
		private string InitialResultCode
		{
			get 
			{
				if (GetStateValue("InitialResultCode") == null)
				{
					return "";
				}

				return GetStateValue("InitialResultCode").ToString();
			}
			set 
			{
				SaveStateValue("InitialResultCode",value);
			}
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			return result;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		/// <summary>
		/// Runs the base clean-up first, then drops every state value and session entry this applet
		/// creates, including the InfoViewer values that InitInfoViewer saved.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			ClearStateValue("CurrentPage");
			ClearStateValue("CurrentInspType");

			// Info Viewer Applet State
			ClearStateValue("InfoViewerGridName");
			ClearStateValue("InfoViewerInitVal");
			ClearStateValue("InfoViewerComponentName");
			ClearStateValue("LastZoomColumn");
			ClearStateValue("IsZoomView");

			ClearStateValue("CurrentAction");
			ClearStateValue(UPDATED);
			ClearStateValue("InitialResultCode");

			// Removing a leftover popup source keeps a later popup close from writing its value
			// into a control from an earlier request.
			VContext.Session.Remove(SessionPopupSource);	

			// Info Viewer Applet Session
			VContext.Session.Remove(GridName);
			VContext.Session.Remove(ZoomColumn);
			VContext.Session.Remove(ComponentName);
			VContext.Session.Remove(InitialValue);
		}

		/// <summary>
		/// Rebuilds CompList from scratch on every call, so each window starts with fresh
		/// inspection, re-inspection and code-violation components; any exception is shown in an
		/// error box and the base result is still returned.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			PageValidationMode = PageValidationMode.Design;
			try
			{
				result = base.SetDefaultValues();

				if (CompList != null)
					CompList.Clear();

				// The same inspection class is created twice: the first is stored under
				// "Inspection" and is what gets loaded and recorded, the second under
				// "ReInspection" is the record handed to RecordInspectionResult. A null from
				// NewComponent leaves its ID absent, so later GetByID calls return null.
				IInspection oTradeInspection = (IInspection)ServerApplication.NewComponent(
					"Welririx.CDR.TradeLicense.Inspection",
					null, CurrentUser);
				
				if (oTradeInspection != null)
					CompList.Add(oTradeInspection, m_TradeInspection);

				IInspection oReInspection = (IInspection)ServerApplication.NewComponent(
					"Welririx.CDR.TradeLicense.Inspection",
					null, CurrentUser);

				if (oReInspection != null)
					CompList.Add(oReInspection, m_TradeReInspection);

				IInspectionCodeViolation oCodeViolation = (IInspectionCodeViolation)ServerApplication.NewComponent(
					"Welririx.CDR.TradeLicense.InspectionCodeViolation",
					null, CurrentUser);

				if (oCodeViolation != null)
					CompList.Add(oCodeViolation, m_TradeComplianceInfo);

				// OnCancelClick and OnClose cast this value straight to bool, so it has to exist
				// before either of them runs.
				SaveStateValue(UPDATED, false);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		/// <summary>
		/// Sends two commands to the navigation bar "nbTradeInspectionRecordResult" to disable or
		/// enable its assign and save-and-close buttons together; the results of both commands are
		/// combined.
		/// </summary>
		private Result DisableSaveButton(bool Disable)
		{
			Result result = Result.Success;
			
			result += Page.AddCommand(new CmdSetInternalButtonDisabled("nbTradeInspectionRecordResult", "btnAssignInspection", Disable));
			result += Page.AddCommand(new CmdSetInternalButtonDisabled("nbTradeInspectionRecordResult", "btnSaveClose", Disable));
			
			return result;
		}

		/// <summary>
		/// Depth-first search of the control tree that returns the first NavigationBar found, the
		/// passed control itself included, or null when the subtree has none.
		/// </summary>
		private NavigationBar findNavBar(Control cont) 
		{ 
			if (cont is NavigationBar)
				return cont as NavigationBar;
			
			if (cont.HasControls() == true) 
			{ 
				for (int i=0; i < cont.Controls.Count; i++)
				{ 
					NavigationBar accNav = findNavBar(cont.Controls[i]); 
					if (accNav != null) 
						return accNav; 
				} 
			} 

			return null; 
		} 

		/// <summary>
		/// Records the inspection key and component name both in session (under instance-prefixed
		/// keys) and in applet state, so the base info viewer can page through the grid; the grid
		/// name goes to session only when a matching grid state exists.
		/// </summary>
		public override Result InitInfoViewer(object key, string componentName)
		{
			VContext.Session[InitialValue] = key;
			VContext.Session[ComponentName] = componentName;

			// Looks up the control value whose name contains "gTradeInspections"; its ID becomes
			// the grid name the viewer navigates.
			GridState gs = (GridState)GetControlValueContaining("gTradeInspections");

			if (gs != null)
			{
				string sGridName = gs.ID;
				VContext.Session[GridName] = sGridName;

				// default the Inspection key
				VContext.Session[ZoomColumn] = "Inspection.InspectionKey";
			}
			// Now set the component state stuff
			SaveStateValue("InfoViewerGridName", GetDecoratedName("gTradeInspections")); 
			SaveStateValue("InfoViewerInitVal", key); 
			SaveStateValue("InfoViewerComponentName", componentName); 
			SaveStateValue("LastZoomColumn", "Inspection.InspectionKey");

			return Result.Success;
		}

		/// <summary>
		/// objKey must be a boxed int; any other type makes the cast throw, and the catch shows the
		/// error box. IsZoomView is defaulted to false only when no caller has set it.
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			try
			{
				int nKey = (int)objKey;
				if (GetStateValue("IsZoomView") == null)
				{
					SaveStateValue("IsZoomView", false);
				}
				else
				{
					bool isZoomView = (bool)(GetStateValue("IsZoomView"));
				}
				// The info viewer is set up before the load, so its session keys already exist
				// even if loading the inspection fails.
				this.InitInfoViewer(nKey, m_TradeInspection);
			
				IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
			
				((IInspectionBase)oInspection).InspectionKey = nKey;
				// A failed load is turned into an exception so the catch shows its description;
				// the method still returns the failing Result.
				result = oInspection.LoadByKey();
			
				if (result.IsSuccess)
				{
					// The related trade licence is loaded only when its key is greater than 1;
					// otherwise the licence object stays as the inspection load left it.
					if (((ITradeLicenseBase)((IInspectionBase)oInspection).TradeLicense).TradeLicenseKey > 1)
					{
						// Load TradeLicense
						((Welririx.Core.Business.IComponent)((IInspectionBase)oInspection).TradeLicense).LoadByKey();
					}
					result = OpenWindow(PagePath + "/TradeInspectionRecordResult.aspx" ,800 , 636);
					// InitialLoad uses this page name to pick the results-page branch on the next
					// request.
					SaveStateValue("CurrentPage","TradeInspectionRecordResult.aspx");
				}
				else
					throw new Exception(result.Description);

			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}


		/// <summary>
		/// oParam[0] is the inspection key; when exactly two items are passed, oParam[1] is a bool
		/// stored as IsZoomView. For example { 42, true } stores true and then loads inspection 42;
		/// a null array returns an error Result instead.
		/// </summary>
		public Result InitView(object[] oParam)
		{
			Result result = Result.Success;
			if (oParam != null)
			{
				if(oParam.Length == 2)
				{
					SaveStateValue("IsZoomView", (bool)oParam[1]);
				}
				// Casting to int and back to object checks the key's type and makes the call bind
				// to the single-object overload above.
				result = InitView((object)(int)oParam[0]);
			}
			else
				result = new Result(4748001, ResultSeverity.Error, "No Inspection Key Provided");

			return result;
		}

		/// <summary>
		/// Branches on the page recorded in CurrentPage: the results page loads its tabs and
		/// applies access, and the re-inspection page prefills the re-inspection's assigned
		/// inspector. Any other page name does nothing here.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			string sCurrPage = "";
			sCurrPage = (string)GetStateValue("CurrentPage");
			if (sCurrPage.Length > 0)
			{
				if (sCurrPage.CompareTo("TradeInspectionRecordResult.aspx") == 0)
				{
					TradeInspectionRecordResult oAppPage = (TradeInspectionRecordResult) VContext.Page;

					// Only tab pages whose moniker is this applet are claimed; each gets this
					// instance's id and has its user control loaded by the rule name in Method.
					// Tab pages with other Method values are left for their Rule_swp handlers.
					TabPane oTabPane = (TabPane) oAppPage.FindControl("tpResultInfo");
					foreach (WebControl oTabPage in oTabPane.Controls)
					{
						if (oTabPage is TabPage)
						{
							if (((TabPage)oTabPage).Moniker == "Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet")
							{
								((TabPage)oTabPage).AppletId = VContext.InstanceId;
							
								switch (((TabPage)oTabPage).Method)
								{
									case ("Rule_swpResults"):
										result = ((TabPage)oTabPage).LoadContent(PagePath + "/TradeInspRecResultsTabResults.ascx");
										break;
									case ("Rule_swpCodeViolations"):
										result = ((TabPage)oTabPage).LoadContent(PagePath + "/TradeInspRecResultsTabCodeViols.ascx");
										break;
									case ("Rule_swpLog"):
										result = ((TabPage)oTabPage).LoadContent(PagePath + "/TradeInspRecResultsTabLog.ascx");
										break;
									case ("Rule_swpConditions"):
										result = ((TabPage)oTabPage).LoadContent(PagePath + "/TradeInspRecResultsTabConditions.ascx");
										break;

									default:
										break;
								}
							}
						}
					}

					// The base load runs after the tab controls are loaded, and the starting
					// result code is captured only if everything so far succeeded.
					result += base.InitialLoad();
					if (result.IsSuccess)
					{
						IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
						if (oInspection != null)
						{				
							InitialResultCode = oInspection.InspectionResult.Code;
						}
					}
					// Passing false means save-button access is recalculated only when the licence
					// and inspection type pair differs from the stored CurrentInspType.
					result += this.SetAccessFromInspectionType(false);
				}
				else if (sCurrPage.Length > 0 && sCurrPage.CompareTo("TradeReInspection.aspx") == 0)
				{	
					// For the re-inspection modal, the licence is asked which inspector is
					// assigned to the current inspection; when it returns one, that employee
					// becomes the default assignee of the re-inspection.
					IInspection oTradeInspection = (IInspection)CompList.GetByID(m_TradeInspection);
					IInspection oTradeReInspection = (IInspection)CompList.GetByID(m_TradeReInspection);

					if (oTradeInspection != null && oTradeReInspection != null)
					{
						IEmployee oEmp = null;
						result  = oTradeInspection.TradeLicense.GetAssignedInspector(oTradeInspection, ref oEmp);
						if(result.IsSuccess && oEmp != null)
						{
							oTradeReInspection.AssignedTo = oEmp;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// keys[0] is the id of the tab to fill; after the user control loads, the licence detail
		/// grid's access is applied so its buttons match the user's rights.
		/// </summary>
		public Result Rule_swpDetails(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionApplicationDetails.ascx");
			if (result.IsSuccess)
			{
				result = SetAccessOnLicenseDetailArea();
			}

			return result;
		}
		/// <summary>
		/// Same pattern as Rule_swpDetails, but for the inspection detail grid and its access.
		/// </summary>
		public Result Rule_swpInspectionDetails(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionDetails.ascx");
			if (result.IsSuccess)
			{
				result = SetAccessOnInspectionDetailArea();
			}
			return result;
		}
		/// <summary>
		/// Tab loaders like this one only fill the tab; they apply no access of their own.
		/// </summary>
		public Result Rule_swpResults(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabResults.ascx");

			return result;
		}
		public Result Rule_swpComments(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabComments.ascx");

			return result;
		}
		public Result Rule_swpCodeViolations(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabCodeViols.ascx");

			return result;
		}
		public Result Rule_swpLog(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabLog.ascx");

			return result;
		}
		/// <summary>
		/// Applies attachment access only after a successful fill, because the attachments control
		/// has to be on the page first; the access call's own result is not returned.
		/// </summary>
		public Result Rule_swpAttachments(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspViewerAttachmentsTab.ascx");
            
			if (result.IsSuccess)
			{
				this.SetAccessOnAttachmentArea();
			}

			return result;
		}

		public Result Rule_swpConditions(params object[] keys)
		{
			Result result = Result.Success;

			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabConditions.ascx");

			return result;
		}
		
		#region POPUP BUTTONS
		
		/// <summary>
		/// A new InspectionResult is created only to carry the code currently typed in
		/// ebInspectionResult to the filter-code popup, along with the filter group type and the
		/// inspection type key. The source id stored in session makes PopupClosed write the picked
		/// code back into that field.
		/// </summary>
		public Result OnResultCodePopup()
		{
			Result result = Result.Success;

			IInspectionResult oInspResult = (IInspectionResult)ServerApplication.NewComponent(
				"Welririx.CDR.TradeLicense.InspectionResult",
				null, CurrentUser);
			if (oInspResult != null)
				oInspResult.Code = (string)GetControlValueContaining("ebInspectionResult");

			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				// this will make it come back to this applet, instead of
				// being handled by the general popup handler
				VContext.Session[SessionPopupSource] = VContext.SourceID;

                result = CallChildApplet("Welririx.CDR.TradeLicense.TradeFilterCodePopupApplet",
					new EventDelegate(PopupClosed), new Object[] { 
					Welririx.CDR.CDRFilterCodeGroupType.InspectionType,
					oInspection.InspectionType.InspectionTypeKey,
					oInspResult.Code });
			}
			return result;
		}

		/// <summary>
		/// Drops every component before closing, so nothing loaded in this window survives; unlike
		/// OnClose, no Updated flag is passed.
		/// </summary>
		public void OnRecordResultCancel()
		{
			CompList.Clear();
			CloseView();
		}

		public Result OnPreviousInspResult()
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// A non-string val is the key of the inspection being moved to; the inspection is
		/// reloaded, its starting result code recaptured, and access recalculated with true so the
		/// save buttons are re-evaluated even when the type pair is unchanged.
		/// </summary>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result result = Result.Success;
		
			if (!(val is string))
			{
				IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
				if (oInspection != null)
				{
					((IInspectionBase)oInspection).InspectionKey = (int)val;
					((IReadOnlyComponent)oInspection).LoadByKey();				
					InitialResultCode = oInspection.InspectionResult.Code;
				}
				result += this.SetAccessFromInspectionType(true);
			}

			
			// The base navigation result replaces the one from the access recalculation, so only
			// the navigation outcome decides whether the three area refreshes below run. Each of
			// the last two runs only if the one before it succeeded.
			result = base.InfoPreviousButtonClicked(val, windowClosed);

			if (result.IsSuccess)
			{
				this.SetAccessOnAttachmentArea();
			}

			if (result.IsSuccess)
			{
				result = SetAccessOnLicenseDetailArea();
			}

			if (result.IsSuccess)
			{
				result = SetAccessOnInspectionDetailArea();
			}

			return result;
		}

		/// <summary>
		/// Mirror of InfoPreviousButtonClicked for the Next button: same reload, same access
		/// refresh order.
		/// </summary>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result result = Result.Success;

			if (!(val is string))
			{
				IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
				if (oInspection != null)
				{
					((IInspectionBase)oInspection).InspectionKey = (int)val;
					((IReadOnlyComponent)oInspection).LoadByKey();
					InitialResultCode = oInspection.InspectionResult.Code;
				}
				result += this.SetAccessFromInspectionType(true);
			}

			result = base.InfoNextButtonClicked(val, windowClosed);

			if (result.IsSuccess)
			{
				this.SetAccessOnAttachmentArea();
			}

			if (result.IsSuccess)
			{
				result = SetAccessOnLicenseDetailArea();
			}

			if (result.IsSuccess)
			{
				result = SetAccessOnInspectionDetailArea();
			}

			return result;
		}

		/// <summary>
		/// Closes the modal and tells the opener whether a save happened in it.
		/// </summary>
		public Result OnCancelClick()
		{
			bool updated = (bool)GetStateValue(UPDATED);
			return CloseModalView(updated);
		}

		/// <summary>
		/// OK handler of the re-inspection modal: after page validation, a re-inspection with a
		/// named employee is marked assigned only if that employee is an inspector; otherwise a
		/// message is shown and the modal stays open. With no employee it is marked unassigned.
		/// </summary>
		public Result OnReInspectionOkay()
		{
			Result result = Result.Success;
			bool bEmpIsInspector;

			if (ValidatePageControls())
			{
				IInspection oReInspection = (IInspection)CompList.GetByID(m_TradeReInspection);
			
				if (oReInspection != null)
				{
					// An employee counts as named only when the id is non-empty and not exactly
					// one space; an id of " " is treated as no assignment.
					if (oReInspection.AssignedTo != null && 
						oReInspection.AssignedTo.EmployeeID.Length > 0 && oReInspection.AssignedTo.EmployeeID.CompareTo(" ") !=0)
					{
						bEmpIsInspector = oReInspection.AssignedTo.IsInspector;
						if (bEmpIsInspector == true)
						{
							oReInspection.IsAssigned = true;
						}
						else
						{
							bEmpIsInspector = false;
							OpenMessageBox("The assigned employee is not an inspector");
							return result;
						}
					}
					else
					{
						oReInspection.IsAssigned = false;
					}
					SaveStateValue(UPDATED, true);
					// Updated is set before closing, so the opener sees a save even though the
					// recording itself happens after the modal closes.
					result = CloseModalView("SaveInspection", false, false);
				}
			}
			return result;
		}

		/// <summary>
		/// OK handler of the compliance modal: closes with the same SaveInspection name as the
		/// re-inspection modal, without the inspector checks.
		/// </summary>
		public Result OnComplyOkay()
		{
			Result result = Result.Success;
			if (ValidatePageControls())
			{
				SaveStateValue(UPDATED, true);
				result = CloseModalView("SaveInspection", false, false);
			}
			return result;
		}


		/// <summary>
		/// Works only when all three components exist. It applies the schedule rule to the
		/// re-inspection date, records the result with the re-inspection and code-violation
		/// records, pushes data to child applets, and then closes or reloads depending on the
		/// CurrentAction saved by OnRecordResultSave.
		/// </summary>
		public Result SaveInspection(bool bUseDefault, bool bCloseStatus)
		{
			Result result = Result.Success;
			IInspection oTradeInspection = (IInspection)CompList.GetByID(m_TradeInspection);
			IInspection oTradeReInspection = (IInspection)CompList.GetByID(m_TradeReInspection);
			IInspectionCodeViolation oCodeViolation = (IInspectionCodeViolation)CompList.GetByID(m_TradeComplianceInfo);

			if (oTradeInspection != null && oTradeReInspection != null && oCodeViolation != null)
			{
				InitialResultCode = oTradeInspection.InspectionResult.Code;

				// [start do the scheduled_evalrule stuff]
				// If User has selected a scheduleDateTime then we need to evaluate the Rule
				// associated with this InspectionType. If the associated rule exists and the Rule returns
				// true then the Scheduled_Date_Time will be set to the value that the user has selected
				// within a ReInspection record assigned to this inspection otherwise it will be set for null.
				if (oTradeReInspection.ScheduledDateTime != Welririx.Core.Business.NullDefault.DateTimeDefault &&
					oTradeInspection.InspectionType.ScheduleConditionFormula.HandlerKey > 1)
				{
					object oEvalValue = null;
					result = ServerApplication.InvokeSpecificEvent(
						oTradeInspection.InspectionType.ScheduleConditionFormula.HandlerKey, 
						this.CurrentUser.UserInfo, ref oEvalValue, 
						new object[] {oTradeInspection.TradeLicense, oTradeReInspection});

					// The chosen date is cleared only when the rule ran successfully and returned
					// a boxed false; a failed call, a null value or a non-bool value keeps the
					// date. The rule runs only when a date was picked and the formula's handler
					// key is greater than 1.
					if (result.IsSuccess && oEvalValue != null && oEvalValue.GetType() == typeof(bool) && (bool)oEvalValue != true)
					{
						oTradeReInspection.ScheduledDateTime = Welririx.Core.Business.NullDefault.DateTimeDefault;
						
						//Show a message to the user
						String msgName = "sNotSchedule";
						String msg = LoadLocalString(msgName);
						result = OpenMessageBox(msg);
					}
				}
				// [end do the scheduled_evalrule stuff]

				result += oTradeInspection.RecordInspectionResult(
					oTradeReInspection,	oCodeViolation);


				if (result.IsSuccess)
				{
					result += ToChildApplets();
					if (result.IsSuccess)
					{
						// "Save&Close" marks the window updated and closes it; a plain save, or no
						// recorded action, reloads the inspection so the page shows what was
						// stored.
						if (GetStateValue("CurrentAction") != null)
						{
							string saveAction = Converter.CastToString(GetStateValue("CurrentAction"));
							if (saveAction.Equals("Save&Close"))
							{
								//If the save was successful, mark the
								//updated variable as true before closing. 
								SaveStateValue(UPDATED, true);
								result += OnClose();
							}
							else
							{
								result += ((IReadOnlyComponent)oTradeInspection).Load();
							}
						}
						else
							result += ((IReadOnlyComponent)oTradeInspection).Load();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same as a normal save, with the action forced to "Save&amp;Close" so a successful save
		/// closes the window.
		/// </summary>
		public Result OnClickRecordCodeViolationSaveAndClose()
		{
			Result result = Result.Success;
			result += OnRecordResultSave("Save&Close");
			return result;
		}

		/// <summary>
		/// objValues[0], when present, is the action: "Save&amp;Close" or anything else, which is
		/// saved as "Save". The result code is loaded to pick one of four routes: open a
		/// re-inspection modal, open a compliance modal, add an automatic compliance violation
		/// record, or record the result directly. The modal routes return before anything is saved.
		/// </summary>
		public Result OnRecordResultSave(params object[] objValues)
		{
			Result result = Result.Success;
			String sMsgName = "RecordResultSuccess";
			
			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
			if ( oInspection != null)
			{
				bool IsValidOfficer = true;
				// A non-blank result code must be a valid filter code for this inspection type. On
				// failure a message is put on the field and saving is blocked, but
				// ValidatePageControls still runs so other field messages appear too.
				if (oInspection.InspectionResult.Code.Trim() != "" && !CDRUtils.ValidateFilterCode(Welririx.CDR.CDRProductFamily.TradeLicense,
					Welririx.CDR.CDRFilterCodeGroupType.InspectionType , oInspection.InspectionType.InspectionTypeKey,
					oInspection.InspectionResult.Code, CurrentUser))
				{
					String Msg = "Invalid Inspection Result";
					result += SetValidationMessage(GetDecoratedName("ebInspectionResult"), Msg);
					IsValidOfficer = false;
				}
				if (ValidatePageControls())
				{
					if (IsValidOfficer != false)
					{
						// Find out which user is completing this
						oInspection.ResultBy.EmployeeID = CurrentUser.Employee.EmployeeID;
						// A named InspectedBy employee (not empty, not one space) who is not an
						// inspector stops the save with a message on ebInspBy.
						if (oInspection.InspectedBy.EmployeeID != null && 
							oInspection.InspectedBy.EmployeeID.Length > 0 && oInspection.InspectedBy.EmployeeID.CompareTo(" ") !=0 && oInspection.InspectedBy.IsInspector == false)
						{
							SetValidationMessage(GetDecoratedName("ebInspBy"), "Invalid Inspector");
							return result;
						}
					
						string action = Welririx.Core.Business.NullDefault.StringDefault;
						// CurrentAction is written only when an action is passed; a call with no
						// arguments leaves whatever an earlier call stored, and SaveInspection
						// later reads it.
						if (objValues != null && objValues.Length > 0)
						{
							action = Converter.CastToString(objValues[0]);
							if (action.Equals("Save&Close"))
							{
								SaveStateValue("CurrentAction", "Save&Close");
							}
							else
							{
								SaveStateValue("CurrentAction", "Save");
							}
						}

						// Loading the result by its key fills ResultAction, CheckForPartial and
						// the auto-compliance status that the routing below depends on.
						result = oInspection.InspectionResult.LoadByKey();

						//Flag that checks the CodeViolation in the will flag that the Code violation
						//were recorded from a inspection result, even if the resultAction is blank and
						//nothing will happen after the result is recorded.
						bool DidCodeViolationOccur = false;
						if (oInspection.GetOpenCodeViolationCount() > 0) 
						{
							DidCodeViolationOccur = true;
						}

						//Flag that checks when a InspectionResult is recorded as partial and RecordReInspection is checked
						//will show the ReInspection window.
						bool CheckForReInspection = false;
						if (oInspection.InspectionResult.CheckForPartial && oInspection.IsPartial) 
						{
							CheckForReInspection = true;
						}

						if (result.IsSuccess)
						{
							// Re-inspect results, and partial inspections whose code asks for the
							// partial check, go to a re-inspection modal and return at once. For
							// example, a Comply code with the partial check on a partial
							// inspection that has open violations and a blank auto status opens
							// TradeComplianceInfoReInspection.aspx; all other cases here open
							// TradeReInspection.aspx.
							if (oInspection.InspectionResult.ResultAction == TradeInspectionResultAction.ReInspect || CheckForReInspection)
							{
								//Check to see if we need to send to the TradeComplianceInfoReInspection.aspx
								//check if the RecordCodeViolationStatus is blank and we have open Code violation
								if ( oInspection.InspectionResult.ResultAction == TradeInspectionResultAction.Comply && string.IsNullOrEmpty(oInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code.Trim()) && DidCodeViolationOccur != false)
								{
									result = OpenModalWindow(PagePath+"/TradeComplianceInfoReInspection.aspx", 700, 636, "Schedule Re-Inspection");
									SaveStateValue("CurrentPage","TradeComplianceInfoReInspection.aspx");
								}
								else
								{
									result = OpenModalWindow(PagePath+"/TradeReInspection.aspx", 700, 636, "Schedule Re-Inspection");
									SaveStateValue("CurrentPage","TradeReInspection.aspx");
								}
								return result;
							}
						}

						// if it is comply and the compliance status is blank - go to the compliance info
						if (result.IsSuccess && oInspection.InspectionResult.ResultAction == TradeInspectionResultAction.Comply && DidCodeViolationOccur != false)
						{
							// Blank means an empty code or exactly one space.
							if (oInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code.Length == 0 || oInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code.CompareTo(" ") == 0)
							{
								result = OpenModalWindow(PagePath+"/TradeComplianceInfo.aspx", 500, 336, "Compliance Information");
								SaveStateValue("CurrentPage","TradeComplianceInfo.aspx");
								return result;
							}
							else
							{
								// Add new record for Inspection Code Violation for the current status
								IInspectionCodeViolation oTradeCodeViol = base.NewComponent<IInspectionCodeViolation>();

								if (oTradeCodeViol != null)
								{
									oTradeCodeViol.ViolationStatus.Code = oInspection.InspectionResult.AutoComplianceCodeViolationStatus.Code;
									oTradeCodeViol.StatusDateTime = System.DateTime.Now;
									// Recording with no re-inspection and only the new violation
									// record, which carries the automatic status.
									result = oInspection.RecordInspectionResult(null, oTradeCodeViol);
									if (result.IsSuccess)
									{
										// On success the window is marked clean and updated; a
										// plain save then shows the success message and asks the
										// code-violation grid child applet to reload.
										IsClean = true;
										SaveStateValue(UPDATED, true);
										if (action.Equals("Save&Close"))
										{
											result = OnClose();
										}
										else
										{
											OpenMessageBox(LoadLocalString(sMsgName));
											result = ReloadInspectionsGrid();
										}
									}
								}
								else
								{
									result = OpenMessageBox("Cannot create InspectionCodeViolation Component");
								}
							}
						}
						else if (result.IsSuccess)
						{
							result = oInspection.RecordInspectionResult();
							if (result.IsSuccess)
							{
								result = ToChildApplets();
								IsClean = true;

								//If the save was successful, mark the
								//updated variable as true before closing. 
								SaveStateValue(UPDATED, true);
								if (action.Equals("Save&Close"))
								{
									result += OnClose();
								}
								else
								{
									OpenMessageBox(LoadLocalString(sMsgName));
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Calls the "ReloadInspectionsGrid" event on each child delegate whose moniker is the
		/// code-violation grid applet, through a new visual context built from this one; with no
		/// such child, Success is returned.
		/// </summary>
		public Result ReloadInspectionsGrid()
		{
			Result result = Result.Success;

			foreach (VisualDelegate VD in ChildDelegates)
			{
				if (VD.Moniker.Equals("Welririx.CDR.TradeLicense.TradeInspCodeViolationGridApplet"))
					result += VisualApplet.CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, VD.AppletID, VD.Moniker, null, null),
						"ReloadInspectionsGrid", null, true);
			}
			return result;
		}

		/// <summary>
		/// ebSameTripInspNo is cleared when it holds 1 or when its text cannot be parsed as an int,
		/// for example "1" or "abc"; "2" is kept. The popup then opens with true as its one
		/// parameter and returns through PopupClosed.
		/// </summary>
		public Result OnTradeInspectionPopup()
		{
			Result result = Result.Success;
			object[] oParam = new object[] { true};

			// We need to set the Inspector number to nothing to avoid errors
			try
			{
				object objResults = GetControlValueContaining("ebSameTripInspNo");
				if (objResults != null && Converter.CastToString(objResults).Length > 0 &&
					Int32.Parse(Converter.CastToString(objResults)) == 1)
				{
					SetControlValueContaining("ebSameTripInspNo", "");
				}
			}
			catch
			{
				SetControlValueContaining("ebSameTripInspNo", "");
			}

			VContext.Session[SessionPopupSource] = VContext.SourceID;

			result = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionPopupApplet",
				new EventDelegate(PopupClosed), oParam);

			return result;
		}

		/// <summary>
		/// Handles two reply shapes, and only when a popup source id is in session: a GridState
		/// first item writes its selected key into the source control, and any other first item
		/// writes its ToString. The source entry is removed in both cases, even when the grid has
		/// no selected key.
		/// </summary>
		public new Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				if (VContext.Session[SessionPopupSource] != null)
				{	
					// Set only on the grid reply path, before the source control's value is
					// written.
					PerformToWindow  = false;
					string sControlName = (string)VContext.Session[SessionPopupSource];
					VContext.Session.Remove(SessionPopupSource);

					GridState gs = (GridState)info[0];
					if (gs.SelectedKey != null)
					{
						return SetControlValue(sControlName, Converter.CastToString(gs.SelectedKey));
					}
				}
			}
			else if (info != null && info.Length > 0 && VContext.Session[SessionPopupSource] != null)
			{
				// this will be coming back to from our unique popup
				string sControlName = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);

				SetControlValue(sControlName, info[0].ToString());
			}

			return Result.Success;
		}

		/// <summary>
		/// Opens the licence viewer only for a licence key greater than 1, with no close callback;
		/// the child call's result is not returned, so this always returns Success.
		/// </summary>
		public Result OnApplicationViewer()
		{
			Result result = Result.Success;
			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);

			if(oInspection != null && ((ITradeLicenseBase)((IInspectionBase)oInspection).TradeLicense).TradeLicenseKey > 1)
			{
				CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseViewerApplet",
				null,((ITradeLicenseBase)((IInspectionBase)oInspection).TradeLicense).TradeLicenseKey);
			}
			return result;
		}

		/// <summary>
		/// Closes the view and passes the Updated flag as the single close value.
		/// </summary>
		public Result OnClose()
		{			
			return CloseView(true, new object[1] {(bool)GetStateValue(UPDATED)});
		}

		/// <summary>
		/// Hands the loaded inspection and true to the inspection detail popup; its reply comes
		/// back to OnInspectionDetailPopupClosed.
		/// </summary>
		public Result OnAddInspectionDetail()
		{
			Result result = Result.Success;
			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				// this will make it come back to this applet, instead of
				// being handled by the general popup handler
				VContext.Session[SessionPopupSource] = VContext.SourceID;

				// Decide which popup to go to
				result = CallChildApplet(InspectionDetailsPopupAppletMoniker,
					new EventDelegate(OnInspectionDetailPopupClosed), new Object[] { oInspection, true });

            }
			return result;
		}

		/// <summary>
		/// val[2] carries the chosen detail type key. The flag is set when the inspection already
		/// has a detail of that type, and a new detail is added only when it stays false: with
		/// types 3 and 5 present, key "5" adds nothing and key "7" adds, stores and shows a new
		/// detail.
		/// </summary>
		public Result OnInspectionDetailPopupClosed(params object[] val)
		{
			Result result = Result.Success;
			int nInspectionDetailTypeKey;
			GridState gridState = FindGridState("gridInspectionDetails");

			if (gridState != null)
			{
                if (val.Length > 2 && val[2].ToString().Length > 0)
                {
                    bool bToAdd = false;
                    nInspectionDetailTypeKey = int.Parse(val[2].ToString());
                    IInspection oInspection =
                        (IInspection)CompList.GetByID(m_TradeInspection);
                    foreach (IInspectionDetail oDetail in oInspection.InspectionDetails)
                    {
                        if (oDetail.InspectionDetailType.InspectionDetailTypeKey == nInspectionDetailTypeKey)
                        {
                            bToAdd = true;
                            break;
                        }
                    }
                    if (bToAdd == false)
                    {
                        IInspectionDetail oTIDetail = (IInspectionDetail)NewComponent(InspectionDetailMoniker);
                        oTIDetail.InspectionDetailType.InspectionDetailTypeKey = nInspectionDetailTypeKey;
                        oTIDetail.Inspection.InspectionKey = oInspection.InspectionKey;

                        // The detail is stored first, and is added to the in-memory list and the
                        // grid refreshed only after a successful add.
                        result = oTIDetail.Add();

                        if (result.IsSuccess)
                        {
                            oInspection.InspectionDetails.Add(oTIDetail);
                            gridState.Refresh(true);
                        }
                    }
                }           
			}
			return result;
		}


		/// <summary>
		/// Returns the first control value whose key equals the grid id or contains "_" plus the
		/// id, such as "abc_gridDetails", and whose runtime type name is exactly GridState; null
		/// when nothing matches.
		/// </summary>
		private Welririx.UI.Web.Controls.GridState FindGridState(string sGridID)
		{
			string mark = "_" + sGridID;
			IDictionaryEnumerator objEnum = VContext.ControlValues.GetEnumerator();
			while (objEnum.MoveNext())
			{
				if (objEnum.Key.ToString() == sGridID || objEnum.Key.ToString().IndexOf(mark) != -1)
				{
					if (objEnum.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
					{
						return (GridState)objEnum.Value;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Close callback of the licence detail applet; the arguments are ignored and the licence
		/// detail grid is refreshed if it is on the page.
		/// </summary>
		public Result UpdateDetailsGrid(params object[] val)
		{
			Result result = Result.Success;
			
			GridState gs = FindGridState("gridDetails");

			if (gs != null)
			{
				gs.Refresh(true);
			}

			return result;
		}

        /// <summary>
        /// Passes the licence type key, the licence status code and true to the licence detail
        /// popup, whose reply is handled by DetailPopupClosed.
        /// </summary>
        public Result OnAddDetail()
		{
			Result result = Result.Success;
			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				ITradeLicense oTradeLicense = (ITradeLicense)(oInspection.TradeLicense);
				if (oTradeLicense != null)
				{
					// this will make it come back to this applet, instead of
					// being handled by the general popup handler
					VContext.Session[SessionPopupSource] = VContext.SourceID;

					// Decide which popup to go to
					result = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseDetailsPopupApplet",
						new EventDelegate(DetailPopupClosed), new Object[] { oTradeLicense.LicenseType.LicenseTypeKey, oTradeLicense.TradeStatus.Code, true });
				}
			}
			return result;
		}

		/// <summary>
		/// Same add-if-missing logic as OnInspectionDetailPopupClosed, applied to the licence's
		/// details: val[2] is the detail type key, and a new detail is stored only when none of
		/// that type exists.
		/// </summary>
		public Result DetailPopupClosed(params object[] val)
		{
			Result result = Result.Success;
            
			int nLicenseDetailTypeKey;
			GridState gridState = FindGridState("gridDetails");

			if (gridState != null)
			{
                if (val.Length > 2 && val[2].ToString().Length > 0)
                {
                    bool bToAdd = false;
                    nLicenseDetailTypeKey = int.Parse(val[2].ToString());
                    ITradeLicense oTradeLicense = ((IInspection)CompList.GetByID(m_TradeInspection)).TradeLicense;
                    foreach (ILicenseDetail oDetail in oTradeLicense.Details)
                    {
                        if (oDetail.LicenseDetailType.LicenseDetailTypeKey ==
                            nLicenseDetailTypeKey)
                        {
                            bToAdd = true;
                            break;
                        }
                    }
                    if (bToAdd == false)
                    {
                        ILicenseDetail oLDetail = (ILicenseDetail)NewComponent("Welririx.CDR.TradeLicense.LicenseDetail");
                        oLDetail.LicenseDetailType.LicenseDetailTypeKey = nLicenseDetailTypeKey;
                        oLDetail.TradeLicense.TradeLicenseKey = oTradeLicense.TradeLicenseKey;

						result = oLDetail.AddLicenseDetail();
                        
						if (result.IsSuccess)
                        {
                            oTradeLicense.Details.Add(oLDetail);
                            gridState.Refresh(true);
                        }
                    }
                }           
			}
			return result;
		}

		/// <summary>
		/// Opens the licence detail editor for the inspection's licence and refreshes the detail
		/// grid when it returns; the child call's result is not returned.
		/// </summary>
		public Result OnEditDetail()
		{
			Result result = Result.Success;
			IInspection oInspection = (IInspection) CompList.GetByID(m_TradeInspection);

			if (oInspection != null)
			{
				ITradeLicense oTradeLicense = (ITradeLicense)(oInspection.TradeLicense);
				if (oTradeLicense != null)
				{
					CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseDetailApplet",
						new EventDelegate(UpdateDetailsGrid), new Object[] { oTradeLicense });
				}
			}
			return result;
		}

		/// <summary>
		/// The grid id picks the branch: ids containing "gridDetails" or "gridInspectionDetails"
		/// have their deleted keys filtered by access rights, and any other grid is passed to the
		/// base unchanged. Nothing is deleted when the inspection component is missing.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;

			// Are we deleting a License Detail?
			IInspection oTradeInspection = (IInspection)CompList.GetByID(m_TradeInspection);

			if (oTradeInspection != null)
			{
				if (gs.ID.IndexOf("gridDetails") != -1)
				{
					
					// Each deleted key is checked against delete rights for its detail type and
					// for the licence's current status. Refused rows get a validation message on
					// the grid; only the permitted keys are deleted, once, after the loop.
					ArrayList permitted = new ArrayList();
					foreach (int nKey in gs.DeletedKeys)
					{
						ILicenseDetail oLicDetail = (ILicenseDetail)NewComponent("Welririx.CDR.TradeLicense.LicenseDetail");
						oLicDetail.LicenseDetailKey = nKey;
						// A key whose record fails to load is silently left out of the permitted
						// list.
						result = oLicDetail.LoadByKey();

						if (result.IsSuccess)
						{
							int nAccessID = oLicDetail.LicenseDetailType.AccessItem.AccessId;
							// Access ids 0 and 1 are refused outright with the same message as a
							// missing right.
							if (nAccessID != 0 && nAccessID != 1)
							{	
								string sAccessPath = "";
								Result r = CurrentUser.GetAccPath(nAccessID, ref sAccessPath);

								if (r.IsSuccess)
								{
									//Strip off the last part of the AccPath, which is the Add Verb
									int chopAt = sAccessPath.LastIndexOf("/");
									// Everything from the last slash on is removed: "P/Q/Add"
									// becomes "P/Q", which is then checked as "P/Q/Delete"
									// together with the status path for the licence's current
									// status.
									sAccessPath = sAccessPath.Remove(chopAt, sAccessPath.Length - chopAt);

									if (CurrentUser.HaveAccRight(sAccessPath + "/Delete", "CDR/Trade License/Status Codes/License Detail/Delete/Status/" +
										oTradeInspection.TradeLicense.TradeStatus.Code))
									{
										permitted.Add(nKey);
									}
									else 
									{
										SetValidationMessage(gs.ID, "User does not have access to delete " + oLicDetail.LicenseDetailType.Description + " License details.");
									}
								}
								else
								{
									OpenMessageBox("There was an error getting the access path from the access id.");
								}
							}
							else
							{
								SetValidationMessage(gs.ID, "User does not have access to delete " + oLicDetail.LicenseDetailType.Description + " License details.");
							}
						}
					}
					// The grid's deleted keys are replaced by the permitted ones, so the base
					// delete removes only those, and the refresh then redraws the grid, refused
					// rows included.
					gs.DeletedKeys.Clear();
					gs.DeletedKeys.AddRange(permitted);
					result += base.DeleteGridRows(gs);
					gs.Refresh(true);
				}
				else if (gs.ID.IndexOf("gridInspectionDetails") != -1)
				{
					// Same filtering as the licence detail branch, using the inspection detail
					// type's access item and the inspection detail status path.
					ArrayList permitted = new ArrayList();
					foreach (int nKey in gs.DeletedKeys)
					{
						IInspectionDetail oTIDetail = (IInspectionDetail)NewComponent(InspectionDetailMoniker);
						oTIDetail.InspectionDetailKey = nKey;
						result = oTIDetail.LoadByKey();

						if (result.IsSuccess)
						{
							int nAccessID = oTIDetail.InspectionDetailType.AccessItem.AccessId;
							if (nAccessID != 0 && nAccessID != 1)
							{	
								string sAccessPath = "";
								Result r = CurrentUser.GetAccPath(nAccessID, ref sAccessPath);

								if (r.IsSuccess)
								{
									//Strip off the last part of the AccPath, which is the Add Verb
									int chopAt = sAccessPath.LastIndexOf("/");
									sAccessPath = sAccessPath.Remove(chopAt, sAccessPath.Length - chopAt);

									if (CurrentUser.HaveAccRight(sAccessPath + "/Delete", "CDR/Trade License/Status Codes/Inspection/Inspection Detail/Delete/Status/" +
										oTradeInspection.TradeLicense.TradeStatus.Code))
									{
										permitted.Add(nKey);
									}
									else 
									{
										SetValidationMessage(gs.ID, "User does not have access to delete " + oTIDetail.InspectionDetailType.Description + " inspection details.");
									}
								}
								else
								{
									OpenMessageBox("There was an error getting the access path from the access id.");
								}
							}
							else
							{
								SetValidationMessage(gs.ID, "User does not have access to delete " + oTIDetail.InspectionDetailType.Description + " inspection details.");
							}
						}
					}
					gs.DeletedKeys.Clear();
					gs.DeletedKeys.AddRange(permitted);
					result += base.DeleteGridRows(gs);
					gs.Refresh(true);
				}
				else
				{
					result = base.DeleteGridRows(gs);
				}
			}
			return result;
		}

		/// <summary>
		/// Each of view, delete and add needs two rights: one under the licence type and inspection
		/// type, and one under the licence status. Nothing changes when the licence type,
		/// inspection type or status code is blank.
		/// </summary>
		private Result SetAccessOnAttachmentArea()
		{
			Result result = Result.Success;
			string apType = "";
			string insType = "";
			string stCode = "";
            
			//Get application type and inspection type for access
			IInspection oInspection = (IInspection)CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				apType = oInspection.TradeLicense.LicenseType.LicenseType;
				insType = oInspection.InspectionType.Code;
				stCode = oInspection.TradeLicense.TradeStatus.Code;
			}

			if (!String.IsNullOrEmpty(apType.Trim()) && !String.IsNullOrEmpty(insType.Trim()) && !String.IsNullOrEmpty(stCode.Trim()))
			{
				// Get access for this grid applet
				bool bView = (CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Attachments", "View Attachments") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Attachments",
					  "View", "Status", stCode)
					);

				bool bDelete =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Attachments", "Delete") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Attachments",
					"Delete", "Status", stCode)
					);

				bool bAdd =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Attachments", "Add") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Attachments",
					"Add", "Status", stCode)
					);

				AttachmentsCtl attCont = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
                
				if (attCont != null)
				{
					// A control on this page gets access ids of 0 when allowed and -1 when not.
					attCont.ViewAccessId = bView ? ((int)0) : ((int)-1);
					attCont.DeleteAccessId = bDelete ? ((int)0) : ((int)-1);
					attCont.AddAccessId = bAdd ? ((int)0) : ((int)-1);
				}
				else
				{
                    // For remote applets
                    result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"),"CanView",bView));
					result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"),"CanDelete",bDelete));
					result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"),"CanAdd",bAdd));
					
					result += Page.AddCommand(new CmdInvokeMethod(GetDecoratedName("AttachmentsCtl1"),"RefreshButtonAccess"));
				}
			}
			return result;
		}

		/// <summary>
		/// Same two-right scheme as the attachment area, applied to the licence detail grid: a grid
		/// on this page gets access ids of 0 or -1, otherwise its GridState gets CanDelete and
		/// CanAdd and its "_Outer" wrapper is shown or hidden for view.
		/// </summary>
		private Result SetAccessOnLicenseDetailArea()
		{
			Result result = Result.Success;
			string apType = "";
			string insType = "";
			string stCode = "";

			// Get application type and inspection type for access
			IInspection oInspection = (IInspection)CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				apType = oInspection.TradeLicense.LicenseType.LicenseType;
				insType = oInspection.InspectionType.Code;
				stCode = oInspection.TradeLicense.TradeStatus.Code;
			}

			if (!String.IsNullOrEmpty(apType.Trim()) && !String.IsNullOrEmpty(insType.Trim()) && !String.IsNullOrEmpty(stCode.Trim()))
			{
				// Get access for this grid applet
				bool bView = (CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Application Details", "View Application Details") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Application Details",
					  "View", "Status", stCode)
					);

				bool bDelete =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Application Details", "Delete") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Application Details",
					"Delete", "Status", stCode)
					);

				bool bAdd =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Application Details", "Add") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Application Details",
					"Add", "Status", stCode)
					);

				string gridID = "gridDetails";
				Grid grid = (Grid) FindControl(GetDecoratedName(gridID));
				if(grid != null)
				{
					grid.ViewAccessID = bView ? 0 : -1;
					grid.DeleteAccessID = bDelete ? 0 : -1;
					grid.AddAccessID = bAdd ? 0 : -1;
				}
				else
				{
					GridState gs = (Welririx.UI.Web.Controls.GridState)
						GetControlValueContaining<Welririx.UI.Web.Controls.GridState>(GetDecoratedName(gridID));
					if (gs != null)
					{
						gs.CanDelete = bDelete;
						gs.CanAdd = bAdd;
						result += ShowControl(GetDecoratedName(gridID) + "_Outer", bView);
					}
				}				
			}
			return result;
		}

		/// <summary>
		/// Same scheme as SetAccessOnLicenseDetailArea, for the inspection detail grid and the
		/// "View Inspection Details" rights.
		/// </summary>
		private Result SetAccessOnInspectionDetailArea()
		{
			Result result = Result.Success;
			string apType = "";
			string insType = "";
			string stCode = "";

			// Get application type and inspection type for access
			IInspection oInspection = (IInspection)CompList.GetByID(m_TradeInspection);
			if (oInspection != null)
			{
				apType = oInspection.TradeLicense.LicenseType.LicenseType;
				insType = oInspection.InspectionType.Code;
				stCode = oInspection.TradeLicense.TradeStatus.Code;
			}

			if (!String.IsNullOrEmpty(apType.Trim()) && !String.IsNullOrEmpty(insType.Trim()) && !String.IsNullOrEmpty(stCode.Trim()))
			{
				// Get access for this grid applet
				bool bView = (CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Inspection Details", "View Inspection Details") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Inspection Details",
					  "View", "Status", stCode)
					);

				bool bDelete =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Inspection Details", "Delete") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Inspection Details",
					"Delete", "Status", stCode)
					);

				bool bAdd =(CurrentUser.HasAccess("CDR", "Trade License",
					"License Types", apType, m_TradeInspection,					
					insType, "Record Inspection Results",
					"View Inspection Details", "Add") &&
					CurrentUser.HasAccess("CDR", "Trade License",
					"Status Codes", m_TradeInspection, "Record Inspection Results", "View Inspection Details",
					"Add", "Status", stCode)
					);

				string gridID = "gridInspectionDetails";
				Grid grid = (Grid) FindControl(GetDecoratedName(gridID));
				if(grid != null)
				{
					grid.ViewAccessID = bView ? 0 : -1;
					grid.DeleteAccessID = bDelete ? 0 : -1;
					grid.AddAccessID = bAdd ? 0 : -1;
				}
				else
				{
					GridState gs = (Welririx.UI.Web.Controls.GridState)
						GetControlValueContaining<Welririx.UI.Web.Controls.GridState>(GetDecoratedName(gridID));
					if (gs != null)
					{
						gs.CanDelete = bDelete;
						gs.CanAdd = bAdd;
						result += ShowControl(GetDecoratedName(gridID) + "_Outer", bView);
					}
				}				
			}
			return result;
		}

		
		/// <summary>
		/// Save access needs the "Record Inspection Results" right for the licence and inspection
		/// type and the view right for the licence's status; here the licence type is taken from
		/// the inspection type. The buttons are disabled when either right is missing.
		/// </summary>
		private Result SetAccessFromInspectionType(bool cameFromNextPrevious)
		{
			Result result = Result.Success;

			IInspection oInspection = (IInspection)CompList.GetByID(m_TradeInspection);
			
			if (oInspection != null)
			{
				string apType = oInspection.InspectionType.LicenseType.LicenseType;
				string inspType = oInspection.InspectionType.Code;
				
				string theViewPermissionPath        = "CDR/Trade License/License Types/" + apType + "/Inspection/" + inspType + "/Record Inspection Results/Record Inspection Results";
				string theStatusCodePermissionPath  = "CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View/Status/" + oInspection.TradeLicense.TradeStatus.Code;

				// Disable the save button if user does not have access
				bool disableSaveButton = !CurrentUser.HaveAccRight(theViewPermissionPath, theStatusCodePermissionPath);

				// Tab access is recomputed only when the licence/inspection type pair changes, for
				// example from "A/X" to "A/Y"; the save buttons also after Next or Previous.
				if (CurrentInspType == null || CurrentInspType != (apType + "/" + inspType))
				{
				CurrentInspType = apType + "/" + inspType;
                      
				result += this.SetAccessOnTabPanes( apType, inspType, oInspection );

				DisableSaveButton(disableSaveButton);
				}
				else if (cameFromNextPrevious)
				{
					DisableSaveButton(disableSaveButton);
				}
			}
			return result;
		}
		private Result SetAccessOnTabSwap()
		{
			Result result = Result.Success;

			return result;
		}

		private Result SetAccessGridItems(string apType, string inspType)
		{
			Result result = Result.Success;
			return result;
		}

		private Result SetAccessGridItemsInOnLoad(string apType, string inspType)
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// Shows or hides six tabs of tpResultInfo, each needing a right under the type prefix and
		/// one under the licence status; for licence type "A" and inspection type "X" the log tab
		/// checks "CDR/Trade License/License Types/A/Inspection/X/Record Inspection Results/View
		/// Log/View Log". Tabs not listed here are left as they are.
		/// </summary>
		private Result SetAccessOnTabPanes(string apType, string inspType, IInspection oInspection)
		{
			Result result = Result.Success;

			bool bAllowAccess;

			string tabSwapPrefix = "CDR/Trade License/License Types/" + apType + "/Inspection/" + inspType + "/Record Inspection Results/";

			//View Inspection Details
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Inspection Details" + "/View Inspection Details", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Inspection Details/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgApplViewer9", bAllowAccess));

			//View Application Details
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Application Details" + "/View Application Details", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Application Details/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgApplViewer8", bAllowAccess));
         
			//View Attachments
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Attachments/View Attachments", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Attachments/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgAttachments", bAllowAccess));

			//View Additional Condition
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Conditions/View Conditions", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Conditions/View Conditions/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgConditions", bAllowAccess));

			//View Log
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Log/View Log", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Log/View Log/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgLog", bAllowAccess));

			//View Code Violations
			bAllowAccess = CurrentUser.HaveAccRight(tabSwapPrefix + "View Code Violations/View Code Violations", 
				"CDR/Trade License/Status Codes/Inspection/Record Inspection Results/View Code Violations/View Code Violations/View/Status/" + oInspection.TradeLicense.TradeStatus.Code);
			result += Page.AddCommand(new CmdShowTab("tpResultInfo", "tpgCodeViolations", bAllowAccess));

			return result;
		}
		
		#endregion
	}
}
