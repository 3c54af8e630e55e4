/*
 * Spawns one randomly chosen template prefab as a child and can mirror its rows horizontally. The
 * candidates are the general templates followed by the day-only or night-only list.
 * GeneratedTrackManager's day flag chooses between them, with day assumed when there is no
 * manager. Awake clears stale editor children except "Decorations" and loads a template unless a
 * build is running.
 */
using UnityEngine;
using System;
using AdvancedInspector;

[AdvancedInspector(false, false)]
[ExecuteInEditMode]
public class TemplateReference : BaseRow
{
	[SerializeField, HideInInspector]
	GameObject m_Template;

	[SerializeField, AdvancedInspector.Inspect]
	GameObject[] m_Templates;

	[SerializeField, AdvancedInspector.Inspect]
	GameObject[] m_DayOnlyTemplates;

	[SerializeField, AdvancedInspector.Inspect]
	GameObject[] m_NightOnlyTemplates;

	[SerializeField]
	int m_Seed;

	[SerializeField]
	bool m_Mirror;

	GameObject m_LoadedTemplate;
	int m_LoadedTemplateIndex;

	[AdvancedInspector.Inspect]
	public int Seed
	{
		get
		{
			return m_Seed;
		}
	}

	[AdvancedInspector.Inspect]
	public bool Mirror
	{
		get
		{
			return m_Mirror;
		}
	}

	void Awake()
	{
		// When the array is empty, the single m_Template is moved into it and cleared, so later
		// calls use only the array.
		if (m_Templates == null || m_Templates.Length == 0)
		{
			if (m_Template != null)
			{
				m_Templates = new GameObject[] { m_Template };
				m_Template = null;
			}
		}

		if (!FFLevelEditorHelpers.LevelHelpers.IsBuilding)
		{
			if (FFLevelEditorHelpers.LevelHelpers.IsEditor && transform.childCount > 0)
			{
                Transform lDecorations = transform.Find("Decorations");

                if (lDecorations != null)
                {
                    lDecorations.transform.parent = null;
                }

                NGUITools.DestroyChildren(transform);

                if (lDecorations != null)
                {
                    lDecorations.parent = transform;
                }
            }

			LoadTemplate();
		}
	}

	[AdvancedInspector.Inspect]
	protected virtual void LoadTemplate()
	{
		int lTotalTemplates = 0;

		if (m_Templates != null)
		{
			lTotalTemplates += m_Templates.Length;
		}

		if (IsDay() && m_DayOnlyTemplates != null)
		{
			lTotalTemplates += m_DayOnlyTemplates.Length;
		}
		else if (!IsDay() && m_NightOnlyTemplates != null)
		{
			lTotalTemplates += m_NightOnlyTemplates.Length;
		}

		// The index spans the combined lists. Three general and two day templates in daytime give
		// 0..4, where 3 and 4 map to the day list. With no templates the index is 0 and nothing is
		// fetched.
		m_LoadedTemplateIndex = UnityEngine.Random.Range(0, lTotalTemplates);
		GameObject lTemplate = FetchTemplate(m_LoadedTemplateIndex);

		// Nothing is instantiated in the editor. At runtime the clone is attached and loses its
		// "(Clone)" suffix.
		if (FFLevelEditorHelpers.LevelHelpers.IsEditor)
		{
		}
		else if (lTemplate != null)
		{
			m_LoadedTemplate = (GameObject)Instantiate(lTemplate);

			Generic.ObjectAttach(m_LoadedTemplate.transform, transform);

			m_LoadedTemplate.name = m_LoadedTemplate.name.Replace("(Clone)", string.Empty);
		}

		if (m_Mirror)
		{
			FlipTemplate();
		}
	}

	public override void RegisterRow()
	{
	}

	void FlipTemplate()
	{
		// Toggling each row's Mirror also flips that row's own references. Its local X is then
		// negated so the row moves to the other side.
		TemplateRow[] lTemplateRows = GetComponentsInChildren<TemplateRow>();

		for (int i = 0; i < lTemplateRows.Length; ++i)
		{
			lTemplateRows[i].Mirror = !lTemplateRows[i].Mirror;
			Vector3 lPos = lTemplateRows[i].transform.localPosition; 
			lPos.x *= -1;
			lTemplateRows[i].transform.localPosition = lPos;
		}

		// With no template instantiated there are no decorations to mirror.
		Transform lDecorations = m_LoadedTemplate != null ? m_LoadedTemplate.transform.Find("Decorations") : null;

		if (lDecorations != null)
		{
			// Decoration references get only their local X negated.
			ObjectReference[] lDecorationReferences = lDecorations.GetComponentsInChildren<ObjectReference>();

			for (int i = 0; i < lDecorationReferences.Length; ++i)
			{
				Vector3 lPos = lDecorationReferences[i].transform.localPosition;
				lPos.x *= -1;
				lDecorationReferences[i].transform.localPosition = lPos;
			}
		}
	}

	GameObject FetchTemplate(int lIndex)
	{
		// Indices past the general list shift into the day or night list; e.g. with three general
		// templates, index 4 becomes index 1 there.
		if (m_Templates != null && lIndex < m_Templates.Length)
		{
			return m_Templates[lIndex];
		}
		else if (m_Templates != null)
		{
			lIndex -= m_Templates.Length;
		}

		if (IsDay())
		{
			if (m_DayOnlyTemplates != null && lIndex < m_DayOnlyTemplates.Length)
			{
				return m_DayOnlyTemplates[lIndex];
			}
		}
		else
		{
			if (m_NightOnlyTemplates != null && lIndex < m_NightOnlyTemplates.Length)
			{
				return m_NightOnlyTemplates[lIndex];
			}
		}

		return null;
	}

	bool IsDay()
	{
		if (GeneratedTrackManager.Instance != null)
		{
			return GeneratedTrackManager.Instance.Day;
		}

		return true;
	}
}
