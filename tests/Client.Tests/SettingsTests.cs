/*
 * Covers the settings jobs from a logged-in GameSession: renaming through the Name model's
 * Validate, Validated event and Change calls, the rename view's hint for a name the server
 * rejects, the price of a second rename, resetting the progress, and the sound slider. Each rename
 * test validates or changes on the client, then polls RunUntil until the client's name and the
 * server's Account agree. Serialize sets private fields by reflection before a component is
 * enabled, the way a loaded scene would have them.
 */
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the settings (JOBS.md §25), from the program's start.</summary>
[Collection("Game")]
public class SettingsTests
{
    [Fact]
    public void RenamingTheArmyValidatesThenChangesTheName()
    {
        using (var session = new GameSession())
        {
            var name = session.Player.Name;
            NameValidatedEventArgs validated = null;
            // The handler captures the server's answer, which the loop below waits for.
            name.Validated += e => validated = e;

            // Given "  Iron Wolves ", the answer's ResultName is "Iron Wolves", trimmed on both
            // sides, and that trimmed name is what Change receives.
            name.Validate("  Iron Wolves ");

            Assert.True(session.RunUntil(() => validated != null));
            Assert.True(validated.IsValid);
            name.Change(validated.ResultName);
            Assert.True(session.RunUntil(() => name.Value == "Iron Wolves"));
            Assert.Equal("Iron Wolves", session.Account.Player.Name);
        }
    }

    [Fact]
    public void ANameAnotherArmyHasIsAnsweredWithAFreeNameWhichIsTaken()
    {
        using (var session = new GameSession())
        {
            // Another account with the army name "Taken" is added straight to the server's state.
            session.Server.State.AddAccount(NewAccount.Create(new RegisterRequestDTO { DeviceId = "other", ArmyName = "Taken" }, session.Server.State.Configuration.Config));
            var name = session.Player.Name;
            NameValidatedEventArgs validated = null;
            name.Validated += e => validated = e;

            name.Validate("taken");

            Assert.True(session.RunUntil(() => validated != null));
            Assert.True(validated.IsValid);
            // The lookup ignores case, since "taken" matches "Taken", and the answer keeps the
            // asked spelling with " 2" appended.
            Assert.Equal("taken 2", validated.ResultName);
            name.Change(validated.ResultName);
            Assert.True(session.RunUntil(() => name.Value == "taken 2"));
        }
    }

    [Fact]
    public void AnEmptyNameTheServerFindsNotValidGetsTheWrongNameHintAndNoConfirmation()
    {
        using (var session = new GameSession())
        {
            var popups = session.OpenPopupManager(typeof(PopupInput), typeof(PopupConfirm));
            var hints = Start.SceneObjects.Create<UIHintController>();
            // The view is built with GameSession.Make at depth 2 and given the player's Name model
            // before its button is pressed.
            var view = GameSession.Make<PlayerRenameView>(2);
            view.SetPlayerName(session.Player.Name);

            GameSession.Click(GameSession.Field<UIEventButton>(view, "startRenameButton"));
            // The input popup is submitted without any text, so the server validates an empty
            // name.
            GameSession.Click(GameSession.Field<UIEventButton>(popups.GetComponentInChildren<PopupInput>(true), "submitButton"));

            Assert.True(session.RunUntil(() => hints.GetComponentsInChildren<UILabel>().Any(label => label.text == Loc.GetTranslation("Hints", "WrongNameSpecified"))));
            // A rejected name shows only the hint; the confirmation popup never opens.
            Assert.False(popups.GetComponentInChildren<PopupConfirm>(true).IsActive);
        }
    }

    [Fact]
    public void TheSecondRenamingCostsTheConfiguredPrice()
    {
        // RenamesCount 1 makes the next rename the second one, which is charged.
        using (var session = new GameSession(account => account.Player.RenamesCount = 1))
        {
            var name = session.Player.Name;
            var price = name.NameChangePrice;
            var money = session.Player.Resources.Money;
            // The configured price is 50 gold, so money - price is 50 gold less than before.
            Assert.Equal(50, price.Real);

            name.Change("Second");

            Assert.True(session.RunUntil(() => name.Value == "Second"));
            Assert.Equal(money - price, session.Player.Resources.Money);
        }
    }

    [Fact]
    public void ResettingTheProgressStartsTheArmyOverAndLeavesTheBase()
    {
        using (var session = new GameSession(account =>
        {
            // The account starts with 999 gold and 9999 of the virtual currency so the reset's
            // return to StartMoney is visible.
            account.Player.Money = new Money(999, 9999);
            account.Player.GameRating = 300;
        }))
        {
            session.Player.ResetGameProgress();

            // Resetting logs the client out of the base, and the server's account is then back to
            // its starting money and a rating of 0.
            Assert.True(session.RunUntil(() => session.Game.CurrentLocation is UnauthorizedLocation));
            Assert.Equal(NewAccount.StartMoney, session.Account.Player.Money);
            Assert.Equal(0, session.Account.Player.GameRating);
        }
    }

    [Fact]
    public void TurningTheSoundSliderOffMutesTheSound()
    {
        using (var session = new GameSession())
        {
            var tab = new GameObject("GeneralSettingsTab");
            // The object stays inactive until every field is set, so GeneralSettingsTab reads its
            // sliders only when it is enabled.
            tab.SetActive(false);
            var settings = tab.AddComponent<GeneralSettingsTab>();
            var sound = tab.AddComponent<UISlider>();
            Serialize(settings, typeof(GeneralSettingsTab), "soundCheckbox", sound);
            Serialize(settings, typeof(GeneralSettingsTab), "musicCheckbox", new GameObject("Music").AddComponent<UISlider>());
            // tabPage is declared on the base SettingsTab, and a private field is found only
            // through the type that declares it, hence typeof(SettingsTab).
            Serialize(settings, typeof(SettingsTab), "tabPage", tab.AddComponent<UIScrollListPage>());
            tab.SetActive(true);
            // The slider starts at 1, reflecting the sound as enabled.
            Assert.Equal(1f, sound.value);

            // Moving the sound slider to 0 turns the sound off and leaves the music slider and
            // music setting as they were.
            sound.value = 0f;

            Assert.False(PersistentGenericSingleton<AudioController>.Instance.SoundEnabled);
            Assert.True(PersistentGenericSingleton<AudioController>.Instance.MusicEnabled);
        }
    }

    /// <summary>Sets a serialized field as the engine does when it loads the scene.</summary>
    private static void Serialize(object target, System.Type type, string field, object value)
    {
        // A wrong name or declaring type makes GetField return null, and SetValue then throws.
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
