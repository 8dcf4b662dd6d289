/*
 * Base for game controllers; the virtual spawn, respawn and health hooks are empty for subclasses
 * to fill.
 */
using UnityEngine;

public class BaseGameController : MonoBehaviour
{
    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            paused = value;

            // The Paused flag is mirrored into Time.timeScale, so 0 halts Time.deltaTime-driven
            // motion and 1 restores normal speed.
            if (paused)
            {
                Time.timeScale = 0f;
                
               
            }
            else
            {
                Time.timeScale = 1f;
              
            }
        }
    }

    public virtual void spawnEnemies()
    {

    }
    public virtual void Respawn()
    {

    }

    public virtual void playerLoseHealth()
    {

    }

    private bool paused;
}
