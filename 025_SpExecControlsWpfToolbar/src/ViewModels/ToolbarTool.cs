/*
 * Holds the per-tool state used by toolbar customization: whether a tool is shown, whether its
 * text is shown and whether it may be customized. Tools created as always visible start visible
 * and ignore later visibility changes, which is why the customization view cannot remove them.
 * IsReallyVisible returns IsVisible by default and is overridable, so derived tools can add
 * further conditions.
 */
using System.ComponentModel;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;



namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
  public class ToolbarTool : ButtonTool
  {
    private const string ClassName = "ToolbarTool";

    #region Constructor(s)
    public ToolbarTool(CommandTool commandTool, string text, bool alwaysVisible)
      :base(commandTool, text)
    {
      Trace.LogEnter(ClassName, ClassName, "{0}, {1}", text, alwaysVisible);
      // Registers IsReallyVisible as dependent on IsVisible, so a change to IsVisible also reports
      // IsReallyVisible to bindings.
      this.AddPropertyDependecy(this, x => x.IsVisible, x => x.IsReallyVisible);
      // New tools are customizable unless a caller clears the flag later.
      _isCustomizable = true;
      _alwaysVisible = alwaysVisible;
      // The field is written directly because the IsVisible setter rejects every write once
      // _alwaysVisible is set.
      if (_alwaysVisible)
        _isVisible = true;
    }
    #endregion

    [NotNotifyProperty]
    public bool IsAlwaysVisible
    {
      get { return _alwaysVisible; }
    }
    public virtual bool IsCustomizable
    {
      get { return _isCustomizable; }
      set
      {
        if (_isCustomizable != value)
        {
          _isCustomizable = value;
          RaisePropertyChanged(_IsCustomizableChangedArgs);
        }
      }
    }
    public override bool IsVisible
    {
      get 
      { return _isVisible; }
      set
      {
        if (!_alwaysVisible && _isVisible != value)
        {
          _isVisible = value;
          RaisePropertyChanged(_IsVisibleChangedArgs);
        }
      }
    }

    public bool IsTextVisible
    {
      get
      { return _isTextVisible; }
      set
      {
        if (_isTextVisible != value)
        {
          _isTextVisible = value;
          RaisePropertyChanged(_IsTextVisibleChangedArgs);
        }
      }
    }

    public virtual bool IsReallyVisible
    {
      get { return IsVisible; }
    }

    #region Fields
    private bool _isVisible;
    private bool _alwaysVisible;
    private bool _isCustomizable;
    private bool _isTextVisible;
    private static readonly PropertyChangedEventArgs _IsCustomizableChangedArgs = CreateArgs<ToolbarTool>(o => o.IsCustomizable);
    private static readonly PropertyChangedEventArgs _IsVisibleChangedArgs = CreateArgs<ButtonTool>(o => o.IsVisible);
    private static readonly PropertyChangedEventArgs _IsTextVisibleChangedArgs = CreateArgs<ToolbarTool>(o => o.IsTextVisible);
    #endregion
  }
}
