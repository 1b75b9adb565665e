/*
 * Makes a group visible when at least one of its tools is visible; TemporaryHideableTool members
 * are judged only by IsReallyVisible, other tools by IsVisible, and an empty group is hidden.
 */
using SpExec.Common.Tools;



namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
  public class ToolbarGroup : Group
  {
    #region Constructor(s)
    public ToolbarGroup(string name)
      : base(name)
    {
    }
    #endregion

    public override bool IsVisible
    {
      get
      {
        foreach (var tool in Tools)
        {
          var temporaryHideableTool = tool as TemporaryHideableTool;
          if (temporaryHideableTool != null)
          {
            if (!temporaryHideableTool.IsReallyVisible)
              continue;
            else
              return true;
          }

          if (tool.IsVisible)
            return true;
        }

        return false;
      }
    }
  }
}
