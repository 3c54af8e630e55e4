/*
 * Scrolls a material's texture offset by speed times frame time in every Update, wraps each axis
 * back inside -1 to 1, and can copy the same offset onto the bump map.
 */
using UnityEngine;

public class AnimateUVs : MonoBehaviour {

	[Tooltip("Optional. If not provided it will find one from any Renderer on this gameobject")]
	public Material targetMaterial;

	public string texture = "_MainTex";

	public Vector2 speed = new Vector2(0,0);

	public bool hasBumpMap = true;

	void Awake()
	{
		if(targetMaterial == null)
			targetMaterial = GetComponent<Renderer>().material;
	}

	void Update () {
	
		Vector2 offset = targetMaterial.GetTextureOffset(texture);

		offset += Time.deltaTime * speed;

		// For example, an x offset of 0.98 plus 0.05 becomes 1.03, and then 0.03.
		if( offset.x > 1 )
		{
			offset.x -= 1;
		}
		else if( offset.x < -1 )
		{
			offset.x += 1;
		}

		if( offset.y > 1 )
		{
			offset.y -= 1;
		}
		else if( offset.y < -1 )
		{
			offset.y += 1;
		}

		targetMaterial.SetTextureOffset(texture, offset);

		if(hasBumpMap)
			targetMaterial.SetTextureOffset("_BumpMap", offset);
	}

	public void SetSpeed(Vector2 lSpeed)
	{
		speed = lSpeed;
	}

}
