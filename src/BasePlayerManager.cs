/*
 * Base player with health, three key bindings and empty virtual hooks for death, setup and input.
 */
using UnityEngine;

public class BasePlayerManager : MonoBehaviour
{
    public int health = 100;
    public KeyCode shoot;
    public KeyCode left;
    public KeyCode right;

    public virtual void Damange(int damage)
    {
        // Clamped at zero, so a hit of 50 on 30 health leaves 0 and triggers Die.
        health = Mathf.Max(0, health - damage);

        if (health == 0)
        {
            Die();
        }
    }

    public virtual void Die()
    {

    }

    public virtual void Init()
    {

    }

    public virtual void processInput()
    {

    }
}
