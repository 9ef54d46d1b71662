/*
 * Message payload carrying only the boolean ChangeGradeName flag.
 */
namespace FillBlank.MessageInfrastructure
{
   public class ChangeGradeNameMessageCommunicator
   {
      public bool ChangeGradeName { get; set; }
   }
}
