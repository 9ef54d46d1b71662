/*
 * Enumeration with two members carrying explicit values 0 and 3.
 */
namespace FillBlank.ViewModel
{
   public enum BlankEnum { Бакалавр = 0, Аспирант = 3}
}
