// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;

namespace NXOpen.MenuBar
{
    /// <summary>Keeps each menu action by name so that the host can run it.</summary>
    public class MenuBarManager
    {
        public enum CallbackStatus { Continue, Cancel, Error }

        public delegate CallbackStatus ActionCallback(MenuButtonEvent buttonEvent);

        public delegate int ConfigureContextMenu(ContextMenu menu, ContextMenuProperties props);

        private readonly Dictionary<string, ActionCallback> actions = new Dictionary<string, ActionCallback>();
        private readonly Dictionary<string, MenuButton> buttons = new Dictionary<string, MenuButton>();
        private readonly Dictionary<string, ConfigureContextMenu> contextMenus = new Dictionary<string, ConfigureContextMenu>();

        /// <summary>The names of the actions added so far.</summary>
        public IEnumerable<string> ActionNames { get { return actions.Keys; } }

        public void AddMenuAction(string actionName, ActionCallback callback)
        {
            actions[actionName] = callback;
        }

        public CallbackStatus RunAction(string actionName)
        {
            ActionCallback callback;
            if (!actions.TryGetValue(actionName, out callback))
                throw new ArgumentException("No menu action named " + actionName);
            return callback(new MenuButtonEvent(GetButtonFromName(actionName)));
        }

        public MenuButton GetButtonFromName(string name)
        {
            MenuButton button;
            if (!buttons.TryGetValue(name, out button))
                buttons[name] = button = new MenuButton(name);
            return button;
        }

        public void RegisterConfigureContextMenuCallback(string name, string menuName, ConfigureContextMenu callback)
        {
            contextMenus[name] = callback;
        }

        /// <summary>A right click: the context menu is made and every registered callback
        /// configures it, with props.Context the context clicked on. Returns the menu's entries.</summary>
        public List<string> RightClick(string context)
        {
            ContextMenu menu = new ContextMenu();
            foreach (ConfigureContextMenu callback in contextMenus.Values)
                callback(menu, new ContextMenuProperties { Context = context });
            return menu.Entries;
        }
    }

    public class MenuButton
    {
        public MenuButton(string name) { Name = name; }

        public string Name { get; }
    }

    public class MenuButtonEvent
    {
        public MenuButtonEvent(MenuButton button) { ActiveButton = button; }

        public MenuButton ActiveButton { get; }
    }

    public class ContextMenuProperties
    {
        public string Context { get; set; }
    }

    public class ContextMenu
    {
        /// <summary>The entries in order: a button's name, or "-" for a separator.</summary>
        public List<string> Entries { get; } = new List<string>();

        public void AddMenuButton(MenuButton button, int position)
        {
            Entries.Insert(Math.Min(position, Entries.Count), button.Name);
        }

        public void AddSeparator(int position)
        {
            Entries.Insert(Math.Min(position, Entries.Count), "-");
        }
    }
}
