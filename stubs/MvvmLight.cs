// Stand-in for MVVM Light (GalaSoft.MvvmLight, .CommandWpf, .Messaging, .Ioc), which no registry serves.
// Only the members that FillBlank calls, written from those calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight
{
   public abstract class ViewModelBase : INotifyPropertyChanged
   {
      public event PropertyChangedEventHandler PropertyChanged;

      public virtual void RaisePropertyChanged(string propertyName)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

      protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T newValue)
      {
         if (EqualityComparer<T>.Default.Equals(field, newValue)) return false;
         field = newValue;
         RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
         return true;
      }
   }
}

namespace GalaSoft.MvvmLight.CommandWpf
{
   public class RelayCommand : RelayCommand<object>
   {
      public RelayCommand(Action execute, Func<bool> canExecute = null)
         : base(parameter => execute(), canExecute == null ? (Func<object, bool>)null : parameter => canExecute())
      {
      }
   }

   public class RelayCommand<T> : ICommand
   {
      private readonly Action<T> _execute;
      private readonly Func<T, bool> _canExecute;

      public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
      {
         _execute = execute;
         _canExecute = canExecute;
      }

      public event EventHandler CanExecuteChanged
      {
         add { CommandManager.RequerySuggested += value; }
         remove { CommandManager.RequerySuggested -= value; }
      }

      public bool CanExecute(object parameter)
      {
         return _canExecute == null || _canExecute((T)parameter);
      }

      public void Execute(object parameter)
      {
         // This stub runs the action without consulting CanExecute and casts the argument
         // unchanged. MVVM Light's RelayCommand checks CanExecute first and converts a convertible
         // argument to T.
         _execute((T)parameter);
      }
   }
}

namespace GalaSoft.MvvmLight.Messaging
{
   public class Messenger
   {
      private readonly List<KeyValuePair<Type, Delegate>> _actions = new List<KeyValuePair<Type, Delegate>>();

      public static Messenger Default { get; } = new Messenger();

      public void Register<TMessage>(object recipient, Action<TMessage> action)
      {
         // The recipient is ignored and the action is kept by a strong reference, whereas MVVM
         // Light stores it weakly together with its recipient.
         _actions.Add(new KeyValuePair<Type, Delegate>(typeof(TMessage), action));
      }

      public void Send<TMessage>(TMessage message)
      {
         foreach (var action in _actions.Where(a => a.Key == typeof(TMessage)).ToList())
         {
            ((Action<TMessage>)action.Value)(message);
         }
      }
   }
}

namespace GalaSoft.MvvmLight.Ioc
{
   public class SimpleIoc : ServiceLocatorImplBase
   {
      private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
      private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

      public static SimpleIoc Default { get; } = new SimpleIoc();

      public void Register<TInterface>(Func<TInterface> factory) where TInterface : class
      {
         // A second registration silently replaces the first here, whereas SimpleIoc throws when a
         // type is registered twice.
         _factories[typeof(TInterface)] = factory;
      }

      public void Register<TClass>() where TClass : class
      {
         var constructor = typeof(TClass).GetConstructors()[0];
         _factories[typeof(TClass)] = () => constructor.Invoke(
            constructor.GetParameters().Select(p => DoGetInstance(p.ParameterType, null)).ToArray());
      }

      protected override object DoGetInstance(Type serviceType, string key)
      {
         object instance;
         if (!_instances.TryGetValue(serviceType, out instance))
         {
            instance = _factories[serviceType]();
            _instances[serviceType] = instance;
         }
         return instance;
      }

      protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
      {
         return new[] { DoGetInstance(serviceType, null) };
      }
   }
}
