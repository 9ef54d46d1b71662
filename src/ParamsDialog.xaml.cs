/*
 * Code-behind for the ParamsDialog window: each of its two lists passes its selected item to the
 * matching command of the dialog's view model when its selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using FillBlank.ViewModel;

namespace FillBlank
{
    /// <summary>
    /// Interaction logic for ParamsDialog.xaml
    /// </summary>
    public partial class ParamsDialog : Window
    {
        public ParamsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SelectedItem is null when the selection is cleared, and the command receives it as it
        /// is.
        /// </summary>
        private void lst_GradeNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ParamsDialogViewModel)DataContext).SendGradeNameCommand.Execute(lst_GradeNames.SelectedItem);
        }

        private void lst_CourseNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ParamsDialogViewModel)DataContext).SendCourseNameCommand.Execute(lst_CourseNames.SelectedItem);
        }
    }
}
