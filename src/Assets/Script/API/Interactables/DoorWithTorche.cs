/*
 * Each frame, opens the door only when every listed torch is in the required state: all unlit for
 * a normal door, all lit when isFireDoor is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorWithTorche : MonoBehaviour
{

    [SerializeField]
    private List<GameObject> Torches = null;
    public bool isFireDoor = false;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Animator>().SetBool("Open", false);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts torches in the wrong state; zero, including an empty list, opens the door.
        // Example: a fire door with three torches, two of them lit, gives 1 and stays closed.
        int wrongTorches = 0;
        if (!isFireDoor)
        {
            for (int i = 0; i < Torches.Count; i++)
            {
                if (Torches[i].GetComponent<TorcheFireball>().isOn == true)
                {
                    wrongTorches++;
                }
            }

            if (wrongTorches == 0)
            {
                gameObject.GetComponent<Animator>().SetBool("Open", true);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("Open", false);
            }
            
        }
        else
        {
            for (int i = 0; i < Torches.Count; i++)
            {
                if (Torches[i].GetComponent<TorcheFireball>().isOn == false)
                {
                    wrongTorches++;
                }
            }
            if (wrongTorches == 0)
            {
                gameObject.GetComponent<Animator>().SetBool("Open", true);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("Open", false);
            }
        }
    }
}
