using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every inspection detail type has.</summary>
    public interface IInspectionDetailTypeBase
    {
        IInspectionTypeBase InspectionType { get; }
    }

    /// <summary>A kind of detail that an inspection may have, with the access item of its rights.</summary>
    public interface IInspectionDetailType : IInspectionDetailTypeBase, IComponent
    {
        int InspectionDetailTypeKey { get; set; }
        string Description { get; }
        IAccessItem AccessItem { get; }
    }

    /// <summary>A detail of an inspection.</summary>
    public interface IInspectionDetail : IComponent
    {
        int InspectionDetailKey { get; set; }
        IInspection Inspection { get; }
        IInspectionDetailType InspectionDetailType { get; }
        Result Add();
    }

    /// <summary>The details of one inspection.</summary>
    public interface IInspectionDetailCollection : IComponent, IEnumerable
    {
        void Add(IInspectionDetail d);
    }

    /// <summary>The change log of one inspection detail.</summary>
    public interface IInspectionDetailLogCollection : IComponent
    {
        /// <summary>Names the detail whose log this is.</summary>
        int InspectionDetail { set; }
    }

    #endregion

    #region Components

    /// <summary>An item whose rights are granted by its path (ACCESSITEM).</summary>
    public class AccessItem : Component, IAccessItem
    {
        public int AccessId { get; set; }
        public string AccessPath { get; set; }
    }

    /// <summary>A kind of inspection detail (APTRADEINSPDTLTYPE).</summary>
    public class InspectionDetailType : Component, IInspectionDetailType
    {
        public int InspectionDetailTypeKey { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public string PagePath { get; set; }
        public string ClassName { get; set; }
        public IInspectionType InspectionType { get; set; }
        IInspectionTypeBase IInspectionDetailTypeBase.InspectionType { get { return InspectionType; } }
        public Welririx.Core.ExpressionFormula.IFormula AddOnConditionFormula { get; set; }
        public IAccessItem AccessItem { get; set; }
    }

    /// <summary>A detail of an inspection (APTRADEINSPDTL).</summary>
    public class InspectionDetail : Component, IInspectionDetail
    {
        public int InspectionDetailKey { get; set; }
        public string DetailValue { get; set; }
        public IInspection Inspection { get; set; }
        public IInspectionDetailType InspectionDetailType { get; set; }

        /// <summary>Saves a new detail.</summary>
        public Result Add()
        {
            InspectionDetailKey = 0;
            return Update();
        }
    }

    /// <summary>The details of one inspection.</summary>
    public class InspectionDetailCollection : InspectionItemCollection<IInspectionDetail>, IInspectionDetailCollection
    {
        public InspectionDetailCollection(Inspection owner) : base(owner, "InspectionDetail.Inspection") { }
    }

    /// <summary>A file attached to an inspection (APTRADEINSPATTACH).</summary>
    public class InspectionAttachment : Component
    {
        public int AttachmentKey { get; set; }
        public int InspectionKey { get; set; }
        public string FileName { get; set; }
        public string Description { get; set; }
    }

    /// <summary>An entry of an inspection detail's change log (APTRADEINSPDTLLOG).</summary>
    public class InspectionDetailLog : Component
    {
        public int InspectionDetailLogKey { get; set; }
        public int InspectionDetailKey { get; set; }
        public DateTime LogDateTime { get; set; }
        public string ChangedBy { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The change log of one inspection detail.</summary>
    public class InspectionDetailLogCollection : ComponentCollection<InspectionDetailLog>, IInspectionDetailLogCollection, IComponent
    {
        private int m_detail;

        public int InspectionDetail { set { m_detail = value; } }

        /// <summary>Reads the entries of the detail.</summary>
        public new Result Load()
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionDetailLog.InspectionDetailKey", ComparisonOperator.Equal, m_detail));
            Result result = Load(ops);
            return result.IsNoDataFound ? Result.Success : result;
        }
    }

    #endregion
}
