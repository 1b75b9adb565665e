/*
 * Builds the command buttons of the folder toolbar from functionality bindings and keeps their
 * enabled state in step with reported availability. AddTool creates each button with a relay
 * command whose CanExecute reads a shared dictionary of enabled states.
 * FunctionalityEnabledChanged updates that dictionary and makes the matching buttons re-query
 * their commands. A button therefore stays disabled until its functionality has been reported as
 * enabled at least once.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Functionality.Main;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;

namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
    public class FolderToolbarVM : ObservableObject
    {
        /// <summary>
        /// Last reported enabled state per functionality, read by each button's CanExecute; a
        /// missing key counts as disabled.
        /// </summary>
        private Dictionary<Enum, bool> _enabledStateForFunctionalities;
        private ResourceManager _textResourceManager;

        public FolderToolbarVM(Dictionary<MainFunctionality, FunctionalityBinding> functionalityBindings, ResourceManager textResourceManager)
        {
            Trace.LogEnter(nameof(FolderToolbarVM), nameof(FolderToolbarVM));
            _enabledStateForFunctionalities = new Dictionary<Enum, bool>();
            _textResourceManager = textResourceManager;
            Buttons = new ObservableCollection<Tool>();
            FunctionalityBindings = functionalityBindings;
        }

        public Dictionary<MainFunctionality, FunctionalityBinding> FunctionalityBindings { get; set; }

        public void AddTool(MainFunctionality mainFunctionality)
        {
            Trace.LogEnter(nameof(FolderToolbarVM), nameof(AddTool));
            // Throws KeyNotFoundException when no binding is registered for the functionality. The
            // button works on a clone of the binding.
            var functionalityBinding = FunctionalityBindings[mainFunctionality].Clone();
            string text = "";
            if(mainFunctionality == MainFunctionality.RecorderSettings)
            {
                text = _textResourceManager.GetString("TEXT_RECORDER_SETTINGS");
            }
            else
            {
                // The resource key is the FunctionalityID with its last 33 characters removed; an
                // ID shorter than that makes Remove throw. Each & is turned into _, the character
                // WPF uses to mark an access key.
                text = _textResourceManager.GetString(functionalityBinding.FunctionalityID.Remove(functionalityBinding.FunctionalityID.Length - MainToolbarVM.GUIDSuffixLength)).Replace("&", "_");
            }
            // CanExecute is evaluated each time WPF queries it, so it always reads the current
            // dictionary entry rather than a captured value.
            var commandTool = new Core.UI.Wpf.Mvvm.Foundation.RelayCommand(functionalityBinding.Execute, () => { return _enabledStateForFunctionalities.ContainsKey(mainFunctionality) ? _enabledStateForFunctionalities[mainFunctionality] : false; });
            // The final true marks the tool as always visible.
            var buttonTemplate = new ToolbarTool(new CommandTool(mainFunctionality, text, commandTool), text, true);
            Buttons.Add(buttonTemplate);
        }

        public ObservableCollection<Tool> Buttons { private set; get; }


        public void FunctionalityEnabledChanged(MainFunctionality mainFunctionality, bool newEnabledState)
        {
            Trace.LogEnter(nameof(FolderToolbarVM), nameof(FunctionalityEnabledChanged), "{0}", newEnabledState);
            // The indexer adds or overwrites the entry, so repeated reports just replace the
            // state.
            _enabledStateForFunctionalities[mainFunctionality] = newEnabledState;
            // The loop casts each entry to ToolbarTool, which holds for every button AddTool
            // creates. RaiseCanExecuteChanged makes WPF call the CanExecute lambda again and
            // update the button's enabled look.
            foreach(ToolbarTool button in Buttons)
            {
                if((MainFunctionality)button.ID == mainFunctionality)
                {
                    ((Core.UI.Wpf.Mvvm.Foundation.RelayCommand)button.CommandTool.Command).RaiseCanExecuteChanged();
                }
            }
        }

    }
}
