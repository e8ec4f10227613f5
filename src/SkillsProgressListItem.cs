/*
 * Shows one row of the skills progress list: a level label, a grid of skill views for that level's
 * skills, a dividing line under the lowest skill, and a highlight sprite. Initialize runs in
 * order: it grows the pool of skill views if needed, activates as many as there are skills, and
 * fills them in sorted order. It then repositions the grid, which also moves the dividing line.
 * Tapping any skill view opens the skill info popup. LevelGroup keeps the level passed to
 * Initialize so the parent list can find rows by level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Project-specific component intended for showing grouped items at a description view.
/// </summary>
public sealed class SkillsProgressListItem : MonoBehaviour
{
	[Tooltip("Label showing the closest level, where new skills were achieved.")]
	[SerializeField]
	private UILabel levelLabel;

	[Tooltip("Grid, containing skill views.")]
	[SerializeField]
	private UIGrid skillsGrid;

	[Tooltip("Grid, containing skill views.")]
	[SerializeField]
	private GameObject skillTemplate;


	[SerializeField]
	[Tooltip("Reference to the sprite, which reflects the end of group of skills at the level? representing by the item.")]
	private UISprite dividingLine;

	[Tooltip("Highlighted sprite of the level, to indicate the highest achieved level, where new skills were unlocked.")]
	[SerializeField]
	private UISprite highlightObject;

	[SerializeField]
	[Tooltip("Offset of the division line from the lowest skill in the grid.")]
	private float dividingLineOffsetY;


	[Tooltip("List of skills representing by this item.")]
	[SerializeField]
	private List<SkillView> skillViews;

	public int LevelGroup { get; private set; }

	void Awake()
	{
		// Only the views serialized on the prefab are hooked here; views created later are hooked
		// in AddSkill.
		foreach (SkillView skillView in skillViews)
		{
			skillView.Tapped += SkillView_Tapped;
		}
	}
	public void Initialize(int soldierLevel, List<SkillName> newSkillsAvailable)
	{
		LevelGroup = soldierLevel;
		SetGameObjectName(soldierLevel);
		levelLabel.text = soldierLevel.ToString(CultureInfo.InvariantCulture);
		SetupSkillsGrid(newSkillsAvailable.Count);
		SetupSkills(newSkillsAvailable);
		SetDividingLinePosition();
		// Every row starts unhighlighted; SkillsProgressView calls Highlight on the row for the
		// soldier's level afterwards.
		DisableHighlight();
	}
	/// <summary>
	/// Sets the alpha and also toggles the GameObject, while SetVisibleDividingLine changes only
	/// the alpha and leaves the line active.
	/// </summary>
	public void SetEnabledDividingLine(bool isEnabled)
	{
		SetVisibleDividingLine(isEnabled);
		dividingLine.gameObject.SetActive(isEnabled);
	}
	public void SetVisibleDividingLine(bool isVisible)
	{
		dividingLine.alpha = isVisible ? 1 : 0;
	}
	public void Highlight()
	{
		highlightObject.alpha = 1;
	}
	private void DisableHighlight()
	{
		highlightObject.alpha = 0;
	}
	private void SetGameObjectName(int soldierLevel)
	{
		// Pads single digits with a zero, so level 7 gives "07 level skills" and 12 gives "12
		// level skills". This keeps name order equal to level order under the alphabetic table
		// sorting in SkillsProgressView.
		string levelText = soldierLevel > 9 ? soldierLevel.ToString(CultureInfo.InvariantCulture) : "0" + soldierLevel;
		gameObject.name = string.Format("{0} level skills", levelText);
	}
	private void SetupSkillsGrid(int skillsCount)
	{
		if (skillsCount > skillViews.Count)
		{
			// Adds only the shortfall: 5 skills with 3 views adds 2. The pool never shrinks;
			// surplus views are deactivated below.
			for (int i = skillsCount - skillViews.Count; i > 0; i--)
			{
				AddSkill();
			}
		}

		for (int i = 0; i < skillViews.Count; i++)
		{
			SkillView skillView = skillViews[i];
			skillView.gameObject.SetActive(i < skillsCount);
		}
	}
	private void SetupSkills(List<SkillName> newSkillsAvailable)
	{
		// Sorts the caller's list in place, so the list passed to Initialize is reordered too.
		newSkillsAvailable.Sort((SkillName skill1, SkillName skill2) => {
			return skill1.CompareTo(skill2);
		});
		for (int i = 0; i < newSkillsAvailable.Count; i++)
		{
			SkillName skillName = newSkillsAvailable[i];
			Skill skill = new Skill(skillName, 1, false);
			SkillView skillView = skillViews[i];
			skillView.Initialize(skill);
		}

		// The grid calls SetDividingLinePosition after each reposition, so the line follows the
		// final layout; Initialize also calls it directly once this returns.
		skillsGrid.onReposition = SetDividingLinePosition;
		skillsGrid.Reposition();
	}
	[ContextMenu("SetDividingLinePosition")]
	private void SetDividingLinePosition()
	{
		Transform skillsGridTransform = skillsGrid.transform;
		Transform lowestSkillTransform = null;
		// Only active children count, so pooled views left inactive do not pull the line down.
		for (int i = 0; i < skillsGridTransform.childCount; i++)
		{
			Transform skillTransform = skillsGridTransform.GetChild(i);
			if (skillTransform.gameObject.activeSelf != true)
				continue;
			// Keeps the child with the smallest local y, the lowest one in the grid.
			if (lowestSkillTransform == null || lowestSkillTransform.localPosition.y > skillTransform.localPosition.y)
				lowestSkillTransform = skillTransform;
		}
		// Thrown when no child is active, for example after Initialize with an empty skill list.
		if (lowestSkillTransform == null)
			throw new UnityException("SkillsProgressListItem cannot represent zero skills.");

		Transform dividingLineTransform = dividingLine.transform;
		Transform dividingLineParent = dividingLineTransform.parent;
		// Converts the lowest skill's world position into the dividing line parent's space so both
		// y values share one frame; x is kept from the line's current position and z becomes 0.
		Vector3 lowestSkillPositionInDividingLineFrame = dividingLineParent.InverseTransformPoint(lowestSkillTransform.position);
		float dividingLineX = dividingLineTransform.localPosition.x;
		// With the lowest skill at y = -120 and dividingLineOffsetY = -30, the line lands at y =
		// -150.
		Vector3 dividingLineNewPositionInDividingLineFrame =
			new Vector3(dividingLineX, lowestSkillPositionInDividingLineFrame.y, 0) +
			new Vector3(0, dividingLineOffsetY, 0);
		dividingLineTransform.localPosition = dividingLineNewPositionInDividingLineFrame;
	}
	private void AddSkill()
	{
		GameObject skillGameObject = NGUITools.AddChild(skillsGrid.gameObject, skillTemplate);
		SkillView skillView = skillGameObject.GetComponent<SkillView>();
		skillView.IsDraggable = false;
		skillViews.Add(skillView);
		skillView.Tapped += SkillView_Tapped;
		// Same zero padding as the row name: the 3rd view becomes "03 SkillView" and the 10th "10
		// SkillView".
		string viewNumberBeautified = skillViews.Count > 9 ? skillViews.Count.ToString(CultureInfo.InvariantCulture) : "0" + skillViews.Count;
		skillGameObject.name = string.Format("{0} SkillView", viewNumberBeautified);
	}
	private void SkillView_Tapped(Skill skill)
	{
		PopupManager.ShowSkillInfo(skill, null, null, false);
	}
}
