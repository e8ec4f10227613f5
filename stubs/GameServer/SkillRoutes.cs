// Stand-in for the game server: the paths of a soldier's skill slots (buy, sell, level up, repair).
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// POST /api/soldiers/{soldierId}/slots/{slotIndex}/buyskill, sellskill, upgradeskill, repairskill and
    /// freerepairskill, and POST /api/ads/reward/repairskills/{provider}. Prices are skill points (stars) from the configuration: a new skill costs the basic
    /// new-skill price, a sold one gives its weight times the sell price per weight (less when broken), a
    /// level-up and a master repair cost the skill's level's upgrade and repair prices. Also the arsenal's
    /// slots' changes, the reserve's skills, the extra slots and the synchronization of skills moved between a soldier and the arsenal.
    /// </summary>
    public static class SkillRoutes
    {
        private static readonly Random Random = new Random();

        public static void Register(GameServerHost host)
        {
            Add(host, "buyskill", BuySkill);
            Add(host, "sellskill", SellSkill);
            Add(host, "upgradeskill", LevelUpSkill);
            Add(host, "repairskill", (state, account, slot) => RepairSkill(state, account, slot, paid: true));
            Add(host, "freerepairskill", (state, account, slot) => RepairSkill(state, account, slot, paid: false));
            host.Routes.Add("POST", "/api/army/soldiers/{soldierId}/skills/synchronize", request => ArmyRoutes.OnSoldier(host, request, SynchronizeSkills));
            host.Routes.Add("POST", "/api/army/arsenal/temporary/{skillIndex}/collect", request => ArmyRoutes.OnAccount(host, request, CollectTemporarySkill));
            host.Routes.Add("POST", "/api/army/arsenal/extraslots/unlock", request => ArmyRoutes.OnAccount(host, request, UnlockExtraSlots));
            AddArsenal(host, "sellskill", SellSkill);
            AddArsenal(host, "upgradeskill", LevelUpSkill);
            AddArsenal(host, "repairskill", (state, account, slot) => RepairSkill(state, account, slot, paid: true));
            AddArsenal(host, "freerepairskill", (state, account, slot) => RepairSkill(state, account, slot, paid: false));
            host.Routes.Add("POST", "/api/ads/reward/repairskills/{provider}", request => ArmyRoutes.OnAccount(host, request, RepairSkillsWithAds));
        }

        /// <summary>A watched video repairs the body's broken skills (soldier id to slot index) for free.</summary>
        private static ServerResponse RepairSkillsWithAds(ServerState state, Account account, ServerRequest request)
        {
            var player = account.Player;
            foreach (var pair in ServerJson.Deserialize<Dictionary<int, int>>(request.Body) ?? new Dictionary<int, int>())
            {
                var slot = player.Army.Soldiers.FirstOrDefault(s => s.Id == pair.Key)?.SkillSlots.FirstOrDefault(s => s.Index == pair.Value)
                    ?? player.Arsenal.OccupiedSlots.FirstOrDefault(s => s.Index == pair.Value);
                var refusal = slot == null ? "No skill in slot " + pair.Value + "." : RepairSkill(state, account, slot, paid: false);
                if (refusal != null)
                {
                    return ServerErrors.Internal(refusal);
                }
            }

            return ServerResponse.Ok(new ApplyAdRewardResponseDTO { AdRewards = player.AdRewards, Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        /// <summary>POST /api/army/arsenal/slots/{slotIndex}/{action}: the same changes on an arsenal slot (indices from 100).</summary>
        private static void AddArsenal(GameServerHost host, string action, Func<ServerState, Account, SkillSlotDTO, string> change)
        {
            host.Routes.Add("POST", "/api/army/arsenal/slots/{slotIndex}/" + action, request => ArmyRoutes.OnAccount(host, request, (state, account, r) =>
            {
                int.TryParse(r.RouteValues["slotIndex"], out var slotIndex);
                var arsenal = account.Player.Arsenal;
                var slot = arsenal.OccupiedSlots.FirstOrDefault(s => s.Index == slotIndex);
                var refusal = slot == null ? "No skill in arsenal slot " + slotIndex + "." : change(state, account, slot);
                if (refusal != null)
                {
                    return ServerErrors.Internal(refusal);
                }

                if (slot.Entity == null)
                {
                    arsenal.OccupiedSlots.Remove(slot);
                    arsenal.FreeSlotsCount++;
                }

                return ServerResponse.Ok(new SkillSlotOperationDTO { Slot = slot, Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
            }));
        }

        /// <summary>The reserve's skill at the path's index goes into the arsenal's first empty slot.</summary>
        private static ServerResponse CollectTemporarySkill(ServerState state, Account account, ServerRequest request)
        {
            int.TryParse(request.RouteValues["skillIndex"], out var index);
            var arsenal = account.Player.Arsenal;
            if (index < 0 || index >= arsenal.TemporarySkills.Count || arsenal.FreeSlotsCount <= 0)
            {
                return ServerErrors.Internal("No such skill in the reserve, or no empty slot in the arsenal.");
            }

            var slotIndex = Enumerable.Range(Constants.ArsenalSlotsStartIndex, arsenal.FreeSlotsCount + arsenal.OccupiedSlots.Count)
                .First(i => arsenal.OccupiedSlots.All(s => s.Index != i));
            var slot = new SkillSlotDTO { Index = slotIndex, Entity = arsenal.TemporarySkills[index].Item };
            arsenal.TemporarySkills.RemoveAt(index);
            arsenal.OccupiedSlots.Add(slot);
            arsenal.FreeSlotsCount--;
            return ServerResponse.Ok(slot);
        }

        /// <summary>The arsenal's extra slots, once, for the configuration's price; answers the whole player.</summary>
        private static ServerResponse UnlockExtraSlots(ServerState state, Account account, ServerRequest request)
        {
            var army = state.Configuration.Config.ArmyConfig;
            if (account.Player.Army.IsArsenalExtraSlotsUnlocked || !ArmyRoutes.TryPay(account, army.ArsenalExtraSlotsPrice))
            {
                return ServerErrors.Internal("The extra slots are unlocked already, or the money is short.");
            }

            account.Player.Army.IsArsenalExtraSlotsUnlocked = true;
            account.Player.Arsenal.FreeSlotsCount += army.ArsenalExtraSlotsCount;
            return ServerResponse.Ok(account.Player);
        }

        /// <summary>
        /// The body lists the soldier's and the arsenal's filled slots after the player moved, swapped and
        /// merged skills between them. Moves and merges keep each skill's total weight, so a list that
        /// changes a total is refused; otherwise the slots take the listed skills.
        /// </summary>
        private static ServerResponse SynchronizeSkills(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            var slots = ServerJson.Deserialize<List<SkillSlotDTO>>(request.Body) ?? new List<SkillSlotDTO>();
            var arsenal = account.Player.Arsenal;
            var arsenalSize = arsenal.FreeSlotsCount + arsenal.OccupiedSlots.Count;
            var before = soldier.SkillSlots.Concat(arsenal.OccupiedSlots).Where(s => s.Entity != null).Select(s => s.Entity);
            var after = slots.Where(s => s.Entity != null).Select(s => s.Entity);
            var isSoldierSlot = new Func<int, bool>(index => index < Constants.ArsenalSlotsStartIndex);
            if (!SameWeights(before, after)
                || slots.Select(s => s.Index).Distinct().Count() != slots.Count
                || slots.Any(s => isSoldierSlot(s.Index) ? soldier.SkillSlots.All(own => own.Index != s.Index) : s.Index >= Constants.ArsenalSlotsStartIndex + arsenalSize))
            {
                return ServerErrors.Internal("The skills listed are not the soldier's and the arsenal's skills.");
            }

            foreach (var own in soldier.SkillSlots)
            {
                own.Entity = slots.FirstOrDefault(s => s.Index == own.Index)?.Entity;
            }

            arsenal.OccupiedSlots = slots.Where(s => !isSoldierSlot(s.Index) && s.Entity != null).ToList();
            arsenal.FreeSlotsCount = arsenalSize - arsenal.OccupiedSlots.Count;
            return ServerResponse.Ok<object>(null);
        }

        private static bool SameWeights(IEnumerable<SkillData> before, IEnumerable<SkillData> after)
        {
            var totals = new Func<IEnumerable<SkillData>, string>(skills => string.Join(",", skills
                .GroupBy(skill => skill.Name).OrderBy(group => group.Key).Select(group => group.Key + ":" + group.Sum(skill => skill.Value))));
            return totals(before) == totals(after);
        }

        private static void Add(GameServerHost host, string action, Func<ServerState, Account, SkillSlotDTO, string> change)
        {
            host.Routes.Add("POST", "/api/soldiers/{soldierId}/slots/{slotIndex}/" + action, request => ArmyRoutes.OnSoldier(host, request, (state, account, soldier, r) =>
            {
                int.TryParse(r.RouteValues["slotIndex"], out var slotIndex);
                var slot = soldier.SkillSlots?.FirstOrDefault(s => s.Index == slotIndex);
                var refusal = slot == null ? "No slot " + slotIndex + "." : change(state, account, slot);
                if (refusal != null)
                {
                    return ServerErrors.Internal(refusal);
                }

                return ServerResponse.Ok(new SkillSlotOperationDTO { Slot = slot, Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
            }));
        }

        /// <summary>The server chooses the skill: one of the soldier's class's skills that his level allows, by their drop weights, at its first level's weight.</summary>
        private static string BuySkill(ServerState state, Account account, SkillSlotDTO slot)
        {
            var config = state.Configuration.Config;
            var soldier = account.Player.Army.Soldiers.First(s => s.SkillSlots.Contains(slot));
            var level = new SoldierConfigurationBase(config).GetLevel(soldier.Experience);
            var skills = config.SoldierClassesConfig.First(c => c.SoldierClass == soldier.Class).AvailableSkills.Where(s => s.SoldierLevelRequired <= level).ToList();
            if (slot.Entity != null || skills.Count == 0)
            {
                return "The slot is not empty.";
            }

            if (!TryPaySkillPoints(account, config.BasicPricesConfig.NewSkillPrice))
            {
                return "Not enough skill points for a new skill.";
            }

            var roll = Random.Next(skills.Sum(s => s.DropWeight));
            var skill = skills.First(s => (roll -= s.DropWeight) < 0).Skill;
            slot.Entity = new SkillData { Name = skill, Value = config.SkillsConfig.First(s => s.Skill == skill).LevelsConfig.Min(l => l.ValueRequired) };
            return null;
        }

        private static string SellSkill(ServerState state, Account account, SkillSlotDTO slot)
        {
            if (slot.Entity == null)
            {
                return "The slot is empty.";
            }

            account.Player.SkillPoints += new SkillConfigurationBase(state.Configuration.Config).GetSkillSellPrice(slot.Entity.Value, slot.Entity.IsBroken);
            slot.Entity = null;
            return null;
        }

        private static string LevelUpSkill(ServerState state, Account account, SkillSlotDTO slot)
        {
            var skills = new SkillConfigurationBase(state.Configuration.Config);
            var skill = slot.Entity;
            var next = skill == null ? null : state.Configuration.Config.SkillsConfig.First(s => s.Skill == skill.Name).LevelsConfig
                .FirstOrDefault(l => l.Level == skills.GetLevel(skill.Name, skill.Value) + 1);
            if (next == null || skill.IsBroken)
            {
                return "No skill, a broken one or one at its last level.";
            }

            if (!TryPaySkillPoints(account, skills.GetSkillUpgradePrice(skill.Name, skill.Value)))
            {
                return "Not enough skill points for the level-up.";
            }

            skill.Value = next.ValueRequired;
            return null;
        }

        private static string RepairSkill(ServerState state, Account account, SkillSlotDTO slot, bool paid)
        {
            var skill = slot.Entity;
            if (skill == null || !skill.IsBroken)
            {
                return "No broken skill in the slot.";
            }

            if (paid && !TryPaySkillPoints(account, new SkillConfigurationBase(state.Configuration.Config).GetSkillRepairPrice(skill.Name, skill.Value)))
            {
                return "Not enough skill points for the repair.";
            }

            skill.IsBroken = false;
            return null;
        }

        private static bool TryPaySkillPoints(Account account, int price)
        {
            if (account.Player.SkillPoints < price)
            {
                return false;
            }

            account.Player.SkillPoints -= price;
            return true;
        }
    }
}
