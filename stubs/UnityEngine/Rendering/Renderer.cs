// Stand-in for the Unity engine's Renderer family (engine not shipped): materials (with Unity's per-renderer copies), property blocks and settings; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_SharedMaterials;
        MaterialPropertyBlock m_PropertyBlock;

        /// <summary>Nothing is drawn, so an enabled renderer on an active object counts as seen.</summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool useLightProbes { get; set; } = true;

        Material[] SharedArray { get { if (m_SharedMaterials == null) m_SharedMaterials = new Material[0]; return m_SharedMaterials; } }

        public Material sharedMaterial
        {
            get { return SharedArray.Length > 0 ? SharedArray[0] : null; }
            set
            {
                Material[] lMaterials = SharedArray.Length == 0 ? new Material[1] : (Material[])SharedArray.Clone();
                lMaterials[0] = value;
                m_SharedMaterials = lMaterials;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])SharedArray.Clone(); }
            set { m_SharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // This renderer's own copy of the material, made on first use.
        Material OwnCopy(int index)
        {
            Material lShared = SharedArray[index];
            if (lShared == null || lShared.m_InstanceOwner == this)
                return lShared;
            Material lCopy = new Material(lShared);
            lCopy.name = lShared.name + " (Instance)";
            lCopy.m_InstanceOwner = this;
            // A fresh array, so a clone of this renderer that still shares the old one keeps its own.
            m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
            m_SharedMaterials[index] = lCopy;
            return lCopy;
        }

        /// <summary>The first material, as this renderer's own copy (made on first read, as Unity does).</summary>
        public Material material
        {
            get { return SharedArray.Length > 0 ? OwnCopy(0) : null; }
            set { sharedMaterial = value; }
        }

        /// <summary>Every material as this renderer's own copy.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < SharedArray.Length; i++)
                    OwnCopy(i);
                return (Material[])m_SharedMaterials.Clone();
            }
            set { sharedMaterials = value; }
        }

        /// <summary>Keeps a copy of the block's values (an empty or null block clears them).</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_PropertyBlock = null;
                return;
            }
            if (m_PropertyBlock == null)
                m_PropertyBlock = new MaterialPropertyBlock();
            m_PropertyBlock.Values.CopyFrom(properties.Values);
        }

        /// <summary>Fills dest with the values last given to SetPropertyBlock.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (m_PropertyBlock != null)
                dest.Values.CopyFrom(m_PropertyBlock.Values);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        /// <summary>Sets the first positionCount positions; positionCount itself does not change.</summary>
        public void SetPositions(Vector3[] positions)
        {
            m_Positions = (Vector3[])m_Positions.Clone();
            System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            // A fresh array, so a clone of this renderer that still shares the old one keeps its own.
            m_Positions = (Vector3[])m_Positions.Clone();
            m_Positions[index] = position;
        }
    }

    // World-space boxes from a transform and a local box, shared by renderers and colliders.
    internal static class WorldBounds
    {
        public static Bounds FromLocal(Transform transform, Bounds local)
        {
            Vector3 lMin = local.min, lMax = local.max;
            Bounds lResult = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 lCorner = new Vector3((i & 1) == 0 ? lMin.x : lMax.x, (i & 2) == 0 ? lMin.y : lMax.y, (i & 4) == 0 ? lMin.z : lMax.z);
                lResult.Encapsulate(transform.TransformPoint(lCorner));
            }
            return lResult;
        }
    }
}
