/*
 * Touch abstraction exposing Unity's phase, screen position and finger id.
 */
using UnityEngine;

public interface ITouch
{
	TouchPhase phase { get; }

	Vector2 position { get; }

	int fingerId { get; }
}
