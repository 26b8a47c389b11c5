using UnityEngine;

namespace FightFeedBack
{
    public class HitFeedBack
    {
        public ProtectorControler protector;
        public IDamageable damageable;
    }
}
