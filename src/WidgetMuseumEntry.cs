/*
 * Shows one museum profile from the prefab: a title set once, and a progress bar redrawn every
 * frame from the profile with the current loot over its maximum. No event is listened to here, so
 * polling in Update is what keeps the bar current.
 */
using UnityEngine;

/// <summary>
/// One world's museum: its title, how full it is and the coins it holds.
/// </summary>
public class WidgetMuseumEntry : MonoBehaviour
{
    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private WidgetProgressBar _progress;

    private MuseumProfile _profile;

    public static WidgetMuseumEntry Create(MuseumProfile profile)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetMuseumEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetMuseumEntry>().Setup(profile);
    }

    private WidgetMuseumEntry Setup(MuseumProfile profile)
    {
        _profile = profile;

        if (_title != null)
        {
            _title.SetText(profile.GetTitle());
        }

        Refresh();
        return this;
    }

    private void Update()
    {
        if (_profile != null)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        if (_progress != null)
        {
            Inventory loot = _profile.GetCurrentLoot();
            _progress.Fill = _profile.GetProgress();
            // With a current loot of 40 and a maximum of 100 the text reads the loot's sprite then
            // "40/100"; the fill comes separately from GetProgress.
            _progress.Text = string.Format("{0}{1}/{2}", InlineSpriteHelper.GetTMProSprite(loot.LootId), loot.Amount, _profile.GetMaxLoot().Amount);
        }
    }
}
