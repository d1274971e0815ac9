/*
 * Counts the fish of one type the player has in the fish book for a location against the number
 * the location configures, shows them as caught/total, and shows the complete marker once the
 * count reaches the total.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// How many of a location's regular or special fish the player has caught, e.g. "3/5".
/// </summary>
public class WidgetFishCount : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _count;

    [SerializeField]
    private GameObject _complete;

    public void Setup(LocationConfig location, FishType type)
    {
        // Any type other than special is counted as regular.
        bool special = type == FishType.special;
        int caught = special
            ? Player.Current.FishBook.GetLocationSpecialFishProfiles(location).Count
            : Player.Current.FishBook.GetLocationRegularFishProfiles(location).Count;
        int total = special ? location.GetSpecialFishConfigs().Count : location.GetRegularFishConfigs().Count;

        if (_count != null)
        {
            _count.text = caught + "/" + total;
        }

        if (_complete != null)
        {
            // With 5 of 5 caught the marker shows; a location with no fish of that type gives 0/0,
            // which also counts as complete.
            _complete.SetActive(caught >= total);
        }
    }
}
