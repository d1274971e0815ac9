using UnityEngine;
using TMPro;

/// <summary>
/// The fisher attribute a gear improves, with its upgrade level; hidden for gear without one.
/// </summary>
public class WidgetGearAttribute : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;

    public void Setup(Gear gear)
    {
        FisherAttribute attribute = gear.Type.GetMainFisherAttribute();
        gameObject.SetActive(attribute != FisherAttribute.Invalid);

        if (_label != null && attribute != FisherAttribute.Invalid)
        {
            _label.text = string.Format("{0} {1}/{2}", InlineSpriteHelper.GetTMProSprite(attribute.ToString()), gear.UpgradeLevel, gear.Config.MaxUpgradeLevel);
        }
    }
}
