/*
 * Message payload passing an IDataService instance in the Srp property.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
   public class DialogMessageCommunicator
   {
      public IDataService Srp { get; set; }
   }
}
