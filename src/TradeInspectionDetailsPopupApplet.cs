/*
 * Drives a modal popup that lists inspection detail types for an inspection and hands the chosen
 * one back to the caller. SetDefaultValues registers a detail-type component in CompList.
 * InitView(object) caches the inspection, copies its inspection type key onto that component,
 * stores the trade status code in state and opens the window. InitialLoad then queries the
 * matching detail types into the grid and disables the Select button. Row selection toggles that
 * button, and OnGridSelected closes the popup with the selected class name split in two and the
 * row key; the state keys RestrictResults, StatusCode and SelectBtnDisabled carry values between
 * these calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ExpressionFormula;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// TradeInspectionDetailsPopupApplet is the applet for the 
    /// TradeInspectionDetailsPopup.aspx
    /// </summary>
    public class TradeInspectionDetailsPopupApplet : Welririx.UI.Web.ChildVisualApplet
    {
        //popup title
        private const string POPUPTITLE = "Inspection Detail Types";

        //comp list keys
        private const string m_DETAIL = "InspectionDetailType";
        private const string m_INSPECTION = "Inspection";

        //comp list monikers
        private const string InspectionDetailTypeMoniker = "Welririx.CDR.TradeLicense.InspectionDetailType";
        private const string InspectionMoniker = "Welririx.CDR.TradeLicense.Inspection";

        //control ids
        private const string NavigationBarSelectButtonID = "NavBarSelectButton";
        /// <summary>
        /// Used both to read the grid's posted GridState and, when no state exists, to find the
        /// Grid control itself.
        /// </summary>
        private const string InspectionDetailTypeGridID = "InspectionDetailTypeGrid";

        #region constructor

        public TradeInspectionDetailsPopupApplet() { }

        #endregion

        #region properties
        protected override string PageUrl
        {
            // Both the parameterless and the inspection InitView overloads open this URL under the
            // applet's PagePath.
            get { return this.PagePath + "/" + "TradeInspectionDetailsPopup.aspx"; }
        }

        /// <summary>
        /// When true, LoadInspectionDetailType drops the rows the user may not add for the stored
        /// trade status. Only the three-argument InitView sets it, and a missing state value reads
        /// as false.
        /// </summary>
        protected bool RestrictResults
        {
            get
            {
                return (GetStateValue("RestrictResults") != null &&
                    (bool) GetStateValue("RestrictResults"));
            }
            set { SaveStateValue("RestrictResults", value); }
        }

        /// <summary>
        /// Mirrors the Select button's disabled flag in state. InitialLoad sets it to true and
        /// OnRowSelected updates it on each selection change; it reads false when absent.
        /// </summary>
        protected bool SelectBtnDisabled
        {
            get
            {
                if (GetStateValue("SelectBtnDisabled") == null)
                    return false;
                return (bool)GetStateValue("SelectBtnDisabled");
            }
            set
            {
                SaveStateValue("SelectBtnDisabled", value);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Clean up any state values created by this applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears every key this applet writes, so a later opening starts with no restriction,
            // status code or button flag left over.
            base.CleanUpStateSettings();
            ClearStateValue("RestrictResults");
            ClearStateValue("StatusCode");
            ClearStateValue("SelectBtnDisabled");
        }


        protected override Welririx.Core.Result SetDefaultValues()
        {
            Welririx.Core.Result result = base.SetDefaultValues();
            // The detail-type component is registered only after the base defaults succeed.
            // InitView(object) and InitialLoad both look it up by m_DETAIL and skip their work on
            // it when it is absent.
            if (result.IsSuccess)
            {
                CompList.Add(TradeInspectionDetailsPopupApplet.InspectionDetailTypeMoniker,
                    TradeInspectionDetailsPopupApplet.m_DETAIL);
            }

            return result;
        }

        public override Welririx.Core.Result InitView()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            // If opening the window throws, the exception is shown in an error box and the initial
            // Success result is returned, because the assignment never completes.
            try
            {
                //create and open the Inspection Detail Types popup
                result = OpenModalWindow(this.PageUrl, 625, 296,
                    TradeInspectionDetailsPopupApplet.POPUPTITLE);
            }
            catch (Exception ex) { OpenErrorBox(ex); }

            return result;
        }


        public override Welririx.Core.Result InitView(object oInsp)
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            IInspection inspection = (IInspection)oInsp;

            // Any cast, lookup or property failure in this block is caught and shown in an error
            // box, and result stays Success because the window is then never opened.
            try
            {
                //cache the Inspection
                CompList.Add((IInspection)oInsp,
                    TradeInspectionDetailsPopupApplet.m_INSPECTION);

                // Only the InspectionTypeKey is copied onto the registered detail type's
                // InspectionType; when SetDefaultValues registered none, nothing is copied.
                IInspectionDetailType insptype = (IInspectionDetailType)CompList.GetByID(
                    TradeInspectionDetailsPopupApplet.m_DETAIL);

                //set the inspection type key of the inspection detail type
                //to the inspection type key of the inspection.
                if (insptype != null)
                    ((IInspectionTypeBase)((IInspectionDetailTypeBase)insptype).InspectionType).InspectionTypeKey =
                        ((IInspectionTypeBase)((IInspectionBase)(IInspection)oInsp).InspectionType).InspectionTypeKey;

                // LoadInspectionDetailType reads this status code to build a per-status Add right;
                // when the code is missing, every row is excluded under RestrictResults.
                SaveStateValue("StatusCode",
                    ((ITradeLicenseBase)((IInspectionBase)(IInspection)oInsp).TradeLicense).TradeStatus.Code);

                //create and open the popup
                result = OpenModalWindow(this.PageUrl, 625, 296,
                    TradeInspectionDetailsPopupApplet.POPUPTITLE);
            }
            catch (Exception ex) { OpenErrorBox(ex); }

            return result;
        }

        public Welririx.Core.Result InitView(object oInsp, bool restrictResults)
        {
            // The flag is stored before delegating, so the query run from InitialLoad sees it.
            RestrictResults = restrictResults;
            return InitView(oInsp);
        }

        protected override Welririx.Core.Result InitialLoad()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            // Base loading runs first and its result is combined with the grid load; the Select
            // button is disabled only when the combined result is a success.
            result += base.InitialLoad();

            IInspectionDetailType insptype = (IInspectionDetailType)CompList.GetByID(
                TradeInspectionDetailsPopupApplet.m_DETAIL);

            //load and display inspection detail types available
            if (insptype != null)
                result += LoadInspectionDetailType(insptype);

            if (result.IsSuccess)
            {
                // The state flag and the client command are set together, so the stored value
                // matches what the page shows.
                SelectBtnDisabled = true;
                result += this.Page.AddCommand(
                    new CmdSetInternalButtonDisabled(
                        TradeInspectionDetailsPopupApplet.NavigationBarSelectButtonID,
                        true));
            }

            return result;
        }

        public Welririx.Core.Result OnRowSelected()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            // Starts false, so the button is enabled when no grid state is posted; with a state it
            // is disabled only when zero rows are selected.
            bool disableSelect = false;

            //set the select command to be enabled or disabled based on selected rows.
            GridState gridState = (GridState)this.GetControlValueContaining(
                TradeInspectionDetailsPopupApplet.InspectionDetailTypeGridID);
            if (gridState != null)
                disableSelect = (gridState.SelectedRows.Count <= 0);

            SelectBtnDisabled = disableSelect;

            result += this.Page.AddCommand(new CmdSetInternalButtonDisabled(
                TradeInspectionDetailsPopupApplet.NavigationBarSelectButtonID,
                disableSelect));

            return result;
        }

        public Welririx.Core.Result OnGridSelected()
        {
            // Defaults returned when no row is selected: two empty strings and 1 in the key slot.
            object[] returnValues = new object[] { "", "", 1 };

            GridState gridState = (GridState)this.GetControlValue(
                TradeInspectionDetailsPopupApplet.InspectionDetailTypeGridID);

            if (gridState.SelectedRows.Count > 0)
            {
                string className = gridState.SelectedRows[0].Cells["InspectionDetailType.ClassName"].Value.ToString();
                // The class name is split at its last dot: for "Ns.Sub.Type" the first slot gets
                // "Ns.Sub" and the second "Type". An empty name leaves both slots as empty
                // strings, while the key is still returned.
                if (className.Length > 0)
                {
                    returnValues[0] = className.Substring(0, className.LastIndexOf("."));
                    returnValues[1] = className.Substring(className.LastIndexOf(".") + 1);
                }
                // The key comes from the grid state's SelectedKey, not from the first selected
                // row's cells.
                returnValues[2] = gridState.SelectedKey;
            }

            //close the modal view and return the class and the selected key
            return this.CloseModalView(returnValues);
        }

        /// <summary>
        /// Builds and runs the detail-type query against the user's default provider. Under
        /// RestrictResults it runs the query again with the forbidden keys excluded. It returns the
        /// last query's result and fills the grid only on success.
        /// </summary>
        private Welririx.Core.Result LoadInspectionDetailType(IInspectionDetailType inspectionDetailType)
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            //
            // load available insp types
            //
            SqlBuilder sqbuilder = new SqlBuilder(
                ((IComponent)inspectionDetailType).UserInfo.UsersDefaultProvider);
            sqbuilder.InitializeQuery();

            //add where conditions
            DBOperativeCollection whereOperatives = new DBOperativeCollection();
            // A license type key above 1 limits the list to that license type; for 1 or lower, the
            // only condition is an IsNot comparison on ClassName.
            if (((ILicenseTypeBase)((IInspectionTypeBase)((IInspectionDetailTypeBase)inspectionDetailType).InspectionType).LicenseType).LicenseTypeKey > 1)
            {
                whereOperatives.Add(new Welririx.Core.Data.IDOperativeByCommonID(
                    "CDR.TradeLicense", "InspectionDetailType.InspectionType.LicenseType", ComparisonOperator.Equals, ((ILicenseTypeBase)((IInspectionTypeBase)((IInspectionDetailTypeBase)inspectionDetailType).InspectionType).LicenseType).LicenseTypeKey));
            }
            else
            {
                whereOperatives.Add(new Welririx.Core.Data.IDOperativeByCommonID(
                    "CDR.TradeLicense", "InspectionDetailType.ClassName", ComparisonOperator.IsNot, "null"));
            }

            if (whereOperatives.Count > 0)
                sqbuilder.SetAllWhereOperatives(whereOperatives);

            //add the Select from clause
            sqbuilder.AddTableToQuery(
                "CDR.TradeLicense",
                TradeInspectionDetailsPopupApplet.m_DETAIL);

            //joins
            sqbuilder.AddTableToQuery(
                "CDR.TradeLicense",
                 "InspectionDetailType.InspectionType.LicenseType");
            // This join backs the HandlerDisplayName column selected below; the license type join
            // matches the where path used above.
            sqbuilder.AddTableToQuery(
                "CDR.TradeLicense",
                "InspectionDetailType.AddOnConditionFormula");
            sqbuilder.AddTableToQuery(
                "CDR.TradeLicense",
                "InspectionDetailType.InspectionType.AddOnProcessState");

            //add the select columns
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.InspectionDetailTypeKey");
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.Description");
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.AddOnConditionFormula.HandlerDisplayName");
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.DisplayOrder");
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.PagePath");
            // OnGridSelected reads this column back from the selected row and splits it into its
            // two return values.
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.ClassName");
            sqbuilder.AddSelectColumn(
                "CDR.TradeLicense",
                "InspectionDetailType.AccessItem");

            //order fields
            sqbuilder.AddOrderBy(
                "CDR.TradeLicense",
                "InspectionDetailType.Description");

            //execute query
            Welririx.Core.Data.Paging.DataSetPager dataSetPager;
            // dataSetPager is read only after a successful query.
            result = sqbuilder.ExecuteSql(out dataSetPager);

            // Walks the rows of the unrestricted result, collects the keys of the rows the user
            // may not add, then reruns the query without them.
            if (result.IsSuccess && this.RestrictResults)
            {
                ArrayList exceptions = new ArrayList();

                Welririx.Core.Data.Paging.DataTablePager dataTable = dataSetPager.Tables[0];
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Rows are read by raw column names, not by the logical paths used to build
                    // the query.
                    int insptypekey = Welririx.Core.Converter.CastToInt(dataRow["APTRADEINSPDTLTYPEKEY"]);
                    int accesskey = this.CurrentUser.GetProvider().GetInt(dataRow["ACCESSID"]);
                    // Access keys 0 and 1 count as having no usable access item, so those rows are
                    // excluded.
                    if (accesskey != 0 && accesskey != 1)
                    {
                        string path = "";
                        // A failed path lookup excludes the row.
                        Result pathResult = this.CurrentUser.GetAccPath(accesskey, ref path);
                        if (pathResult.IsSuccess)
                        {
                            int lastBackSlash = path.LastIndexOf("/");
                            // The last path segment is cut off: for "A/B/C", LastIndexOf gives 3
                            // and Remove(3, 2) leaves "A/B", so the right checked is "A/B/Add".
                            path = path.Remove(lastBackSlash, path.Length - lastBackSlash);

                            object statusCdValue = this.GetStateValue("StatusCode");

                            if (statusCdValue != null)
                            {
                                string statusCd = statusCdValue.ToString();

                                // The row is kept only when HaveAccRight returns true for the Add
                                // path together with the status-specific path built from the
                                // stored code.
                                if (this.CurrentUser.HaveAccRight(path + "/Add",
                                    "CDR/Trade License/Status Codes/Inspection/Inspection Detail/Add/Status/" + statusCd) == false)
                                {
                                    exceptions.Add(insptypekey);
                                }
                            }
                            else
                            {
                                // Without a stored status code no row can be checked against its
                                // status, so the row is excluded.
                                exceptions.Add(insptypekey);
                            }
                        }
                        else
                        {
                            exceptions.Add(insptypekey);
                        }
                    }
                    else
                    {
                        exceptions.Add(insptypekey);
                    }
                }

                //rerun the query with restrictions
                if (result.IsSuccess && exceptions.Count > 0)
                {
                    //add them as comparision queries
                    whereOperatives.Add(new Welririx.Core.Data.IDOperativeByCommonID(
                        "CDR.TradeLicense", "InspectionDetailType.InspectionDetailTypeKey", ComparisonOperator.NotEquals, exceptions));
                    // The exclusion is appended to the existing conditions, so the license type or
                    // ClassName filter still applies on the rerun, and the rerun's result replaces
                    // the first one.
                    sqbuilder.SetAllWhereOperatives(whereOperatives);

                    //execute query
                    result = sqbuilder.ExecuteSql(out dataSetPager);
                }
            }

            if (result.IsSuccess)
            {
                //load grid
                GridState gridState = (GridState)GetControlValue(
                    TradeInspectionDetailsPopupApplet.InspectionDetailTypeGridID);
                // Rows go to the posted GridState when one exists, otherwise straight to the Grid
                // control; if neither is found, the rows are not shown.
                if (dataSetPager.Tables.Count > 0)
                {
                    Welririx.Core.Data.Paging.DataTablePager ibtDataTable = dataSetPager.Tables[0];

                    //add data to the GridState object if present
                    if (gridState != null)
                        gridState.AddData(ibtDataTable);
                    else if (gridState == null)
                    {
                        //grid state is not present, get the grid and add
                        //data to it directly.
                        Welririx.UI.Web.Controls.Grid ibtGrid =
                            (Welririx.UI.Web.Controls.Grid)this.FindControl(
                            TradeInspectionDetailsPopupApplet.InspectionDetailTypeGridID);
                        if (ibtGrid != null)
                            ibtGrid.AddData(ibtDataTable);
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
