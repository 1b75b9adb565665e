/*
 * Runs a caller's action again when it throws an exception that
 * DirectoryHelper.isRetryableException accepts, waiting briefly between attempts. All DoOperation
 * overloads use the same loop and differ only in how many arguments they pass on. Each call keeps
 * its own retry counter, and HandleException either returns to allow another attempt or rethrows.
 * The calling thread is blocked while it waits.
 */
namespace SpExec.WebDrive.LocalCache
{
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using System;
    using System.Threading;

    public static class RetryableOperation
    {
        /// <summary>
        /// The count covers retries only, so an action gets at most 21 attempts in total: the first
        /// one plus 20 retries.
        /// </summary>
        public const int MaximumRetryCount = 20;

        /// <summary>
        /// The wait in milliseconds for Thread.Sleep, so 20 retries add roughly one second of
        /// waiting.
        /// </summary>
        public const int RetryInterval = 50;

        /// <summary>
        /// Returning normally tells the caller's loop to run the action again. An exception that
        /// cannot be retried is thrown again at once, without any wait or count.
        /// </summary>
        private static void HandleException(Exception ex, ref int retryCount)
        {
            if (!DirectoryHelper.isRetryableException(ex))
            {
                throw ex;
            }

            // The counter is incremented before the wait. When it has already reached 20, the
            // check fails and the last exception reaches the caller.
            if (retryCount < MaximumRetryCount)
            {
                retryCount++;
                Thread.Sleep(RetryInterval);

                return;
            }

            throw ex;
        }

        public static void DoOperation(Action action)
        {
            // Starts at zero for every call, so retries from one operation never reduce those of
            // another.
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action();
                    // The loop ends only here after the action succeeds. Otherwise it ends when
                    // HandleException throws.
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }

        public static void DoOperation<T>(Action<T> action, T arg)
        {
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action(arg);
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }

        public static void DoOperation<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action(arg1, arg2);
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }

        public static void DoOperation<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action(arg1, arg2, arg3);
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }

        public static void DoOperation<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action(arg1, arg2, arg3, arg4);
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }

        public static void DoOperation<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            int retryCount = 0;

            while (true)
            {
                try
                {
                    action(arg1, arg2, arg3, arg4, arg5);
                    break;
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref retryCount);
                }
            }
        }
    }
}
