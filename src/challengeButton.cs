/*
 * One entry in the challenge list. Awake finds ChallengePanel and ChallengeBoard by name and
 * caches the Text labels by child index. Start fills the labels from ch if ch is assigned.
 * ClickChallenge opens the board's first child with this challenge's values and hides the panel's
 * first child. ClickDropDown swaps the collapsed view b1 for the expanded view b2.
 */
using UnityEngine;
using UnityEngine.UI;

public class challengeButton : MonoBehaviour
{
    GameObject challengePanel;
    GameObject challengeBoard;

    public challenge ch;
    public GameObject b1;
    public GameObject b2;

    Text b1Header;
    Text b2Header;
    Text b2rule;

    void Awake()
    {
        // GameObject.Find only returns active objects, so both roots must be active when Awake
        // runs.
        this.challengePanel = GameObject.Find("ChallengePanel");
        this.challengeBoard = GameObject.Find("ChallengeBoard");

        // Overwrites any Inspector value with the first two children, so the child order of the
        // prefab must stay fixed.
        b1 = transform.GetChild(0).gameObject;
        b2 = transform.GetChild(1).gameObject;

        b1Header = b1.transform.GetChild(0).GetComponent<Text>();
        b2Header = b2.transform.GetChild(0).GetComponent<Text>();
        b2rule = b2.transform.GetChild(1).GetComponent<Text>();
    }

    void Start()
    {
        // UpdateButtons is private, so a ch assigned after Start leaves the labels unchanged.
        if(ch != null)
        {
            UpdateButtons();
        }
    }

    void Update()
    {
    }

    void UpdateButtons()
    {
        b1Header.text = "CHALLENGE " + ch.num;
        b2Header.text = "CHALLENGE " + ch.num;
        b2rule.text = ch.rules;
    }

    public void ClickChallenge()
    {
        GameObject _challengeBoard = challengeBoard.transform.GetChild(0).gameObject;
        GameObject _challengePanel = challengePanel.transform.GetChild(0).gameObject;

        _challengeBoard.SetActive(true);
        _challengeBoard.GetComponent<challengeBoard>().setValues(ch);
        _challengePanel.SetActive(false);
    }

    public void ClickDropDown()
    {
        b1.SetActive(false);
        b2.SetActive(true);
    }

}
