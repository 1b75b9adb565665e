/*
 * Makes whatever type this provider is attached to be described and built as a plain UserControl.
 * Reflection lookups and instance creation both go to UserControl's own provider, so a request for
 * the attached type yields a UserControl.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SpExec.Core.UI.Helpers
{
    public class AbstractUserControlProvider : TypeDescriptionProvider
    {
        public AbstractUserControlProvider()
            : base(TypeDescriptor.GetProvider(typeof(UserControl)))
        {
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            return typeof(UserControl);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            objectType = typeof(UserControl);
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }
}
