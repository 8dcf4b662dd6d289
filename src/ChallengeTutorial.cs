/*
 * Runs a staged tutorial by turning child GameObjects on and off. startTutorial schedules first
 * after 2 seconds. second and third are public and are not scheduled here, so each waits for an
 * outside call. third hides chPanel and starts a timed chain (forth, then fifth, then sixth) that
 * reveals the deadline, the rules and finally the play button. seveth hands over to
 * challengPanelOrig, and resetTutorail restores the opening visibility and starts again.
 */
using UnityEngine;

public class ChallengeTutorial : MonoBehaviour
{
    public GameObject text1;
    public GameObject text2;
    public GameObject text3;

    public GameObject inButton;
    public GameObject outButton1;
    public GameObject outButton2;

    public GameObject chPanel;
    public GameObject chBoard;
    public GameObject playButton;

    public GameObject challengPanelOrig;

    public GameObject prize;
    public GameObject deadLine;
    public GameObject rules;

    public void startTutorial()
    {
        // Invoke looks the method up by its string name, so renaming first stops this call without
        // any compile error.
        Invoke("first", 2f);
    }

    void first()
    {
        text1.SetActive(false);
        text2.SetActive(true);
        inButton.SetActive(false);
        outButton1.SetActive(true);
    }

    public void second()
    {
        text2.SetActive(false);
        outButton1.SetActive(false);

        outButton2.SetActive(true);
        text3.SetActive(true);
    }

    public void third()
    {
        outButton2.SetActive(false);
        text3.SetActive(false);

        chPanel.SetActive(false);

        chBoard.SetActive(true);
        prize.SetActive(true);

        // The delays add up. After third, the deadline appears at 0.4 s, the rules at 0.9 s and
        // the play button at 1.75 s.
        Invoke("forth", .4f);

    }

    void forth()
    {
        deadLine.SetActive(true);

        Invoke("fifth", .5f);
    }

    void fifth()
    {
        rules.SetActive(true);

        Invoke("sixth", .85f);
    }

    void sixth()
    {
        playButton.SetActive(true);
    }

    public void seveth()
    {
        challengPanelOrig.SetActive(true);
        gameObject.SetActive(false);
    }

    public void resetTutorail()
    {
        chPanel.SetActive(true);

        text1.SetActive(true);
        text2.SetActive(false);
        text3.SetActive(false);
        inButton.SetActive(true);
        outButton1.SetActive(false);
        outButton2.SetActive(false);

        prize.SetActive(false);
        deadLine.SetActive(false);
        rules.SetActive(false);

        chBoard.SetActive(false);
        playButton.SetActive(false);

        challengPanelOrig.SetActive(false);

        // Each reset schedules another first call. first only sets fixed states, so a repeated
        // call leaves the same result.
        startTutorial();
    }
}
