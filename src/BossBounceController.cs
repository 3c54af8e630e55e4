/*
 * Steps through the bounce animation once for each pair of consecutive bounce points. As the clip
 * plays, the object turns from facing one point to facing the next. When the segments run out, it
 * hides itself and activates the next scene.
 */
using UnityEngine;

public class BossBounceController : MonoBehaviour
{
	[SerializeField]
	private Animation m_Animation;
	[SerializeField]
	private Transform[] m_BouncePoints;
	[SerializeField]
	private GameObject m_NextScene;

	private int m_Current;
	private float m_Time;
	
	// Update is called once per frame
	void Update () 
	{
		if(!m_Animation.isPlaying)
		{
			++m_Current;
			// With four points, the segments 0 to 1, 1 to 2 and 2 to 3 play before m_Current
			// reaches 3 and the scene switch happens.
			if(m_Current >= m_BouncePoints.Length - 1)
			{
				gameObject.SetActive(false);
				m_NextScene.SetActive(true);
			}
			else
			{
				m_Animation.Stop();
				m_Animation.Play();
			}
		}
		else
		{
			Quaternion _StartRot = Quaternion.LookRotation(m_BouncePoints[m_Current].position - transform.position);
			Quaternion _EndRot = Quaternion.LookRotation(m_BouncePoints[m_Current + 1].position - transform.position);
	    
			float _ClipLength = m_Animation.clip.length;
			float _CurrentTime = m_Animation[m_Animation.clip.name].time;
			float _S = _CurrentTime/_ClipLength;
    
			transform.rotation = Quaternion.Lerp(_StartRot, _EndRot, Mathf.SmoothStep(0f, 1f, _S));
		}
	}
}
