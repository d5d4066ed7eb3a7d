using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>Lists the code violation types of an inspection type; the chosen row's key is the type's code.</summary>
    public class TradeCodeViolationTypePopupApplet : SearchApplet
    {
        #region Methods

        /// <summary>Opens the list of the types of that inspection type (compId names the caller's inspection).</summary>
        public Result InitView(bool modal, string compId, int inspectionTypeKey)
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolationType.InspectionType", ComparisonOperator.Equal, inspectionTypeKey));
            DefaultTitle = "Code Violation Types";
            return InitView(modal, true, PagePath + "/TradeCodeViolationTypePopup.ascx", ops);
        }

        #endregion
    }
}
