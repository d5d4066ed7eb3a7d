namespace Welririx.CDR.TradeLicense
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx;
	using Welririx.Core;
	using Welririx.Core.Business;
	
	/// <summary>
	///		Summary description for TradeInspCodeViolationGrid.
	/// </summary>
	public abstract class TradeInspCodeViolationGrid : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field name matches the grid ID that the applet looks up through FindControl and
		/// GetControlValueContaining, so renaming it breaks those lookups.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gInspCodeViols;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// base control raises its own init work.
		/// </summary>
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
		#endregion
	}
}
