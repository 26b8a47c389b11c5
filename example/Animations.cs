using System.Collections;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// La part des animations que l'hôte joue : le déplacement du root motion, les événements d'animation et les
    /// StateMachineBehaviour de l'animator du joueur (attaque, attaque chargée, coup de pied, bouclier)
    /// </summary>
    public class Animations : MonoBehaviour
    {
        private Animator m_animator;
        private bool m_shield;

        // Le root motion amène le joueur, sur le même sol, devant l'objet, tourné vers lui, à portée d'interaction
        public static void MoveTo(Transform _target)
        {
            Transform player = PlayerManager.Instance.transform;
            Vector3 toTarget = _target.position - player.position;
            toTarget.y = 0f;
            if (toTarget.sqrMagnitude < 0.0001f)
            {
                toTarget = player.forward;
            }
            player.rotation = Quaternion.LookRotation(toTarget.normalized, Vector3.up);
            Vector3 position = _target.position - player.forward * 1.5f;
            position.y = player.position.y;
            player.position = position;
        }

        // Un événement d'animation : la méthode publique du même nom sur l'objet animé
        public static bool Play(string _event)
        {
            foreach (MonoBehaviour mb in PlayerManager.Instance.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo m = mb.GetType().GetMethod(_event, System.Type.EmptyTypes);
                if (m != null && m.IsPublic)
                {
                    m.Invoke(mb, null);
                    return true;
                }
            }
            return false;
        }

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        private void LateUpdate()
        {
            if (Consume(m_animator, "attack"))
            {
                StartCoroutine(Attack());
            }
            if (Consume(m_animator, "kick"))
            {
                StartCoroutine(Kick());
            }
            if (m_animator.GetBool("shield") != m_shield)
            {
                m_shield = !m_shield;
                if (m_shield)
                {
                    PlayerManager.Instance.FightControler.EnableProtectionCollider();
                }
                else
                {
                    PlayerManager.Instance.FightControler.DisableProtectionCollider();
                }
            }
        }

        // Un trigger posé est joué une fois : l'animator le consomme
        public static bool Consume(Animator _animator, string _trigger)
        {
            bool set = _animator.GetBool(_trigger);
            _animator.SetBool(_trigger, false);
            return set;
        }

        private IEnumerator Attack()
        {
            AttackStateBehaviour state = Behaviour<AttackStateBehaviour>(("comboIndex", 1));
            Behaviour<LockAttackStateBehaviour>().OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
            state.OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
            PlayerManager.Instance.ActiveTrail();
            yield return new WaitForSeconds(0.1f);
            if (Input.GetButton("Attack"))
            {
                // Bouton tenu : l'attaque chargée
                Behaviour<BigAttackStateBehaviour>().OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
                PlayerManager.Instance.ActiveChargedTrail();
            }
            PlayerManager.Instance.FightControler.EnableDamageCollider();
            yield return new WaitForSeconds(0.25f);
            state.OnStateExit(m_animator, new AnimatorStateInfo(), 0);
            yield return new WaitForSeconds(0.15f);
            Behaviour<ResetAttackStateBehaviour>().OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
        }

        private IEnumerator Kick()
        {
            Behaviour<LockAttackStateBehaviour>().OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
            yield return new WaitForSeconds(0.1f);
            PlayerManager.Instance.FightControler.EnableKickCollider();
            yield return new WaitForSeconds(0.2f);
            PlayerManager.Instance.FightControler.DisableKickCollider();
            yield return new WaitForSeconds(0.15f);
            Behaviour<ResetAttackStateBehaviour>().OnStateEnter(m_animator, new AnimatorStateInfo(), 0);
        }

        private static T Behaviour<T>(params (string field, object value)[] _fields) where T : StateMachineBehaviour
        {
            return Build.Asset<T>(typeof(T).Name, _fields);
        }
    }

    /// <summary>
    /// L'attaque d'un ennemi : l'animation ouvre puis ferme sa zone de dégâts (événements et DisableAttackOnEndAnimation)
    /// </summary>
    public class EnemyAnimations : MonoBehaviour
    {
        private Animator m_animator;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        private void LateUpdate()
        {
            if (Animations.Consume(m_animator, "attack"))
            {
                StartCoroutine(Attack());
            }
        }

        private IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.2f);
            SendMessage("EnableDamageCollider");
            yield return new WaitForSeconds(0.3f);
            if (GetComponent<Fighter>() != null)
            {
                Build.Asset<DisableAttackOnEndAnimation>("DisableAttackOnEndAnimation").OnStateExit(m_animator, new AnimatorStateInfo(), 0);
            }
            else
            {
                SendMessage("DisableDamageCollider");
            }
        }
    }
}
