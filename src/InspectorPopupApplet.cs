using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Resources
{
    /// <summary>Lists the inspectors to choose from; the chosen row's key is the EmployeeID.</summary>
    public class InspectorPopupApplet : SearchApplet
    {
        #region Methods

        /// <summary>Opens the list of inspectors, listing them all at once when searchOnLoad is set.</summary>
        public Result InitView(bool modal, bool searchOnLoad, string moniker, string returnField)
        {
            DefaultTitle = "Inspectors";
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("", "Employee.IsInspector", ComparisonOperator.Equal, true));
            return InitView(modal, searchOnLoad, PagePath + "/InspectorPopup.ascx", ops);
        }

        #endregion
    }
}
