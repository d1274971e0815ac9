using UnityEngine;

/// <summary>
/// Marks one page of a WidgetPager.
/// </summary>
public class WidgetPagerEntry : MonoBehaviour
{
}
