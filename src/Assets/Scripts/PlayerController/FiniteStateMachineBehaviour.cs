/*
 * A MonoBehaviour base for state machines driven by an enum. Initialize, run from Awake, finds by
 * reflection the parameterless methods named like Idle_Enter and Idle_Update on the concrete type.
 * After that, each state change calls the new state's Enter method and every frame calls the
 * current state's Update method, but only once Initiate has run. The start state comes from the
 * enum's DefaultValue attribute, or is the enum's zero value when the attribute is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

public abstract class FiniteStateMachineBehaviour<TState> : MonoBehaviour where TState : struct, Enum
{
	const BindingFlags stateMethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	Dictionary<TState, MethodInfo> enterMethods;
	Dictionary<TState, MethodInfo> updateMethods;

	public TState state { get; private set; }

	public bool hasInitiated { get; private set; }

	static TState initialState
	{
		get
		{
			var defaultValue = (DefaultValueAttribute)Attribute.GetCustomAttribute(typeof(TState), typeof(DefaultValueAttribute));
			return defaultValue != null ? (TState)defaultValue.Value : default(TState);
		}
	}

	protected virtual void Awake()
	{
		Initialize();
	}

	protected virtual void Initialize()
	{
		enterMethods = FindStateMethods("Enter");
		updateMethods = FindStateMethods("Update");
		state = initialState;
	}

	Dictionary<TState, MethodInfo> FindStateMethods(string stage)
	{
		var methods = new Dictionary<TState, MethodInfo>();
		foreach (var stateValue in (TState[])Enum.GetValues(typeof(TState)))
		{
			// A method that takes parameters or uses different casing is skipped without any
			// error, so that state simply gets no hook.
			var method = GetType().GetMethod(stateValue + "_" + stage, stateMethodFlags, null, Type.EmptyTypes, null);
			if (method != null)
			{
				methods[stateValue] = method;
			}
		}
		return methods;
	}

	void CallStateMethod(Dictionary<TState, MethodInfo> methods, TState stateValue)
	{
		MethodInfo method;
		if (methods.TryGetValue(stateValue, out method))
		{
			method.Invoke(this, null);
		}
	}

	public virtual void Initiate()
	{
		hasInitiated = true;
		state = initialState;
		CallStateMethod(enterMethods, state);
	}

	public void ChangeState(TState newState)
	{
		// Enter runs even when newState equals the current state.
		state = newState;
		CallStateMethod(enterMethods, state);
	}

	protected virtual void Update()
	{
		if (hasInitiated)
		{
			CallStateMethod(updateMethods, state);
		}
	}
}
