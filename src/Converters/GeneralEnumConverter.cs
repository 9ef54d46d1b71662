using System;
using System.Windows.Data;
using System.Globalization;

namespace FillBlank.Converters
{
   public class GeneralEnumConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         Enum GEC = null;
         if ((parameter is Type)) {
            GEC = ((Enum)Enum.Parse(((Type)parameter), value.ToString()));
         }
         return GEC;
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         int ogec = 0;
         if ((parameter is Type)) {
            ogec = (int)Enum.Parse(((Type)parameter), value.ToString());
         }
         return ogec;
      }
   }
}
