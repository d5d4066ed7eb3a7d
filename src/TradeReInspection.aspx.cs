using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls; 

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///	TradeReInspection page
    /// </summary>    
    public class TradeReInspection : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.NavigationBar NBTradeReInspection;
        protected Welririx.UI.Web.Controls.EditBox EBAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox EBTimePreference;
        protected Welririx.UI.Web.Controls.HTMLComments hcComments;
        protected Welririx.UI.Web.Controls.GroupBox Groupbox5;
        protected Welririx.UI.Web.Controls.TextTemplate ttNextSchedInfo;
        protected Welririx.UI.Web.Controls.EditBox EBScheduledDateTime;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The title is set in InitializeComponent as well as here, so it holds from OnInit
            // onward and again on load.
            this.HeaderTitle = "Reschedule Inspection";
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent has to run before base.OnInit so the header title and Load handler
        /// are already set.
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
            this.HeaderTitle = "Reschedule Inspection";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
