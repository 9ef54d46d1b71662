/*
 * Message payload wrapping a single GradeName in the Spl property.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
   public class GradeNameMessageCommunicator
   {
      public GradeName Spl { get; set; }
   }
}
