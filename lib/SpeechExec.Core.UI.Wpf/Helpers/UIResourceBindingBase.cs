using System.Collections.Generic;
using System.Resources;

namespace SpExec.Core.UI.Wpf.Helpers
{
    /// <summary>
    /// A binding source for localized texts: XAML binds to the indexer with a resource key, and the
    /// text comes from the first registered resource manager that holds it.
    /// </summary>
    public abstract class UIResourceBindingBase
    {
        private readonly List<ResourceManager> _resourceManagers = new List<ResourceManager>();

        protected UIResourceBindingBase()
        {
            RegisterStringResourceManager();
        }

        public string this[string key]
        {
            get
            {
                foreach (ResourceManager resourceManager in _resourceManagers)
                {
                    string text = resourceManager.GetString(key);
                    if (text != null)
                        return text;
                }
                return key;
            }
        }

        protected abstract void RegisterStringResourceManager();

        protected void AddTypeToResourceManagerMapping(ResourceManager resourceManager)
        {
            _resourceManagers.Add(resourceManager);
        }
    }
}
