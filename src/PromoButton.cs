/*
 * Shows a promo sprite while the live variables hold a "Promo." key for a relevant shop entry. The
 * component subscribes to live-variable updates on stage enter, refreshes at once, and
 * unsubscribes on leave. With the default tag it checks the available entries carrying that tag.
 * With any other tag it checks only ShopEntryName.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;
using HighLevelFlow;

public class PromoButton : MenuStageComponent
{
    #region Inspector
    [SerializeField]
    private UISprite _promoSpriteShop = null;
    [SerializeField]
    private string _shopTag = "AppearsInShopMenu";
    [SerializeField]
    private string _shopEntryName = string.Empty;
    #endregion
    
    #region Locals
    private List<ShopEntry> _availableShopEntries = new List<ShopEntry>();
    #endregion
    
    #region Interface
    public string ShopEntryName
    {
        get
        {
            return _shopEntryName;
        }
        set
        {
            // Writes only while the name is still empty, so the first non-empty name assigned is
            // the one kept.
            if (_shopEntryName == string.Empty)
            {
                _shopEntryName = value;
            }
        }
    }
    #endregion

    #region MenuStageComponent
    public override void OnEnterStage()
    {
        // Subscribing keeps the sprite in sync with live-variable updates for the rest of the
        // stage. OnLeaveStage removes the handler to stop refreshes after leaving.
        LiveVariablesSystem.Instance.OnLiveVariablesUpdated += OnPromoUpdated;
        OnPromoUpdated();
    }

    public override void OnLeaveStage()
    {
        LiveVariablesSystem.Instance.OnLiveVariablesUpdated -= OnPromoUpdated;
    }
    #endregion

    public void OnPromoUpdated()
    {
        if (_promoSpriteShop != null)
        {
            // The sprite is hidden first, so it ends up visible only if a matching promo is found
            // below.
            NGUITools.SetActive(_promoSpriteShop.gameObject, false);
        }

        if (_shopTag == "AppearsInShopMenu")
        {
            _availableShopEntries.AddRange(Valbezo.Shop.Instance.GetShopEntriesWithTag(_shopTag));
            // Drops entries whose dependencies fail, and owned non-consumables unless they also
            // carry the tag plus "EvenIfOwned", such as "AppearsInShopMenuEvenIfOwned".
            _availableShopEntries.RemoveAll(item => { return !item.DependenciesAreSatisfied(false) || (item.NonConsumableAndOwned && !item.HasTag(_shopTag + "EvenIfOwned")); });

            foreach (ShopEntry entry in _availableShopEntries)
            {
                // Check if array of id composed of "Promo." + name available in Live Variables
                if (LiveVariablesSystem.Instance.LiveVariables.IsVariableExist("Promo." + entry.Name))
                {
                    // Active promo
                    if (_promoSpriteShop != null)
                    {
                        NGUITools.SetActive(_promoSpriteShop.gameObject, true);
                    }
                }
            }
        }
        else
        {
            if (ShopEntryName != string.Empty && _promoSpriteShop != null)
            {
                // The sprite's visibility here is the lookup result itself. With an empty name
                // nothing changes, so the sprite stays hidden from the reset above.
                NGUITools.SetActive(_promoSpriteShop.gameObject, LiveVariablesSystem.Instance.LiveVariables.IsVariableExist("Promo." + ShopEntryName));
            }
        }
    }
}
