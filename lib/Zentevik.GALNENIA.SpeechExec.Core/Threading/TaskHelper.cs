/*
 * Wraps the Task Parallel Library calls that create, continue and start tasks in virtual methods,
 * which a derived class can override. CreateNewTask returns a task that does not run until
 * StartTask starts it. Continuations are attached with the caller's options.
 */
using System;
using System.Threading.Tasks;

namespace Zentevik.GALNENIA.SpeechExec.Core.Threading
{
    /// <summary>Creates, chains and starts tasks.</summary>
    public class TaskHelper
    {
        public virtual Task<T> CreateNewTask<T>(Func<T> function)
        {
            return new Task<T>(function);
        }

        public virtual Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuation, TaskContinuationOptions options)
        {
            return task.ContinueWith(continuation, options);
        }

        public virtual Task<TResult> ContinueWith<T, TResult>(Task<T> task, Func<Task<T>, TResult> continuation, TaskContinuationOptions options)
        {
            return task.ContinueWith(continuation, options);
        }

        public virtual void StartTask(Task task)
        {
            task.Start();
        }
    }
}
