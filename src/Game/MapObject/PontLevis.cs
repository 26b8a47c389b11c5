using UnityEngine;

public class PontLevis : MonoBehaviour
{

    [SerializeField]
    private GameObject Corde1;
    public float timer;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Corde1.gameObject == null)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            timer += Time.deltaTime;
        }

        // The timer only grows once the rope is gone; after two seconds this later check wins,
        // freezing the fallen bridge.
        if (timer >= 2f)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        
        

    }
}
