/*
 * Code-behind for the main window that hands the list's selected item to the main view model
 * whenever the selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using FillBlank.ViewModel;

namespace FillBlank
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws unless DataContext holds a MainViewModel.
        /// </summary>
        private void lst_Diploms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MainViewModel)DataContext).SendDiplomCommand.Execute(lst_Diploms.SelectedItem);
        }
    }
}
