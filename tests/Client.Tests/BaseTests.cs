/*
 * Drives the game client against an in-process server through GameSession. Each test first seeds
 * the server-side account in the constructor's callback. It then acts through the client's player
 * model and pumps the session with RunUntil until the expected state shows on the client
 * (session.Player), on the server's account (session.Account.Player), or on both. The cases are
 * recruiting a rookie, a recruit the army cannot pay, calling new rookies for cash, a shop
 * upgrade, collecting the strong box, and a recruit that first buys its missing cash with gold.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Xunit;

/// <summary>Jobs of the recruitment field and the military base (JOBS.md §6, §7), from the program's start.</summary>
[Collection("Game")]
public class BaseTests
{
    /// <summary>Soldiers for the army, and a field whose countdown ran out a while ago, so rookies come at once.</summary>
    private static void AddSoldiers(Account account, int count)
    {
        // Starting the timer with minus five seconds puts the countdown already past its end, so
        // rookies show on the first pumps of RunUntil. The loop then adds count soldiers, so a
        // count of 0 leaves the army empty.
        account.Player.RecruitingField.Timer.Start(TimeSpan.FromSeconds(-5));
        for (var i = 0; i < count; i++)
        {
            GameSession.AddSoldier(account);
        }
    }

    /// <summary>
    /// Money is built as Money(gold, cash) in these tests: BattleTests checks Real after Money(50,
    /// 0), and the last test here checks cash 0 after Money(50, 100).
    /// </summary>
    [Fact]
    public void RookiesArriveAndOneIsRecruitedForTheFourthSoldiersCashPrice()
    {
        using (var session = new GameSession(account => AddSoldiers(account, 3)))
        {
            var field = session.Player.RecruitmentField;
            // RunUntil returns whether its predicate came true within its time limit, so
            // Assert.True fails the test rather than letting it continue on a missing answer.
            Assert.True(session.RunUntil(() => field.GetSoldiersCreationData().Count > 0));
            var rookie = field.GetSoldiersCreationData()[0];
            var cash = session.Player.Resources.Money.Virtual;
            // Three soldiers were seeded, so this rookie would be the fourth, and 300 is the cash
            // price the test expects for that place.
            Assert.Equal(300, rookie.RecruitPrice.Virtual);

            // The recruit is asked for by the server-side rookie's Index, read from the account
            // rather than from the client's creation data.
            field.RecruitTrooper(session.Account.Player.RecruitingField.Rookies[0].Index);

            // The client's army is an array and the account's a list. Checking both shows that the
            // server added the soldier and that the client received it.
            Assert.True(session.RunUntil(() => session.Player.Army.Soldiers.Length == 4));
            // For example, 1000 cash before the recruit must read 700 after it.
            Assert.Equal(cash - 300, session.Player.Resources.Money.Virtual);
            Assert.Equal(4, session.Account.Player.Army.Soldiers.Count);
        }
    }

    [Fact]
    public void ARecruitmentTheArmyCannotPayRecruitsNobody()
    {
        // Zeroing both currencies after AddSoldiers leaves the three-soldier army unable to pay
        // the 300.
        using (var session = new GameSession(account => { AddSoldiers(account, 3); account.Player.Money = new Money(0, 0); }))
        {
            var field = session.Player.RecruitmentField;
            Assert.True(session.RunUntil(() => field.GetSoldiersCreationData().Count > 0));

            field.RecruitTrooper(session.Account.Player.RecruitingField.Rookies[0].Index);

            // A predicate that never holds just pumps for two seconds so that the refused request
            // can settle; the result of this call is not checked.
            session.RunUntil(() => false, 2f);
            Assert.Equal(3, session.Player.Army.Soldiers.Length);
            Assert.Equal(3, session.Account.Player.Army.Soldiers.Count);
        }
    }

    [Fact]
    public void CallingNewRookiesNowCostsTheConfiguredCash()
    {
        using (var session = new GameSession(account => AddSoldiers(account, 0)))
        {
            var field = session.Player.RecruitmentField;
            Assert.True(session.RunUntil(() => field.GetSoldiersCreationData().Count > 0));
            // The list reference is kept so that the wait below can tell when the account's
            // Rookies has been replaced by another list.
            var before = session.Account.Player.RecruitingField.Rookies;
            var cash = session.Player.Resources.Money.Virtual;

            field.GenerateRookies();

            Assert.True(session.RunUntil(() => session.Account.Player.RecruitingField.Rookies != before));
            // The client's cash can follow the server later, hence a second wait. For example,
            // 1000 cash must end at 750.
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Virtual == cash - 250));
            Assert.Equal(cash - 250, session.Account.Player.Money.Virtual);
        }
    }

    [Fact]
    public void UpgradingTheStrongBoxInTheShopRaisesItsLevelForItsPrice()
    {
        using (var session = new GameSession(account => account.Player.Money = new Money(1000, 100000)))
        {
            var product = session.Game.Shop.GetShopProducts(ShopProductType.Upgrade).OfType<RoomImprovementProduct>()
                .Single(p => p.ImprovementName == RoomImprovementName.StrongBox);
            // Single over every room's improvements fails the test if the strong box is configured
            // in no room or in more than one.
            var config = session.Server.State.Configuration.Config.MilitaryBaseConfig.Rooms.SelectMany(r => r.ImprovementsConfig).Single(i => i.Name == RoomImprovementName.StrongBox);
            var money = session.Player.Resources.Money;

            product.Acquire();

            // One purchase is expected to move the box from level 1 to level 2.
            Assert.True(session.RunUntil(() => product.ImprovementLevel == 2));
            // Money is compared whole, so the upgrade cost holds whatever gold and cash it asks
            // for. Parameter 0 at level 2 is taken as the box's new capacity.
            Assert.Equal(money - config.GetUpgradeCost(2), session.Player.Resources.Money);
            Assert.Equal(config.Parameters[0].GetValue(2), session.Player.StrongBox.Capacity);
        }
    }

    [Fact]
    public void CollectingTheStrongBoxPaysADaysIncome()
    {
        // A LastCollect one day back lets the box fill. The range 199..201 allows for the seconds
        // between seeding and checking a day's income of about 200 cash.
        using (var session = new GameSession(account => account.Player.StrongBox.LastCollect = DateTime.UtcNow.AddDays(-1)))
        {
            var strongBox = session.Player.StrongBox;
            var cash = session.Player.Resources.Money.Virtual;
            Assert.InRange(strongBox.CurrentCashAmount, 199, 201);

            strongBox.Collect();

            // A LastCollect within the last minute shows that the server handled the collect.
            Assert.True(session.RunUntil(() => session.Account.Player.StrongBox.LastCollect > DateTime.UtcNow.AddMinutes(-1)));
            // The extra half second lets the client's money catch up before the checks.
            session.RunUntil(() => false, 0.5f);
            Assert.InRange(session.Player.Resources.Money.Virtual, cash + 199, cash + 200);
            Assert.InRange(session.Account.Player.Money.Virtual, cash + 199, cash + 200);
            // Once collected, the box holds about nothing; -1..1 allows for the time passing.
            Assert.InRange(strongBox.CurrentCashAmount, -1, 1);
        }
    }
    [Fact]
    public void TheArsenalsSecondLevelAddsItsConfiguredSlotsAndOpensTheRadar()
    {
        // No gold is given, so the ArsenalLevel upgrade is paid from the 100000 cash.
        using (var session = new GameSession(account => account.Player.Money = new Money(0, 100000)))
        {
            // The local function asks the shop again on every call, so it returns the product as
            // it is listed now.
            RoomImprovementProduct Product(RoomImprovementName name) => session.Game.Shop.GetShopProducts(ShopProductType.Upgrade)
                .OfType<RoomImprovementProduct>().Single(p => p.ImprovementName == name);
            var arsenal = session.Player.Army.Arsenal;
            // The Radar can't be bought until the ArsenalLevel upgrade has reached level 2.
            Assert.False(Product(RoomImprovementName.Radar).CanAcquire());
            // ArsenalLevel's Capacity: 4 slots at level 1, 6 at level 2.
            Assert.Equal(4, arsenal.UnlockedSlotsCount);

            Product(RoomImprovementName.ArsenalLevel).Acquire();

            Assert.True(session.RunUntil(() => Product(RoomImprovementName.ArsenalLevel).ImprovementLevel == 2));
            Assert.True(Product(RoomImprovementName.Radar).CanAcquire());
            Assert.Equal(6, arsenal.UnlockedSlotsCount);
        }
    }
    [Fact]
    public void ARecruitShortOfCashBuysTheMissingCashFirst()
    {
        // With 100 cash against the fourth soldier's 300, 200 cash is missing. So 200 cash is
        // bought with gold, and afterwards the cash is 100 + 200 - 300 = 0.
        using (var session = new GameSession(account => { AddSoldiers(account, 3); account.Player.Money = new Money(50, 100); }))
        {
            var field = session.Player.RecruitmentField;
            Assert.True(session.RunUntil(() => field.GetSoldiersCreationData().Count > 0));
            var rookie = field.GetSoldiersCreationData()[0].Rookie;
            var product = session.Game.Shop.GetResourceAqcuiringProduct(PlayerResourceType.Cash, 200);
            // The shop's product price must match the configuration's gold price for 200 cash.
            Assert.Equal(session.Server.State.Configuration.Config.BasicPricesConfig.GetCashPriceInGold(200, 200), (int)product.Price.Amount);

            // The binding runs the purchase and then the recruit, which here uses the rookie's Id.
            new ProductAcquiringBinding(product, () => field.RecruitTrooper(rookie.Id)).Execute();

            Assert.True(session.RunUntil(() => session.Player.Army.Soldiers.Length == 4));
            Assert.Equal(0, session.Player.Resources.Money.Virtual);
            // After the recruit, only the gold spent on the cash is gone from 50, and the cash is
            // 0.
            Assert.Equal(new Money(50 - (int)product.Price.Amount, 0), session.Account.Player.Money);
        }
    }
}
