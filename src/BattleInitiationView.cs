using System;
using UnityEngine;

/// <summary>
/// The attack button of a briefing: it starts the battle when the mission's VIP condition is met,
/// and otherwise shows that the condition is not met.
/// </summary>
public sealed class BattleInitiationView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button that starts the battle.")]
    private UIEventButton attackButton;

    [SerializeField]
    [Tooltip("Object shown while the mission's VIP condition is not met.")]
    private GameObject vipConditionWarning;

    /// <summary>
    /// Raised when the player starts the battle.
    /// </summary>
    public event Action AttackInitiated;

    private void Awake()
    {
        this.attackButton.Click += this.AttackButton_Click;
    }

    /// <summary>
    /// Shows the button.
    /// </summary>
    /// <param name="isVipConditionSuccess">True when the mission's VIP condition is met.</param>
    public void Show(bool isVipConditionSuccess)
    {
        this.gameObject.SetActive(true);
        this.attackButton.isEnabled = isVipConditionSuccess;
        if (this.vipConditionWarning != null)
        {
            this.vipConditionWarning.SetActive(!isVipConditionSuccess);
        }
    }

    /// <summary>
    /// Hides the button.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    private void AttackButton_Click()
    {
        Action handler = this.AttackInitiated;
        if (handler != null)
        {
            handler();
        }
    }
}
