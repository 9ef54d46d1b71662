/*
 * View model for the help dialog: when built it names itself Help, loads the Help.xps package
 * read-only and exposes its fixed document sequence for a viewer, and Ok reports a true result.
 */
using FillBlank.Model;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using MvvmDialogs;

namespace FillBlank.ViewModel
{
  public class HelpDialogViewModel : ViewModelBase, IModalDialogViewModel
  {
    private bool? dialogResult;

    public HelpDialogViewModel()
    {
      ViewModelBaseExtension.SetName(this, "Help");

      OkCommand = new RelayCommand(Ok);

      // Создание нового XPS-дапумента и загрузка его из файла.
      System.Windows.Xps.Packaging.XpsDocument xpsDoc = new System.Windows.Xps.Packaging.XpsDocument("Help.xps", System.IO.FileAccess.Read);
      // The file name is relative, so it resolves against the process's current directory; the
      // view binds to this page sequence, not to the package itself.
      XpsDoc = xpsDoc.GetFixedDocumentSequence();
    }

    public bool? DialogResult
    {
      get { return dialogResult; }

      // MVVM Light's Set raises PropertyChanged only when the value changes; Ok is the only place
      // that sets it.
      private set { this.Set(() => this.DialogResult, ref dialogResult, value); }
    }

    public ICommand OkCommand { get; }

    private void Ok()
    {
      DialogResult = true;
    }

    public IDocumentPaginatorSource XpsDoc
    {
      get { return _xpsDoc; }
      set
      {
        _xpsDoc = value;
        RaisePropertyChanged("XpsDoc");
      }
    }

    IDocumentPaginatorSource _xpsDoc;
  }
}
