/*
 * Pairs a functionality ID with the action that runs it; Clone makes a new binding that shares the
 * same delegate, so only the settable ID can then differ.
 */
using System;

namespace SpExec.Functionality.Main
{
    public class FunctionalityBinding
    {
        public FunctionalityBinding(string functionalityID, Action execute)
        {
            this.FunctionalityID = functionalityID;
            this.Execute = execute;
        }

        public string FunctionalityID { get; set; }

        public Action Execute { get; private set; }

        public FunctionalityBinding Clone()
        {
            return new FunctionalityBinding(this.FunctionalityID, this.Execute);
        }
    }
}
