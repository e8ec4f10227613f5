/*
 * Switches between the inventory skills grid and the skills progress list through two tab buttons.
 * SetState is the single path: it stores the state, sets each tab's sprite and appearance, then
 * shows one view and hides the other. Start applies the serialized starting state, and clicks are
 * wired only while the component is enabled.
 */
using UnityEngine;

/// <summary>
/// Component intended for switching between inventory and skills progress grid views,
/// handling clicks on the inventory and skills progress tabs.
/// </summary>
public sealed class SkillsTabsView : MonoBehaviour
{
	[SerializeField]
	private UIEventButton inventoryButton;

	[SerializeField]
	private UIToggle inventoryToggle;

	[SerializeField]
	private SkillsGridView skillsGridView;


	[SerializeField]
	private UIEventButton skillsProgressButton;

	[SerializeField]
	private UIToggle skillsProgressToggle;

	[SerializeField]
	private SkillsProgressView skillsProgressView;

	[SerializeField]
	private State currentState = State.Inventory;

	public State CurrentState => currentState;

	void OnDisable()
	{
		inventoryButton.Click -= InventoryButton_Click;
		skillsProgressButton.Click -= SkillsProgressButton_Click;
	}
	void OnEnable()
	{
		inventoryButton.Click += InventoryButton_Click;
		skillsProgressButton.Click += SkillsProgressButton_Click;
	}
	void Start()
	{
		SetState(currentState);
	}
	public void SetState(State state)
	{
		bool isInventoryActive = state == State.Inventory;
		currentState = state;
		// Opposite alphas, so exactly one tab looks selected.
		inventoryToggle.activeSprite.alpha = isInventoryActive ? 1 : 0;
		skillsProgressToggle.activeSprite.alpha = isInventoryActive ? 0 : 1;
		SetButtonState(isInventoryActive, inventoryButton);
		SetButtonState(!isInventoryActive, skillsProgressButton);

		if (isInventoryActive)
		{
			skillsGridView.Show();
			skillsProgressView.Hide();
		}
		else
		{
			skillsGridView.Hide();
			// The progress view's first Show needs its Setup(ISoldier, bool) to have run already,
			// since it reads the stored soldier.
			skillsProgressView.Show();
		}
	}
	private void SetButtonState(bool isEnabled, UIEventButton button)
	{
		// Each tab button needs a UIWidgetsAppearanceSwitcher on its GameObject, or GetComponent
		// returns null here.
		button.GetComponent<UIWidgetsAppearanceSwitcher>().IsActive = isEnabled;
	}
	private void InventoryButton_Click()
	{
		SetState(State.Inventory);
	}
	private void SkillsProgressButton_Click()
	{
		SetState(State.SkillsProgress);
	}

	public enum State
	{
		/// <summary>
		/// Numbering starts at 1, so a default zero value is neither member; SetState treats any
		/// value other than Inventory as SkillsProgress.
		/// </summary>
		Inventory = 1,
		SkillsProgress
	}
}
