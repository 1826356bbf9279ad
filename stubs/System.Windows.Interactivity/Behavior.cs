// Stand-in for System.Windows.Interactivity (the Blend SDK), which the package registry does not
// serve: Behavior<T> and the Interaction.Behaviors attached collection that XAML uses to attach
// one to an element.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Animatable
    {
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// In this stub, Attach only stores the object and calls OnAttached. The Blend SDK's
        /// Behavior instead throws InvalidOperationException when the behavior is already attached
        /// to another object, or when the object is not of the behavior's type T.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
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

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Owner;

        public BehaviorCollection()
        {
            ((Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (sender, e) =>
            {
                if (Owner == null)
                    return;
                if (e.OldItems != null)
                    foreach (Behavior behavior in e.OldItems)
                        behavior.Detach();
                if (e.NewItems != null)
                    foreach (Behavior behavior in e.NewItems)
                        behavior.Attach(Owner);
            };
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = obj };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
