/*
 * Counts kills inside a 30-second window that opens at the first kill made while Idle. Once more
 * than 30 seconds of UTC time have passed, the next Counting update returns the machine to Idle,
 * whose Enter sets the count back to zero. Unsubscribe resets the count the same way, and kills
 * made before Initiate are ignored.
 */
using System;
using System.ComponentModel;
using UnityEngine;

public class KillsWithinTimeFSM : FiniteStateMachineBehaviour<KillsWithinTimeFSM.States>
{
	[DefaultValue(States.Idle)]
	public enum States
	{
		Idle,
		Counting
	}

	public static readonly double timeLimit = 30;

	public Action onKillWithinTime = delegate {};

	public int killsWithinTime { get; private set; }

	DateTime firstKillAt;

	public void OnKill() {
		if (!hasInitiated)
			return;
		if (state == States.Idle)
			ChangeState(States.Counting);
		killsWithinTime++;
		onKillWithinTime();
	}

	public void Unsubscribe() {
		ChangeState(States.Idle);
	}

	void Idle_Enter() {
		killsWithinTime = 0;
	}

	void Counting_Enter() {
		firstKillAt = DateTime.UtcNow;
	}

	void Counting_Update() {
		if ((DateTime.UtcNow - firstKillAt).TotalSeconds > timeLimit)
			ChangeState(States.Idle);
	}
}
