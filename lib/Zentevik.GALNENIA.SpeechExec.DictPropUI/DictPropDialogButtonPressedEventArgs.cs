using Zentevik.GALNENIA.SpeechExec.Common.Property;

namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    /// <summary>The dialog is about to close: the handler checks the edited properties and may keep it open with Cancel.</summary>
    public class DictPropDialogButtonPressedEventArgs
    {
        public DictPropDialogButtonPressedEventArgs(enDictPropDialogPressedButtonEnum pressedButton, PropertyColl properties, bool allRequiredPropertiesFilledBeforeShow)
        {
            PressedButton = pressedButton;
            Properties = properties;
            AllRequiredPropertiesFilledBeforeShow = allRequiredPropertiesFilledBeforeShow;
        }

        public enDictPropDialogPressedButtonEnum PressedButton { get; private set; }

        /// <summary>The properties as edited in the dialog.</summary>
        public PropertyColl Properties { get; private set; }

        /// <summary>Whether every required property had a value when the dialog opened.</summary>
        public bool AllRequiredPropertiesFilledBeforeShow { get; private set; }

        public bool Cancel { get; set; }
    }
}
