using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow
{
    /// <summary>
    /// Contains workflow definitions like the status before an operation is executed
    /// such as a 'read only' property, which when set may show 'special' screens
    /// </summary>
    public class WorkflowDetails
    {
        WorkflowAction _action;
        bool _isReadOnly;
        string _warningMessage;

        /// <summary>
        /// Create an instance of a WorkflowDetails
        /// </summary>
        /// <param name="action">'Enum' indicating the action involved</param>
        public WorkflowDetails(WorkflowAction action)
        {
            _action = action;
        }

        /// <summary>
        /// Create an instance of a WorkflowDetails
        /// </summary>
        /// <param name="action">'Enum' indicating the action involved</param>
        /// <param name="isReadOnly">Boolean state indicating the document 'readonly' state</param>
        public WorkflowDetails(WorkflowAction action, bool isReadOnly)
            : this(action)
        {
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Create an instance of a WorkflowDetails
        /// </summary>
        /// <param name="action">'Enum' indicating the action involved</param>
        /// <param name="isReadOnly">Boolean state indicating the document 'readonly' state</param>
        /// <param name="warningMessage">Message indicating any warnings that needs to be shown to the user</param>
        public WorkflowDetails(WorkflowAction action, bool isReadOnly, string warningMessage)
            : this(action, isReadOnly)
        {
            _warningMessage = warningMessage;
        }

        /// <summary>
        /// Compare object with external object for equlity
        /// </summary>
        /// <param name="obj">External object to be compared against</param>
        /// <returns>true/false</returns>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to WorkflowDetails return false.
            WorkflowDetails s = obj as WorkflowDetails;
            if ((object)s == null)
            {
                return false;
            }

            return Equals(s);
        }

        /// <summary>
        /// Rich comparison to object
        /// </summary>
        /// <param name="s">External object to be compared against</param>
        /// <returns>true/false</returns>
        public bool Equals(WorkflowDetails s)
        {
            // If parameter is null return false:
            if ((object)s == null)
            {
                return false;
            }

            return _isReadOnly == s._isReadOnly
                && _action == s._action
                && this.HasWarningMessage == s.HasWarningMessage;
        }

        /// <summary>
        /// Rich comparison operator overload
        /// </summary>
        /// <param name="a">First object</param>
        /// <param name="b">Second object</param>
        /// <returns>true/false</returns>
        public static bool operator ==(WorkflowDetails a, WorkflowDetails b)
        {
            if ((object)a == null)
            {
                if ((object)b == null)
                {
                    return true;
                }

                return false;
            }

            return a.Equals(b);
        }

        /// <summary>
        /// Rich not-equal to comparison operator overload
        /// </summary>
        /// <param name="a">First object</param>
        /// <param name="b">Second object</param>
        /// <returns>true/false</returns>
        public static bool operator !=(WorkflowDetails a, WorkflowDetails b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Custom 'ToString' to aid in debugging
        /// </summary>
        /// <returns>Description of the class in a string</returns>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", _action, _isReadOnly, HasWarningMessage);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = _action.GetHashCode();
                hash = (hash * 397) ^ _isReadOnly.GetHashCode();
                hash = (hash * 397) ^ HasWarningMessage.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Is there any warning messages for this action/state?
        /// </summary>
        public bool HasWarningMessage
        {
            get
            {
                return !string.IsNullOrEmpty(_warningMessage);
            }
        }

        public string WarningMessage
        {
            get { return _warningMessage; }
        }

        /// <summary>
        /// 'Enum' indicating the action involved. Could be based on "Action"
        /// </summary>
        public WorkflowAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Boolean state indicating the document 'readonly' state
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }
    }
}
