using System;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// This is TradeUpdateCodeViolationStatusApplet which is used to display a modal window
    /// to allow the user to change the status of TradeCodeViolation 
    /// </summary>
    public class TradeUpdateCodeViolationStatusApplet : ChildVisualApplet
    {
        private const string m_UPDATEStatusPage = "/UpdateTradeCodeViolationStatus.aspx";
        private const int m_PageWidth = 800;
        private const int m_PageHeight = 600;

        // component
        private const string m_InspCodeV = "InspectionCodeViolation";

        /// <summary>
        /// The session key is made unique per applet instance, so two open instances do not
        /// overwrite each other's popup source.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return ((Welririx.Core.Context)this.VContext).InstanceId + "_SOURCE"; }
        }
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Removes the per-instance popup entry, so that it does not remain in the session
            // after the applet is cleaned up.
            this.VContext.Session.Remove(this.SessionPopupSource);
        }

        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            res += base.InitialLoad();
            return res;
        }

        public override Result InitView()
        {
            Result res = Result.Success;

            try
            {
                // Errors from opening the window are shown in an error box; the initial successful
                // result is still returned.
                res = this.OpenWindow(this.PagePath + m_UPDATEStatusPage, m_PageWidth, m_PageHeight);
            }
            catch (Exception ex)
            {
                base.OpenErrorBox(ex);
            }
            return res;
        }

        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;
            res += base.SetDefaultValues();

            if (res.IsSuccess)
            {
                // The component is created for the current user and registered only when creation
                // returns one.
                IInspectionCodeViolation insp = (IInspectionCodeViolation)Welririx.Core.ServerApplication.NewComponent(
                              "Welririx.CDR.TradeLicense.InspectionCodeViolation", null, this.CurrentUser);
                if (insp != null)
                {
                    this.CompList.Add(insp, m_InspCodeV);
                }          
            }
            return res;
        }
        /// <summary>
        /// This is the function that is called when the user clicks on the Save button.
        /// </summary>
        public Result OnClickSaveUpdateStatus()
        {
            Result res = Result.Success;
            if (ValidatePageControls())
            {
                IInspectionCodeViolation viol = (IInspectionCodeViolation)this.CompList.GetByID(m_InspCodeV);
                if (viol != null)
                {
                    DateTime statusDateTime = viol.StatusDateTime;
                    string statusCode = viol.ViolationStatus.Code;
                    string comments=viol.Comments;
                    
                    // The caller reads these values by position: status code, status date and
                    // time, then comments. Changing the order breaks the caller.
                    object[] objs = { statusCode, statusDateTime, comments };
                    // pass in the Component to be used, and the fields that need 
                    // to be populated by the generic UI
                    res += CloseView(objs);
                }
            }
            return res;
        }
    }
}
