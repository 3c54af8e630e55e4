/*
 * Shows each face mesh while its paired bone, matched by array index, sits above 0.95 on local y,
 * and hides it otherwise. Start hides every mesh first.
 */
using UnityEngine;

public class DoodleFace : MonoBehaviour
{
    [Header("~ Bones ~")]
    [Tooltip("The bones that controle the mesh.")]
    public GameObject[] m_FaceBones;
    [Header("~ Mesh ~")]
    [Tooltip("The mesh that is turned on and of.")]
    public GameObject[] m_FaceMesh;
    [Header("~ Defualt Mesh ~")]
    [Tooltip("The defualt face for doodle if no face animation")]
    public GameObject m_DefualtFaceMesh;
    // Use this for initialization
    void Start()
    {
        foreach (GameObject faceObject in m_FaceMesh)
        {
            faceObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Arrays of different lengths switch nothing and log every frame; a null pair is logged
        // and skipped while the other pairs still update.
        if (m_FaceBones.Length == m_FaceMesh.Length)
        {
            for (int i = 0; i < m_FaceBones.Length; i++)
            {
                if (m_FaceBones[i] != null && m_FaceMesh[i] != null)
                {
                    // A bone at local y 1.0 shows its mesh, while one at exactly 0.95 hides it.
                    if (m_FaceBones[i].transform.localPosition.y > 0.95)
                    {
                        m_FaceMesh[i].SetActive(true);
                    }
                    else
                    {
                        m_FaceMesh[i].SetActive(false);
                    }
                }
                else
                {
                    Debug.Log(i + " is null in Bone or Mesh array");
                }
            }
        }
        else
        {
            Debug.Log("The Bone and Mesh arrays dont match");
        }
    }
}
