using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// TradeInspectionTypePopupApplet searches for inspection types by code
	/// and description. 
	/// </summary>
	public class TradeInspectionTypePopupApplet : SearchApplet
	{
		#region Constructors

		public TradeInspectionTypePopupApplet()
		{
			DefaultTitle = "Inspection Type Popup";
		}

		#endregion

		#region Start of Dataties3

		/// <summary>
		/// Component-list ID for the inspection passed to InitView. It also serves as a segment in
		/// the access-right paths.
		/// </summary>
		const string m_Inspection = "Inspection";

		#endregion

		#region Properties

		/// <summary>
		/// Property to retrieve the session value for the license type key.
		/// </summary>
		protected string SessionApplTypeKey
		{
			get
			{
				string str = VContext.InstanceId + "_" + "APPLTYPEKEY";
				return str;
			}
		}

		/// <summary>
		/// Semi-transient property used to determine whether the search results should be restricted
		/// based on the user's access rights.
		/// </summary>
		protected bool RestrictResults
		{
			get
			{
				return (GetStateValue("RestrictResults") != null && (bool)GetStateValue("RestrictResults"));
			}
			set
			{
				SaveStateValue("RestrictResults", value);
			}
		}

		/// <summary>
		/// Property to determine whether the user must have selected a license type
		/// in order to execute the search.
		/// </summary>
		protected bool MustHaveLicenseType
		{
			get
			{
				if( GetStateValue("MustHaveLicenseType") == null )
				{
					return false;
				}

				return (bool)GetStateValue("MustHaveLicenseType");
			}
			set 
			{
				SaveStateValue("MustHaveLicenseType", value);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// A licence-type key of exactly 1, or none stored (the InitView overloads without one),
		/// reveals the gcLicenseType column; any other key leaves the column as the markup defines it.
		/// </summary>
		protected override Result InitialLoad()
		{
			int licenseType = (int)(VContext.Session[SessionApplTypeKey] ?? 1);
			if (licenseType == 1)
			{
				GridColumn gc = (GridColumn)FindControl("gcLicenseType");
				if (gc != null)
					gc.HideAlways = false;
			}
			return base.InitialLoad ();
		}

		public override Result InitView()
		{
			return base.InitView(true, this.PagePath + "/" + "TradeInspectionTypePopup.ascx");
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		public Result InitView( bool modal )
		{
			return base.InitView(modal, true, this.PagePath + "/" + "TradeInspectionTypePopup.ascx");
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// This InitView method takes a param of DBOperativeCollection
		/// so the search can be restricted by something other than
		/// the user's current org group.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="wheres">DBOperativeCollection of restrictions to include in the search</param>
		public Result InitView( bool modal, DBOperativeCollection wheres )
		{
			return base.InitView(modal, true, this.PagePath + "/" + "TradeInspectionTypePopup.ascx", wheres);
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// Takes an extra param for the license type key so the search can be
		/// restricted to only return records of the given license type.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="nTradeApplTypeKey">Key for trade license application type.</param>
		public Result InitView( bool modal, int nTradeApplTypeKey )
		{
			Result rslt = InitView( modal );
			
			VContext.Session[SessionApplTypeKey] = nTradeApplTypeKey;

			return rslt;
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// Takes an extra param for the license type key so the search can be
		/// restricted to only return records of the given license type.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="nTradeApplTypeKey">Key for trade license application type.</param>
		/// <param name="nProcessStateKey">Key to determine which ProcessState to show in the search results.</param>
		public Result InitView( bool modal, int nTradeApplTypeKey, int nProcessStateKey )
		{
			Result rslt = InitView( modal );

			VContext.Session[SessionApplTypeKey] = nTradeApplTypeKey;
			SaveStateValue("ProcessStateKey", nProcessStateKey);

			return rslt;
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// Takes an extra param for the license type key so the search can be
		/// restricted to only return records of the given license type.
		/// It also takes a param to restrict the results returned based on
		/// the current user's rights as it pertains to accessing the 
		/// Trade Inspections portion of the Trade Licensing app.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="nTradeApplTypeKey">Key for trade license application type.</param>
		/// <param name="restrictResults">If true, search results will be restricted based on current user's rights.</param>
		public Result InitView( bool modal, int nTradeApplTypeKey, bool restrictResults )
		{
			Result rslt = InitView( modal );
			
			RestrictResults = restrictResults;
			VContext.Session[SessionApplTypeKey] = nTradeApplTypeKey;

			return rslt;
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// Takes an extra param for the license type key so the search can be
		/// restricted to only return records of the given license type.
		/// It also takes a param to restrict the results returned based on
		/// the current user's rights as it pertains to accessing the 
		/// Trade Inspections portion of the Trade Licensing app.
		/// Lastly, this method takes a param to determine whether the user must
		/// enter/select an application type before executing the search.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="nTradeApplTypeKey">Key for trade license application type.</param>
		/// <param name="restrictResults">If true, search results will be restricted based on current user's rights.</param>
		/// <param name="mustHaveApplType">If true, user must select an application type before executing the search.</param>
		public Result InitView( bool modal, int nTradeApplTypeKey, bool restrictResults, bool mustHaveApplType )
		{
			MustHaveLicenseType = mustHaveApplType;
			
			return InitView( modal, nTradeApplTypeKey, restrictResults );
		}

		/// <summary>
		/// Initializes the view using the local static PagePath string.
		/// Takes an inspection and extracts the license type from it to pass in
		/// to the TradeInspectionTypePopup applet.
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="oInspection">Instance of inspection with license type key needed. (?)</param>
		/// <param name="restrictResults">If true, search results will be restricted based on current user's rights.</param>
		public Result InitView( bool modal, IInspection oInspection, bool restrictResults )
		{
			Result rslt = InitView( modal );
			
			RestrictResults = restrictResults;
			VContext.Session[SessionApplTypeKey] = oInspection.TradeLicense.LicenseType.LicenseTypeKey;
			CompList.Add( oInspection, m_Inspection );

			return rslt;
		}

		/// <summary>
		/// Initializes the view with the given Inspection Type Code and/or Description
		/// </summary>
		/// <param name="modal">True to determine that this applet should be opened as a modal window.</param>
		/// <param name="oInspection">Instance of inspection with license type key needed. (?)</param>
		/// <param name="restrictResults">If true, search results will be restricted based on current user's rights.</param>
		/// <param name="InspCode">Inspection Code to initialize the results with</param>
		/// <param name="InspDescription">Inspection Description to initialize the results with</param>
		public Result InitView(bool modal, IInspection oInspection, bool restrictResults, string InspCode, string InspDescription)
		{
			// InspCode and InspDescription must not be null. Empty strings add no filter, and when
			// both are empty the unfiltered overload is used.
			Result rslt = Result.Success;

			DBOperativeCollection whereOps = new DBOperativeCollection();
			
			if (InspCode.Length > 0)
			{
				whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.Code", ComparisonOperator.Like, InspCode));
			}

			if (InspDescription.Length > 0)
			{
				whereOps.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.Description", ComparisonOperator.Like, InspDescription));
			}

			if (whereOps.Count > 0)
			{
				rslt = InitView(modal, whereOps);
			}
			else
			{
				rslt = InitView(modal);
			}

			RestrictResults = restrictResults;
			VContext.Session[SessionApplTypeKey] = oInspection.TradeLicense.LicenseType.LicenseTypeKey;
			CompList.Add(oInspection, m_Inspection);

			return rslt;
		}

        /// <summary>
        /// Copies the where ops which include restrictions for the current user's
        /// org group and license type and the ones passed in on the InitView calls.
        /// </summary>
        /// <param name="wheres">DBOperativeCollection containing wheres.</param>
        /// <param name="substitute">True to search using substitution (?).</param>
        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result rslt = Result.Success;
            int nProcessStateKey = 1;

            int nTradeApplTypeKey = (int)(VContext.Session[SessionApplTypeKey] ?? 1);

            if (GetStateValue("ProcessStateKey") != null)
                nProcessStateKey = (int)GetStateValue("ProcessStateKey");

            if (wheres == null)
            {
                wheres = new DBOperativeCollection();
            }
            else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
            {
                wheres.RemoveAt(0);
            }
            else if (wheres.Count > 0)
            {
                IDOperativeByCommonID idOp = wheres[0] as IDOperativeByCommonID;
                idOp.QualifiedCommonID = "InspectionType.Code";
            }

            if (wheres != null)
            {
                if (nTradeApplTypeKey > 1)
                {
                    wheres.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.LicenseType.LicenseTypeKey", ComparisonOperator.Equal, nTradeApplTypeKey));
                }

                if (nProcessStateKey > 1)
                {
                    wheres.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.AddOnProcessState.ProcessStateKey", ComparisonOperator.Equal, nProcessStateKey));
                }

                // Check the effective only flag, if it exists in the page, and add wheres accordingly
                string ckName = GetDecoratedName("ckEffectiveOnly");
                // When the page has no ckEffectiveOnly control, or it is checked, only types in
                // effect today are kept. In effect means EffectiveDate is null or on or before
                // today, and ExpireDate is null or after today. Each pair is ORed within itself
                // and the two groups are ANDed.
                if (ckName == null || (bool)GetControlValue(ckName) == true)
                {
                    const string sService = "CDR.TradeLicense";
                    const string sObj = "InspectionType";

                    DBOperativeCollection dbOps = new DBOperativeCollection();
                    // Effective date null or less or equal to today
                    dbOps.Add(new IDOperativeByCommonID(sService, sObj + ".EffectiveDate", ComparisonOperator.Is, "null"));
                    dbOps.Add(new IDOperativeByCommonID(sService, sObj + ".EffectiveDate", ComparisonOperator.LessorEEqual, ServerApplication.GetDateToday()));
                    wheres.Add(new IDOpNestCollection(dbOps, Concatinator.Or, Concatinator.NONE));

                    DBOperativeCollection expireOps = new DBOperativeCollection();
                    expireOps.Add(new IDOperativeByCommonID(sService, sObj + ".ExpireDate", ComparisonOperator.Is, "null"));
                    expireOps.Add(new IDOperativeByCommonID(sService, sObj + ".ExpireDate", ComparisonOperator.GreaterThen, ServerApplication.GetDateToday()));
                    wheres.Add(new IDOpNestCollection(expireOps, Concatinator.Or, Concatinator.NONE));
                }

                rslt = base.PerformSearch(wheres, substitute);
            }

            return rslt;
        }

		/// <summary>
		/// Session is removed before base cleanup, and the three state values are cleared after it,
		/// so a reopened popup starts with no stale restriction.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			if (VContext.Session != null)
			{
				if (VContext.Session[SessionApplTypeKey] != null)
					VContext.Session.Remove(SessionApplTypeKey);
			}
			base.CleanUpStateSettings ();
			ClearStateValue("RestrictResults");
			ClearStateValue("MustHaveLicenseType");
			ClearStateValue("ProcessStateKey");
		}

		/// <summary>
		/// Calls base class to load grid data, then removes rows from returned data which the user does not have access to see.
		/// </summary>
		/// <param name="table">DataTable returned from query.</param>
		/// <param name="gridState">GridState for search results grid.</param>
		protected override Result LoadGridData( DataTablePager table, GridState gridState )
		{
			Result rslt = Result.Success;

			if( RestrictResults )
			{
				rslt += RemoveTypesWithoutAccess(ref table);
			}

			if( MustHaveLicenseType )
			{
				int nTradeApplTypeKey = (int)VContext.Session[SessionApplTypeKey];
				if( nTradeApplTypeKey <= 1 )
				{
					table.Rows.Clear();
				}
			}

			rslt += base.LoadGridData(table, gridState);

			return rslt;
		}

		/// <summary>
		/// Removes DataRows/DataTable rows from the param that are not accessible
		/// to the currently logged in user based on the column values returned from
		/// the query for the record.
		/// </summary>
		/// <param name="table">DataTablePager returned from query.</param>
		private Result RemoveTypesWithoutAccess( ref DataTablePager table )
		{
			Result rslt = Result.Success;
			ArrayList aryRemove = new ArrayList();

			ILicenseType licType = (ILicenseType)NewComponent("Welririx.CDR.TradeLicense.LicenseType");
			if ( licType != null && VContext.Session[SessionApplTypeKey] != null && RestrictResults)
			{
				IInspection insp = (IInspection)CompList.GetByID(m_Inspection);
				if (insp != null)
				{
					int nTradeApplTypeKey = (int)VContext.Session[SessionApplTypeKey];
					licType.LicenseTypeKey = nTradeApplTypeKey;
					licType.LoadByKey();
					string lt = licType.LicenseType;

					foreach ( DataRow dr in table.Rows )
					{
						string insptype = (string)dr["INSPTYPE"];
						// Also remove the records that don't have access rights to the inspection's status, because
						// TradeLicenseStatus restricts access to the record if the user doesn't
						// have access to that trade license's status (even though it's possible that
						// the user could have the rights to the inspection [but probably not]).
						string[] pathStatusCodes = new string[8]
						{
							"CDR",
							"Trade License",
							"Status Codes",
							m_Inspection,
							"Create Inspection",
							"Create",
							"Status",
							insp.TradeLicense.TradeStatus.Code
						};
						string[] pathLicTypes = new string[8]
						{
							"CDR",
							"Trade License",
							"License Types",
							lt,
							m_Inspection,
							insptype,
							"Create Inspection",
							"Create Inspection"
						};
						// A row is removed when the user lacks the licence-type right or the
						// status right.
						if( CurrentUser.HasAccess(pathLicTypes) == false || CurrentUser.HasAccess(pathStatusCodes) == false )
						{
							aryRemove.Add(dr);
						}
					}

					foreach ( DataRow dr in aryRemove )
					{
						table.Rows.Remove(dr);
					}
				}
			}
			return rslt;
		}
		#endregion
	}
}
