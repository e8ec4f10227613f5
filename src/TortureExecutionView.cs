/*
 * Shows a stopwatch for the running torture, a log of how long each action took, and Replay and
 * Finish buttons that are enabled when the clock stops. A coroutine adds each frame's time to
 * timePassed while isTiming is set. AddBreakPoint turns that running total into the latest step's
 * duration. Button clicks are relayed as the Replay and Finish events, and the click handlers are
 * attached only while the object is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TortureExecutionView : MonoBehaviour
{
	[SerializeField]
	protected UILabel timeLabel;

	[SerializeField]
	protected UIEventButton replayButton;

	[SerializeField]
	protected UIEventButton finishButton;

	[SerializeField]
	protected UILabel breakpointsLog;

	private bool isTiming;

	private float timePassed;

	/// <summary>
	/// Holds the duration of each step rather than absolute times, so their sum is the time of the
	/// latest breakpoint.
	/// </summary>
	private readonly List<float> breakpoints = new List<float>();

	public event Action Replay;

	public event Action Finish;

	protected void OnEnable()
	{
		AddEventHandlers();
		SetButtonsActive(setActive: false);
	}

	protected void OnDisable()
	{
		RemoveEventHandlers();
	}

	public void Show()
	{
		base.gameObject.SetActive(value: true);
		ResetTiming();
		SetButtonsActive(setActive: false);
	}

	public void Hide()
	{
		base.gameObject.SetActive(value: false);
	}

	public void StartTiming()
	{
		isTiming = true;
		// Each call starts a new Timer coroutine; timePassed keeps counting from its current value
		// until ResetTiming zeroes it.
		StartCoroutine(Timer());
		SetButtonsActive(setActive: false);
	}

	public void StopTiming()
	{
		isTiming = false;
		SetButtonsActive(setActive: true);
	}

	/// <summary>
	/// Calls StopTiming, so the buttons end up enabled; Show disables them again afterwards.
	/// </summary>
	public void ResetTiming()
	{
		StopTiming();
		timePassed = 0f;
		breakpoints.Clear();
		breakpointsLog.text = string.Empty;
		timeLabel.text = "00:00";
	}

	/// <summary>
	/// Example: breakpoints [1.2, 0.5] and timePassed 3.2 give a sum of 1.7 and a delta of 1.5,
	/// logged as 01:50; the clamp keeps hundredths within two digits.
	/// </summary>
	public void AddBreakPoint(string signature)
	{
		float elapsedBefore = 0f;
		foreach (float breakpoint in breakpoints)
		{
			elapsedBefore += breakpoint;
		}
		float delta = timePassed - elapsedBefore;
		breakpoints.Add(delta);
		int seconds = Mathf.FloorToInt(delta);
		int hundredth = Mathf.FloorToInt((delta - seconds) * 100f);
		hundredth = Mathf.Clamp(hundredth, 0, 99);
		string hundredthString = ((hundredth <= 9) ? ("0" + hundredth) : hundredth.ToString());
		string time = $"0{seconds}:{hundredthString}";
		breakpointsLog.text += $"\n {signature}: {time}";
	}

	public void SetButtonsActive(bool setActive)
	{
		finishButton.isEnabled = setActive;
		replayButton.isEnabled = setActive;
	}

	private void AddEventHandlers()
	{
		finishButton.Click += FinishButton_Click;
		replayButton.Click += ReplayButton_Click;
	}

	private void RemoveEventHandlers()
	{
		finishButton.Click -= FinishButton_Click;
		replayButton.Click -= ReplayButton_Click;
	}

	private IEnumerator Timer()
	{
		// Ends at the first loop check after isTiming turns false; each pass waits for the end of
		// the frame.
		while (isTiming)
		{
			timePassed += Time.deltaTime;
			int seconds = Mathf.FloorToInt(timePassed);
			int hundredth = Mathf.FloorToInt((timePassed - seconds) * 100f);
			hundredth = Mathf.Clamp(hundredth, 0, 99);
			string hundredthString = ((hundredth <= 9) ? ("0" + hundredth) : hundredth.ToString());
			timeLabel.text = $"0{seconds}:{hundredthString}";
			yield return new WaitForEndOfFrame();
		}
	}

	private void ReplayButton_Click()
	{
		OnReplay();
	}

	private void FinishButton_Click()
	{
		OnFinish();
	}

	private void OnReplay()
	{
		this.Replay?.Invoke();
	}

	private void OnFinish()
	{
		this.Finish?.Invoke();
	}
}
