/*
 * Runs skill operations through the facade a soldier's card uses and checks both ends: the
 * client's models (the soldier's and arsenal's skill collections, the player's resources) and the
 * server's account. Each test seeds the account in the session's setup delegate, calls a facade or
 * arsenal method, then steps the session with RunUntil until the reply's effect shows, failing if
 * it never does. Buys, sells, level-ups and repairs are requested at once. Moves and merges show
 * locally at once but reach the server only when the facade is disposed. Facade builds the facade
 * over the army's single soldier and its arsenal.
 */
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Xunit;

/// <summary>Jobs of a soldier's skills (JOBS.md §5) through the skills facade the soldier's card uses, from the program's start.</summary>
[Collection("Game")]
public class SkillsTests
{
    [Fact]
    public void BuyingASkillFillsTheEmptySlotForItsPrice()
    {
        // The account gets one soldier and 100 skill points, enough for the price read below.
        using (var session = new GameSession(account => { GameSession.AddSoldier(account); account.Player.SkillPoints = 100; }))
        {
            var skills = Facade(session, out var soldier);
            SkillSlot bought = null;
            // The event passes the filled slot; the test waits on it rather than on the request's
            // result.
            skills.SkillPurchased += slot => bought = slot;

            // True means the request for slot 0 went out, not that the skill was bought.
            Assert.True(skills.TrySendBySkillRequest(0));

            Assert.True(session.RunUntil(() => bought != null));
            // The only skill a first-level commando's class gives.
            Assert.Equal(SkillName.PrimaryAssaultRifle, soldier.SkillsCollection[0].Skill.Name);
            // The price comes from the server's config, so with a price of 30 the balance ends at
            // 70.
            var price = session.Server.State.Configuration.Config.BasicPricesConfig.NewSkillPrice;
            Assert.Equal(100 - price, session.Player.Resources.SkillPoints);
            // The server's account holds the same skill in the soldier's first slot.
            Assert.Equal(soldier.SkillsCollection[0].Skill.Name, session.Account.Player.Army.Soldiers[0].SkillSlots[0].Entity.Name);
        }
    }

    [Fact]
    public void BuyingWithTooFewSkillPointsLeavesTheSlotEmpty()
    {
        // No skill points are given, so the price cannot be met.
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var skills = Facade(session, out var soldier);

            skills.TrySendBySkillRequest(0);

            // The condition never holds, so the session runs for the whole 2-second limit and
            // gives any reply time to arrive before the slot is checked.
            session.RunUntil(() => false, 2f);
            Assert.Null(session.Account.Player.Army.Soldiers[0].SkillSlots[0].Entity);
            Assert.Null(soldier.SkillsCollection[0].Skill);
        }
    }

    [Fact]
    public void SellingASkillEmptiesTheSlotAndPaysItsWeight()
    {
        // Slot 1 holds Adrenaline with weight 10; a skill's Value is its weight.
        using (var session = new GameSession(account => GameSession.AddSoldier(account).SkillSlots[1].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 10 }))
        {
            var skills = Facade(session, out var soldier);
            var sold = false;
            skills.SkillSold += () => sold = true;

            skills.SellSkillRequest(1);

            Assert.True(session.RunUntil(() => sold));
            Assert.Null(soldier.SkillsCollection[1].Skill);
            var prices = session.Server.State.Configuration.Config.BasicPricesConfig;
            // The payout is the weight times the per-weight price, rounded down: with a per-weight
            // price of 0.75, 10 gives 7.
            Assert.Equal((int)System.Math.Floor(10 * prices.SkillSellPricePerWeight), session.Player.Resources.SkillPoints);
        }
    }

    [Fact]
    public void ASkillMovedToTheArsenalIsThereOnTheServerOnceTheCardCloses()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account).SkillSlots[1].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 10 }))
        {
            var skills = Facade(session, out var soldier);
            var arsenal = session.Account.Player.Arsenal;

            // The skills grid shows the skill in the slot it was dropped on only for Moved.
            Assert.Equal(SkillMoveResult.Moved, skills.TryMoveSkill(1, Constants.ArsenalSlotsStartIndex));
            // Disposing the facade stands for the card closing, and only then is the move sent to
            // the server.
            skills.Dispose();

            // The arsenal's occupied slots change only once the server's reply arrives.
            Assert.True(session.RunUntil(() => arsenal.OccupiedSlots.Count == 1));
            Assert.Equal(Constants.ArsenalSlotsStartIndex, arsenal.OccupiedSlots[0].Index);
            Assert.Null(session.Account.Player.Army.Soldiers[0].SkillSlots[1].Entity);
        }
    }

    [Fact]
    public void MergedSkillsOfOneKindAddTheirWeightsOnTheServerOnceTheCardCloses()
    {
        using (var session = new GameSession(account =>
        {
            // A commando takes Adrenaline from his third level on.
            var soldier = GameSession.AddSoldier(account);
            soldier.Experience = 250;
            var slots = soldier.SkillSlots;
            slots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 3 };
            slots[1].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 4 };
        }))
        {
            var skills = Facade(session, out var soldier);

            // Merge takes the source slot first: slot 1's weight 4 goes into slot 0's 3, making 7.
            Assert.Equal(SkillsMergeResultType.Full, skills.Merge(1, 0).Type);
            skills.Dispose();

            var slots = session.Account.Player.Army.Soldiers[0].SkillSlots;
            // Slot 1 empties on the server only after Dispose sends the merge.
            Assert.True(session.RunUntil(() => slots[1].Entity == null));
            Assert.Equal(7, slots[0].Entity.Value);
            Assert.Equal(7, soldier.SkillsCollection[0].Skill.Weight);
        }
    }

    [Fact]
    public void AMergePastTheMaximumLeavesTheRestAndAnotherClasssSkillStaysInTheArsenal()
    {
        using (var session = new GameSession(account =>
        {
            var soldier = GameSession.AddSoldier(account);
            soldier.Experience = 250;
            var slots = soldier.SkillSlots;
            // Two Adrenalines of weight 20 make 40, more than the 31 one skill can hold.
            slots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 20 };
            slots[1].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 20 };
            account.Player.Arsenal.OccupiedSlots.Add(new SkillSlotDTO { Index = Constants.ArsenalSlotsStartIndex, Entity = new SkillData { Name = SkillName.Invisibility, Value = 4 } });
            // The free-slot count drops by one to match the slot added by hand.
            account.Player.Arsenal.FreeSlotsCount--;
        }))
        {
            var skills = Facade(session, out var soldier);

            // Adrenaline's weight ends at 31 (its fifth level); the rest stays where it came from.
            Assert.Equal(SkillsMergeResultType.Partial, skills.Merge(1, 0).Type);
            Assert.Equal(31, soldier.SkillsCollection[0].Skill.Weight);
            // Of the 40, 31 stays in slot 0 and the other 9 stays in slot 1.
            Assert.Equal(9, soldier.SkillsCollection[1].Skill.Weight);

            // Invisibility is a scout's skill.
            Assert.Equal(SkillMoveResult.Rejected, skills.TryMoveSkill(Constants.ArsenalSlotsStartIndex, 2));
            // The rejected move leaves the soldier's slot 2 empty.
            Assert.True(skills.IsSlotEmpty(2));
        }
    }

    [Fact]
    public void SellingAnArsenalSkillFreesItsSlot()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account);
            account.Player.Arsenal.OccupiedSlots.Add(new SkillSlotDTO { Index = Constants.ArsenalSlotsStartIndex, Entity = new SkillData { Name = SkillName.Adrenaline, Value = 4 } });
            account.Player.Arsenal.FreeSlotsCount--;
        }))
        {
            var skills = Facade(session, out _);
            var arsenal = session.Player.Army.Arsenal;

            skills.SellSkillRequest(Constants.ArsenalSlotsStartIndex);

            Assert.True(session.RunUntil(() => arsenal.SkillsCollection[Constants.ArsenalSlotsStartIndex].Skill == null));
            Assert.Empty(session.Account.Player.Arsenal.OccupiedSlots);
            // Selling the weight-4 skill from the arsenal leaves the player, who started with
            // none, with 4 points.
            Assert.Equal(4, session.Player.Resources.SkillPoints);
        }
    }

    [Fact]
    public void LevellingUpASkillRaisesItsWeightToTheNextLevelForStars()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account).SkillSlots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 1 };
            account.Player.SkillPoints = 1000;
        }))
        {
            var skills = Facade(session, out var soldier);
            // The level is read before the request, so the check holds whatever level weight 1
            // maps to.
            var levelBefore = soldier.SkillsCollection[0].Skill.Level;
            SkillOperationEventArgs levelledUp = null;
            skills.LevelUpSkillSucceded += e => levelledUp = e;

            skills.LevelUpSkill(0);

            Assert.True(session.RunUntil(() => levelledUp != null));
            Assert.Equal(levelBefore + 1, soldier.SkillsCollection[0].Skill.Level);
            // The exact cost is not checked, only that some points were spent.
            Assert.True(session.Player.Resources.SkillPoints < 1000);
        }
    }

    [Fact]
    public void MasterRepairMendsABrokenSkillForStars()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account).SkillSlots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 1, IsBroken = true };
            account.Player.SkillPoints = 1000;
        }))
        {
            var skills = Facade(session, out var soldier);
            Assert.True(soldier.SkillsCollection[0].Skill.IsBroken);

            skills.MasterRepairRequest(0);

            Assert.True(session.RunUntil(() => !soldier.SkillsCollection[0].Skill.IsBroken));
            Assert.False(session.Account.Player.Army.Soldiers[0].SkillSlots[0].Entity.IsBroken);
            // The balance is waited for on its own, as it may change after the skill already shows
            // mended.
            Assert.True(session.RunUntil(() => session.Player.Resources.SkillPoints < 1000));
        }
    }

    [Fact]
    public void SelfRepairMendsABrokenArsenalSkillForFree()
    {
        using (var session = new GameSession(account =>
        {
            // No soldier and no skill points are given; the broken skill sits in the first arsenal
            // slot.
            account.Player.Arsenal.OccupiedSlots.Add(new SkillSlotDTO { Index = Constants.ArsenalSlotsStartIndex, Entity = new SkillData { Name = SkillName.Adrenaline, Value = 1, IsBroken = true } });
            account.Player.Arsenal.FreeSlotsCount--;
        }))
        {
            var army = session.Player.Army;
            var skill = army.Arsenal.SkillsCollection[Constants.ArsenalSlotsStartIndex].Skill;
            Assert.True(skill.IsBroken);

            army.Arsenal.SelfRepairRequest(Constants.ArsenalSlotsStartIndex);

            Assert.True(session.RunUntil(() => !army.Arsenal.SkillsCollection[Constants.ArsenalSlotsStartIndex].Skill.IsBroken));
            Assert.False(session.Account.Player.Arsenal.OccupiedSlots.Single().Entity.IsBroken);
            // The balance stays at zero, so the self-repair cost nothing.
            Assert.Equal(0, session.Player.Resources.SkillPoints);
        }
    }

    [Fact]
    public void MasterRepairOfAnArsenalSkillTakesItsPriceOffTheBalance()
    {
        using (var session = new GameSession(account =>
        {
            account.Player.Arsenal.OccupiedSlots.Add(new SkillSlotDTO { Index = Constants.ArsenalSlotsStartIndex, Entity = new SkillData { Name = SkillName.Adrenaline, Value = 1, IsBroken = true } });
            account.Player.Arsenal.FreeSlotsCount--;
            account.Player.SkillPoints = 1000;
        }))
        {
            var arsenal = session.Player.Army.Arsenal;
            arsenal.MasterRepairRequest(Constants.ArsenalSlotsStartIndex);

            Assert.True(session.RunUntil(() => !arsenal.SkillsCollection[Constants.ArsenalSlotsStartIndex].Skill.IsBroken));
            Assert.True(session.Account.Player.SkillPoints < 1000);
            // The client's balance matches the server's after the paid repair.
            Assert.Equal(session.Account.Player.SkillPoints, session.Player.Resources.SkillPoints);
        }
    }

    [Fact]
    public void ASkillTakenFromTheReserveGoesIntoTheArsenal()
    {
        // The reserve holds one Adrenaline of weight 3 with an hour left.
        using (var session = new GameSession(account => account.Player.Arsenal.TemporarySkills.Add(new TemporaryItemDTO<SkillData>
        {
            Item = new SkillData { Name = SkillName.Adrenaline, Value = 3 },
            RemainingTime = System.TimeSpan.FromHours(1),
        })))
        {
            var army = session.Player.Army;
            var storage = army.SkillTemporaryStorage;
            var collected = false;
            storage.SkillCollected += () => collected = true;

            // Ok is returned at once; the skill leaves the reserve only when SkillCollected fires
            // after the reply.
            Assert.Equal(CollectTemporarySkillResult.Ok, storage.TryCollectSkill(storage.Skills.Single()));

            Assert.True(session.RunUntil(() => collected));
            Assert.Equal(0, storage.SkillsCount);
            // The collected skill lands in the arsenal's first slot.
            Assert.Equal(SkillName.Adrenaline, army.Arsenal.SkillsCollection[Constants.ArsenalSlotsStartIndex].Skill.Name);
            Assert.Empty(session.Account.Player.Arsenal.TemporarySkills);
        }
    }

    [Fact]
    public void UnlockingTheArsenalsExtraSlotsAddsThemForTheirPrice()
    {
        using (var session = new GameSession(account => account.Player.Money = new Money(1000, 1000)))
        {
            var arsenal = session.Player.Army.Arsenal;
            var config = session.Server.State.Configuration.Config.ArmyConfig;
            // The slot count is taken before unlocking so the added slots can be counted against
            // the config.
            var slotsBefore = arsenal.SkillsCollection.SkillSlots.Count;
            var unlocked = false;
            arsenal.ArsenalExtraSlotsUnlocked += e => unlocked = true;

            arsenal.UnlockArsenalExtraSlots();

            Assert.True(session.RunUntil(() => unlocked));
            Assert.Equal(slotsBefore + config.ArsenalExtraSlotsCount, arsenal.SkillsCollection.SkillSlots.Count);
            // The config's price is taken off the 1000 and 1000 the player started with.
            Assert.Equal(new Money(1000, 1000) - config.ArsenalExtraSlotsPrice, session.Player.Resources.Money);
        }
    }

    private static SkillsCollectionsFacade Facade(GameSession session, out Soldier soldier)
    {
        var army = session.Player.Army;
        // Single throws unless the army has exactly one soldier, which every test here seeds.
        soldier = army.Soldiers.Single();
        return new SkillsCollectionsFacade(soldier, army.Arsenal, army);
    }
}
