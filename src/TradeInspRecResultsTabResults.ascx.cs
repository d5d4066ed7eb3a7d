using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls; 

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Results tab for recording inspection results. It declares only controls, and the Page_Load
    /// hook is wired in InitializeComponent.
    /// </summary>
    public abstract class TradeInspRecResultsTabResults : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebReviewResultDate;
        protected Welririx.UI.Web.Controls.EditBox ebReviewComplDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspectionResult;
        protected Welririx.UI.Web.Controls.EditBox ebSameTripInspNo;
        protected Welririx.UI.Web.Controls.EditBox ebOdometerStop;
        protected Welririx.UI.Web.Controls.EditBox ebOdometerStart;
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspHrs;
        protected Welririx.UI.Web.Controls.EditBox ebReviewStartedDate;
        
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so that the Load handler is attached
        /// before the Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
