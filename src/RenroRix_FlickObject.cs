/*
 * While the object is enabled, repeatedly turns _gameObject and _meshRenderer off and then on,
 * each phase lasting RenroRix_tool_vars.WAIT_1_SEC. Either target may be left null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenroRix_FlickObject : MonoBehaviour
{
    public GameObject _gameObject;
    public MeshRenderer _meshRenderer;

    private void OnEnable()
    {
        StartCoroutine(Flick());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Flick()
    {
        if (_gameObject != null) _gameObject.SetActive(false);
        if (_meshRenderer != null) _meshRenderer.enabled = false;
        yield return RenroRix_tool_vars.WAIT_1_SEC;
        if (_gameObject != null) _gameObject.SetActive(true);
        if (_meshRenderer != null) _meshRenderer.enabled = true;
        yield return RenroRix_tool_vars.WAIT_1_SEC;
        // Each cycle starts the next one and ends, so only one cycle runs at a time. Re-enabling
        // begins again with the hidden phase.
        StartCoroutine(Flick());
        yield break;
    }
}
