/*
 * Base for purchase flows: subclasses implement StartAcquiring and report the outcome through the
 * protected raise methods, which do nothing when there are no subscribers.
 */
using System;
using UnityEngine;
public abstract class ShopProductAcquiringFlow
{
	public event Action AcquireSucceeded;

	public event Action AcquireFailed;

	public abstract void StartAcquiring();

	protected void OnAcquireSucceeded()
	{
		if (AcquireSucceeded != null)
		{
			AcquireSucceeded();
		}
	}

	protected void OnAcquireFailed()
	{
		if (AcquireFailed != null)
		{
			AcquireFailed();
		}
	}
}
