/*
 * Hands out pooled mission buttons and parks them in scene placeholders. A request first picks the
 * first placeholder in list order that is childless and accepts the mission type. It then takes
 * the prefab named for that type from the pool, parents it under the placeholder and copies the
 * placeholder's location onto the button. Returning a button hands it back to the pool. The pool
 * is built in Awake, so buttons can be requested only after that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class OpponentSelectionButtonsManager : MonoBehaviour
{
    #region Fields

    private const string PVP_BUTTON_PREFAB_NAME = "PvpButton";
    private const string CAMPAIGN_BUTTON_PREFAB_NAME = "CampaignButton";
    private const string FARM_BUTTON_PREFAB_NAME = "FarmButton";
    private const string BOSS_BUTTON_PREFAB_NAME = "BossButton";
    private const string LADDER_BUTTON_PREFAB_NAME = "LadderButton";
    private const string VIP_CAMPAIGN_BUTTON_PREFAB_NAME = "VipCampaignButton";

    [Tooltip("Pivot for buttons, which lies in the pool.")]
    [SerializeField]
    private Transform buttonsPoolPivot;

    [SerializeField]
    [Tooltip("Array of all possible placeholders for mission buttons.")]
    private List<MissionButtonPlaceholder> placeholders;

    [SerializeField]
    [Tooltip("Array of poolable mission buttons.")]
    private PoolItem[] missionButtonPrefabs;

    /// <summary>
    /// Created in Awake from the pivot and the prefab list; the names passed to GetObject must be
    /// ones this pool holds.
    /// </summary>
    private CacheObjectsPool missionButtonsPool;

    #endregion

    #region Methods

    private void Awake()
    {
        this.missionButtonsPool = new CacheObjectsPool(this.buttonsPoolPivot, this.missionButtonPrefabs);
    }

    public UIMissionTypeSelectionButton GetMissionButton(MissionType missionType)
    {
        // The placeholder is looked up before anything is taken from the pool, so when no slot is
        // free no button is drawn and null is returned.
        MissionButtonPlaceholder placeholder = GetNextEmptyPlaceholder(missionType);

        if (placeholder != null)
        {
            var missionButton = GetButton(missionType);
            UIMissionTypeSelectionButton typedMissionButton = (UIMissionTypeSelectionButton)missionButton;

            missionButton.transform.SetParent(placeholder.transform);
            missionButton.transform.Reset();
            typedMissionButton.MissionLocation = placeholder.Location;

            return typedMissionButton;
        }

        return null;
    }

    public void HideMissionButton(UIMissionTypeSelectionButton missionButton)
    {
        // When the truth test on the converted button fails, an ArgumentException is thrown
        // instead of the button going to the pool.
        CacheObject missionButtonCast = missionButton;

        if (missionButtonCast)
        {
            this.missionButtonsPool.PutObject(missionButtonCast);
        }
        else
        {
            throw new ArgumentException(string.Format("Cannot hide mission button because it's not of type {0}.", typeof(CacheObject)));
        }
    }

    private CacheObject GetButton(MissionType missionType)
    {
        string buttonName = GetButtonName(missionType);
        return this.missionButtonsPool.GetObject(buttonName);
    }

    /// <summary>
    /// Each mission type maps to one fixed prefab name, and any other value throws
    /// ArgumentException, so a new MissionType needs a case here and a matching pool prefab.
    /// </summary>
    private string GetButtonName(MissionType missionType)
    {
        switch (missionType)
        {
            case MissionType.Pvp:
                return PVP_BUTTON_PREFAB_NAME;

            case MissionType.Campaign:
                return CAMPAIGN_BUTTON_PREFAB_NAME;

            case MissionType.Farm:
                return FARM_BUTTON_PREFAB_NAME;

            case MissionType.Boss:
                return BOSS_BUTTON_PREFAB_NAME;

            case MissionType.Ladder:
                return LADDER_BUTTON_PREFAB_NAME;

            case MissionType.VipCampaign:
                return VIP_CAMPAIGN_BUTTON_PREFAB_NAME;

            default:
                throw new ArgumentException(string.Format("There is no mission button for mission type {0}", missionType));
        }
    }

    /// <summary>
    /// Returns the first match in list order, so placeholder order in the inspector sets priority.
    /// A null or empty list, or no free placeholder that allows the type, logs an error on the UI
    /// channel and returns null.
    /// </summary>
    private MissionButtonPlaceholder GetNextEmptyPlaceholder(MissionType missionType)
    {
        if (this.placeholders != null && this.placeholders.Count > 0)
        {
            MissionButtonPlaceholder emptyPlaceholder = this.placeholders.Find(
                (MissionButtonPlaceholder placeholder) =>
                {
                    return placeholder.IsEmpty && placeholder.CanPlaceMission(missionType);
                });

            if (emptyPlaceholder != null)
            {
                return emptyPlaceholder;
            }
        }

        Logger.LogError(string.Format("Missing opponent selection placeholders for mission type {0}.", missionType), "UI");
        return null;
    }

    #endregion
}
