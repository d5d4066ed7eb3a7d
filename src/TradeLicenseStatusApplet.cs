using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Shows a trade licence with its status and the message it is handed, and opens the record
    /// the message is about.
    /// </summary>
    public class TradeLicenseStatusApplet : ChildVisualApplet
    {
        private const string m_License = "TradeLicense";

        #region Methods

        /// <summary>
        /// Shows the licence; the message is the text followed by the number, and the zoom applet
        /// opens on the zoom key.
        /// </summary>
        public Result InitView(bool modal, bool showMessage, int licenseKey, string message, string number, string extra, string zoomApplet, int zoomKey)
        {
            ITradeLicense license = NewComponent<ITradeLicense>();
            license.TradeLicenseKey = licenseKey;
            Result result = license.LoadByKey();
            CompList.Add(license, m_License);
            SaveStateValue("Message", showMessage ? message + number + extra : "");
            SaveStateValue("ZoomApplet", zoomApplet);
            SaveStateValue("ZoomKey", zoomKey);
            SaveStateValue("Number", number);
            return result + SetViewPage(PagePath + "/TradeLicenseStatus.aspx");
        }

        /// <summary>Shows the message and points the link at the record.</summary>
        protected override Result InitialLoad()
        {
            Label message = FindControl<Label>("lblMessage");
            if (message != null) message.Text = (string)GetStateValue("Message");
            TextButton open = FindControl<TextButton>("tbOpenRecord");
            if (open != null)
            {
                open.Text = "Open Inspection #" + GetStateValue("Number");
                open.ClickCommand = new CmdZoom((string)GetStateValue("ZoomApplet"), (int)GetStateValue("ZoomKey"), null);
            }
            return base.InitialLoad();
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("Message");
            ClearStateValue("ZoomApplet");
            ClearStateValue("ZoomKey");
            ClearStateValue("Number");
        }

        #endregion
    }
}
