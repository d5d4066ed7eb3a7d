using System;

using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Summary description for TradeInspectionResultCodePopup.
	/// </summary>
	public class TradeInspectionResultCodePopup : Page    
	{
		/// <summary>
		/// Bound by ID to the controls in the matching .aspx markup; each field must keep the ID
		/// its control has there.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebResultCode;
		protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
		protected Welririx.UI.Web.Controls.EditBox ebCodeDesc;
		protected Welririx.UI.Web.Controls.Grid gInspResult;
		protected Welririx.UI.Web.Controls.NavigationBar NBTradeInspectionResultCodePopup;  
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set on every load, postbacks included, so the popup title stays the same.
			HeaderTitle = "Result Code Popup";				
		}

		protected override void OnInit(EventArgs e)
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
	}
}
