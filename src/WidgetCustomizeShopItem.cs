/*
 * Shop tile for a customization product, showing its title, visual, price and an affordability
 * badge. For loot-box rewards it also shows the chance of each rarity tier. The badge is
 * recomputed on setup and after any product purchase while the tile is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetCustomizeShopItem : MonoBehaviour
{
    [SerializeField]
    private Button _cashBtn;

    [SerializeField]
    private RectTransform _icon;

    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private WidgetPrice _price;

    [SerializeField]
    private GameObject _badge;

    [SerializeField]
    private WidgetLocalizedText _description;

    [SerializeField]
    private GameObject _common;

    [SerializeField]
    private TMPro.TextMeshProUGUI _commonOdds;

    [SerializeField]
    private GameObject _uncommon;

    [SerializeField]
    private TMPro.TextMeshProUGUI _uncommonOdds;

    [SerializeField]
    private GameObject _rare;

    [SerializeField]
    private TMPro.TextMeshProUGUI _rareOdds;

    [SerializeField]
    private GameObject _epic;

    [SerializeField]
    private TMPro.TextMeshProUGUI _epicOdds;

    [SerializeField]
    private GameObject _legendary;

    [SerializeField]
    private TMPro.TextMeshProUGUI _legendaryOdds;

    private ProductConfig _productConfig;

    public static WidgetCustomizeShopItem Create(ProductConfig product)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetCustomizeShopItem).ToString())) as GameObject;
        return go.GetComponent<WidgetCustomizeShopItem>().Setup(product);
    }

    public WidgetCustomizeShopItem Setup(ProductConfig product)
    {
        _productConfig = product;

        if (_title != null)
        {
            _title.SetText(_productConfig.GetTitle());
        }

        if (_icon != null)
        {
            GameObject visual = _productConfig.GetVisual();
            // The visual is parented under the icon with its local layout kept instead of its
            // world position.
            visual.transform.SetParent(_icon, false);
        }

        if (_price != null)
        {
            _price.Setup(_productConfig.Price);
        }

        UpdateBadges();
        IReward reward = RewardFactory.Create(_productConfig.RewardId, null);
        LootReward lootReward = reward as LootReward;
        if (lootReward != null)
        {
            // Odds are shown only for loot-box rewards; any other reward leaves the tier rows as
            // they are in the prefab.
            if (LootDatabase.IsLootBox(lootReward.Inventory.LootId))
            {
                // The odds table's reward id is the box's reward id with "Table" appended, so
                // "boxA" looks up "boxATable".
                var tableRewardId = LootDatabase.GetLootBoxRewardId(lootReward.Inventory.LootId) + "Table";
                var table = RewardFactory.Create(tableRewardId, null) as TableReward;
                if (table != null)
                {
                    ApplyOdds(_common, _commonOdds, table, "rewardCustomizeCommon");
                    ApplyOdds(_uncommon, _uncommonOdds, table, "rewardCustomizeUncommon");
                    ApplyOdds(_rare, _rareOdds, table, "rewardCustomizeRare");
                    ApplyOdds(_epic, _epicOdds, table, "rewardCustomizeEpic");
                    ApplyOdds(_legendary, _legendaryOdds, table, "rewardCustomizeLegendary");
                }
                else
                {
                    _common.gameObject.SetActive(false);
                    _uncommon.gameObject.SetActive(false);
                    _rare.gameObject.SetActive(false);
                    _epic.gameObject.SetActive(false);
                    _legendary.gameObject.SetActive(false);
                }
            }
        }
        return this;
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so disabled tiles skip badge updates.
        GameEvents.ProductPurchaseEvent += OnProductPurchased;
    }

    private void OnDisable()
    {
        GameEvents.ProductPurchaseEvent -= OnProductPurchased;
    }

    private void OnProductPurchased(ProductConfig product)
    {
        UpdateBadges();
    }

    private void UpdateBadges()
    {
        if (_badge != null)
        {
            _badge.SetActive(PurchaseHelper.CanAfford(_productConfig.Price));
        }
    }

    private void ApplyOdds(GameObject target, TMPro.TextMeshProUGUI oddsText, TableReward table, string rewardId)
    {
        if (target != null)
        {
            float odds = table.GetOdds(rewardId);
            // A tier with zero odds is hidden; otherwise 0.125 would show as about 12.5 %.
            if (odds > 0)
            {
                oddsText.text = odds.ToString("P1"); // Print as a percentage with one decimal
                }
            else
            {
                target.SetActive(false);
            }
        }
    }

    public void PurchaseWithCash()
    {
        Purchase(_productConfig);
    }

    private void Purchase(ProductConfig product)
    {
        // Invalid products are ignored rather than passed to the purchase helper.
        if (product.IsValid())
        {
            PurchaseHelper.TryProductPurchase(product);
        }
    }
}
