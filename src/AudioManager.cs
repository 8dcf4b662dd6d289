/*
 * Plays the game's sounds through one shared instance reached as AudioManager.AM: background music
 * starts only in build index 1 with PersistantManager.PM.isAudio on, and effects are looked up by
 * GameObject name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Each instance that wakes takes this slot, so the one woken last is the one other scripts
    /// reach.
    /// </summary>
    public static AudioManager AM;
    public AudioSource bg;
    public AudioSource[] ass = new AudioSource[5];
    void Awake()
    {
        if (AM == null)
        {
            AM = this;
        }
        else if(AM != this)
        {
            AM = this;
        }
    }
    void Start()
    {
        if (PersistantManager.PM.isAudio)
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                bg.Play();
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Plays each source in ass whose GameObject name equals clip: "score" restarts even mid-play,
    /// any other name is skipped while already playing, and nothing plays with audio off.
    /// </summary>
    public void playClip(string clip)
    {
        for (int i = 0; i < ass.Length; i++)
        {
            if (ass[i].name == clip && PersistantManager.PM.isAudio)
            {
                if (clip == "score")
                {
                    ass[i].Play();
                }
                else if (clip != "score" && !ass[i].isPlaying)
                {
                    ass[i].Play();
                }
            }
        }
    }
}
