using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.Resources;
using Welririx.CDR.Common;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///		Summary description for ProjInspectionDetailBlankPage.
    /// </summary>
    public class ProjInspectionDetailBlankPage : System.Web.UI.UserControl
    {
        /// <summary>
        /// Empty handler; the user control keeps no logic of its own and only supplies markup.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Wires Page_Load before base.OnInit runs, as the designer code expects.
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
