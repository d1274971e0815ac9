/// <summary>
/// Holds the player's tournament standing as RefreshProfile computes it: the current and next
/// bracket, the medal rating, and progress from 0 to 1 toward the next bracket. It counts as valid
/// only when its current bracket is valid.
/// </summary>
public struct TournamentProfile
{
    public static TournamentProfile Invalid = new TournamentProfile() { TournamentBracket = TournamentBracketConfig.Invalid };

    public TournamentBracketConfig TournamentBracket;

    public TournamentBracketConfig NextTournamentBracket;

    public int Rating;

    public float Progress;

    public TournamentProfile(TournamentBracketConfig config, TournamentBracketConfig next, int rating, float progress)
    {
        TournamentBracket = config;
        NextTournamentBracket = next;
        Rating = rating;
        Progress = progress;        
    }

    #region Public
    public bool IsValid()
    {
        return TournamentBracket.IsValid();
    }
    #endregion
}
