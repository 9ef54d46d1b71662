/*
 * Factory returning a freshly loaded SettingsModel typed as ISettingsModel.
 */
namespace FillBlank.Model
{
   internal class SettingsModelBuilder
   {
      public static ISettingsModel GetNewSettings()
      {
         return new SettingsModel();
      }
   }
}
