using System;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Summary description for TradeInspectionRecordResultSearch.
	/// </summary>
	public abstract class TradeInspectionRecordResultSearch : System.Web.UI.UserControl
	{
		/// <summary>
		/// Web Forms binds these protected fields by ID to the controls declared in the matching
		/// .ascx markup, so renaming one without the markup leaves it null.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Button button4;
		protected Welririx.UI.Web.Controls.Button button5;
		protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GridColumn gcReviewDueDate;
		protected Welririx.UI.Web.Controls.EditBox ebInspector;
		protected Welririx.UI.Web.Controls.Grid gTradeInspections;
		protected Welririx.UI.Web.Controls.GridColumn gcInspTypeNo;
		protected Welririx.UI.Web.Controls.SearchGridLayout RG;
		protected Welririx.UI.Web.Controls.EditBox ebGroupName;
		protected Welririx.UI.Web.Controls.Button button1;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// control's load stage begins.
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
	}
}
