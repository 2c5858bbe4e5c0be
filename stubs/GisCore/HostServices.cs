// Stand-in for the host application's own parts (GisCore): the control manager that places the
// plug-ins' menu controls and the event manager that passes events between plug-ins. Plain
// versions written for the example host, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using GisCore.PluginInterfaces;
using Telerik.Windows.Controls;

namespace GisCore
{
    [Export]
    [Export(typeof(IControlManager))]
    public class ControlManager : IControlManager
    {
        private const string RibbonTab = "HomeRibbonTab/";

        [ImportMany]
        private IEnumerable<MenuControl> _menuControls = null;

        /// <summary>
        /// Places each control by its registration path and index: "HomeRibbonTab/" on the ribbon
        /// itself, "HomeRibbonTab/&lt;name&gt;" in the ribbon group of that name.
        /// </summary>
        public void PlaceControls(Panel ribbon)
        {
            var ordered = _menuControls.OrderBy(c => c.Registration.Index).ToList();
            foreach (var control in ordered.Where(c => c.Registration.Path == RibbonTab))
                ribbon.Children.Add(control.Control);

            foreach (var control in ordered.Where(c => c.Registration.Path != RibbonTab))
            {
                var groupName = control.Registration.Path.Substring(RibbonTab.Length);
                var group = ribbon.Children.OfType<RadRibbonGroup>().FirstOrDefault(g => g.Name == groupName);
                if (group != null)
                    group.Items.Add(control.Control);
            }
        }

        public MenuControl GetMenuControl(Type type)
        {
            return _menuControls.FirstOrDefault(c => c.GetType() == type);
        }
    }

    [Export]
    [Export(typeof(IEventManager))]
    public class EventManager : IEventManager
    {
        private readonly Dictionary<string, List<SinglePlugin>> _listeners = new Dictionary<string, List<SinglePlugin>>();

        /// <summary>
        /// Every raised event, for the host's own display.
        /// </summary>
        public event Action<IPluginInfo, PluginEvent> EventRaised;

        public void RegisterEvent(SinglePlugin listener, string eventName)
        {
            List<SinglePlugin> listeners;
            if (!_listeners.TryGetValue(eventName, out listeners))
                _listeners[eventName] = listeners = new List<SinglePlugin>();
            listeners.Add(listener);
        }

        public void RaiseEvent(IPluginInfo sender, PluginEvent e)
        {
            List<SinglePlugin> listeners;
            if (_listeners.TryGetValue(e.Name, out listeners))
            {
                foreach (var listener in listeners.ToArray())
                    listener.NotifyEvent(sender, e);
            }
            if (EventRaised != null)
                EventRaised(sender, e);
        }
    }
}
