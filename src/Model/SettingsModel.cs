/*
 * Keeps the application's settings in memory, backed by the Properties.Settings.Default store. The
 * constructor loads every value through the same property setters that callers use, and each
 * setter ignores an unchanged value and otherwise marks Modified. Save writes everything back only
 * when something changed, while Reload discards in-memory edits by re-reading the store. Fonts are
 * stored as their Source strings and rebuilt into FontFamily objects when loaded.
 */
using System.Windows.Media;

namespace FillBlank.Model
{
   internal class SettingsModel : ISettingsModel
   {
      private string _Caption;
      private string _Place;
      private string _Blank;

      private int _DTop;
      private int _DLeft;

      private int _FTop;
      private int _FLeft;

      private int _BTop;
      private int _BLeft;

      private FontFamily _FntTitle;
      private FontFamily _FntText;
      private FontFamily _FntData;

      private double _FntTitleSize;   
      private double _FntTextSize;
      private double _FntDataSize;

      public SettingsModel()
      {
         LoadSettings();
      }

      public string Caption
      {
         get { return _Caption; }
         set
         {
            // Equal values return early so that assigning the same text again does not flag a
            // change; string == compares contents, not references.
            if (_Caption == value) return;
            _Caption = value;
            Modified = true;
         }
      }
      public string Place
      {
         get { return _Place; }
         set
         {
            if (_Place == value) return;
            _Place = value;
            Modified = true;
         }
      }
      public string Blank
      {
         get { return _Blank; }
         set
         {
            if (_Blank == value) return;
            _Blank = value;
            Modified = true;
         }
      }

      public int DTop
      {
         get { return _DTop; }
         set
         {
            if (_DTop == value) return;
            _DTop = value;
            Modified = true;
         }
      }
      public int DLeft
      {
         get { return _DLeft; }
         set
         {
            if (_DLeft == value) return;
            _DLeft = value;
            Modified = true;
         }
      }

      public int FTop
      {
         get { return _FTop; }
         set
         {
            if (_FTop == value) return;
            _FTop = value;
            Modified = true;
         }
      }
      public int FLeft
      {
         get { return _FLeft; }
         set
         {
            if (_FLeft == value) return;
            _FLeft = value;
            Modified = true;
         }
      }

      public int BTop
      {
         get { return _BTop; }
         set
         {
            if (_BTop == value) return;
            _BTop = value;
            Modified = true;
         }
      }
      public int BLeft
      {
         get { return _BLeft; }
         set
         {
            if (_BLeft == value) return;
            _BLeft = value;
            Modified = true;
         }
      }

      public FontFamily FntTitle
      {
         get { return _FntTitle; }
         set
         {
            if (_FntTitle == value) return;
            _FntTitle = value;
            Modified = true;
         }
      }
      public FontFamily FntText
      {
         get { return _FntText; }
         set
         {
            if (_FntText == value) return;
            _FntText = value;
            Modified = true;
         }
      }
      public FontFamily FntData
      {
         get { return _FntData; }
         set
         {
            if (_FntData == value) return;
            _FntData = value;
            Modified = true;
         }
      }

      public double FntTitleSize
      {
         get { return _FntTitleSize; }
         set
         {
            // An exact double comparison: any difference at all, even a rounding one, marks
            // Modified.
            if (_FntTitleSize == value) return;
            _FntTitleSize = value;
            Modified = true;
         }
      }
      public double FntTextSize
      {
         get { return _FntTextSize; }
         set
         {
            if (_FntTextSize == value) return;
            _FntTextSize = value;
            Modified = true;
         }
      }
      public double FntDataSize
      {
         get { return _FntDataSize; }
         set
         {
            if (_FntDataSize == value) return;
            _FntDataSize = value;
            Modified = true;
         }
      }
      /// <summary>
      /// Set by any setter that changes a value and cleared only by SaveSettings and Reload;
      /// outside code can only read it.
      /// </summary>
      public bool Modified { get; private set; }

      /// <summary>
      /// Copies every property into the store, persists it, then clears Modified. Fonts are saved
      /// via their Source, so FntTitle, FntText and FntData must not be null here or a
      /// NullReferenceException is thrown.
      /// </summary>
      private void SaveSettings()
      {
            Properties.Settings.Default.Caption = Caption;
            Properties.Settings.Default.Place = Place;
            Properties.Settings.Default.Blank = Blank;

            Properties.Settings.Default.DTop = DTop;
            Properties.Settings.Default.DLeft = DLeft;

            Properties.Settings.Default.FTop = FTop;
            Properties.Settings.Default.FLeft = FLeft;

            Properties.Settings.Default.BTop = BTop;
            Properties.Settings.Default.BLeft = BLeft;

            Properties.Settings.Default.FntTitle = FntTitle.Source;
            Properties.Settings.Default.FntText = FntText.Source;
            Properties.Settings.Default.FntData = FntData.Source;

            Properties.Settings.Default.FntTitleSize = FntTitleSize;
            Properties.Settings.Default.FntTextSize = FntTextSize;
            Properties.Settings.Default.FntDataSize = FntDataSize;

            // Modified is cleared only after this call returns, so an exception from it leaves the
            // changes still flagged.
            Properties.Settings.Default.Save();
            Modified = false;
      }
      /// <summary>
      /// Assigns every stored value through the public setters, so each value that differs from the
      /// current field sets Modified; callers decide whether to clear it afterwards.
      /// </summary>
      private void LoadSettings()
      {
         Caption = Properties.Settings.Default.Caption;
         Place = Properties.Settings.Default.Place;
         Blank = Properties.Settings.Default.Blank;

         DTop = Properties.Settings.Default.DTop;
         DLeft = Properties.Settings.Default.DLeft;

         FTop = Properties.Settings.Default.FTop;
         FLeft = Properties.Settings.Default.FLeft;

         BTop = Properties.Settings.Default.BTop;
         BLeft = Properties.Settings.Default.BLeft;

         // Each stored source string becomes a new FontFamily, the reverse of saving .Source in
         // SaveSettings.
         FntTitle = new FontFamily(Properties.Settings.Default.FntTitle);
         FntText = new FontFamily(Properties.Settings.Default.FntText);
         FntData = new FontFamily(Properties.Settings.Default.FntData);

         FntTitleSize = Properties.Settings.Default.FntTitleSize;
         FntTextSize = Properties.Settings.Default.FntTextSize;
         FntDataSize = Properties.Settings.Default.FntDataSize;
      }

      /// <summary>
      /// Drops unsaved edits by re-reading the store; the flag is cleared after loading because the
      /// setters have just set it.
      /// </summary>
      public void Reload()
      {
         LoadSettings();
         Modified = false;
      }
      public void Save()
      {
         // Nothing is written when no setter has changed a value since the last save or reload.
         if (!Modified) {return;}
         SaveSettings();
      }
   }
}
