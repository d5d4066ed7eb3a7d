using System.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.TradeLicense;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// TradeInspectionPopupApplet opens the trade license inspection search popup.
    /// </summary>
    ///
    public class TradeInspectionPopupApplet : Welririx.Search.SearchApplet
    {

        #region Methods

        public TradeInspectionPopupApplet()
        {
        }

        /// <summary>
        ///  Sets the title and opens the popup form modally.
        /// </summary>
        /// <returns>Result</returns>
        public override Welririx.Core.Result InitView()
        {
            // Must be set before base.InitView, which opens the form under this title.
            DefaultTitle = "Trade License Inspection Popup Form";

            //Call the method in the base class to do the initial opening of the form
            return base.InitView(true, PagePath + "/TradeInspectionPopup.ascx");

        }

        /// <summary>
        /// Lets the caller choose modal or non-modal; this overload leaves DefaultTitle unset.
        /// </summary>
        public Welririx.Core.Result InitView(bool modal)
        {
            //Call the method in the base class to do the initial opening of the form
            return base.InitView(modal, true, PagePath + "/TradeInspectionPopup.ascx");

        }

        #endregion
    }
}
