using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>An entry of an inspection's log: a span of time spent on it.</summary>
    public interface ILog : IComponent
    {
        int LogKey { get; set; }
        IInspection Inspection { get; }
        ITradeLicense TradeLicense { get; }
        Result AddLog();
        Result UpdateLog();
        Result Clear();
        Result Delete();
    }

    /// <summary>The log entries of one inspection.</summary>
    public interface ILogCollection : IComponent, IEnumerable
    {
        /// <summary>Names the inspection whose entries these are.</summary>
        int Inspection { set; }
    }

    #endregion

    /// <summary>An entry of an inspection's log (APTRADEINSPLOG).</summary>
    public class Log : Component, ILog
    {
        #region Properties

        public int LogKey { get; set; }
        public IInspection Inspection { get; set; }
        public ITradeLicense TradeLicense { get; set; }
        public string LogType { get; set; }
        public DateTime FromDateTime { get; set; }
        public DateTime ToDateTime { get; set; }
        public decimal TotalTime { get; set; }
        public IEmployee StartedBy { get; set; }
        public IEmployee StoppedBy { get; set; }
        public string Comments { get; set; }

        #endregion

        #region Methods

        /// <summary>Saves a new entry.</summary>
        public Result AddLog()
        {
            LogKey = 0;
            return Update();
        }

        /// <summary>Saves the changes of an entry.</summary>
        public Result UpdateLog()
        {
            return LogKey > 1 ? Update() : Result.NoDataFound;
        }

        #endregion
    }

    /// <summary>
    /// The rows of one inspection in a child table: setting Inspection names the inspection, and so
    /// the key of the inspection that owns the collection. The rows are read when the collection is
    /// first used after the inspection was read, or by Load.
    /// </summary>
    public class InspectionItemCollection<T> : ComponentCollection<T>, IComponent, IEnumerable where T : class
    {
        private readonly Inspection m_owner;
        private readonly string m_link;
        private bool m_loaded;

        /// <summary>The collection of the owner's rows, linked by the common ID (such as "Log.Inspection"); with no owner it holds only what is added.</summary>
        public InspectionItemCollection(Inspection owner, string link)
        {
            m_owner = owner;
            m_link = link;
        }

        public int Inspection { set { m_owner.InspectionKey = value; } }

        public new int Count { get { Ensure(); return base.Count; } }

        public new IEnumerator GetEnumerator()
        {
            Ensure();
            return base.GetEnumerator();
        }

        /// <summary>Has the rows read again when the collection is next used.</summary>
        internal void Reset() { m_loaded = false; }

        private void Ensure()
        {
            if (!m_loaded && m_owner != null && m_owner.InspectionKey > 1) Load();
        }

        /// <summary>Reads the rows of the owner's inspection.</summary>
        public new Result Load()
        {
            m_loaded = true;
            if (m_owner == null) return Result.Success;
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", m_link, ComparisonOperator.Equal, m_owner.InspectionKey));
            Result result = Load(ops);
            return result.Severity == ResultSeverity.NoDataFound ? Result.Success : result;
        }

        /// <summary>Adds an item to the collection (it is saved by its own Update).</summary>
        public Result Add(IComponent item)
        {
            Ensure();
            Add((T)item);
            return Result.Success;
        }

        public new Result Clear()
        {
            m_loaded = true;
            base.Clear();
            return Result.Success;
        }
    }

    /// <summary>The log entries of one inspection.</summary>
    public class LogCollection : InspectionItemCollection<ILog>, ILogCollection
    {
        public LogCollection(Inspection owner) : base(owner, "Log.Inspection") { }
    }
}
