/*
 * Each frame, clamps this object's world y between MinY and MaxY and leaves x and z as they are.
 */
using UnityEngine;

public class RenroRix_FixBugPositions : MonoBehaviour {

    public float MinY, MaxY;

    void Update ()
    {
        Vector3 p = transform.position;
        p.y = Mathf.Clamp(p.y, MinY, MaxY);
        transform.position = p;
    }
}
