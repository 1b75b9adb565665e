using System;
using System.Windows.Forms;
using System.Timers;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.DPMPathWatcher
{
    /// <summary>
    /// This class is used to implement the functionality for testing the accessibility of a directory. This information can be used for
    /// various purposes. It is a singleton class whose methods can be used in the following sequence.
    /// I. Get the instance using the I property.
    /// II. Call Initialize method.
    /// III. Set the directory path to the DPMPath property.
    /// IV. Start the accessibility test using Start method.
    /// V. When not required, stop the accessibility test using the Stop method.
    /// VI. De-initialize the accessibility test using Deinitialize method.
    /// </summary>
    public class DPMPathWatcher
    {
        private const int CHECK_INTERVAL = 1000;  // path check is done once in every 1 second

        private static DPMPathWatcher m_Instance;    // singleton instance

        private System.Timers.Timer m_timer;         // timer object to check the accessibility of the directory specified in this class
        private bool m_bPreviousCheck;               // true if directory specified has previously been found accessible 
        private bool m_bPathIsAccessible;            // true if directory specified is accessible, false otherwise
        private Form m_syncObj;                      // form that respond to events generated
        private string m_sDPMPath = "";              // path to be checked for accessibility

        // synchronization
        private Object m_syncDPMPath = new Object();
        private Object m_syncPreviousCheck = new Object();
        private Object m_syncPathIsAccessible = new Object();

        /// <summary>
        /// Default Constructor.
        /// </summary>
        private DPMPathWatcher()
        {
                Trace.LogEnter("DPMPathWatcher", "DPMPathWatcher");
        }

        /// <summary>
        /// This constructor is static and is used for constructing the Singleton instance used by this class.
        /// </summary>
        static DPMPathWatcher()
        {
            m_Instance = new DPMPathWatcher();
        }

        /// <summary>
        /// Initializes this class. Typically, this method should be called straightaway after the creation of instance of this class.
        /// </summary>
        /// <param name="sDPMPath">Path to be tested for accessibility.</param>
        /// <param name="syncObj">Form to which events will be raised</param>
        public void Initialize(string sDPMPath, Form syncObj)
        {
            Trace.LogEnter("DPMPathWatcher", "Initialize", "{0}", sDPMPath);

            m_sDPMPath = sDPMPath.ToLower();
            m_syncObj = syncObj;

            InitializeTimer();
        }

        /// <summary>
        /// Deinitializes this class.
        /// </summary>
        public void Deinitialize()
        {
            Trace.LogEnter("DPMPathWatcher", "Deinitialize");

            // deinitialize only if this class is already initialized
            if (m_Instance == null)
            {
                return;
            }

            DeinitializeTimer();

            try
            {
                m_Instance = null;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts the test of accessibility of the directory path.
        /// </summary>
        public void Start()
        {
            Trace.LogEnter("DPMPathWatcher", "Start");

            try
            {
                m_timer.Stop();
                m_timer.Interval = CHECK_INTERVAL;
                m_timer.Start();
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }


        /// <summary>
        /// Stops the test of accessibility of the directory path.
        /// </summary>
        public void Stop()
        {
            Trace.LogEnter("DPMPathWatcher", "Stop");

            try
            {
                m_timer.Stop();
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static DPMPathWatcher I
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Path to be tested for accessibility.
        /// </summary>
        public string DPMPath
       {
           get
           {
               lock (m_syncDPMPath)
               {
                   return m_sDPMPath;
               }
           }
           set
           {
               string spath = value.ToLower();

               lock (m_syncDPMPath)
               {
                   if (DPMPath != spath)
                   {
                       m_sDPMPath = spath;
                       PreviousCheck = false;
                       PathIsAccessible = false;
                   }
               }
           }
       }

        /// <summary>
        /// Path was accessible in the previous check.
        /// </summary>
        private bool PreviousCheck
        {
            get
            {
                lock (m_syncPreviousCheck)
                {
                    return m_bPreviousCheck;
                }
            }
            set
            {
                lock (m_syncPreviousCheck)
                {
                    m_bPreviousCheck = value;
                }
            }
        }

        /// <summary>
        /// Path is accessible based on the latest check.
        /// </summary>
        private bool PathIsAccessible
        {
            get
            {
                return m_bPathIsAccessible;
            }
            set
            {
                lock (m_syncPathIsAccessible)
                {
                    m_bPathIsAccessible = value;
                }
            }
        }

        /// <summary>
        /// Intializes the timer.
        /// </summary>
        private void InitializeTimer()
        {
            Trace.LogEnter("DPMPathWatcher", "InitializeTimer");

            try
            {
                m_timer = new System.Timers.Timer();
                m_timer.Elapsed += new ElapsedEventHandler(OnTimerElapsed);
                m_timer.SynchronizingObject = m_syncObj;

            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        /// <summary>
        /// Deinitializes the timer.
        /// </summary>
        private void DeinitializeTimer()
        {
            Trace.LogEnter("DPMPathWatcher", "DeinitializeTimer");

            try
            {
                m_timer.Elapsed -= new ElapsedEventHandler(OnTimerElapsed);
            }
            catch
            {
            }
            
            try
            {
                m_timer.Dispose();
                m_timer = null;
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        /// <summary>
        /// Timer event handler to check directory in the background.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event.</param>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Trace.LogEnter("DPMPathWatcher", "OnTimerElapsed");

            Stop();

            VoidDelegate dlg = new VoidDelegate(CheckPath);
            dlg.BeginInvoke(PathCheckedCallback, dlg);
        }

        /// <summary>
        /// Checks whether the directory path is accessible.
        /// </summary>
        private void CheckPath()
        {
            Trace.LogEnter("DPMPathWatcher", "CheckPath");

            string sPath = DPMPath;
            bool bAccessible = DirectoryHelper.isPathAccessible(sPath);

            lock (m_syncDPMPath)
            {
                // the result only applies to the path that is still current
                if (sPath != m_sDPMPath)
                {
                    return;
                }

                if (bAccessible)
                {
                    if (PreviousCheck == false)
                    {
                        PathIsAccessible = true;
                        PreviousCheck = true;
                    }
                }
                else
                {
                    PreviousCheck = false;
                }
            }
        }

        /// <summary>
        /// Callback event of the background check.
        /// </summary>
        /// <param name="result">Result of the background check.</param>
        private void PathCheckedCallback(IAsyncResult result)
        {
            Trace.LogEnter("DPMPathWatcher", "PathCheckedCallback");

            try
            {
                VoidDelegate dlg = (VoidDelegate)result.AsyncState;
                dlg.EndInvoke(result);

                if (m_syncObj.InvokeRequired)
                {
                    m_syncObj.Invoke(new VoidDelegate(PathChecked));
                }
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        /// <summary>
        /// This event is triggered once the directory path is found to be accessible again after it was not.
        /// </summary>
        public event VoidDelegate ManualPathAvailableEvent;

        /// <summary>
        /// Response to the background check.
        /// </summary>
        private void PathChecked()
        {
            Trace.LogEnter("DPMPathWatcher", "PathChecked");

            // Path is Accessible
            if (PathIsAccessible)
            {
                if (ManualPathAvailableEvent != null)
                {
                    ManualPathAvailableEvent();
                }

                // Reset flag
                PathIsAccessible = false;
            }

            // restart timer
            Start();
        }
    }
}
