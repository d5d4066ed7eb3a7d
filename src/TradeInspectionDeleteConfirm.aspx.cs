using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Common;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Summary description for TradeInspectionDeleteConfirm.
	/// </summary>
	public class TradeInspectionDeleteConfirm : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// These field names must match the control ids in the markup, or the fields stay null at
        /// run time.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.TextButton tbTradeDeleteConfirm;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "TradeInspectionDeleteConfirm";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
