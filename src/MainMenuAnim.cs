/*
 * Plays the main menu's intro animation once when the scene starts. Each iTween From call places
 * an object at the given offset, angle or zero scale, then eases it back to where it sits in the
 * scene. Delays from 0 to 2 seconds stagger the pieces.
 */
using UnityEngine;

public class MainMenuAnim : MonoBehaviour {

    public GameObject Bg;
    public GameObject[] cloud1;
    public GameObject upCloud1;
	public GameObject upCloud2;
    public GameObject Rocket;
    public GameObject Title;
    public GameObject[] Buttons;
	public GameObject challengeStrip;

    // Use this for initialization
    void Start ()
    {      
        iTween.MoveFrom(Bg, iTween.Hash("y", 1282, "time", 0.5f, "delay", 0.0f, "easeType", iTween.EaseType.easeOutSine));

        for (int i = 0; i < cloud1.Length; i++)
            {
                // Each cloud rises from its own random height between -1000 and -200.
                iTween.MoveFrom(cloud1[i].gameObject, iTween.Hash("y", UnityEngine.Random.Range(-1000f, -200f), "time", 1f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutSine));
            }

 			iTween.MoveFrom(upCloud1, iTween.Hash("x", -500f, "time", 0.9f, "delay", 2.0f, "easeType", iTween.EaseType.easeOutSine));
			iTween.MoveFrom(upCloud2, iTween.Hash("x", 1500f, "time", 0.7f, "delay", 1.6f, "easeType", iTween.EaseType.easeOutSine));
			iTween.MoveFrom(Rocket, iTween.Hash("y", -150f, "time", 1f, "delay", 1.0f, "easeType", iTween.EaseType.easeInBounce));
			iTween.RotateFrom(Title, iTween.Hash("z", 85f, "time", 0.8f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutSine));

                   // The first three buttons get growing timings (0.5s after 0.3s, then 1.0s after
                   // 0.6s, then 1.5s after 0.9s), and every later button reuses the third's values
                   // because the increment stops once i reaches 2.
                   float butTime = 0.5f; float butDel = 0.3f;
            
            for (int i = 0; i < Buttons.Length; i++)
           {
             iTween.ScaleFrom(Buttons[i].gameObject, iTween.Hash("x", 0f, "y", 0f, "time", butTime, "delay", butDel, "easeType", iTween.EaseType.easeOutBounce));
             if (i<2)
                {
                    butTime = butTime + 0.5f; butDel = butDel + 0.3f;
                }
           }

				 iTween.ScaleFrom(challengeStrip, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 0.8f, "easeType", iTween.EaseType.easeOutElastic));

    }
    

}
