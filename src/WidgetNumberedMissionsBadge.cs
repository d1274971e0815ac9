using UnityEngine;
using TMPro;

/// <summary>
/// The number of a location's completed missions waiting to be claimed; hidden when none.
/// </summary>
public class WidgetNumberedMissionsBadge : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _count;

    public void Setup(LocationConfig location)
    {
        int count = 0;
        foreach (Mission mission in Player.Current.Progress.GetMissions(location))
        {
            if (mission.IsCompleted)
            {
                count++;
            }
        }

        if (_count != null)
        {
            _count.text = count.ToString();
        }
        gameObject.SetActive(count > 0);
    }
}
