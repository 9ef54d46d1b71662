/*
 * Enumeration of five members with explicit values 6, 5, 4, 3 and 2.
 */
namespace FillBlank.ViewModel
{
   public enum MarkType {отлично = 6, хорошо = 5, удовлетворительно = 4, зачтено = 3,
   x = 2}
}
