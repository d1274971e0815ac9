/*
 * Holds the product table, parsed from tab-separated text into configs keyed by id, and lists
 * products by shop. ParseConfig replaces the table on each call, and GetConfig answers an unknown
 * or null id with a warning and ProductConfig.Invalid. The shop queries filter a copy of the
 * values, so each returns a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductDatabase : IDatabase
{
    public const string SHOP_CUSTOMIZE = "customize";

    private Dictionary<string, ProductConfig> _productDatabase = new Dictionary<string, ProductConfig>();

    public string GetConfigName() { return "Product"; }

    /// <summary>
    /// A product without PriceLootId has no loot price (an IAP product or a free one).
    /// </summary>
    public void ParseConfig(string config)
    {
        _productDatabase = new Dictionary<string, ProductConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id are skipped, and a repeated Id keeps the last row.
            if (id != string.Empty)
            {
                // An empty PriceLootId leaves Price null, and the PriceAmount column is then not
                // read.
                string priceLootId = csv.GetString(i, "PriceLootId");
                _productDatabase[id] = new ProductConfig
                {
                    Id = id,
                    ShopId = csv.GetString(i, "ShopId"),
                    RewardId = csv.GetString(i, "RewardId"),
                    Price = priceLootId == string.Empty ? null : new Price(priceLootId, csv.GetInt(i, "PriceAmount")),
                    IAPId = csv.GetString(i, "IAPId"),
                    IsConsumable = csv.GetBool(i, "Consumable"),
                    Visual = csv.GetString(i, "Visual")
                };
            }
        }
    }

    public ProductConfig GetConfig(string productId)
    {
        if (productId != null && _productDatabase.ContainsKey(productId))
        {
            return _productDatabase[productId];
        }

        Debug.LogWarning("Product Database doesn't have configuration for productId: " + productId);
        return ProductConfig.Invalid;
    }

    public IEnumerable<ProductConfig> GetProductConfigs()
    {
        // These are the live values of the current dictionary; a later ParseConfig makes a new
        // dictionary, leaving this view on the old rows.
        return _productDatabase.Values;
    }

    public List<ProductConfig> GetProductConfigs(string shopId)
    {
        // ShopId must match exactly, with case counting.
        return new List<ProductConfig>(_productDatabase.Values).FindAll(pc => pc.ShopId == shopId);
    }

    /// <summary>
    /// The products of the customization shop.
    /// </summary>
    public List<ProductConfig> GetCustomizableProducts()
    {
        return GetProductConfigs(SHOP_CUSTOMIZE);
    }
}
