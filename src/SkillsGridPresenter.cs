/*
 * Shows one soldier's skills: SetSoldier hands the soldier to the progress view and then to the
 * grid view, and the grid view is exposed to callers.
 */
using UnityEngine;

public sealed class SkillsGridPresenter : MonoBehaviour
{
	[SerializeField]
	[Tooltip("View which represents grid with soldier's skills.")]
	private SkillsGridView skillsGridView;

	[Tooltip("View which shows skills drop progress for the soldier.")]
	[SerializeField]
	private SkillsProgressView skillsProgressView;

	public SkillsGridView SkillsGridView
	{
		get
		{
			return skillsGridView;
		}
	}

	public void SetSoldier(Soldier soldier)
	{
		skillsProgressView.Setup(soldier, false);
		skillsGridView.Setup(soldier);
	}
}
