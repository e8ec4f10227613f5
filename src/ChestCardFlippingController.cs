using UnityEngine;

/// <summary>
/// Component flipping the card to always stay faced to camera.
/// 
/// This is crucial if content of any side of the card need to be visible via UGUI. We still want to keep card 3D for effects behind, etc.
/// </summary>
public sealed class ChestCardFlippingController : MonoBehaviour
{
	[Tooltip("Game object showing the UI of the card's front.")]
	[SerializeField]
	private GameObject front;
	
	private Camera NavigationCamera
	{
		get
		{
			return Singleton<MilitaryBaseCameraManager>.Instance.Camera;
		}
	}

	/// <summary>
	/// A flip is needed when the visible side's normal points away from the camera.
	/// </summary>
	private bool IsNeedFlipCard
	{
		get
		{
			if (NavigationCamera)
			{
				var toCameraDirection = NavigationCamera.transform.position - transform.position;
				return Vector3.Dot(toCameraDirection, GetCurrentSideForward()) < 0f;
			}

			return false;
		}
	}

	private void Awake()
	{
		// Cards start with the back showing, so the front stays hidden until the card turns.
		FlipToBack();
	}

	private void Update()
	{
		if (IsNeedFlipCard)
		{
			FlipCard();
		}
	}

	private Vector3 GetCurrentSideForward()
	{
		// The front faces along -up and the back along +up.
		return front.activeSelf ? -transform.up : transform.up;
	}

	private void FlipCard()
	{
		front.SetActive(!front.activeSelf);
	}

	private void FlipToBack()
	{
		front.SetActive(false);
	}
}
