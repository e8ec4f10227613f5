/*
 * Abstract base exposing a settable normalized position and a control-enable flag.
 */
using UnityEngine;

public abstract class NormalizedPositionController : MonoBehaviour
{
	public abstract float NormalizedPosition
	{
		get;
		set;
	}

	public abstract bool IsEnabledControlling
	{
		get;
		set;
	}
}
