using System.Threading.Tasks;

namespace Zentevik.GALNENIA.SpeechExec.Core.Threading
{
    /// <summary>Extensions of tasks.</summary>
    public static class TaskExtensions
    {
        /// <summary>Observes the task's exception when it fails, so that the failure is not rethrown when the task is collected.</summary>
        public static Task IgnoreExceptions(this Task task)
        {
            task.ContinueWith(t => { var ignored = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }
    }
}
