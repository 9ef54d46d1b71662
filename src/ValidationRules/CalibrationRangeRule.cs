/*
 * WPF validation rule that accepts only text parsing as an integer within Min..Max inclusive; an
 * empty string is checked as 0.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace FillBlank.ValidationRules
{
  public class CalibrationRangeRule : ValidationRule
  {
    private int _min;
    private int _max;

    public CalibrationRangeRule()
    {

    }

    public int Min
    {
      get { return _min; }
      set { _min = value; }
    }

    public int Max
    {
      get { return _max; }
      set { _max = value; }
    }

    public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
    {
      int numVal = 0;
      try
      {
        // Null, non-string or non-digit input, and numbers beyond the Int32 range, all throw here
        // and are reported as non-numeric.
        if (((string)value).Length > 0)
        {
          numVal = Int32.Parse((String)value);
        }
      }
      catch (Exception e)
      {
        return new ValidationResult(false, "Нечисловые символы " + e.Message);
      }

      // With Min 1 and Max 10, "10" passes and "11" fails; both bounds default to 0, so an unset
      // rule accepts only 0 or empty text.
      if ((numVal < Min) || (numVal > Max))
      {
        return new ValidationResult(false, "Введите число в диапозоне: " + Min.ToString() + " - " + Max.ToString() + ".");
      }

      return new ValidationResult(true, null);
    }
  }
}
