/*
 * Applies the bullet's force to the struck transform's Rigidbody at the hit point, adding spin as
 * well as push.
 */
using UnityEngine;


namespace AnimFollow
{
public class BoxHitByBullet_AF : MonoBehaviour

{

void HitByBullet (BulletHitInfo_AF bulletHitInfo)
{
bulletHitInfo.hitTransform.GetComponent<Rigidbody>().AddForceAtPosition(bulletHitInfo.bulletForce,bulletHitInfo.hitPoint);
}
}
}
