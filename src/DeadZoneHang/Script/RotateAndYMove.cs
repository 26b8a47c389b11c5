/*
 * Spins the object about its local Y axis at speedX degrees per second and bobs it up and down by
 * one unit.
 */
using UnityEngine;

public class RotateAndYMove : MonoBehaviour
{
    public float speedX;
    private float time;
    private bool isBack;
    private float ReduceTimeY = 2f;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, (speedX * Time.deltaTime), 0));

        if (time >= 1)
        {
            isBack = true;
        }
        else if (time <= 0)
        {
            isBack = false;
        }

        // time ping-pongs between 0 and 1, taking ReduceTimeY seconds per leg (2 by default). Only
        // its change is added to the position, so the height above the start always equals time.
        float previousTime = time;
        if (isBack)
        {
            time -= Time.deltaTime/ ReduceTimeY;
        }
        else
        {
            time += Time.deltaTime / ReduceTimeY;
        }


        transform.position += new Vector3(0, time - previousTime, 0);
    }
}
