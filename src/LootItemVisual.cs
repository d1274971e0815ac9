using UnityEngine;

/// <summary>
/// The visual of one loot item: the icon image named lootId + "Icon".
/// </summary>
public class LootItemVisual : MonoBehaviour
{
    public static LootItemVisual Create(string lootId)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(typeof(LootItemVisual).ToString())) as GameObject;
        return go.GetComponent<LootItemVisual>().Setup(lootId);
    }

    private LootItemVisual Setup(string lootId)
    {
        GameObject icon = ImageHelper.CreateImage(lootId + "Icon", ImageHelper.FailMode.useDefault);
        if (icon != null)
        {
            icon.transform.SetParent(transform, false);
        }
        return this;
    }
}
