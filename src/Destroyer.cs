/*
 * Recycles obstacle rows as they leave this trigger: the exiting row is switched off, a pooled row
 * takes its slot in objs and goes one fixed step above the previous slot's row. The new row then
 * gets a random movement mode from ObstacleMovement and new spikes on its two spike points. How
 * many spikes appear and whether they move depends on the current mode and that mode's score.
 * Spikes leaving the trigger are only switched off.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Destroyer : MonoBehaviour
{
    public GameObject[] objs;
    public objectPool ObsPool;
    public objectPool SpkPool;

    private float dis;

    /// <summary>
    /// Tags tell rows from spikes: an "obstacle1" collider belongs to a row, so its parent is the
    /// object tracked in objs.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
       if(collision.gameObject.tag == "obstacle1")
        {
            collision.transform.parent.gameObject.SetActive(false);
            for (int i = 0; i < objs.Length; i++)
            {
                // objs holds the live rows in order, so the matching slot shows where the
                // replacement belongs.
                if(collision.gameObject.transform.parent.gameObject == objs[i])
                {
                  
                    objs[i] = ObsPool.GetPoolObj();
                    objs[i].SetActive(true);

                    Vector2 currPos;
                    // Index 0 wraps to the last entry; with three rows stacked from index 0
                    // upward, a recycled row 0 goes above row 2, then row 1 above the new row 0.
                    if(i == 0)
                    {
                        currPos = objs[objs.Length - 1].transform.position;
                    }
                    else
                    {
                        currPos = objs[i-1].transform.position;
                    }
                    
                    // Fixed vertical gap between consecutive rows in world units.
                    dis = 4.8f;
                    objs[i].transform.position = currPos + (Vector2.up * dis);

                    ObstacleMovement OM = objs[i].GetComponent<ObstacleMovement>();
                    // RandMovement picks the new row's movement before spikeSpawn reads its s1 and
                    // s2 points.
                    OM.RandMovement();
                    spikeSpawn(OM);
                  
                }

            }

        }
       else if(collision.gameObject.tag == "spk")
        {
            collision.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Takes spikes from SpkPool and places them on the row's s1 and s2 points; the score threshold
    /// is 15 in normal mode and 10 in challenge mode, each read from that mode's own score, and any
    /// other mode spawns none.
    /// </summary>
    private void spikeSpawn(ObstacleMovement OM)
    {
        GameObject spk1;
        GameObject spk2;

       
        if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            // Below the threshold a single spike goes on s1 or s2 at even odds, e.g. at score 14
            // one spike, at score 15 two.
            if (PersistantManager.PM.currScore < 15)
            {
                spk1 = SpkPool.GetPoolObj();
                spk1.SetActive(true);

                float r = Random.value;
                if (r >= 0.5f)
                {
                    spk1.transform.position = OM.s1.position;
                }
                else
                {
                    spk1.transform.position = OM.s2.position;
                }
                spk1.GetComponent<SpikeController>().randOffset();
                float r1 = Random.value;
                // Random.value above 0.2, roughly four times in five, sets the spike moving.
                if (r1 > 0.2f)
                {
                    spk1.GetComponent<SpikeController>().isMove = true;
                }
            }
            else
            {
                // At or above the threshold both points get a spike, and one of the two, chosen at
                // even odds, has isMove set.
                spk1 = SpkPool.GetPoolObj();
                spk1.SetActive(true);
                spk2 = SpkPool.GetPoolObj();
                spk2.SetActive(true);

                spk1.transform.position = OM.s1.position;
                spk1.GetComponent<SpikeController>().randOffset();
                spk2.transform.position = OM.s2.position;
                spk2.GetComponent<SpikeController>().randOffset();

                float r1 = Random.value;
                if (r1 >= 0.5f)
                {
                    spk1.GetComponent<SpikeController>().isMove = true;

                }
                else
                {
                    spk2.GetComponent<SpikeController>().isMove = true;
                }

            }
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            // Same rules as normal mode, but against challengeManager's score and a lower
            // threshold of 10.
            if (challengeManager.CM.currScore < 10)
            {
                spk1 = SpkPool.GetPoolObj();
                spk1.SetActive(true);

                float r = Random.value;
                if (r >= 0.5f)
                {
                    spk1.transform.position = OM.s1.position;
                }
                else
                {
                    spk1.transform.position = OM.s2.position;
                }
                spk1.GetComponent<SpikeController>().randOffset();
                float r1 = Random.value;
                if (r1 > 0.2f)
                {
                    spk1.GetComponent<SpikeController>().isMove = true;
                }
            }
            else
            {
                spk1 = SpkPool.GetPoolObj();
                spk1.SetActive(true);
                spk2 = SpkPool.GetPoolObj();
                spk2.SetActive(true);

                spk1.transform.position = OM.s1.position;
                spk1.GetComponent<SpikeController>().randOffset();
                spk2.transform.position = OM.s2.position;
                spk2.GetComponent<SpikeController>().randOffset();

                float r1 = Random.value;
                if (r1 >= 0.5f)
                {
                    spk1.GetComponent<SpikeController>().isMove = true;

                }
                else
                {
                    spk2.GetComponent<SpikeController>().isMove = true;
                }

            }
        }
        
    }
}
