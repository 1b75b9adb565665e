using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools
{
  /// <summary>
  /// DropDownButton for the toolbar displaying the current selected popupmenu tool
  /// </summary>
  public class CustomDropDownButtonTool : UltraDropDownButton
  {
    #region construction

    /// <summary>
    /// Constructor
    /// </summary>
    public CustomDropDownButtonTool()
    {
      Trace.LogEnter();

      this.toolTip = new ToolTip(this);
      this.toolTip.BorderStyle = ToolTipBorderStyle.None;
      base.AcceptsFocus = false;
      this.AutoSize = true;
      this.BackColor = System.Drawing.Color.Transparent;
    }

    #endregion construction

    #region public functions

    /// <summary>
    /// Fix the override members 
    /// to make sure correct types are ensured.
    /// </summary>
    public new PopupMenuTool PopupItem
    {
      get
      {
        return base.PopupItem as PopupMenuTool;
      }

      set
      {
        if (this.PopupItem != null)
        {
          try
          {
            foreach (ToolBase oldTool in this.PopupItem.Tools)
              oldTool.ToolClick -= new ToolClickEventHandler(PopupMenuItem_ToolClick);
          }
          catch { ;}
        }

        base.PopupItem = value;
        base.Appearance.Image = null;

        foreach (ToolBase tool in value.Tools)
        {
          // connect the event handler of the popup items
          tool.ToolClick += new ToolClickEventHandler(PopupMenuItem_ToolClick);

          // set the dropdown button to the checked popupitem
          if (base.Appearance.Image == null)
            this.UpdateImage(tool);
        }
      }
    }

    #endregion public functions

    #region private functions

    /// <summary>
    /// Displays the checked image of the "dropped" popup item.
    /// </summary>
    /// <param name="sender">Tool</param>
    /// <param name="e">Event which occurs after clicking a popupmenu item.</param>
    private void PopupMenuItem_ToolClick(object sender, ToolClickEventArgs e)
    {
      Trace.LogEnter();

      // Show checkedstate only if you clicked a valid popup item
      if (e.Tool.SharedProps.Enabled)
        UpdateImage(e.Tool);

      this.CloseUp();
    }

    /// <summary>
    /// Updates the image of the dropdown button tool
    /// </summary>
    /// <param name="tool">Specific toolbar tool</param>
    /// <returns>Return whether the image is set</returns>
    protected bool UpdateImage(ToolBase tool)
    {
      Trace.LogEnter();

      // ensure an image is set 
      Image img = tool.SharedProps.AppearancesLarge.Appearance.Image as Image;
      if (img != null)
      {
        if (this.Appearance.Image != img)
        {
          this.Appearance.Image = img;
          this.ImageSize = img.Size;
        }

        // set the key as the Tag property to identify it
        this.Tag = tool.Key;

        // set the correct caption for tooltip
        this.toolTip.ToolTipText = tool.SharedProps.Caption.Replace("&", "");

        // quit updating if you found an image 
        return true;
      }
      else
        return false;
    }

    #endregion private functions

    #region overrides

    /// <summary>
    /// Update the image on the toolbar to a valid popupmenuitem
    /// </summary>
    public override void Refresh()
    {
      Trace.LogEnter();

      // check for valid popup item
      bool bCheckedToolFound = false;

      // find the checkedstate popupmenu item
      foreach (ToolBase tool in this.PopupItem.Tools)
      {
        if (tool.Key == this.Tag as string && tool.SharedProps.Enabled)
        {
          bCheckedToolFound = true;
          break;
        }
      }

      if (!bCheckedToolFound)
      {
        // first try to find an enabled popup item for showing an icon
        foreach (ToolBase tool in this.PopupItem.Tools)
        {
          if (tool.SharedProps.Enabled && this.UpdateImage(tool))
            break;
        }
      }

      // refresh the button
      base.Refresh();
    }

    /// <summary>
    /// Show tooltip for the button
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseHover(System.EventArgs e)
    {
      if (!this.IsDroppedDown)
        this.toolTip.Show();
      
      base.OnMouseHover(e);
    }

    /// <summary>
    /// Hide tooltip anyway
    /// </summary>
    /// <param name="e">Event which occurs when the mouse leaves.</param>
    protected override void OnMouseLeave(System.EventArgs e)
    {
      Trace.LogEnter();

      this.toolTip.Hide();      

      base.OnMouseLeave(e);
    }
    
    /// <summary>
    /// Click event occured on button.
    /// </summary>
    /// <param name="e">Event which occurs after clicking a button.</param>
    protected override void OnClick(System.EventArgs e)
    {
      Trace.LogEnter();

      // find the popup menu item which is checked
      foreach (ToolBase tool in this.PopupItem.Tools)
      {
        if (tool.Key == this.Tag as string && tool is ButtonTool)
        {
          FunctionalityController.executeFunctionality(tool.Key);
          return;
        }
      }
    }

    /// <summary>
    /// Set the tag to the popuptool, this information is used for determining if a specific 
    /// page is enabled/disabled.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDroppingDown(System.ComponentModel.CancelEventArgs e)
    {
      Trace.LogEnter();

      if (this.PopupItem != null)
      {
        foreach (ToolBase tool in this.PopupItem.Tools)
        {
          tool.Tag = new ToolDropDownState(true);
        }
      }

      base.OnDroppingDown(e);
    }

    protected override void OnClosedUp(System.EventArgs e)
    {
      Trace.LogEnter();

      if (this.PopupItem != null)
      {
        foreach (ToolBase tool in this.PopupItem.Tools)
        {
          tool.Tag = null;
        }
      }

      base.OnClosedUp(e);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region auto generated

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion

    #region Fields

    private ToolTip toolTip;

    #endregion Fields
  }
}
