/*
 * Limits how long a fireball lives. While it is locked or not targeting, a timer runs, and it is
 * destroyed at 1.5 s unless it is targeting, which resets the timer. A collision sets a flag, and
 * the object is destroyed one Update after that flag is seen.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
    public bool isLocked = false;
    public bool isTargeting = false;
    private float timer = 0.0f;
    private bool hasCollided = false;
    private bool destroyNextFrame = false;

    private void Update()
    {
        if (destroyNextFrame)
        {
            Destroy(this.gameObject);
        }

        if (isLocked || !isTargeting)
        {
            timer = timer + Time.deltaTime;
        }

        if (timer >= 1.5f && !isTargeting)
        {
            
            Destroy(this.gameObject);
        }
        else if (isTargeting)
        {
            timer = 0;
        }

        // Two steps: this frame marks destroyNextFrame, and the next Update destroys the object.
        if (hasCollided)
        {
            destroyNextFrame = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        hasCollided = true;
    }


}
