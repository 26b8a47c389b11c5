/*
 * Runs a three-phase boss fight. While the boss is awake, Update counts down the cooldowns for the
 * current phase and, on each spell round, fires any attack whose cooldown has expired. A phase
 * advances when all six totems report isOn; moving from phase one to two and from two to three
 * also switches off every totem's first child, so they read as unlit again. BasicAttack usually
 * drops one widened fireball over the player, but it may instead cast a wave or a fire rain with
 * true passed in, which leaves those attacks' own cooldowns unchanged.
 */
using UnityEngine;

public class BossVolcan : MonoBehaviour
{
    bool SecondStep = false;
    bool ThirdStep = false;
    bool isDead = false;

    private bool isMutation;
    /// <summary>
    /// Update does nothing until this is set true from outside this class.
    /// </summary>
    public bool isAwake = false;

    /// <summary>
    /// These six totems are checked together for phase changes, and Wave turns each one off with a
    /// 30 percent chance.
    /// </summary>
    [SerializeField]
    private Totems totem1;
    [SerializeField]
    private Totems totem2;
    [SerializeField]
    private Totems totem3;
    [SerializeField]
    private Totems totem4;
    [SerializeField]
    private Totems totem5;
    [SerializeField]
    private Totems totem6;

    [SerializeField]
    private GameObject ShockWaveGo;
    [SerializeField]
    private GameObject Fireball;

    /// <summary>
    /// Fire rain spawns each fireball between circleInternRayon + flammefireRainRayon and
    /// circleExternRayon - flammefireRainRayon from the boss; with inner 5, outer 20 and flame 2
    /// that range is 7 to 18.
    /// </summary>
    [SerializeField]
    private float flammefireRainRayon;
    [SerializeField]
    private float circleInternRayon;
    [SerializeField]
    private float circleExternRayon;

    float fraction;
    private float timer;

    /// <summary>
    /// The code keeps at most one of FirstStep, SecondStep and ThirdStep true; all three are false
    /// once phase three is cleared.
    /// </summary>
    bool FirstStep = true;
    /// <summary>
    /// Seconds left until each attack is ready. The wave timer is set to zero on each phase change,
    /// so a wave comes at the next spell round.
    /// </summary>
    float cooldownFireRain = 10f;
    float cooldownBasic = 3f;
    float cooldownWave = 7.5f;
    float cooldownBetween2Spells = 2f;

    /// <summary>
    /// These values hold only until each totem's own Update overwrites isOn from whether its first
    /// child is active.
    /// </summary>
    void Start()
    {
        totem1.isOn = true;
        totem2.isOn = false;
        totem3.isOn = false;
        totem4.isOn = false;
        totem5.isOn = false;
        totem6.isOn = false;
    }

    void BasicAttack()
    {
        // The float roll is truncated to 0..100. Below 5 casts a wave in phases two and three, 5
        // to 19 casts a fire rain in any phase, and anything else, including a low roll in phase
        // one, falls through to a single fireball.
        int rndPurcentage = (int)Random.Range(0f, 100f);

        if (rndPurcentage < 5)
        {
            if (SecondStep || ThirdStep)
            {
                Wave(true);
                cooldownBasic = 3;
                return;
            }
        }
        if (rndPurcentage >= 5 && rndPurcentage < 20)
        {
            if (FirstStep || SecondStep || ThirdStep)
            {
                fireRain(true);
                cooldownBasic = 3;
                return;
            }
        }

        Vector3 PlayerPos = PlayerManager.Instance.transform.position;
        // The fireball goes over the player's x and z, at 15.1 units above the boss's own height.
        PlayerPos = new Vector3(PlayerPos.x, this.transform.position.y + 15.1f, PlayerPos.z);

        GameObject fireball = Instantiate(Fireball, PlayerPos, Quaternion.identity);
        // The fireball is widened four times on x and z, and its height scale is unchanged.
        fireball.transform.localScale = new Vector3(fireball.transform.localScale.x * 4f, fireball.transform.localScale.y, fireball.transform.localScale.z * 4f);

        cooldownBasic = 3;
    }

    void fireRain(bool mutated)
    {
        // This spawns 50 fireballs at random angles and distances within the ring around the boss.
        for (int i = 0; i < 50; i++)
        {
            int rnd = (int)Random.Range(0f, 360f);
            float distance = Random.Range(flammefireRainRayon + circleInternRayon, circleExternRayon - flammefireRainRayon);

            float x = Mathf.Cos(rnd) * distance;
            float z = Mathf.Sin(rnd) * distance;


            Vector3 pos = transform.position;
            pos = new Vector3(pos.x + x, this.transform.position.y + 15.1f, pos.z + z);
            Instantiate(Fireball, pos, Quaternion.identity);
        }

        // A cast from BasicAttack passes true, so the scheduled fire rain timer is not pushed
        // back.
        if (mutated == false)
        {
            cooldownFireRain = 10f;
        }
    }

    void Wave(bool mutated)
    {
        Instantiate(ShockWaveGo, transform.position, Quaternion.identity);

        // Each of the six totems separately rolls 0 to 99, and a roll below 30 disables its first
        // child, which Totems then reports as not on.
        for (int i = 0; i < 6; i++)
        {
            int randDefuseTotem = (int)Random.Range(0f, 100f);

            if (randDefuseTotem < 30)
            {
                switch (i)
                {
                    case 0: totem1.transform.GetChild(0).gameObject.SetActive(false); break;
                    case 1: totem2.transform.GetChild(0).gameObject.SetActive(false); break;
                    case 2: totem3.transform.GetChild(0).gameObject.SetActive(false); break;
                    case 3: totem4.transform.GetChild(0).gameObject.SetActive(false); break;
                    case 4: totem5.transform.GetChild(0).gameObject.SetActive(false); break;
                    case 5: totem6.transform.GetChild(0).gameObject.SetActive(false); break;
                }
            }
        }

        // A scheduled wave waits 30 seconds before the next one. Waves cast from BasicAttack leave
        // this timer alone.
        if (mutated == false)
        {
            cooldownWave = 30f;
        }
    }

    void Update()
    {
        if (isAwake)
        {
            // Keys 1, 2 and 3 jump straight to phase one, two or three without any totem check.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                FirstStep = true;
                SecondStep = false;
                ThirdStep = false;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                FirstStep = false;
                SecondStep = true;
                ThirdStep = false;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                FirstStep = false;
                SecondStep = false;
                ThirdStep = true;
            }

            // Phase one counts down only the basic and fire rain timers; the wave timer stays
            // frozen.
            if (FirstStep)
            {
                cooldownBasic -= Time.deltaTime;
                cooldownFireRain -= Time.deltaTime;

                // When all six totems are lit, the phase ends. The wave timer is zeroed so the
                // next round casts a wave, and every totem's first child is disabled so all six
                // must be lit again.
                if (totem1.isOn && totem2.isOn && totem3.isOn && totem4.isOn && totem5.isOn && totem6.isOn)
                {
                    FirstStep = false;
                    SecondStep = true;
                    cooldownWave = 0;


                    totem1.transform.GetChild(0).gameObject.SetActive(false);
                    totem2.transform.GetChild(0).gameObject.SetActive(false);
                    totem3.transform.GetChild(0).gameObject.SetActive(false);
                    totem4.transform.GetChild(0).gameObject.SetActive(false);
                    totem5.transform.GetChild(0).gameObject.SetActive(false);
                    totem6.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else if (SecondStep)
            {
                cooldownBasic -= Time.deltaTime;
                cooldownFireRain -= Time.deltaTime;
                cooldownWave -= Time.deltaTime;

                if (totem1.isOn && totem2.isOn && totem3.isOn && totem4.isOn && totem5.isOn && totem6.isOn)
                {
                    SecondStep = false;
                    ThirdStep = true;
                    cooldownWave = 0;

                    totem1.transform.GetChild(0).gameObject.SetActive(false);
                    totem2.transform.GetChild(0).gameObject.SetActive(false);
                    totem3.transform.GetChild(0).gameObject.SetActive(false);
                    totem4.transform.GetChild(0).gameObject.SetActive(false);
                    totem5.transform.GetChild(0).gameObject.SetActive(false);
                    totem6.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else if (ThirdStep)
            {
                cooldownBasic -= Time.deltaTime;
                cooldownFireRain -= Time.deltaTime;
                cooldownWave -= Time.deltaTime;

                // Lighting all six totems in phase three sets isDead and clears the last phase
                // flag, so no phase timers count down after this.
                if (totem1.isOn && totem2.isOn && totem3.isOn && totem4.isOn && totem5.isOn && totem6.isOn)
                {
                    ThirdStep = false;
                    isDead = true;
                }
            }

            // Attacks are checked only once per round. The round timer starts at 2 and resets to 3
            // seconds, so if cooldownBasic reaches 0 one second into a round, the fireball comes
            // two seconds later.
            cooldownBetween2Spells -= Time.deltaTime;
            if (cooldownBetween2Spells <= 0)
            {
                if (cooldownBasic <= 0)
                {
                    BasicAttack();
                }

                // Scheduled fire rain and waves run only in phases two and three; in phase one,
                // fire rain comes only from BasicAttack's roll.
                if (SecondStep || ThirdStep)
                {
                    if (cooldownFireRain <= 0)
                    {
                        fireRain(false);
                    }

                    if (cooldownWave <= 0)
                    {
                        Wave(false);
                    }
                }

                cooldownBetween2Spells = 3f;
            }
        }
    }
}
