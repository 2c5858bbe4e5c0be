// Stand-in for the host application's plug-in framework (GisCore): the plug-in base, its events
// and menu controls, as the plug-in calls them. Not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using GisCore.PluginInterfaces;

namespace GisCore
{
    public interface IPluginInfo
    {
        string Title { get; }
    }

    /// <summary>
    /// Base of a plug-in. Every subclass is exported as SinglePlugin, so the host finds it and
    /// calls Initialized once its window is up.
    /// </summary>
    [InheritedExport(typeof(SinglePlugin))]
    public abstract class SinglePlugin : IPluginInfo, IPartImportsSatisfiedNotification, IDisposable
    {
        [Import]
        protected IEventManager _eventManager;

        public abstract string Title { get; }

        public virtual void OnImportsSatisfied()
        {
        }

        public abstract void Initialized();

        public abstract void NotifyEvent(IPluginInfo sender, PluginEvent e);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class PluginEvent
    {
        public PluginEvent(string name)
        {
            Name = name;
            Data = new Dictionary<string, object>();
        }

        public string Name { get; private set; }

        public Dictionary<string, object> Data { get; private set; }
    }

    public class PluginEventException : Exception
    {
        public PluginEventException(string message) : base(message)
        {
        }
    }

    public enum MenuControlType
    {
        Button,
        MenuItem
    }

    public class MenuControlRegistration
    {
        public string Path { get; set; }

        public int Index { get; set; }

        public MenuControlType MenuType { get; set; }
    }

    /// <summary>
    /// A control a plug-in places in the host's menu. Every subclass is exported as MenuControl;
    /// its control is created once, on first use.
    /// </summary>
    [InheritedExport(typeof(MenuControl))]
    public abstract class MenuControl
    {
        private FrameworkElement _control;

        public MenuControlRegistration Registration
        {
            get { return GetRegistration(); }
        }

        public FrameworkElement Control
        {
            get { return _control ?? (_control = GetRegistrationControl()); }
        }

        protected abstract MenuControlRegistration GetRegistration();

        protected abstract FrameworkElement GetRegistrationControl();
    }
}

namespace GisCore.PluginInterfaces
{
    public interface IEventManager
    {
        /// <summary>
        /// The listener's NotifyEvent receives every event of this name.
        /// </summary>
        void RegisterEvent(SinglePlugin listener, string eventName);

        void RaiseEvent(IPluginInfo sender, PluginEvent e);
    }

    public interface IControlManager
    {
        MenuControl GetMenuControl(Type type);
    }
}
