using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR
{
    /// <summary>
    /// Lists the application groups of a product family whose name starts with the typed text;
    /// the chosen row holds the group's key and name.
    /// </summary>
    public class ApplicationGroupPopupApplet : SearchApplet
    {
        #region Methods

        /// <summary>Opens the list of the family's groups, starting at the typed name.</summary>
        public Result InitView(bool modal, CDRProductFamily family, string name)
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "ApplicationGroup.Family", ComparisonOperator.Equal, family));
            if (!string.IsNullOrWhiteSpace(name))
                ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "ApplicationGroup.ApplicationGroupName", ComparisonOperator.Begins, name.Trim()));
            DefaultTitle = "Application Groups";
            return InitView(modal, true, PagePath + "/ApplicationGroupPopup.ascx", ops);
        }

        #endregion
    }
}
