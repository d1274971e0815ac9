using UnityEngine;

/// <summary>
/// A fish's visual at a given scale, or at its own size when auto-scaled.
/// </summary>
public class WidgetFishAnimated : MonoBehaviour
{
    [SerializeField]
    private RectTransform _container;

    private GameObject _fish;
    private float _scale = 1f;
    private bool _autoScale;

    public void Setup(FishProfile profile)
    {
        _scale = profile.GetVisualScale();
        Setup(profile.Config);
    }

    public void Setup(FishConfig config)
    {
        if (_fish != null)
        {
            Destroy(_fish);
        }

        _fish = FishFactory.CreateMenuFishVisual(config);
        _fish.transform.SetParent(_container != null ? _container : transform, false);
        Refresh();
    }

    public void SetScale(float scale)
    {
        _scale = scale;
        Refresh();
    }

    public void SetAutoScale(bool autoscale)
    {
        _autoScale = autoscale;
        Refresh();
    }

    // An auto-scaled fish keeps its own size inside the container.
    public void Refresh()
    {
        if (_fish != null)
        {
            _fish.transform.localScale = Vector3.one * (_autoScale ? 1f : _scale);
        }
    }
}
