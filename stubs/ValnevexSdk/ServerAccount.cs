// Stands in for the Valnevex game server (backend SDK): one player's account as the server keeps it.
using System;
using System.Collections.Generic;

namespace ValnevexSdk
{
    public class ServerAccount
    {
        public string Rid;
        public string PublicId;
        // The devices that sign in to this account.
        public List<string> Devices = new List<string>();
        public string Username;
        public string Language;
        public string PictureUrl = string.Empty;
        public string FacebookId = string.Empty;
        public string GoogleId = string.Empty;
        public string GameCenterId = string.Empty;
        public DateTime LastLoginTime;

        // The cloud profile, as JSON text: the whole save, and the part friends may read.
        public string PrivateData;
        public string PublicData;

        public List<string> Friends = new List<string>();
        // Friends whose messages this player no longer receives.
        public List<string> Blocked = new List<string>();
        // Messages and pushes sent to this player, until taken.
        public List<ServerMessage> Inbox = new List<ServerMessage>();
    }
}
