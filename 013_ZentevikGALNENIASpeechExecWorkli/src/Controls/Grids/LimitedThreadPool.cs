using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Grids
{
    /// <summary>
    /// Runs queued work items on at most a fixed number of background threads. Waiting items run
    /// highest priority first (then in queue order); an item can be moved to the top while it waits.
    /// </summary>
    internal class LimitedThreadPool
    {
        private class WorkItem
        {
            public Action<object> Callback;
            public object State;
            public int Priority;
            public long Order;
        }

        private readonly object m_lock = new object();
        private readonly List<WorkItem> m_waiting = new List<WorkItem>();
        private readonly int m_maxThreads;
        private int m_running;
        private long m_order;

        public LimitedThreadPool(int maxThreads)
        {
            m_maxThreads = maxThreads;
        }

        public void QueueUserWorkItem(Action<object> callback, object state, int priority)
        {
            lock (m_lock)
            {
                m_waiting.Add(new WorkItem { Callback = callback, State = state, Priority = priority, Order = m_order++ });
                startThreadsIfPossible();
            }
        }

        /// <summary>Gives the waiting item of the node's folder (state = node key) the top priority.</summary>
        public void SetUserWorkItemToTop(FolderNodeBase node)
        {
            lock (m_lock)
            {
                WorkItem item = m_waiting.FirstOrDefault(w => Equals(w.State, node.Key));
                if (item != null)
                {
                    item.Priority = m_waiting.Max(w => w.Priority) + 1;
                    item.Order = -1;
                }
            }
        }

        private void startThreadsIfPossible()
        {
            while (m_running < m_maxThreads && m_waiting.Count > 0)
            {
                m_running++;
                new Thread(work) { IsBackground = true, Name = "LimitedThreadPool" }.Start();
            }
        }

        private void work()
        {
            while (true)
            {
                WorkItem item;
                lock (m_lock)
                {
                    item = m_waiting.OrderByDescending(w => w.Priority).ThenBy(w => w.Order).FirstOrDefault();
                    if (item == null)
                    {
                        m_running--;
                        return;
                    }
                    m_waiting.Remove(item);
                }
                item.Callback(item.State);
            }
        }
    }
}
