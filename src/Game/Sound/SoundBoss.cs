/*
 * Polls four pillar objects every frame and plays the collapse sound once for each pillar, the
 * first time that pillar is found inactive. The flags are never cleared, so a pillar that is
 * reactivated and then disabled again makes no second sound.
 */
using UnityEngine;

public class SoundBoss : MonoBehaviour
{
    [SerializeField]
    private GameObject Pilier1;
    [SerializeField]
    private GameObject Pilier2;
    [SerializeField]
    private GameObject Pilier3;
    [SerializeField]
    private GameObject Pilier4;

    private AudioSource audio_eboulement;

    private bool isCollapsed1 = false;
    private bool isCollapsed2 = false;
    private bool isCollapsed3 = false;
    private bool isCollapsed4 = false;

    // Start is called before the first frame update
    void Start()
    {
        // One shared AudioSource plays every collapse. Calling Play again restarts the clip, so
        // pillars that fall in the same frame are heard as one sound.
        audio_eboulement = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Pilier1.activeSelf == false && isCollapsed1 == false)
        {
            audio_eboulement.Play();
            isCollapsed1 = true;
        }

        if(Pilier2.activeSelf == false && isCollapsed2 == false)
        {
            audio_eboulement.Play();
            isCollapsed2 = true;
        }

        if(Pilier3.activeSelf == false && isCollapsed3 == false)
        {
            audio_eboulement.Play();
            isCollapsed3 = true;
        }

        if(Pilier4.activeSelf == false && isCollapsed4 == false)
        {
            audio_eboulement.Play();
            isCollapsed4 = true;
        }
        

    }
}
