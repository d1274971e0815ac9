// Stands in for the Valnevex game server (backend SDK): one player's row on a leaderboard it answers with.
namespace ValnevexSdk
{
    public class ServerScore
    {
        public string Rid;
        public string Username;
        public string Language;
        public long Score;
        // Shown rank (equal scores share it) and the row's own place on the whole board, from 1.
        public int Position;
        public int RealPosition;
    }
}
