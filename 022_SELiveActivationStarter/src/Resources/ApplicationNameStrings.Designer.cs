using System.Resources;

namespace SELive.ActivationStarter.Resources
{
    /// <summary>The names of the applications, keyed SEApp_&lt;SEAppType&gt; (ApplicationNameStrings.resx).</summary>
    internal class ApplicationNameStrings
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return s_resourceManager ?? (s_resourceManager = new ResourceManager("SELive.ActivationStarter.Resources.ApplicationNameStrings", typeof(ApplicationNameStrings).Assembly)); }
        }
    }
}
