using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using MvvmDialogs;
using FillBlank.Model;

namespace FillBlank.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // The provider must be set before any ServiceLocator.Current call, including the
            // MainWindow getter.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // With a factory registration, SimpleIoc creates the instance on first request and
            // then returns that same instance.
            SimpleIoc.Default.Register<IDialogService>(() => new DialogService());

            SimpleIoc.Default.Register<IDataService>(() => new DataService());
            // Without a factory, SimpleIoc builds MainViewModel by constructor injection from the
            // registrations above.
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel MainWindow
        {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }
    }
}
