/*
 * Runs a two-call breath attack. While unlocked, inactive and with no breath object alive, a first
 * Activate spends manaCost, starts the "breath" animation and sound, and marks the skill active. A
 * second Activate while active spawns the breath volume one unit ahead of and above the player,
 * and spawns particles at the player's height plus one, both turned to the player's facing. Then
 * it clears the active state. Deactivate does nothing.
 */
using UnityEngine;

public class SkillExplosiveBreath : MonoBehaviour, ISkill
{
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private int manaCost = 10; 
    [SerializeField]
    private GameObject AreaBreathPrefab; 
    [SerializeField]
    private GameObject AreaBreathParticles;
    
    /// <summary>
    /// The live breath object. A new cast is refused while it still exists.
    /// </summary>
    private GameObject AreaBreath;
    private GameObject AreaBreathParticleOrigin;
    private AudioSource audioSource_ExplosiveBreath;

    public bool isOnCooldown = false;

    private bool isActive = false;

    public int ManaCost
    {
        get { return manaCost; }
    }

    private void Start()
    {
        audioSource_ExplosiveBreath = GetComponentInChildren<AudioSource>();
    }

    bool ISkill.IsActive
    {
        get { return isActive; }
    }

    Sprite ISkill.Sprite
    {
        get { return sprite; }
    }

    void ISkill.Activate()
    {
        // When locked, this returns before clearing isCircleTemporaryDiabled.
        if (!SkillManager.Instance.ExplosiveBreathLock)
        {
            return;
        }

        if (isActive)
        {
            Transform player = PlayerManager.Instance.transform;

            // Set to true here and never reset in this class.
            isOnCooldown = true;

            AreaBreath = Instantiate(AreaBreathPrefab);
            AreaBreathParticleOrigin = Instantiate(AreaBreathParticles);

            AreaBreath.transform.position = player.position + player.forward + Vector3.up;
            AreaBreath.transform.rotation = player.rotation;

            AreaBreathParticleOrigin.transform.position = player.position + Vector3.up;
            AreaBreathParticleOrigin.transform.rotation = player.rotation;

            var particles = AreaBreathParticleOrigin.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                var newMain = particle.main;
                // Particle start rotation is in radians, so the player's yaw is converted from
                // degrees.
                newMain.startRotationY = player.rotation.eulerAngles.y * Mathf.Deg2Rad;
            }



            isActive = false;
        }
        else if (AreaBreath == null && PlayerManager.Instance.GetComponent<PlayerInfo>().Mana >= manaCost)
        {
            PlayerManager.Instance.GetComponent<PlayerInfo>().UseMana(manaCost);
            PlayerManager.Instance.Animator.SetTrigger("breath");
            audioSource_ExplosiveBreath.Play();

            isActive = true;
        }

        SkillManager.Instance.isCircleTemporaryDiabled = false;
    }

    void ISkill.Deactivate()
    {
    }
}
