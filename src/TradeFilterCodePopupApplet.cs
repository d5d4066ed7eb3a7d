using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Lists the codes of a filter group allowed for a type (the result codes of an inspection
    /// type); the chosen row's key is the code.
    /// </summary>
    public class TradeFilterCodePopupApplet : SearchApplet
    {
        #region Methods

        /// <summary>Opens the list of the group's codes for the type, starting at the given code.</summary>
        public Result InitView(CDRFilterCodeGroupType groupType, int typeKey, string code)
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.Family", ComparisonOperator.Equal, CDRProductFamily.TradeLicense));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.GroupType", ComparisonOperator.Equal, groupType));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.TypeKey", ComparisonOperator.Equal, typeKey));
            if (!string.IsNullOrWhiteSpace(code))
                ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.InspectionResult.Code", ComparisonOperator.Begins, code.Trim()));
            DefaultTitle = "Result Codes";
            return InitView(true, true, PagePath + "/TradeFilterCodePopup.ascx", ops);
        }

        #endregion
    }
}
