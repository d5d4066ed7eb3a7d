/*
 * Defines the code-behind for the web form that creates a trade license inspection. At init, it
 * wires the TextChanged events of four edit boxes to handlers with empty bodies, names the applet
 * by its full type name, sets the header title and hooks Page_Load. Page_Load has an empty body,
 * so the page only declares controls and links itself to that applet.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.TradeLicense
{
/// <summary>
/// Derives from the library's own Page class, which supplies the Applet and HeaderTitle properties
/// set during init.
/// </summary>
public class CreateTradeInspection : Welririx.UI.Web.Controls.Page
{
	/// <summary>
	/// These protected fields follow the code-behind pattern, in which markup controls with the
	/// same ids are bound to them.
	/// </summary>
	protected Welririx.UI.Web.Controls.Header hdrCreateTradeInspection;
	protected Welririx.UI.Web.Controls.NavigationBar nbCreateTradeInspection;
	protected Welririx.UI.Web.Controls.EditBox ebInspectionType;
	protected Welririx.UI.Web.Controls.EditBox ebLicenseNumber;
	protected Welririx.UI.Web.Controls.EditBox ebLocation;
	protected Welririx.UI.Web.Controls.EditBox ebAssignedTo;
	protected Welririx.UI.Web.Controls.NavigationBar nbCreateTradeInspType;
	protected Welririx.UI.Web.Controls.HTMLComments hcComments;
	protected Welririx.UI.Web.Controls.EditBox ebCallDateTime;
	protected Welririx.UI.Web.Controls.EditBox ebScheduledDateTime;
	protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
	protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
	protected Welririx.UI.Web.Controls.GroupBox gbInspectionInfo;
	protected Welririx.UI.Web.Controls.EditBox ebTimePreference;

	private void Page_Load(object sender, System.EventArgs e)
	{
		
	}


    #region Web Form Designer generated code
    /// <summary>
    /// InitializeComponent runs before base.OnInit, so the event handlers, applet name and title
    /// are set before the base class's own init work.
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
        this.ebLicenseNumber.TextChanged += new System.EventHandler(this.ebLicenseNumber_TextChanged);
        this.ebInspectionType.TextChanged += new System.EventHandler(this.ebInspectionType_TextChanged);
        this.ebCallDateTime.TextChanged += new System.EventHandler(this.EditBox2_TextChanged);
        this.ebTimePreference.TextChanged += new System.EventHandler(this.ebTimePreference_TextChanged);

        this.Applet = "Welririx.CDR.TradeLicense.CreateTradeInspectionApplet";

        this.HeaderTitle = "Create Trade License Inspection";

        this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion

    private void EditBox1_TextChanged(object sender, System.EventArgs e)
    {
    }

    private void EditBox2_TextChanged(object sender, System.EventArgs e)
    {
    
    }

    private void DropDownBox1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
    	
    }

    private void ebInspectionType_TextChanged(object sender, System.EventArgs e)
    {
    	
    }

    private void ebTimePreference_TextChanged(object sender, System.EventArgs e)
    {
    	
    }

    private void ebLicenseNumber_TextChanged(object sender, System.EventArgs e)
    {
    	
    }
}
}
