/*
 * Burns away a door when a fireball enters its trigger. The child 0 flame grows, the door material
 * fades and the child 1 box collider becomes a trigger; then the flame shrinks and hides. timer
 * holds elapsed burn seconds divided by 100, so timer * 100 reads as seconds.
 */
using UnityEngine;

public class DoorWithFire : MonoBehaviour
{
    GameObject goChild;
    public bool isOn;

    float timer;

    float TimerDeath;
    bool OnFire;
    Material mat;
    // Start is called before the first frame update
    void Start()
    {
        goChild = gameObject.transform.GetChild(0).gameObject;
        goChild.transform.localScale = Vector3.one;
        mat = gameObject.GetComponent<MeshRenderer>().material;

    }

    // Update is called once per frame
    void Update()
    {
        if (goChild.activeSelf)
        {
            isOn = true;
        }
        else
            isOn = false;

        if (OnFire)
        {
            goChild.transform.localScale = new Vector3(1, Mathf.Lerp(goChild.transform.localScale.y, 7.5f, timer), Mathf.Lerp(goChild.transform.localScale.z, 13, timer));
            // Example: at 60 frames per second timer gains about 0.00017 a frame and reaches 0.03,
            // the three-second mark, after 180 frames.
            timer += Time.deltaTime / 100;
        }
        if (timer * 100 >= 3)
        {
            // From three seconds on, "_Fade" rises by 0.33 per second and keeps rising every
            // frame.
            TimerDeath += Time.deltaTime * .33f;
            mat.SetFloat("_Fade", TimerDeath);
           transform.GetChild(1).GetComponent<BoxCollider>().isTrigger = true;
        }
        if (timer * 100 >= 6.3f)
        {
            // At 6.3 seconds growth stops and the flame lerps toward zero; timer keeps advancing
            // here until the seven-second mark hides it.
            OnFire = false;
            goChild.transform.localScale = new Vector3(Mathf.Lerp(goChild.transform.localScale.x, 0, timer), Mathf.Lerp(goChild.transform.localScale.y, 0, timer), Mathf.Lerp(goChild.transform.localScale.z, 0, timer));
            timer += Time.deltaTime / 100;
        }
        if (timer * 100 >= 7)
        {
            goChild.SetActive(false);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("FireBall"))
        {
            OnFire = true;
            goChild.SetActive(true);
        }
    }
}
