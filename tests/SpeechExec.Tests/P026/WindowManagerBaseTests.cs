/*
 * Checks how WindowManagerBase tracks real forms once it is initialized. Two FrmCoreBase windows
 * are shown and closed while the count and the last-opened window are watched. A third form is
 * shown with ShowDialog and inspected from its own Shown handler, where it is still modal. Each
 * test pairs Initialize with Deinitialize in a finally block.
 */
using SpExec.Core.UI;
using SpeechExec.Core.UI.WinForms.Forms;
using Xunit;

namespace SpeechExec.Tests.CoreUI
{
    /// <summary>The window registry as the program joins it: forms register themselves on load and leave on close.</summary>
    public class WindowManagerBaseTests
    {
        [Fact]
        public void LoadedWindowsAreTrackedUntilTheyClose()
        {
            // The manager is initialized before any form is created, so the forms' loads are
            // recorded.
            var manager = new WindowManagerBase();
            manager.Initialize();
            try
            {
                using (var first = new FrmCoreBase { Text = "first" })
                using (var second = new FrmCoreBase { Text = "second" })
                {
                    first.Show();
                    second.Show();
                    // Show alone registers a form: both count before either is closed.
                    Assert.Equal(2, manager.Count);
                    // LastOpenedWindow is the most recently shown form still open.
                    Assert.Same(second, manager.LastOpenedWindow);
                    Assert.False(manager.IsAModalDialogOpen);
                    Assert.Null(manager.LastOpenedModalWindow);

                    // Closing the later form drops it from the registry, and the earlier one
                    // becomes the last opened again.
                    second.Close();
                    Assert.Equal(1, manager.Count);
                    Assert.Same(first, manager.LastOpenedWindow);
                    first.Close();
                    Assert.Equal(0, manager.Count);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so a failing test does not leave the manager
                // initialized.
                manager.Deinitialize();
            }
        }

        [Fact]
        public void AModalDialogAndAMessageBoxCountAsModal()
        {
            var manager = new WindowManagerBase();
            manager.Initialize();
            try
            {
                using (var dialog = new FrmCoreBase())
                {
                    bool modalWhileShown = false;
                    // ShowDialog blocks until the dialog closes, so the modal state can only be
                    // checked from inside Shown. The handler closes the dialog itself so that
                    // ShowDialog returns.
                    dialog.Shown += (sender, e) =>
                    {
                        modalWhileShown = manager.IsAModalDialogOpen && manager.LastOpenedModalWindow == dialog;
                        dialog.Close();
                    };
                    dialog.ShowDialog();
                    Assert.True(modalWhileShown);
                }
                // A displayed message box alone makes IsAModalDialogOpen true, with no modal form
                // open.
                manager.IsMessageBoxDisplayed = true;
                Assert.True(manager.IsAModalDialogOpen);
            }
            finally
            {
                manager.Deinitialize();
            }
        }
    }
}
