/*
 * Code-behind for a trade inspection code-violation page. It declares protected control fields,
 * which ASP.NET fills from the markup controls with matching IDs. During OnInit it wires an empty
 * Page_Load to the Load event, so the page sets no values itself.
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
    public class TradeInspCodeViolation : Welririx.UI.Web.Controls.Page
    {
        #region Class-Level Declarations
        /// <summary>
        /// Controls declared here and at the end of the class are all bound by ID in the same way,
        /// so renaming a field without renaming its markup control leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebCodeViolation;
        protected Welririx.UI.Web.Controls.EditBox ebCodeViolDateTime;
        protected Welririx.UI.Web.Controls.EditBox ebCodeViolStatus;
        protected Welririx.UI.Web.Controls.EditBox ebCodeViolStatusDateTime;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments2;
        #endregion

        #region Methods
        private void Page_Load(object sender, System.EventArgs e)
        {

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

        /// <summary>
        /// Subscribing during OnInit, before the Load stage, ensures Page_Load runs when Load
        /// fires.
        /// </summary>
        private void InitializeComponent()
        { 
            this.Load += new System.EventHandler(this.Page_Load);
                    }
        #endregion
        #endregion


        protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
        protected Welririx.UI.Web.Controls.EditBox ebLocation;
        protected Welririx.UI.Web.Controls.EditBox Editbox1;
        protected Welririx.UI.Web.Controls.NavigationBar NBTradeConditions;
    }
}
