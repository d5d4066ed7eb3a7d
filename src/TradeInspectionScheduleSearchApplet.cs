using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.AccessControl;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// TradeInspectionScheduleSearchApplet is the search applet which queries for trade inspections
	/// to schedule.
	/// </summary>
	public class TradeInspectionScheduleSearchApplet : SearchApplet
	{
		#region Start of Datatier3

		/// <summary>
		/// Component-list ID under which SetDefaultValues stores the trade-license template setup;
		/// both InitView overloads look it up by this ID.
		/// </summary>
		const string m_TMPL = "TemplateSetup";

		#endregion

		#region Properties

        /// <summary>
        /// Session key for the control that opened the licence-types popup. It is prefixed with the
        /// instance ID so two open instances of this applet do not share or overwrite each other's
        /// popup source.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                string str = ((Context)this.VContext).InstanceId + "_SOURCE";
                return str;
            }
        }

		#endregion

		#region Protected Methods

		/// <summary>
		/// Rebuilds the component list so it holds only the trade-license template setup. Its
		/// PropertyOption later decides between the parcel and the standard search layout.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result rslt = base.SetDefaultValues();
			if (rslt.IsSuccess)
			{
				if (CompList != null)
				{
					// Clears components left by an earlier run so GetByID(m_TMPL) finds only the
					// freshly loaded template.
					CompList.Clear();
				}

				ITemplateSetup tmpl = (ITemplateSetup)NewComponent("Welririx.CDR.TemplateSetup", CurrentUser);
				if (tmpl != null)
				{
					tmpl.PrimaryKey = CDRProductFamily.TradeLicense;
					tmpl.LoadByKey();
					CompList.Add(tmpl, m_TMPL);
				}
			}

			return rslt;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the search limited to one trade licence (iKey) and to inspections with a blank
		/// result code. When the template cannot be found, no view is initialised and Success is
		/// still returned.
		/// </summary>
		public Result InitView(int iKey, bool bOpenInWindow)
		{
			Result rslt = Result.Success;

			ITemplateSetup tmpl = (ITemplateSetup)CompList.GetByID(m_TMPL);
			if (null != tmpl)
			{
				DBOperativeCollection whereOps = new DBOperativeCollection();

				// Get all the trade inspections where the inspection result is null
				// and the trade license key matches the param.
				whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.TradeLicense.TradeLicenseKey", ComparisonOperator.Equal, iKey));
				whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));
				// Inspections are limited to those assigned to the current user only when the
				// user's employee ID differs from a single space.
				if( CurrentUser.Employee.EmployeeID != " " )
				{
					whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", ComparisonOperator.Equal, CurrentUser.Employee.EmployeeID.ToString()));
				}

				// The parcel layout is used only when the template's site option is Parcel; every
				// other option gets the standard layout.
				if (tmpl.PropertyOption == ApplicationSiteOption.Parcel)
				{
					rslt = base.InitView(bOpenInWindow, true, this.PagePath + "/" + "TradeInspectionScheduleSearchParcel.ascx", whereOps);
				}
				else
				{
					rslt = base.InitView(bOpenInWindow, true, this.PagePath + "/" + "TradeInspectionScheduleSearch.ascx", whereOps);
				}
			}
			return rslt;
		}

		/// <summary>
		/// Initialize the view of the search applet
		/// </summary>
		public override Result InitView()
		{
			Result rslt = Result.Success;

			ITemplateSetup tmpl = (ITemplateSetup)CompList.GetByID(m_TMPL);
			if (null != tmpl)
			{
				if (tmpl.PropertyOption == ApplicationSiteOption.Parcel)
				{
					rslt = base.InitView(false, this.PagePath + "/" + "TradeInspectionScheduleSearchParcel.ascx");
				}
				else
				{
					rslt = base.InitView(false, this.PagePath + "/" + "TradeInspectionScheduleSearch.ascx");
				}
			}
			return rslt;
		}

		/// <summary>
		/// Builds the DB ops for the query and passes them to the base class to perform the search.
		/// </summary>
		public override Result PerformSearch()
		{
			// The result-code group is always added, so whereOps.Count is at least 1 and
			// PerformSearchAddingWhereOps is always the path taken.
			Result rslt = Result.Success;
			string strID = null;
			bool bChecked = false;

			DBOperativeCollection whereOps = new DBOperativeCollection();
			DBOperativeCollection andOps = new DBOperativeCollection();
			// The four result-code tests are ORed together in one nested group, so a row matches
			// when its code is null in any of the forms tested or is empty or one space.
			andOps.Add( new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", (object)ComparisonOperator.Is ));
            andOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Is, "null"));
			andOps.Add( new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, ""));
			andOps.Add( new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.Equal, " "));
			whereOps.Add(new IDOpNestCollection(andOps, Concatinator.Or, Concatinator.NONE));

			//check for the unscheduled and/or unassigned checkboxes
			foreach( DictionaryEntry de in VContext.ControlValues )
			{
				strID = de.Key.ToString();
				if( strID.EndsWith( "cbUnscheduledOnly" ) )
				{
					bChecked = (bool)de.Value;
					if( bChecked )
					{
						whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.IsScheduled", ComparisonOperator.Equal, "N"));
					}
				}
				else if( strID.EndsWith( "cbUnassignedOnly" ) )
				{
					bChecked = (bool)de.Value;
					if( bChecked )
					{
						whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.IsAssigned", ComparisonOperator.Equal, "N"));
					}
				}
			}

			if( whereOps.Count > 0 )
			{
				rslt = base.PerformSearchAddingWhereOps( whereOps );
			}
			else
			{
				rslt = base.PerformSearch();
			}
			return rslt;
		}

		/// <summary>
		/// Calls base class to load grid data, then removes rows from returned data which the user does not have access to see.
		/// </summary>
		/// <param name="table">DataTable returned from query.</param>
		/// <param name="gridState">GridState for search results grid.</param>
		protected override Result LoadGridData( Welririx.Core.Data.Paging.DataTablePager table, GridState gridState )
		{
			Result rslt = Result.Success;
			rslt += RemoveTypesWithoutAccess( ref table );
			rslt += base.LoadGridData( table, gridState );
			return rslt;
		}

		/// <summary>
		/// Also drops the popup-source entry so a later popup close finds no stale target.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
            this.VContext.Session.Remove(this.SessionPopupSource);
        }

        /// <summary>
        /// Callback for when the scheduling popup closes. It clears the grid selection and reruns
        /// the search so newly scheduled rows show their new state.
        /// </summary>
        public Result TradeInspectionScheduleClosed(params object[] info)
        {
            GridState gs = this.GetControlValueContaining("gTradeInspections") as GridState;
            if (gs != null)
            {
                gs.ClearSelections();
            }

            return this.PerformSearch();
        }
		
		/// <summary>
		/// Loads selected records into popup applet for scheduling.
		/// </summary>
		/// <returns>Success if the popup loads without error.</returns>
		public Result OnScheduleInspection()
		{
			Result rslt = Result.Success;
			ArrayList inspKeysSelected = new ArrayList();

			// A null result means no grid or no selection. Both cases fall through to the "must
			// select" message.
			inspKeysSelected = GetSelectedInspections();
			if( inspKeysSelected != null && inspKeysSelected.Count > 0 )
			{
				//Go open the popup schedule inspection applet
                rslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionScheduleApplet", new EventDelegate(TradeInspectionScheduleClosed), inspKeysSelected);

			}
			else
			{
				string message = LoadLocalString( "GridEntryMustBeSelected" );
				OpenMessageBox( message );
			}

			return rslt;
		}

        /// <summary>
        /// Opens the scheduling popup for the inspections held in a component list instead of the
        /// grid selection. No empty check is made here, so an empty list still opens the popup.
        /// </summary>
        public Result OnScheduleInspectionFromMapDrawer(ComponentList complist)
        {
            Result rslt = Result.Success;
            ArrayList inspKeysSelected = new ArrayList();

            inspKeysSelected = GetInspectionKeys(complist);
            //Go open the popup schedule inspection applet
            rslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeInspectionScheduleApplet", new EventDelegate(TradeInspectionScheduleClosed), inspKeysSelected);

            return rslt;
        }

		/// <summary>
		/// Returns an arraylist of InspectionKeys for each selected row in the search result grid.
		/// </summary>
		/// <returns>ArrayList of InspectionKeys as ints, for each grid row selected.</returns>
		private ArrayList GetSelectedInspections()
		{
			ArrayList inspKeysSelected = null;
			GridState gs = null;
			GridState.GridRow gr = null;
			string strInspectionKeyFieldName = "";
			
			//Get the control ID that is the grid--normally it should be "gTradeInspections".
			foreach( DictionaryEntry de in VContext.ControlValues )
			{
				if( de.Key.ToString().EndsWith( "gTradeInspections" ) )
				{
					strInspectionKeyFieldName = de.Key.ToString();
					break;
				}
			}
			if( strInspectionKeyFieldName != null )
			{
                gs = GetControlValue( strInspectionKeyFieldName ) as GridState;
				if( gs != null && gs.SelectedRows.Count > 0 )
				{
					inspKeysSelected = new ArrayList( gs.SelectedRows.Count );
					foreach( object obj in gs.SelectedRows )
					{
						gr = (GridState.GridRow)obj;

						foreach( GridState.GridCell gc in gr.Cells )
						{
							if( gc.Column.ID != null && gc.Column.Bind.CompareTo( "Inspection.InspectionKey" ) == 0 )
							{
								inspKeysSelected.Add( int.Parse( gc.Value.ToString() ) );
								break;
							}
						}
					}
				}
			}

			return inspKeysSelected;
		}

        /// <summary>
        /// Every value in complist must be an IInspection or the cast throws.
        /// </summary>
        private ArrayList GetInspectionKeys(ComponentList complist)
        {
            ArrayList inspKeysSelected = new ArrayList(complist.Count);
            foreach (DictionaryEntry de in complist)
            {
                IInspection theInspection = (IInspection)de.Value;
                inspKeysSelected.Add(theInspection.InspectionKey);
            }
            return inspKeysSelected;
        }

		/// <summary>
		/// Opens a popup list for users to select one or more license types to search for.
		/// </summary>
		/// <returns>Success if the popup is loaded.</returns>
		public Result TradeLicensesPopup()
		{
			Result rslt = Result.Success;
            object[] args = new object[1];
            args[0] = true;

            VContext.Session[SessionPopupSource] = VContext.SourceID;
            rslt = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicensesPopupApplet", new EventDelegate(PopupClosed), args);

			return rslt;
		}

        /// <summary>
        /// Acts only when the popup returned a GridState and a source was recorded. The session
        /// entry is removed before the value is set, so each popup close applies at most once.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string sourceID = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState gs = info[0] as GridState;
                if (gs.SelectedKey != null)
                {
                    return SetControlValue(sourceID, Converter.CastToString(gs.SelectedKey));
                }
            }

            return Result.Success;
        }

		/// <summary>
		/// Removes rows from table param that the current user does not have access to, based
		/// on the values in the row.
		/// </summary>
		/// <param name="table">DataTable from returned query.</param>
		private Result RemoveTypesWithoutAccess( ref DataTablePager table )
		{
			Result rslt = Result.Success;
			ArrayList aryRemove = new ArrayList();
			string strInspType;
			string strLicenseType;
			string strTradeStatus;

			foreach( DataRow dr in table.Rows )
			{
				strInspType = dr["INSPTYPE"].ToString();
				strLicenseType = dr["LICENSETYPE"].ToString();
				strTradeStatus = dr["TRADELICSTATUS"].ToString();

				if( CurrentUser.HaveAccRight( "CDR/Trade License/License Types/" + strLicenseType + "/Inspection/" + strInspType + "/Schedule Inspection/Schedule Inspection",
					"CDR/Trade License/Status Codes/Inspection/Schedule Inspection/Status/" + strTradeStatus ) == false )
				{
					aryRemove.Add( dr );
				}
			}

			foreach( DataRow dr in aryRemove )
			{
				table.Rows.Remove( dr );
			}

			return rslt;
		}
		#endregion
	}
}
