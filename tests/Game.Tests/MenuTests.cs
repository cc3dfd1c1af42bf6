/*
 * Builds menu stages from bare objects and checks the components that react when a stage is
 * entered: the promo badge on a shop button, the layout of the social buttons with and without
 * Facebook, and the splash interstitial. The shop catalogue and the live variables are set through
 * their singletons, and a badge is expected to show when an entry's "Promo.<name>" variable is
 * present. Objects are made inactive, given their fields and only then activated, so each
 * component wakes with its setup in place.
 */
using System.Collections.Generic;
using HighLevelFlow;
using UnityEngine;
using Valbezo;
using Xunit;

public class PromoButtonTests : GameTest
{
    /// <summary>
    /// One badge object per test instance; Menu parents it under the menu and wires it into the
    /// button as its sprite.
    /// </summary>
    private readonly GameObject _badge = new GameObject("PromoBadge");

    [Fact]
    public void TheBadgeShowsForATaggedEntryWithAPromo_FollowsUpdatesAfterEntering_AndNotAfterLeaving()
    {
        Shop.Instance.SetCatalogue(new ShopEntry("Pack", new GameItem("PackItem"), false, "AppearsInShopMenu"));
        LiveVariablesSystem.Instance.UpdateLiveVariables(new Dictionary<string, string>());
        MenuStage menu = Menu();

        // Entering refreshes the badge; no promo is set yet, so it starts hidden, and the later
        // promo update shows it while the stage is entered.
        menu.EnterStage();
        Assert.False(_badge.activeSelf);
        Promos("Promo.Pack");
        Assert.True(_badge.activeSelf);

        menu.LeaveStage();
        // After LeaveStage, clearing the promos no longer reaches the badge, so it keeps its last
        // shown state.
        Promos();
        Assert.True(_badge.activeSelf);
    }

    [Fact]
    public void TheBadgeIsHidden_ForAnOwnedNonConsumableUnlessEvenIfOwned_AndForUnmetDependencies()
    {
        GameItem owned = new GameItem("OwnedItem") { IsOwned = true };
        ShopEntry locked = new ShopEntry("Locked", new GameItem("LockedItem"), false, "AppearsInShopMenu");
        locked.Dependencies.Add(new GameItem("MissingItem"));
        Shop.Instance.SetCatalogue(new ShopEntry("Owned", owned, true, "AppearsInShopMenu"), locked);
        // Neither entry qualifies: the owned item's entry lacks the even-if-owned tag, and the
        // locked entry depends on an item that is never owned.
        Promos("Promo.Owned", "Promo.Locked");

        Menu().EnterStage();
        Assert.False(_badge.activeSelf);

        // Adding "AppearsInShopMenuEvenIfOwned" lets the owned entry show; the stage is still
        // entered, so the promo update alone turns the badge on.
        Shop.Instance.SetCatalogue(new ShopEntry("Owned", owned, true, "AppearsInShopMenu", "AppearsInShopMenuEvenIfOwned"));
        Promos("Promo.Owned");
        Assert.True(_badge.activeSelf);
    }

    [Fact]
    public void WithANamedEntry_TheBadgeFollowsThatEntrysPromo_AndTheNameIsSetOnce()
    {
        // An empty _shopTag leaves only the named entry to decide the badge.
        MenuStage menu = Menu("_shopTag", string.Empty);
        PromoButton promo = menu.GetComponent<PromoButton>();
        promo.ShopEntryName = "Gift";
        // The second name is expected to be ignored, since the badge follows the "Gift" promo.
        promo.ShopEntryName = "Other";
        Promos("Promo.Gift");

        menu.EnterStage();
        Assert.True(_badge.activeSelf);
    }

    [Fact]
    public void WithNoBadgeSprite_EnteringTheStageStillRefreshes()
    {
        Shop.Instance.SetCatalogue();
        // Here the PromoButton gets no _promoSpriteShop, and entering the stage must not throw.
        MenuStage menu = Program.Activate(Program.AddComponent<PromoButton>(Program.Inactive("Menu")).gameObject.AddComponent<MenuStage>());

        Assert.Null(Record.Exception(() => menu.EnterStage()));
    }

    private MenuStage Menu(params object[] fields)
    {
        GameObject menu = Program.Inactive("Menu");
        _badge.transform.parent = menu.transform;
        Program.AddComponent<PromoButton>(menu, fields);
        // The sprite field is set before Activate so the button has its badge when it wakes.
        Host.SetField(menu.GetComponent<PromoButton>(), "_promoSpriteShop", _badge.AddComponent<UISprite>());
        return Program.Activate(menu.AddComponent<MenuStage>());
    }

    private static void Promos(params string[] names)
    {
        // Each call passes its whole set of promo names, each with the value "1"; a call with no
        // names passes an empty set.
        Dictionary<string, string> variables = new Dictionary<string, string>();
        foreach (string name in names)
        {
            variables[name] = "1";
        }
        LiveVariablesSystem.Instance.UpdateLiveVariables(variables);
    }
}

public class SocialMenuButtonsTests : GameTest
{
    [Fact]
    public void WithoutFacebookTheButtonsMoveUp_AndWithItTheyStay()
    {
        GameObject ama = new GameObject("Ama");
        GameObject valbezo = new GameObject("Valbezo");

        // The first buttons are made while Facebook is still off from GameTest; the second, with
        // Facebook on, is expected to leave the shared button objects where the first one moved
        // them.
        Make<SocialMenuButtons>("_amaButton", ama, "_valbezoButton", valbezo);
        FacebookSystem.Instance.IsEnabled = true;
        Make<SocialMenuButtons>("_amaButton", ama, "_valbezoButton", valbezo);

        Near(new Vector3(0f, 0.4f, 0f), ama.transform.position);
        Near(new Vector3(0f, 0.2f, 0f), valbezo.transform.position);
    }
}

public class SplashInterstitialLauncherTests : GameTest
{
    [Fact]
    public void TheInterstitialShowsOnTheFirstEntryOnly_AndNotWhenNoAdsIsOwned()
    {
        Shop.Instance.SetCatalogue(new ShopEntry("NoAds", new GameItem("NoAdsItem"), true));
        MenuStage menu = Splash();
        menu.EnterStage();
        menu.LeaveStage();
        menu.EnterStage();
        // Entering, leaving and entering again shows only one interstitial.
        Assert.Equal(new[] { HighLevelGameFlow.AnalyticsAdsDisplayInterstitial }, Ads.Instance.ShownInterstitials);

        // With the no-ads item owned, a new splash shows nothing, so the list still holds only the
        // one earlier entry.
        Shop.Instance.SetCatalogue(new ShopEntry("NoAds", new GameItem("NoAdsItem") { IsOwned = true }, true));
        Splash().EnterStage();
        Assert.Single(Ads.Instance.ShownInterstitials);
    }

    private static MenuStage Splash()
    {
        GameObject menu = Program.Inactive("Menu");
        menu.AddComponent<SplashInterstitialLauncher>();
        // MenuStage is added after the launcher so both are on the object before Activate wakes
        // them.
        return Program.Activate(menu.AddComponent<MenuStage>());
    }
}
