// Stands in for the Valnevex game server (backend SDK): a message or push sent to a player.
using System;

namespace ValnevexSdk
{
    public class ServerMessage
    {
        public string Type;
        // Title and Text are set for a push notification, empty for a data-only message.
        public string Title;
        public string Text;
        // The payload, as JSON text.
        public string Data;
        public DateTime Time;
    }
}
