/*
 * Fades a dying object's materials over three seconds and then deactivates it. Re-enabling it
 * resets the timer and its local position, so the fade starts over.
 */
using UnityEngine;

public class DyingFade : MonoBehaviour
{
    private float Timer;
    private Material[] materials;
    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            // Renderer.materials returns per-renderer instances, so the fade changes only this
            // object.
            materials = GetComponent<MeshRenderer>().materials;
        }
        else
        {
            materials = GetComponentInChildren<SkinnedMeshRenderer>().materials;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(Timer < 3)
        {
            foreach (var item in materials)
            {
                // _Fade rises by 0.75 per second, reaching about 2.25 just before the three-second
                // cutoff.
                item.SetFloat("_Fade", Timer * 0.75f);
            }
            Timer += Time.deltaTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Timer = 0;
        transform.localPosition = Vector3.zero;
    }

}
