/*
 * Backs a WPF window that edits one Diplom record, held in Dipl with its grades and courses, and
 * lists stored records in Diploms. Commands bound by the view reach IDataService to read, create,
 * update and delete records. After a save or delete, NewDiplom replaces Dipl with a blank record
 * that keeps the shared fields. Records chosen in the list go out through the MVVM Light messenger
 * and come back to this same instance, which loads them into Dipl. The selected tab index is
 * stored and passed to DocPDF for printing and checking.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FillBlank.Document;
using FillBlank.MessageInfrastructure;
using FillBlank.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace FillBlank.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Tab index set by TabSelectionChangedCommand and passed to DocPDF by Print and Check; it
        /// stays 0 until the first tab change.
        /// </summary>
        private int _CurrentTab;
        /// <summary>
        /// Every read, create, update and delete goes through this proxy. Only SendService checks
        /// it for null.
        /// </summary>
        private readonly IDataService _serviceProxy;
        private readonly MvvmDialogs.IDialogService dialogService;

        public ObservableCollection<Diplom> Diploms
        {
            get { return _Diploms; }
            set
            {
                _Diploms = value;
                RaisePropertyChanged("Diploms");
            }
        }

        public GradeName GradeNameObj
        {
            get { return _GradeNameObj; }
            set
            {
                _GradeNameObj = value;
                RaisePropertyChanged("GradeNameObj");
            }
        }

        public Diplom Dipl
        {
            get { return _Dipl; }
            set
            {
                _Dipl = value;
                RaisePropertyChanged("Dipl");
            }
        }

        public Grade Grad
        {
            get { return _Grad; }
            set
            {
                _Grad = value;
                RaisePropertyChanged("Grad");
            }
        }

        /// <summary>
        /// Shares the _Grad field with Grad, so setting either one changes both. Each setter raises
        /// only its own property name, so bindings to the other name are not notified.
        /// </summary>
        public Grade SelectedGrade
        {
            get { return _Grad; }
            set
            {
                _Grad = value;
                RaisePropertyChanged("SelectedGrade");
            }
        }

        public Course SelectedCourse
        {
            get { return _Course; }
            set
            {
                _Course = value;
                RaisePropertyChanged("SelectedCourse");
            }
        }

        public string DiplomFio
        {
            get { return _DiplomFio; }
            set
            {
                _DiplomFio = value;
                RaisePropertyChanged("DiplomFio");
            }
        }

        public RelayCommand ReadAllCommand { get; set; }
        public RelayCommand<Diplom> SaveCommand { get; set; }
        public RelayCommand<Diplom> DeleteCommand { get; set; }
        public RelayCommand DeleteGradeCommand { get; set; }
        public RelayCommand DeleteCourseCommand { get; set; }
        public RelayCommand NewCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        public RelayCommand<Diplom> SendDiplomCommand { get; set; }
        public RelayCommand HelpCommand { get; set; }
        public RelayCommand ParamsCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand CheckCommand { get; set; }
        public System.Windows.Input.ICommand TabSelectionChangedCommand { get; set; }
        public RelayCommand SendServiceCommand { get; set; }

        ViewModelBase _currentViewModel;
        private ObservableCollection<Diplom> _Diploms;
        private GradeName _GradeNameObj;
        private Diplom _Dipl;
        private Grade _Grad;
        private Course _Course;
        private string _DiplomFio;
        private ISettingsModel _settings = SettingsModelBuilder.GetNewSettings();

        /// <summary>
        /// Dipl starts with today's dates, so the form opens with current dates and NewDiplom
        /// carries them into each later blank record. ReceiveDiplom runs last, after Dipl is
        /// assigned, because it registers only when Dipl is not null.
        /// </summary>
        public MainViewModel(IDataService servPxy, MvvmDialogs.IDialogService dialogService)
        {
            _serviceProxy = servPxy;
            this.dialogService = dialogService;
            Diploms = new ObservableCollection<Diplom>();
            Dipl = new Diplom();
            Dipl.D2 = DateTime.Now;
            Dipl.D7D8 = DateTime.Now;
            Dipl.F22 = DateTime.Now;
            ReadAllCommand = new RelayCommand(GetDiploms);
            SaveCommand = new RelayCommand<Diplom>(SaveDiplom, CanSaveDiplom);
            DeleteCommand = new RelayCommand<Diplom>(DeleteDiplom, CanDeleteDiplom);
            DeleteGradeCommand = new RelayCommand(DeleteGrade);
            DeleteCourseCommand = new RelayCommand(DeleteCourse);
            NewCommand = new RelayCommand(NewDiplom, CanNewDiplom);
            SearchCommand = new RelayCommand(SearchDiplom);
            HelpCommand = new RelayCommand(Help);
            ParamsCommand = new RelayCommand(Params);
            PrintCommand = new RelayCommand(Print);
            CheckCommand = new RelayCommand(Check);
            SendServiceCommand = new RelayCommand(SendService);
            SendDiplomCommand = new RelayCommand<Diplom>(SendDiplom);
            TabSelectionChangedCommand = new RelayCommand<object>(SetCurrentTab);
            ReceiveDiplom();
        }

        /// <summary>
        /// Broadcasts the data service to any recipient registered for DialogMessageCommunicator.
        /// Nothing is sent when the proxy is null.
        /// </summary>
        private void SendService()
        {
            if (_serviceProxy != null)
            {
                Messenger.Default.Send<DialogMessageCommunicator>(new DialogMessageCommunicator
                {
                    Srp = _serviceProxy
                });
            }
        }

        /// <summary>
        /// The parameter must be a boxed int, or the cast throws InvalidCastException.
        /// </summary>
        private void SetCurrentTab(object parameter)
        {
            _CurrentTab = (int)parameter;
        }

        /// <summary>
        /// Ignores its argument and checks the edited Dipl: both D1 and D3 must be non-empty. A
        /// record just made by NewDiplom leaves these two unset, so Save stays disabled until they
        /// are filled in.
        /// </summary>
        private bool CanSaveDiplom(Diplom arg)
        {
            return !String.IsNullOrEmpty(Dipl.D1) & !String.IsNullOrEmpty(Dipl.D3);
        }

        /// <summary>
        /// Enabled only when Dipl has a nonzero Id, that is after it was created or loaded, so an
        /// unsaved blank cannot be replaced.
        /// </summary>
        private bool CanNewDiplom()
        {
            return Dipl.Id != 0;
        }

        /// <summary>
        /// The old Dipl's values and lists must be copied into locals before Dipl is reassigned,
        /// because after the assignment Dipl.Grades and Dipl.Courses refer to the new record. The
        /// blank keeps dates and D4–D6, D9, D10D11, F14, F26 and F30, and drops D1, D3 and Id.
        /// </summary>
        private void NewDiplom()
        {
            DateTime d2 = Dipl.D2;
            DateTime d7d8 = Dipl.D7D8;
            DateTime f22 = Dipl.F22;
            string d4 = Dipl.D4;
            string d5 = Dipl.D5;
            string d6 = Dipl.D6;
            string d9 = Dipl.D9;
            string f14 = Dipl.F14;
            string f26 = Dipl.F26;
            string f30 = Dipl.F30;
            string d10d11 = Dipl.D10D11;
            var grades = new List<Grade>();
            foreach (Grade grade in Dipl.Grades)
            {
                grades.Add(grade);
            }
            var courses = new List<Course>();
            foreach (Course crs in Dipl.Courses)
            {
                courses.Add(crs);
            }
            Diplom dpl = new Diplom
            {
                D2 = d2,
                F22 = f22,
                D7D8 = d7d8,
                D4 = d4,
                D5 = d5,
                D6 = d6,
                D9 = d9,
                F14 = f14,
                F26 = f26,
                F30 = f30,
                D10D11 = d10d11
            };
            Dipl = dpl;
            foreach (Grade g in grades)
            {
                // Copies get Id 0 and no Diplom link, so DeleteGrade treats them as unsaved and
                // removes them from the list only.
                Grade grade = new Grade
                {
                    Id = 0,
                    NameId = g.NameId,
                    NbHours = g.NbHours,
                    MarkId = g.MarkId
                };
                dpl.Grades.Add(grade);
            }
            foreach (Course c in courses)
            {
                Course course = new Course
                {
                    Id = 0,
                    NameId = c.NameId,
                    MarkId = c.MarkId
                };
                dpl.Courses.Add(course);
            }
        }

        private bool CanDeleteDiplom(Diplom arg)
        {
            return Dipl.Id != 0;
        }

        /// <summary>
        /// Answering No cancels. On Yes, the service delete and list removal run only for a stored
        /// record (Id not 0). NewDiplom then runs in every case, so the form is reset even for an
        /// unsaved record.
        /// </summary>
        private void DeleteDiplom(Diplom obj)
        {
            if (System.Windows.MessageBox.Show("Удалить?", "Потверждение",
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) ==
                System.Windows.MessageBoxResult.No)
                return;
            if (obj.Id != 0)
            {
                _serviceProxy.DeleteDiplom(obj);
                // Removes Dipl, not obj, from the list.
                Diploms.Remove(Dipl);
            }
            NewDiplom();
        }

        private void DeleteGrade()
        {
            if (SelectedGrade != null)
            {
                // A grade linked to a Diplom is deleted through the service and stays in the local
                // Dipl.Grades. An unlinked grade is only removed locally.
                if (SelectedGrade.Diplom != null)
                {
                    _serviceProxy.DeleteGrade(SelectedGrade);
                    return;
                }
                Dipl.Grades.Remove(SelectedGrade);
            }
        }

        private void DeleteCourse()
        {
            if (SelectedCourse != null)
            {
                // Same rule as DeleteGrade: linked courses are deleted through the service only,
                // and unlinked ones are removed from the local list only.
                if (SelectedCourse.Diplom != null)
                {
                    _serviceProxy.DeleteCourse(SelectedCourse);
                    return;
                }
                Dipl.Courses.Remove(SelectedCourse);
            }
        }

        public ViewModelBase CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (_currentViewModel == value)
                    return;
                _currentViewModel = value;
                RaisePropertyChanged("CurrentViewModel");
            }
        }

        private void GetDiploms()
        {
            // The wait cursor is shown until the list is reloaded. The list is cleared first, so
            // if the service call throws, Diploms is left empty.
            using (new WpfWaitCursor())
            {
                Diploms.Clear();
                var diploms = _serviceProxy.GetDiploms();
                foreach (Diplom d in diploms)
                {
                    Diploms.Add(d);
                }
            }
        }

        /// <summary>
        /// A record with Id 0 is created, and the service's returned id is stored on it. If that id
        /// is nonzero, Dipl is added to the list. Other records are updated in place. Either way
        /// the form is then reset by NewDiplom.
        /// </summary>
        private void SaveDiplom(Diplom dpl)
        {
            using (new WpfWaitCursor())
            {
                if (dpl.Id == 0)
                {
                    // An Id still 0 after this call means the record was not added to the list,
                    // and NewDiplom still resets the form.
                    dpl.Id = _serviceProxy.CreateDiplom(dpl);
                    // создать
                    if (dpl.Id != 0)
                        Diploms.Add(Dipl);
                }
                else
                {
                    _serviceProxy.UpdateDiplom(dpl);
                    // обновить
                }
                NewDiplom();
                // Raised again after NewDiplom, so bindings refresh once more against the new
                // blank record.
                RaisePropertyChanged("Dipl");
            }
        }

        /// <summary>
        /// Loads every record and filters in memory by the start of D3 with a culture-sensitive
        /// StartsWith. For example, DiplomFio "Ив" keeps "Иванов" and drops "Петров". A null
        /// DiplomFio becomes the empty prefix, which keeps every record whose D3 is not null.
        /// Records with a null D3 are always excluded.
        /// </summary>
        private void SearchDiplom()
        {
            Diploms.Clear();
            var diploms = _serviceProxy.GetDiploms();
            var dps = diploms.Where(e => e.D3 != null && e.D3.StartsWith(DiplomFio ?? string.Empty));
            foreach (var dp in dps)
            {
                Diploms.Add(dp);
            }
        }

        /// <summary>
        /// Messenger.Default also delivers this message to the handler that ReceiveDiplom
        /// registered on this instance. A list selection therefore ends up assigned to Dipl, the
        /// same object and not a copy.
        /// </summary>
        private void SendDiplom(Diplom dpl)
        {
            if (dpl != null)
            {
                Messenger.Default.Send<DiplomMessageCommunicator>(new DiplomMessageCommunicator { Dpl = dpl });
            }
        }

        private void ReceiveDiplom()
        {
            if (Dipl != null)
            {
                // Replaces Dipl with whatever record any sender puts in the message. Edits made to
                // the previous Dipl and not saved are dropped.
                Messenger.Default.Register<DiplomMessageCommunicator>(this, (dpl) =>
                {
                    Dipl = dpl.Dpl;
                });
            }
        }

        private void Help()
        {
            // Opens the help dialog with this view model as owner. The dialog's result is not
            // used.
            HelpShow(viewModel => this.dialogService.ShowDialog<HelpDialog>(this, viewModel));
        }

        private void HelpShow(
            Func<HelpDialogViewModel, bool?> showDialog)
        {
            var viewModel = new HelpDialogViewModel();
            showDialog(viewModel);
        }

        private void Params()
        {
            ParamsShow(viewModel => this.dialogService.ShowDialog<ParamsDialog>(this, viewModel));
        }

        private void ParamsShow(
            Func<ParamsDialogViewModel, bool?> showDialog)
        {
            // The params dialog gets the same data service, so changes it makes go to the same
            // store.
            var viewModel = new ParamsDialogViewModel(_serviceProxy);
            showDialog(viewModel);
        }

        private void Print()
        {
            // Both Print and Check build a DocPDF from the current Dipl, saved or not, and pass
            // the last selected tab index.
            var doc = new DocPDF(Dipl);
            doc.Print(_CurrentTab);
        }

        private void Check()
        {
            var doc = new DocPDF(Dipl);
            doc.Check(_CurrentTab);
        }
    }
}
