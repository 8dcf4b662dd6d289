/*
 * Awards one point when the Player-tagged object leaves this trigger. The point goes to
 * PersistantManager or challengeManager depending on the game mode, and the stage is then
 * recalculated; entering only plays a sound. The collider is disabled after scoring and re-enabled
 * in OnEnable, so each activation of the object scores once.
 */
using UnityEngine;

public class ScoreTrigger : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // Disabling first stops a second exit from counting again before the object is
            // reactivated.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
            {
                PersistantManager.PM.currScore++;
                PersistantManager.PM.CheckCurrStage();
            }
            else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
            {
                challengeManager.CM.currScore++;
                challengeManager.CM.CheckCurrStage();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            AudioManager.AM.playClip("score");
        }
    }

    private void OnEnable()
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
    }
}
