/*
 * Makes the camera follow the player's height while the player sets a new farthest distance from
 * startPoint, then shakes it once GameManager reports game over. Until then the camera's position
 * is saved every frame as the centre of the later shake. During game over each frame offsets the
 * camera randomly by up to shakeAmount until shaketime runs down, and then the component disables
 * itself.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    //Shaking
    public float shaketime;
    public float shakeAmount;
    private float CamaraZ;
    private Vector3 shakeCentre;

    //Walk
    public GameObject player;
    public GameObject startPoint;
    private float distance;
    private float highestDis;


    void OnEnable()
    {
        highestDis = 0;
        CamaraZ = transform.localPosition.z;
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector2.Distance(player.transform.position, startPoint.transform.position);
       
        if (distance > highestDis)
        {
            highestDis = distance;
        }
        // After the record update above, this holds only when the current distance equals the
        // record, so moving back toward startPoint leaves the camera where it is.
        if(distance >= highestDis)
        {
            transform.position = new Vector3(transform.position.x, player.transform.position.y, transform.position.z);
        }

        if (GameManager.GM.currGState == GameManager.gameStates.gameOver) {

            //Shaking
            if (shaketime > 0)
            {
                // Each offset is taken from where the camera stood at game over, so it jitters in place.
                Vector3 pos = shakeCentre + Random.insideUnitSphere * shakeAmount;
                transform.localPosition = new Vector3(pos.x, pos.y, CamaraZ);

                shaketime -= Time.deltaTime;
            }
            else
            {
                // Disabling the component ends both the shake and the follow.
                shaketime = 0;
                this.enabled = false;
            }
        }
        else
        {
            // Refreshed on every frame before game over, so the shake centres on the last
            // pre-game-over position.
            shakeCentre = transform.position;
        }
        

    }
}
