/*
 * Code-behind for the reschedule inspection page. It only sets the inherited HeaderTitle, first in
 * InitializeComponent during OnInit and again in Page_Load when Load fires.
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
    public class TradeComplianceInfoReInspection : Welririx.UI.Web.Controls.Page
    {
        #region Methods
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Repeats the title set during init; this later assignment is the one left in place
            // after Load, so edit both strings together.
            this.HeaderTitle = "Reschedule Inspection";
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
                HeaderTitle = "Reschedule Inspection";
                this.Load += new System.EventHandler(this.Page_Load);
            }
        #endregion
        #endregion
    }
}
