/*
 * Message payload wrapping a single Grade in the Grd property.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
   public class GradeMessageCommunicator
   {
      public Grade Grd { get; set; }
   }
}
