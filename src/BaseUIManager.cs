/*
 * Base menu handler whose button methods load scenes by build index or quit the application;
 * pause, resume and generic button hooks are empty for subclasses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseUIManager : MonoBehaviour
{
    /// <summary>
    /// Build indices passed to SceneManager.LoadScene; index 1 is also where AudioManager starts
    /// background music.
    /// </summary>
    public int mainMenuScene = 1;
    public int gamePlayScene = 2;

    public virtual void startButtonClick()
    {
        SceneManager.LoadScene(gamePlayScene);
    }

    public virtual void pauseButtonClick()
    {
       
    }

    public virtual void ExitButtonClick()
    {
        Application.Quit();
    }

    public virtual void returnButtonClick()
    {
        SceneManager.LoadScene(mainMenuScene);
    }

    public virtual void resumeButtonClick ()
    {
        
    }

    public virtual void restartButtonClick()
    {
        SceneManager.LoadScene(gamePlayScene);
    }

    public virtual void ButtonPressed (string button)
    {

    }
}
