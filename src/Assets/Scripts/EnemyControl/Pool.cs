/*
 * Reuses inactive copies of one prefab, kept on a stack. Start fills the stack with initSize
 * copies. Grab pops and reactivates one, or instantiates a new child of this object when the stack
 * is empty. Drop deactivates an object and pushes it back, either at once or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour 
{
    [SerializeField]
    private GameObject model;
    [SerializeField]
    private uint initSize;

    private Stack<GameObject> pool;

    // Use this for initialization
    private void Start () 
    {
        // Creation de la pool
        pool = new Stack<GameObject>();
        for(uint i = 0; i < initSize; ++i)
        {
            Drop(Instantiate(model, transform));
        }
    }

    public GameObject Grab()
    {
        if(pool.Count > 0)
        {
            GameObject go = pool.Pop();
            go.SetActive(true);
            return go;
        }
        else
        {
            return Instantiate(model, transform);
        }
    }

    public void Drop(GameObject _go)
    {
        _go.SetActive(false);
        pool.Push(_go);
    }

    public void Drop(GameObject _go, float _t)
    {
        // The delay runs as a coroutine on this component, so the drop happens only if this object
        // stays active until the wait ends.
        StartCoroutine(WaitForDrop(_go, _t));
    }

    private IEnumerator WaitForDrop(GameObject _go, float _t)
    {
        yield return new WaitForSeconds(_t);
        Drop(_go);
    }
}
