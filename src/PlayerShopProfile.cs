using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shop part of the saved player state: active special offers, per-offer impression and purchase
/// counts, real-money non-consumable purchases, and product ids already seen in shops.
/// </summary>
public class PlayerShopProfile : Profile
{
    #region Private Member Vars

    // List of special offer profiles, stores the impression start/end time and other special offer information
    private Dictionary<string, SpecialOfferProfile> _specialOfferProfiles;
    /// <summary>
    /// Currently active offers keyed by config id; an id can be here only once, and AddSpecialOffer
    /// skips an id already present.
    /// </summary>
    private Dictionary<string, SpecialOffer> _specialOffers;

    // List of one time purchases purchased with real money (non consumables)
    private List<string> _nonConsumablesPurchases;

    // List of product id's that were seen by the player when visiting any of the shops
    private List<string> _productIdsSeen;

    #endregion

    /// <summary>
    /// Each list is read from save data and may be absent, in which case its collection simply
    /// stays empty.
    /// </summary>
    public PlayerShopProfile( Hashtable data ) : base ( data )
    {
        _specialOfferProfiles = new Dictionary<string, SpecialOfferProfile>();
        _specialOffers = new Dictionary<string, SpecialOffer>();
        _nonConsumablesPurchases = new List<string>();
        _productIdsSeen = new List<string>();

        ArrayList specialOffersProfileList = JsonUtil.ExtractArrayList( data, "_specialOffersProfile", null, false );
        if( specialOffersProfileList != null )
        {
            foreach( object obj in specialOffersProfileList )
            {
                Hashtable soData = obj as Hashtable;
                if( soData != null )
                {
                    SpecialOfferProfile sop = new SpecialOfferProfile( soData );
                    // Invalid offer profiles are dropped on load; a duplicate SpecialOfferId in the
                    // saved list would make Add throw and abort loading.
                    if( sop.IsValid() )
                    {
                        _specialOfferProfiles.Add( sop.SpecialOfferId, sop );
                    }
                }
            }
        }

        specialOffersProfileList = JsonUtil.ExtractArrayList( data, "_specialOffers", null, false );
        if( specialOffersProfileList != null )
        {
            foreach( object obj in specialOffersProfileList )
            {
                Hashtable soData = obj as Hashtable;
                if( soData != null )
                {
                    // FromJsonData can return null, so both the null check and IsValid guard the
                    // Add; a duplicate config id would still throw.
                    SpecialOffer so = SpecialOffer.FromJsonData( soData );
                    if( so != null && so.IsValid() )
                    {
                        _specialOffers.Add( so.Config.Id, so );
                    }
                }
            }
        }

        ArrayList nonConsumablesIdList = JsonUtil.ExtractArrayList( data, "_nonConsumablesPurchases", null, false );
        if( nonConsumablesIdList != null )
        {
            // The foreach casts each element to string, so a non-string entry in the saved list
            // throws instead of being skipped.
            foreach( string id in nonConsumablesIdList )
            {
                _nonConsumablesPurchases.Add( id );
            }
        }

        ArrayList productIdsSeenList = JsonUtil.ExtractArrayList( data, "_productIdsSeen", null, false );
        if( productIdsSeenList != null )
        {
            foreach( string id in productIdsSeenList )
            {
                _productIdsSeen.Add( id );
            }
        }
    }

    /// <summary>
    /// The IAP manager receives the restored non-consumable list before base initialisation runs.
    /// </summary>
    public override void Init()
    {
        AutoSingleton<IAPManager>.Instance.Setup(_nonConsumablesPurchases);
        base.Init();
    }

    #region Profile Overrides

    protected override void RegisterEvents()
    {
        GameEvents.ShopVisitedEvent += OnShopVisited;
        GameEvents.ProductPurchaseEvent += OnProductPurchased;
    }

    protected override void UnregisterEvents()
    {
        GameEvents.ShopVisitedEvent -= OnShopVisited;
        GameEvents.ProductPurchaseEvent -= OnProductPurchased;
    }

    /// <summary>
    /// Keys written here match the keys read by the constructor, so a save and reload restores the
    /// same collections.
    /// </summary>
    public override Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();

        data[ "Type" ] = typeof( PlayerShopProfile ).ToString();

        ArrayList specialOffersProfileList = new ArrayList();
        foreach( SpecialOfferProfile sop in _specialOfferProfiles.Values )
        {
            specialOffersProfileList.Add( sop.ToJson() );
        }
        data[ "_specialOffersProfile" ] = specialOffersProfileList;

        specialOffersProfileList = new ArrayList();
        foreach( SpecialOffer so in _specialOffers.Values )
        {
            specialOffersProfileList.Add( so.ToJson() );
        }
        data[ "_specialOffers" ] = specialOffersProfileList;

        ArrayList nonConsumablesIds = new ArrayList();
        _nonConsumablesPurchases.ForEach( ( string id ) => {
            nonConsumablesIds.Add( id );
        });
        data[ "_nonConsumablesPurchases" ] = nonConsumablesIds;

        ArrayList productIds = new ArrayList();
        _productIdsSeen.ForEach( ( string id ) => {
            productIds.Add( id );
        });
        data[ "_productIdsSeen" ] = productIds;

        return data;
    }

    #endregion

    #region Public Interface

    /// <summary>
    /// Iterate through the game's product configs, and return if any of the products is
    /// a new product seen for the first time in a shop.
    /// </summary>
    /// <returns>
    /// True if there are new products, false otherwise.
    /// </returns>
    public bool HasNewAvailablePurchases()
    {
        return HasNewAvailablePurchases(Databases.ProductDB.GetProductConfigs());
    }

    /// <summary>
    /// Iterate through the game's product configs, and return if any of the products is
    /// a new product seen for the first time in a shop.
    /// </summary>
    /// <param name="shopId">The id of the shop to search for.</param>
    /// <returns>
    /// True if there are new products, false otherwise.
    /// </returns>
    public bool HasNewAvailablePurchases(string shopId)
    {
        return HasNewAvailablePurchases(Databases.ProductDB.GetProductConfigs(shopId));
    }

    /// <summary>
    /// Checks if the given product config is a new purchase.
    /// </summary>
    /// <param name="config">Product config to check.</param>
    /// <returns>
    /// Always false.
    /// </returns>
    public bool IsNewAvailablePurchase( ProductConfig config )
    {
        // Always false, so every HasNewAvailablePurchases overload also returns false whatever the
        // product list holds.
        return false;
    }

    /// <summary>
    /// Iterate through the given product configs, and return if any of the products is
    /// a new product seen for the first time in a shop.
    /// </summary>
    /// <param name="configs">List of product configs to iterate.</param>
    /// <returns>
    /// True if there are new products, false otherwise.
    /// </returns>
    private bool HasNewAvailablePurchases(IEnumerable<ProductConfig> configs)
    {
        // Uses |= rather than returning early, so IsNewAvailablePurchase is called for every
        // config in the list.
        bool hasNewPurchases = false;
        foreach (ProductConfig config in configs)
        {
            hasNewPurchases |= IsNewAvailablePurchase(config);
        }
        return hasNewPurchases;
    }

    #endregion

    #region Special Offer

    void OnShopVisited( string shopId, bool isInGameShop )
    {
        // Adds the ids of the products available in a shop the first time that shop is visited.
        IList<ProductConfig> configs = Databases.ProductDB.GetProductConfigs(shopId);
        foreach (ProductConfig config in configs)
        {
            // Only products the player could buy right now are marked seen; one that cannot be
            // afforded on this visit is checked again on a later visit.
            if (!_productIdsSeen.Contains(config.Id) && CanPurchase(config))
            {
                _productIdsSeen.Add(config.Id);
            }
        }
    }

    void OnProductPurchased( ProductConfig pc )
    {
        // Only valid, non-consumable IAP products are stored, by IAPId, and each id at most once,
        // so repeating the purchase event adds nothing.
        if( pc.IsValid() && !pc.IsConsumable && pc.IsIAP() && !_nonConsumablesPurchases.Contains( pc.IAPId ) )
        {
            _nonConsumablesPurchases.Add( pc.IAPId );
        }
    }

    bool CanPurchase( ProductConfig config )
    {
        // Real-money products are never counted as seen, since IsIAP excludes them here.
        return ( config.CanUse() && !config.IsIAP() && PurchaseHelper.CanAfford( config.Price ) );
    }

    /// <summary>
    /// Remove the given special offer and update the number of times it's been purchased.
    /// </summary>
    /// <param name="offer">The SpecialOffer to treat as purchased.</param>
    public void RemovePurchasedSpecialOffer( SpecialOffer offer )
    {
        // Removal runs first; the purchase count goes up even if the offer was no longer active.
        RemoveSpecialOffer( offer );
        UpdateSpecialOfferPurchasedCount( offer );
    }

    /// <summary>
    /// Remove the given special offer from the currently active offers.
    /// </summary>
    /// <param name="offer">The SpecialOffer to remove.</param>
    public void RemoveSpecialOffer( SpecialOffer offer )
    {
        if ( _specialOffers.ContainsKey( offer.Config.Id ) )
        {
            _specialOffers.Remove( offer.Config.Id );
        }
    }

    /// <summary>
    /// Add the given special offer to the currently active offers.
    /// </summary>
    /// <param name="offer">The SpecialOffer to add.</param>
    public void AddSpecialOffer ( SpecialOffer offer )
    {
        // The impression count rises only when the offer is actually added, so re-adding an active
        // offer does not count again.
        if ( !_specialOffers.ContainsKey( offer.Config.Id ) && offer.IsValid() )
        {
            _specialOffers.Add( offer.Config.Id, offer );
            UpdateSpecialOfferImpressionCount( offer );
        }
    }

    /// <summary>
    /// Updates the impression count for the special offer.
    /// </summary>
    /// <param name="offer">SpecialOffer after it's been added to the special offers list.</param>
    private void UpdateSpecialOfferImpressionCount( SpecialOffer offer )
    {
        // A profile is created on the first impression and then kept after the offer is removed,
        // so counts persist across showings.
        if ( !_specialOfferProfiles.ContainsKey( offer.Config.Id ) )
        {
            _specialOfferProfiles.Add( offer.Config.Id, new SpecialOfferProfile( offer.Config.Id ) );
        }

        SpecialOfferProfile sop = _specialOfferProfiles[ offer.Config.Id ];
        sop.ImpressionsCount++;
        sop.LastImpressionEndTime = offer.Schedule.EndDate;
        // Writing back through the indexer keeps the change stored even if SpecialOfferProfile is
        // a value type.
        _specialOfferProfiles[ offer.Config.Id ] = sop;
    }

    /// <summary>
    /// Updates the purchase count for the special offer.
    /// </summary>
    /// <param name="offer">SpecialOffer being purchased.</param>
    private void UpdateSpecialOfferPurchasedCount( SpecialOffer offer )
    {
        if ( !_specialOfferProfiles.ContainsKey( offer.Config.Id ) )
        {
            _specialOfferProfiles.Add( offer.Config.Id, new SpecialOfferProfile( offer.Config.Id ) );
        }

        SpecialOfferProfile sop = _specialOfferProfiles[ offer.Config.Id ];
        sop.PurchasedCount++;
        _specialOfferProfiles[ offer.Config.Id ] = sop;
    }

    /// <summary>
    /// Determines if a given special offer is currently active.
    /// </summary>
    /// <param name="specialOfferId">Special offer id to look for in the currently active special offers.</param>
    public bool IsSpecialOfferActive ( string specialOfferId )
    {
        return _specialOffers.ContainsKey( specialOfferId );
    }

    /// <summary>
    /// Gets all the currently active special offers.
    /// </summary>
    /// <returns>The list of currently active special offers.</returns>
    public IEnumerable<SpecialOffer> GetCurrentSpecialOffers()
    {
        // Returns the live value collection, so adding or removing offers while a caller iterates
        // it will throw.
        return _specialOffers.Values;
    }

    /// <summary>
    /// Gets the number of currently active special offers.
    /// </summary>
    public int GetCurrentSpecialOffersCount()
    {
        return _specialOffers.Count;
    }

    /// <summary>
    /// Gets the special offer profile for the given SpecialOfferConfig
    /// </summary>
    /// <param name="config">The config to search for within the special offer config list</param>
    /// <returns>The associated SpecialOfferProfile, or a new one if the config wasn't found.</returns>
    public SpecialOfferProfile GetSpecialOfferProfile( SpecialOfferConfig config )
    {
        if ( _specialOfferProfiles.ContainsKey( config.Id ) )
        {
            return _specialOfferProfiles[ config.Id ];
        }

        // The new profile for an unknown id is not stored; changes to it are lost unless it is
        // added elsewhere.
        return new SpecialOfferProfile( config.Id );
    }

    #endregion
}
