/*
 * Contract for application settings: three text values, three top/left position pairs, and three
 * font families with sizes. Modified reports unsaved changes; Reload re-reads the stored values
 * and Save persists them.
 */
using System.Windows.Media;

namespace FillBlank.Model
{
   internal interface ISettingsModel
   {
      string Caption { get; set; }
      string Place { get; set; }
      string Blank { get; set; }
      
      int DTop { get; set; }
      int DLeft { get; set; }

      int FTop { get; set; }
      int FLeft { get; set; }

      int BTop { get; set; }
      int BLeft { get; set; }

      FontFamily FntTitle { get; set; }
      double FntTitleSize { get; set; }

      FontFamily FntData { get; set; }
      double FntDataSize { get; set; }

      FontFamily FntText { get; set; }
      double FntTextSize { get; set; }

      bool Modified { get; }

      void Reload();
      void Save();
   }
}
