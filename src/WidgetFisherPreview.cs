/*
 * Rebuilds the fisher preview from a list of equipped gear: every earlier image is destroyed, then
 * one image per gear id is created under the content panel and tracked for the next refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fisher wearing the given gear: one image per equipped piece.
/// </summary>
public class WidgetFisherPreview : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    private List<GameObject> _parts = new List<GameObject>();

    public void Refresh(List<Gear> equipped)
    {
        // Old parts are destroyed even when the content panel is missing, so a refresh never
        // leaves stale images behind.
        _parts.ForEach(p => Destroy(p));
        _parts.Clear();

        if (_content != null)
        {
            foreach (Gear gear in equipped)
            {
                GameObject part = ImageHelper.CreateImage(gear.GearId, ImageHelper.FailMode.useDefault);
                // A piece whose image can't be created is skipped and not tracked.
                if (part != null)
                {
                    part.transform.SetParent(_content, false);
                    _parts.Add(part);
                }
            }
        }
    }
}
