using UnityEngine;

public class Slab : MonoBehaviour
{
    private Vector3 tempPos;

    private bool interractable = true;
    // Start is called before the first frame update
    void Start()
    {
        tempPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay(Collider other)
    {
        float debug = transform.position.y - tempPos.y;
        if (interractable && debug > -0.4f)
        {
            transform.position -= new Vector3(0, 0.05f, 0);

        }
    }
    private void OnTriggerExit(Collider other)
    {
        float debug = transform.position.y - tempPos.y;
        if (interractable && debug < 0.4f)
        {
            transform.position = tempPos;

        }

    }
}
