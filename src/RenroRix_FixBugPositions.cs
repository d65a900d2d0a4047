using UnityEngine;

public class RenroRix_FixBugPositions : MonoBehaviour {

    public float MinY, MaxY;

    void Update ()
    {
    }
}
