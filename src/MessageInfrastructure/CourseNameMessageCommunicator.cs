/*
 * Message payload wrapping a single CourseName in the Crs property.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
   public class CourseNameMessageCommunicator
   {
      public CourseName Crs { get; set; }
   }
}
