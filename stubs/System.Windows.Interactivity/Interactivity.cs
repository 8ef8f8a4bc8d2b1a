// Stand-in for Blend's System.Windows.Interactivity (its NuGet package is WPF-only and cannot load here):
// behaviors, triggers and their actions, attached to an element and detached from it.
using System.Collections.Generic;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// What behaviors, triggers and actions share: the element they are attached to.
    /// </summary>
    public abstract class AttachedObject : DependencyObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        public virtual void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public virtual void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : AttachedObject where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    public abstract class TriggerAction : AttachedObject
    {
        protected internal abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>
    /// A trigger: its actions are attached to its element with it, and run when it invokes them.
    /// </summary>
    public abstract class TriggerBase<T> : AttachedObject where T : DependencyObject
    {
        private readonly List<TriggerAction> _actions = new List<TriggerAction>();

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }

        public IList<TriggerAction> Actions
        {
            get { return _actions; }
        }

        public override void Attach(DependencyObject dependencyObject)
        {
            foreach (var action in _actions) action.Attach(dependencyObject);
            base.Attach(dependencyObject);
        }

        public override void Detach()
        {
            base.Detach();
            foreach (var action in _actions) action.Detach();
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in _actions) action.Invoke(parameter);
        }
    }
}
