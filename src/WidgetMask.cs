using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mask that blocks input to what is under it, hidden until shown over its parent.
/// </summary>
[RequireComponent(typeof(Image))]
public class WidgetMask : MonoBehaviour
{
    public static WidgetMask Create(Transform parent, bool fullScreen)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetMask).ToString())) as GameObject;
        go.transform.SetParent(parent, false);

        if (fullScreen)
        {
            // Stretched over the whole parent.
            RectTransform rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }

        go.SetActive(false);
        return go.GetComponent<WidgetMask>();
    }

    public void Show()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }
}
