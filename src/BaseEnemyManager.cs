/*
 * Abstract enemy base whose Damange clamps health at zero and calls Die whenever a hit leaves it
 * at zero.
 */
using UnityEngine;


public abstract class BaseEnemyManager : MonoBehaviour
{
	public int health = 100;
	public float speed;

	public virtual void Damange (int damage) 
	{
		health = Mathf.Max (0, health - damage);

		if (health == 0) 
		{
			Die ();
		}
	}

	public abstract void movement (Vector3 dir);
	
	public abstract void Die ();

	public abstract void Init ();

}
