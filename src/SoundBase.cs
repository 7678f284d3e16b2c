using UnityEngine;

/// <summary>
/// Holds the game's sounds; they are played on the AudioSource of its GameObject.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;

    public AudioClip explosion;

    void Awake()
    {
        Instance = this;
    }
}
