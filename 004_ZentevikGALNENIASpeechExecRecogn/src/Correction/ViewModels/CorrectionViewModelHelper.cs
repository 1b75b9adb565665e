/*
 * Helps a correction view model drive a WinForms autosave timer and save a CorrectionControl. Save
 * stops the timer and writes only text that is modified and not read-only, showing a saving
 * message in the status bar while it does so. It then restarts the timer in a finally block,
 * whatever the outcome. The methods are virtual, so they can be overridden.
 */
#region Using Directives

using System;

using Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;

using WinForms = System.Windows.Forms;

#endregion // Using Directives

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels
{
    /// <summary>
    /// Correction Step ViewModel Helper class
    /// </summary>
    public class CorrectionViewModelHelper
    {
        #region Public Methods

        /// <summary>
        /// Start AutoSave Timer
        /// </summary>
        /// <param name="autoSaveTimer">Timer</param>
        /// <param name="isAutoSaveEnabled">Autosave flag</param>
        public virtual void AutoSaveTimer_Start(WinForms.Timer autoSaveTimer, bool isAutoSaveEnabled)
        {
            Trace.LogEnter("CorrectionViewModelHelper", "AutoSaveTimer_Start", "{0}", new object[] { isAutoSaveEnabled });

            // With autosave disabled the timer is neither stopped nor started.
            if (!isAutoSaveEnabled)
            {
                return;
            }

            // Stopping and then starting makes the autosave interval count again from now.
            AutoSaveTimer_Stop(autoSaveTimer);
            autoSaveTimer.Start();
        }

        /// <summary>
        /// Stop AutoSave Timer
        /// </summary>
        /// <param name="autoSaveTimer">Timer</param>
        public virtual void AutoSaveTimer_Stop(WinForms.Timer autoSaveTimer)
        {
            Trace.LogEnter("CorrectionViewModelHelper", "AutoSaveTimer_Stop");

            // Only a running timer is stopped.
            if (autoSaveTimer.Enabled)
            {
                autoSaveTimer.Stop();
            }
        }

        public virtual void Save(CorrectionControl correctionControl, WinForms.Timer autoSaveTimer, bool isAutoSaveEnabled)
        {
            Trace.LogEnter("CorrectionViewModelHelper", "Save", "{0}", new object[] { isAutoSaveEnabled });

            // The timer stays stopped during the save and is restarted in the finally block, so
            // the next autosave interval counts from the end of this save, even when the save
            // throws.
            AutoSaveTimer_Stop(autoSaveTimer);
            try
            {
                if (correctionControl != null && correctionControl.IsRTFModified && !correctionControl.IsRTFReadOnly)
                {
                    string initialSbText = null;
                    // Status bar failures are swallowed so they cannot block the save itself.
                    try
                    {
                        initialSbText = correctionControl.GetStatusbarText();
                        correctionControl.SetStatusbarText(SRUIStrings.TEXT_SAVING);
                    }
                    catch
                    {
                        // Do nothing
                    }

                    // The save error is held rather than thrown at once, so the status bar is
                    // restored before it propagates.
                    Exception saveException = null;
                    try
                    {
                        correctionControl.Save();
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                        saveException = ex;
                    }

                    try
                    {
                        // If the status bar text is still on saving, restore the initial one
                        if (correctionControl.GetStatusbarText() == SRUIStrings.TEXT_SAVING)
                        {
                            correctionControl.SetStatusbarText(initialSbText);
                        }
                    }
                    catch
                    {
                        // Do nothing
                    }

                    // Save flag only if successful
                    if (saveException != null)
                    {
                        throw saveException;
                    }
                    else
                    {
                        // The flag is cleared only on success, so a failed save leaves the text
                        // marked as modified and a later save tries again.
                        correctionControl.IsRTFModified = false;
                    }
                }
            }
            finally
            {
                AutoSaveTimer_Start(autoSaveTimer, isAutoSaveEnabled);
            }
        }

        #endregion // Public Methods
    }
}
