using UnityEngine;
using System.Collections;

/// <summary>
/// In the start scene and kept across loads; plays each clip on the AudioSource beside it.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Inst;
    public AudioClip addClip;
    public AudioClip removeClip;
    public AudioClip putUpClip;
    public AudioClip winClip;
    public AudioClip flopClip;
    public AudioClip bgClip;
    /// <summary>
    /// Set true to start the looping background music once, when Data.PlayBGMusic.
    /// </summary>
    public bool startBg;
    private AudioSource source;

    void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(gameObject);
        source = GetComponent<AudioSource>();
    }
    void Update()
    {
        if (startBg && Data.PlayBGMusic)
        {
            startBg = false;
            source.clip = bgClip;
            source.loop = true;
            source.Play();
        }
    }
    public void AddBlock()
    {
        source.PlayOneShot(addClip);
    }
    public void RemoveBlock()
    {
        source.PlayOneShot(removeClip);
    }
    public void PutUp()
    {
        source.PlayOneShot(putUpClip);
    }
    public void PlayWin()
    {
        source.PlayOneShot(winClip);
    }
    public IEnumerator DoPlayFlop(float order)
    {
        yield return new WaitForSeconds(order / 10);
        source.PlayOneShot(flopClip);
    }
}
