/*
 * Declares a callback type taking a HitFeedBack, which pairs a protector with an IDamageable.
 */
using UnityEngine;

namespace FightFeedBack
{
    public delegate void HitFeedBackFunction(HitFeedBack _hitFeedBack);

    public class HitFeedBack
    {
        public ProtectorControler protector;
        public IDamageable damageable;
    }
}
