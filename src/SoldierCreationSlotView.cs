/*
 * Shows one recruitable soldier in the recruitment scene. SetSoldier spawns an animated soldier
 * under this object's transform on the RealtimeLight layer, then sets its shadow and visual
 * effect. A tap raises Selected with this view. Select runs the soldier to the selected marker and
 * plays its class voice, and Deselect runs it back to the pivot. Both need SetSoldier to have run,
 * since they use uiSoldier.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using System;
using UnityEngine;

public sealed class SoldierCreationSlotView : MonoBehaviour
{
    [SerializeField]
    private TapInteractiveObject interactiveObject;

    [SerializeField]
    private Transform soldierSelectedPosition;

    [SerializeField]
    private Transform camPivot;

    /// <summary>
    /// Set to this object's own transform in Awake; it is where the soldier spawns and where
    /// Deselect sends it back.
    /// </summary>
    private Transform soldierPivot;
    private AnimatedSoldier uiSoldier;
    private SoldierRecruitmentData soldierRecruitmentData;

    public event Action<SoldierCreationSlotView> Selected;

    public SoldierRecruitmentData SoldierRecruitmentData
    {
        get
        {
            return soldierRecruitmentData;
        }

        private set
        {
            soldierRecruitmentData = value;
            // Null data switches tapping off, so Clear and RemoveSoldier also make the tap target
            // non-interactive.
            interactiveObject.IsInteractive = soldierRecruitmentData != null;
        }
    }

    public bool IsSelected { get; private set; }

    public Transform CameraPivot
    {
        get
        {
            return camPivot;
        }
    }

    private AudioController AudioController
    {
        get
        {
            return PersistentGenericSingleton<AudioController>.Instance;
        }
    }

    private void Awake()
    {
        soldierPivot = transform;
    }

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled view never raises
        // Selected.
        interactiveObject.Tap += InteractiveObject_Tap;
    }

    private void OnDisable()
    {
        interactiveObject.Tap -= InteractiveObject_Tap;
    }

    public void SetSoldier(SoldierRecruitmentData soldierRecruitmentData)
    {
        AssertUtils.NotNull(soldierRecruitmentData, "soldierCreationData");
        Logger.Log(string.Format("Setting soldier to creation window, soldier name: {0}", soldierRecruitmentData.Rookie.FullName), "UI", 2);
        // Destroys any previous model and resets IsSelected first, so a second call replaces the
        // soldier instead of stacking models.
        RemoveSoldier();
        this.SoldierRecruitmentData = soldierRecruitmentData;
        // The rookie serves as both the identity and the skills container.
        uiSoldier = SoldierAssembler.CreateAnimatedSoldier(soldierRecruitmentData.Rookie, soldierRecruitmentData.Rookie, LayerMask.NameToLayer("RealtimeLight"), AvatarState.Normal);
        uiSoldier.transform.parent = soldierPivot;
        uiSoldier.transform.localPosition = Vector3.zero;
        uiSoldier.transform.localRotation = Quaternion.identity;
        bool isLegendary = SoldierClassUtils.IsLegendarySoldier(soldierRecruitmentData.Rookie.Class);
        // The shadow shows only for soldiers that are neither veteran nor legendary, so a
        // legendary rookie gets none.
        uiSoldier.ToggleShadow(this.SoldierRecruitmentData.IsVeteran == false && isLegendary == false);
        EffectType effectType = GetSoldierVisualFXType(soldierRecruitmentData);
        AddVisualEffect(effectType);
    }

    public void Clear()
    {
        // Unity's bool test on the component is false once its object is destroyed; Clear also
        // drops the reference afterwards.
        if (uiSoldier)
        {
            Destroy(uiSoldier.gameObject);
        }
        this.SoldierRecruitmentData = null;
        uiSoldier = null;
    }

    public void Select()
    {
        // The IsSelected guard makes repeated Select calls do nothing, so the run and the voice
        // happen once per selection.
        if (IsSelected == false)
        {
            IsSelected = true;
            Vector3[] pathTo = new Vector3[]
            {
                uiSoldier.transform.position,
                soldierSelectedPosition.position
            };
            uiSoldier.Run(pathTo, true, 0.5f);
            AudioKeys.UISfx soldierSelectedVoice = AudioKeys.GetSoldierVoiceKey(uiSoldier.Avatar.SoldierClass);
            AudioController.PlayUISfx(soldierSelectedVoice);
        }
    }

    public void Deselect()
    {
        if (IsSelected)
        {
            IsSelected = false;
            // The path starts at the soldier's current position, so deselecting during a run heads
            // back from wherever the soldier is.
            Vector3[] pathBack = new Vector3[]
            {
                uiSoldier.transform.position,
                soldierPivot.position
            };
            uiSoldier.Run(pathBack, false, 0.5f);
        }
    }

    public void SetInteractive(bool isInteractive)
    {
        interactiveObject.IsInteractive = isInteractive;
    }

    private void AddVisualEffect(EffectType effectType)
    {
        if (effectType != EffectType.None)
        {
            // The spawned soldier must carry a VisualEffectObjectCache; the effect is parented to
            // the soldier before it plays, so it follows the model.
            VisualEffectObjectCache cache = uiSoldier.GetComponent<VisualEffectObjectCache>();
            ParticlesVfx soldierVfx = cache.GetVisualEffect(effectType);
            SetVeteranEffectPivot(soldierVfx.transform, uiSoldier.transform);
            soldierVfx.Play();
        }
    }

    private EffectType GetSoldierVisualFXType(SoldierRecruitmentData soldierRecruitmentData)
    {
        // Veteran status wins over class, so a veteran of any class gets the Veteran effect.
        if (soldierRecruitmentData.IsVeteran)
        {
            return EffectType.Veteran;
        }
        SoldierClass soldierClass = soldierRecruitmentData.Rookie.Class;
        switch (soldierClass)
        {
            // CheGuevara is the only class with its own effect; other non-veterans get None, and
            // AddVisualEffect then does nothing.
            case SoldierClass.CheGuevara:
                return EffectType.CheGuevara;
        }
        return EffectType.None;
    }

    private void SetVeteranEffectPivot(Transform effectTransform, Transform pivot)
    {
        effectTransform.SetParent(pivot);
        effectTransform.Reset(true);
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        OnSoldierSelected(this);
    }

    private void OnSoldierSelected(SoldierCreationSlotView slotView)
    {
        if (Selected != null)
        {
            Selected(slotView);
        }
    }

    private void RemoveSoldier()
    {
        IsSelected = false;
        this.SoldierRecruitmentData = null;
        if (uiSoldier != null)
        {
            Destroy(uiSoldier.gameObject);
        }
    }
}
