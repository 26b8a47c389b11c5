/*
 * Watches the boss held as this object's second child. Once the boss's health reaches zero, it
 * activates the Spell_Add pickup object a single time. It then shrinks the volumetric light's spot
 * angle to zero and removes the light.
 */
using UnityEngine;
public class Spell_Ball : MonoBehaviour
{
    [SerializeField]
    private GameObject Spell_Add;

    [SerializeField]
    private Light VolumetricLight;

    private bool bossIsDead;
    private float startSpotAngle;
    private float TimerLight;
    // Start is called before the first frame update
    void Start()
    {
        if (VolumetricLight != null)
        {
            startSpotAngle = VolumetricLight.spotAngle;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!bossIsDead)
        {
            if (transform.GetChild(1).gameObject != null)
            {
                if (transform.GetChild(1).gameObject.GetComponent<EnemyData>().healthPoint <= 0)
                {
                    if (Spell_Add.gameObject != null)
                    {
                        Spell_Add.SetActive(true);
                        // Clearing the reference and setting bossIsDead keep this branch from
                        // running again.
                        Spell_Add = null;
                        bossIsDead = true;
                    }
                }
            }
        }

        if(bossIsDead)
        {
            if(VolumetricLight != null)
            {
                VolumetricLight.spotAngle = Mathf.Lerp(startSpotAngle, 0, TimerLight);
                // At 0.33 per second, the timer takes about three seconds to reach 1.
                TimerLight += Time.deltaTime * 0.33f;
                if (TimerLight > 1)
                {
                    // Once the light object is destroyed, it compares equal to null, so this block
                    // stops running.
                    Destroy(VolumetricLight.gameObject);
                }
            }
        }
        

    }
}
