/*
 * Abstract base giving subclasses a helper that narrows a CanExecuteArgs to the derived type they
 * expect.
 */
using System;

namespace SpExec.Functionality.Execution
{
    public abstract class FunctionalityBase
    {
        public FunctionalityBase()
        {
        }

        protected static T GetExecutionArgs<T>(CanExecuteArgs args) where T : CanExecuteArgs
        {
            // Null also fails the type pattern, so it throws too.
            if (!(args is T execArgs))
            {
                throw new ArgumentException($"Expected argument must be type of {typeof(T)}");
            }
            return execArgs;
        }
    }
}
