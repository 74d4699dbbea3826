/*
 * Spawns bullet-trail objects from a prefab at this transform and aims each at a random child of
 * EnemyBulletTrailTargetObject, handing the stored speed to its BulletTrailMove. The overloads
 * that take a speed store it first, so later calls without one reuse the last value.
 */
using UnityEngine;

public class BulletTrailCaster : MonoBehaviour {
    public GameObject bullletTrail_prefab;
	public Transform EnemyBulletTrailTargetObject;

    public float speed;

    public void CreateBulletTrail(float speed_) {
        speed = speed_;
        CreateBulletTrail();
    }

    public void CreateBulletTrail(float speed_, Transform lookAtTarget) {
        speed = speed_;
        CreateBulletTrail(lookAtTarget);
    }

	public void CreateBulletTrail(Transform lookAtTarget){
		// Re-aims the new trail at a fresh random child, replacing the aim set in
		// CreateBulletTrail().
		CreateBulletTrail().transform.LookAt(EnemyBulletTrailTargetObject.GetChild(Random.Range(0,EnemyBulletTrailTargetObject.childCount)).transform.position);
	}

    public GameObject CreateBulletTrail() {
        GameObject bulletTrail = Object.Instantiate(bullletTrail_prefab);
        bulletTrail.SetActive(true);
        bulletTrail.transform.parent = this.transform;
        bulletTrail.transform.localPosition = Vector3.zero;
        bulletTrail.transform.localRotation = Quaternion.identity;
		// Integer Random.Range excludes the maximum, so indices run from 0 to childCount-1. With
		// no children, GetChild throws.
		bulletTrail.transform.LookAt(EnemyBulletTrailTargetObject.GetChild(Random.Range(0,EnemyBulletTrailTargetObject.childCount)).transform.position);
        bulletTrail.GetComponent<BulletTrailMove>().speed = speed;
        return bulletTrail;
    }
}
