using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Les ennemis comme leurs prefabs les décrivent : données, IA, vue, barre de vie, nom et arme
    /// </summary>
    public static partial class Scenes
    {
        // Le corps commun : EnemyData avant le script de l'ennemi, qui ajoute StateController et NavMeshAgent
        private static GameObject EnemyBody<T>(string _name, Vector3 _position, ScriptableEnnemy _data, List<Vector3> _wayPoints, float _sight,
            params Item[] _drops) where T : Enemy
        {
            GameObject enemy = Obj(_name, null, _position, typeof(Animator));
            Add<EnemyData>(enemy, ("data", _data));
            T script = enemy.AddComponent<T>();
            StateController controller = enemy.GetComponent<StateController>();
            controller.currentState = s_assets.Patrol;
            controller.wayPointList = _wayPoints;
            Add<Inventory>(enemy, ("m_items", new List<Item>(_drops)), ("m_WeightMax", 100f));
            CapsuleCollider body = enemy.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0f, 1f, 0f);

            GameObject mesh = Obj("Body", enemy.transform, typeof(MeshRenderer));
            GameObject sight = Obj("Sight", enemy.transform);
            sight.layer = LayerMask.NameToLayer("Ignore Raycast");
            sight.transform.localPosition = new Vector3(0f, 1f, 0f);
            SphereCollider zone = sight.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = _sight;
            sight.AddComponent<ennemySightOfView>();

            GameObject healthUI = Obj("HealthUI", enemy.transform);
            GameObject canvas = Obj("Canvas", healthUI.transform, typeof(RectTransform), typeof(Canvas));
            Picture("Fill", Panel("HealthBar", canvas.transform));
            Picture("LockFeedback", canvas.transform);
            Add<EnnemyHealthUI>(healthUI, ("mesh", mesh), ("UpFollowDist", 2.5f));
            GameObject nameUI = Obj("Name", enemy.transform, typeof(TextMesh));
            nameUI.AddComponent<EnnemyNameUI>();
            return enemy;
        }

        // L'arme tenue devant le corps, hors de son collider
        private static AttackerControler EnemyWeapon(GameObject _enemy, string _name, AttackerControler.DAMAGE_TYPE _type)
        {
            GameObject weapon = Obj(_name, _enemy.transform, typeof(MeshRenderer));
            weapon.transform.localPosition = new Vector3(0f, 1f, 1.3f);
            Box(weapon, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
            return Add<AttackerControler>(weapon, ("checkTrigger", true), ("damageType", _type));
        }

        private static Fighter Fighter(string _name, Vector3 _position, List<Vector3> _wayPoints, params Item[] _drops)
        {
            GameObject enemy = EnemyBody<Fighter>(_name, _position, s_assets.Fighter, _wayPoints, 12f, _drops);
            GameObject weapon = EnemyWeapon(enemy, "Weapon", AttackerControler.DAMAGE_TYPE.NORMAL).gameObject;
            enemy.AddComponent<EnemyAnimations>();
            GameObject broken = Obj("Broken", enemy.transform);
            GameObject piece = Obj("Piece", broken.transform, typeof(MeshRenderer), typeof(Rigidbody));
            broken.SetActive(false);
            GameObject droppedWeapon = Obj("DroppedWeapon", enemy.transform, typeof(MeshRenderer), typeof(MeshCollider));
            droppedWeapon.GetComponent<MeshCollider>().enabled = false;
            droppedWeapon.SetActive(false);
            GameObject ball = Obj("Ball", enemy.transform, typeof(MeshRenderer));
            GameObject droppedBall = Obj("DroppedBall", enemy.transform, typeof(MeshRenderer));
            droppedBall.SetActive(false);
            GameObject stun = Obj("StunFeedBack", enemy.transform);
            stun.SetActive(false);
            Fighter fighter = enemy.GetComponent<Fighter>();
            Set(fighter, ("Desactivate", enemy.transform.Find("Body").gameObject), ("Activate", broken), ("Rb_Activation", new[] { piece }),
                ("WeaponToDestroy", weapon), ("Weapon", droppedWeapon), ("BallToDestroy", ball), ("Ball", droppedBall), ("stunFeedBack", stun),
                ("FadingWithColor", Shader.Find("FadingWithColor")), ("FadeTexture", new Texture()));
            return fighter;
        }

        // Le boss de terre, dans la pyramide ("bossEarth" : le portail le cherche par ce nom)
        private static EarthBoss EarthBoss(Vector3 _position, List<Vector3> _wayPoints)
        {
            GameObject boss = EnemyBody<EarthBoss>("bossEarth", _position, s_assets.EarthBoss, _wayPoints, 30f);
            boss.AddComponent<Rigidbody>();
            boss.AddComponent<AudioSource>();
            EnemyWeapon(boss, "Charge", AttackerControler.DAMAGE_TYPE.NORMAL);
            GameObject mouth = Obj("JointMouth", boss.transform);
            ParticleSystem particle = Obj("Eboulement", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            EarthBoss script = boss.GetComponent<EarthBoss>();
            Set(script, ("matBoss", new Material(Shader.Find("EarthBoss"))), ("BossAnim", boss.GetComponent<Animator>()),
                ("JointMouth", mouth.transform), ("particle", particle), ("eyesNeutral", Color.white), ("eyesAggro", Color.red),
                ("eyesCharge", Color.yellow));
            return script;
        }
    }
}
