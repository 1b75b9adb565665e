/*
 * Asks the entitlement service in the background how many activations remain for a product, then
 * turns that count into two decisions: whether to activate now and whether the application may
 * start. CreateTaskToQueryNumberOfRemainingActivations must run first, because
 * IsActivationPossible without a task returns the defaults. A failed or faulted query is treated
 * as activation being possible. A count of one or zero leads to a warning dialog before the answer
 * is returned.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class QueryRemainingActivationsPerformer
    {
        private ProductInfo _product;
        /// <summary>
        /// Null until CreateTaskToQueryNumberOfRemainingActivations runs, and replaced by each
        /// further call.
        /// </summary>
        private Task<int> _getNumberOfRemainingActivationsTask;

        public QueryRemainingActivationsPerformer(ProductInfo product)
        {
            Trace.LogEnter("QueryRemainingActivationsPerformer", "QueryRemainingActivationsPerformer");
            _product = product;
        }

        public virtual void CreateTaskToQueryNumberOfRemainingActivations()
        {
            Trace.LogEnter("QueryRemainingActivationsPerformer", "CreateTaskToQueryNumberOfRemainingActivations");
            // Created cold, so the continuation below is attached before the task can run.
            _getNumberOfRemainingActivationsTask = new Task<int>(() => ObjectFactory.GetInstance<EntitlementServiceConnector>().QueryActivatableItems(_product.ProductKey));

            // Runs only on fault. Handle returning true for every inner exception logs them and
            // marks them handled, so the fault is observed; IsActivationPossible still sees
            // IsFaulted.
            _getNumberOfRemainingActivationsTask.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    t.Exception.Handle(ex =>
                    {
                        Trace.LogDebug(ex);
                        return true;
                    });
                }
            }, TaskContinuationOptions.OnlyOnFaulted);

            _getNumberOfRemainingActivationsTask.Start();
        }

        public virtual QueryRemainingActivationsResult IsActivationPossible(IDialogDisplayer dialogDisplayer)
        {
            Trace.LogEnter("QueryRemainingActivationsPerformer", "IsActivationPossible");

            // Defaults: activation not possible, startup allowed.
            QueryRemainingActivationsResult queryRemainingActivationsResult = new QueryRemainingActivationsResult { IsActivationPossible = false, IsSpeechExecCanBeStarted = true };

            if (_getNumberOfRemainingActivationsTask == null)
            {
                return queryRemainingActivationsResult;
            }

            int remainingActivations = 0;
            // An unknown count is treated as activation possible, so the activation attempt itself
            // reports the real problem.
            if (_getNumberOfRemainingActivationsTask.IsFaulted)
            {
                queryRemainingActivationsResult.IsActivationPossible = true;
                return queryRemainingActivationsResult;
            }

            if (_getNumberOfRemainingActivationsTask.IsCompleted)
            {
                remainingActivations = _getNumberOfRemainingActivationsTask.Result;
            }
            else
            {
                // Result blocks the calling thread until the query ends, with a wait cursor shown.
                // If the task faults while waiting, the exception is logged and activation counts
                // as possible. The finally block always restores the cursor.
                try
                {
                    dialogDisplayer.SetCursor(Cursors.WaitCursor);
                    remainingActivations = _getNumberOfRemainingActivationsTask.Result;
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    queryRemainingActivationsResult.IsActivationPossible = true;
                    return queryRemainingActivationsResult;
                }
                finally
                {
                    dialogDisplayer.SetCursor(Cursors.Default);
                }
            }

            // For example, 5 remaining means possible; 1 means possible only if the user confirms
            // the warning with true; 0 shows a warning, leaves activation impossible and also
            // blocks startup if the product is expired. A negative count keeps the defaults.
            if (remainingActivations > 1)
            {
                queryRemainingActivationsResult.IsActivationPossible = true;
            }
            else if (remainingActivations == 1)
            {
                WarningOneRemainingActivationVM warningOneRemainingActivationVM = new WarningOneRemainingActivationVM();
                var startupActivationDialogResult = dialogDisplayer.ShowDialog<WndWarningOneRemainingActivation>(warningOneRemainingActivationVM);
                queryRemainingActivationsResult.IsActivationPossible = startupActivationDialogResult.HasValue && startupActivationDialogResult.Value;
            }
            else if (remainingActivations == 0)
            {
                bool isProductExpired = _product.IsExpired;
                WarningNoRemainingActivationsVM warningNoRemainingActivationsVM = new WarningNoRemainingActivationsVM(isProductExpired);
                dialogDisplayer.ShowDialog<WndWarningNoRemainingActivations>(warningNoRemainingActivationsVM);

                if (isProductExpired)
                {
                    queryRemainingActivationsResult.IsSpeechExecCanBeStarted = false;
                }
            }

            return queryRemainingActivationsResult;
        }
    }
}
