using System;
using System.Collections;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;

namespace Welririx.CDR
{
    /// <summary>
    /// The shared schedule dialog: the fields entered on its page are applied to every chosen
    /// inspection, each field only when its check box is ticked. The product's applet names the
    /// component type, its list ID, the page, the title and the size.
    /// </summary>
    public abstract class InspectionScheduleBaseApplet : ChildVisualApplet
    {
        #region Fields

        private const string m_KEYS = "ScheduleKeys";

        /// <summary>Each check box of the page with the property that it applies.</summary>
        private static readonly string[,] m_Fields =
        {
            { "cbCallDate", "CallDateTime" }, { "cbScheduleDate", "ScheduledDateTime" }, { "cbTimePref", "TimePreference" },
            { "cbAssignedTo", "AssignedTo" }, { "cbComments", "Comments" }
        };

        #endregion

        #region Properties

        /// <summary>The interface of the components scheduled.</summary>
        protected abstract Type ComponentType { get; }
        /// <summary>The ID the page's binds name the entered component by.</summary>
        protected abstract string CompListID { get; }
        /// <summary>The schedule page.</summary>
        protected abstract string ViewPage { get; }
        /// <summary>The dialog's title.</summary>
        protected abstract string Title { get; }
        /// <summary>The dialog's width.</summary>
        protected abstract int Width { get; }
        /// <summary>The dialog's height.</summary>
        protected abstract int Height { get; }

        #endregion

        #region Methods

        /// <summary>Holds one blank component, whose fields the page's controls bind to.</summary>
        protected override Result SetDefaultValues()
        {
            Result rslt = base.SetDefaultValues();
            rslt += CompList.Clear();
            rslt += CompList.Add(NewItem(), CompListID);
            return rslt;
        }

        /// <summary>Keeps the keys of the chosen inspections and shows the schedule page.</summary>
        public Result InitView(ArrayList keys)
        {
            SaveStateValue(m_KEYS, keys);
            return OpenModalWindow(ViewPage, Width, Height, Title);
        }

        /// <summary>
        /// Applies the ticked fields to every chosen inspection and saves them, the user as their
        /// scheduler. None is saved when the assignee is not an inspector or when the schedule
        /// condition of one of them fails.
        /// </summary>
        public Result OnApply()
        {
            Result rslt = Result.Success;
            IComponent entered = CompList.GetByID(CompListID);
            IEmployee assignee = (IEmployee)Get(entered, "AssignedTo");
            bool assign = Ticked("cbAssignedTo");
            if (assign && assignee.EmployeeID.Trim().Length > 0 && !assignee.IsInspector)
                return SetValidationMessage("ebAssignedTo", LoadLocalString("InvalidAssignee"));

            ArrayList items = new ArrayList();
            foreach (object key in (ArrayList)GetStateValue(m_KEYS))
            {
                IComponent item = NewItem();
                item.PrimaryKey = key;
                rslt += item.LoadByKey();
                for (int i = 0; i < m_Fields.GetLength(0); i++)
                    if (Ticked(m_Fields[i, 0])) Set(item, m_Fields[i, 1], Get(entered, m_Fields[i, 1]));
                if (assign) Set(item, "IsAssigned", assignee.EmployeeID.Trim().Length > 0);
                ((IEmployee)Get(item, "ScheduledBy")).EmployeeID = CurrentUser.Employee.EmployeeID;
                Result check = (Result)item.GetType().GetMethod("CheckScheduleCondition").Invoke(item, null);
                if (check.HasFailed) return OpenMessageBox("#" + key + ": " + check.Description);
                items.Add(item);
            }
            foreach (IComponent item in items)
                rslt += (Result)item.GetType().GetMethod("Update").Invoke(item, null);
            return rslt.HasFailed ? rslt : CloseModalView(true);
        }

        /// <summary>Closes the dialog and saves nothing.</summary>
        public Result OnCancel()
        {
            return CloseModalView(false);
        }

        private IComponent NewItem()
        {
            return (IComponent)NewComponent(ServerApplication.FindImplementation(ComponentType).FullName, CurrentUser);
        }

        private bool Ticked(string id)
        {
            return GetControlValue(id) as bool? == true;
        }

        private static object Get(object o, string property)
        {
            return o.GetType().GetProperty(property).GetValue(o, null);
        }

        private static void Set(object o, string property, object value)
        {
            o.GetType().GetProperty(property).SetValue(o, value, null);
        }

        #endregion
    }
}
