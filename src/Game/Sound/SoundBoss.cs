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

    private bool isOk1 = false;
    private bool isOk2 = false;
    private bool isOk3 = false;
    private bool isOk4 = false;

    // Start is called before the first frame update
    void Start()
    {
        audio_eboulement = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Pilier1.activeSelf == false && isOk1 == false)
        {
            audio_eboulement.Play();
            isOk1 = true;
        }

        if(Pilier2.activeSelf == false && isOk2 == false)
        {
            audio_eboulement.Play();
            isOk2 = true;
        }

        if(Pilier3.activeSelf == false && isOk3 == false)
        {
            audio_eboulement.Play();
            isOk3 = true;
        }

        if(Pilier4.activeSelf == false && isOk4 == false)
        {
            audio_eboulement.Play();
            isOk4 = true;
        }
        

    }
}
