/*
 * Empty abstract base for argument objects; only derived classes can construct it.
 */
namespace SpExec.Functionality.Execution
{
    public abstract class CanExecuteArgs
    {
        protected CanExecuteArgs()
        {
        }
    }
}
