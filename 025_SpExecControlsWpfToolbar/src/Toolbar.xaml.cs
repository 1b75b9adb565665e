/*
 * The toolbar user control, which hosts the item-hiding items control from its markup; the
 * constructor only logs and loads it.
 */
using Zentevik.GALNENIA.SpeechExec;
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Controls.Wpf.Toolbar
{
    public partial class Toolbar : UserControl
    {
        public Toolbar()
        {
            Trace.LogEnter(nameof(Toolbar), nameof(Toolbar));

            InitializeComponent();
        }
    }
}
