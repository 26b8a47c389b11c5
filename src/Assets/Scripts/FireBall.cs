using UnityEngine;

public class FireBall : MonoBehaviour
{
    public bool isLocked = false;
    public bool isTargeting = false;
    private float timer = 0.0f;
    private bool cheatUnity = false;
    private bool cheatUnity2 = false;

    private void Update()
    {
        if (cheatUnity2)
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

        if (cheatUnity)
        {
            cheatUnity2 = true;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        cheatUnity = true;
    }


}
