using UnityEngine;

public class TorcheFireball : MonoBehaviour
{
    GameObject goChild;
    public bool isOn;
    // Start is called before the first frame update
    void Start()
    {
        goChild = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // isOn mirrors whether child 0 is active. A fireball lights it, and nothing in this class
        // turns it off.
        if (goChild.activeSelf)
        {
            isOn = true;

        }
        else
            isOn = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FireBall"))
        {
            goChild.SetActive(true);
        }
    }
}
