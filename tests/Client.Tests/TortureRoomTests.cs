using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The finishing-move ("torture") test room (JOBS.md 29.2), from the program's start. No scene of the Scene enum holds
/// the room: the test makes its objects as the room's scene would, with the parts of its prefabs that the job reads
/// (the lists' entry templates); the soldiers' models are the blank placeholder prefabs of src/Resources/Soldiers.
/// </summary>
[Collection("Game")]
public class TortureRoomTests
{
    /// <summary>The room: its controller with the assembler's lists and their entry templates, the clock's view.</summary>
    private static TortureExecutionController Room()
    {
        return Make<TortureExecutionController>(3, room =>
        {
            var assembler = Field<TortureAssemblerView>(room, "tortureAssemblerView");
            // The entry prefab is active, as the asset is, so that its copies take taps.
            foreach (var list in assembler.GetComponentsInChildren<SkillsListView>(true).Cast<MonoBehaviour>().Concat(assembler.GetComponentsInChildren<WeaponsListView>(true)))
            {
                SetField(list, "skillTemplate", Make<SkillView>(3).gameObject);
            }
        });
    }

    /// <summary>A list's entry of the skill, as the list shows it.</summary>
    private static SkillView Entry(MonoBehaviour list, SkillName skill)
    {
        return Field<GameObject>(list, "scrollList").GetComponentsInChildren<SkillView>(true).Single(v => v.Skill.Name == skill);
    }

    [Fact]
    public void ExecuteAssemblesTheChosenSoldiersAndPlaysTheFinishingMoveReplayPlaysItAgainFinishReturns()
    {
        using (var session = new GameSession())
        {
            SceneObjects.Create<HintController>();
            var room = Room();
            EngineLoop.RunFrame(); // The class lists build their entries in Start and select the first class.
            var assembler = Field<TortureAssemblerView>(room, "tortureAssemblerView");
            var execution = Field<TortureExecutionView>(room, "tortureExecutionView");
            var grid = Field<Grid>(room, "battleGrid");
            var log = Field<UILabel>(execution, "breakpointsLog");
            var finish = Field<UIEventButton>(execution, "finishButton");

            // The victim: a scout that teleports away, and the blow is mortal.
            var victimClasses = Field<SoldierClassesListView>(assembler, "victimClassesList");
            Click(Field<GameObject>(victimClasses, "classesScrollList").GetComponentsInChildren<SoldierClassView>().First(v => v.SoldierClass == SoldierClass.Scout));
            Entry(Field<SkillsListView>(assembler, "victimSkillsList"), SkillName.Teleportation).SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
            Field<UIToggle>(assembler, "isMortalCheckbox").value = true;

            Click(Field<UIEventButton>(assembler, "executeButton"));

            Assert.False(assembler.gameObject.activeSelf);
            Assert.True(execution.gameObject.activeSelf);
            var victim = grid.GetSoldier(new SoldierIdentity(1, Camp.Enemy));
            Assert.Equal(new[] { WeaponName.PrimaryAssaultRifle, WeaponName.PrimaryCombatKnife }, grid.Soldiers.Select(s => s.CurrentWeapon));
            Assert.True(session.RunUntil(() => finish.isEnabled));
            Assert.Equal(new[] { "TeleportationAction", "DistantAttackAction" }, log.text.Split('\n').Skip(1).Select(line => line.Split(':')[0].Trim()));
            Assert.Equal(new Position(7, 2), victim.PositionOnGrid);
            // The mortal blow plays the victim's death, which takes his collider, whatever health the hit leaves.
            Assert.Equal(50, victim.Health);
            Assert.False(victim.GetComponent<Collider>().enabled);

            // Replay stages the two soldiers again and plays the same move with the buttons locked.
            Click(Field<UIEventButton>(execution, "replayButton"));
            Assert.False(finish.isEnabled);
            Assert.Equal(string.Empty, log.text);
            Assert.True(session.RunUntil(() => finish.isEnabled));
            Assert.Equal(2, log.text.Split('\n').Length - 1);
            Assert.Equal(2, grid.Soldiers.Count);

            Click(finish);

            Assert.True(assembler.gameObject.activeSelf);
            Assert.False(execution.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ChoosingAnotherVictimClassLeavesNoEmptyRowsInTheVictimsLists()
    {
        using (var session = new GameSession())
        {
            var room = Room();
            EngineLoop.RunFrame(); // The class lists build their entries in Start and select the first class.
            var assembler = Field<TortureAssemblerView>(room, "tortureAssemblerView");
            var victimClasses = Field<SoldierClassesListView>(assembler, "victimClassesList");

            Click(Field<GameObject>(victimClasses, "classesScrollList").GetComponentsInChildren<SoldierClassView>().First(v => v.SoldierClass == SoldierClass.Scout));
            EngineLoop.RunFrame();

            foreach (var list in new MonoBehaviour[] { Field<SkillsListView>(assembler, "victimSkillsList"), Field<WeaponsListView>(assembler, "victimWeaponsList") })
            {
                var rows = Field<GameObject>(list, "scrollList").transform.Cast<Transform>().Where(row => row.name == "Group").ToArray();
                Assert.NotEmpty(rows);
                Assert.All(rows, row => Assert.NotEmpty(row.GetComponentsInChildren<SkillView>(true)));
            }
        }
    }
}
