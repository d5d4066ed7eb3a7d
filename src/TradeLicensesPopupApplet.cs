using System;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Lists trade licences to choose from; the chosen row's key is the licence number.
    /// </summary>
    public class TradeLicensesPopupApplet : SearchApplet
    {
        #region Methods

        /// <summary>Opens the licence list, listing every licence at once.</summary>
        public Result InitView(bool modal)
        {
            DefaultTitle = "Trade Licenses";
            return InitView(modal, true, PagePath + "/TradeLicensesPopup.ascx");
        }

        #endregion
    }
}
