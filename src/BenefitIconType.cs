public enum BenefitIconType
{
	/// <summary>
	/// Skill is implicitly 2; the default 0 matches no member.
	/// </summary>
	Sprite = 1,
	Skill
}
