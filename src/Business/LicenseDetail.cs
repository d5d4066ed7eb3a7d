using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>A kind of detail that a licence may have, with the access item of its rights.</summary>
    public interface ILicenseDetailType : IComponent
    {
        int LicenseDetailTypeKey { get; set; }
        string Description { get; }
        IAccessItem AccessItem { get; }
    }

    /// <summary>A detail of a trade licence.</summary>
    public interface ILicenseDetail : IComponent
    {
        int LicenseDetailKey { get; set; }
        ILicenseDetailType LicenseDetailType { get; }
        ITradeLicense TradeLicense { get; }
        Result AddLicenseDetail();
    }

    /// <summary>The details of one licence.</summary>
    public interface ILicenseDetailCollection : IComponent, IEnumerable
    {
        void Add(ILicenseDetail d);
    }

    /// <summary>The milestone of a licence's process.</summary>
    public interface IProcessState
    {
        int ProcessStateKey { get; }
    }

    #endregion

    #region Components

    /// <summary>A kind of licence detail (TRADELICDTLTYPE).</summary>
    public class LicenseDetailType : Component, ILicenseDetailType
    {
        public int LicenseDetailTypeKey { get; set; }
        public string Description { get; set; }
        public ILicenseType LicenseType { get; set; }
        public IAccessItem AccessItem { get; set; }
    }

    /// <summary>A detail of a licence (APTRADELICDTL).</summary>
    public class LicenseDetail : Component, ILicenseDetail
    {
        public int LicenseDetailKey { get; set; }
        public string DetailValue { get; set; }
        public ITradeLicense TradeLicense { get; set; }
        public ILicenseDetailType LicenseDetailType { get; set; }

        /// <summary>Saves a new detail.</summary>
        public Result AddLicenseDetail()
        {
            LicenseDetailKey = 0;
            return Update();
        }
    }

    /// <summary>
    /// The rows of one licence in a child table, linked by the common ID (such as
    /// "LicenseDetail.TradeLicense"); Load reads them.
    /// </summary>
    public class LicenseItemCollection<T> : ComponentCollection<T>, IComponent where T : class
    {
        private readonly TradeLicense m_owner;
        private readonly string m_link;

        public LicenseItemCollection(TradeLicense owner, string link)
        {
            m_owner = owner;
            m_link = link;
        }

        /// <summary>Reads the rows of the owner's licence.</summary>
        public new Result Load()
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", m_link, ComparisonOperator.Equal, m_owner.TradeLicenseKey));
            Result result = Load(ops);
            return result.IsNoDataFound ? Result.Success : result;
        }
    }

    /// <summary>The details of one licence.</summary>
    public class LicenseDetailCollection : LicenseItemCollection<ILicenseDetail>, ILicenseDetailCollection
    {
        public LicenseDetailCollection(TradeLicense owner) : base(owner, "LicenseDetail.TradeLicense") { }
    }

    /// <summary>The inspections of one licence.</summary>
    public class LicenseInspectionCollection : LicenseItemCollection<IInspection>
    {
        public LicenseInspectionCollection(TradeLicense owner) : base(owner, "Inspection.TradeLicense") { }
    }

    /// <summary>A milestone of a licence's process (PROCESSSTATE); a licence at none has key 0.</summary>
    public class ProcessState : Component, IProcessState
    {
        public int ProcessStateKey { get; set; }
    }

    #endregion
}
