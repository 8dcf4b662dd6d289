using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the total prize still open across the user's challenges.
/// </summary>
public class challengePanel : MonoBehaviour
{
    public Text totalPrize;

    int prizeMoney;

    // Start is called before the first frame update
    void Start()
    {
        prizeMoney = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void calcTotal()
    {
        prizeMoney = 0;
        for (int i = 0; i < UserManager.UM.challenges.Count; i++)
        {
            // The prize must be a plain integer string, or int.Parse throws.
            int prize = int.Parse(UserManager.UM.challenges[i].prize);
            // A challenge with no winner entry (winners not in yet, or fewer of them) counts as undecided.
            if(challengeManager.CM.winners == null || i >= challengeManager.CM.winners.Length || challengeManager.CM.winners[i] == "NULLVALUE")
            {
                // For example, prizes 50, 100 and 200 with only the first winner known give 100 +
                // 200 = 300.
                prizeMoney += prize;
            }
        }
        totalPrize.text = prizeMoney.ToString() + "$";
    }
}
