/*
 * Sets the parent Animator's "Open" parameter to isDoorOpen at Start, and to the opposite value
 * when the player enters the trigger.
 */
using UnityEngine;

public class DoorWithTrigger : MonoBehaviour
{
    [SerializeField]
    bool isDoorOpen = false;
    // Start is called before the first frame update
    void Start()
    {
        if (isDoorOpen)
        {
            gameObject.GetComponentInParent<Animator>().SetBool("Open",true);
        }else
            gameObject.GetComponentInParent<Animator>().SetBool("Open",false);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player"))
        {
            // The result depends only on isDoorOpen, which never changes, so entering again sets
            // the same value rather than toggling it.
            if (isDoorOpen)
            {
                gameObject.GetComponentInParent<Animator>().SetBool("Open", false);
            }else
            gameObject.GetComponentInParent<Animator>().SetBool("Open", true);
        }
       
    }
}
