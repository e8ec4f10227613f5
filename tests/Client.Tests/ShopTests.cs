/*
 * Exercises purchases from a logged-in GameSession: a product is found by type and id, Acquire is
 * called, and RunUntil polls until the client's money, workbench or VIP state matches the server's
 * Account. Google Play products and payments and Fyber videos are scripted before the session
 * starts. The video tests use the shared RewardedVideoController singleton and create a
 * UIHintController first. AddChest seeds a workbench chest in the account's inventory for the
 * workbench test.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using FyberPlugin;
using GameServer;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>Jobs of the shop, the workbench and VIP (JOBS.md §8, §9, §10), from the program's start.</summary>
[Collection("Game")]
public class ShopTests
{
    private static void AddChest(Account account, ChestQuality quality)
    {
        // One chest of the given quality is put in inventory slot 0.
        account.Player.Inventory.SlotItems.Add(new ChestSlotItemDTO { SlotIndex = 0, ChestQuality = quality, ItemsCount = 1 });
    }

    [Fact]
    public void BuyingACashPackForGoldPaysItsGoldPrice()
    {
        using (var session = new GameSession())
        {
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Resource).Single(p => p.Id == "Allowance");
            var money = session.Player.Resources.Money;

            product.Acquire();

            // The Allowance pack costs 5 gold; the virtual currency only has to rise.
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == money.Real - 5));
            Assert.True(session.Player.Resources.Money.Virtual > money.Virtual);
            // The client's money must equal the server's after the purchase.
            Assert.Equal(session.Account.Player.Money, session.Player.Resources.Money);
        }
    }

    [Fact]
    public void OpeningAChestOnTheWorkbenchGivesItsRewardAndUsesItUp()
    {
        using (var session = new GameSession(account => AddChest(account, ChestQuality.Gold)))
        {
            var workbench = session.Player.Workbench;
            var item = workbench.GetWorkbenchItems().Single();
            Assert.Equal(1, item.Count);
            var opened = false;
            workbench.ChestOpened += e => opened = true;

            workbench.OpenChest(item.Chest);

            Assert.True(session.RunUntil(() => opened));
            Assert.False(workbench.HasChests);
            // Opening uses the chest up, but the server keeps its slot entry with an ItemsCount of
            // 0.
            Assert.Equal(0, session.Account.Player.Inventory.SlotItems.OfType<ChestSlotItemDTO>().Single().ItemsCount);
        }
    }

    [Fact]
    public void TheFreeChestOfTheShopLandsOnTheWorkbenchOnce()
    {
        // With no money at all, landing the chest proves that the free chest charges nothing.
        using (var session = new GameSession(account => account.Player.Money = new Money(0, 0)))
        {
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Chest).Single(p => p.Id == "FreeChest");

            product.Acquire();

            Assert.True(session.RunUntil(() => session.Player.Workbench.HasChests));
            Assert.Equal(ChestQuality.Gold, session.Player.Workbench.GetWorkbenchItems().Single().Chest.Quality);
            // A second look at the product shows it can be taken only once.
            Assert.False(session.Game.Shop.GetShopProducts(ShopProductType.Chest).Single(p => p.Id == "FreeChest").CanAcquire());
        }
    }

    [Fact]
    public void AGoldPurchaseIsRefusedByTheStoreUntilPaid()
    {
        GoogleIAB.StandInReset();
        // Only the "somecoins" product is registered in the store, priced at 990000 micros and
        // USD.
        GoogleIAB.StandInAddProduct(new GoogleSkuInfo { productId = "somecoins", title = "Some coins", price = "$0.99", priceCurrencyCode = "USD", priceAmountMicros = 990000 });
        using (var session = new GameSession())
        {
            Assert.True(session.RunUntil(() => session.Game.Shop.ArePurchasesInitialized));
            var product = session.Game.Shop.GetShopProducts(p => p.Id == "somecoins").Single();
            var gold = session.Player.Resources.Money.Real;
            var failed = false;
            product.AcquireFailed += p => failed = true;

            // The first try is not paid, so the store refuses it and AcquireFailed fires with the
            // gold unchanged.
            product.Acquire();

            Assert.True(session.RunUntil(() => failed));
            Assert.Equal(gold, session.Player.Resources.Money.Real);

            GoogleIAB.StandInPayNextPurchase("somecoins");
            product.Acquire();

            // The paid retry adds 100 gold, and the refused try leaves IAPCount at 1.
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == gold + 100));
            Assert.Equal(1, session.Account.Player.IAPCount);
        }
    }

    [Fact]
    public void AVipSubscriptionIsBoughtForItsRegularGoldPrice()
    {
        // The account starts with 300 gold, and waiting for 0 shows the subscription took exactly
        // 300.
        using (var session = new GameSession(account => account.Player.Money = new Money(300, 0)))
        {
            var product = session.Game.Shop.GetShopProducts(ShopProductType.PowerUp).OfType<VipSubscriptionProduct>().Single(p => p.Id == "VipSubscription1");

            product.Acquire();

            Assert.True(session.RunUntil(() => session.Player.VipSubscription.IsActive));
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == 0));
            Assert.Equal("VipSubscription1", session.Account.Player.VipSubscription.Id);
        }
    }
    [Fact]
    public void AWatchedVideoPaysGoldAndNoVideoPaysNothing()
    {
        Fyber.StandInClearVideos();
        using (var session = new GameSession())
        {
            var gold = session.Player.Resources.Money.Real;
            var videos = LazyPersistentSingleton<RewardedVideoController>.Instance;
            Start.SceneObjects.Create<UIHintController>();

            videos.ShowCoinsVideo();
            // The condition never holds, so this is a fixed two-second wait in which a wrong
            // payment could arrive.
            session.RunUntil(() => false, 2f);
            Assert.Equal(gold, session.Account.Player.Money.Real);

            // A single queued video, watched, pays 5 gold.
            Fyber.StandInMakeVideoAvailable();
            videos.ShowCoinsVideo();

            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == gold + 5));
            Assert.Equal(gold + 5, session.Account.Player.Money.Real);
        }
    }
    [Fact]
    public void TwoVideosWatchedOneAfterTheOtherPayGoldTwice()
    {
        Fyber.StandInClearVideos();
        using (var session = new GameSession())
        {
            var gold = session.Player.Resources.Money.Real;
            var videos = LazyPersistentSingleton<RewardedVideoController>.Instance;
            Start.SceneObjects.Create<UIHintController>();
            var popups = session.CommonPopups();
            Fyber.StandInMakeVideoAvailable();
            Fyber.StandInMakeVideoAvailable();
            Fyber.StandInMakeVideoAvailable();
            // The server fails the next request once, so the first video's gold is held back
            // behind a notification.
            session.Server.UnavailableRequests = 1;

            // The first video's gold waits on a server that could not serve it while the second video is watched. The
            // first video's end preloads a repair video, so the second gold video is the third one.
            videos.ShowCoinsVideo();
            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            videos.ShowCoinsVideo();
            // One frame lets the second show start before the notification is accepted.
            EngineLoop.RunFrame();
            Click(Field<UIEventButton>(popups.PopupCustomNotification, "acceptButton"));

            // Two videos at 5 gold each give gold + 10.
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == gold + 10));
            // The extra two seconds let a third payment show up, which the equalities below would
            // catch.
            session.RunUntil(() => false, 2f);
            Assert.Equal(gold + 10, session.Account.Player.Money.Real);
            Assert.Equal(gold + 10, session.Player.Resources.Money.Real);
        }
    }
    [Fact]
    public void AnExpiredVipSubscriptionIsSynchronizedOnceAndEnds()
    {
        var timer = new QuickTimer();
        // The timer starts with a negative span, so the subscription has already run out when the
        // session loads.
        timer.Start(System.TimeSpan.FromSeconds(-5));
        using (var session = new GameSession(account => account.Player.VipSubscription = new VipSubscriptionDTO { Id = "VipSubscription1", Timer = timer }))
        {
            var synchronizations = 0;
            // Each server log line naming the synchronize request counts one synchronization.
            session.Server.Logged += line => synchronizations += line.Contains("vipsubscription/synchronize") ? 1 : 0;

            Assert.True(session.RunUntil(() => session.Account.Player.VipSubscription == null));
            // Five more seconds give the client time to send further synchronizations, which the
            // range check allows at most one of.
            session.RunUntil(() => false, 5f);

            Assert.False(session.Player.VipSubscription.IsActive);
            Assert.InRange(synchronizations, 0, 1);
        }
    }
}
