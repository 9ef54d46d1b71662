/*
 * A message tagged with a MessageType and optional text; the parameterless constructor defaults to
 * SwitchToMain, and omitting the text gives an empty string rather than null.
 */
using System;

namespace FillBlank.MessageInfrastructure
{
   class SimpleMessage
   {
      public enum MessageType { SwitchToMain, SettingsChanged };

      public SimpleMessage() : this(MessageType.SwitchToMain)
      {
      }
      public SimpleMessage(MessageType type) : this(type, string.Empty)
      {
      }
      public SimpleMessage(MessageType type, string message)
      {
         Type = type;
         Message = message;
      }

      public MessageType Type { get; set; }
      public string Message { get; set; }
   }
}
