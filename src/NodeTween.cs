/*
 * Animates this node's local position, rotation or scale between two vectors for an open or a
 * close transition. Open and Close load the chosen pair, snap the transform to its start value and
 * enable the component. Update then waits out the delay, interpolates linearly toward the target,
 * and disables itself on arrival.
 */
using UnityEngine;

public class NodeTween : MonoBehaviour
{
	public enum eNodeTweenType
	{
		Position,
		Rotation,
		Scale
	}

    public eNodeTweenType       m_NodeTweenType;

    [Header("~ Open ~")]
    public Vector3              m_Open_From;
    public Vector3              m_Open_To;
    public float                m_Open_Delay;
	public float				m_Open_Time;
	public AnimationCurve		m_Open_Curve;

    [Header("~ Close ~")]
    public Vector3              m_Close_From;
    public Vector3              m_Close_To;
	public float				m_Close_Delay;
    public float				m_Close_Time;
	public AnimationCurve		m_Close_Curve;

    public bool                 m_Close_Deactivate;

    private Vector3             m_From;
    private Vector3             m_To;
    private Vector3             m_Result;
    private float               m_CompleteTime;
    private float               m_CurrentTime;
    private float               m_DelayTime;
    private bool                m_Deactivate;
	
	void Awake()
	{
        // Starting disabled keeps Update idle until Open or Close is called.
        enabled = false;
	}
	
	void Update()
	{
		m_DelayTime -= Time.deltaTime;
		if(m_DelayTime <= 0.0f)
		{
			m_DelayTime = 0.0f;
			m_CurrentTime += Time.deltaTime;
			// The fraction is elapsed time over total time, clamped by Lerp to 0..1; with
			// m_CompleteTime 0.5, after 0.25 s the result is halfway.
			m_Result = Vector3.Lerp(m_From, m_To,(1.0f / m_CompleteTime) * m_CurrentTime);
			
			if(m_CurrentTime >= m_CompleteTime)
			{
				m_Result = m_To;
				enabled = false;

                // Only Close can set m_Deactivate, so an open transition never hides the node.
                if(m_Deactivate)
                {
                    gameObject.SetActive(false);
                }
			}
			
			DoResult();
		}
	}

    //
    // PUBLIC
    //

	public void Open()
    {
        m_Result                    = m_From = m_Open_From;
        m_To                        = m_Open_To;
        m_CurrentTime               = 0.0f;
        m_CompleteTime              = m_Open_Time;
		m_DelayTime					= m_Open_Delay;
        m_Deactivate                = false;

		enabled = true;
        DoResult();
    }

    public void Close()
    {
        m_Result                    = m_From = m_Close_From;
        m_To                        = m_Close_To;
        m_CurrentTime               = 0.0f;
        m_CompleteTime              = m_Close_Time;
		m_DelayTime					= m_Close_Delay;
        m_Deactivate                = m_Close_Deactivate;

		enabled = true;
        DoResult();
    }

    //
    // PRIVATE
    //

    private void DoResult()
    {
        switch(m_NodeTweenType)
        {
            case eNodeTweenType.Position:   transform.localPosition = m_Result; break;
            // Rotation vectors are Euler angles interpolated per component, so the path follows
            // the angle values rather than the shortest rotation.
            case eNodeTweenType.Rotation:   transform.localRotation = Quaternion.Euler(m_Result); break;
            case eNodeTweenType.Scale:      transform.localScale = m_Result; break;
        }
    }
}
