// Stand-in for the host's helper library (SupportTool.Helper): the base class of the diagnosis
// plug-ins that the host loads, calls and listens to.
using System;

namespace SupportTool.Helper.CommonSelfDiagnosis
{
    public abstract class AbstractDiagnosis
    {
        public event EventHandler<StatusEventArgs> OnStatus;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<ResultEventArgs> OnResult;
        public event EventHandler OnFinished;

        public abstract bool NeedInputArgs();

        public abstract bool CheckInputArgs(string inputArgs);

        /// <summary>
        /// Null when the diagnosis may start, else what blocks it.
        /// </summary>
        public abstract ErrorEventArgs TestPrecondition();

        public abstract void StartDiagnosis(string reportPath, string inputArgs);

        public abstract void StopDiagnosis();

        protected void FireOnStatus(StatusEventArgs args) => OnStatus?.Invoke(this, args);

        protected void FireOnError(ErrorEventArgs args) => OnError?.Invoke(this, args);

        protected void FireOnResult(ResultEventArgs args) => OnResult?.Invoke(this, args);

        protected void FireOnFinished() => OnFinished?.Invoke(this, EventArgs.Empty);
    }
}
