using UnityEngine;

public class InputController
{
	public Vector3 m_TapPosition = Vector3.zero;

	public Vector3 m_Acceleration = Vector3.zero;
	
	// switcher for the actual input states (to preserve the last ones)
	// it shouldn't be used externally
	// call Update() at the end of (proceeding) frame to update the input states
	// call WasActivated() to test whether a signal has rised
	// call WasDeactivated() to test whether a signal has falled
	protected bool[] states = new bool[(int)State._Count];

	/// <summary>
	/// Holds the states of the previous frame, so edges are found by comparing states with
	/// statesLast.
	/// </summary>
	protected bool[] statesLast = new bool[(int)State._Count];

	public enum State
	{		
		Left = 0,
		Right,
		Up,
		Down,
		Tap,
		DoubleTap,
		_Count,
	}

	public InputController()
	{
	}

	public void Update()
	{
		// Moves this frame's states into statesLast and clears them; input must be set again each
		// frame after this call.
		for (int i = 0; i < states.Length; i++)
		{
			statesLast[i] = states[i];

			states[i] = false;
		}
	}

	public bool IsActive(State state)
	{
		int i = (int)state;

		return states[i];
	}

	public bool WasActivated(State state)
	{	
		int i = (int)state;

		return states[i] && !statesLast[i];
	}

	public bool WasDeactivated(State state)
	{	
		int i = (int)state;
	
		return !states[i] && statesLast[i];
	}

	public void SetState(State state, bool active)
	{
		// Ignores _Count and anything past it rather than indexing out of range.
		if ((int)state < states.Length)
		{
			states[(int)state] = active;
		}
	}

	public void Reset()
	{
		for(int i=0;i<states.Length;i++)
		{
			statesLast[i] = false;
			states[i] = false;
		}
	}
}
