/*
 * Code-behind for the trade compliance information page. It sets the inherited HeaderTitle to the
 * same fixed text twice: once in InitializeComponent during OnInit, and again in Page_Load during
 * Load. The protected control fields are filled by ASP.NET from markup controls with matching IDs.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    public class TradeComplianceInfo : Welririx.UI.Web.Controls.Page
    {
        #region Class-Level Declarations
        protected Welririx.UI.Web.Controls.NavigationBar NBTradeComplianceInfo;
        protected Welririx.UI.Web.Controls.EditBox EBStatusDateTime;
        protected Welririx.UI.Web.Controls.TextTemplate ttComplianceInfo;
        protected Welririx.UI.Web.Controls.EditBox EBViolationStatus;
        #endregion

        #region Methods
        private void Page_Load(object sender, System.EventArgs e)
        {
            
            // This runs after the assignment in InitializeComponent, so this string is the one in
            // effect from Load onward; change both strings together to keep them in step.
            this.HeaderTitle = "Compliance Information";
            
        }
        #endregion

        #region Code Template Created Methods
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        { 
            HeaderTitle = "Compliance Information"; 
          
            this.Load += new System.EventHandler(this.Page_Load);
                    }
        #endregion
        #endregion
    }
}
