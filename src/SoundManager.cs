using UnityEngine;

/// <summary>
/// A single sound manager persists across scenes and plays one clip per sound name.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// The value indexes the clip array, so the clips follow this order.
    /// </summary>
    public enum SoundName
    {
        Shot,
        Explosion,
        CarDoor,
        CharDamage,
        Police
    }

    public static SoundManager Instance;

    [SerializeField]
    private AudioClip[] _sounds;

    private AudioSource _source;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }

        _source = GetComponent<AudioSource>();
    }

    public void PlaySound(SoundName sound)
    {
        _source.PlayOneShot(_sounds[(int)sound]);
    }
}
