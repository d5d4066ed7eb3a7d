using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls; 

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///	Tab control - Info.
    /// </summary>

    public abstract class TradeInspViewerInfoTab : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebLICENSENO;
        protected Welririx.UI.Web.Controls.EditBox ebLicenseType;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
        protected Welririx.UI.Web.Controls.EditBox ebTradeLicenseArea;
        protected Welririx.UI.Web.Controls.EditBox ebApplicationName;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPlans;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPages;
        protected Welririx.UI.Web.Controls.EditBox ebDeclaredValuation;
        protected Welririx.UI.Web.Controls.EditBox ebCalculatedValuation;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Handlers are attached before base.OnInit runs, so the Load handler is in place for the
        /// Load event.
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
