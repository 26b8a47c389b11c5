using UnityEngine;

public class FlameThrower : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Removes one health each physics step while the player stays inside, so damage grows with
    /// time spent.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            PlayerManager.Instance.Info.Health--;
        }
    }
}
