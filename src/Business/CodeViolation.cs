using System;
using Welririx.Core.Business;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>A code that an inspection may find violated.</summary>
    public interface ICodeViolation : IComponent
    {
        string Code { get; set; }
        string Description { get; set; }
        string CodeText { get; set; }
    }

    /// <summary>A status of a violation found by an inspection (open, corrected, ...).</summary>
    public interface ICodeViolationStatus : IComponent
    {
        string Code { get; set; }
    }

    #endregion

    /// <summary>A type (group) of code violations, for one inspection type (CODEVIOLTYPE).</summary>
    public class CodeViolationType : Component
    {
        #region Properties

        public int CodeViolationTypeKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public IInspectionType InspectionType { get; set; }

        #endregion
    }

    /// <summary>A code that an inspection may find violated (CODEVIOL).</summary>
    public class CodeViolation : Component, ICodeViolation
    {
        #region Properties

        public int CodeViolationKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string CodeText { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public CodeViolationType ViolationType { get; set; }

        #endregion
    }

    /// <summary>A status of a violation found by an inspection (CVSTATUS); its key is the code.</summary>
    public class CodeViolationStatus : Component, ICodeViolationStatus
    {
        #region Properties

        public string Code { get; set; }
        public string Description { get; set; }

        #endregion
    }
}
