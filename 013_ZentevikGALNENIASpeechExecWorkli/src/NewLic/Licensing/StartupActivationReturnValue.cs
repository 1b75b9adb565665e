/*
 * An immutable pair of flags telling the startup flow whether to activate at once and whether to
 * register. Only the constructor sets them, and it logs both values.
 */
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    class StartupActivationReturnValue
    {
        public StartupActivationReturnValue(bool needToActivateImmediately, bool needToRegister)
        {
            Trace.LogEnter("StartupActivationReturnValue", "StartupActivationReturnValue", "needToActivateImmediately: {0}, needToRegister: {1}", needToActivateImmediately, needToRegister);
            NeedToActivateImmediately = needToActivateImmediately;
            NeedToRegister = needToRegister;
        }

        public bool NeedToActivateImmediately { get; private set; }
        public bool NeedToRegister { get; private set; }

    }
}
