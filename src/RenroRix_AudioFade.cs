using UnityEngine;

public class RenroRix_AudioFade : MonoBehaviour
{
    public AudioSource AS;
    public float fadeSpeed = 0.1f;

    public bool destroyAfterDone = true;
    float _defaultMaxVolume;

    private void Awake()
    {
        // store default volume
        _defaultMaxVolume = AS.volume;

        // set initial volume zero
        AS.volume = 0f;
    }

    private void Update()
    {
        // Only reached in steps of fadeSpeed per second: 0.1 per second takes ten seconds to reach
        // a stored volume of 1.
        if (AS.volume >= _defaultMaxVolume)
        {
            // stop at maxvolume
            AS.volume = _defaultMaxVolume;
            // Removes only this component, so the AudioSource keeps playing at full volume.
            if (destroyAfterDone)
                Destroy(this);   // destroy this script

            return;
        }
        else
        {
            // fade in
            AS.volume += fadeSpeed * Time.deltaTime;
        }
    }
}
