using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	///		Summary description for TradeInspectionCodeViolationGrid.
	/// </summary>
	public class TradeInspectionCodeViolationGrid : System.Web.UI.UserControl
	{
        /// <summary>
        /// Grid declared here must keep the same id as the markup so ASP.NET can bind it.
        /// </summary>
        protected Grid gInspCodeViols;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is in place before the
		/// page life cycle starts firing events.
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
