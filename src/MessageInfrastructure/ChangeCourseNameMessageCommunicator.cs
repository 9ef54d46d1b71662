/*
 * Message payload carrying only the boolean ChangeCourseName flag.
 */
namespace FillBlank.MessageInfrastructure
{
   public class ChangeCourseNameMessageCommunicator
   {
      public bool ChangeCourseName { get; set; }
   }
}
