/*
 * Deactivates itself when hit by an attacker whose damage type is SPECIAL; other hits do nothing,
 * and it reports zero health.
 */
using UnityEngine;

public class TorcheFusRoDa : MonoBehaviour, IDamageable
{
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.SPECIAL)
        {
            gameObject.SetActive(false);
        }
    }

    int IDamageable.HealthPoint => 0;

    int IDamageable.HealthPointMax => 0;
}
