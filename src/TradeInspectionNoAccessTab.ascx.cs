using System;
using System.Web.UI.WebControls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Tab shown in place of inspection content; it has no logic of its own, only the markup is
    /// displayed.
    /// </summary>
    public abstract class TradeInspectionNoAccessTab : System.Web.UI.UserControl
    {
        private void Page_Load(object sender, EventArgs e)
        {

        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET web form designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so the Load handler is wired before the
            // load events fire.
            base.OnInit(e);
        }

        /// <summary>
        ///        Required method for Designer support - do not modify
        ///        the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

    }
}
