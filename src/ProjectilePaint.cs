/*
 * Projectile that takes a random tint from m_ColorList each time it is fired and leaves a paint
 * splat where it lands. On a physics hit it casts back against the struck collider to get the
 * surface normal. Only surfaces facing up or sideways get a splat, which PaintManager supplies.
 * Base hit handling then runs as usual.
 */
using UnityEngine;

public class ProjectilePaint : ProjectileBase 
{
    [SerializeField]
    Color[] m_ColorList;
    [SerializeField]
    protected Renderer m_Renderer;

    Color m_Color;

    #region Public Functions
    public override void FireNormal(float lSpeed)
    {
        base.FireNormal(lSpeed);

        SetColorPickerColor(RandomColor());
    }

    public override void FireTarget(TargetHandler lEnemy)
    {
        base.FireTarget(lEnemy);

        SetColorPickerColor(RandomColor());
    }
    #endregion

    #region Protected Functions
    protected override void Hit(Collision lCollision)
    {
        if(lCollision != null)
        {
            // The ray starts one normal length outside the contact point and points back in. With
            // a reach of twice that length, it crosses the surface at the contact.
            Vector3 lNormalDir = -lCollision.contacts[0].normal;
            RaycastHit lHit = new RaycastHit();

            if(lCollision.collider.Raycast(new Ray(lCollision.contacts[0].point - lNormalDir, lNormalDir), out lHit, lNormalDir.magnitude * 2))
            {
                // A dot product of 0 or more accepts normals up to 90 degrees from up, so floors
                // and walls get splats but ceilings do not.
                if(Vector3.Dot(lHit.normal, Vector3.up) >= 0)
                {
                    AssetToken lToken = PaintManager.Instance.PaintSplat(m_Color, 0.25f);

                    // Parented to the hit object so the splat moves with it; an empty pool gives none.
                    if (lToken != null)
                    {
                        lToken.assetTransform.parent = lCollision.transform;
                        lToken.assetTransform.position = lHit.point;
                        lToken.assetTransform.rotation = Quaternion.LookRotation(lHit.normal);

                        lToken.assetGameObject.SetActive(true);
                    }
                }
            }
        }
        base.Hit(lCollision);
    }

    Color RandomColor()
    {
        // m_ColorList must hold at least one color.
        return m_ColorList[UnityEngine.Random.Range(0, m_ColorList.Length)];
    }

    void SetColorPickerColor(Color lColor)
    {
        m_Color = lColor;

        if(m_Renderer != null)
        {
            // Renderer.material gives this renderer its own material instance, so tinting one shot
            // leaves the others unchanged.
            m_Renderer.material.color = lColor;
        }
    }
    #endregion
}
