using UnityEngine;

public class TrapHole : MonoBehaviour
{
    Animator animTrap;
    
    // Start is called before the first frame update
    void Start()
    {
        animTrap = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// The hole is open only while the player is inside the trigger; leaving closes it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
           animTrap.SetBool("Open", true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            animTrap.SetBool("Open", false);
        }
    }
}
