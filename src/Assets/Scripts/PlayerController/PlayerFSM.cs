/*
 * State machine for a player that switches between Inside and Outside on each update, based on
 * PlayerController.IsInside. It forwards the enter and update work to that controller and raises
 * the matching events.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using Gamelogic.Grids;

public class PlayerFSM : FiniteStateMachineBehaviour<PlayerFSM.States>
{
	[DefaultValue(States.Inside)]
	public enum States
	{
		Inside,
		Outside,
		Terminated,
		Limbo
	}

	/// <summary>
	/// Starting as empty delegates lets these be invoked without null checks when nothing has
	/// subscribed.
	/// </summary>
	public Action onInitiate = delegate {};
	public Action onInsideEnter = delegate {};
	public Action onOutsideEnter = delegate {};
	public Action onTerminated = delegate {};

	PlayerController controller;

	protected override void Initialize() {
		base.Initialize();
		controller = GetComponent<PlayerController>();
	}

	public override void Initiate() {
		base.Initiate();
		onInitiate();
	}

	void Inside_Enter() {
		controller.Inside_Enter();
		onInsideEnter();
	}

	void Inside_Update() {
		if (!controller.IsInside()) {
			ChangeState(States.Outside);
			return;
		}
		controller.Inside_Update();
	}

	void Outside_Enter() {
		controller.Outside_Enter();
		onOutsideEnter();
	}

	void Outside_Update() {
		if (controller.IsInside()) {
			ChangeState(States.Inside);
			return;
		}
		controller.Outside_Update();
	}

	/// <summary>
	/// Subscribers are notified before the controller runs its own termination.
	/// </summary>
	void Terminated_Enter() {
		onTerminated();
		controller.Terminated_Enter();
	}
}
