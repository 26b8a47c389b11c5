using UnityEngine;

public class Door : MonoBehaviour
{

    [SerializeField] private Animator anim = null;

    private bool temp_bool = false;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (temp_bool)
        {
            anim.SetBool("Open", true);
        }
        else
        {
            anim.SetBool("Open", false);
        }
    }
}
