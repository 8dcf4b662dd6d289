/*
 * Abstract power-up base whose AutoRotate turns the object by dir times speed per call, with no
 * frame-time scaling.
 */
using UnityEngine;

public abstract class BasePowerUpManager : MonoBehaviour {

    public float effectTime = 5f;

    public virtual void AutoRotate (Vector3 dir, float speed) {
        transform.Rotate(dir * speed);
    }

    public virtual void HealthMultiplier() 
	{
	}

    public virtual void DoubleDamage() {
	}

    public abstract void OnPickUp ();

}
