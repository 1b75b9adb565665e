/*
 * Holds the editable advanced Dragon settings for a WPF view. The constructor copies a
 * DragonAdvancedOptions snapshot into private fields, using DragonOptionsHelper to turn the
 * command pause into seconds and the archive limit into the page's minute value. Each bindable
 * setter stores only a changed value, raises PropertyChanged with a cached argument, and then sets
 * IsModified, so the view can tell that something was edited. Mouse speed and archive size are
 * edited in separate modal dialogs opened by SpeedCommand and ArchiveSizeCommand, and their values
 * are copied back only when the dialog result is true. RestoreDefaultsCommand writes fixed default
 * values through the same setters on a Task.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Windows;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions
{
    public class AdvancedPageVM : ObservableObject
    {
        /// <summary>
        /// Each argument is built once, when the type is first used, and every instance reuses it,
        /// so raising a change allocates nothing; each lambda names the property its setter
        /// announces.
        /// </summary>
        private static readonly PropertyChangedEventArgs _RequiredCommandPauseInSecondsChangedArgs = CreateArgs<AdvancedPageVM>(o => o.RequiredCommandPauseInSeconds);
        private static readonly PropertyChangedEventArgs _EnableMouseMotionCommandsChangedArgs = CreateArgs<AdvancedPageVM>(o => o.EnableMouseMotionCommands);
        private static readonly PropertyChangedEventArgs _EnableRecognitionModeSwitchingCommandsChangedArgs = CreateArgs<AdvancedPageVM>(o => o.EnableRecognitionModeSwitchingCommands);
        private static readonly PropertyChangedEventArgs _StoreCorrectionsInArchiveChangedArgs = CreateArgs<AdvancedPageVM>(o => o.StoreCorrectionsInArchive);
        private static readonly PropertyChangedEventArgs _ConserveDiskSpaceForUserProfileChangedArgs = CreateArgs<AdvancedPageVM>(o => o.ConserveDiskSpaceForUserProfile);
        private static readonly PropertyChangedEventArgs _AutoBackupUserProfileChangedArgs = CreateArgs<AdvancedPageVM>(o => o.AutoBackupUserProfile);
        private static readonly PropertyChangedEventArgs _UserProfileBackupSaveCountChangedArgs = CreateArgs<AdvancedPageVM>(o => o.UserProfileBackupSaveCount);
        private static readonly PropertyChangedEventArgs _RecognitionAccuracyChangedArgs = CreateArgs<AdvancedPageVM>(o => o.RecognitionAccuracy);
        private static readonly PropertyChangedEventArgs _IsModifiedChangedArgs = CreateArgs<CorrectionPageVM>(o => o.IsModified);

        /// <summary>
        /// FillOptionsValues writes these backing fields directly, so loading raises no change
        /// events and leaves IsModified false; every later edit goes through the public setters.
        /// </summary>
        private double _requiredCommandPauseInSeconds;
        private bool _enableMouseMotionCommands;
        private bool _enableRecognitionModeSwitchingCommands;
        private bool _storeCorrectionsInArchive;
        private bool _conserveDiskSpaceForUserProfile;
        private bool _autoBackupUserProfile;
        private int _userProfileBackupSaveCount;
        private int _recognitionAccuracy;
        private bool _isModified;

        /// <summary>
        /// advancedOptionsValues must be non-null because FillOptionsValues reads its members at
        /// once. The commands are created after the fields are filled, and their can-execute
        /// delegates always return true.
        /// </summary>
        public AdvancedPageVM(DragonAdvancedOptions advancedOptionsValues)
        {
            Trace.LogEnter("AdvancedPageVM", "AdvancedPageVM");

            FillOptionsValues(advancedOptionsValues);
            // This is the only assignment and the setter is private, so the value stays false for
            // the object's lifetime.
            IsDragon14Capable = false;
            // Example: a major version of 14 gives false, and 15 or 16 gives true.
            IsDragon15OrHigher = SingletonManager.DragonEnvironment.DragonMajorVersion >= 15;

            // Assign commands...
            RestoreDefaultsCommand = new RelayCommand(() => RestoreDefaults(), () => true);
            SpeedCommand = new RelayCommand<Window>(window => ShowSpeedDialog(window), w => true);
            ArchiveSizeCommand = new RelayCommand<Window>(window => ShowArchiveSizeDialog(window), w => true);
        }

        /// <summary>
        /// The value is in seconds, so 250 ms loads as 0.25. The comparison is exact, so any double
        /// that differs marks the page modified.
        /// </summary>
        public double RequiredCommandPauseInSeconds
        {
            get { return _requiredCommandPauseInSeconds; }
            set
            {
                if (_requiredCommandPauseInSeconds != value)
                {
                    _requiredCommandPauseInSeconds = value;
                    RaisePropertyChanged(_RequiredCommandPauseInSecondsChangedArgs);

                    // IsModified is set after the change notification. Its own setter ignores a
                    // repeated true, so only the first edit raises its event.
                    IsModified = true;
                }
            }
        }

        public bool EnableMouseMotionCommands
        {
            get { return _enableMouseMotionCommands; }
            set
            {
                if (_enableMouseMotionCommands != value)
                {
                    _enableMouseMotionCommands = value;
                    RaisePropertyChanged(_EnableMouseMotionCommandsChangedArgs);

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Set only at load, in RestoreDefaults and after an accepted speed dialog. Assigning it
        /// raises no change notification and does not touch IsModified, which is why
        /// ShowSpeedDialog sets that flag itself.
        /// </summary>
        public int MouseMovementSpeedValue
        {
            get;
            private set;
        }

        public bool EnableRecognitionModeSwitchingCommands
        {
            get { return _enableRecognitionModeSwitchingCommands; }
            set
            {
                if (_enableRecognitionModeSwitchingCommands != value)
                {
                    _enableRecognitionModeSwitchingCommands = value;
                    RaisePropertyChanged(_EnableRecognitionModeSwitchingCommandsChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool StoreCorrectionsInArchive
        {
            get { return _storeCorrectionsInArchive; }
            set
            {
                if (_storeCorrectionsInArchive != value)
                {
                    _storeCorrectionsInArchive = value;
                    RaisePropertyChanged(_StoreCorrectionsInArchiveChangedArgs);

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Holds the value from DragonOptionsHelper.GetArchiveSizeLimitInMinutes. Like
        /// MouseMovementSpeedValue, it raises no notification, so ShowArchiveSizeDialog sets
        /// IsModified itself.
        /// </summary>
        public int ArchiveSizeLimitInMinutes
        {
            get;
            private set;
        }

        public bool ConserveDiskSpaceForUserProfile
        {
            get { return _conserveDiskSpaceForUserProfile; }
            set
            {
                if (_conserveDiskSpaceForUserProfile != value)
                {
                    _conserveDiskSpaceForUserProfile = value;
                    RaisePropertyChanged(_ConserveDiskSpaceForUserProfileChangedArgs);

                    IsModified = true;
                }
            }
        }

        public bool AutoBackupUserProfile
        {
            get { return _autoBackupUserProfile; }
            set
            {
                if (_autoBackupUserProfile != value)
                {
                    _autoBackupUserProfile = value;
                    RaisePropertyChanged(_AutoBackupUserProfileChangedArgs);

                    IsModified = true;
                }
            }
        }

        public int UserProfileBackupSaveCount
        {
            get { return _userProfileBackupSaveCount; }
            set
            {
                if (_userProfileBackupSaveCount != value)
                {
                    _userProfileBackupSaveCount = value;
                    RaisePropertyChanged(_UserProfileBackupSaveCountChangedArgs);

                    IsModified = true;
                }
            }
        }

        public int RecognitionAccuracy
        {
            get { return _recognitionAccuracy; }
            set
            {
                if (_recognitionAccuracy != value)
                {
                    _recognitionAccuracy = value;
                    RaisePropertyChanged(_RecognitionAccuracyChangedArgs);

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Set by every editable setter and by the accepted dialogs. Nothing in this class clears
        /// it, but its public setter lets other code reset it.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (_isModified != value)
                {
                    _isModified = value;
                    RaisePropertyChanged(_IsModifiedChangedArgs);
                }
            }
        }

        public bool IsDragon14Capable
        {
            get;
            private set;
        }

        public bool IsDragon15OrHigher
        {
            get;
            private set;
        }

        public RelayCommand RestoreDefaultsCommand { get; set; }

        public RelayCommand<Window> SpeedCommand { get; set; }

        public RelayCommand<Window> ArchiveSizeCommand { get; set; }

        /// <summary>
        /// Copies the snapshot into backing fields and bypasses the setters, so loading neither
        /// raises PropertyChanged nor sets IsModified. Two values pass through DragonOptionsHelper
        /// conversions and one boolean is inverted.
        /// </summary>
        private void FillOptionsValues(DragonAdvancedOptions advancedOptionsValues)
        {
            Trace.LogEnter("AdvancedPageVM", "FillOptionsValues");

            // Example: a PauseRequiredBeforeCommandsMs of 250 becomes 0.25 seconds.
            _requiredCommandPauseInSeconds = DragonOptionsHelper.GetRequiredCommandPauseInSeconds(advancedOptionsValues.PauseRequiredBeforeCommandsMs);
            _enableMouseMotionCommands = advancedOptionsValues.EnableMouseMotionCommands;
            MouseMovementSpeedValue = advancedOptionsValues.MouseMovementSpeed;
            _enableRecognitionModeSwitchingCommands = advancedOptionsValues.EnableRecognitionModeCommands;
            _storeCorrectionsInArchive = advancedOptionsValues.StoreCorrectionsInArchive;
            // Example: 3,600,000 ms becomes 3,600,000 / 60000 * 3 = 180.
            ArchiveSizeLimitInMinutes = DragonOptionsHelper.GetArchiveSizeLimitInMinutes(advancedOptionsValues.CorrectionsArchiveSizeMs);
            _conserveDiskSpaceForUserProfile = advancedOptionsValues.ConserveDiskSpaceForUserFiles;
            // Inverted: a NoBackupSpeaker of false loads as auto-backup on.
            _autoBackupUserProfile = !advancedOptionsValues.NoBackupSpeaker;
            _userProfileBackupSaveCount = advancedOptionsValues.SavesCountToBackupUser;
            _recognitionAccuracy = advancedOptionsValues.ComputeSpeed;
        }

        /// <summary>
        /// Writes the defaults through the public setters on a new Task, so each value that
        /// actually changes raises PropertyChanged and marks the page modified.
        /// MouseMovementSpeedValue and ArchiveSizeLimitInMinutes are auto-properties and raise
        /// nothing. The method returns as soon as the task is started, which may be before the
        /// values are applied.
        /// </summary>
        private void RestoreDefaults()
        {
            Trace.LogEnter("AdvancedPageVM", "RestoreDefaults");

            var task = new Task(() =>
                {
                    // Through GetRequiredCommandPauseInMilliseconds, 0.25 s converts back to 250
                    // ms.
                    RequiredCommandPauseInSeconds = 0.25;
                    EnableMouseMotionCommands = true;
                    MouseMovementSpeedValue = 2;
                    EnableRecognitionModeSwitchingCommands = true;
                    StoreCorrectionsInArchive = true;
                    // Through GetArchiveSizeLimitInMilliseconds, 180 converts back to 180 * 60000
                    // / 3 = 3,600,000 ms.
                    ArchiveSizeLimitInMinutes = 180;
                    ConserveDiskSpaceForUserProfile = false;
                    AutoBackupUserProfile = true;
                    UserProfileBackupSaveCount = 5;
                    RecognitionAccuracy = 50;
                }
            );
            task.IgnoreExceptions();
            task.Start();
        }

        /// <summary>
        /// Opens a modal speed dialog seeded with the current value and owned by the window passed
        /// as the command parameter. Only a DialogResult of true copies the edited value back and
        /// marks the page modified; false or null leaves everything unchanged.
        /// </summary>
        private void ShowSpeedDialog(Window window)
        {
            Trace.LogEnter("AdvancedPageVM", "ShowSpeedDialog");
            var speedVM = new SpeedVM(MouseMovementSpeedValue);
            var speedWnd = new SpeedWindow(speedVM);
            speedWnd.ShowDialog(window);

            // HasValue is checked first because DialogResult is a nullable bool, and reading Value
            // when it is null would throw.
            if (speedWnd.DialogResult.HasValue)
            {
                if (speedWnd.DialogResult.Value)
                {
                    MouseMovementSpeedValue = speedVM.MouseMovementSpeedValue;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Works like ShowSpeedDialog. ArchiveSizeVM's OK command sets the window's DialogResult to
        /// true, and that lets the edited value be copied back here.
        /// </summary>
        private void ShowArchiveSizeDialog(Window window)
        {
            Trace.LogEnter("AdvancedPageVM", "ShowArchiveSizeDialog");
            var archiveSizeVM = new ArchiveSizeVM(ArchiveSizeLimitInMinutes);
            var archiveSizeWind = new ArchiveSizeWindow(archiveSizeVM);
            archiveSizeWind.ShowDialog(window);

            if (archiveSizeWind.DialogResult.HasValue)
            {
                if (archiveSizeWind.DialogResult.Value)
                {
                    ArchiveSizeLimitInMinutes = archiveSizeVM.ArchiveSizeLimitInMinutes;
                    IsModified = true;
                }
            }
        }
    }
}
