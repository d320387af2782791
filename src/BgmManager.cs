/*
 * Wraps the AudioSource on the same object; play and stop check isPlaying, so repeat calls never
 * restart or re-stop the track.
 */
using UnityEngine;

public class BgmManager : MonoBehaviour
{
    public static BgmManager Instance;

    private AudioSource audioSource;

    private void Awake()
    {
        // The last object to wake replaces any earlier Instance.
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }
    void Start()
    {
    }

    public bool isPlaying()
    {
        return audioSource.isPlaying;
    }

    public void PlayMusic()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public void StopMusic()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
} 
