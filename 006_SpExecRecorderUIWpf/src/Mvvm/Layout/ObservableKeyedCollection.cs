/*
 * Observable list of menu tools that also indexes each item by its ID for lookup. InsertItem and
 * ClearItems keep the list and the dictionary in step. Removing, replacing or moving an item
 * throws NotImplementedException, so items can only be added or cleared. GetItem searches only
 * this level, while GetItemFromAllChildren also descends into each keyed item's Children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class ObservableKeyedCollection<T> : ObservableCollection<T> where T : MenuItemTool
    {
        #region Fields

        /// <summary>
        /// Holds every item whose ID is not RecorderMenuItem.None; items with None stay in the list
        /// but cannot be looked up.
        /// </summary>
        private Dictionary<Enum, T> _keyedCollection;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new ObservableKeyedCollection object.
        /// </summary>
        internal ObservableKeyedCollection()
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "ObservableKeyedCollection");

            _keyedCollection = new Dictionary<Enum, T>();
        }


        #endregion

        #region Methods

        protected override void ClearItems()
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "ClearItems");

            base.ClearItems();
            _keyedCollection.Clear();
        }

        protected override void InsertItem(int index, T item)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "InsertItem", "{0}", index);

            base.InsertItem(index, item);
            // ID has to hold a RecorderMenuItem for this cast to succeed. A second item with the
            // same ID makes Dictionary.Add throw after the item is already in the list.
            if ((RecorderMenuItem)item.ID != RecorderMenuItem.None)
            {
                _keyedCollection.Add(item.ID, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "RemoveItem", "{0}", index);

            throw new NotImplementedException();
        }

        protected override void SetItem(int index, T item)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "SetItem", "{0}", index);

            throw new NotImplementedException();
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "MoveItem", "{0}, {1}", oldIndex, newIndex);

            throw new NotImplementedException();
        }

        public T GetItem(RecorderMenuItem id)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "GetItem");

            T item;
            if (id != RecorderMenuItem.None && _keyedCollection.TryGetValue(id, out item))
            {
                return item;
            }
            return null;
        }

        public T GetItemFromAllChildren(RecorderMenuItem id)
        {
            Trace.LogEnter("ObservableKeyedCollection<T>", "GetItemFromAllChildren");

            if (id == RecorderMenuItem.None)
            	return null;

            // The search is depth first and stops at the first match; items with ID None are not
            // keyed, so their children are never searched.
            T itemFound = null;
            
            if (_keyedCollection.ContainsKey(id))
                itemFound = _keyedCollection[id];
            else            
                foreach (T menuItem in _keyedCollection.Values)
                {
                    itemFound = (T)menuItem.Children.GetItemFromAllChildren(id);
                    if (itemFound != null)
                        break;
                }
            return itemFound;
        }

        #endregion
    }
}
