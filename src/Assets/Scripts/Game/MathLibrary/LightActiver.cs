/*
 * When a collider tagged Player enters this trigger, switches on the objects in one list and off
 * those in the other.
 */
using UnityEngine;

/// <summary>
/// LA bonne coupure : Active la lumiére dans une cave
/// </summary>
public class LightActiver : MonoBehaviour
{
    [SerializeField]private GameObject[] ToActivateLight;
    [SerializeField]private GameObject[] ToDesactivateLight;
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            foreach (GameObject go in ToActivateLight)
            {
                go.SetActive(true);
            }
            // Runs after activation, so an object listed in both ends inactive.
            foreach (GameObject go in ToDesactivateLight)
            {
                go.SetActive(false);
            }
        }
    }
}
