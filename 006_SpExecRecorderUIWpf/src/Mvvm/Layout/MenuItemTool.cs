/*
 * A menu entry that is one of three kinds. It is a command item, a separator, or a parent whose
 * children come from groups flattened by MenuItemGroupCollection. A parent without a command is
 * visible while any child is visible, and it raises IsVisible when that state flips. A parent can
 * also show the image of whichever child command is going on. A command item reads its gesture
 * text from MenuItemHotkeys when it is built.
 */
using System.ComponentModel;
using SpExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec;
using System;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Core.UI.Wpf.Mvvm;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Common.Tools;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class MenuItemTool : Tool
    {
        /// <summary>
        /// Every constructor sets this, with an empty collection for leaf items and separators, so
        /// Children is never null.
        /// </summary>
        private MenuItemGroupCollection _menuItemGroup;

        private CommandTool _commandTool;

        private static readonly PropertyChangedEventArgs _IsVisibleChangedArgs = ObservableObject.CreateArgs<MenuItemTool>(o => o.IsVisible);
        private bool _isVisible;

        /// <summary>
        /// Cached result of the last child scan, returned by IsVisible for items that have no
        /// command and are not separators.
        /// </summary>
        private bool _isAnyChildVisible;
        
        private static readonly PropertyChangedEventArgs _IsImageIdChangedArgs = ObservableObject.CreateArgs<MenuItemTool>(o => o.ImageId);
        private RecorderMenuItem _imageId;

        private static readonly PropertyChangedEventArgs _GestureTextChangedArgs = ObservableObject.CreateArgs<MenuItemTool>(o => o.GestureText);
        private string _gestureText;

        public MenuItemTool(RecorderMenuItem id, MenuItemGroup[] menuItemGroup) : this(id, menuItemGroup, false)
        {
            Tracer.LogEnter();            
        }

        /// <summary>
        /// Children here is the flattened list, so the loop also visits the separators inserted
        /// between groups. The visibility update runs again for each child, but it raises an event
        /// only when the result changes.
        /// </summary>
        public MenuItemTool(RecorderMenuItem id, MenuItemGroup[] menuItemGroup, bool useImageOfCheckedSubMenuItem) : base(id)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "MenuItemTool", "{0}", new object[]{useImageOfCheckedSubMenuItem});
            _menuItemGroup = new MenuItemGroupCollection(menuItemGroup);
            ImageId = id;
            CommandTool = new CommandTool(id, null);
            foreach (MenuItemTool subItem in this.Children)
            {
                subItem.PropertyChanged += new PropertyChangedEventHandler(SubMenuItem_PropertyChanged);
                UpdateVisibleBasedOnSubMenuItems();
                // Image tracking is wired only for children that have a command, because a
                // separator's CommandTool property is null.
                if (useImageOfCheckedSubMenuItem && subItem.HasCommand)
                {
                    subItem.CommandTool.PropertyChanged += new PropertyChangedEventHandler(SubMenuItemCommandTool_PropertyChanged);
                    UpdateImageIdBasedOnSubMenuItems();
                }
            }
        }

        /// <summary>
        /// A separator starts visible, and the owning MenuItemGroupCollection then decides whether
        /// it shows.
        /// </summary>
        public MenuItemTool() : base(RecorderMenuItem.Separator)
        {
            Tracer.LogEnter();            
            _menuItemGroup = new MenuItemGroupCollection(new MenuItemGroup[0]);
            _commandTool = new CommandTool(RecorderMenuItem.Separator, null);
            IsSeparator = true;
            IsVisible = true;

        }

        /// <summary>
        /// The text falls back to empty when commandTool or its Text is null. The gesture text is
        /// read once here, so SetHotkeyList must run before these items are built for shortcuts to
        /// appear.
        /// </summary>
        public MenuItemTool(RecorderMenuItem id, CommandTool commandTool) : base(id, (commandTool != null && commandTool.Text != null) ? commandTool.Text : String.Empty)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "MenuItemTool");
            _menuItemGroup = new MenuItemGroupCollection(new MenuItemGroup[0]);
            ImageId = id;
            CommandTool = commandTool;
            GestureText = MenuItemHotkeys.I.GetHotkeyString(id);            
        }

        // We want to show check mark on the recorder menu item if one of the sub menu items is checked, therefore we need to find the checked one
        // and make it's id same as the id of the sub menu item.
        private void SubMenuItemCommandTool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "SubMenuItemCommandTool_PropertyChanged");
            CommandTool cmd = sender as CommandTool;
            if (cmd != null)
            {
                if (e.PropertyName == cmd.GetPropertyName(x => x.IsGoingOn))
                {
                    UpdateImageIdBasedOnSubMenuItems();
                }
            }
        }

        /// <summary>
        /// The last ongoing child in order wins. If no child is ongoing, ImageId keeps its previous
        /// value and does not go back to this item's own id.
        /// </summary>
        private void UpdateImageIdBasedOnSubMenuItems()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "UpdateImageIdBasedOnSubMenuItems");
            foreach (MenuItemTool subItem in this.Children)
            {
                if (subItem.HasCommand && subItem.CommandTool.IsGoingOn)
                {
                    this.ImageId = subItem.ImageId;
                }
            }
        }

        private void SubMenuItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "SubMenuItem_PropertyChanged");
            MenuItemTool menuItem = sender as MenuItemTool;
            if (menuItem != null)
            {
                if (e.PropertyName == menuItem.GetPropertyName(x => x.IsVisible))
                {
                    UpdateVisibleBasedOnSubMenuItems();
                }
            }
        }

        /// <summary>
        /// Example: when the last visible child hides, the value flips from true to false and
        /// IsVisible is raised. When one of two visible children hides, nothing is raised.
        /// </summary>
        private void UpdateVisibleBasedOnSubMenuItems()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemTool", "UpdateVisibleBasedOnSubMenuItems");
            var wasAnyChildVisible = _isAnyChildVisible;
            _isAnyChildVisible = false;
            foreach (MenuItemTool subItem in this.Children)
            {
                if (subItem.IsVisible)
                {
                    _isAnyChildVisible = true;
                    break;
                }
            }

            if (_isAnyChildVisible != wasAnyChildVisible)
            {
                RaisePropertyChanged(_IsVisibleChangedArgs);
            }
        }

        public RelayCommand RelayCommand { get; private set; }

        [NotNotifyProperty]
        public CommandTool CommandTool { get; private set; }

        [NotNotifyProperty]
        public bool HasCommand
        {
            get
            {
                // A CommandTool without a Command counts as no command, so such an item uses the
                // child-derived visibility.
                return CommandTool != null && CommandTool.Command != null;
            }
        }

        [NotNotifyProperty]
        public ObservableKeyedCollection<MenuItemTool> Children
        {
            get { return _menuItemGroup.Children; }
        }

        [NotNotifyProperty]
        public bool IsSeparator { get; set; }

        public bool IsVisible
        {
            get
            {
                // For parent items the getter ignores _isVisible. A value written through the
                // setter shows only on command items and separators, though it still raises the
                // event.
                if(!HasCommand && !IsSeparator)
                {
                    return _isAnyChildVisible;
                }

                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    RaisePropertyChanged(_IsVisibleChangedArgs);
                }
            }
        }

        public RecorderMenuItem ImageId
        {
            get { return _imageId; }
            set
            {
                if (_imageId != value)
                {
                    _imageId = value;
                    RaisePropertyChanged(_IsImageIdChangedArgs);
                }
            }
        }

        public string GestureText
        {
            get { return _gestureText; }
            set
            {
                if(_gestureText != value)
                {
                    _gestureText = value;
                    RaisePropertyChanged(_GestureTextChangedArgs);
                }
            }
        }
    }
}
