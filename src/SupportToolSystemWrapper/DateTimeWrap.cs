using System;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    /// <summary>
    /// Wraps DateTime so that time can be substituted. The wrapped value never changes; each
    /// operation returns a new wrapper.
    /// </summary>
    public class DateTimeWrap : IDateTime
    {
        public DateTimeWrap() : this(DateTime.Now)
        {
        }

        public DateTimeWrap(DateTime dateTime)
        {
            DateTimeInstance = dateTime;
        }

        public DateTime DateTimeInstance { get; }
        /// <summary>
        /// Ignores the wrapped value and always reads the clock.
        /// </summary>
        public IDateTime Now => new DateTimeWrap(DateTime.Now);
        public IDateTime Add(TimeSpan value) => new DateTimeWrap(DateTimeInstance.Add(value));
        public TimeSpan Subtract(DateTime value) => DateTimeInstance.Subtract(value);
        /// <summary>
        /// value must not be null, since its DateTimeInstance is read directly.
        /// </summary>
        public int CompareTo(IDateTime value) => DateTimeInstance.CompareTo(value.DateTimeInstance);
    }
}
