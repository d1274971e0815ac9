/// <summary>
/// The food a species likes best: a food type, a rarity and the world it comes from.
/// </summary>
public class FishFood : IFishFood
{
    private Rarity _rarity;
    private FoodType _type;
    private string _worldId;

    public FishFood(FoodType type, Rarity rarity, string worldId)
    {
        _type = type;
        _rarity = rarity;
        _worldId = worldId;
    }

    public Rarity GetFoodRarity() { return _rarity; }
    public FoodType GetFoodType() { return _type; }
    public string GetFoodWorldId() { return _worldId; }

    /// <summary>
    /// The food type's inline icon and name, e.g. the insect icon then "Insect".
    /// </summary>
    public LocalizedText GetCompactDescription()
    {
        return new LocalizedText("{0} {1}", InlineSpriteHelper.GetTMProSprite(_type.ToString()),
            new LocalizedText("txt_food" + StringUtil.UppercaseFirst(_type.ToString())));
    }
}
