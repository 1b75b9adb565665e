/*
 * Wraps a tray NotifyIcon whose context menu is rebuilt on each popup from items filled in by a
 * RequestMenuItems subscriber, and whose double-clicks are re-raised as IconMouseDoubleClick with
 * the current mouse state. attachTrayIcon must run before the icon can be shown. Calling it again
 * disposes the old icon and wires the handlers onto a fresh one, while the same context menu is
 * reused.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Resources;

  public class TrayIconWrapper
  {
    protected System.Windows.Forms.NotifyIcon m_trayIconControl;
    protected System.Windows.Forms.ContextMenu m_Ctx = new ContextMenu();

    internal event MouseEventHandler IconMouseDoubleClick;
    internal event TrayIconRequestMenuItems RequestMenuItems;

    internal void attachTrayIcon(IContainer components, Icon icon)
    {
      Trace.LogEnter("TrayIconWrapper", "attachTrayIcon");

      // Unsubscribing before re-subscribing keeps the shared m_Ctx from firing onCtx_Popup twice
      // per popup after a repeated attach.
      if (m_trayIconControl != null)
      {
        m_trayIconControl.DoubleClick -= onTrayIconControl_DoubleClick;
        m_Ctx.Popup -= onCtx_Popup;
        m_trayIconControl.Dispose();
      }
      m_trayIconControl = new NotifyIcon(components);
      m_trayIconControl.DoubleClick += onTrayIconControl_DoubleClick;

      m_trayIconControl.ContextMenu = m_Ctx;
      m_Ctx.Popup += onCtx_Popup;

      m_trayIconControl.Icon = icon;

      m_trayIconControl.Text = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
    }

    internal bool TrayIconVisible
    {
      get 
      { 
        // Reports false before attachTrayIcon has run rather than throwing.
        return m_trayIconControl != null && m_trayIconControl.Visible;
      }

      set
      {
        if (m_trayIconControl != null)
        {
          if ((value && !m_trayIconControl.Visible) || (!value && m_trayIconControl.Visible))
          {//don't set m_trayIconControl.Visible = true or false without need or into wrong state cause it causes icon flickering
            m_trayIconControl.Visible = value;
          }
        }
      }
    }

    protected virtual void OnIconMouseDoubleClick(object sender, MouseEventArgs e)
    {
      Trace.LogEnter("TrayIconWrapper", "OnIconMouseDoubleClick");
      if (IconMouseDoubleClick != null)
        IconMouseDoubleClick(this, e);
    }
    private void onTrayIconControl_DoubleClick(object sender, EventArgs e)
    {
      Trace.LogEnter("TrayIconWrapper", "onTrayIconControl_DoubleClick");
      // Double-clicks made with the right button are dropped, so only other buttons reach
      // IconMouseDoubleClick subscribers.
      if (Control.MouseButtons == MouseButtons.Right)
      {
        return;
      }

      MouseEventArgs mouseEventArgs = new MouseEventArgs(
          Control.MouseButtons,
          1,
          Control.MousePosition.X,
          Control.MousePosition.Y,
          0);
      OnIconMouseDoubleClick(this, mouseEventArgs);
    }
    private void onCtx_Popup(object sender, EventArgs e)
    {
      Trace.LogEnter("TrayIconWrapper", "onCtx_Popup");

      // Clearing first means the menu holds only the items the RequestMenuItems subscriber fills
      // into menuItems for this popup.
      m_Ctx.MenuItems.Clear();

      MenuItem[] menuItems = null;
      if (RequestMenuItems != null)
        RequestMenuItems(ref menuItems);
      m_Ctx.MenuItems.AddRange(menuItems);
    }
  }
}
