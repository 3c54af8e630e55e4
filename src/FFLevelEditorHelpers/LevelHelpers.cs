/*
 * Editor-side static helpers that build the level hierarchy: references of four kinds, manual,
 * template and random rows, row groups, branches and branch trigger paths. Each builder creates a
 * bare GameObject through CreateGameObject, adds the matching component and names it from the
 * parent's current child count. It then attaches it with Generic.ObjectAttach, mostly lines its Y
 * up with the row before it via GetPreviousRow, and ends with MarkSceneDirty. The level root
 * object is found by path and cached in static fields. ValidatePrefab checks a prefab's mesh
 * colliders.
 */
using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace FFLevelEditorHelpers
{
	public class LevelHelpers
	{
		/// <summary>
		/// Cached across calls. A destroyed object compares equal to null under Unity's equality,
		/// so the next call searches again.
		/// </summary>
		static LevelRoot m_LevelRoot = null;
		static LevelDataBase m_LevelDataBase = null;

		public enum ObjectType
		{
			Object,
			Collectable,
			Enemy,
			Platform
		}

		public struct RandomPlacementOptions
		{
			public ObjectType m_Type;
			public string m_ReferenceName;
			public int m_Count;
			public int m_YOffset;
		}

		/// <summary>
		/// The component added and the theme lookup both depend on lType; the reference takes lInfo's
		/// identifier, and with it the type name.
		/// </summary>
		public static GameObject CreateObjectReference(string lGameObjectName, string lReferencedTypeName, ObjectType lType, Transform lParent = null)
		{
			GameObject lObject = CreateGameObject(null);
			if (lObject != null)
			{
				DetailDescriptorBase lInfo = null;
				lObject.name = lGameObjectName;
				ObjectReference lRef = null;
				if(lType == ObjectType.Platform)
				{
					lRef = lObject.AddComponent<PlatformReference>();
					// ThemeManager.Instance is used without a null check, so it must exist before
					// any reference builder is called.
					lInfo = ThemeManager.Instance.GetPlatformByName(lReferencedTypeName);
				}
				else if(lType == ObjectType.Collectable)
				{
					lRef = lObject.AddComponent<CollectableReference>();
					lInfo = ThemeManager.Instance.GetCollectableByName(lReferencedTypeName);
				}
				else if(lType == ObjectType.Enemy)
				{
					lRef = lObject.AddComponent<EnemyReference>();
					lInfo = ThemeManager.Instance.GetEnemyByName(lReferencedTypeName);
				}
				else if(lType == ObjectType.Object)
				{
					lRef = lObject.AddComponent<ObjectReference>();
					lInfo = ThemeManager.Instance.GetObjectByName(lReferencedTypeName);
				}
				// If the theme has no entry under that name, the reference keeps no identifier,
				// but the object is still named, attached and returned.
				if(lInfo != null)
				{
					lRef.ReferenceIdentifierAllPlatforms = lInfo.IdentifierAllPlatforms;
				}

				if(lParent != null)
				{
					Generic.ObjectAttach(lObject.transform, lParent);
				}
			}

			MarkSceneDirty();
			return(lObject);
		}

		/// <summary>
		/// Thin wrappers over CreateObjectReference, each fixing lType.
		/// </summary>
		public static GameObject CreatePlatformReference(string lGameObjectName, string lPlatformName, Transform lParent = null)
		{
			return(CreateObjectReference(lGameObjectName, lPlatformName, ObjectType.Platform, lParent));
		}
	
		public static GameObject CreateObjectReference(string lGameObjectName, string lObjectName, Transform lParent = null)
		{
			return(CreateObjectReference(lGameObjectName, lObjectName, ObjectType.Object, lParent));
		}
		
		public static GameObject CreateCollectableReference(string lGameObjectName, string lCollectableName, Transform lParent = null)
		{
			return(CreateObjectReference(lGameObjectName, lCollectableName, ObjectType.Collectable, lParent));
		}
		
		public static GameObject CreateEnemyReference(string lGameObjectName, string lEnemyName, Transform lParent = null)
		{
			return(CreateObjectReference(lGameObjectName, lEnemyName, ObjectType.Enemy, lParent));
		}

		public static void PlaceRandomObjects(RandomPlacementOptions[] lPlacementOptions, bool lClearExisting = false, bool lLimitToSelected = false)
		{
		}

		public static GameObject CreateRow(Transform lParent, bool lManualRow)
		{
			GameObject lRow = CreateGameObject(null);
			if(lRow != null)
			{
				if(lManualRow)
				{
					lRow.AddComponent<ManualRow>();
				}
				else
				{
					lRow.AddComponent<TemplateRow>();
				}

				// The name uses the child count before attaching, so a parent with 7 children
				// gives "Rows 07". "d2" only pads, so 120 children give "Rows 120".
				lRow.name = string.Format("Rows {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lRow.transform, lParent);

				// set the Y position to match the previous row
				Transform lPrev = GetPreviousRow(lRow.transform);
				// After attaching, the new row is the last child, so GetPreviousRow returns the
				// sibling before it. Only Y is copied, and X and Z are left as they are.
				if(lPrev != null)
				{
					Vector3 tmp = lRow.transform.position;
					tmp.y = lPrev.position.y;
					lRow.transform.position = tmp;
				}
			}

			MarkSceneDirty();
			return(lRow);
		}

		public static GameObject InsertRow(Transform lParent)
		{
			GameObject lRow = CreateGameObject(null);
			if(lRow != null)
			{
				// lParent here is the row to insert after. The new row copies its ManualRow or
				// TemplateRow kind, and gets neither component when lParent has neither.
				if(lParent.GetComponent<ManualRow>() != null)
				{
					lRow.AddComponent<ManualRow>();
				}
				else if(lParent.GetComponent<TemplateRow>() != null)
				{
					lRow.AddComponent<TemplateRow>();
				}

				lRow.name = string.Format("Rows {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lRow.transform, lParent.parent);
				// The new row goes straight after lParent among its siblings. Its Y then comes
				// from lParent itself rather than from a search.
				lRow.transform.SetSiblingIndex(lParent.GetSiblingIndex()+1);

				// set the Y position to match the previous row
				Vector3 tmp = lRow.transform.position;
				tmp.y = lParent.position.y;
				lRow.transform.position = tmp;
			}

			MarkSceneDirty();
			return(lRow);
		}

		public static GameObject CreateRandomRow(Transform lParent)
		{
			GameObject lRandomRows = CreateGameObject(null);
			if(lRandomRows != null)
			{
				RandomRows lRows = lRandomRows.AddComponent<RandomRows>();
				lRandomRows.name = string.Format("Random Rows {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lRandomRows.transform, lParent);
				if(lRows != null)
				{
					lRows.Refresh();
				}

				// set the Y position to match the previous row
				Transform lPrev = GetPreviousRow(lRandomRows.transform);
				if(lPrev != null)
				{
					Vector3 tmp = lRandomRows.transform.position;
					tmp.y = lPrev.position.y;
					lRandomRows.transform.position = tmp;
				}
			}

			MarkSceneDirty();
			return(lRandomRows);
		}

		public static GameObject CreateRowGroup()
		{
			LevelRoot lLevel = GetLevelRoot();
			// Row groups and branches always go under the level root, which GetLevelRoot must
			// find.
			Transform lParent = lLevel.transform;	// add groups to root level

			GameObject lRowGroup = CreateGameObject(null);
			if(lRowGroup != null)
			{
				RowGroup lRowGroupComponent = lRowGroup.AddComponent<RowGroup>();
				lRowGroup.name = string.Format("Row Group {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lRowGroup.transform, lParent);
			}

			// set the Y position to match the previous row
			Transform lPrev = GetPreviousRow(lRowGroup.transform);
			if(lPrev != null)
			{
				Vector3 tmp = lRowGroup.transform.position;
				tmp.y = lPrev.position.y;
				lRowGroup.transform.position = tmp;
			}

			MarkSceneDirty();
			return(lRowGroup);
		}

		public static GameObject CreateBranch()
		{
			LevelRoot lLevel = GetLevelRoot();
			Transform lParent = lLevel.transform;	// add groups to root level

			// create branch node
			GameObject lBranch = CreateGameObject(null);
			if(lBranch != null)
			{
				BranchRootRow lRowGroupComponent = lBranch.AddComponent<BranchRootRow>();
				lBranch.name = string.Format("Branch {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lBranch.transform, lParent);
			}

			// set the Y position to match the previous row
			Transform lPrev = GetPreviousRow(lBranch.transform);
			if(lPrev != null)
			{
				Vector3 tmp = lBranch.transform.position;
				tmp.y = lPrev.position.y;
				lBranch.transform.position = tmp;
			}

			MarkSceneDirty();
			return(lBranch);
		}

		public static GameObject CreateBranchPath(Transform lParent)
		{
			GameObject lBranchPath = CreateGameObject(null);
			if(lBranchPath != null)
			{
				lBranchPath.AddComponent<BranchPath>();
				// Put on the Triggers layer with a box trigger 40 wide, 20 high and 5 deep,
				// centred 8 up. It therefore spans local Y from -2 to 18 and X from -20 to 20.
				lBranchPath.layer = (int)LayersEnum.Triggers;
				lBranchPath.name = string.Format("Branch Path {0}", lParent.transform.childCount.ToString("d2"));
				Generic.ObjectAttach(lBranchPath.transform, lParent);
				BoxCollider trigger = lBranchPath.AddComponent<BoxCollider>();
				trigger.center = new Vector3(0.0f, 8.0f, 0.0f);
				trigger.size = new Vector3(40.0f, 20.0f, 5.0f);
				trigger.isTrigger = true;
			}

			MarkSceneDirty();
			return(lBranchPath);
		}

		public static GameObject CreateGameObject(Transform lParent = null)
		{
			GameObject newGameObject = new GameObject();
			if (newGameObject != null)
			{
				if (lParent != null)
				{
					// Setting transform.parent keeps the world position. The builders here pass
					// null and attach through Generic.ObjectAttach afterwards.
					newGameObject.transform.parent = lParent;
				}

				return (newGameObject);
			}

			return (null);
		}

		public static void MarkSceneDirty()
		{
		}

		/// <summary>
		/// True whenever the player is not in play mode, which includes edit-mode runs of
		/// ExecuteInEditMode components.
		/// </summary>
		public static bool IsEditor
		{
			get
			{
				return (Application.isPlaying == false);
			}
		}

		/// <summary>
		/// Reports false on every call. CollectableReference.CreateReferencedObject returns early
		/// only when this is true.
		/// </summary>
		public static bool IsBuilding
		{
			get
			{
				bool lIsBuild = false;
				return (lIsBuild);
			}
		}

		/// <summary>
		/// Finds the row before lCurrent. That is the previous sibling if there is one; otherwise
		/// it is the last row of the section before the one holding lCurrent. A TemplateRow's
		/// section is its grandparent, and a ManualRow inside RandomRows has that RandomRows as its
		/// section. Other first children, root-level transforms, first sections and previous
		/// sections with no BaseRow or no children give null.
		/// </summary>
		public static Transform GetPreviousRow(Transform lCurrent)
		{
            if (lCurrent.parent != null)
			{
				//return directly previous row
                int index = lCurrent.GetSiblingIndex();
                if (index > 0)
                {
                    return lCurrent.parent.GetChild(index - 1);
                }
				else
				{
					//need to return last row of previous section
					BaseRow thisRow = lCurrent.GetComponent<BaseRow>();
					Transform sectionToUse = null;
					if(thisRow.GetType() == typeof(TemplateRow))
					{
						sectionToUse = lCurrent.parent.parent;
					}
					else if(thisRow.GetType() == typeof(ManualRow) && thisRow.transform.parent.GetComponent<RandomRows>() != null)
					{
						sectionToUse = lCurrent.parent;
					}

					if(sectionToUse)
					{
						int sectionIndex = sectionToUse.GetSiblingIndex();
						if(sectionIndex > 0)
						{
							Transform lastSection = sectionToUse.parent.GetChild(sectionIndex-1);
							BaseRow sectionFinalRow = lastSection.GetComponent<BaseRow>();
							if(sectionFinalRow != null && lastSection.childCount > 0)
							{
								// A RandomRows section gives its last child. A TemplateReference
								// gives the last BaseRow under its first child, or that first
								// child itself when none is found. Any other BaseRow section is
								// returned as is.
								if(sectionFinalRow is RandomRows)
								{
									lastSection = lastSection.GetChild(lastSection.childCount-1);
								}
								else if(sectionFinalRow is TemplateReference)
								{
									lastSection = lastSection.GetChild(0);

									for(int childIndex = lastSection.childCount-1; childIndex >= 0; childIndex--)
									{
										Transform child = lastSection.GetChild(childIndex);
										BaseRow row = child.GetComponent<BaseRow>();
										if(row != null)
										{
											lastSection = child;
											break;
										}
									}
								}

								return lastSection;
							}
						}
					}
				}
			}

			return (null);
		}

		public static LevelRoot GetLevelRoot()
		{
			if (m_LevelRoot == null)
			{
				// The leading slash matches only a top-level object named "Level Data".
				GameObject lRoot = GameObject.Find("/Level Data");
				if (lRoot != null)
				{
					m_LevelRoot = lRoot.GetComponent<LevelRoot>();
				}
			}

			return (m_LevelRoot);
		}

		public static LevelDataBase GetLevelDataBase()
		{
			if(m_LevelDataBase == null)
			{
				GameObject lLevelData = GameObject.Find("/Level Data");
				if(lLevelData != null)
				{
					// Any LevelDataBase subclass on that object matches here, including BossRoot
					// and RocketRoot, while GetLevelRoot finds only a LevelRoot.
					m_LevelDataBase = lLevelData.GetComponent<LevelDataBase>();
				}
			}

			return(m_LevelDataBase);
		}

		/// <summary>
		/// Returns true when a problem was found, not when the prefab is valid. Each missing or
		/// unreadable collider mesh is logged, in active and inactive children alike, so one call
		/// can report several problems.
		/// </summary>
		public static bool ValidatePrefab(GameObject lPrefab, string lName)
		{
			bool lError = false;
			if (lPrefab == null)
			{
				Debug.LogError(string.Format("Validation ERROR: Missing Prefabs - {0}", lName));
				lError = true;
			}
			else
			{
				// if it's got a mesh collider, make sure that the mesh is readable
				MeshCollider[] collInfo = lPrefab.GetComponentsInChildren<MeshCollider>(true);
				foreach (MeshCollider coll in collInfo)
				{
					if(coll.sharedMesh == null)
					{
						Debug.LogError(string.Format("Validation ERROR: Missing Mesh Collider - {0}", lName));
						lError = true;
					}
					else if (coll.sharedMesh.isReadable == false)
					{
						Debug.LogError(string.Format("Validation ERROR: Mesh Collider is not readable - {0}", lName));
						lError = true;
					}
				}
			}
			
			return (lError);
		}
	}
}
