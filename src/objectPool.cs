/*
 * Start creates Pamount inactive copies of Pobj under this object; GetPoolObj must run after it
 * and returns the first inactive copy, growing the pool when all are active.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectPool : MonoBehaviour
{
    public GameObject Pobj;
    public int Pamount;
    private List<GameObject> pObjects;
    // Start is called before the first frame update
    void Start()
    {
        pObjects = new List<GameObject>();
        for(int i= 0; i< Pamount; i++)
        {
            GameObject obj = Instantiate(Pobj);
            obj.SetActive(false);
            obj.transform.SetParent(this.transform);
            pObjects.Add(obj);
        }
    }

    public GameObject GetPoolObj()
    {
        for (int i = 0; i < pObjects.Count; i++)
        {
            if (!pObjects[i].activeInHierarchy)
            {
                return pObjects[i];
            }
        }

        // Extra copies aren't parented under the pool; callers activate whatever they receive.
        GameObject obj = Instantiate(Pobj);
        obj.SetActive(false);
        pObjects.Add(obj);
        return obj;
    }


}
