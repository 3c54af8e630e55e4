/*
 * Scene and asset checks that report problems by throwing ValidationException with the offending
 * object attached. RunValidationCatchMultiple runs any number of IValidatable objects, collects
 * their failures so one does not stop the rest, logs each against its source and returns overall
 * success. The other helpers walk a GameObject hierarchy looking for empty meshes or missing
 * script components, or test whether one transform lies under another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Reflection;


public class ValidationUtility
{
	public ValidationUtility()
	{
	}

	/// <summary>
	/// Only ValidationException is caught; any other exception escapes and ends the loop. With no
	/// arguments the result is true.
	/// </summary>
	public static bool RunValidationCatchMultiple(params IValidatable[] validatable) {
		List<ValidationException> exceptions = new List<ValidationException>();
		for (int iter = 0; iter < validatable.Length; iter++) {
			try {
				validatable[iter].RunValidation();
			}
			catch(ValidationException e) {
				exceptions.Add(e);
			}
		}
		for (int i = 0; i < exceptions.Count; i++) {
			// Passing the source object as log context lets the editor highlight it. Its name is
			// read, so every collected exception needs a non-null sourceObject.
			Debug.LogError("Validation Exception: " + exceptions[i].Message + "\n Source:" + exceptions[i].sourceObject.name, exceptions[i].sourceObject);
		}
		return exceptions.Count == 0;
	}

    public static void CheckMissingMeshes(GameObject pGameObj)
    {
        StringBuilder lMessage = new StringBuilder();
        int lMissingMeshCount = 0;

        // Passing true includes inactive children.
        MeshFilter[] lMeshFilters = pGameObj.GetComponentsInChildren<MeshFilter>(true);
        for (int i = 0; i < lMeshFilters.Length; i++)
        {
            // A mesh with zero vertices counts the same as no mesh.
            if (lMeshFilters[i].sharedMesh == null || lMeshFilters[i].sharedMesh.vertexCount == 0)
            {
                lMessage.Append(lMeshFilters[i].name + ", ");
                lMissingMeshCount++;
            }
        }

        SkinnedMeshRenderer[] lSkinnedMeshes = pGameObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        for (int i = 0; i < lSkinnedMeshes.Length; i++)
        {
            if (lSkinnedMeshes[i].sharedMesh == null || lSkinnedMeshes[i].sharedMesh.vertexCount == 0)
            {
                lMessage.Append(lSkinnedMeshes[i].name + ", ");
                lMissingMeshCount++;
            }
        }

        if (lMissingMeshCount > 0)
        {
            throw new ValidationException(string.Format("[Art] Missing meshes: {0} on model: {1}. This can occur when an FBX is re-exported and the layers in Lightwave have changed or been renamed. Missing Meshes:\n{2}", lMissingMeshCount, pGameObj.name, lMessage), pGameObj);
        }
    }

	/// <summary>
	/// Depth-first search of strict descendants; pRoot compared with itself returns false.
	/// </summary>
	public static bool IsTransformDescendant(Transform pRoot, Transform pTarget) {
		for (int iter = 0; iter < pRoot.childCount; iter++) {
			if(pRoot.GetChild(iter) == pTarget) {
				return true;
			}
			if (IsTransformDescendant(pRoot.GetChild(iter), pTarget)) {
				return true;
			}
		}
		return false;
	}

	public static void CheckMissingMonobehvaiours(GameObject pGameObject){
		List<string> lMissing = new List<string>();

		CalculateMissingMonobehvaiours(pGameObject, ref lMissing);

		if (lMissing.Count > 0)
		{
			StringBuilder lBuilder = new StringBuilder();

			for (int i = 0; i < lMissing.Count; i++)
			{
				// "d3" pads the index, so the first entry reads " 000.Name".
				lBuilder.Append(" " + i.ToString("d3") + "." + lMissing[i] + "\n");
			}

			throw new ValidationException(string.Format("Found {0} missing components in GameObject: {1} All missing:{2}", lMissing.Count, pGameObject.name, lBuilder.ToString()), pGameObject);
		}
	}

	public static void CalculateMissingMonobehvaiours(GameObject pGameObject, ref List<string> pMissing)
	{
		int lMissingComponentCount = 0;

		// A component whose script cannot be loaded comes back as a null entry, which is what this
		// counts.
		Component[] lObjectComponents = pGameObject.GetComponents<Component>();
		for (int i = 0; i < lObjectComponents.Length; i++)
		{
			if (lObjectComponents[i] == null)
			{
				lMissingComponentCount++;
			}
		}

		if (lMissingComponentCount > 0)
		{
			// The name is added once per object, however many components are missing on it.
			pMissing.Add(pGameObject.name);
		}

		Transform tr = pGameObject.transform;
		for (int i = 0; i < tr.childCount; i++)
		{
			CalculateMissingMonobehvaiours(tr.GetChild(i).gameObject, ref pMissing);
		}
	}

	public interface IValidatable {
		void RunValidation();
	}
}
