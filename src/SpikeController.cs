/*
 * Spike obstacle that, each frame, either slides sideways (isMove) or spins (isRot); sliding takes
 * precedence. randOffset clears both flags and restores spk1. It then gives a 30% chance to spin,
 * shifts x by a random -1.5 to 1.5 and clears the rotation. isMove is not set true in this class.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{
    public Sprite spk1;
    public Sprite spk2;
    public bool isMove;
    public bool isRot;
    public float rotSpeed;
    
    SpriteRenderer sr;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();    
    }

    private void Update()
    {
        if (isMove)
        {
            moveSpike();
        }
        if (isRot && !isMove)
        {
            rotSpike();
        }

    }

    public void randOffset()
    {
        isMove = isRot = false;
        sr.sprite = spk1;

        float rnd = Random.value; 
        if (rnd >= .7f)
        {
            isRot = true;
        }

        Vector3 temp = transform.position;
        temp.x += Random.Range(-1.5f, 1.5f);
        transform.position = temp;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    private void moveSpike()
    {
        // Sin(Time.time) makes the speed swing between -1 and 1 units per second, one full cycle
        // about every 6.28 s.
        transform.Translate(Mathf.Sin(Time.time) * Time.deltaTime, 0 , 0);
    }

    private void rotSpike()
    {
        // rotSpeed is degrees per frame, not per second, so the spin rate follows the frame rate.
        transform.Rotate(0, 0, rotSpeed);
    }

}
