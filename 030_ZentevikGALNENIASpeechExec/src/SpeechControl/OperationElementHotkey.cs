/*
 * Runs a stored keyboard shortcut by turning its Hotkey into a list of inputs and sending them, as
 * long as the target process is in the foreground. The Hotkey is saved to XML and read back as a
 * nested child element.
 */
using System;
using System.Linq;
using SpeechExec.Core.WinAPI;
using System.Xml.Linq;

using System.Windows;


namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    public class OperationElementHotkey : OperationElementBase
    {
        public Hotkey Hotkey
        {
            get { return _Hotkey; }
            // A real change also raises Description so bindings to the step's text refresh.
            set { if (SetValue(ref _Hotkey, value, nameof(Hotkey))) FirePropertyChangedEvent("Description"); }
        }

        public OperationElementHotkey()
        {
            Trace.LogEnter(nameof(OperationElementHotkey), nameof(OperationElementHotkey));
        }

        public OperationElementHotkey(XElement operationElementXElement)
        {
            Trace.LogEnter(nameof(OperationElementHotkey), nameof(OperationElementHotkey));
            Trace.Log("Construct from XElement.");
            Hotkey = new Hotkey(operationElementXElement.Element("Hotkey"));
        }

        public override OperationElementType Type => OperationElementType.Hotkey;

        public override bool Execute()
        {
            Trace.LogEnter(nameof(OperationElementHotkey), nameof(Execute));
            Trace.Log("Hotkey to send: " + Hotkey?.ToString());

            // The input list is built before the foreground check, so it is built even when the
            // run is skipped.
            var inputList = Hotkey.GetInputList();
            if (!CanExecute())
            {
                return true; // no execution -> this is no error, just ignore this command and treat it as succeeded
            }

            // The result of SendInput becomes the step's result.
            inputList.AddModifierKeyManagement();
            return inputList.SendInput();
        }
        public override XElement GetXElement()
        {
            Trace.LogEnter(nameof(OperationElementHotkey), nameof(GetXElement));
            // Nests the Hotkey's own element, which the XML constructor reads back as the child
            // named Hotkey.
            return new XElement("OperationElement",
                                new XAttribute("Type", Type.ToString()),
                                Hotkey.GetXElement());
        }

        public override object Clone()
        {
            Trace.LogEnter(nameof(OperationElementHotkey), nameof(Clone));

            // Builds a new Hotkey with the same Key and Modifiers, so editing the clone's shortcut
            // leaves the original untouched; ExecutionContext is not copied.
            OperationElementHotkey clone = new OperationElementHotkey()
            {
                Hotkey = new Hotkey()
                {
                    Key = this.Hotkey.Key,
                    Modifiers = this.Hotkey.Modifiers,
                }
            };

            return clone;
        }
        private Hotkey _Hotkey;
    }
}
