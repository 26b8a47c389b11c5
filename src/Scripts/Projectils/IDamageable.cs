/*
 * Current and maximum health, plus a method taking damage as a FightFeedBack.DamageFeedBack.
 */
using UnityEngine;

public interface IDamageable
{
    int HealthPoint { get; }
    int HealthPointMax { get; }

    void TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack);
}
