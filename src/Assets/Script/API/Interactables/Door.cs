using UnityEngine;

public class Door : MonoBehaviour
{

    [SerializeField] private Animator anim = null;

    private bool isOpen = false;

    // Start is called before the first frame update
    void Start()
    {
        // This replaces any serialized Animator with the one on this object.
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The Animator's "Open" parameter follows isOpen every frame.
        if (isOpen)
        {
            anim.SetBool("Open", true);
        }
        else
        {
            anim.SetBool("Open", false);
        }
    }
}
