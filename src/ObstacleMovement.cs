/*
 * Moves one obstacle row, a parent with two blocks and two spike points as fixed children, in one
 * of three modes. In offSet mode the row just sits at a random x, in TwoBlock mode the whole row
 * slides between the screen edges, and in EachBlock mode the two blocks close in and draw apart.
 * At stage 0 a row gets a random offset in Start. Destroyer calls RandMovement when it recycles a
 * row, which resets positions, sets block sprites for the stage and picks a mode at random. The
 * screen extents used for sliding come from the main orthographic camera at Awake.
 */
using UnityEngine;

public class ObstacleMovement : MonoBehaviour
{
    /// <summary>
    /// b1 and b2 are the blocks moved by blockAnim; s1 and s2 are the points where Destroyer places
    /// spikes.
    /// </summary>
    private Transform b1, b2;
    public Transform s1, s2;

    private float vertExtent;
    private float horzExtent;
    bool isMove;

    bool canMoveTowards;

    public float moveSpeed;
    public float TowardsLimit;
    public float AwayLimit;
    private float diff;

    public bool twoBlockMove;

    public bool eachBlockMove;

    public enum blockState { offSet, TwoBlock, EachBlock };
    public blockState currBState;

    void Awake()
    {
        isMove = true;
        canMoveTowards = true;

        // The child order must be blocks at 0 and 1 and spike points at 3 and 4; child 2 is not
        // used here.
        b1 = transform.GetChild(0).transform;
        b2 = transform.GetChild(1).transform;

        s1 = transform.GetChild(3).transform;
        s2 = transform.GetChild(4).transform;


        // Half the visible height and half the visible width in world units, used as slide bounds.
        vertExtent = Camera.main.orthographicSize;
        horzExtent = vertExtent * Camera.main.aspect;
    }

    /// <summary>
    /// At stage 0 a row gets only a random offset; later stages get their mode from RandMovement.
    /// </summary>
    void Start()
    {
        if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            if (PersistantManager.PM._currStage == 0)
            {
                RandomOffset();
            }
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            if(challengeManager.CM._currStage == 0)
            {
                RandomOffset();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(currBState == blockState.TwoBlock)
        {
            TwoBlockMovement();
        }
        else if(currBState == blockState.EachBlock)
        {
            blockAnim();
        }
      
    }

    /// <summary>
    /// x is rebuilt from 0, so the row ends at a random x between -1.2 and 1.2 whatever its
    /// previous position, and offSet mode then leaves it still.
    /// </summary>
    public void RandomOffset()
    {
        currBState = blockState.offSet;

        Vector2 pos = transform.position;
        pos.x = 0;
        pos.x += Random.Range(-1.2f, 1.2f);

        transform.position = pos;

    }

    /// <summary>
    /// Closes fast and opens slowly with a latch: while canMoveTowards is set the blocks move
    /// toward each other at twice moveSpeed until their distance reaches TowardsLimit. They then
    /// move apart at half moveSpeed until it reaches AwayLimit, and the latch turns back on. With
    /// moveSpeed 1 that is 2 units per second together and 0.5 apart.
    /// </summary>
    void blockAnim()
    {
        diff = Vector2.Distance(b1.position, b2.position);
       
        if (diff <= TowardsLimit && canMoveTowards)
        {
            canMoveTowards = false;
        }

        if (diff >= TowardsLimit && canMoveTowards)
        {
            b1.Translate(Vector2.right * (moveSpeed * 2) * Time.deltaTime);
            b2.Translate(Vector2.left * (moveSpeed * 2) * Time.deltaTime);
        }
        else
        {
            b1.Translate(Vector2.left * (moveSpeed * 0.5f) * Time.deltaTime);
            b2.Translate(Vector2.right * (moveSpeed * 0.5f) * Time.deltaTime);
        }

        if (diff >= AwayLimit && !canMoveTowards)
        {
            canMoveTowards = true;
        }

    }

    /// <summary>
    /// Slides the row at 0.5 units per second and reverses 2 units inside each screen edge, e.g.
    /// orthographicSize 5 with aspect 0.5625 gives horzExtent 2.8125, so the row travels between
    /// -0.8125 and 0.8125.
    /// </summary>
    void TwoBlockMovement()
    {
        if (isMove)
        {
            transform.Translate(Vector2.right * 0.5f * Time.deltaTime);
            if (transform.position.x >= horzExtent - 2f)
            {
                isMove = false;
            }
        }
        else if (!isMove)
        {
            transform.Translate(-Vector2.right * 0.5f * Time.deltaTime);
            if (transform.position.x <= -horzExtent + 2f)
            {
                isMove = true;
            }
        }

    }

    /// <summary>
    /// Reads only PersistantManager's stage: stage 2 uses blocks[0], stages 3 to 6 pick between two
    /// neighbouring sprites, stage 7 uses blocks[6], and other stages leave the sprites unchanged.
    /// </summary>
    public void spriteChange()
    {
        if (PersistantManager.PM._currStage == 2)
        {
            b1.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[0];
            b2.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[0];
        }
        else if(PersistantManager.PM._currStage == 3)
        {
            RandSprite(1, 2);
        }
        else if(PersistantManager.PM._currStage == 4)
        {
            RandSprite(2, 3);
        }
        else if (PersistantManager.PM._currStage == 5)
        {
            RandSprite(3, 4);
        }
        else if (PersistantManager.PM._currStage == 6)
        {
            RandSprite(4, 5);
        }
        else if (PersistantManager.PM._currStage == 7)
        {
            b1.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[6];
            b2.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[6];
        }

    }

   

    /// <summary>
    /// Both blocks always get the same sprite: r1 when Random.value is above 0.5, otherwise r2.
    /// </summary>
    private void RandSprite(int r1, int r2)
    {
        float r = Random.value;
        if (r > 0.5f)
        {
            b1.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[r1];
            b2.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[r1];
        }
        else
        {
            b1.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[r2];
            b2.gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.GM.blocks[r2];
        }
    }

    /// <summary>
    /// Centres the row at x 0 and puts the blocks back at world x -2.8 and 2.8, undoing any offset,
    /// slide or closing left from its last use.
    /// </summary>
    public void ResetPos()
    {
        Vector3 pos = transform.position;
        pos.x = 0;
        transform.position = pos;

        pos = b1.position;
        pos.x = -2.8f;
        b1.position = pos;

        pos = b2.position;
        pos.x = 2.8f;
        b2.position = pos;

        
    }
    
    /// <summary>
    /// Runs only once either mode has a stage above 0; Random.Range(0, 3) gives 0, 1 or 2, so each
    /// of the three modes is picked about a third of the time.
    /// </summary>
    public void RandMovement()
    {
        if(PersistantManager.PM._currStage > 0 || challengeManager.CM._currStage > 0)
        {
            ResetPos();
            spriteChange();
            int r = Random.Range(0, 3);
            if (r == 0)
            {
                RandomOffset();
            }
            else if (r == 1)
            {
                currBState = blockState.EachBlock;
            }
            else
            {
                currBState = blockState.TwoBlock;
            }
        }
    }

   
}
