/*
 * Runs a viewer for a single trade-license inspection: it opens the viewer window, loads the
 * inspection by key, fills each tab's user control when that tab is requested, and shows or locks
 * tabs, grids, the attachments control and the action menu based on access paths. Those paths are
 * built from the license type, the inspection type and the license status code. Nearly every
 * method reads one shared inspection component, registered under the "Inspection" id in the
 * component list; SetDefaultValues registers it, InitView loads it by key, and Next/Previous
 * reload it before the access and constraint checks run again. Child popups are opened with
 * CallChildApplet and answer through callback methods, which refresh grids, add detail records or
 * write a chosen value into the control whose id was parked in session. Milestone constraints hide
 * or disable a fixed set of fields: directly on controls when the info tab loads, and as client
 * commands during record navigation.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.Core.Business;


namespace Welririx.CDR.TradeLicense
{
	/// <summary>
    /// Summary description for TradeInspectionViewerApplet.
	/// </summary>
	public class TradeInspectionViewerApplet : InfoViewerApplet 
	{
		#region Constructor

		#region Constants For Inspection Details Popup

		/// <summary>
		/// Moniker of the inspection-detail picker popup; OnAddInspectionDetail passes it to
		/// CallChildApplet and names OnInspectionDetailPopupClosed as the callback.
		/// </summary>
		private const string InspectionDetailsPopupAppletMoniker = "Welririx.CDR.TradeLicense.TradeInspectionDetailsPopupApplet";
		/// <summary>
		/// Moniker handed to NewComponent whenever a single inspection-detail record is needed,
		/// both to load a row before deletion in DeleteGridRows and to create a new row in
		/// OnInspectionDetailPopupClosed.
		/// </summary>
		private const string InspectionDetailMoniker = "Welririx.CDR.TradeLicense.InspectionDetail";
		#endregion


        #endregion
        #region Constant declaration
        /// <summary>
        /// Session key under which the id of the control that opened a popup is parked. Prefixing
        /// it with the viewer's instance id keeps two open viewers in one session from overwriting
        /// each other's entry. OnAddDetail, OnAddInspectionDetail and OnTradeInspectionPopup write
        /// it; PopupClosed reads and removes it; CleanUpStateSettings removes it as well.
        /// </summary>
        protected string SessionPopupSource
		{
			get{return VContext.InstanceId + "_SOURCE";}
		}

		/// <summary>
		/// Component-list id of the shared inspection. The same text is also used as a literal
		/// segment of the access paths, so renaming it would change both the lookup and the rights
		/// checked.
		/// </summary>
		private const string m_INSP = "Inspection";
		/// <summary>
		/// Component-list id of the template setup that SetDefaultValues loads. The parameterless
		/// InitView paths open the viewer window only when an entry exists under this id.
		/// </summary>
		private const string m_TMPL	= "TemplateSetup";
        /// <summary>
        /// Localized-string key for the message OnRecordResult shows when the history grid has no
        /// selected rows.
        /// </summary>
        private const string NoSelectedInspectionsLocalizedKey = "NoSelectedInspections";
		/// <summary>
		/// Substring used to find the history grid's state among the control values. Matching is by
		/// containment, so a decorated id such as "tab_historyGrid" is also found.
		/// </summary>
		private const string HistoryGridKey = "historyGrid";
		#endregion
        #region Protected And Public Properties

		#region Protected Properties
		/// <summary>
		/// Viewer page address relative to PagePath. The InitView overloads open the same page with
		/// a hard-coded path instead of reading this property, so both must change together.
		/// </summary>
		protected override string PageUrl
		{
			get{return PagePath + "/TradeInspectionViewer.aspx";}
		}

		/// <summary>
		/// Holds "licenseType/inspectionCode" for the loaded inspection, for example "Retail/FIN".
		/// SetAccessFromInspectionType and the Next/Previous handlers write it, BaseAccessPath
		/// splits it, and CleanUpStateSettings clears it.
		/// </summary>
		protected string CurrentInspType
		{
			get{return (string)GetStateValue("CurrentInspType");}
			set{SaveStateValue("CurrentInspType",value);}
		}
		#endregion
		#region Public Properties
		public string BaseAccessPath
		{
			get
			{
				// Null until an inspection type has been recorded, so callers must handle a null
				// path before the first load or after cleanup.
				if(this.CurrentInspType != null)
				{
					// The value is split at '/' into two parts. Index 0 is the license type and
					// index 1 is the inspection code, mirroring the order in which the setters
					// join them.
					string apType = this.CurrentInspType.Split('/')[0];
					string inspType = this.CurrentInspType.Split('/')[1];

					// Traced example: "Retail/FIN" yields ".../License
					// Types/Retail/Inspection/FIN/View Inspection/", the same prefix that
					// SetAccessOnTabPanes builds on its own as licBasePath.
					return "CDR/Trade License/License Types/" + apType + "/Inspection/" + inspType + "/View Inspection/";
				}				
				else
					return null;
			}
		}

		/// <summary>
		/// Fixed access-type name for this viewer; nothing in this class reads it.
		/// </summary>
		public string AccessType
		{
			get{return "InspectionViewer";}
		}
		#endregion
		#endregion
        #region Logic Overrides

		/// <summary>
		/// Edit mode is entered only when the user holds Update rights on two separate paths.
		/// Otherwise a localized message box is shown and its result is returned in place of the
		/// base edit result.
		/// </summary>
		public override Result InfoEditButtonClicked(string editID)
		{
			Result retVal = Result.Success;
			// The cast assumes the inspection is registered and loaded; the chain of property
			// reads below would throw on a null component.
			IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
			// The first check walks the license-type branch (license type, inspection code, View
			// Inspection, Update). The second walks the status-code branch for the license's
			// current status. Both must pass.
			bool hasAccess = CurrentUser.HasAccess("CDR", "Trade License", "License Types", inspection.TradeLicense.LicenseType.LicenseType, m_INSP, inspection.InspectionType.Code, "View Inspection", "Update") &&
				CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "Update", "Status", inspection.TradeLicense.TradeStatus.Code);

			if(hasAccess)
				retVal = base.InfoEditButtonClicked(editID);
			else
			{
				/// You do not have edit access. 
				///
				string noEditAccessMessage = "NoEditAccess";
				// Looks up the localized text for the "NoEditAccess" key; the message box result
				// then becomes the method's result.
				string message = LoadLocalString(noEditAccessMessage);
				retVal = OpenMessageBox(message);		
			}
			return retVal;
		}

		/// <summary>
		/// Base cleanup runs first, then every state flag this class saves is cleared, along with
		/// the session entry for the popup source. That leaves no stale zoom or status-grid flags
		/// for the next view.
		/// </summary>
		protected override void CleanUpStateSettings() 
		{ 
			base.CleanUpStateSettings();
			this.ClearStateValue("CurrentInspType");
			
			// Guard flag that InitialLoad sets while it runs; clearing it here covers a load that
			// ended before InitialLoad could clear it itself.
			this.ClearStateValue("InOriginalInitialLoad");

			this.ClearStateValue("IsZoomView");
			this.ClearStateValue("IsCheckStatusGrid");
			// The session key carries the instance id, so only this viewer's parked popup source
			// is removed.
			VContext.Session.Remove(SessionPopupSource);
		}

		/// <summary>
		/// Prepares the tab pane, applies access from the inspection type, runs the base load, and
		/// then applies the status-grid entry rules. InOriginalInitialLoad is saved for the
		/// duration, so the keyed InitialLoad overload skips its tab-swap access step while this
		/// load is running.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result retVal = Result.Success;
			// The page is expected to be the inspection viewer page; the tab pane lookup below
			// relies on that.
			TradeInspectionViewer test = VContext.Page as TradeInspectionViewer;
			this.SaveStateValue("InOriginalInitialLoad",true);

			TabPane tp = test.FindControl("tpInspApplInfo") as TabPane;
			// Every child of the tab pane is treated as a TabPage, and its Moniker is read without
			// a null check, so the pane must contain only tab pages.
			foreach(System.Web.UI.Control c in tp.Controls) 
			{
				TabPage cTabPage = c as TabPage;

				// Only tab pages bound to this applet get its instance id, so their rule calls
				// come back to this viewer instance.
				if (cTabPage.Moniker == "Welririx.CDR.TradeLicense.TradeInspectionViewerApplet")
				{
					cTabPage.AppletId = VContext.InstanceId;

					// Only the code-violations and log tabs have their user controls loaded up
					// front. Other Method values fall through the switch and are filled later by
					// their Rule_ methods. These paths must stay in step with Rule_swpCodeViol and
					// Rule_swpLog.
					switch (cTabPage.Method)
					{
						
						case "Rule_swpCodeViol":
							retVal = cTabPage.LoadContent(PagePath + "/TradeInspRecResultsTabCodeViols.ascx");
							break;
						case "Rule_swpLog":                           
							retVal = cTabPage.LoadContent(PagePath + "/TradeInspRecResultsTabLog.ascx");
							break;
					}
				}				
			}

			// Access is applied before the base load. That also records CurrentInspType, which
			// BaseAccessPath needs during the load.
			retVal += SetAccessFromInspectionType();

			retVal += base.InitialLoad();

			// Removing the guard here lets later tab swaps, which come through the keyed overload,
			// run the tab-swap access step again.
			this.ClearStateValue("InOriginalInitialLoad");

			/// Bug #17541
			/// If we are coming in from the inspection status grid popup, then the tabs will load, but it will crash at the end of the rule
			/// that loads the grid in the user's web preference tab setting
			/// 
			if(retVal.IsSuccess && GetStateValue("IsCheckStatusGrid") != null)
			{
				// The flag is set by InitView(int) when the viewer was opened from a source whose
				// id contains "gInspStatus". When it is true, the next and previous buttons are
				// hidden, and they are only touched if they exist on the page. The flag is cleared
				// whatever its value, so it affects a single load.
				if((bool)GetStateValue("IsCheckStatusGrid"))
				{
					Button btNext = FindControl("btNext") as Button;
					Button btPrevious = FindControl("btPrevious") as Button;

					if(btNext != null)
						btNext.Visible = false;

					if(btPrevious != null)
						btPrevious.Visible = false;
				}
				this.ClearStateValue("IsCheckStatusGrid");	
			}			

			return retVal;
		}

		/// <summary>
		/// Runs the base keyed load and then applies tab-swap access. It skips that access step
		/// while InOriginalInitialLoad is present, so it is not repeated during the full initial
		/// load.
		/// </summary>
		protected override Result InitialLoad(string id)
		{
			Result retVal = Result.Success;
			retVal += base.InitialLoad(id);

			if(GetStateValue("InOriginalInitialLoad") == null)
			{
				retVal += SetAccessOnTabSwap();
			}
			
			return retVal;
		}

		/// <summary>
		/// Defaults IsZoomView to false if it was never saved. OnInspRecordResults unboxes that
		/// state value directly and would fail on null. The window is opened at 800 by 636 only
		/// when a template setup is registered; otherwise Success is returned and nothing opens.
		/// </summary>
		public override Result InitView()
		{
			Result retVal = Result.Success;
			if(GetStateValue("IsZoomView") == null)
				SaveStateValue("IsZoomView", false);

			ITemplateSetup ts = (ITemplateSetup)CompList.GetByID(m_TMPL);
			if (ts != null)
			{
				retVal = OpenWindow(PagePath + "/TradeInspectionViewer.aspx", 800, 636);
			}
			return retVal;
		}

		/// <summary>
		/// Unwraps the key (typically from a single-element array), then converts it with
		/// Convert.ToInt32 so that a string "42" or a boxed 42 both reach the int overload as 42. A
		/// non-numeric string throws FormatException.
		/// </summary>
		public override Result InitView(object key)
		{
			key = UnwrapArray(key);
			return InitView(Convert.ToInt32(key));
		}

		/// <summary>
		/// Loads the inspection by key into the registered component. It then opens the window
		/// through the params overload with an empty array, and finally flags entry from the status
		/// grid.
		/// </summary>
		public Result InitView(int nAPTradeInspKey)
		{
			Result retVal = Result.Success;
			// Sets up the info viewer with the inspection key and the component-list id before the
			// component itself is loaded.
			InitInfoViewer(nAPTradeInspKey, m_INSP);
			// The component must already be in the list, which SetDefaultValues arranges;
			// otherwise the next line throws.
			IComponent tradeInspComp = CompList.GetByID(m_INSP);
			tradeInspComp.PrimaryKey = nAPTradeInspKey;
			tradeInspComp.LoadByKey();
			// An explicit empty object[] binds to the params overload in its normal form. Its
			// zero-length branch opens the viewer window (800 by 613) and defaults IsZoomView.
			retVal = InitView(new object[0]);

			// Checked after the window request, so the flag is already saved by the time
			// InitialLoad reads it.
			if(VContext.SourceID != null)
			{
				if(VContext.SourceID.Contains("gInspStatus"))
				{
					SaveStateValue("IsCheckStatusGrid", true);
				}	
			}			

			return retVal;
		}

		/// <summary>
		/// Dispatches on argument count. Zero or more than two arguments open the window without
		/// loading anything. One or two arguments treat the first as the inspection key, and the
		/// optional second as a boolean that sets zoom mode. For example, ("15", true) parses key
		/// 15, saves IsZoomView true, and then loads through InitView(int).
		/// </summary>
		public Result InitView(params object [] val)
		{
			Result retVal = Result.Success;

			if (val != null)
			{
				// More than two arguments are treated like none: only the window opens and no key
				// is read.
				if ( val.Length == 0 || val.Length > 2 )
				{
					ITemplateSetup ts = (ITemplateSetup)CompList.GetByID(m_TMPL);
					if (ts != null)
					{
						//view is being opened from dashboard - no intialization required for either the inspection or inspection record
                        //object
						if(GetStateValue("IsZoomView") == null)
							SaveStateValue("IsZoomView", false);
						retVal = OpenWindow(PagePath + "/TradeInspectionViewer.aspx",800,613);
					}					
				}
				else
				{
					// Accepts a string or boxed int key, so both "15" and 15 load inspection 15.
					int nAPTradeInspKey = ParseKey(val[0]);
					// With one argument IsZoomView keeps any earlier value. If it was never set,
					// the empty-array call inside InitView(int) defaults it to false.
					if(val.Length == 2)
					{						
						/// A non parameterless view was opened...
						/// Differeniate its a zoom view by using state.
						/// State must be set or we will be unable to print. (zoomview mode doesnt do info next/prev)
						if((bool)val[1])
							SaveStateValue("IsZoomView", true);
						else
							SaveStateValue("IsZoomView", false);
					}
					// Delegates to the int overload, which loads the record and then comes back
					// here with an empty array to open the window.
					retVal = InitView(nAPTradeInspKey);
				}
			}
			else
			{
				// A null argument array behaves like an empty one and only opens the window.
				retVal = InitView(new object[0]);
			}
			return retVal;
		}

		/// <summary>
		/// After a successful base call, registers the inspection component under its list id and a
		/// template setup loaded for the trade-license product family. The InitView paths and
		/// nearly every rule read these two entries, so they depend on this having run. If the
		/// template setup cannot be created, the InitView paths never open the window.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			// On a failed base result nothing is registered and that failure is returned
			// unchanged.
			Result retVal = base.SetDefaultValues();
			if (retVal.IsSuccess)
			{
				/// we're doing this on new so we can actually specify the Inspection Moniker (w/o acct)
				///
				CompList.Add("Welririx.CDR.TradeLicense.Inspection", m_INSP);

				// Created with the current user, keyed by the trade-license product family, and
				// loaded before it is added to the list.
				ITemplateSetup ts = (ITemplateSetup)NewComponent("Welririx.CDR.TemplateSetup", Context.CurrentUser);
				if (ts != null)
				{
					ts.PrimaryKey = CDRProductFamily.TradeLicense;
					ts.LoadByKey();
					CompList.Add(ts, m_TMPL);
				}
			}
			return retVal;
		}


		/// <summary>
		/// Moves to the next inspection. A non-string val is treated as the boxed inspection key
		/// and loaded into the shared component before base navigation runs. After that, type
		/// access, milestone constraints and the three area access checks run in a fixed order,
		/// each only while the result is still successful. String values skip the preload and go
		/// straight to the base call.
		/// </summary>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result retVal = Result.Success;

			/// This is required instead of the next key.. because the next view
			/// key shown on the status bar is based on the iview key, not the 
			/// actual component key (in the case of Trade License Field Service screen
			/// it is not the same).

			/// base.InfoNextButtonClicked instantiates the ITradeInspection component,
			/// so, but it won't have the component key populated, just the IViewKey,
			/// which this info viewer doesn't have (we are dealing with the real componenet key)
			/// To be safe, I'm going to specify the ITradeInspection component before calling base with
			/// the Trade Inspection Key as a primary key item.
			if(retVal.IsSuccess && !(val is string))
			{
				// If no inspection is registered, the preload is skipped and base navigation runs
				// with the key untouched.
				IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
				if(inspection != null)
				{
					// val must be a boxed int here; any other non-string type fails this unboxing
					// cast.
					inspection.InspectionKey = (int)val;
					retVal = inspection.LoadByKey();

					// Recorded from the freshly loaded record, so BaseAccessPath describes the
					// inspection being navigated to rather than the one left behind.
					this.CurrentInspType = inspection.InspectionType.LicenseType.LicenseType + "/" + inspection.InspectionType.Code;
				}
			}

			if (retVal.IsSuccess)
				retVal = base.InfoNextButtonClicked(val, windowClosed);

			// Tab panes and the action menu are re-evaluated, because the next record may have a
			// different license or inspection type.
			if (retVal.IsSuccess)
				retVal += SetAccessFromInspectionType();
		
			// Constraints are sent as page commands rather than set on controls, and in navigation
			// their result replaces the accumulated one.
			if (retVal.IsSuccess)
				retVal = InfoNextPrevCheckConstraints();

			// Attachment access runs next; only the license-detail and inspection-detail results
			// feed the returned value.
			if (retVal.IsSuccess)
				SetAccessOnAttachmentArea();

			if (retVal.IsSuccess)
				retVal = SetAccessOnLicenseDetailArea();

			if (retVal.IsSuccess)
				retVal = SetAccessOnInspectionDetailArea();

			return retVal;
		}

		/// <summary>
		/// Mirrors InfoNextButtonClicked step for step for the previous record: the same key
		/// preload, the same CurrentInspType update and the same access and constraint chain. A
		/// change to one handler must be made to the other.
		/// </summary>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result retVal = Result.Success;

			/// This is required instead of the previous key.. because the previous view
			/// key shown on the status bar is based on the iview key, not the 
			/// actual component key (in the case of Trade License Field Service screen
			/// it is not the same).

			/// base.InfoPreviousButtonClicked instantiates the ITradeInspection component,
			/// so, but it won't have the component key populated, just the IViewKey,
			/// which this info viewer doesn't have (we are dealing with the real componenet key)
			/// To be safe, I'm going to specify the ITradeInspection component before calling base with
			/// the Trade Inspection Key as a primary key item.
			if(retVal.IsSuccess && !(val is string))
			{
				IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
				if(inspection != null)
				{
					// Same boxed-int requirement as the Next handler: a non-string val that is not
					// an int fails this cast.
					inspection.InspectionKey = (int)val;
					retVal = inspection.LoadByKey();

					// Built from the inspection type's own license type, the same source that
					// SetAccessFromInspectionType uses.
					this.CurrentInspType = inspection.InspectionType.LicenseType.LicenseType + "/" + inspection.InspectionType.Code;
				}
			}

			if (retVal.IsSuccess)
				retVal = base.InfoPreviousButtonClicked(val, windowClosed);

			// Runs after base navigation, so the panes match the record now being shown.
			if (retVal.IsSuccess)
				retVal += SetAccessFromInspectionType();
		
			if (retVal.IsSuccess)
				retVal = InfoNextPrevCheckConstraints();

			if (retVal.IsSuccess)
				SetAccessOnAttachmentArea();

			if (retVal.IsSuccess)
				retVal = SetAccessOnLicenseDetailArea();

			if (retVal.IsSuccess)
				retVal = SetAccessOnInspectionDetailArea();

			return retVal;
		}

		/// <summary>
		/// Saves the shared inspection. The schedule condition is checked only when
		/// ScheduledDateTime differs from the originally loaded value, and a failure there stops
		/// the save. After success, a CmdUpdateRecordSuccess command is queued for the page.
		/// </summary>
		public Result UpdateRule()
		{
			Result retVal = Result.Success;
			IInspection insp = (IInspection)CompList.GetByID(m_INSP);
			if(insp != null)
			{
				// Get value for AlertDateTime
				if(insp.ScheduledDateTime != (DateTime)insp.GetOriginalDataValue("ScheduledDateTime"))
				{
					// Example: originally scheduled 09:00 and now 10:30, so CheckScheduleCondition
					// runs. An unchanged time skips the check. The original value is unboxed as
					// DateTime, so it must not be null.
					retVal = insp.CheckScheduleCondition();
				}

				if(retVal.IsSuccess)
				{
					// Update runs only after the schedule check succeeded or was skipped, and its
					// result is combined into retVal.
					retVal += insp.Update();
				}
			}

			if(retVal.IsSuccess)
			{
				Page.AddCommand(new CmdUpdateRecordSuccess());
			}
			
			return retVal;
		}
		#endregion
        #region Private Helper Methods

		/// <summary>
		/// Converts a popup or grid key to an int. A string goes through int.Parse, so "42" becomes
		/// 42 and "4x" throws FormatException. A boxed int is unboxed. Any other type takes the
		/// same unboxing cast and throws InvalidCastException, and a null key throws at GetType.
		/// Only string and int keys are accepted.
		/// </summary>
		private static int ParseKey(object key)
		{
			int iKey;
			if (key.GetType()== typeof(string))
				iKey=int.Parse((string)key);
			else if (key.GetType()== typeof(int))
				iKey=(int)key;
			else
				iKey=(int)key;
			return iKey;
		}
		#endregion
        #region Record Results Rules

		/// <summary>
		/// Opens the single-record result applet for the loaded inspection, with ReloadInfoViewer
		/// as its callback. Keys of 1 or less do nothing. In zoom mode an extra true argument is
		/// passed to the child.
		/// </summary>
		public Result OnInspRecordResults()
		{
			Result retVal = Result.Success;

			IInspection insp = (IInspection)CompList.GetByID(m_INSP);
			if(insp != null)
			{
				if(insp.InspectionKey > 1)
				{
					// Unboxed directly; the InitView paths default IsZoomView to false, so calling
					// this before any InitView would throw.
					bool isZoomView = (bool)GetStateValue("IsZoomView");
					if(isZoomView)
						CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet", new EventDelegate(this.ReloadInfoViewer), insp.InspectionKey, true);
					else
						CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet", new EventDelegate(this.ReloadInfoViewer), insp.InspectionKey);						
				}
			}

			return retVal;
		}

		/// <summary>
		/// Callback from the record-result applets. Reloads the shared inspection's child
		/// collections in a fixed order, stopping at the first failure. It then loads a second,
		/// fresh copy of the record by key and copies eighteen stored fields onto the shared
		/// instance. Copying onto the shared instance keeps the component-list entry and its
		/// just-reloaded collections in place. Grids are refreshed on success, and
		/// OnRecordResultCallback always runs with the same arguments.
		/// </summary>
		public Result ReloadInfoViewer(params object[]val)
		{
			Result retVal = Result.Success;

			IInspection insp = (IInspection)CompList.GetByID(m_INSP);
			// A separate instance used only as a source of freshly stored values; it is never
			// added to the component list.
			IInspection insp2 = (IInspection)NewComponent("Welririx.CDR.TradeLicense.Inspection");

			if(insp != null && insp2 != null)
			{
				if(insp.InspectionKey > 1)
				{
					// License details load first; each later collection loads only if everything
					// before it succeeded.
					retVal = insp.TradeLicense.Details.Load();

					if(retVal.IsSuccess)
						retVal += insp.InspectionDetails.Load();

					if(retVal.IsSuccess)
						retVal += insp.InspectionAttachments.Load();

					if(retVal.IsSuccess)
						retVal += insp.InspectionCodeViolations.Load();

					if(retVal.IsSuccess)
						retVal += insp.Logs.Load();

					insp2.InspectionKey = insp.InspectionKey;
					// This result is kept apart from retVal. If the fresh load fails, the shared
					// inspection keeps its old field values and the collection results decide the
					// outcome.
					Result dbResult = insp2.LoadByKey();

					if(dbResult.IsSuccess)
					{
						// Copied one field at a time rather than by replacing the object, so
						// references that other methods obtained from CompList keep seeing current
						// values.
						insp.InspectedBy = insp2.InspectedBy;
						insp.StartDateTime = insp2.StartDateTime;
						insp.CompletedDateTime = insp2.CompletedDateTime;
						insp.InspectionResult = insp2.InspectionResult;
						insp.ResultDateTime = insp2.ResultDateTime;
						insp.ResultBy = insp2.ResultBy;
						insp.InspectionHours = insp2.InspectionHours;
						insp.OdometerStart = insp2.OdometerStart;
						insp.OdometerStop = insp2.OdometerStop;
						insp.SameTripInspection = insp2.SameTripInspection;
						insp.Comments = insp2.Comments;
						insp.InspectionStatus = insp2.InspectionStatus;
						insp.AssignedTo = insp2.AssignedTo;
						insp.IsAssigned = insp2.IsAssigned;
						insp.ScheduledBy = insp2.ScheduledBy;
						insp.ScheduledDateTime = insp2.ScheduledDateTime;
						insp.TimePreference = insp2.TimePreference;
						insp.LastModifiedDateTime = insp2.LastModifiedDateTime;
					}
				}
			}

			if(retVal.IsSuccess)
			{
				// Grid refreshes run only after all reloads succeeded; a partial reload leaves the
				// grids as they were.
				UpdateGridStates();
				ReloadInspCodeViolationsGrid();
			}
			// val is forwarded as the params array itself, so OnRecordResultCallback sees the
			// child's values unchanged.
			retVal += OnRecordResultCallback(val);
			return retVal;
		}

		/// <summary>
		/// Asks every child applet whose moniker matches the code-violation grid applet to run its
		/// "ReloadInspectionsGrid" event. A visual context is built per child from this viewer's
		/// instance id and page and that child's applet id and moniker. The results are summed, and
		/// with no matching child Success is returned.
		/// </summary>
		public Result ReloadInspCodeViolationsGrid()
		{
			Result retVal = Result.Success;
			foreach(VisualDelegate vd in ChildDelegates)
			{
				if(vd.Moniker.Equals("Welririx.CDR.TradeLicense.TradeInspCodeViolationGridApplet"))
				{
					retVal += VisualApplet.CallEventProc(new VisualContext(VContext.InstanceId, VContext.Page, null, vd.AppletID, vd.Moniker, null, null), "ReloadInspectionsGrid", null, true);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Opens the license viewer for the inspection's license with no callback; license keys of
		/// 1 or less do nothing. Always returns Success.
		/// </summary>
		public Result OnLicenseViewer()
		{
			Result retVal = Result.Success;

			IInspection insp = (IInspection)CompList.GetByID(m_INSP);
			if(insp != null)
			{
				if(insp.TradeLicense.TradeLicenseKey > 1)
				{
					CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseViewerApplet", null, insp.TradeLicense.TradeLicenseKey);
				}
			}

			return retVal;
		}

        /// <summary>
        /// Bug #17435
        /// Now allowing multiple records to be selected at the same time.
        /// </summary>
        /// <returns></returns>
        public Result OnRecordResult()
        {
            // Sends the rows selected in the history grid to a result applet: one selected key
            // goes to the single-record applet, two or more to the group applet, and in both cases
            // the whole SelectedKeys array is passed. ReloadInfoViewer is the callback for both.
            // With nothing selected a localized message is shown. Success is returned in every
            // branch.
            Result result = Result.Success;

            GridState gsInspStatus = GetControlValContaining<GridState>(HistoryGridKey);
            // Refreshed before SelectedKeys is read.
            gsInspStatus.Refresh(true);

            if(gsInspStatus.SelectedKeys != null && gsInspStatus.SelectedKeys.Length > 0)
            {
                // Example: keys {12} go to the single-record applet, and keys {12, 15} go to the
                // group applet.
                if(gsInspStatus.SelectedKeys.Length == 1)
                {
                    CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet", new EventDelegate(this.ReloadInfoViewer), gsInspStatus.SelectedKeys);
                }
                else
                {
                    CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionRecordResultGroupApplet", new EventDelegate(this.ReloadInfoViewer), gsInspStatus.SelectedKeys);
                }
            }
            else
            {
                base.OpenMessageBox(LoadLocalString(NoSelectedInspectionsLocalizedKey));
            }

            return result;
        }

		/// <summary>
		/// Acts only when the first value converts to true, for example true, "True" or a non-zero
		/// number; "yes" throws FormatException inside Convert.ToBoolean. It then reloads the
		/// license's inspection list and refreshes the history grid. An exception while locating
		/// the grid becomes an error result with code -1 rather than escaping.
		/// </summary>
		public Result OnRecordResultCallback(params object[] values)
		{
			Result retVal = Result.Success;
			if(values != null && values.Length > 0 && Convert.ToBoolean(values[0]))
			{
				IInspection insp = CompList.GetById<IInspection>(m_INSP);
				// The history grid lists the license's inspections, so that collection is reloaded
				// before the grid is refreshed.
				retVal = insp.TradeLicense.Inspections.Load();
				if(retVal.IsSuccess)
				{
					try
					{
						GridState inspGS = GetControlValContaining<GridState>(HistoryGridKey);
						if(inspGS != null)
						{
							retVal = inspGS.Refresh(true);
						}
					}
					catch(Exception ex)
					{
						retVal = new Result(-1, ResultSeverity.Error, "Could not find history gridstate.", ex);
					}			
				}
			}
			return retVal;
		}
		#endregion
        #region Rules for all tab pages

		/// <summary>
		/// Each Rule_ method fills the tab whose id is the event source with one user control.
		/// keys[0] is the tab key and must be a string, so at least one key is required. This one
		/// then applies license-detail grid access, which can find the grid control only after the
		/// tab content exists.
		/// </summary>
		public Result Rule_swpDetails (params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionApplicationDetails.ascx");

			if(retVal.IsSuccess)
				retVal = SetAccessOnLicenseDetailArea();

			return retVal;		
		}

		/// <summary>
		/// Fills the tab with the no-access user control; no access step follows.
		/// </summary>
		public Result Rule_swpPermission(params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionNoAccessTab.ascx");

			return retVal;		
		}
		
		/// <summary>
		/// Loads the inspection-details control and then gates its grid; the gating runs only after
		/// a successful fill, because it looks the grid up by name.
		/// </summary>
		public Result Rule_swpInspectionDetails (params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionDetails.ascx");

			if(retVal.IsSuccess)
				retVal = SetAccessOnInspectionDetailArea();

			return retVal;		
		}
		
		/// <summary>
		/// Fills the inspection tab; no access or constraint step follows.
		/// </summary>
		public Result Rule_swpInsp (params object[] keys)
		{ 
			Result retVal = Result.Success;
			
			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspViewerInspectionTab.ascx");

			return retVal;		
		}
		
		/// <summary>
		/// FillTab's result is combined with the constraint result. The constraint check runs after
		/// the fill because it finds the valuation edit boxes with FindControl, and they exist only
		/// once the info tab's control is loaded.
		/// </summary>
		public Result Rule_swpInfo (params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspViewerInfoTab.ascx");

			/// Bug #15612
			/// Moving this logic to here, so that it gets exected a 2nd time after the 
			/// tab loads.
			/// 
			retVal += InitialLoadCheckConstraints("TradeInspViewerInfoTab");
			
			return retVal;		
		}
		
		/// <summary>
		/// Fills the results tab with its user control; no further step.
		/// </summary>
		public Result Rule_swpResults (params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspViewerResultsTab.ascx");

			return retVal;		
		}
		
		/// <summary>
		/// Same control path that InitialLoad preloads for a tab page whose Method is
		/// "Rule_swpCodeViol"; the two paths must stay the same.
		/// </summary>
		public Result Rule_swpCodeViol (params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabCodeViols.ascx");

			return retVal;		
		}

		/// <summary>
		/// Attachment access is applied once the attachments control is in place. Its result is not
		/// combined into the returned value.
		/// </summary>
		public Result Rule_swpAttachments(params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspViewerAttachmentsTab.ascx");

			if(retVal.IsSuccess)
				SetAccessOnAttachmentArea();

			return retVal;		
		}

		/// <summary>
		/// Fills the history tab and then shows the record-results link only to users with Record
		/// Results rights on both the license-type path and the status path. The link's visibility
		/// is set even if the fill failed.
		/// </summary>
		public Result Rule_swpHistory(params object[] keys) 
		{ 
			Result retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspectionHistory.ascx");

			IInspection inspection = CompList.GetById<IInspection>(m_INSP);

			string inspType = inspection.InspectionType.Code;
			string apType =  inspection.TradeLicense.LicenseType.LicenseType;

			IAccessUser user = CurrentUser;
			// The inspection must be registered: its type code, license type and license status
			// are all read without null checks.
			bool hasAccess = user.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View History", "Record Results") && 
				CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View History", "Record Results", "Status", inspection.TradeLicense.TradeStatus.Code);

			SetControlAttribute("recordResultsLink", "Visible", hasAccess);

			return retVal;		
		}			

		/// <summary>
		/// Same control path as the "Rule_swpLog" case that InitialLoad preloads.
		/// </summary>
		public Result Rule_swpLog(params object[] keys) 
		{ 
			Result retVal = Result.Success;

			retVal = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/TradeInspRecResultsTabLog.ascx");

			return retVal;		
		}
		#endregion
        #region Grid Specific Rules

		#region Old Grid Finder

		/// <summary>
		/// Returns the first control value whose key equals the grid id, or contains "_" followed
		/// by it, and whose value's type name is the GridState type. Otherwise it returns null. For
		/// example, "gridDetails" matches a key "tpMain_gridDetails", but "gridInspectionDetails"
		/// does not match it. When several keys match, enumeration order decides which one is
		/// returned.
		/// </summary>
		private GridState FindGridState(string sGridID)
		{
			string sUnderscoreGridID = "_" + sGridID;
			IDictionaryEnumerator myEnumerator = VContext.ControlValues.GetEnumerator();
			while(myEnumerator.MoveNext())
			{
				if(myEnumerator.Key.ToString() == sGridID || myEnumerator.Key.ToString().IndexOf(sUnderscoreGridID) != -1)
				{						
					// The type is compared by full name, so a subclass of GridState is not
					// returned.
					if(myEnumerator.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
					{
						return (GridState)myEnumerator.Value;
					}
				}
			}
			return null;
		}	

		#endregion

		#region LicenseDetailGrid		

		/// <summary>
		/// Callback from the license-detail applet. Refreshes the license-detail grid if its state
		/// is found and always returns Success.
		/// </summary>
		public Result UpdateDetailsGrid(params object[] val)
		{
			Result retVal = Result.Success;
			GridState gs = FindGridState("gridDetails");
			if((object)gs != null)
			{
				gs.Refresh(true);
			}
			return retVal;
		}			
		
		/// <summary>
		/// Allows a user to add a license detail record at the same time
		/// as an inspection detail.
		/// </summary>
		/// <returns></returns>
		public Result OnAddDetail() 
		{ 
			// Opens the license-detail popup for the inspection's license, passing the license
			// type key, the status code and true. The source control id is parked in session
			// first. DetailPopupClosed receives the result.
			Result retVal = Result.Success;

			// Reads the license straight off the registered inspection, so that inspection must
			// exist.
			ITradeLicense license = ((IInspection)this.CompList.GetByID(m_INSP)).TradeLicense;
			if(license != null)
			{
				this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
				retVal = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseDetailsPopupApplet", new EventDelegate(DetailPopupClosed), license.LicenseType.LicenseTypeKey, license.TradeStatus.Code, true);
			}
			return retVal;
		}		

        /// <summary>
        /// Deletes the selected license or inspection detail rows the user has delete access to.
        /// </summary>
        /// <param name="gs"></param>
        /// <returns></returns>
        protected override Result DeleteGridRows(GridState gs)
        {
            // Filters a delete request row by row. Each license or inspection detail key is
            // loaded, its type's access item is resolved to a path, and the key stays only if the
            // user holds Delete on that path and on the matching status path. Rejected rows add a
            // validation message, the grid's deleted keys are replaced by the permitted ones, and
            // only then does the base delete run, followed by a grid refresh. Grids other than
            // these two go straight to the base delete.
            Result result = Result.Success;

            // Matched by substring, so decorated ids like "tab_gridDetails" are included.
            if (gs.ID.IndexOf("gridDetails") != -1)
            {
                //License details
                ArrayList permitted = new ArrayList();
                // Keys are read as ints; each iteration reuses result, so a key whose load fails
                // is dropped without a message.
                foreach (int key in gs.DeletedKeys)
                {
                    ILicenseDetail licenseDetail = (ILicenseDetail)NewComponent("Welririx.CDR.TradeLicense.LicenseDetail");
                    licenseDetail.LicenseDetailKey = key;
                    result = licenseDetail.LoadByKey();
                    if (result.IsSuccess)
                    {
                        int accessId = licenseDetail.LicenseDetailType.AccessItem.AccessId;
                        // Access ids 0 and 1 are treated as carrying no delete right and get the
                        // validation message.
                        if (accessId != 0 && accessId != 1)
                        {
                            string accessPath = "";

                            Result result1 = CurrentUser.GetAccPath(accessId, ref accessPath);
                            if (result1.IsSuccess)
                            {
                                // Drops the final segment of the resolved path, so "A/B/View"
                                // becomes "A/B", and "A/B/Delete" is checked below.
                                int lastindex = accessPath.LastIndexOf("/");
                                accessPath = accessPath.Remove(lastindex, accessPath.Length - lastindex);

                                // Both the detail type's own Delete right and the License Detail
                                // Delete right for the license's current status must be present.
                                if (CurrentUser.HaveAccRight(accessPath + "/Delete", "CDR/Trade License/Status Codes/License Detail/Delete/Status/" + licenseDetail.TradeLicense.TradeStatus.Code))
                                {
                                    // Only the keys that pass the check are deleted, once, after the loop.
                                    permitted.Add(key);
                                }
                                else
                                {
                                    base.SetValidationMessage(gs.ID, "User does not have access to delete " + licenseDetail.LicenseDetailType.Description + " License details.");
                                }
                            }
                            else
                            {
                                // When the access path cannot be resolved, the row is not deleted
                                // and a message box is opened rather than a grid validation
                                // message.
                                OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            base.SetValidationMessage(gs.ID, "User does not have access to delete " + licenseDetail.LicenseDetailType.Description + " License details.");
                        }
                    }

                }
                // The list is rebuilt only after the loop, so the enumeration is never modified in
                // flight. If no row passed, the base call receives an empty list.
                gs.DeletedKeys.Clear();
                gs.DeletedKeys.AddRange(permitted);
                // The base delete's result is combined with the result of the last row's load.
                result += base.DeleteGridRows(gs);
                // Refreshed after deletion so rejected rows stay visible and removed ones
                // disappear.
                gs.Refresh(true);
            }
            else if (gs.ID.IndexOf("gridInspectionDetails") != -1)
            {
                //Inspection details
                ArrayList permitted = new ArrayList();
                // Same filtering as the license branch, applied to inspection details and checked
                // against the Inspection Detail Delete path for the license's status.
                foreach (int key in gs.DeletedKeys)
                {
                    IInspectionDetail InspectionDetail = (IInspectionDetail)NewComponent(InspectionDetailMoniker);
                    InspectionDetail.InspectionDetailKey = key;
                    result = InspectionDetail.LoadByKey();
                    if (result.IsSuccess)
                    {
                        int accessId = InspectionDetail.InspectionDetailType.AccessItem.AccessId;
                        if (accessId != 0 && accessId != 1)
                        {
                            string accessPath = "";

                            Result result1 = CurrentUser.GetAccPath(accessId, ref accessPath);
                            if (result1.IsSuccess)
                            {
                                int lastindex = accessPath.LastIndexOf("/");
                                // Example: "X/Y/View" becomes "X/Y", and the right checked is
                                // "X/Y/Delete".
                                accessPath = accessPath.Remove(lastindex, accessPath.Length - lastindex);

                                // The status is reached through the detail's own inspection and
                                // license, not through the shared inspection.
                                if (CurrentUser.HaveAccRight(accessPath + "/Delete", "CDR/Trade License/Status Codes/Inspection/Inspection Detail/Delete/Status/" + InspectionDetail.Inspection.TradeLicense.TradeStatus.Code))
                                {
                                    permitted.Add(key);
                                }
                                else
                                {
                                    base.SetValidationMessage(gs.ID, "User does not have access to delete " + InspectionDetail.InspectionDetailType.Description + " inspection details.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            base.SetValidationMessage(gs.ID, "User does not have access to delete " + InspectionDetail.InspectionDetailType.Description + " inspection details.");
                        }
                    }
                }
                gs.DeletedKeys.Clear();
                gs.DeletedKeys.AddRange(permitted);
                // Only the permitted keys reach the base delete.
                result += base.DeleteGridRows(gs);
                gs.Refresh(true);
            }
            else
            {
                // Any other grid is left to the base class without access filtering.
                result = base.DeleteGridRows(gs);
            }

            return result;
        }

		#endregion



		/// <summary>
		/// Parks the source control id in session, then opens the inspection-detail popup with the
		/// shared inspection object itself and true. OnInspectionDetailPopupClosed handles the
		/// reply.
		/// </summary>
		public Result OnAddInspectionDetail()
		{
			Result retVal = Result.Success;

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
                retVal = CallChildApplet(InspectionDetailsPopupAppletMoniker, new EventDelegate(OnInspectionDetailPopupClosed), inspection, true);
			}

			return retVal;
		}

        /// <summary>
        /// While property banner details have changed..
        /// </summary>
        /// <returns>
        /// Result of updating the inspection detail
        /// </returns>
        public Result OnInspectionDetailPopupClosed(params object[] val)
        {
            Result retVal = Result.Success;

            // get the grid state
            GridState gs = FindGridState("gridInspectionDetails");
            // Make sure we have something to proceed with
            if (gs != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                // The flag becomes true when a detail of the chosen type already exists, so a new
                // detail is created only when it stays false. Despite its name, it means "already
                // present".
                bool add = false;

                // val[2] carries the chosen detail type key; a non-numeric string throws
                // FormatException. Processing reaches here only with a found grid, at least three
                // values and a non-empty third value.
                int popUpTypeKey = int.Parse(val[2].ToString());
                IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);

                // Is this the first detail of its kind? 
                foreach (IInspectionDetail licDet in inspection.InspectionDetails)
                {
                    // Example: existing types {3, 7}. A chosen 7 stops here and nothing is added;
                    // a chosen 5 leaves the flag false, so a type-5 detail is created.
                    if (licDet.InspectionDetailType.InspectionDetailTypeKey == popUpTypeKey)
                    {
                        add = true;
                        break;
                    }
                }

                if (!add)
                {
                    // Create the detail
                    IInspectionDetail inspectionDetail = (IInspectionDetail)this.NewComponent(InspectionDetailMoniker);
                    // The new detail is tied to the chosen type and the current inspection before
                    // it is stored.
                    inspectionDetail.InspectionDetailType.InspectionDetailTypeKey = popUpTypeKey;
                    inspectionDetail.Inspection.InspectionKey = inspection.InspectionKey;
                    retVal = inspectionDetail.Add();
                    if (retVal.IsSuccess)
                    {
                        // Added to the in-memory list only after the stored add succeeded, so the
                        // collection matches what was saved before the grid refresh.
                        inspection.InspectionDetails.Add(inspectionDetail);
                        gs.Refresh(true);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// While property banner details have changed..
        /// </summary>
        /// <returns>
        /// Result of updating the license detail
        /// </returns>
        public Result DetailPopupClosed(params object[] val)
        {
            Result retVal = Result.Success;

            // get the grid state
            GridState gs = FindGridState("gridDetails");
            // Make sure we have something to proceed with
            if (gs != null && val.Length > 2 && val[2].ToString().Length > 0)
            {
                // Same meaning as in the inspection handler: true means the license already has a
                // detail of the chosen type, and nothing is created.
                bool add = false;

                // The third popup value is the license detail type key; it must parse as an int.
                int popUpTypeKey = int.Parse(val[2].ToString());
                ITradeLicense license = ((IInspection)this.CompList.GetByID(m_INSP)).TradeLicense;
                
                // Is this the first detail of its kind? 
                foreach (ILicenseDetail licDet in license.Details)
                {
                    // Example: license details of types {2, 4}. A chosen 4 is skipped; a chosen 9
                    // creates a new detail.
                    if (licDet.LicenseDetailType.LicenseDetailTypeKey == popUpTypeKey)
                    {
                        add = true;
                        break;
                    }
                }

                if (!add)
                {
                    // Create the detail
                    ILicenseDetail licDetail = (ILicenseDetail)this.NewComponent("Welririx.CDR.TradeLicense.LicenseDetail");
                    licDetail.LicenseDetailType.LicenseDetailTypeKey = popUpTypeKey;
                    licDetail.TradeLicense.TradeLicenseKey = license.TradeLicenseKey;
                    // Stored with AddLicenseDetail; the new detail joins the license's list and
                    // the grid refreshes only on success.
                    retVal = licDetail.AddLicenseDetail();
                    if (retVal.IsSuccess)
                    {
                        license.Details.Add(licDetail);
                        gs.Refresh(true);
                    }
                }
            }
            return retVal;
        }

		/// <summary>
		/// Opens the license-detail applet with the license object and refreshes the license-detail
		/// grid on return. The child call's result is not kept, so Success is returned.
		/// </summary>
		public Result OnEditDetail()
		{
			Result retVal = Result.Success;

			ITradeLicense license = ((IInspection)this.CompList.GetByID(m_INSP)).TradeLicense;
			if(license != null)
			{				
				CallChildApplet("Welririx.CDR.TradeLicense.TradeLicenseDetailApplet", new EventDelegate(UpdateDetailsGrid), license);
			}
			return retVal;
		}
		#endregion

        #region Popup Rules for Inspection Constraint Functions

		public Result OnTradeInspectionPopup()
		{
			Result retVal = Result.Success;
			object[] para = new object[1];
			para[0] = true;

			try
			{
				// The "same trip" box is cleared when its value parses to 1. For example "1" is
				// cleared, "0" and an empty value are kept, and "abc" throws FormatException,
				// which the catch turns into a clear as well.
				object isSameTripInsp = this.GetControlValueContaining("ebInspSameTripInsp"); 
				if(isSameTripInsp != null && Converter.CastToString(isSameTripInsp).Length > 0 && int.Parse(Converter.CastToString(isSameTripInsp)) == 1)
					this.SetControlValueContaining("ebInspSameTripInsp", "");
			}
			catch
			{
				this.SetControlValueContaining("ebInspSameTripInsp", "");
			}

			// Parked before the popup opens so PopupClosed knows which control to fill.
			this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
			// The popup receives a single true argument; PopupClosed handles its reply.
			retVal = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionPopupApplet", new EventDelegate(PopupClosed), para);

			return retVal;
		}
    
		/// <summary>
		/// Writes the popup's answer into the control parked under SessionPopupSource, removing the
		/// session entry before writing. The answer comes in one of two shapes. A GridState first
		/// value supplies its selected key and turns off PerformToWindow. Any other first value is
		/// written as its string. With no parked control or no values nothing happens.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				if (this.VContext.Session[SessionPopupSource] != null)
				{
					// Set only in the grid-state branch; the plain-value branch leaves
					// PerformToWindow as it was.
					PerformToWindow = false;
					// Set the value of the source webcontrol (using key)
					string sSourceControl = (string)VContext.Session[SessionPopupSource];
					// Removed before use, so a second callback for the same popup finds no target
					// and writes nothing.
					VContext.Session.Remove(SessionPopupSource);
					GridState gs=info[0] as GridState;
					// A grid with no selection still consumes the session entry but writes
					// nothing.
					if (gs.SelectedKey!=null)
					{
						// Only this branch returns SetControlValue's result; the other branch
						// returns Success whatever the write produced.
						return SetControlValue(sSourceControl,Converter.CastToString(gs.SelectedKey));
					}
				}
			}
			else if ( info != null && info.Length > 0)
			{
				if (this.VContext.Session[SessionPopupSource] != null)
				{
					// Set the value of the source webcontrol (using key)
					string sSourceControl = (string)VContext.Session[SessionPopupSource];
					VContext.Session.Remove(SessionPopupSource);
					// Example: info = {123} writes "123" into the parked control.
					SetControlValue(sSourceControl, info[0].ToString());
				}
			}

			return Result.Success;
		}
		#endregion

        #region CDR Constraints created on Milestone

		/// <summary>
		/// Bug #15612
		/// Trade Inspection sends events from multiple tabs, this method needs to know
		/// which tab is calling it.
		/// </summary>
		/// <param name="loadingPage"></param>
		/// <returns></returns>
		private Result InitialLoadCheckConstraints(string loadingPage)
		{
			// Applies milestone constraints on tab load. Constraints apply only when the license's
			// process state key is above 1. For each listed control type, the constraint matching
			// that type and the current process state is loaded. A setting other than NotSet then
			// hides the field (DoNotDisplay) or disables it (ReadOnly); any other setting changes
			// nothing. The returned value is that of the last Load only, since each Load
			// overwrites retVal.
			Result retVal = Result.Success;

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				// A process state key of 1 or less skips every constraint and returns Success.
				if(inspection.TradeLicense.ProcessState.ProcessStateKey > 1)
				{
					IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Constraint", null, CurrentUser);
					if(constraint != null)
					{
						Welririx.Core.Data.DBOperativeCollection dBOpCol = new DBOperativeCollection();

						// The string must match the tab name that Rule_swpInfo passes exactly; any
						// other name loads nothing.
						if(loadingPage == "TradeInspViewerInfoTab")
						{
							/// Valuation Constraint 14
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ValuationType));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							// Filtered by control type and the license's current process state
							// key.
							retVal = constraint.Load(dBOpCol);

							// A no-data result means no constraint for this control at this
							// milestone, and the field is left untouched.
							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									// Controls are found by decorated name; a control missing from
									// the loaded tab is skipped without error.
									EditBox ebCalculatedValuation = (EditBox)FindControl(GetDecoratedName("ebCalculatedValuation"));
									if(ebCalculatedValuation != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebCalculatedValuation.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebCalculatedValuation.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 15
							///
							dBOpCol = new DBOperativeCollection();
							// Cleared and given a new operative collection before each load, so
							// filters and values from the previous constraint never carry into the
							// next.
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.LicenseValue));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebDeclaredValuation = (EditBox)FindControl(GetDecoratedName("ebDeclaredValuation"));
									if(ebDeclaredValuation != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebDeclaredValuation.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebDeclaredValuation.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 16
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.LicenseArea));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebTradeLicenseArea = (EditBox)FindControl(GetDecoratedName("ebTradeLicenseArea"));
									if(ebTradeLicenseArea != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebTradeLicenseArea.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebTradeLicenseArea.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 17
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.WorkType));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebWorkType = (EditBox)FindControl(GetDecoratedName("ebWorkType"));
									if(ebWorkType != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebWorkType.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebWorkType.Enabled = false;
												break;
										}
									}

									// The description box is only ever hidden, never disabled, and
									// only for DoNotDisplay.
									EditBox ebWorkTypeDesc = (EditBox)FindControl(GetDecoratedName("ebWorkTypeDesc"));
									if(ebWorkTypeDesc != null && constraint.Setting == CDRConstraintsEnum.DoNotDisplay)
									{
										ebWorkTypeDesc.Visible = false;
									}
								}
							}

							/// Valuation Constraint 18
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ProjectName));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebApplicationName = (EditBox)FindControl(GetDecoratedName("ebApplicationName"));
									if(ebApplicationName != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebApplicationName.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebApplicationName.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 19
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.NoOfPlans));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebNoOfPlans = (EditBox)FindControl(GetDecoratedName("ebNoOfPlans"));
									if(ebNoOfPlans != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebNoOfPlans.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebNoOfPlans.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 20
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.NoOfPages));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebNoOfPages = (EditBox)FindControl(GetDecoratedName("ebNoOfPages"));
									if(ebNoOfPages != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebNoOfPages.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebNoOfPages.Enabled = false;
												break;
										}
									}
								}
							}

							/// Valuation Constraint 21
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ValuationPriority));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebPriority = (EditBox)FindControl(GetDecoratedName("ebPriority"));
									if(ebPriority != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebPriority.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebPriority.Enabled = false;
												break;
										}
									}

									// As with the work-type description, the priority description
									// box only follows the hidden state, never the read-only
									// state.
									EditBox ebPriorityDesc = (EditBox)FindControl(GetDecoratedName("ebPriorityDesc"));
									if(ebPriorityDesc != null && constraint.Setting == CDRConstraintsEnum.DoNotDisplay)
									{
										ebPriorityDesc.Visible = false;
									}
								}
							}
							
							/// Valuation Constraint 22
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.OccupancyType));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebOccupancyType = (EditBox)FindControl(GetDecoratedName("ebOccupancyType"));
									if(ebOccupancyType != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebOccupancyType.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebOccupancyType.Enabled = false;
												break;
										}
									}

									EditBox ebOccupancyTypeDesc = (EditBox)FindControl(GetDecoratedName("ebOccupancyTypeDesc"));
									if(ebOccupancyTypeDesc != null && constraint.Setting == CDRConstraintsEnum.DoNotDisplay)
									{
										ebOccupancyTypeDesc.Visible = false;
									}
								}
							}

							/// Valuation Constraint 23
							///
							dBOpCol = new DBOperativeCollection();
							constraint.Clear();
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.Comments));
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									// Looked up under the ebComments name but cast to
									// HTMLComments, so the comments field must be that control
									// type.
									HTMLComments hc = (HTMLComments)FindControl(GetDecoratedName("ebComments"));

									if (hc != null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												hc.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												hc.Enabled = false;
												break;
										}
									}
								}
							}
						}
						else if(loadingPage == "TradeInspViewerSiteTab")
						{
							/// Valuation Constraint 24
							///
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.AddressType));
							// The address constraint governs four controls together.
							dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
							retVal = constraint.Load(dBOpCol);

							if(retVal.IsSuccess && !retVal.IsNoDataFound)
							{
								if(constraint.Setting != CDRConstraintsEnum.NotSet)
								{
									EditBox ebAddress = (EditBox)FindControl(GetDecoratedName("ebAddress"));
									EditBox ebParcel = (EditBox)FindControl(GetDecoratedName("ebParcel"));
									EditBox ebPropertyID = (EditBox)FindControl(GetDecoratedName("ebPropertyID"));
									EditBox ebApplLocation = (EditBox)FindControl(GetDecoratedName("ebApplLocation"));
									
									// All four controls must be present; if any one is missing,
									// none of them is changed.
									if(ebAddress != null && ebParcel != null && ebPropertyID != null && ebApplLocation!= null)
									{
										switch(constraint.Setting)
										{
											case CDRConstraintsEnum.DoNotDisplay:
												ebAddress.Visible = false;
												ebParcel.Visible = false;
												ebPropertyID.Visible = false;
												ebApplLocation.Visible = false;
												break;
											case CDRConstraintsEnum.ReadOnly:
												ebAddress.Enabled = false;
												ebParcel.Enabled = false;
												ebPropertyID.Enabled = false;
												ebApplLocation.Enabled = false;
												break;
										}
									}
								}
							}
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Bug #15612
		/// Info Next/Prev sent an extra request that would make the user look
		/// at the screen for a few seconds, in some cases (pressing previous button
		/// many times quickly) it could result in a crash
		/// 
		/// This method is simliar to InitialLoadCheckConstraints(), but sends its
		/// settings to the page as commands.
		/// </summary>
		/// <returns></returns>
		private Result InfoNextPrevCheckConstraints()
		{
			// Applies the same milestone constraints during record navigation, as page commands
			// instead of direct control settings. Every field gets Required false. DoNotDisplay
			// hides it; every other setting, including ReadOnly and no data returned, explicitly
			// shows it again, so a field hidden for the previous record reappears for the next.
			// With a process state key of 1 or less, every field is sent back to visible without
			// loading any constraints.
			Result retVal = Result.Success;

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				if(inspection.TradeLicense.ProcessState.ProcessStateKey > 1)
				{
					IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.Constraint", null, CurrentUser);
					if(constraint != null)
					{
						Welririx.Core.Data.DBOperativeCollection dBOpCol = new DBOperativeCollection();

						/// Valuation Constraint 14
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ValuationType));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						// Each Load replaces retVal, and the page-command results for that
						// constraint are added on top.
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							// No NotSet check here: NotSet falls into the default branch and makes
							// the field visible.
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", false));
									break;
								// Reached for ReadOnly as well, so navigation can show a field but
								// never disables it.
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 15
						///
						dBOpCol = new DBOperativeCollection();
						// Reset before every load, as in the tab-load version, so one constraint's
						// filter never narrows the next query.
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.LicenseValue));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 16
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.LicenseArea));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 17
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.WorkType));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Visible", false));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkType"), "Visible", true));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebWorkTypeDesc"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 18
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ProjectName));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 19
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.NoOfPlans));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 20
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.NoOfPages));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 21
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.ValuationPriority));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", false));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));
									break;
							}
						}
						
						/// Valuation Constraint 22
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.OccupancyType));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", false));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", true));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 23
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.Comments));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));
									break;
							}
						}

						/// Valuation Constraint 24
						///
						dBOpCol = new DBOperativeCollection();
						constraint.Clear();
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.ConstraintControlType", ComparisonOperator.EqualTo, CDRConstraintControlEnum.AddressType));
						dBOpCol.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.EqualTo, inspection.TradeLicense.ProcessState.ProcessStateKey));
						retVal = constraint.Load(dBOpCol);

						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							switch(constraint.Setting)
							{
								case CDRConstraintsEnum.DoNotDisplay:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", false));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", false));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", false));
									// The location field gets only a visibility command, never a
									// Required one.
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", false));
									break;
								default:
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));

									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));
									retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
									break;
							}
						}
					}
				}
				else
				{
					/// Applicant's milestone...
					///
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Required", false));
					// Resets every constrained field to visible and not required, so nothing
					// hidden for a later-milestone record stays hidden here.
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebCalculatedValuation"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebDeclaredValuation"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebTradeLicenseArea"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplicationName"), "Visible", true));

					/// Applicant's milestone...
					///
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPlans"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebNoOfPages"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriority"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPriorityDesc"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyType"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebOccupancyTypeDesc"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebComments"), "Visible", true));

					/// Applicant's milestone...
					///
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebAddress"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebParcel"), "Visible", true));

					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Required", false));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebPropertyID"), "Visible", true));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebApplLocation"), "Visible", true));
				}
			}
			return retVal;
		}
		#endregion

        #region Access Control


		/// <summary>
		/// Gates the attachments control. Access is read from the inspection's license type,
		/// inspection code and license status, and nothing happens unless all three are non-blank.
		/// View, delete and add each need both the license-type right and the status right. A
		/// server-side control gets access ids of 0 for allowed and -1 for denied. Otherwise
		/// commands set the client-side flags and ask the control to refresh its buttons.
		/// </summary>
		private Result SetAccessOnAttachmentArea()
		{
			Result retVal = Result.Success;
            string apType = "";
			string inspType = "";
            string statType = "";

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				apType = inspection.TradeLicense.LicenseType.LicenseType;
				inspType = inspection.InspectionType.Code;
				statType = inspection.TradeLicense.TradeStatus.Code;
			}

			// Any blank code skips every check and returns Success, leaving the control's previous
			// access in place.
			if(!string.IsNullOrEmpty(apType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) &&!string.IsNullOrEmpty(statType.Trim()))
			{
				bool canView = this.CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Attachments", "View Attachments") && 
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Attachments", "View", "Status", statType);
				bool canDelete = this.CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Attachments", "Delete") && 
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Attachments", "Delete", "Status", statType);
				bool canAdd = this.CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Attachments", "Add") && 
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Attachments", "Add", "Status", statType);

				AttachmentsCtl ac = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
				if (ac != null)
				{
					// Example: view and add allowed, delete denied gives ViewAccessId 0,
					// DeleteAccessId -1 and AddAccessId 0.
					ac.ViewAccessId = canView ? 0 : -1;
					ac.DeleteAccessId = canDelete ? 0 : -1;
					ac.AddAccessId = canAdd ? 0 : -1;
				}
				else
				{
					// Used when the control is not in the server-side control tree; the same
					// decisions are sent to the client as attributes.
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanView", canView));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanDelete", canDelete));
					retVal += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("AttachmentsCtl1"), "CanAdd", canAdd));
					// Runs after the three attribute commands so the control redraws its buttons
					// with the new flags.
					retVal += Page.AddCommand(new CmdInvokeMethod(GetDecoratedName("AttachmentsCtl1"), "RefreshButtonAccess"));
				}
			}
			return retVal;
		}


		/// <summary>
		/// Gates the license-detail grid with the same three-part check as the attachments area. A
		/// grid control that is found gets access ids of 0 or -1. Otherwise the grid's saved state
		/// gets CanDelete and CanAdd, and the grid's outer wrapper is shown or hidden according to
		/// view rights. If neither the control nor its state is found, nothing changes.
		/// </summary>
		private Result SetAccessOnLicenseDetailArea()
		{
			Result retVal = Result.Success;
			string apType = "";
			string inspType = "";
			string statType = "";

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				apType = inspection.TradeLicense.LicenseType.LicenseType;
				inspType = inspection.InspectionType.Code;
				statType = inspection.TradeLicense.TradeStatus.Code;
			}

			if (!string.IsNullOrEmpty(apType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) && !string.IsNullOrEmpty(statType.Trim()))
			{
				bool canView = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View License Details", "View License Details") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View License Details", "View", "Status", statType);
				bool canDelete = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View License Details", "Delete") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View License Details", "Delete", "Status", statType);
				bool canAdd = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View License Details", "Add") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View License Details", "Add", "Status", statType);

				string gridName = "gridDetails";
				Grid gridAuto = (Grid) this.FindControl(GetDecoratedName(gridName));
				if(gridAuto!=null) 
				{
					gridAuto.ViewAccessID   = canView?0:-1;
					gridAuto.DeleteAccessID = canDelete?0:-1;
					gridAuto.AddAccessID    = canAdd?0:-1;
				} 
				else 
				{
					// The fallback for a grid not present in the control tree; its state is found
					// by decorated name.
					GridState gs = GetControlValueContaining<GridState>(GetDecoratedName(gridName));
					if(gs!=null) 
					{
						gs.CanDelete = canDelete;
						gs.CanAdd = canAdd;
						// View rights are applied by showing or hiding the "_Outer" wrapper, since
						// grid state has no view flag.
						retVal += ShowControl(GetDecoratedName(gridName) + "_Outer", canView);
					}		
				}
			}
			return retVal;
		}

		/// <summary>
		/// Same gating as the license-detail area, applied to the inspection-detail grid under the
		/// View Inspection Details rights.
		/// </summary>
		private Result SetAccessOnInspectionDetailArea()
		{
			Result retVal = Result.Success;
			string apType = "";
			string inspType = "";
			string statType = "";

			IInspection inspection = (IInspection)this.CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				apType = inspection.TradeLicense.LicenseType.LicenseType;
				inspType = inspection.InspectionType.Code;
				statType = inspection.TradeLicense.TradeStatus.Code;
			}

			if (!string.IsNullOrEmpty(apType.Trim()) && !string.IsNullOrEmpty(inspType.Trim()) && !string.IsNullOrEmpty(statType.Trim()))
			{
				bool canView = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Inspection Details", "View Inspection Details") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "View", "Status", statType);
				bool canDelete = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Inspection Details", "Delete") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "Delete", "Status", statType);
				bool canAdd = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, m_INSP, inspType, "View Inspection", "View Inspection Details", "Add") &&
					this.CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", m_INSP, "View Inspection", "View Inspection Details", "Add", "Status", statType);

				string gridName = "gridInspectionDetails";
				Grid gridAuto = (Grid) this.FindControl(GetDecoratedName(gridName));
				if(gridAuto!=null) 
				{
					gridAuto.ViewAccessID   = canView?0:-1;
					gridAuto.DeleteAccessID = canDelete?0:-1;
					gridAuto.AddAccessID    = canAdd?0:-1;
				} 
				else 
				{
					GridState gs = GetControlValueContaining<GridState>(GetDecoratedName(gridName));
					if(gs!=null) 
					{
						gs.CanDelete = canDelete;
						gs.CanAdd = canAdd;
						// With no view right the whole wrapper is hidden, so the grid vanishes
						// along with its add and delete rights.
						retVal += ShowControl(GetDecoratedName(gridName) + "_Outer", canView);
					}		
				}
			}
			return retVal;
		}

		/// <summary>
		/// Records CurrentInspType from the inspection type's own license type and code, then gates
		/// tab panes and action buttons with those two values. The area methods read the license
		/// type from the trade license instead.
		/// </summary>
		private Result SetAccessFromInspectionType()
		{
			Result retVal = Result.Success;

			IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				string apType = inspection.InspectionType.LicenseType.LicenseType;
				string inspType = inspection.InspectionType.Code;
				// Written before the pane and button checks, so BaseAccessPath already reflects
				// this inspection during them.
				this.CurrentInspType = apType + "/" + inspType;
				retVal += SetAccessOnTabPanes(apType, inspType);
				retVal += SetAccessOnActionButtons(apType, inspType);
			}
			return retVal;
		}

		private Result SetAccessOnTabSwap()
		{
			Result retVal = Result.Success;
			return retVal;
		}

		private Result SetAccessGridItems(string apType, string inspType)
		{
			Result retVal = Result.Success;
			return retVal;
		}

		private Result SetAccessGridItemsInOnLoad(string apType, string inspType)
		{
			Result retVal = Result.Success;
			return retVal;
		}

		/// <summary>
		/// Used to show or hide the tab panes based on the user's access and the 
		/// current license type and inspection type.
		/// </summary>
		/// <param name="apType">
		/// Inspection's License Type.
		/// </param>
		/// <param name="inspType">
		/// Inspections's Inspection Type.
		/// </param>
		/// <returns>
		/// A result of whether the pane's were successfully hidden or not.
		/// </returns>
		private Result SetAccessOnTabPanes(string apType, string inspType)
		{
			// Queues a show or hide command for each of eight tabs, each based on a pair of
			// rights. One right sits on the license-type path and the other on the status-code
			// path for the license's current status. If any tab is shown, the placeholder tab is
			// hidden. If none is, the placeholder is shown and made current, and the reports
			// button is disabled.
			Result retVal = Result.Success;
			bool accessPresent;
			IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
			
			// Example: license type "Retail" and code "FIN" give ".../License
			// Types/Retail/Inspection/FIN/View Inspection/".
			string licBasePath = "CDR/Trade License/License Types/" + apType + "/Inspection/" + inspType + "/View Inspection/";
			// Status segments are appended per tab, for example "View
			// Attachments/View/Status/OPEN" for a license whose status code is "OPEN".
			string tradeBasePath = "CDR/Trade License/Status Codes/Inspection/View Inspection/";

			// Becomes true as soon as any tab's check passes.
			bool hasTPInspApplInfo = false;

			if(inspection != null)
			{
				// Each tab needs both rights at once; HaveAccRight receives the license-type path
				// and the status path together.
				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View Inspection Details/View Inspection Details", tradeBasePath + "View Inspection Details/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tpgApplViewer9", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View License Details/View License Details", tradeBasePath + "View License Details/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tpgApplViewer8", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View Attachments/View Attachments", tradeBasePath + "View Attachments/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage6", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				/// Bug #17584
				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View Log/View Log/View Log", tradeBasePath + "View Log/View Log/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				// The log rights sit one level deeper than most tabs, with a repeated "View Log"
				// segment on both paths.
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage7", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}
			
				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View Code Violations/View Code Violations/View Code Violations", tradeBasePath + "View Code Violations/View Code Violations/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage5", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View Results/View Results", tradeBasePath + "View Results/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage4", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View License Information/View License Information", tradeBasePath + "View License Information/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage2", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				accessPresent = CurrentUser.HaveAccRight(licBasePath + "View License Inspection/View License Inspection", tradeBasePath + "View License Inspection/View/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPage1", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				// History is checked through segment lists rather than a built path, but it needs
				// the same two-sided right as the other tabs.
				accessPresent = CurrentUser.HasAccess("CDR", "Trade License", "License Types", apType, "Inspection", inspType, "View Inspection", "View History", "View History") &&	CurrentUser.HasAccess("CDR", "Trade License", "Status Codes", "Inspection", "View Inspection", "View History", "View", "Status", inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabHistory", accessPresent));
				if(accessPresent)
				{
					hasTPInspApplInfo = true;
				}

				// With at least one tab visible, the placeholder tab is hidden so it does not show
				// beside the real tabs.
				if(hasTPInspApplInfo)
				{
					/// We're not supposed to show this tab page, but we need to do so in order to see
					/// the tabs that the user has access to (actually not 100% true - this tab will
					/// contain the "fake" screen and you will just be taken to another tab within the 
					/// same panel/pane...
					///
					retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPageHidden", false));
				}
				else
				{
					retVal += Page.AddCommand(new CmdShowTab("tpInspApplInfo", "tabPageHidden", true));
					// Makes the placeholder current so the pane never opens on a tab the user may
					// not see.
					SetCurrentTab(GetDecoratedName("tpInspApplInfo"), "tabPageHidden");
					// Reports are disabled only when no tab at all is visible.
					retVal += Page.AddCommand(new CmdSetInternalButtonDisabled("btReports", true));
				}
			}
			return retVal;
		}

		/// <summary>
		/// Sets the access on the action buttons.  Called from SetAccessFromInspectionType.  If the
		/// current user does not have access for whatever milestone, then that action button
		/// will be turned off for that milestone.
		/// </summary>
		/// <param name="apType">
		/// Inspection's license type.
		/// </param>
		/// <param name="inspType">
		/// Inspection's inspection type.
		/// </param>
		/// <returns>
		/// A Result of whether the action buttons were successfully set.
		/// </returns>
		private Result SetAccessOnActionButtons(string apType, string inspType)
		{
			// Shows or hides only the record-results entry of the action menu. The decision needs
			// the license-type Record Results right together with the status-code Record Results
			// right for the license's status. With no inspection registered, no command is queued.
			Result retVal=Result.Success;
			string licBasePath = "CDR/Trade License/License Types/" + apType + "/Inspection/" + inspType + "/View Inspection/Action Menu/";
			bool accessPresent;

			IInspection inspection = (IInspection)CompList.GetByID(m_INSP);
			if(inspection != null)
			{
				accessPresent = CurrentUser.HaveAccRight(licBasePath + "Record Results", "CDR/Trade License/Status Codes/Inspection/View Inspection/Action Menu/Record Results/Status/" + inspection.TradeLicense.TradeStatus.Code);
				retVal += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonCommandsVisibility("btAction", true, "mcInspRecordResults", accessPresent));
			}
			return retVal;	
		}
		#endregion

	}
}
