/*
 * Records local position and rotation in Awake. Each frame, it restores whichever of them its flag
 * freezes.
 */
using UnityEngine;

public class RenroRix_FreezeTransform : MonoBehaviour {

    public bool Position;
    public bool Rotation;

    /// <summary>
    /// These are local values, so the object still follows when its parent moves.
    /// </summary>
    private Vector3 fPosition;
    private Quaternion fRotation;

    private void Awake()
    {
        fPosition = transform.localPosition;
        fRotation = transform.localRotation;
    }

    private void Update()
    {
        if (Position && transform.localPosition != fPosition)
        {
            transform.localPosition = fPosition;
        }
        if (Rotation && transform.localRotation != fRotation)
        {
            transform.localRotation = fRotation;
        }
    }
}
