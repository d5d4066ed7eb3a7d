using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every inspection has.</summary>
    public interface IInspectionBase
    {
        int InspectionKey { get; set; }
    }

    /// <summary>An inspection of a trade licence.</summary>
    public interface IInspection : IInspectionBase, IComponent
    {
        ITradeLicense TradeLicense { get; set; }
        IInspectionType InspectionType { get; set; }
        IInspectionResult InspectionResult { get; set; }
        IEmployee AssignedTo { get; set; }
        IEmployee InspectedBy { get; set; }
        IEmployee ResultBy { get; set; }
        IEmployee ScheduledBy { get; set; }
        string Comments { get; set; }
        string InspectionStatus { get; set; }
        string TimePreference { get; set; }
        decimal InspectionHours { get; set; }
        int OdometerStart { get; set; }
        int OdometerStop { get; set; }
        int SameTripInspection { get; set; }
        bool IsAssigned { get; set; }
        DateTime ScheduledDateTime { get; set; }
        DateTime StartDateTime { get; set; }
        DateTime CompletedDateTime { get; set; }
        DateTime ResultDateTime { get; set; }
        DateTime LastModifiedDateTime { get; set; }
        Result Clear();
        Result Update();
    }

    #endregion

    /// <summary>
    /// An inspection of a trade licence (APTRADEINSP); an inspection with no result recorded has a
    /// blank result code.
    /// </summary>
    public class Inspection : Component, IInspection
    {
        #region Properties

        public int InspectionKey { get; set; }
        public ITradeLicense TradeLicense { get; set; }
        public IInspectionType InspectionType { get; set; }
        public IInspectionResult InspectionResult { get; set; }
        public IEmployee AssignedTo { get; set; }
        public IEmployee InspectedBy { get; set; }
        public IEmployee ResultBy { get; set; }
        public IEmployee ScheduledBy { get; set; }
        public string Location { get; set; }
        public string Priority { get; set; }
        public string Comments { get; set; }
        public string InspectionStatus { get; set; }
        public string TimePreference { get; set; }
        public string MobileEmployee { get; set; }
        public decimal InspectionHours { get; set; }
        public int OdometerStart { get; set; }
        public int OdometerStop { get; set; }
        public int SameTripInspection { get; set; }
        public bool IsAssigned { get; set; }
        public DateTime CallDateTime { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime CompletedDateTime { get; set; }
        public DateTime ResultDateTime { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
        public DateTime MobileDateTime { get; set; }

        #endregion
    }
}
