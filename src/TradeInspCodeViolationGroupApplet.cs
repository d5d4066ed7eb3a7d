namespace Welririx.CDR.TradeLicense
{
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

	/// <summary>
	/// Provides addition capability for code violations on an inspection.
	/// </summary>
	/// <remarks>
	/// This applet looks for the following component objects to already be present in 
	/// the CompList:
	/// Id: "Inspection", Type: Welririx.CDR.TradeLicense.Inspection
	/// <p>
    /// The following Components must be present on the compList when this applet is initialized
	/// Id: "InspectionCodeViolation", Type: Welririx.CDR.TradeLicense.InspectionCodeViolation
	/// </p>
	/// </remarks>
	public class TradeInspCodeViolationGroupApplet : Welririx.UI.Web.ChildVisualApplet
	{
		#region Constants
		/// <summary>
		/// CompList IDs; callers must supply components under these exact names before this applet
		/// opens.
		/// </summary>
		private const string m_CodeV = "InspectionCodeViolation";
		private const string m_APPL = "Inspection";
        /// <summary>
        /// State key for the key given to a new violation in add mode, or the existing violation's
        /// key in update mode.
        /// </summary>
        private const string DUMMYKEY = "DummyKey";

		#endregion Constants

         /// <summary>
		/// Instantiates a GroupApplet object.
		/// </summary>
		public TradeInspCodeViolationGroupApplet()
        {
        }

        /// <summary>
        /// The applet always has a URL that is defined in the child classes.
        /// </summary>
        protected override string PageUrl
        {
            get { return this.PagePath + "/TradeInspCodeViolation.aspx"; }
        }

        /// <summary>
        /// Holds the id of the control who called the type popup
        /// -- this is needed in order to set the returned text value
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return ((Welririx.Core.Context)this.VContext).InstanceId + "_SOURCE";
            }
        }

		#region Public Event Handlers
		/// <summary>
		/// This method handles the message from the child indicating that it is
		/// ready to close.
		/// </summary>
		/// <returns>
		///Result With success or failure information.
		///</returns>
		public Result OnCloseCondition()
		{
			Result oResult = Result.Success;

            // Components are cleared before closing so that they are not held in the CompList when
            // the modal closes.
            this.CompList.Clear();
			oResult = this.CloseModalView(true, false);

			return oResult;
		}

        #endregion

		#region Protected Methods
		/// <summary>
		/// Overrides the base call so the child class can store local UI object 
		/// preference (faster) in addition to primary components (more reliable) if needed.
		/// </summary>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.
		///</returns>
		protected override Result InitialLoad()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;

			try
			{
				oResult = base.InitialLoad();
			}
			catch (Exception e)
			{
				base.OpenErrorBox(e);
			}

			return oResult;
		}
	
        /// <summary>
		/// Initializes the applet for adding a code violation to the inspection.
		/// </summary>
		/// <param name="oInspection"><see cref="Welririx.CDR.TradeLicense.IInspection"/> object to
		/// which the code violation is added.
		///</param>
		/// <param name="dViolationKey">Temporary key for the new code violation.</param>
		/// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.
		///</returns>
		public Result InitView(IInspection oInspection, int dViolationKey)
		{
			Result oResult = Result.Success;

			try
			{
                // The mode saved here decides in OnCodeSave whether the violation is added to the
                // inspection or handed back to the caller.
                this.SaveStateValue("CurrentMode", "Add");
                
                // The temporary key is kept in state so OnCodeSave can give it to the violation
                // when it is added.
                this.SaveStateValue(DUMMYKEY, dViolationKey);

                this.CompList.Add(oInspection, m_APPL);

                IInspectionCodeViolation oInspCodeViolation = (IInspectionCodeViolation)ServerApplication.NewComponent("Welririx.CDR.TradeLicense.InspectionCodeViolation", null, this.CurrentUser);
                if (oInspCodeViolation != null)
                    this.CompList.Add(oInspCodeViolation, m_CodeV);

				// The modal size and name are the same for add and update.
				oResult = this.OpenModalWindow(this.PageUrl, 700, 636, "CodeViolation");
			}
			catch (Exception e)
			{
				base.OpenErrorBox(e);
			}

			return oResult;
	
		}

        /// <summary>
        /// Initializes the applet for changing a code violation of the inspection.
        /// </summary>
        /// <param name="oInspection"><see cref="Welririx.CDR.TradeLicense.IInspection"/> object to
        /// which the code violation belongs.
        ///</param>
        /// <param name="oViolationCopy">Copy of the code violation to change.</param>
        /// <returns><see cref="Welririx.Core.Result"/> object indicating success or failure.
        ///</returns>
        public Result InitView(IInspection oInspection, IInspectionCodeViolation oViolationCopy)
        {
            Result oResult = Result.Success;

            try
            {
                this.SaveStateValue("CurrentMode", "Update");
                // The copy is read before its null check, so a null copy throws here and reaches
                // the error box.
                this.SaveStateValue(DUMMYKEY, oViolationCopy.InspectionCodeViolationKey);

                this.CompList.Add(oInspection, m_APPL);

                if (oViolationCopy != null)
                    this.CompList.Add(oViolationCopy, m_CodeV);

                oResult = this.OpenModalWindow(this.PageUrl, 700, 636, "CodeViolation");
            }
            catch (Exception e)
            {
                base.OpenErrorBox(e);
            }

            return oResult;
        }

        /// <summary>
        /// Clears stored values used in this applet.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("CurrentMode");
            this.ClearStateValue(this.SessionPopupSource);
            this.ClearStateValue(DUMMYKEY);
        }

        /// <summary>
		/// Sets default values for variables used in this applet.
		/// </summary>
		/// <returns>Result with success or failure information.</returns>
		protected override Result SetDefaultValues()
		{
			Welririx.Core.Result oResult = Result.Success;

			try
			{
                this.SaveStateValue("CurrentMode", "");
                // Default temporary key is 1, matching the add action value used by the grid
                // applet.
                this.SaveStateValue(DUMMYKEY, 1);

				oResult = base.SetDefaultValues();
				//bind the table we want to handle
				if(this.CompList != null)
				{
                    this.CompList.Clear();
				}
			}
			catch (Exception e)
			{
				base.OpenErrorBox(e);
			}

			return oResult;
		}
		#endregion

        #region Application Event Handlers

        public Result OnCodeSave()
        {
            Result oResult = Result.Success;

            IInspection oInspection = (IInspection)this.CompList.GetByID(m_APPL);
            IInspectionCodeViolation oInspCodeViolation = (IInspectionCodeViolation)this.CompList.GetByID(m_CodeV);

            if (oInspection != null && this.ValidatePageControls())
            {
                // The code, typed or chosen in the lookup, must be one of the codes.
                if (new CodeViolation { Code = oInspCodeViolation.CodeViolation.Code }.Load().IsNoDataFound)
                    return this.SetValidationMessage("ebCodeViolation", this.LoadLocalString("SelectCodeViolation"));

                string sMode = (string)this.GetStateValue("CurrentMode");

                if (sMode == "Add")
                {
                    // In add mode the violation only joins the inspection's collection; saving is
                    // left to whoever owns the inspection.
                    oInspCodeViolation.InspectionCodeViolationKey = (int)this.GetStateValue(DUMMYKEY);
                    oInspection.InspectionCodeViolations.Add(oInspCodeViolation);

                    if (oResult.IsSuccess)
                    {
                        this.CompList.Clear();
                        oResult = this.CloseModalView(true, true);
                    }                   
                }
                else if (oResult.IsSuccess)
                {
                    this.CompList.Clear();
                    // In update mode the edited copy is returned to the caller, which decides how
                    // to apply it.
                    oResult = this.CloseModalView(oInspCodeViolation);
                }
            }

            return oResult;
        }

        /// <summary>
        /// Opens the lookup of the codes of the inspection's type that are in effect; PopupClosed
        /// writes the chosen code into the field that opened it.
        /// </summary>
        /// <returns>Result object returned from the call to CallChildApplet method.</returns>
        public Result OnCodeViolationPopup()
        {
            Result oResult = Result.Success;
            IInspection oInspection = (IInspection)this.CompList.GetByID(m_APPL);
            if (oInspection != null)
            {
                this.VContext.Session[this.SessionPopupSource] = this.VContext.SourceID;
                oResult += this.CallChildApplet("Welririx.CDR.TradeLicense.TradeInspCodeViolationApplet", new EventDelegate(this.PopupClosed), oInspection.InspectionType.InspectionTypeKey);
            }
            return oResult;
        }

        public Result PopupClosed(params object[] info)
        {
            if (info != null)
            {
                if (info.Length > 0)
                {
                    if (info[0] is GridState)
                    {
                        if (this.VContext.Session[this.SessionPopupSource] != null)
                        {
                            string sControlName = (string)this.VContext.Session[this.SessionPopupSource];
                            this.VContext.Session.Remove(this.SessionPopupSource);

                            GridState gdSearchState = info[0] as GridState;
                            if (gdSearchState.SelectedKey != null)
                            {
                                return this.SetControlValue(sControlName, Converter.CastToString(gdSearchState.SelectedKey));
                            }
                        }
                    }
                }
            }

            return Result.Success;
        }
        #endregion
	}
}
