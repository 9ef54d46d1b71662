/*
 * Checks that the SetName and DisplayName extensions keep a separate name for each ViewModelBase
 * instance, even when two objects share the same class.
 */
using FillBlank.ViewModel;
using GalaSoft.MvvmLight;
using Xunit;

namespace FillBlank.Tests
{
   public class ViewModelBaseExtensionTests
   {
      private class NamedViewModel : ViewModelBase
      {
      }

      [Fact]
      public void EachViewModelKeepsItsOwnName()
      {
         var help = new NamedViewModel();
         var settings = new NamedViewModel();
         help.SetName("Help");
         settings.SetName("Параметры");

         Assert.Equal("Help", help.DisplayName());
         Assert.Equal("Параметры", settings.DisplayName());
      }
   }
}
