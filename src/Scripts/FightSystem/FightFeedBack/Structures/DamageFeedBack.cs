/*
 * Plain data holder that pairs an attacker, a protector and an integer damage amount.
 */
using UnityEngine;

namespace FightFeedBack
{
    public class DamageFeedBack
    {
        public AttackerControler attacker;
        public ProtectorControler protector;
        public int damage;
    }
}
