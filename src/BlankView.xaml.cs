/*
 * Shows grade names and course names in two data grids, loading both from DataService, and reloads
 * a grid when a Messenger message says its names changed. The constructor creates the observable
 * collections, fills them, binds the grids to them and then registers both message handlers. Tab
 * changes are passed to the MainViewModel command along with the selected index.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using FillBlank.MessageInfrastructure;
using FillBlank.Model;
using FillBlank.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace FillBlank
{
    /// <summary>
    /// Interaction logic for BlankView.xaml
    /// </summary>
    public partial class BlankView : UserControl
    {
        private DataService _Proxy;
        public ObservableCollection<GradeName> _MainGradeNames;
        public ObservableCollection<CourseName> _MainCourseNames;

        private bool Chang { get; set; }

        public BlankView()
        {
            InitializeComponent();

            _Proxy = new DataService();
            dgr_GradeName.ItemsSource = _Proxy.GetGradeNames();
            dgr_CourseName.ItemsSource = _Proxy.GetCourseNames();

            _Proxy = new DataService();
            _MainGradeNames = new ObservableCollection<GradeName>();
            _MainCourseNames = new ObservableCollection<CourseName>();
            GetGradeNames();
            GetCourseNames();

            // Binding the grids to these collections means later reloads, which clear and refill
            // them in place, appear without rebinding.
            dgr_GradeName.ItemsSource = _MainGradeNames;
            dgr_CourseName.ItemsSource = _MainCourseNames;

            ReceiveGradeName();
            ReceiveCourseName();
        }

        private void tab_Cntrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as the data grids, so only
            // events raised by the tab control itself reach the command.
            if (e.OriginalSource == tab_Cntrl)
            {
                (DataContext as MainViewModel)?.TabSelectionChangedCommand.Execute(tab_Cntrl.SelectedIndex);
            }
        }

        private void GetGradeNames()
        {
            // Clearing first makes a reload replace the list instead of appending duplicates.
            _MainGradeNames.Clear();
            foreach (var r in _Proxy.GetGradeNames())
            {
                _MainGradeNames.Add(r);
            }
        }

        private void GetCourseNames()
        {
            _MainCourseNames.Clear();
            foreach (var r in _Proxy.GetCourseNames())
            {
                _MainCourseNames.Add(r);
            }
        }

        private void ReceiveGradeName()
        {
            Messenger.Default.Register<ChangeGradeNameMessageCommunicator>(this,
                spl =>
                {
                    // Chang is shared by both handlers, and a message whose flag is false is
                    // stored but triggers no reload.
                    Chang = spl.ChangeGradeName;
                    if (Chang)
                    {
                        GetGradeNames();
                    }
                });
        }

        private void ReceiveCourseName()
        {
            Messenger.Default.Register<ChangeCourseNameMessageCommunicator>(this,
                spl =>
                {
                    Chang = spl.ChangeCourseName;
                    if (Chang)
                    {
                        GetCourseNames();
                    }
                });
        }
    }
}
