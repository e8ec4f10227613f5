using System;
using UnityEngine;

/// <summary>
/// Constants of the client: skill slot indices (those of the shared model), request keys, and colors.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Index of the first active skill slot of a soldier.
    /// </summary>
    public const int SoldierActiveSlotsStartIndex = Dranera.PocketTroopers.Common.Constants.SoldierActiveSlotsStartIndex;

    /// <summary>
    /// Number of active skill slots of a soldier.
    /// </summary>
    public const int SoldierActiveSlotsCount = Dranera.PocketTroopers.Common.Constants.SoldierActiveSlotsCount;

    /// <summary>
    /// Index of the first arsenal slot; every lower index is a soldier's slot.
    /// </summary>
    public const int ArsenalSlotsStartIndex = Dranera.PocketTroopers.Common.Constants.ArsenalSlotsStartIndex;

    /// <summary>
    /// Key of the store receipt in an in-app purchase confirmation request.
    /// </summary>
    public const string PurchaseRequestKeyReceiptData = "ReceiptData";

    /// <summary>
    /// Key of the store signature in an in-app purchase confirmation request.
    /// </summary>
    public const string PurchaseRequestKeySignature = "Signature";

    /// <summary>
    /// Colors of the UI.
    /// </summary>
    public static class Colors
    {
        public static readonly Color WHITE = Color.white;
        public static readonly Color GRAY = new Color(0.5f, 0.5f, 0.5f);
        public static readonly Color RED = new Color(0.86f, 0.2f, 0.18f);
        public static readonly Color GREEN = new Color(0.36f, 0.75f, 0.22f);
        public static readonly Color LIGHT_GREEN = new Color(0.6f, 0.9f, 0.4f);
        public static readonly Color BLUE = new Color(0.2f, 0.55f, 0.9f);
        public static readonly Color YELLOW = new Color(1f, 0.84f, 0.2f);
        public static readonly Color ORANGE = new Color(1f, 0.6f, 0.1f);
        public static readonly Color DARK_HAKKI = new Color(0.33f, 0.35f, 0.2f);

        public static readonly Color GREEN_BUTTON = new Color(0.4f, 0.72f, 0.2f);
        public static readonly Color ORANGE_MAIN_BUTTON = new Color(0.96f, 0.55f, 0.1f);
        public static readonly Color RED_MAIN_BUTTON = new Color(0.85f, 0.2f, 0.15f);

        public static readonly Color PRICE_BACKGROUND = new Color(0.2f, 0.22f, 0.15f);
        public static readonly Color FREE_PRICE_BACKGROUND = new Color(0.36f, 0.62f, 0.16f);

        public static readonly Color PRODUCT_GREEN = new Color(0.4f, 0.62f, 0.22f);
        public static readonly Color PRODUCT_GREEN_LIGHT = new Color(0.56f, 0.78f, 0.3f);
        public static readonly Color PRODUCT_GREEN_DARK = new Color(0.24f, 0.42f, 0.12f);
        public static readonly Color PRODUCT_BLUE = new Color(0.24f, 0.5f, 0.78f);
        public static readonly Color PRODUCT_BLUE_LIGHT = new Color(0.4f, 0.66f, 0.92f);
        public static readonly Color PRODUCT_BLUE_DARK = new Color(0.12f, 0.3f, 0.55f);
        public static readonly Color PRODUCT_BROWN = new Color(0.55f, 0.4f, 0.24f);
        public static readonly Color PRODUCT_BROWN_LIGHT = new Color(0.72f, 0.56f, 0.36f);
        public static readonly Color PRODUCT_BROWN_DARK = new Color(0.36f, 0.24f, 0.12f);
        public static readonly Color PRODUCT_ORANGE_LIGHT = new Color(1f, 0.7f, 0.3f);
        public static readonly Color PRODUCT_ORANGE_DARK = new Color(0.72f, 0.38f, 0.06f);

        public static readonly Color ADS_PRODUCT_BLUE_LIGHT = new Color(0.4f, 0.7f, 1f);
        public static readonly Color ADS_PRODUCT_BLUE_DARK = new Color(0.1f, 0.32f, 0.62f);
        public static readonly Color ADS_PRODUCT_GREEN_LIGHT = new Color(0.55f, 0.85f, 0.35f);
        public static readonly Color ADS_PRODUCT_GREEN_DARK = new Color(0.2f, 0.45f, 0.1f);
        public static readonly Color ADS_PRODUCT_PURPLE_LIGHT = new Color(0.72f, 0.48f, 0.92f);
        public static readonly Color ADS_PRODUCT_PURPLE_DARK = new Color(0.36f, 0.16f, 0.55f);
        public static readonly Color ADS_PRODUCT_SCARLET_LIGHT = new Color(1f, 0.4f, 0.36f);
        public static readonly Color ADS_PRODUCT_SCARLET_DARK = new Color(0.6f, 0.08f, 0.08f);

        public static readonly Color SKILL_GREEN_LIGHT = new Color(0.5f, 0.85f, 0.3f);
        public static readonly Color SKILL_GREEN_DARK = new Color(0.18f, 0.45f, 0.1f);
        public static readonly Color SKILL_YELLOW_LIGHT = new Color(1f, 0.9f, 0.35f);
        public static readonly Color SKILL_YELLOW_DARK = new Color(0.7f, 0.55f, 0.05f);
        public static readonly Color SKILL_ORANGE_LIGHT = new Color(1f, 0.68f, 0.25f);
        public static readonly Color SKILL_ORANGE_DARK = new Color(0.7f, 0.35f, 0.04f);
        public static readonly Color SKILL_PURPLE_LIGHT = new Color(0.75f, 0.5f, 0.95f);
        public static readonly Color SKILL_PURPLE_DARK = new Color(0.38f, 0.15f, 0.58f);
        public static readonly Color SKILL_SCARLET_LIGHT = new Color(1f, 0.42f, 0.38f);
        public static readonly Color SKILL_SCARLET_DARK = new Color(0.62f, 0.08f, 0.08f);

        public static readonly Color SOLDIER_NAME_LEGENDARY = new Color(1f, 0.65f, 0.1f);
    }

    /// <summary>
    /// Settings of the workbench (chest opening) visualization.
    /// </summary>
    public static class Workbench
    {
        public static readonly Color VFX_GREEN = new Color(0.4f, 1f, 0.3f);
        public static readonly Color VFX_ORANGE = new Color(1f, 0.6f, 0.15f);
        public static readonly Color VFX_PURPLE = new Color(0.7f, 0.35f, 1f);
        public static readonly Color VFX_SCARLET = new Color(1f, 0.2f, 0.2f);

        /// <summary>
        /// Duration of a VIP subscription reward that chooses the effect of its chest card.
        /// </summary>
        public static readonly TimeSpan VIP_REWARD_DURATION_FOR_DISAPOINTNESS = TimeSpan.FromDays(1);
    }
}
