using System;

namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps a System.DateTime value; Now gives the current local time.
    /// </summary>
    public interface IDateTime
    {
        IDateTime Now { get; }
        DateTime DateTimeInstance { get; }
        IDateTime Add(TimeSpan value);
        TimeSpan Subtract(DateTime value);
        int CompareTo(IDateTime value);
    }
}
