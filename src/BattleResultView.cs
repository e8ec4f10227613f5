/*
 * Shows a battle's outcome by activating the one label and the one 3D weapon object that match the
 * result, then playing that object's animation; Show does both in one call.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class BattleResultView : MonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	private UILabel defeatLabel;

	[SerializeField]
	private UILabel drawLabel;

	[SerializeField]
	private Animation drawWeaponAnimation;

	[SerializeField]
	private Animation loseWeaponAnimation;

	[SerializeField]
	private UILabel victoryLabel;

	[SerializeField]
	private Animation winWeaponAnimation;
#pragma warning restore 0649

	public void Show(BattleResult result)
	{
		SetEnabledApropriateLabel(result);
		Play3DPartAnimation(result);
	}

	private void Play3DPartAnimation(BattleResult result)
	{
		// Starts as the win animation, so a result outside the three cases toggles no objects and
		// still plays the win animation.
		Animation dealyedAnimation = winWeaponAnimation;
		// Each case activates its own object and deactivates the other two, so only one weapon
		// stays visible across repeated calls.
		switch (result)
		{
			case BattleResult.Win:
				dealyedAnimation = winWeaponAnimation;
				winWeaponAnimation.gameObject.SetActive(true);
				drawWeaponAnimation.gameObject.SetActive(false);
				loseWeaponAnimation.gameObject.SetActive(false);
				break;
			case BattleResult.Draw:
				dealyedAnimation = drawWeaponAnimation;
				winWeaponAnimation.gameObject.SetActive(false);
				drawWeaponAnimation.gameObject.SetActive(true);
				loseWeaponAnimation.gameObject.SetActive(false);
				break;
			case BattleResult.Lose:
				dealyedAnimation = loseWeaponAnimation;
				winWeaponAnimation.gameObject.SetActive(false);
				drawWeaponAnimation.gameObject.SetActive(false);
				loseWeaponAnimation.gameObject.SetActive(true);
				break;
		}

		dealyedAnimation.Play();
	}

	private void SetEnabledApropriateLabel(BattleResult result)
	{
		// A result outside these cases leaves all three labels as they were.
		switch (result)
		{
			case BattleResult.Draw:
				drawLabel.gameObject.SetActive(true);
				victoryLabel.gameObject.SetActive(false);
				defeatLabel.gameObject.SetActive(false);
				break;
			case BattleResult.Lose:
				drawLabel.gameObject.SetActive(false);
				victoryLabel.gameObject.SetActive(false);
				defeatLabel.gameObject.SetActive(true);
				break;
			case BattleResult.Win:
				drawLabel.gameObject.SetActive(false);
				victoryLabel.gameObject.SetActive(true);
				defeatLabel.gameObject.SetActive(false);
				break;
		}
	}
}
