/*
 * Moves loose references from the top-level Decorations, Enemies and Collectables objects into the
 * row at their depth. MoveObjectIntoNearestRow snaps each object's Z to an 18-unit grid and asks
 * GetRowAtPosition for manual or template rows at exactly that Z. When exactly one row is found,
 * it files the object under a named group child of that row, or of the enclosing
 * TemplateReference.
 */
using UnityEngine;

namespace FFLevelEditorHelpers
{
	public class RowHelper
	{
		public static void MoveRootObjectsToRows()
		{
			GameObject lDecorations = GameObject.Find("/Decorations");
			if(lDecorations != null)
			{
				// decorations - these can be anywhere in the world
				ObjectReference[] lObjects = lDecorations.GetComponentsInChildren<ObjectReference>();
				for(int i = 0; i < lObjects.Length; i++)
				{
					MoveObjectIntoNearestRow(lObjects[i].transform, "Decorations");
				}
			}

			GameObject lEnemies = GameObject.Find("/Enemies");
			if(lEnemies != null)
			{
				// enemies - these can be anywhere in the world
				EnemyReference[] lObjects = lEnemies.GetComponentsInChildren<EnemyReference>();
				for(int i = 0; i < lObjects.Length; i++)
				{
					MoveObjectIntoNearestRow(lObjects[i].transform, "Enemies");
				}
			}
			
			GameObject lCollectables = GameObject.Find("/Collectables");
			if(lCollectables != null)
			{
				// collectables - these can be anywhere in the world
				CollectableReference[] lObjects = lCollectables.GetComponentsInChildren<CollectableReference>();
				for(int i = 0; i < lObjects.Length; i++)
				{
					MoveObjectIntoNearestRow(lObjects[i].transform, "Collectables");
				}
			}
		}

		public static void MoveObjectIntoNearestRow(Transform lObject, string lParentName)
		{
			// calc row position
			int lPos = (int)(lObject.transform.position.z);
			// Truncates toward zero, then rounds toward zero to a multiple of 18. Z 40.7 gives 40,
			// then 40 - 4 = 36. Z -5 gives -5, and -5 % 18 is -5, so it lands on 0.
			lPos -= (lPos % 18);

			// find row with this position
			BaseRow[] lRows = GetRowAtPosition(lPos);
			// When no row or more than one row matches, the object stays where it is.
			if(lRows != null && lRows.Length == 1)
			{
				BaseRow lRow = lRows[0];
				if(lRow is TemplateRow)
				{
					Transform lParent = lRow.transform.parent;
					// A template row hands the object to its nearest TemplateReference ancestor
					// instead of keeping it.
					while(lParent != null && lParent.GetComponent<TemplateReference>() == null)
					{
						lParent = lParent.parent;
					}
					lRow = lParent.GetComponent<TemplateReference>();
				}

				// setup parent GUO for this thing
				Transform lNewParent = lRow.transform.Find(lParentName);
				if(lNewParent == null)
				{
					GameObject oGuo = new GameObject();
					Generic.ObjectAttach(oGuo.transform, lRow.transform);
					oGuo.name = lParentName;
					lNewParent = oGuo.transform;
				}

				// attach to parent
				lObject.parent = lNewParent;
			}
		}

		public static BaseRow[] GetRowAtPosition(float lDepth)
		{
			if(GeneratedTrackManager.Instance != null)
			{
				System.Collections.Generic.List<BaseRow> rowsFound = new System.Collections.Generic.List<BaseRow>();

				BaseRow[] rows = GameObject.FindObjectsOfType<BaseRow>();
				// Sorted by Z. The difference is cast to int, so rows less than one unit apart
				// compare as equal.
				System.Array.Sort(rows, delegate(BaseRow lLeft, BaseRow lRight)
				                  {
					return((int)((lLeft.transform.position.z) - (lRight.transform.position.z)));
				});

				// iterate rows
				for(int i = 0; i < rows.Length; i++)
				{
					// find rows at specified depth
					if(rows[i].transform.position.z == lDepth)
					{
						// only support manual and templated rows
						if(rows[i] is ManualRow || rows[i] is TemplateRow)
						{
							// Z must equal lDepth exactly, and only ManualRow or TemplateRow
							// components, subclasses included, are kept.
							rowsFound.Add(rows[i]);
						}
					}
				}

				return(rowsFound.ToArray());
			}

			// Returns null rather than an empty array when GeneratedTrackManager has no instance.
			// MoveObjectIntoNearestRow treats both cases as no match.
			return(null);
		}
	}
}
