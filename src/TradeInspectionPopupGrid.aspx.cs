using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Summary description for TradeInspectionDetailsPopupGrid.
    /// </summary>
    public class TradeInspectionDetailsPopupGrid : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Each field must have a control of the same id in TradeInspectionPopupGrid markup; the
        /// class name differs from the file name, so the page directive must name this class.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn intName;
        protected NavigationBar PageNavBar;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        /// <summary>
        /// Grid of inspection detail types shown in the popup picker.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid InspectionDetailTypeGrid;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here

        }

        #region Web Form Designer generated code
        /// <summary>
        /// Keeps the designer order: handlers wired first, then base initialisation.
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
