/*
 * Creates a container object that stacks widgets and adds up their heights into its own
 * LayoutElement, so a parent layout can size it. Widgets can only be added; the summed heights
 * never decrease.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetList : MonoBehaviour
{
    private LayoutElement _layoutElement;


	public static WidgetList Create(string name)
	{
		// Uses the type's name when no name is given.
		GameObject list = new GameObject(string.IsNullOrEmpty(name) ? typeof(WidgetList).ToString() : name);
		return list.AddComponent<WidgetList>();
	}

	private void Awake()
	{
		// AddComponent runs Awake at once, so this element exists before any Add call.
		_layoutElement = gameObject.AddComponent<LayoutElement>();

		// Anchors to the full parent rect with zero offsets so it fills the parent.
		RectTransform rect = GetComponent<RectTransform>();
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.offsetMin = Vector2.zero;
		rect.offsetMax = Vector2.zero;
	}

	public void Add(GameObject w)
	{
		w.transform.SetParent (transform, false);

		// A LayoutElement on the widget or a child supplies min and preferred height; otherwise
		// the rect height is used for both, e.g. 80 and 120 give 200 in total.
		LayoutElement layout = w.GetComponentInChildren<LayoutElement>();
		if (layout != null)
		{
			_layoutElement.minHeight += layout.minHeight;
			_layoutElement.preferredHeight += layout.preferredHeight;
		}
		else
		{
			RectTransform rect = w.GetComponentInChildren<RectTransform>();
			if (rect != null)
			{
				_layoutElement.minHeight += rect.rect.height;
				_layoutElement.preferredHeight += rect.rect.height;
			}
		}

	}
}
