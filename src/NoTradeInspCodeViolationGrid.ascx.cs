#pragma warning disable 1591,1573

using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.CDR.TradeLicense;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// This user control has no logic of its own. Its layout comes from its markup.
	/// </summary>
	public abstract class NoTradeInspCodeViolationGrid : System.Web.UI.UserControl
	{

        protected Welririx.UI.Web.Controls.Label Label1;
    
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code

        /// <summary>
        /// InitializeComponent must run before base.OnInit, so the Load handler is in place before
        /// the base init.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
