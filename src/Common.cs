namespace Welririx.CDR.Common
{
    /// <summary>An applet that fills the host's inspection calendar.</summary>
    public interface ICalendarPopulator
    {
    }

    /// <summary>An applet that fills a to-do list on the host's start page.</summary>
    public interface IToDoList
    {
    }
}
