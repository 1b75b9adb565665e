using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;

namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Checking out SpeechDrive dictations before their properties dialog, or checking them in after it.</summary>
    public class EditDictationPropertiesThreadParam : WebDriveThreadParamBase
    {
        public EditDictationPropertiesThreadParam(EditDictationPropertiesVM viewModel, bool isSimplePlayer)
        {
            ViewModel = viewModel;
            IsSimplePlayer = isSimplePlayer;
        }

        public EditDictationPropertiesThreadParam(EditDictationPropertiesVM viewModel, EditDictationPropertiesCheckInType checkInType)
        {
            ViewModel = viewModel;
            CheckInType = checkInType;
        }

        public EditDictationPropertiesVM ViewModel { get; }

        public bool IsSimplePlayer { get; }

        public EditDictationPropertiesCheckInType CheckInType { get; }

        /// <summary>The dictations the check-out opened for editing.</summary>
        public string[] OpenedDictations { get; set; }
    }
}
