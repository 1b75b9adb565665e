/*
 * Builds and holds the main toolbar's view model: tools are grouped as the default toolbar XML
 * defines, and each tool's visibility comes from the user XML when it lists that functionality.
 * Each tool wraps a RelayCommand whose CanExecute reads a per-functionality enabled map, so
 * SetFunctionalityEnabled updates the map and then re-raises CanExecuteChanged. Tools are looked
 * up by enum id in a shared container, which holds only the functionalities found in the default
 * XML. The Set methods ignore unknown ids, but the indexer and the device and login methods index
 * the container without a check. CurrentVisibilities reads and writes every tool's visibility,
 * skipping tools whose visibility follows connected devices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Common.Environment;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Functionality.Main;
using SpExec.Functionality.Main.ToolbarXml;

namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
    public class MainToolbarVM: ObservableObject
    {           
        /// <summary>
        /// Number of trailing characters cut from each FunctionalityID to form its caption resource
        /// key; an id shorter than this makes Remove throw.
        /// </summary>
        public const int GUIDSuffixLength = 33;

        /// <summary>
        /// A group caption key is this prefix plus the upper-cased group key, and a tooltip key is
        /// the caption key plus the postfix below.
        /// </summary>
        private const string GroupResourcePrefix = "TOOLBAR_GROUP_";
        private const string ToolTipDescriptionPostFix = "_DESCRIPTION";

        /// <summary>
        /// Maps functionality ids to their tools; it is filled once in Initialize and read by every
        /// lookup method.
        /// </summary>
        private ToolContainer<ToolbarTool> _toolContainer;
        /// <summary>
        /// An id with no entry counts as disabled, both in the commands' CanExecute and in
        /// GetFunctionalityEnabled.
        /// </summary>
        private Dictionary<Enum, bool> _enabledStateForFunctionalities;
        private ResourceManager _resourceManager;
        private bool _isTextVisible;
        /// <summary>
        /// When true, the upload, download, manage and template WebDrive tools start visible
        /// regardless of saved settings.
        /// </summary>
        private bool _resetWebDriveToolbarItems;
        /// <summary>
        /// When true, the license management tool is made always visible.
        /// </summary>
        private bool _appLicenseIsTrialOnly;

        /// <summary>
        /// The resource manager and flags are stored before Initialize because it reads them while
        /// building tools; Initialize replaces the dictionary created here.
        /// </summary>
        public MainToolbarVM(Dictionary<MainFunctionality, FunctionalityBinding> funtionalityBindings, string userGroupXml, string defaultGroupXml, ResourceManager resourceManager, bool resetWebDriveToolbarItems, bool appLicenseIsTrialOnly)
        {
            Trace.LogEnter("MainToolbarVM", "MainToolbarVM", "{0}, {1}", userGroupXml, defaultGroupXml);

            _enabledStateForFunctionalities = new Dictionary<Enum, bool>();
            _resourceManager = resourceManager;
            _resetWebDriveToolbarItems = resetWebDriveToolbarItems;
            _appLicenseIsTrialOnly = appLicenseIsTrialOnly;

            this.Initialize(funtionalityBindings, userGroupXml, defaultGroupXml);
        }

        public void SetFunctionalityEnabled(Enum toolId, bool isEnabled)
        {
            Trace.LogEnter("MainToolbarVM", "SetFunctionalityEnabled", "{0}, {1}", toolId, isEnabled);

            // Only ids in the container are recorded. The cast assumes the tool's command is the
            // RelayCommand built in Initialize, and raising CanExecuteChanged makes bound buttons
            // re-query the new state.
            if (_toolContainer.ContainsKey(toolId))
            {
                _enabledStateForFunctionalities[toolId] = isEnabled;
                ((RelayCommand)_toolContainer[toolId].CommandTool.Command).RaiseCanExecuteChanged();
            }
        }

        public bool GetFunctionalityEnabled(Enum toolId)
        {
            // Returns false for an unknown id, an id never set, or an id set to false.
            return _toolContainer.ContainsKey(toolId) && _enabledStateForFunctionalities.ContainsKey(toolId) && _enabledStateForFunctionalities[toolId];
        }

        public void SetFunctionalityChecked(Enum toolId, bool isChecked)
        {
            Trace.LogEnter("MainToolbarVM", "SetFunctionalityChecked", "{0}, {1}", toolId, isChecked);

            if (_toolContainer.ContainsKey(toolId))
            {
                // Unknown ids are ignored; only the command tool's IsGoingOn flag changes.
                _toolContainer[toolId].CommandTool.IsGoingOn = isChecked;
            }
        }

        public bool GetFunctionalityVisibility(Enum toolId)
        {
            // An unknown id reads as not visible.
            return _toolContainer.ContainsKey(toolId) && _toolContainer[toolId].IsVisible;
        }

        public void SetFunctionalityVisibility(Enum toolId, bool isVisible)
        {
            Trace.LogEnter("MainToolbarVM", "SetFunctionalityVisibility", "{0}, {1}", toolId, isVisible);

            if (_toolContainer.ContainsKey(toolId))
            {
                _toolContainer[toolId].IsVisible = isVisible;
            }
        }

        public void SetFunctionalityVisibilityTemporary(Enum toolId, bool temporaryVisiblity)
        {
            Trace.LogEnter("MainToolbarVM", "SetFunctionalityVisibilityTemporary", "{0}, {1}", toolId, temporaryVisiblity);

            if (_toolContainer.ContainsKey(toolId))
            {
                // Only TemporaryHideableTool instances react. The flag is inverted, so passing
                // false sets IsHiddenTemporary to true.
                if (_toolContainer[toolId] is TemporaryHideableTool tool)
                    tool.IsHiddenTemporary = !temporaryVisiblity;
            }
        }

        /// <summary>
        /// Both XMLs are parsed for visibilities, but tools and groups are built only from the
        /// default XML. A functionality that appears only in the user XML therefore gets no tool;
        /// the user XML only overrides visibility.
        /// </summary>
        private void Initialize(Dictionary<MainFunctionality, FunctionalityBinding> functionalityBindings, string userGroupXml, string defaultGroupXml)
        {
            Trace.LogEnter("MainToolbarVM", "Initialize", "{0}, {1}", userGroupXml, defaultGroupXml);

            _toolContainer = new ToolContainer<ToolbarTool>();
            _enabledStateForFunctionalities = new Dictionary<Enum, bool>();
            this.Groups = new ObservableCollection<Group>();

            Trace.LogDebug("Parsing user group xml...");
            var userSetVisibilities = GetVisibilities(userGroupXml);
            Trace.LogDebug("Parsing default group xml...");
            this.DefaultVisibilities = GetVisibilities(defaultGroupXml);

            // Group order and membership come from the default XML alone.
            var groups = ObjectFactory.GetInstance<ToolbarXml>().Parse(defaultGroupXml);

            groups.ForEach(
                groupDefinition =>
                {
                    // Example: a group key of "edit" loads the resource "TOOLBAR_GROUP_EDIT" as
                    // its caption.
                    Group group = new ToolbarGroup(groupDefinition.Key)
                                {
                                    Text = _resourceManager.GetString(GroupResourcePrefix + groupDefinition.Key.ToUpper())
                                };

                    groupDefinition.Value.ForEach(
                        descriptor =>
                        {
                            var functionality = descriptor.Functionality;
                            // Every functionality in the default XML must have a binding, or the
                            // dictionary indexer throws KeyNotFoundException.
                            var funtionalityBinding = functionalityBindings[functionality].Clone();

                            var fId = funtionalityBinding.FunctionalityID;
                            // Example: a 40-character id keeps its first 7 characters as the
                            // caption key. The caption resource must exist because Replace is
                            // called on it, and '&' becomes '_', which WPF treats as the
                            // access-key marker.
                            var fName = fId.Remove(fId.Length - GUIDSuffixLength);
                            string caption = _resourceManager.GetString(fName).Replace("&", "_");
                            string tooltip = _resourceManager.GetString(fName + ToolTipDescriptionPostFix);

                            // CanExecute reads the enabled map on each query, so every command
                            // starts disabled until SetFunctionalityEnabled is called with true.
                            var command = new RelayCommand(funtionalityBinding.Execute, () => _enabledStateForFunctionalities.ContainsKey(functionality) && _enabledStateForFunctionalities[functionality]);

                            var commandTool = new CommandTool(functionality, caption, command);
                            ToolbarTool thisTool = null;
                            // The seven WebDrive cases fall through to one block that chooses the
                            // tool type and visibility rule.
                            switch (functionality)
                            {
                                case MainFunctionality.WebDriveUploads:

                                case MainFunctionality.WebDriveDownloadDictationFile:

                                case MainFunctionality.WebDriveManageDictationFile:

                                case MainFunctionality.WebDriveUploadWordTemplates:

                                case MainFunctionality.WebDriveSendToTS:

                                case MainFunctionality.WebDriveRecallFromTS:

                                case MainFunctionality.WebDriveSendToTSDelayed:
                                    // The user XML's value wins; otherwise the default
                                    // descriptor's visibility is used.
                                    var savedVisibility = userSetVisibilities.ContainsKey(functionality)
                                          ? userSetVisibilities[functionality]
                                          : descriptor.IsVisible;

                                    // With the reset flag set, this yields true. It applies only
                                    // to the uploads, download, manage and template tools below;
                                    // the send and recall tools keep the saved value and are made
                                    // non-customizable.
                                    var saveVisibilityAfterRestarting = _resetWebDriveToolbarItems ? true : savedVisibility;

                                    if (functionality == MainFunctionality.WebDriveUploads)
                                    {
                                        thisTool = new WebDriveUploadsTool(commandTool, caption, descriptor.IsAlwaysVisible) { IsVisible = saveVisibilityAfterRestarting};
                                    }
                                    else if (functionality == MainFunctionality.WebDriveSendToTS || functionality == MainFunctionality.WebDriveSendToTSDelayed  || functionality ==   MainFunctionality.WebDriveRecallFromTS)
                                    {
                                        thisTool = new WebDriveSendToTSTool(commandTool, caption, descriptor.IsAlwaysVisible) { IsVisible = savedVisibility, IsCustomizable = false };
                                    }
                                    else if(functionality == MainFunctionality.WebDriveDownloadDictationFile || functionality == MainFunctionality.WebDriveManageDictationFile || functionality == MainFunctionality.WebDriveUploadWordTemplates)
                                    {
                                        thisTool = new TemporaryHideableTool(commandTool, caption, descriptor.IsAlwaysVisible) { IsVisible = saveVisibilityAfterRestarting};
                                    }                                   
                                    break;
                                case MainFunctionality.StartLicenseManagementTool:
                                    var alwaysVisible = _appLicenseIsTrialOnly || descriptor.IsAlwaysVisible; //if the remaining time is only one day or a few hours then the user must be able to apply a license code
                                    // Apart from the trial override of always-visible, this tool
                                    // takes its visibility the same way as the default case.
                                    thisTool = new ToolbarTool(commandTool, caption, alwaysVisible)
                                    {
                                        IsVisible = userSetVisibilities.ContainsKey(functionality)
                                                        ? userSetVisibilities[functionality]
                                                        : descriptor.IsVisible
                                    };
                                    break;
                                default:
                                    thisTool = new ToolbarTool(commandTool, caption, descriptor.IsAlwaysVisible)
                                    {
                                        IsVisible = userSetVisibilities.ContainsKey(functionality)
                                                        ? userSetVisibilities[functionality]
                                                        : descriptor.IsVisible
                                    };
                                    break;
                            }

                            // A null or empty description leaves the tooltip unchanged.
                            if (!string.IsNullOrEmpty(tooltip))
                            {
                                // The tooltip shows the caption followed by the extra description text defined in the resources.
                                thisTool.ToolTipText = thisTool.ToolTipText + Environment.NewLine + tooltip;
                            }

                            // The tool is registered in the container for id lookups and in its
                            // group for the Groups collection.
                            _toolContainer.Add(thisTool);
                            group.AddTool(thisTool);
                        });

                        // Each group is added only after all its tools are in it.
                        Groups.Add(group);
                });

            // Set last so the setter can push the hidden-text state to every tool already built.
            this.IsToolbarButtonTextVisible = false;
        }

        /// <summary>
        /// Each block runs only for certain level and role combinations. Inside a block, the tool's
        /// visibility follows a device and the tool is locked against customization. Example: at
        /// Standard level a non-author skips the recording and playback block, while every other
        /// combination runs it.
        /// </summary>
        public void InitializeDeviceDependentItemsVisibility(bool isDpmConnected, bool isSpeechMikeConnected, bool isFootControlConnected, bool isSpeechOneConnected)
        {
            Trace.LogEnter("MainToolbarVM", "InitializeDeviceDependentItemsVisibility", "{0}, {1}, {2}", isDpmConnected, isSpeechMikeConnected, isFootControlConnected);

            if (!(ApplicationInfo.I.Level == ApplicationLevel.Standard && ApplicationInfo.I.Role != Role.Author))
            {
                SetFunctionalityVisibility(MainFunctionality.RecordingControl, isDpmConnected);
                SetFunctionalityVisibility(MainFunctionality.PlaybackControl, isDpmConnected);

                // These lines index without a check, so both functionalities must be in the
                // default XML.
                _toolContainer[MainFunctionality.RecordingControl].IsCustomizable = false;
                _toolContainer[MainFunctionality.PlaybackControl].IsCustomizable = false;
            }

            // This runs only for authors above Standard level; the SpeechOne button block below
            // uses the same condition.
            if (ApplicationInfo.I.Level != ApplicationLevel.Standard && ApplicationInfo.I.Role == Role.Author)
            {
                SetFunctionalityVisibility(MainFunctionality.ESButton, isSpeechMikeConnected);

                _toolContainer[MainFunctionality.ESButton].IsCustomizable = false;
            }

            // At Standard level only transcriptionists get the foot control block.
            if (!(ApplicationInfo.I.Level == ApplicationLevel.Standard && ApplicationInfo.I.Role != Role.Transcriptionist))
            {
                SetFunctionalityVisibility(MainFunctionality.DisplayFootControlSettings, isFootControlConnected);

                _toolContainer[MainFunctionality.DisplayFootControlSettings].IsCustomizable = false;
            }
            // Above Standard level, the SpeechOne settings tool is hidden whatever devices are
            // connected.
            if (!(ApplicationInfo.I.Level == ApplicationLevel.Standard))
            {
                SetFunctionalityVisibility(MainFunctionality.DisplaySpeechOneSettings, false);
                _toolContainer[MainFunctionality.DisplaySpeechOneSettings].IsCustomizable = false;
            }
            if (ApplicationInfo.I.Level != ApplicationLevel.Standard && ApplicationInfo.I.Role == Role.Author)
            {
                SetFunctionalityVisibility(MainFunctionality.SpeechOneButton, isSpeechOneConnected);

                _toolContainer[MainFunctionality.SpeechOneButton].IsCustomizable = false;
            }


        }
        public void InitializeLoginSettingsDependentItemsVisibility(bool isLoginEnabled)
        {
            Trace.LogEnter("MainToolbarVM", "InitializeLoginSettingsDependentItemsVisibility", "{0}", isLoginEnabled);

            // LogOff is hidden when login is off, and it is customizable only when login is on.
            SetFunctionalityVisibility(MainFunctionality.LogOff, isLoginEnabled);
            _toolContainer[MainFunctionality.LogOff].IsCustomizable = isLoginEnabled;
        }

        /// <summary>
        /// Collects the IsVisible flag of every descriptor across all groups; a functionality
        /// listed twice keeps the value it has last.
        /// </summary>
        private static Dictionary<MainFunctionality, bool> GetVisibilities(string toolbarXml)
        {
            Trace.LogEnter("MainToolbarVM", "GetVisibilities", "{0}", toolbarXml);

            var userSetVisibilities = new Dictionary<MainFunctionality, bool>();

            var groups = ObjectFactory.GetInstance<ToolbarXml>().Parse(toolbarXml);

            groups.ForEach(
                kvp =>
                {
                    kvp.Value.ForEach(
                        descriptor =>
                        {
                            Trace.LogDebug("MainToolbarVM GetVisibilities: " + kvp.Key.ToString() + " " + descriptor.IsVisible.ToString());
                            userSetVisibilities[descriptor.Functionality] = descriptor.IsVisible;
                        });
                });

            return userSetVisibilities;
        }
        public ToolbarTool this[MainFunctionality id]
        {
            // No check is made for an unknown id; the result depends on ToolContainer's indexer.
            get { return _toolContainer[id]; }
        }
         public ObservableCollection<Group> Groups
        {
            // Set once in Initialize and then filled group by group.
            get; private set;
        }
        public virtual bool IsToolbarButtonTextVisible
        {
            get { return _isTextVisible; }
            set
            {
                _isTextVisible = value;
                // Every tool must be a ToolbarTool for this cast; the new value reaches all
                // existing tools at once.
                Groups.ForEach(x => x.Tools.ForEach(y => ((ToolbarTool)y).IsTextVisible = value));
            }
        }
         public Dictionary<MainFunctionality, bool> DefaultVisibilities
        {
            // Visibility per functionality as read from the default XML during Initialize.
            get;private set;
        }
         public Dictionary<MainFunctionality, bool> CurrentVisibilities
         {
             get
             {
                 // Add throws if one functionality appears in two groups, and each tool's ID must
                 // be a MainFunctionality.
                 var userSetVisibilities = new Dictionary<MainFunctionality, bool>();

                 Groups.ForEach(x => x.Tools.ForEach(y => userSetVisibilities.Add((MainFunctionality)y.ID, y.IsVisible)));

                 return userSetVisibilities;
             }

             set
             {
                 // Dynamically visible functionalities are skipped so saved settings cannot
                 // override device-driven visibility. Tools missing from value keep their current
                 // visibility, and extra keys in value are ignored.
                 Groups.ForEach(
                        x => x.Tools.ForEach(
                            y =>
                            {
                                MainFunctionality fId = (MainFunctionality)y.ID;
                                if (!DynamicallyVisibleFunctionalities.Contains(fId) && value.ContainsKey(fId))
                                {
                                    y.IsVisible = value[fId];
                                }
                            }));
             }
         }

         /// <summary>
         /// This methods defines the functionality which is shown according to the current conditions.
         /// These items will get the visibility as they should at the moment, i.e. either dependent on connected device etc.
         /// These functionalities shouldn't get visibility based on user settings.
         /// </summary>

         public List<MainFunctionality> DynamicallyVisibleFunctionalities
         {
             // A new list is built on each read, so changes to a returned list do not persist; the
             // CurrentVisibilities setter builds it once per tool.
             get { return new List<MainFunctionality>() {  MainFunctionality.PlaybackControl,    MainFunctionality.RecordingControl,                  
                                                           MainFunctionality.ESButton,           MainFunctionality.DisplayFootControlSettings,
                                                           MainFunctionality.DisplaySpeechOneSettings,    MainFunctionality.SpeechOneButton}; }
         }
    }
}
