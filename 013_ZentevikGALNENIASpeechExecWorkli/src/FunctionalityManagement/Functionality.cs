/*
 * Functionality holds one operation: its ID, its handler stored as an untyped object, and state
 * flags. CanEnable and SingleExecute are fixed at construction, and CanEnable decides whether
 * Enabled can ever change from its initial false. BeingExecuted is read and written under a
 * private lock so it can be shared across threads.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    /// <summary>
    /// Class describing a functionality or an operation. Further described by its enabled state and the functionality handler
    /// </summary>
    internal class Functionality
    {
        private FunctionalityID m_ID = null;
        private bool m_bSingleExecute = true;
        private bool m_bEnabled = false;
        private bool m_bCanEnable = true;        
        private bool m_bBeingExecuted = false;
        private System.Object m_lockObj = new System.Object();
        private object m_delFuncHandler = null;

        /// <summary>
        /// The short form defaults SingleExecute to true.
        /// </summary>
        internal Functionality(FunctionalityID funcID, bool bCanEnable) : this (funcID, bCanEnable, true) { }

        internal Functionality(FunctionalityID funcID, bool bCanEnable, bool bSingleExecute)
        {
            m_ID = funcID;
            m_bCanEnable = bCanEnable;
            m_bSingleExecute = bSingleExecute;
        }

        internal FunctionalityID FuncID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// With CanEnable false, writes are silently ignored and Enabled stays false.
        /// </summary>
        internal bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (CanEnable)
                {
                    this.m_bEnabled = value;
                }
            }
        }

        internal bool CanEnable
        {
            get { return m_bCanEnable; }
        }

        internal bool SingleExecute
        {
            get { return m_bSingleExecute; }
        }

        /// <summary>
        /// Each get and each set takes the lock on its own; a caller's read followed by a write is
        /// two separate locked steps.
        /// </summary>
        internal bool BeingExecuted
        {
            get { lock (m_lockObj) { return m_bBeingExecuted; } }
            set { lock (m_lockObj) { m_bBeingExecuted = value; } }
        }

        /// <summary>
        /// Stored as object so different delegate types fit; users must cast it back to the type
        /// given when it was added.
        /// </summary>
        internal object FunctionalityExecutorHandler
        {
            get { return m_delFuncHandler; }
            set { m_delFuncHandler = value; }
        }
    }

}   // Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
