/*
 * Marks the player as having hit something and plays the "obst" clip when its collider touches an
 * obstacle or spike, told apart by tag.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{

    public PlayerMovement pMove;
    void OnCollisionEnter2D(Collision2D collision)
    {

        if(collision.gameObject.tag == "obstacle1" || collision.gameObject.tag == "obstacle2" || collision.gameObject.tag == "spk")
        {
            pMove.didHitBlock = true;
            AudioManager.AM.playClip("obst");
        }

    }

}
