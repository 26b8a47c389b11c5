/*
 * Holds the player's health, stamina and mana with their maximums, plus a short invincibility
 * window after each hit that counts. Start sets the current values to the maximums. The setters
 * cap values at the maximum but not at zero. Every change to health is copied to the animator's
 * "life" integer through PlayerManager.Instance, so that singleton must exist first.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour 
{
    // Vie
    [SerializeField]
    private int maxHealth;
    private int health;

    // Stamina
    [SerializeField]
    private int maxStamina;
    private int stamina;

    // Mana
    [SerializeField]
    private int maxMana;
    private int mana;

    // Invincible
    [SerializeField]
    private float invincibleDuration;
    /// <summary>
    /// Time.time of the last hit that counted. It starts at 0, so while Time.time is at most
    /// invincibleDuration the player also counts as invincible.
    /// </summary>
    private float invincibilityTime;

    // Accesseurs
    public int Health
    {
        get { return health; }
        set 
        {
            health = value;
            // Only the upper bound is applied. A value below zero is kept as it is, and IsDead
            // treats any value of zero or less as dead.
            if (health > maxHealth) 
            {
                health = maxHealth;
            }
            PlayerManager.Instance.Animator.SetInteger("life", health);
        }
    }

    public int Stamina
    {
        get { return stamina; }
        set 
        {
            stamina = value;
            if (stamina > maxStamina) 
            {
                stamina = maxStamina;
            }
        }
    }

    public int Mana
    {
        get { return mana; }
        set 
        {
            mana = value;
            if (mana > maxMana) 
            {
                mana = maxMana;
            }
        }
    }

    public int HealthMax
    {
        get { return maxHealth; }
        set 
        {
            maxHealth = value;
            if (health > maxHealth) 
            {
                health = maxHealth;
                PlayerManager.Instance.Animator.SetInteger("life", health);
            }
        }
    }

    public int StaminaMax
    {
        get { return maxStamina; }
        set 
        {
            maxStamina = value;
            if (stamina > maxStamina) 
            {
                stamina = maxStamina;
            }
        }
    }

    public int ManaMax
    {
        get { return maxMana; }
        set 
        {
            maxMana = value;
            if (mana > maxMana) 
            {
                mana = maxMana;
            }
        }
    }

    public bool IsInvincible
    {
        // The bound is inclusive. With invincibleDuration 1 and a hit at 10.0, every further hit
        // is ignored until Time.time passes 11.0.
        get { return Time.time - invincibilityTime <= invincibleDuration; }
    }

    // Renvoit si on est mort
    public bool IsDead()
    {
        return health <= 0;
    }

    // Renvoit si on est fatigue
    public bool IsTired()
    {
        return stamina <= 0;
    }

    // Renvoit si on est assoiffe
    public bool IsThirsty()
    {
        return mana <= 0;
    }

    // Donne la vie au maximum
    public void GiveFullHealth()
    {
        health = maxHealth;
        PlayerManager.Instance.Animator.SetInteger("life", health);
    }

    // Donne la stamina au maximum
    public void GiveFullStamina()
    {
        stamina = maxStamina;
    }

    // Donne le mana au maximum
    public void GiveFullMana()
    {
        mana = maxMana;
    }

    // Prend des degats
    public bool TakeDamage(int _damage)
    {
        if (!IsInvincible) 
        {
            // Writes the field directly instead of using the Health setter. It then updates the
            // animator and restarts the invincibility window, and the return value tells the
            // caller whether the hit counted.
            health -= _damage;
            PlayerManager.Instance.Animator.SetInteger("life", health);
            invincibilityTime = Time.time;
            return true;
        }
        return false;
    }

    public void UseStamina(int _amount) {
        // Goes through the setter, so only the maximum is applied. Stamina can drop below zero,
        // which IsTired reports as tired.
        Stamina -= _amount;
    }

    public void UseMana(int _amount) {
        Mana -= _amount;
    }

    // Initialisation
    private void Start()
    {
        mana = maxMana;
        health = maxHealth;
        stamina = maxStamina;
        PlayerManager.Instance.Animator.SetInteger("life", health);
    }
}
