using System.Windows;

namespace FillBlank
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Empty override; base.OnStartup is not called, so Startup handlers never run.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
        }
    }
}
