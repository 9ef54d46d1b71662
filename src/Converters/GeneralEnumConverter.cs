/*
 * Converts between enum values and their names for WPF bindings, using the enum Type passed as the
 * converter parameter; any other parameter makes Convert return null and ConvertBack 0.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace FillBlank.Converters
{
   public class GeneralEnumConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         Enum result = null;
         if ((parameter is Type)) {
            result = ((Enum)Enum.Parse(((Type)parameter), value.ToString()));
         }
         return result;
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         int result = 0;
         if ((parameter is Type)) {
            // The text of value is parsed, so a name or numeric string both work; unboxing the
            // result to int succeeds only for int-based enums.
            result = (int)Enum.Parse(((Type)parameter), value.ToString());
         }
         return result;
      }
   }
}
