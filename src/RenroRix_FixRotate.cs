/*
 * Resets world rotation to identity at Start, and again every frame while inUpdate is set.
 */
using UnityEngine;

public class RenroRix_FixRotate : MonoBehaviour {

    public bool inUpdate;

    private void Start()
    {
        gameObject.transform.rotation = Quaternion.identity;
    }

    private void Update()
    {
        if (inUpdate)
        {
            gameObject.transform.rotation = Quaternion.identity;
        }
    }
}
