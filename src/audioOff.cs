/*
 * Controls menu music and the sound toggle icon: the first frame with audio on starts the
 * "MenuBGMusic" source. Each frame the icon is kept in step with PersistantManager.PM.isAudio, and
 * audioCheck flips the setting based on the icon shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class audioOff : MonoBehaviour
{
    public Sprite auON;
    public Sprite auOff;
    public  Image auUI;
    private AudioSource bgMusic;
    private bool check;

    // Start is called before the first frame update
    void Start()
    {
        check = true;
        bgMusic = GameObject.Find("MenuBGMusic").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // check makes this start the music at most once; toggling later goes through audioCheck.
        if(PersistantManager.PM.isAudio && check)
        {
            bgMusic.Play();
            check = false;
        }
        if (auUI.gameObject.activeInHierarchy)
        {
            if (PersistantManager.PM.isAudio)
            {
                auUI.sprite = auON;
            }
            else
            {
                auUI.sprite = auOff;
            }
        }
    }
    public void audioCheck()
    {
       
        // The icon stands for the setting, so the off icon turns sound on and starts the music,
        // and the on icon turns it off and stops it.
        if (auUI.sprite == auOff)
        {
            PersistantManager.PM.isAudio = true;
            bgMusic.Play();
        }
        else if(auUI.sprite == auON)
        {
            PersistantManager.PM.isAudio = false;
            bgMusic.Stop();
        }
    }
}
