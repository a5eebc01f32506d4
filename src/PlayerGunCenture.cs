/*
 * Keeps this object on the GunPos transform and turns it smoothly about Z. The target angle runs
 * from the mouse's world point to this object, plus offSet. Each physics step covers a fraction
 * lerp × step of the remaining turn.
 */
using UnityEngine;

public class PlayerGunCenture : MonoBehaviour {

    [SerializeField]
    private float lerp;
    [SerializeField]
    private float offSet;
    [SerializeField]
    private Transform target;

    void FixedUpdate() {
        if(target == null) {
            target = GameObject.Find("GunPos").transform;
        }

        Vector3 difference = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, rotZ + offSet), lerp * Time.fixedDeltaTime);
    }

    private void LateUpdate() {
        if (target != null) {
            transform.position = target.position;
        }
    }
}
