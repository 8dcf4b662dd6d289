/*
 * Base for the saved-data manager: two score fields hidden from the Inspector and empty virtual
 * lifecycle hooks to override.
 */
using UnityEngine;

public class BasePersistantManager : MonoBehaviour
{
    [HideInInspector]
    public int highScore;
    [HideInInspector]
    public int currScore;
    public virtual void Init()
    {

    }

    public virtual void Save()
    {

    }

    public virtual void Load()
    {

    }

    public virtual void CheckForHighScore()
    {

    }


}
