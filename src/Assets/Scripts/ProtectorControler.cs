/*
 * Reduces damage by a fixed protection amount and passes the rest on. The damage is lowered and
 * floored at zero: 5 against a protection of 8 gives 0. A new feedback with the same attacker and
 * this protector is then sent to the IDamageable on protectedGameObject. Null feedback, or a
 * target without IDamageable, is ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ProtectorControler : MonoBehaviour
{
    [SerializeField]
    public int protection = 0;

    [SerializeField]
    private GameObject protectedGameObject = null;

    private Collider collider = null;
    /// <summary>
    /// Cached lazily on first access.
    /// </summary>
    public Collider Collider
    {
        get
        {
            if (collider == null)
            {
                collider = GetComponent<Collider>();
            }
            return collider;
        }

    }

    public void ProtectDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        if(_damageFeedBack != null)
        {
            int newDammageValue = _damageFeedBack.damage - protection;
            newDammageValue = (newDammageValue < 0) ? 0 : newDammageValue;

            IDamageable damageable = protectedGameObject.GetComponent<IDamageable>();

            if(damageable != null)
            {
                FightFeedBack.DamageFeedBack damageFeedBack = new FightFeedBack.DamageFeedBack();
                damageFeedBack.attacker = _damageFeedBack.attacker;
                // Sets this as the protector, so the damaged object can tell that the hit was
                // reduced.
                damageFeedBack.protector = this;
                damageFeedBack.damage = newDammageValue;

                damageable.TakeDammage(damageFeedBack);
            }
        }       
    }
}
