/*
 * Copies the current and best score into two texts every frame, from PersistantManager in normal
 * mode and from challengeManager in any other mode, so the panel reflects changes made while it is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    public Text score;
    public Text highScore;

    // Update is called once per frame
    void Update()
    {
        if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            score.text = PersistantManager.PM.currScore.ToString();
            highScore.text = PersistantManager.PM.highScore.ToString();
        }
        else
        {
            score.text = challengeManager.CM.currScore.ToString();
            highScore.text = challengeManager.CM.highScore.ToString();

        }
        
    }
}
