/*
 * Keeps an ordered list of ButtonTools under a name and derives group-level visibility from them.
 * Tools enter and leave only through AddTool and RemoveTool, which also set each tool's Group
 * back-reference; outside code sees a read-only wrapper over the same list. Changes to the private
 * list subscribe or unsubscribe the group from each tool's PropertyChanged. A tool's IsVisible
 * change is re-announced as changes to the group's IsVisible and HasNotVisibleItems, which are
 * recomputed on every read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Common.Tools
{
    public abstract class Group : ObservableObject
    {
        #region Constructors

        /// <summary>
        /// The wrapper and the collection handler are set up before anything is added, so every
        /// tool that enters the list gets subscribed.
        /// </summary>
        public Group(string name)
        {
            Trace.LogEnter(nameof(Group), nameof(Group), "{0}", name);

            _tools = new ObservableCollection<ButtonTool>();
            Tools = new ReadOnlyObservableCollection<ButtonTool>(_tools);
            _tools.CollectionChanged += Tools_CollectionChanged;
            
            Name = name;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The tool is added first, so it is already subscribed when its Group changes; that
        /// notification is not IsVisible and is ignored. Adding the same tool twice lists it twice
        /// and subscribes it twice.
        /// </summary>
        public void AddTool(ButtonTool tool)
        {
            Trace.LogEnter(nameof(Group), nameof(AddTool));

            _tools.Add(tool);
            tool.Group = this;
        }

        /// <summary>
        /// The collection event unsubscribes the removed tool. Group is set to null even if the
        /// tool was not in the list, because Remove's result is not checked.
        /// </summary>
        public void RemoveTool(ButtonTool tool)
        {
            Trace.LogEnter(nameof(Group), nameof(RemoveTool));

            _tools.Remove(tool);
            tool.Group = null;
        }

        /// <summary>
        /// Old items are detached before new ones are attached. The Tools change is raised only
        /// when the event carries new items, so a removal on its own does not raise it.
        /// </summary>
        private void Tools_CollectionChanged(object sender, NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            Trace.LogEnter(nameof(Group), nameof(Tools_CollectionChanged));

            if (collectionChangedEventArgs.OldItems is not null)
            {
                foreach (ButtonTool tool in collectionChangedEventArgs.OldItems)
                {
                    tool.PropertyChanged -= Tool_PropertyChanged;
                }
            }

            if (collectionChangedEventArgs.NewItems is not null)
            {
                foreach (ButtonTool tool in collectionChangedEventArgs.NewItems)
                {
                    tool.PropertyChanged += Tool_PropertyChanged;
                }
                RaisePropertyChanged(_ToolsChangedArgs);
            }
        }

        /// <summary>
        /// Only IsVisible changes matter here, and both derived properties are raised because
        /// either may flip. For example, with tools [visible, hidden], hiding the first makes
        /// IsVisible false while HasNotVisibleItems stays true.
        /// </summary>
        private void Tool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ButtonTool tool && e.PropertyName == tool.GetPropertyName(x=>x.IsVisible))
            {
                RaisePropertyChanged(_IsGroupVisibleChangedArgs);
                RaisePropertyChanged(_IsHasNotVisibleItemsChangedArgs);
            }
        }

        #endregion

        #region Properties

        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;

                    RaisePropertyChanged(_NameChangedArgs);
                }
            }
        }
        [NotNotifyProperty]
        public ReadOnlyObservableCollection<ButtonTool> Tools { get; }

        /// <summary>
        /// True as soon as one tool is visible; an empty group is not visible.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                foreach (ButtonTool tool in _tools)
                {
                    if (tool.IsVisible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True if any tool is hidden; an empty group returns false, so IsVisible and
        /// HasNotVisibleItems can both be false.
        /// </summary>
        public bool HasNotVisibleItems
        {
            get
            {
                foreach (ButtonTool tool in _tools)
                {
                    if (!tool.IsVisible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Separate from Name, and nothing in this class sets it.
        /// </summary>
        public string Text
        {
            get => _Text;
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    RaisePropertyChanged(_TextChangedArgs);
                }
            }
        }

        #endregion

        #region Event Args Caches
        private static readonly PropertyChangedEventArgs _NameChangedArgs = CreateArgs<Group>(o => o.Name);
        private static readonly PropertyChangedEventArgs _ToolsChangedArgs = CreateArgs<Group>(o => o.Tools);
        private static readonly PropertyChangedEventArgs _IsGroupVisibleChangedArgs = CreateArgs<Group>(o => o.IsVisible);
        private static readonly PropertyChangedEventArgs _IsHasNotVisibleItemsChangedArgs = CreateArgs<Group>(o => o.HasNotVisibleItems);
        private static readonly PropertyChangedEventArgs _TextChangedArgs = CreateArgs<Group>(o => o.Text);
        #endregion

        #region Members

        private string _name;
        private ObservableCollection<ButtonTool> _tools;
        private string _Text;
        #endregion
    }
}
