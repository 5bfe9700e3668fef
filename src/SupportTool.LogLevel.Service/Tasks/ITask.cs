/*
 * Contract for the work that OnStart queues on the thread pool and waits on.
 */
using System.Threading;

namespace SupportTool.LogLevel.Service.Tasks
{
    internal interface ITask
    {
        void ExecuteTask();
        void SetDoneEvent(ManualResetEvent doneEvent);
        void ThreadPoolCallback(object threadContext);
    }
}
