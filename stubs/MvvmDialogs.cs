// Stand-in for MvvmDialogs, which no registry serves: modal dialogs shown for a view model.
// Only the members that FillBlank calls, written from those calls.
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace MvvmDialogs
{
   public interface IModalDialogViewModel : INotifyPropertyChanged
   {
      bool? DialogResult { get; }
   }

   public interface IDialogService
   {
      bool? ShowDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window, new();
   }

   public class DialogService : IDialogService
   {
      public bool? ShowDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window, new()
      {
         var dialog = new T { DataContext = viewModel };
         dialog.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.DataContext == ownerViewModel);
         PropertyChangedEventHandler closer = (sender, e) =>
         {
            if (e.PropertyName == "DialogResult") dialog.DialogResult = viewModel.DialogResult;
         };
         viewModel.PropertyChanged += closer;
         try
         {
            return dialog.ShowDialog();
         }
         finally
         {
            viewModel.PropertyChanged -= closer;
         }
      }
   }
}
