/*
 * Message payload wrapping a single Diplom in the Dpl property.
 */
using FillBlank.Model;

namespace FillBlank.MessageInfrastructure
{
   public class DiplomMessageCommunicator
   {
      public Diplom Dpl { get; set; }
   }
}
