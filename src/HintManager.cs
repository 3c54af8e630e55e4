/*
 * Returns a random localised hint; integer Random.Range excludes its upper bound, so every
 * identifier can be picked.
 */
using ZenveVio;
using System;
using UnityEngine;

public class HintManager : SingletonMonoBehaviour<HintManager>
{
	[UILocalisation(null)]
	[SerializeField]
	private string[] hintIdentifiers;

	public string GetHint()
	{
		return Singleton<LocalisationManager>.Instance.GetLocalisation(hintIdentifiers[UnityEngine.Random.Range(0, hintIdentifiers.Length)]);
	}
}
