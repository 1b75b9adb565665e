using System.Windows.Forms;

namespace SELive.ActivationStarter.Controls.Pages.BasePages
{
    /// <summary>A page that the main form shows, one at a time, filling its client area.</summary>
    public class BasePage : UserControl
    {
    }
}
