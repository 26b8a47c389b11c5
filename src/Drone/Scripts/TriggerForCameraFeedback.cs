/*
 * Raises isEnter when a Player-tagged collider enters the trigger. Nothing in this class clears it
 * again after Start.
 */
using UnityEngine;

public class TriggerForCameraFeedback : MonoBehaviour
{
    public bool isEnter;

    private void Start()
    {
        isEnter = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            isEnter = true;
            Debug.Log("test");
        }
    }
}
