/*
 * Loads one inspection detail by key together with its log collection, registers both in CompList,
 * and then opens the TradeInspectionDetailLog page in a 673 by 536 window. The log collection is
 * loaded only after the detail loads, and the window opens even when the key is empty or a load
 * fails.
 */
using System;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Summary description for TradeInspectionDetailLogApplet.
    /// </summary>
    public class TradeInspectionDetailLogApplet : ChildVisualApplet
    {
        /// <summary>
        /// CompList keys for the inspection detail and its log collection.
        /// </summary>
        const string m_DETAIL = "Detail";
        const string m_DETAILLOG = "DetailLog";

        #region initializing the applet and inspection component
        protected override Result SetDefaultValues()
        {
            Result retVal = Result.Success;

            try
            {
                retVal = base.SetDefaultValues();
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return retVal;
        }

        public override Result InitView(object oKey)
        {
            Result retVal = Result.Success;

            try
            {
                // A null key throws here. The catch shows the error and the window is not opened.
                string sKey = oKey.ToString();

                IInspectionDetail insp =
                 (IInspectionDetail)NewComponent("Welririx.CDR.TradeLicense.InspectionDetail");

                IInspectionDetailLogCollection detailsCollection =
             (IInspectionDetailLogCollection)NewComponent("Welririx.CDR.TradeLicense.InspectionDetailLogCollection");

                if (insp != null && detailsCollection != null)
                {
                    CompList.Add(insp, m_DETAIL);
                    CompList.Add(detailsCollection, m_DETAILLOG);

                    // An empty key adds both components without loading them, so the window opens
                    // empty.
                    if (sKey.Length > 0)
                    {
                        // int.Parse throws on a non-numeric key, and the catch shows the error.
                        // Both components are keyed by the same parsed value, for example "42"
                        // loads detail 42 and its logs.
                        insp.InspectionDetailKey = int.Parse(sKey);
                        detailsCollection.InspectionDetail = int.Parse(sKey);

                        retVal = insp.LoadByKey();

                        if (retVal.IsSuccess)
                        {
                            retVal = detailsCollection.Load();
                        }
                    }

                    // Opens whatever the load result was, so a failed load still shows the window.
                    OpenWindow(PagePath + "/TradeInspectionDetailLog.aspx", 673, 536);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }


            return retVal;

        }
        #endregion
    }
}
