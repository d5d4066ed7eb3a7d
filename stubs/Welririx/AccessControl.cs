// Stand-in for the Welririx platform's access control (Welririx.Core.AccessControl) and its
// employee resource (Welririx.Resources). Sign-in is not rebuilt: Web.config names the user, and
// the rights come from the ACCESSRIGHT rows stored for that user.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.Core.AccessControl
{
    /// <summary>An item whose access is controlled.</summary>
    public interface IAccessItem
    {
        int AccessId { get; }
    }

    /// <summary>The signed-in user and the rights granted to it.</summary>
    public interface IAccessUser
    {
        IEmployee Employee { get; }
        IUserInfo UserInfo { get; }
        Result GetAccPath(int accessId, ref string path);
        void GetAccessId(string[] path, ref Result accessId);
        IDataProvider GetProvider();
        bool HasAccess(params string[] path);
        bool HaveAccRight(string path, string path2);
    }

    /// <summary>
    /// The user that Web.config names (appSettings CurrentUser; the WELRIRIX_USER environment
    /// variable overrides it), with the access paths stored for it in ACCESSRIGHT.
    /// </summary>
    public class AccessUser : IAccessUser, IUserInfo
    {
        private readonly string m_userId;
        private IEmployee m_employee;

        public AccessUser(string userId) { m_userId = userId; }

        /// <summary>The user of this process, one instance a request.</summary>
        public static AccessUser Current
        {
            get
            {
                AccessUser user = HttpContext.Current == null ? null : HttpContext.Current.Items["__wx_user"] as AccessUser;
                if (user != null) return user;
                string id = Environment.GetEnvironmentVariable("WELRIRIX_USER");
                if (string.IsNullOrEmpty(id)) id = ConfigurationManager.AppSettings["CurrentUser"];
                user = new AccessUser(id);
                if (HttpContext.Current != null) HttpContext.Current.Items["__wx_user"] = user;
                return user;
            }
        }

        public string UserId { get { return m_userId; } }

        public IEmployee Employee
        {
            get
            {
                if (m_employee == null)
                {
                    object emp = Db.Scalar("SELECT EMPLOYEEID FROM USERS WHERE USERID = @p0", m_userId);
                    Employee e = new Employee();
                    e.EmployeeID = Converter.CastToString(emp);
                    if (e.EmployeeID.Length > 0) e.LoadByKey();
                    m_employee = e;
                }
                return m_employee;
            }
        }

        public IUserInfo UserInfo { get { return this; } }
        public IDataProvider UsersDefaultProvider { get { return DataProvider.Default; } }
        public IDataProvider GetProvider() { return DataProvider.Default; }

        /// <summary>True when a path stored for the user is the asked path or leads to it.</summary>
        public bool HasAccess(params string[] path)
        {
            string asked = string.Join("/", path).TrimEnd('/');
            foreach (DataRow r in Db.Select("SELECT ACCPATH FROM ACCESSRIGHT WHERE USERID = @p0", m_userId).Rows)
            {
                string granted = ((string)r[0]).TrimEnd('/');
                if (string.Equals(asked, granted, StringComparison.OrdinalIgnoreCase)
                    || asked.StartsWith(granted + "/", StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>True when the user has the rights of both paths (by licence type, and by status).</summary>
        public bool HaveAccRight(string path, string path2)
        {
            return HasAccess(path) && HasAccess(path2);
        }

        /// <summary>The path of an access item (ACCESSITEM), or NoDataFound.</summary>
        public Result GetAccPath(int accessId, ref string path)
        {
            object p = Db.Scalar("SELECT ACCPATH FROM ACCESSITEM WHERE ACCESSID = @p0", accessId);
            if (p == null) return new Result(5, ResultSeverity.Error, "No access item " + accessId);
            path = (string)p;
            return Result.Success;
        }

        /// <summary>The access id of the item at that path, handed back as the Code of a result.</summary>
        public void GetAccessId(string[] path, ref Result accessId)
        {
            object id = Db.Scalar("SELECT ACCESSID FROM ACCESSITEM WHERE ACCPATH = @p0", string.Join("/", path));
            accessId = id == null ? new Result(5, ResultSeverity.Error, "No access item " + string.Join("/", path)) : new Result(Convert.ToInt64(id), ResultSeverity.Success, "");
        }
    }
}

namespace Welririx.Resources
{
    /// <summary>An employee.</summary>
    public interface IEmployee
    {
        string EmployeeID { get; set; }
        bool IsInspector { get; }
        Result Clear();
    }

    /// <summary>An employee row (EMPLOYEE).</summary>
    public class Employee : Component, IEmployee
    {
        public string EmployeeID { get; set; }
        public string Name { get; set; }

        /// <summary>Whether the employee that EmployeeID names is an inspector.</summary>
        public bool IsInspector
        {
            get { return Converter.CastToInt(Db.Scalar("SELECT ISINSPECTOR FROM EMPLOYEE WHERE EMPLOYEEID = @p0", EmployeeID ?? "")) == 1; }
        }
    }
}
