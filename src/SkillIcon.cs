/*
 * Shows a skill as an icon sprite, a background sprite and an optional ammo badge. Initialize
 * resolves the icon from the atlas by skill name, falling back to a placeholder. It takes the
 * background sprite name from game configuration and renames the GameObject after the icon.
 * InitializeUnknown sets only a background chosen by rarity and flags the icon as unknown. The
 * SkillRarity getter then reads either the stored rarity or the configured one.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;

/// <summary>
/// Логика иконки умений.
/// </summary>
public class SkillIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UISprite ammoIcon;

    /// <summary>
    /// Read only while IsUnknownSkill is true; InitializeUnknown sets it.
    /// </summary>
    private SkillRarity unknownSkillRarity;

    public Skill Skill { get; private set; }

    public bool IsUnknownSkill { get; private set; }

    public SkillRarity SkillRarity
    {
        get
        {
            SkillRarity skillRarity;
            if (IsUnknownSkill)
            {
                skillRarity = unknownSkillRarity;
            }
            else
            {
                // For a known skill the rarity is read from config on every access, so Skill must
                // already be set by Initialize.
                var configProvider = new GameConfigProvider();
                skillRarity = configProvider.GetSkillRarity(Skill.Name);
            }

            return skillRarity;
        }
    }

    public virtual void Initialize(Skill skill)
    {
        IsUnknownSkill = false;
        UISpriteData sprite = icon.atlas.GetSprite(skill.Name.ToString());

        string iconName;
        if (sprite != null)
        {
            iconName = sprite.name;
        }
        else
        {
            // A missing atlas sprite does not fail; it shows the "SkillNotFound" sprite and logs a
            // warning.
            iconName = "SkillNotFound";
            Logger.LogWarning(string.Format("Sprite with name {0} was not found.", skill.Name), "UI");
        }

        icon.spriteName = iconName;
        // Resizes the sprite widget to the chosen sprite's own pixel size.
        icon.MakePixelPerfect();

        if (ammoIcon != null)
        {
            ammoIcon.gameObject.SetActive(false);
        }

        GameConfigProvider configProdiver = new GameConfigProvider();
        var backgroundSpriteName = configProdiver.GetSkillBackgroundSpriteName(skill.Name);
        SetBackgroundSprite(backgroundSpriteName);

        // The GameObject takes the resolved icon name, so an unmatched skill is named after the
        // placeholder.
        name = string.Format("{0}", iconName);
        Skill = skill;

        HideAmmoIcon();
    }

    public void InitializeUnknown(SkillRarity skillRarity)
    {
        IsUnknownSkill = true;
        unknownSkillRarity = skillRarity;
        var configProvider = new GameConfigProvider();
        // The icon sprite and Skill are left unchanged here; only the background reflects the
        // rarity.
        var backgroundSpriteName = configProvider.GetSkillBackgroundSpriteName(skillRarity);
        SetBackgroundSprite(backgroundSpriteName);
    }

    public void HideAmmoIcon()
    {
        if (ammoIcon != null)
        {
            ammoIcon.gameObject.SetActive(false);
        }
    }

    protected void SetBackgroundSprite(string spriteName)
    {
        background.spriteName = spriteName;
    }

    private void ShowAmmoIcon()
    {
        // The ammo icon is optional, and only weapon skills can show it.
        if (ammoIcon == null || !SkillUtils.IsWeapon(Skill.Name))
        {
            return;
        }
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        // Scans the skill's improvements in config order.
        for (int i = 0; i < gameConfigProvider.GetSkillConfig(Skill.Name).ImprovementsConfig.Count; i++)
        {
            SkillImprovementConfig improvementConfig = gameConfigProvider.GetSkillConfig(Skill.Name).ImprovementsConfig[i];
            switch (improvementConfig.Name)
            {
                case SkillImprovementName.Salvos:
                case SkillImprovementName.Burst:
                case SkillImprovementName.SpecialAbilityCharges:
                case SkillImprovementName.SpecialAbilityClip:
                case SkillImprovementName.ReloadTime:
                case SkillImprovementName.ReloadAmount:
                case SkillImprovementName.ReloadChargingTime:
                    {
                        ammoIcon.gameObject.SetActive(true);
                        // The first ammo-related improvement wins, and its sprite name is the
                        // improvement name plus "Ammo" (Burst gives "BurstAmmo").
                        ammoIcon.spriteName = improvementConfig.Name + "Ammo";
                        return;
                    }
                default:
                    {
                        // A non-ammo improvement hides the icon but the loop continues, so a later
                        // ammo improvement can still show it; with no improvements the icon is
                        // left as it was.
                        ammoIcon.gameObject.SetActive(false);
                        break;
                    }
            }
        }
    }
}
