/*
 * Move plays a random sound and starts sliding MoveGo's local z toward MoveToZ at Speed units per
 * second. Calls made while a move is running are ignored. Update does the motion and stops on
 * arrival. The Moving coroutine stops the move after one second in any case. _moveFinish is set
 * only when z has reached MoveToZ.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenroRix_MoveObject : MonoBehaviour {

    [Header("Setup")]
    public Transform MoveGo;
    public float MoveToZ = 1;
    public float Speed = 1;

    public AudioSource AS;
    public List<AudioClip> Sounds = new List<AudioClip>();

    [Header("Runtime")]
    public bool _moveFinish;
    public bool _run;

    private void Update()
    {
        if (!_run) return;
        
        MoveGo.localPosition = Vector3.MoveTowards(MoveGo.localPosition, new Vector3(MoveGo.localPosition.x, MoveGo.localPosition.y, MoveToZ), Speed * Time.deltaTime);

        // The check is z >= MoveToZ. So if the target lies below the start, such as start 2 and
        // target 1, the move stops after the first step.
        if (MoveGo.localPosition.z >= MoveToZ)
        {
            Stop();
            _moveFinish = true;
        }
    }

    IEnumerator Moving()
    {
        yield return RenroRix_tool_vars.WAIT_1_SEC;
        Stop();
        // When the one-second limit ends the move short of the target, _moveFinish stays false.
        if (MoveGo.localPosition.z >= MoveToZ)
            _moveFinish = true;
    }

    public void Move()
    {
        if (_run) return;

        vp_AudioUtility.PlayRandomSound(AS, Sounds);
        _run = true;
        // Clears any earlier timer so that each move gets a full second.
        StopAllCoroutines();
        StartCoroutine(Moving());
    }
    public void Stop()
    {
        _run = false;
    }
}
