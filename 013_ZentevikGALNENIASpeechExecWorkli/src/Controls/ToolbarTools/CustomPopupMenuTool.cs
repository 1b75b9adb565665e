using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools
{
  /// <summary>
  /// Class which creates a popupmenu tool to display a specific list of functions. 
  /// </summary>
  public class CustomPopupMenuTool : PopupMenuTool
  {
    #region construction

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key">Key of the popupmenu</param>
    public CustomPopupMenuTool(string key)
      : base(key)
    {
      Trace.LogEnter("{0}", key);

      this.m_AssociatedChildrenTools = new ArrayList();
      this.DropDownArrowStyle = DropDownArrowStyle.Segmented;
      this.SharedProps.AppearancesLarge.HotTrackAppearance = this.SharedProps.AppearancesLarge.Appearance;
    }

    #endregion construction

    #region public functions

    /// <summary>
    /// Updates the current icon of the button.
    /// </summary>
    public void RefreshPopupMenu()
    {
      Trace.LogEnter();

      // Search for a valid sub tool
      ToolBase toolBase = null;
      foreach (ToolBase tool in this.Tools)
      {
        if (this.Tag == null || tool.Key == this.Tag as string)
        {
          toolBase = tool;
          break;
        }
      }

      // Update the image according to the sub tool
      if (this.EnabledResolved)
      {
        if ((toolBase == null || !toolBase.EnabledResolved) && !this.UpdateImage())
          this.SharedProps.Enabled = false;
      }
      else if ((toolBase != null && toolBase.EnabledResolved) || this.UpdateImage())
        this.SharedProps.Enabled = true;
    }

    #endregion public functions

    #region private functions

    /// <summary>
    /// Update the image on the toolbar to the current popupmenuitem
    /// </summary>
    protected bool UpdateImage()
    {
      Trace.LogEnter();

      return this.UpdateImage(null);
    }

    /// <summary>
    /// Update the image on the toolbar to the current popupmenuitem
    /// </summary>
    /// <param name="tool">Tool which should be displayed as icon</param>
    protected bool UpdateImage(ToolBase tool)
    {
      Trace.LogEnter();

      try
      {
        // Search for a "default" tool
        if ((tool == null) || !tool.EnabledResolved)
        {
          foreach (ToolBase toolBase in this.Tools)
          {
            if (toolBase.EnabledResolved)
            {
              tool = toolBase;
              break;
            }
          }

          // no "default" tool was found -> disable button
          if (tool == null)
            return false;
        }

        Image img = tool.SharedProps.AppearancesLarge.Appearance.Image as Image;
        if (img != null)
        {
          // Copy the image because otherwise all popupmenu items use the same (pointer to the) icon
          setLargeImageClone(img);

          this.Tag = tool.Key;
          this.SharedProps.ToolTipText = tool.CaptionResolved.Replace("&", "");

          return true;
        }
      }
      catch { ;}

      return false;
    }

    /// <summary>
    /// Event handler for the click-event for the child tools 
    /// </summary>
    /// <param name="sender">Tool</param>
    /// <param name="e">Eventargument</param>
    private void OnChildToolClick(object sender, ToolClickEventArgs e)
    {
      Trace.LogEnter();

      ToolBase tool = e.Tool as ToolBase;
      UpdateImage(tool);
    }

    private void OnChildToolSubObjectPropChanged(PropChangeInfo propChange)
    {
      Trace.LogEnter();

      try
      {
        if (propChange.PropId is PropertyIds && (PropertyIds)propChange.PropId == PropertyIds.Enabled)
          this.RefreshPopupMenu();
      }
      catch { ;}
    }

    #endregion private functions

    #region overrides

    /// <summary>
    /// Updates the image of the popupmenu when the properties of the child items 
    /// are changed.
    /// </summary>
    /// <param name="propChange">Property which has change</param>
    protected override void OnObjectPropChanged(PropChangeInfo propChange)
    {
      Trace.LogEnter();

      try
      {
        if (propChange.PropId is PropertyIds && (PropertyIds)propChange.PropId == PropertyIds.Tools)
        {
          // First remove previous event handler(s)
          // Note: Due to a bug in Infragistics, the tools are changed BEFORE the 
          // notification of the change is sent. That means that the tools, that 
          // were deleted are already removed.
          // Thus we need to collect the tools that were referenced earlier. We 
          // cannot use "this.Tools[x]" because this might return a different 
          // tool (or another object) that currently has the same index.            
          foreach (ToolBase tool in this.m_AssociatedChildrenTools)
          {
            try
            {
              tool.ToolClick -= new ToolClickEventHandler(OnChildToolClick);
            }
            catch { ;}
            try
            {
              tool.SharedProps.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(OnChildToolSubObjectPropChanged);
            }
            catch { ;}
          }
          this.m_AssociatedChildrenTools.Clear();

          // Now collect the tools that currently exist and associate events to them.
          List<ToolBase> newAssociatedChildrenTools = new List<ToolBase>(this.Tools.Count);

          // force popupmenuitem being dropped down to notice icon changes
          if ((this.Tools.Count > 0) && (this.Tools[0] != null))
          {
            this.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;

            Image img = this.Tools[0].SharedProps.AppearancesLarge.Appearance.Image as Image;
            if (img != null)
              setLargeImageClone(img);

            this.Tag = this.Tools[0].Key;
            this.SharedProps.ToolTipText = this.Tools[0].CaptionResolved.Replace("&", "");

            this.SharedProps.DisplayStyle = ToolDisplayStyle.Default;
          }

          foreach (ToolBase tool in this.Tools)
          {
            tool.ToolClick += new ToolClickEventHandler(OnChildToolClick);
            tool.SharedProps.SubObjectPropChanged += new SubObjectPropChangeEventHandler(OnChildToolSubObjectPropChanged);
            newAssociatedChildrenTools.Add(tool);
          }

          this.m_AssociatedChildrenTools.AddRange(newAssociatedChildrenTools.ToArray());

          this.UpdateImage();
        }
      }
      catch { ;}

      base.OnObjectPropChanged(propChange);
    }

    /// <summary>
    /// Activate the default option, invoked by the popupmenu, if clicked.
    /// </summary>
    protected override void OnToolClick()
    {
      Trace.LogEnter();

      try
      {
        ToolBase toolBase = null;

        foreach (ToolBase tool in this.Tools)
        {
          if (this.Tag == null || (tool.Key == this.Tag as string) && tool.SharedProps.Enabled)
          {
            toolBase = tool;
            break;
          }
        }

        if (toolBase != null)
          FunctionalityController.executeFunctionality(toolBase.Key);
      }
      catch { ;}
    }

    protected override void OnToolClick(ToolClickEventArgs e)
    {
      Trace.LogEnter();
    }

    #endregion

    /// <summary>Shows a copy of the image as the large image; the copy shown before is disposed.</summary>
    private void setLargeImageClone(Image img)
    {
      Image previousClone = this.m_CurrentImageClone;
      this.m_CurrentImageClone = (Image)img.Clone();
      this.SharedProps.AppearancesLarge.Appearance.Image = this.m_CurrentImageClone;
      if (previousClone != null)
        previousClone.Dispose();
    }

    #region fields

    private ArrayList m_AssociatedChildrenTools;

    private Image m_CurrentImageClone;

    #endregion
  }
}
