/*
 * When a fireball enters, activates the parent's first child; five seconds later it destroys this
 * object and that child.
 */
using UnityEngine;

public class IsFireAble : MonoBehaviour
{

    public bool IsOk;
    public float timer;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsOk)
            timer += Time.deltaTime;

        if (gameObject != null && timer >= 5)
        {
            Destroy(gameObject);
            Destroy(transform.parent.GetChild(0).gameObject);


        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FireBall"))
        {
            transform.parent.GetChild(0).gameObject.SetActive(true);
            IsOk = true;
        }
    }
}
