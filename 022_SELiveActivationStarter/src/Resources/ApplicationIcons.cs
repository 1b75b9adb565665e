using System.Drawing;

namespace SELive.ActivationStarter.Resources
{
    /// <summary>The program's icons. Each is a blank placeholder (Placeholder.ico) until the real artwork is added.</summary>
    internal class ApplicationIcons
    {
        internal static Icon se70_setup { get { return Load(); } }

        internal static Icon PH_SE70_STANDARD_DCT_64x64 { get { return Load(); } }

        internal static Icon PH_SE70_STANDARD_TSC_64x64 { get { return Load(); } }

        internal static Icon PH_SE70_PRO_DCT_64x64 { get { return Load(); } }

        internal static Icon PH_SE70_PRO_TSC_64x64 { get { return Load(); } }

        private static Icon Load()
        {
            using (var stream = typeof(ApplicationIcons).Assembly.GetManifestResourceStream("SELive.ActivationStarter.Resources.Placeholder.ico"))
            {
                return new Icon(stream);
            }
        }
    }
}
