/*
 * Drives the shop-related popups and cards through the running game. Each test opens a session,
 * has it build a popup manager holding the popup it needs, fills in by reflection the private
 * references the scene would hold, runs engine frames, clicks buttons and checks widgets and
 * callbacks. WithObjects and MakeSection build the missing objects, and the Fields flags reach the
 * private instance fields they set. Popups are shown through PopupManager's static methods, so the
 * session must have opened a manager with that popup first. In the Game collection these tests run
 * one at a time with the others there, and each session is disposed by its using block.
 */
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Screens of the shop, the workbench, VIP and the ladder result (JOBS.md 7.2, 8.3, 8.4, 9.1, 9.2, 9.4, 10.2, 16.4), from the
/// program's start. The screens' prefab trees are not in the source: each test builds the part of them its job uses
/// (the shop is opened with no section where the job does not look at its sections).
/// </summary>
[Collection("Game")]
public class ShopScreensTests
{
    /// <summary>
    /// Serialized references of the screens sit in private instance fields, so every reflective
    /// GetField here uses these flags.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Gives the behaviour's blank object references objects of their own, as the scene's prefab does.</summary>
    private static T WithObjects<T>(T behaviour)
        where T : MonoBehaviour
    {
        // DeclaredOnly returns only the fields a level declares, and a derived type does not list
        // the private fields of its bases, so the walk goes up level by level and stops before
        // MonoBehaviour.
        for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                // Only GameObject fields still null are filled, so references set earlier are kept
                // and a second call adds nothing.
                if (field.FieldType == typeof(GameObject) && field.GetValue(behaviour) == null)
                {
                    field.SetValue(behaviour, new GameObject(field.Name));
                }
            }
        }

        // The behaviour is returned so the call can wrap SceneObjects.Create or OpenPopupManager
        // inline.
        return behaviour;
    }

    /// <summary>A session whose army has a soldier and whose workbench is unlocked, so no shop section is closed.</summary>
    private static GameSession OpenSession()
    {
        var session = new GameSession(account => GameSession.AddSoldier(account));
        AuthorizedPlayerPrefs.SetBool("IsWorkbenchUnlocked", true);
        return session;
    }

    [Fact]
    public void TheVipOfferShowsItsTextsAndJoiningOpensTheShop()
    {
        using (var session = OpenSession())
        {
            // The manager holds both popups inactive, so the lookups pass true to include inactive
            // children.
            var manager = session.OpenPopupManager(typeof(PopupJoinVip), typeof(PopupShop));
            var offer = manager.GetComponentInChildren<PopupJoinVip>(true);
            var shop = manager.GetComponentInChildren<PopupShop>(true);

            // True picks the offer texts; the other test passes false and gets the congratulation
            // button text instead.
            PopupManager.ShowVipJoinPopup(true);

            Assert.True(offer.IsActive);
            Assert.Equal(Loc.GetTranslation("PopupJoinVIP", "AcceptButtonText"), Field<UILabel>(offer, "buttonLabel").text);
            Assert.Equal(Loc.GetTranslation("PopupJoinVIP", "TitleMessage"), Field<UILabel>(offer, "captionMessage").text);
            // The shop opens only through the join button, not with the offer.
            Assert.False(shop.IsActive);

            Click(Field<UIEventButton>(offer, "joinButton"));

            Assert.True(shop.IsActive);
        }
    }

    [Fact]
    public void TheVipCongratulationClosesOnJoinAndRunsItsCallbackOnce()
    {
        using (var session = OpenSession())
        {
            var offer = session.OpenPopupManager<PopupJoinVip>();
            var accepted = 0;

            // The callback counts runs, so the second click below can show it is not run again.
            PopupManager.ShowVipJoinPopup(false, () => accepted++);

            Assert.Equal(Loc.GetTranslation("PopupJoinVIP", "CongratulationButtonText"), Field<UILabel>(offer, "buttonLabel").text);
            Click(Field<UIEventButton>(offer, "joinButton"));
            // This click lands after the first one has closed the popup; the count of one shows it
            // does nothing more.
            Click(Field<UIEventButton>(offer, "joinButton"));

            Assert.False(offer.IsActive);
            Assert.Equal(1, accepted);
        }
    }

    [Fact]
    public void GetMoreOnTheWorkbenchOpensTheShop()
    {
        using (var session = OpenSession())
        {
            var shop = session.OpenPopupManager<PopupShop>();
            var presenter = SceneObjects.Create<WorkbenchPresenter>(3);
            var view = Field<WorkbenchView>(presenter, "view");
            // WithObjects is not used on this view, so its collider object is given by hand before
            // input is enabled.
            typeof(WorkbenchView).GetField("colliderObject", Fields).SetValue(view, new GameObject("colliderObject"));
            // As WorkbenchPresenter.Setup does once the workbench's camera and top panel are in place.
            view.EnableInput();

            // With input enabled the button reaches the shop through PopupManager, which is why
            // the session opened a manager with PopupShop.
            Click(Field<UIEventButton>(view, "getMoreButton"));

            Assert.True(shop.IsActive);
        }
    }

    [Fact]
    public void TheLadderResultShowsTheArmyAndItsPlaceAndCollectingClosesIt()
    {
        using (var session = OpenSession())
        {
            var popup = session.OpenPopupManager<PopupEndLadder>();
            // The popup's presenter with its views and their widgets, as the scene's prefab has them.
            var presenter = SceneObjects.Create<EndLadderPresenter>(3);
            // The popup is linked to its presenter by hand, as the scene's prefab would do.
            typeof(PopupEndLadder).GetField("endLadderPresenter", Fields).SetValue(popup, presenter);
            var view = Field<EndLadderView>(presenter, "endLadderView");
            var icon = Field<UISprite>(view, "resultIcon");
            // The icon gets an atlas holding just the sprite name the assertion expects.
            icon.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            icon.atlas.spriteList.Add(new UISpriteData { name = "Ladder2p" });
            typeof(EndLadderView).GetField("weapon", Fields).SetValue(view, new GameObject("weapon"));
            // The reward view's root is given an object, as WithObjects is not run on this
            // presenter.
            typeof(RewardView).GetField("root", Fields).SetValue(Field<RewardView>(presenter, "rewardView"), new GameObject("root"));
            EngineLoop.RunFrame();
            var collected = 0;

            // The first argument shows in the result label; the callback counts the collect
            // clicks.
            PopupManager.ShowLadderResult(3, 1, new Dranera.PocketTroopers.Common.PlayerReward(), () => collected++);

            Assert.True(popup.IsActive);
            Assert.Equal(session.Player.Name.Value, Field<UILabel>(view, "armyNameLabel").text);
            // The label is the translated text, a space and the first argument: text + " 3".
            Assert.Equal(Loc.GetTranslation("MilitaryBase", "PopupEndLadderResultText") + " 3", Field<UILabel>(view, "resultLabel").text);
            Assert.Equal("Ladder2p", icon.spriteName);

            Click(Field<UIEventButton>(view, "collectButton"));

            // Collecting runs the callback once and closes the popup.
            Assert.Equal(1, collected);
            Assert.False(popup.IsActive);
        }
    }

    [Fact]
    public void AChestsInfoButtonShowsItsDetails()
    {
        using (var session = OpenSession())
        {
            // The details popup's GameObject fields are filled before the card is clicked.
            var details = WithObjects(session.OpenPopupManager<PopupShopProductInfo>());

            // The pool of product views with the chest view as its one prefab.
            var prefab = WithObjects(SceneObjects.Create<UnlimitedPaidChestProductView>(2));
            prefab.gameObject.SetActive(false);
            var pool = SceneObjects.Create<ShopProductViewsPool>();
            typeof(ShopProductViewsPool).GetField("viewPrefabs", Fields).SetValue(pool, new ShopProductView[] { prefab });
            // The first unlimited paid chest in the shop's chest list; First throws if the shop
            // has none.
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Chest).OfType<UnlimitedPaidChestProduct>().First();
            var card = WithObjects(SceneObjects.Create<UnlimitedPaidChestProductView>(2));
            card.Initialize(product);
            // A frame runs after Initialize before any click or check, as in the other card tests.
            EngineLoop.RunFrame();

            Click(Field<UIEventButton>(card, "infoButton"));

            Assert.True(details.IsActive);
            // The details popup shows the chest's description and holds a product view bound to
            // the same product.
            Assert.Equal(product.Description, Field<UILabel>(details, "summaryLabel").text);
            Assert.Equal(product, Field<ShopProductView>(details, "shopProductView").Product);
        }
    }

    [Fact]
    public void AnUpgradeCardTheCashCannotCoverOffersTheMissingCash()
    {
        // The player has 0 and 100 of the two amounts; the expected label below subtracts 100 from
        // the upgrade's price.
        using (var session = new GameSession(account => account.Player.Money = new Money(0, 100)))
        {
            var offer = WithObjects(session.OpenPopupManager<PopupBuyResource>());
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Upgrade).OfType<RoomImprovementProduct>()
                .Single(p => p.ImprovementName == RoomImprovementName.TrainingSpace);
            var card = WithObjects(SceneObjects.Create<RoomImprovementProductView>(2));
            card.Initialize(product);
            EngineLoop.RunFrame();

            // The card itself is clicked, not a button inside it.
            Click(card);

            Assert.True(offer.IsActive);
            // The popup offers the shortfall: a price of 250 against 100 on hand shows "150".
            Assert.Equal(((int)product.Price.Amount - 100).ToString(), Field<UILabel>(offer, "resourceAmountLabel").text);
        }
    }

    [Fact]
    public void AFullyUpgradedCardShowsItsIndicator()
    {
        using (var session = new GameSession(account =>
        {
            // Single requires exactly one TrainingSpace improvement across all rooms of the base.
            var gym = account.Player.MilitaryBase.Rooms.SelectMany(r => r.Improvements).Single(i => i.Name == RoomImprovementName.TrainingSpace);
            // The improvement starts at the maximum level the game config allows for it.
            gym.Level = new GameConfigProvider().GetImprovementMaxLevel(RoomImprovementName.TrainingSpace);
        }))
        {
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Upgrade).OfType<RoomImprovementProduct>()
                .Single(p => p.ImprovementName == RoomImprovementName.TrainingSpace);
            var card = WithObjects(SceneObjects.Create<RoomImprovementProductView>(2));

            card.Initialize(product);
            EngineLoop.RunFrame();

            // At the maximum level the card shows its indicator and the product can no longer be
            // acquired.
            Assert.True(Field<GameObject>(card, "fullyUpgradedIndicator").activeSelf);
            Assert.False(product.CanAcquire());
        }
    }

    [Fact]
    public void AChestsCardsAreRevealedThenFlippedOneByOne()
    {
        using (var session = OpenSession())
        {
            var deck = SceneObjects.Create<CardsDeckAnimationController>();
            var reward = new Dranera.PocketTroopers.Common.PlayerReward { Money = new Dranera.PocketTroopers.Common.Money(5, 0) };
            var cards = new[] { SceneObjects.Create<CardAnimationController>(), SceneObjects.Create<CardAnimationController>() };
            foreach (var card in cards)
            {
                // Both cards are set up with the same reward of money.
                card.Setup(new ChestCardVisualizationSettings(reward));
            }

            var revealed = false;
            // The handler is attached before the cards are set up, so the reveal event cannot be
            // missed.
            deck.CardsRevealed += () => revealed = true;
            deck.SetupCards(cards);

            // The engine stand-in's clips do not advance, so each clip is played to its end here.
            deck.RevealCards();
            EngineLoop.RunFrames(5);
            foreach (var card in cards)
            {
                // Putting each Reveal clip at its end lets the next frame see the reveal as
                // finished.
                Field<Animation>(card, "animationComponent")["Reveal"].normalizedTime = 1f;
            }

            EngineLoop.RunFrame();
            // CardsRevealed has fired only after every card's Reveal clip reached its end.
            Assert.True(revealed);

            deck.ShowNextCard();
            // Only the first card is brought in once its Show clip ends.
            Field<Animation>(cards[0], "animationComponent")["Show"].normalizedTime = 1f;
            Assert.True(cards[0].IsBroughtIn);
            Assert.False(cards[1].IsBroughtIn);

            // The current card is hidden before the next is shown.
            deck.HideCurrentCard();
            deck.ShowNextCard();

            Field<Animation>(cards[1], "animationComponent")["Show"].normalizedTime = 1f;
            Assert.Equal(1, deck.CardsLeftToShow);
            Assert.True(cards[1].IsBroughtIn);
        }
    }

    private static ShopSection MakeSection(ShopProductType type)
    {
        // The object stays inactive while the section's fields are set and is switched on only at
        // the end, so the section is enabled with its view and button already in place.
        var sectionObject = new GameObject(type + "Section");
        sectionObject.SetActive(false);
        var section = WithObjects(sectionObject.AddComponent<ShopSection>());
        var view = SceneObjects.Create<ShopView>(1);
        // The product type decides which of the shop's products this view lists.
        typeof(ShopView).GetField("shopProductType", Fields).SetValue(view, type);
        var button = new GameObject("selectButton");
        button.AddComponent<UISprite>();
        typeof(ShopSection).GetField("shopView", Fields).SetValue(section, view);
        typeof(ShopSection).GetField("selectButton", Fields).SetValue(section, button.AddComponent<UIEventButton>());
        sectionObject.SetActive(true);
        return section;
    }

    [Fact]
    public void TheShopOpensOnTheAskedSectionAndItsSectionButtonsSwitchIt()
    {
        using (var session = OpenSession())
        {
            var pool = SceneObjects.Create<ShopProductViewsPool>();
            // The pool gets one prefab for each of these view kinds, all inactive.
            var prefabs = new ShopProductView[]
            {
                WithObjects(SceneObjects.Create<RoomImprovementProductView>(2)),
                WithObjects(SceneObjects.Create<VipSubscriptionProductView>(2)),
                WithObjects(SceneObjects.Create<UnlockArsenalExtraSlotsProductView>(2)),
            };
            foreach (var prefab in prefabs)
            {
                prefab.gameObject.SetActive(false);
            }

            typeof(ShopProductViewsPool).GetField("viewPrefabs", Fields).SetValue(pool, prefabs);
            var shop = session.OpenPopupManager<PopupShop>();
            var upgrades = MakeSection(ShopProductType.Upgrade);
            var powerUps = MakeSection(ShopProductType.PowerUp);
            var switcherObject = new GameObject("shopSections");
            // The switcher is built inactive and given its two sections before being enabled.
            switcherObject.SetActive(false);
            var switcher = switcherObject.AddComponent<ShopSectionsSwitcherView>();
            typeof(ShopSectionsSwitcherView).GetField("shopSections", Fields).SetValue(switcher, new[] { upgrades, powerUps });
            switcherObject.SetActive(true);
            // The shop popup is pointed at this switcher, so ShowShop switches these two sections.
            typeof(PopupShop).GetField("shopSections", Fields).SetValue(shop, switcher);
            EngineLoop.RunFrame();

            // Asking for Upgrade opens the shop on the Upgrade section and leaves PowerUp off.
            PopupManager.ShowShop(ShopProductType.Upgrade);

            Assert.True(shop.IsActive);
            Assert.True(upgrades.IsActive);
            Assert.False(powerUps.IsActive);
            // The section's view holds one product view per product the shop lists as an upgrade.
            Assert.Equal(session.Game.Shop.GetShopProducts(ShopProductType.Upgrade).Count, Field<System.Collections.ICollection>(upgrades.View, "shopProductViews").Count);

            // A section's select button switches the shop to it and turns the other section off.
            Click(Field<UIEventButton>(powerUps, "selectButton"));

            Assert.True(powerUps.IsActive);
            Assert.False(upgrades.IsActive);
        }
    }
}
