/*
 * Connects the temporary skill storage to its view. Between Activate and Deactivate it listens for
 * login success and storage updates, both of which rebuild the view from the current skills, and
 * for item expiry, which removes that single item. The take-skill button handler is attached once
 * in Start and is never detached. Taking a skill calls TryCollectSkill; success removes the item
 * from the view, and a full or locked arsenal shows a red hint instead.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class TemporaryStoragePresenter : MonoBehaviour
{
    [SerializeField]
    private TemporaryStorageView storageView;

    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    private SkillTemporaryStorage SkillTemporaryStorage
    {
        get { return GameContext.Game.Player.Army.SkillTemporaryStorage; }
    }

    private void Start()
    {
        storageView.TakeSkillButtonClicked += StorageView_TakeSkillButtonClicked;
    }

    public void Activate()
    {
        this.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        this.SkillTemporaryStorage.ItemExpired += SkillTemporaryStorage_ItemExpired;
        this.SkillTemporaryStorage.StorageUpdated += SkillTemporaryStorage_StorageUpdated;
        // The view is filled immediately with the current skills, so it does not wait for the
        // first storage event.
        storageView.InitializeView(this.SkillTemporaryStorage.Skills);
    }

    public void Deactivate()
    {
        this.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        this.SkillTemporaryStorage.ItemExpired -= SkillTemporaryStorage_ItemExpired;
        this.SkillTemporaryStorage.StorageUpdated -= SkillTemporaryStorage_StorageUpdated;
        // Deactivate reverses the three subscriptions made in Activate and then deactivates the
        // view.
        storageView.Deactivate();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // After a successful login, the storage contents may differ, so the whole view is rebuilt.
        storageView.InitializeView(this.SkillTemporaryStorage.Skills);
    }
    
    private void SkillTemporaryStorage_ItemExpired(TemporaryItem<Skill> tempSkill)
    {
        storageView.RemoveItem(tempSkill);
    }

    private void StorageView_TakeSkillButtonClicked(TemporaryItem<Skill> tempSkill)
    {
        CollectTemporarySkillResult result = this.SkillTemporaryStorage.TryCollectSkill(tempSkill);
        // Results not listed below leave the view unchanged and show no hint.
        switch (result)
        {
            case CollectTemporarySkillResult.Ok:
                storageView.RemoveItem(tempSkill);
                break;
            case CollectTemporarySkillResult.NotEnoughSpaceInArsenal:
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "TakeItemFailNotEnoughSpaceInArsenal"), Color.red);
                break;
            case CollectTemporarySkillResult.ArsenalIslocked:
                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "TakeItemFailArsenalLocked"), Color.red);
                break;
        }
    }

    private void SkillTemporaryStorage_StorageUpdated()
    {
        storageView.InitializeView(this.SkillTemporaryStorage.Skills);
    }
}
