/*
 * Each LateUpdate zeroes the rotation's x and y quaternion parts, and z as well when a
 * PlatformerControllerAnimator is attached; if zFreeze is set and ChangeZPosition has been called,
 * the z position is pinned to the stored value.
 */
using UnityEngine;

public class RotationConstraintXY : MonoBehaviour {
    public bool zFreeze = false;

    bool isRenderPrioPresent = false;
    float zPosition;

    public void ChangeZPosition(float newValue) {
        zPosition = newValue;
        isRenderPrioPresent = true;
    }

    void LateUpdate() {
        if (gameObject.GetComponent<PlatformerControllerAnimator>() != null) {
            gameObject.transform.rotation = new Quaternion(0, 0, 0, gameObject.transform.rotation.w);
        } else {
            gameObject.transform.rotation = new Quaternion(0, 0, gameObject.transform.rotation.z, gameObject.transform.rotation.w);
        }
        if (zFreeze && isRenderPrioPresent) {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, zPosition);
        }
    }
}
