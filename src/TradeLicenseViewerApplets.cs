using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>Shows a trade licence (TradeLicenseViewer.aspx).</summary>
    public class TradeLicenseViewerApplet : ChildVisualApplet
    {
        #region Methods

        /// <summary>Opens the licence of that key.</summary>
        public Result InitView(int licenseKey)
        {
            ITradeLicense license = NewComponent<ITradeLicense>();
            license.TradeLicenseKey = licenseKey;
            Result result = license.LoadByKey();
            CompList.Add(license, "TradeLicense");
            return result + OpenWindow(PagePath + "/TradeLicenseViewer.aspx", 800, 600);
        }

        #endregion
    }

    /// <summary>
    /// Lists the detail types of a licence type (TradeLicenseDetailsPopup.aspx); when restricted, only
    /// those the user may add in the licence's status. The chosen type's key is handed back third.
    /// </summary>
    public class TradeLicenseDetailsPopupApplet : ChildVisualApplet
    {
        private const string GridID = "LicenseDetailTypeGrid";

        #region Methods

        /// <summary>Opens the popup for the licence type and status.</summary>
        public Result InitView(int licenseTypeKey, string statusCode, bool restrict)
        {
            SaveStateValue("LicenseTypeKey", licenseTypeKey);
            SaveStateValue("StatusCode", statusCode);
            SaveStateValue("Restrict", restrict);
            return OpenModalWindow(PagePath + "/TradeLicenseDetailsPopup.aspx", 625, 296, "License Detail Types");
        }

        protected override Result InitialLoad()
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "LicenseDetailType.LicenseType", ComparisonOperator.Equal, GetStateValue("LicenseTypeKey")));
            DataTable types = new SqlQuery("LicenseDetailType").Select(new[] { "LicenseDetailType.LicenseDetailTypeKey", "LicenseDetailType.Description", "LicenseDetailType.AccessItem.AccessPath" }, ops, 0);
            if (true.Equals(GetStateValue("Restrict")))
                foreach (DataRow row in types.Select())
                    if (!MayAdd(Converter.CastToString(row["LicenseDetailType.AccessItem.AccessPath"]))) types.Rows.Remove(row);
            GridState gs = (GridState)GetControlValue(GridID);
            return gs == null ? Result.NoDataFound : gs.AddData(new DataTablePager(types));
        }

        /// <summary>The Add right of the type's access item (its path without the last part) and of the licence's status.</summary>
        private bool MayAdd(string path)
        {
            int last = path.LastIndexOf('/');
            return last > 0 && CurrentUser.HaveAccRight(path.Remove(last) + "/Add", "CDR/Trade License/Status Codes/License Detail/Add/Status/" + GetStateValue("StatusCode"));
        }

        /// <summary>Hands back the selected type: ("", "", key).</summary>
        public Result OnGridSelected()
        {
            GridState gs = (GridState)GetControlValue(GridID);
            if (gs == null || gs.SelectedKey == null) return OpenMessageBox(LoadLocalString("SelectDetailType"));
            return CloseModalView("", "", gs.SelectedKey);
        }

        #endregion
    }

    /// <summary>Edits the details of a licence (TradeLicenseDetail.aspx); closing hands back true.</summary>
    public class TradeLicenseDetailApplet : ChildVisualApplet
    {
        private const string m_LICENSE = "TradeLicense";
        private const string m_DETAIL = "LicenseDetail";

        #region Methods

        /// <summary>Opens the details of the licence.</summary>
        public Result InitView(ITradeLicense license)
        {
            CompList.Add(license, m_LICENSE);
            CompList.Add(new LicenseDetail(), m_DETAIL);
            return license.Details.Load() + OpenWindow(PagePath + "/TradeLicenseDetail.aspx", 625, 400);
        }

        /// <summary>Reads the selected detail into the form.</summary>
        public Result OnEditDetail()
        {
            GridState gs = GetControlValueContaining<GridState>("gridDetails");
            if (gs == null || gs.SelectedKey == null) return OpenMessageBox(LoadLocalString("SelectDetailType"));
            LicenseDetail detail = new LicenseDetail();
            detail.LicenseDetailKey = Convert.ToInt32(gs.SelectedKey);
            CompList.Add(detail, m_DETAIL);
            return detail.LoadByKey();
        }

        /// <summary>Saves the detail in the form and reads the licence's details again.</summary>
        public Result OnSaveDetail()
        {
            Result result = Result.Success;
            LicenseDetail detail = CompList.GetById<LicenseDetail>(m_DETAIL);
            if (detail.LicenseDetailKey > 1) result += detail.Update();
            CompList.Add(new LicenseDetail(), m_DETAIL);
            return result + CompList.GetById<ITradeLicense>(m_LICENSE).Details.Load();
        }

        /// <summary>Closes, telling the viewer to refresh its details grid.</summary>
        public Result OnClose()
        {
            return CloseView(true);
        }

        #endregion
    }
}
