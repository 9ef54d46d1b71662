/*
 * Shows a DataGrid row's one-based position for display, and as a markup extension can be used
 * directly in XAML, where every use receives the same shared converter instance.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;
using System.Windows.Controls;

namespace FillBlank.Converters
{
   public class RowToIndexConverter : MarkupExtension, IValueConverter
   {
      private static RowToIndexConverter converter = null;

      public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
      {
         DataGridRow row = value as DataGridRow;
         // GetIndex counts from zero, so the first row displays 1; anything that is not a
         // DataGridRow gives -1.
         if (row != null) {return row.GetIndex() + 1;}
         return -1;
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
            throw new NotSupportedException();
      }

      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         // Created on the first XAML use and returned again on every later use.
         if (converter == null) {converter = new RowToIndexConverter();}
         return converter;
      }
   }
}
