// Stand-in for Unity's audio components: not Unity itself; nothing is heard.
namespace UnityEngine;

public class AudioSource : Component
{
    float sourceVolume = 1;

    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public float volume { get => sourceVolume; set => sourceVolume = value < 0 ? 0 : value > 1 ? 1 : value; }

    public void Play() => isPlaying = clip != null;
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}
