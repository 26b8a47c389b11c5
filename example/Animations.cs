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

        // Le root motion de la course (m/s à pleine vitesse) ; le corps garde sa vitesse verticale (saut, méga saut) et
        // toute sa vitesse quand le saut coupe le root motion
        private void FixedUpdate()
        {
            if (m_animator.GetBool("dead"))
            {
                return;
            }
            Rigidbody body = PlayerManager.Instance.Rigidbody;
            Vector3 velocity = body.velocity;
            Vector3 run = Vector3.zero;
            if (m_animator.applyRootMotion)
            {
                run = (transform.forward * m_animator.GetFloat("speed") + transform.right * m_animator.GetFloat("strafe")) * 6f;
                velocity = new Vector3(0f, velocity.y, 0f);
            }
            body.velocity = Flight.Move(transform, velocity, true);
            transform.position += run * Time.fixedDeltaTime;
        }

        private void LateUpdate()
        {
            if (Consume(m_animator, "attack"))
            {
                StartCoroutine(Attack());
            }
            if (Consume(m_animator, "breath"))
            {
                StartCoroutine(Breath());
            }
            if (Consume(m_animator, "dash"))
            {
                StartCoroutine(Dash(new Vector3(m_animator.GetFloat("dashHorizontal"), 0f, m_animator.GetFloat("dashVertical"))));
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

        // Le dash : trois mètres en 0,2 s dans la direction donnée, relative au joueur
        private IEnumerator Dash(Vector3 _direction)
        {
            Vector3 step = transform.TransformDirection(_direction) * 3f / 10f;
            for (int i = 0; i < 10; i++)
            {
                transform.position += step;
                yield return new WaitForFixedUpdate();
            }
        }

        // Le souffle : l'animation appelle ActivateSkill quand la bouche s'ouvre
        private IEnumerator Breath()
        {
            yield return new WaitForSeconds(0.3f);
            PlayerManager.Instance.FightControler.ActivateSkill();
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
    /// Les animations d'attaque des ennemis : la zone de dégâts ouverte puis fermée (EnableDamageCollider,
    /// DisableAttackOnEndAnimation), la flèche tirée (ThrowArrow), l'attaque remise à zéro (SetBoolToFalse),
    /// la zone du blop fermée à l'atterrissage (BlopCollider)
    /// </summary>
    public class EnemyAnimations : MonoBehaviour
    {
        private Animator m_animator;
        private BlopCollider m_blop;
        private bool m_leaping;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_blop = GetComponentInChildren<BlopCollider>();
        }

        private void LateUpdate()
        {
            if (Animations.Consume(m_animator, "attack"))
            {
                StartCoroutine(Attack());
            }
            if (m_blop != null && m_leaping != !GetComponent<Rigidbody>().isKinematic)
            {
                m_leaping = !m_leaping;
                if (m_leaping)
                {
                    m_blop.EnableCol();
                }
                else
                {
                    m_blop.DisableCol();
                }
            }
        }

        private IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.2f);
            if (GetComponent<Archer>() != null)
            {
                SendMessage("ThrowArrow");
                yield break;
            }
            SendMessage("EnableDamageCollider");
            yield return new WaitForSeconds(0.3f);
            if (GetComponent<Fighter>() != null)
            {
                Build.Asset<DisableAttackOnEndAnimation>("DisableAttackOnEndAnimation").OnStateExit(m_animator, new AnimatorStateInfo(), 0);
            }
            else
            {
                SendMessage("DisableDamageCollider");
                SendMessage("SetBoolToFalse");
            }
        }
    }

    /// <summary>
    /// Le vol d'un corps lancé ou poussé (boule de feu, souffle, boule du joueur, flèche, saut du blop, charge d'un boss) :
    /// la dynamique que le stand-in n'a pas, selon les contraintes du corps, jusqu'au sol où il s'arrête
    /// </summary>
    public class Flight : MonoBehaviour
    {
        // Un agent de navigation en marche mène le corps à sa place
        private void FixedUpdate()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (body != null && !body.isKinematic && (agent == null || !agent.enabled || agent.isStopped))
            {
                body.velocity = Move(transform, body.velocity, body.useGravity, body.constraints);
            }
        }

        // Un pas de chute libre ; le sol des scènes est à hauteur 0 ; renvoie la nouvelle vitesse
        public static Vector3 Move(Transform _body, Vector3 _velocity, bool _gravity, RigidbodyConstraints _constraints = RigidbodyConstraints.None)
        {
            if (_gravity && (_body.position.y > 0f || _velocity.y > 0f))
            {
                _velocity += Physics.gravity * Time.fixedDeltaTime;
            }
            Vector3 step = _velocity * Time.fixedDeltaTime;
            step.x = (_constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : step.x;
            step.y = (_constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : step.y;
            step.z = (_constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : step.z;
            Vector3 position = _body.position + step;
            if (position.y < 0f)
            {
                position.y = 0f;
                _velocity = Vector3.zero;
            }
            _body.position = position;
            return _velocity;
        }
    }

    /// <summary>
    /// L'animation d'un rocher qui s'effondre : à sa fin, l'événement Destroy le retire
    /// </summary>
    public class DestroyAnimation : MonoBehaviour
    {
        private bool m_played;

        private void LateUpdate()
        {
            if (!m_played && GetComponent<Animator>().GetBool("destroyed"))
            {
                m_played = true;
                StartCoroutine(Collapse());
            }
        }

        private IEnumerator Collapse()
        {
            yield return new WaitForSeconds(1f);
            SendMessage("Destroy");
        }
    }

    /// <summary>
    /// L'animation du changement de compétence du HUD : elle échange les icônes (Swap) puis rend la main (EndOfAnim)
    /// </summary>
    public class SkillSwapAnimation : MonoBehaviour
    {
        private void LateUpdate()
        {
            if (Animations.Consume(GetComponent<Animator>(), "Swap"))
            {
                GetComponent<UISkillSwap>().Swap();
                GetComponent<UISkillSwap>().EndOfAnim();
            }
        }
    }
}
