/*
 * Holds the correction and advanced option pages for the Dragon options dialog and rebuilds a
 * DragonOptions object from them on save. The pages start from the matching parts of the options
 * passed in, and their IsModified flags together form IsApplyEnabled. Saving copies the page
 * values into new option objects, hands them to SaveSettings subscribers, clears both modified
 * flags and gives the window a true dialog result.
 */
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using System;
using System.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
  /// <summary>
  /// UI model class for Dragon options.
  ///
  /// NOTE:
  ///
  /// So far this class is just a wrapper around DragonAdvancedOptions, DragonCorrectionOptions and IsApplyEnabled.
  /// This is useful for databinding of the aggregate values.
  /// </summary>
  public class DragonOptionsVM : ObservableObject
  {
    /// <summary>
    /// Raised with the updated options when the changes are saved.
    /// </summary>
    public event Action<Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.DragonOptions> SaveSettings;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dragonOptionsValues">Dragon options values.</param>
    public DragonOptionsVM(Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.DragonOptions dragonOptionsValues)
    {
      Trace.LogEnter(nameof(DragonOptionsVM), nameof(DragonOptionsVM));

      CorrectionPageVM = new CorrectionPageVM(dragonOptionsValues.DragonCorrectionOptions);
      AdvancedPageVM = new AdvancedPageVM(dragonOptionsValues.DragonAdvancedOptions);

      SaveCommand = new RelayCommand<Window>(window => { SaveChanges(window); });
      HelpCommand = new RelayCommand<Window>(window => { ShowHelp(window); });

      // IsApplyEnabled stores nothing and raises no change of its own in this class, so these
      // registrations tie it to each page's IsModified.
      this.AddPropertyDependecy(CorrectionPageVM, corrVM => corrVM.IsModified, masterVM => masterVM.IsApplyEnabled);
      this.AddPropertyDependecy(AdvancedPageVM, advVM => advVM.IsModified, masterVM => masterVM.IsApplyEnabled);
     
    }

    /// <summary>
    /// Returns the view model of correction page.
    /// </summary>
    public CorrectionPageVM CorrectionPageVM { get; private set; }
    /// <summary>
    /// Returns the view model of advanced page.
    /// </summary>
    public AdvancedPageVM AdvancedPageVM { get; private set; }

    /// <summary>
    /// Get/set whether the "Apply" button is enabled.
    /// Any change done to any of the DragonOptions values enables the "Apply" button.
    /// </summary>
    public bool IsApplyEnabled { get { return (CorrectionPageVM.IsModified || AdvancedPageVM.IsModified); }
      // Writing the property sets both page flags; false clears them both, which is how
      // SaveChanges turns Apply off.
      set { CorrectionPageVM.IsModified = value; AdvancedPageVM.IsModified = value; } }
    public RelayCommand<Window> SaveCommand { get; set; }
    public RelayCommand<Window> HelpCommand { get; set; }

    /// <summary>
    /// Options are built before the flags are cleared; with no SaveSettings subscriber the values
    /// are dropped but Apply is still turned off. Setting DialogResult closes a window shown with
    /// ShowDialog.
    /// </summary>
    private void SaveChanges(Window window)
    {
      Trace.LogEnter(nameof(DragonOptionsVM), nameof(SaveChanges));
            
      var dragonCorrectionOptions = GetCorrectionOptions();
      var dragonAdvancedOptions = GetAdvancedOptions();
      var updatedOptions = new Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.DragonOptions {DragonCorrectionOptions = dragonCorrectionOptions, DragonAdvancedOptions = dragonAdvancedOptions};
      SaveSettings?.Invoke(updatedOptions);           
      IsApplyEnabled = false;
      if (window != null)
        window.DialogResult = true;
    }

    /// <summary>
    /// The window must be a WndBaseWithHelp; any other type fails the cast, and null fails with a
    /// null reference.
    /// </summary>
    private void ShowHelp(Window window)
    {
      Trace.LogEnter(nameof(DragonOptionsVM), nameof(ShowHelp));
      ((global::SpExec.Core.UI.Wpf.Windows.WndBaseWithHelp)window).ShowHelp();
    }  
    
    #region Private methods
    /// <summary>
    /// Builds fresh advanced options from the page, so any member not assigned here keeps its
    /// default.
    /// </summary>
    private DragonAdvancedOptions GetAdvancedOptions()
    {
      var updatedAdvancedOptions = new DragonAdvancedOptions();
      // The page keeps the pause in seconds and the archive limit in minutes; the helper calls
      // convert them to the milliseconds the options store.
      updatedAdvancedOptions.PauseRequiredBeforeCommandsMs = DragonOptionsHelper.GetRequiredCommandPauseInMilliseconds(AdvancedPageVM.RequiredCommandPauseInSeconds);
      updatedAdvancedOptions.EnableMouseMotionCommands = AdvancedPageVM.EnableMouseMotionCommands;
      updatedAdvancedOptions.MouseMovementSpeed = AdvancedPageVM.MouseMovementSpeedValue;
      updatedAdvancedOptions.EnableRecognitionModeCommands = AdvancedPageVM.EnableRecognitionModeSwitchingCommands;
      updatedAdvancedOptions.StoreCorrectionsInArchive = AdvancedPageVM.StoreCorrectionsInArchive;
      updatedAdvancedOptions.CorrectionsArchiveSizeMs = DragonOptionsHelper.GetArchiveSizeLimitInMilliseconds(AdvancedPageVM.ArchiveSizeLimitInMinutes);
      updatedAdvancedOptions.ConserveDiskSpaceForUserFiles = AdvancedPageVM.ConserveDiskSpaceForUserProfile;
      // Inverted: NoBackupSpeaker is true when automatic backup is off.
      updatedAdvancedOptions.NoBackupSpeaker = !AdvancedPageVM.AutoBackupUserProfile;
      updatedAdvancedOptions.SavesCountToBackupUser = AdvancedPageVM.UserProfileBackupSaveCount;
      updatedAdvancedOptions.ComputeSpeed = AdvancedPageVM.RecognitionAccuracy;

      return updatedAdvancedOptions;
    }

    /// <summary>
    /// Copies the nine correction settings one to one from the page into fresh options.
    /// </summary>
    private DragonCorrectionOptions GetCorrectionOptions()
    {
      var updatedCorrectionOptions = new DragonCorrectionOptions();

      updatedCorrectionOptions.SelectBringsUpCorrectionMenu = CorrectionPageVM.SelectCommandsShowCorrectionMenu;
      updatedCorrectionOptions.SelectSearchesBackwards = CorrectionPageVM.SelectCommandsSearchBackwards;
      updatedCorrectionOptions.CorrectBringsUpSpellDialog = CorrectionPageVM.CorrectCommandsShowSpellingWindow;
      updatedCorrectionOptions.SpellBringsUpSpellDialog = CorrectionPageVM.SpellCommandsShowSpellingWindow;
      updatedCorrectionOptions.AutomaticallyAddWordsToVocabulary = CorrectionPageVM.AutoAddWordsToVocabulary;
      updatedCorrectionOptions.ShowOnlyChoicesOnCorrection = CorrectionPageVM.CorrectionShowOnlyTheChoices;
      updatedCorrectionOptions.AnchorCorrectionMenu = CorrectionPageVM.CorrectionIsAnchorUsed;
      updatedCorrectionOptions.DoubleClickForCorrection = CorrectionPageVM.CorrectionEnableDoubleClickToCorrect;
      updatedCorrectionOptions.MaxCorrectionMenuChoices = CorrectionPageVM.CorrectionNumberOfChoices;

      return updatedCorrectionOptions;
    }

    #endregion
  }
}
