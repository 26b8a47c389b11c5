using UnityEngine;

public class TrapCrumbling : MonoBehaviour
{
    [SerializeField]
    private GameObject roof;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Debug.Log("Test");
            // Removes the assigned roof when the player enters.
            Destroy(roof);
        }
    }
}
