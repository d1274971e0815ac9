/*
 * Shows the player's tournament profile: rank, bracket title, progress bar and rating against the
 * next bracket's entry threshold. It is drawn on Start from the tournament manager's profile and
 * redrawn whenever the profile-changed event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WidgetTournamentProfile : MonoBehaviour
{
    #region Inspector
    [SerializeField] private WidgetLocalizedText _rank;
    [SerializeField] private WidgetLocalizedText _flavorText;

    [SerializeField] private WidgetProgressBar _progress;
    [SerializeField] private TextMeshProUGUI _progressTxt;
    #endregion

    private void Awake()
    {
        GameEvents.TournamentProfileChangedEvent += OnTournamentProfileChanged;
    }

    private void OnDestroy()
    {
        GameEvents.TournamentProfileChangedEvent -= OnTournamentProfileChanged;
    }

    private void Start()
    {
        Refresh(AutoSingleton<TournamentManager>.Instance.GetProfile());
    }

    private void OnTournamentProfileChanged(TournamentProfile profile)
    {
        Refresh(profile);
    }

    private void Refresh(TournamentProfile profile)
    {
        if (_rank != null)
        {
            // Index is zero-based, so bracket 0 shows rank 1.
            _rank.SetTextId("txt_tournamentProfileRank", profile.TournamentBracket.Index + 1);
        }

        if (_flavorText != null)
        {
            _flavorText.SetText(new LocalizedText(profile.TournamentBracket.GetTitleId()));
        }

        if (_progress != null)
        {
            _progress.Fill = profile.Progress;
        }

        if (_progressTxt != null)
        {
            if (profile.NextTournamentBracket.IsValid())
            {
                // With rating 150 and next threshold 200 this reads 150/200; without a valid next
                // bracket the text is cleared.
                _progressTxt.text = string.Format("{0}/{1}", profile.Rating, profile.NextTournamentBracket.EntryThreshold);
            }
            else
            {
                _progressTxt.text = string.Empty;
            }
        }
    }
}
