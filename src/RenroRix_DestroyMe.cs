/*
 * Destroys its own object TimeToDestroy seconds after Start, timed by WaitForSeconds in scaled
 * game time.
 */
using System.Collections;
using UnityEngine;

public class RenroRix_DestroyMe : MonoBehaviour {

    [Range(0f, 1000f)]
    public float TimeToDestroy = 120f;

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void Start()
    {
        StartCoroutine(StartTicTact());
    }

    IEnumerator StartTicTact()
    {
        yield return new WaitForSeconds(TimeToDestroy);
        Destroy(gameObject);
    }
}
