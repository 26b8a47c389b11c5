/*
 * A pressure plate that sinks while any collider stays in its trigger and snaps back to its start
 * position when a collider leaves.
 */
using UnityEngine;

public class Dalle : MonoBehaviour
{
    private Vector3 startPosition;
    
    private bool interractable = true;
    public bool IsInteractable => interractable;
    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        float offset = transform.position.y - startPosition.y;
        if (IsInteractable && offset > -0.4f)
        {
            // It drops 0.05 per physics step while the offset is above -0.4, so it settles about
            // 0.4 to 0.45 below the start.
            transform.position -= new Vector3(0, 0.05f, 0);
            
        }
    }
    private void OnTriggerExit(Collider other)
    {
        float offset = transform.position.y - startPosition.y;
        // Any exit snaps it back, even while another collider is still inside.
        if (IsInteractable && offset < 0.4f)
        {
            transform.position = startPosition;
            
        }
        
    }
}
