/*
 * Keeps this object at the world position it had in Start, reapplying it every frame.
 */
using UnityEngine;

public class LockImagePosition : MonoBehaviour
{
    public Vector3 LockedGlobalPosition;

    void Start()
    {
        LockedGlobalPosition = this.transform.position;
    }

    void Update()
    {
        this.transform.position = LockedGlobalPosition;
    }

}
