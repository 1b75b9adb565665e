/*
 * Creates any form that has a parameterless constructor and gives it the shared setup icon before
 * returning it, so callers need not set it.
 */
using SELive.ActivationStarter.Resources;
using Zentevik.GALNENIA.SpeechExec;
using System.Windows.Forms;

namespace SELive.ActivationStarter.Forms
{
    static class FormFactory
    {
        public static T Create<T>() where T : Form, new()
        {
            Trace.LogEnter("FormFactory", "Create");

            T form = new T();
            form.Icon = ApplicationIcons.se70_setup;
            return form;
        }
    }
}
