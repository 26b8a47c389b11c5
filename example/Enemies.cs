/*
 * Assembles enemy GameObjects in code for the scene builders. EnemyBody is the base for every
 * enemy: a root with an Animator, its data, an AI controller starting in Patrol, a drop inventory,
 * a collider, a sight trigger, a health bar and a name label. Soldier adds the breakable body and
 * hidden drop children used by Fighter and Archer. Blop, Still, Boss and EarthBoss add their own
 * parts on top of EnemyBody. Order matters throughout: lookups by child name or component only
 * work once those children and components exist, and Set fills fields by name with objects built
 * beforehand.
 */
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
            // The Animator is on the root from the start. EnemyAnimations reads it in Awake, and
            // EarthBoss receives it as BossAnim.
            GameObject enemy = Obj(_name, null, _position, typeof(Animator));
            Add<EnemyData>(enemy, ("data", _data));
            T script = enemy.AddComponent<T>();
            // This GetComponent depends on the AddComponent<T> just above, because the
            // StateController is not added anywhere in this method.
            StateController controller = enemy.GetComponent<StateController>();
            // Every enemy starts in the shared Patrol state asset. The waypoint list is stored as
            // given, which is empty for Blop, Still and Boss.
            controller.currentState = s_assets.Patrol;
            controller.wayPointList = _wayPoints;
            // The drops are copied into a new list as the enemy's inventory, with a weight cap of
            // 100.
            Add<Inventory>(enemy, ("m_items", new List<Item>(_drops)), ("m_WeightMax", 100f));
            // A Blop gets a SphereCollider, which Blop then recentres. Other enemies get a capsule
            // raised by 1; with Unity's default height of 2, it spans y 0 to 2 above the root.
            if (typeof(T) == typeof(Blop))
            {
                enemy.AddComponent<SphereCollider>();
            }
            else
            {
                enemy.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            }

            // Body is the first child made here. Soldier and Blop later find it by name, and
            // EnnemyHealthUI receives it as mesh.
            GameObject mesh = Obj("Body", enemy.transform, typeof(MeshRenderer));
            GameObject sight = Obj("Sight", enemy.transform);
            // The sight sphere is on Ignore Raycast, a layer the player's EnemyLocker
            // enemyCheckMask leaves out.
            sight.layer = LayerMask.NameToLayer("Ignore Raycast");
            sight.transform.localPosition = new Vector3(0f, 1f, 0f);
            SphereCollider zone = sight.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            // The radius comes from the caller: 20 for Archer and Boss, 30 for EarthBoss, and 12
            // for every other enemy.
            zone.radius = _sight;
            sight.AddComponent<ennemySightOfView>();

            GameObject healthUI = Obj("HealthUI", enemy.transform);
            GameObject canvas = Obj("Canvas", healthUI.transform, typeof(RectTransform), typeof(Canvas));
            // Fill is nested inside the HealthBar panel, while LockFeedback sits beside the bar
            // directly on the canvas.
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
            // The box sits 1 up and 1.3 ahead. A 0.6 box spans 1.0 to 1.6 forward, so it starts
            // 0.5 beyond the default 0.5 capsule radius.
            GameObject weapon = Obj(_name, _enemy.transform, typeof(MeshRenderer));
            weapon.transform.localPosition = new Vector3(0f, 1f, 1.3f);
            Box(weapon, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
            return Add<AttackerControler>(weapon, ("checkTrigger", true), ("damageType", _type));
        }

        // La zone de dégâts d'un boss qui charge : tout son corps
        private static AttackerControler ChargeZone(GameObject _boss)
        {
            // Reuses EnemyWeapon, then moves the box back to the body centre and resizes it. At
            // 2.5 × 2 × 2.5, it reaches 1.25 to each side and encloses the capsule.
            AttackerControler charge = EnemyWeapon(_boss, "Charge", AttackerControler.DAMAGE_TYPE.NORMAL);
            charge.transform.localPosition = new Vector3(0f, 1f, 0f);
            ((BoxCollider)charge.Collider).size = new Vector3(2.5f, 2f, 2.5f);
            return charge;
        }

        private static Fighter Fighter(string _name, Vector3 _position, ScriptableEnnemy _data, List<Vector3> _wayPoints, params Item[] _drops)
        {
            // The data sheet is passed through, so this builder works with any ScriptableEnnemy.
            GameObject enemy = Soldier<Fighter>(_name, _position, _data, _wayPoints, _drops);
            // The held weapon goes into WeaponToDestroy. Soldier has already put the hidden
            // DroppedWeapon copy into Weapon.
            Set(enemy.GetComponent<Fighter>(), "WeaponToDestroy", EnemyWeapon(enemy, "Weapon", AttackerControler.DAMAGE_TYPE.NORMAL).gameObject);
            return enemy.GetComponent<Fighter>();
        }

        // L'archer tire ses flèches depuis ArrowStartPos, devant son corps ; son arc lâché est un mesh animé
        private static Archer Archer(string _name, Vector3 _position, List<Vector3> _wayPoints)
        {
            // Passing s_assets.Archer makes Soldier give this enemy a sight radius of 20.
            GameObject enemy = Soldier<Archer>(_name, _position, s_assets.Archer, _wayPoints);
            GameObject bow = Obj("Bow", enemy.transform, typeof(MeshRenderer));
            // Transform.Find also finds inactive children, so it reaches the disabled
            // DroppedWeapon. That child exists only because Soldier ran first.
            Obj("Mesh", enemy.transform.Find("DroppedWeapon"), typeof(SkinnedMeshRenderer));
            Obj("ThrowSound", enemy.transform, typeof(AudioSource));
            Transform start = Obj("ArrowStartPos", enemy.transform).transform;
            start.localPosition = new Vector3(0f, 1.5f, 1.2f);
            // The arrow is built at the scene root and then made a prefab. Flight moves a copy
            // only while its Rigidbody is non-kinematic and no running NavMeshAgent is present.
            GameObject arrow = Obj("Arrow", null, typeof(Rigidbody), typeof(Flight));
            Box(arrow, Vector3.zero, new Vector3(0.1f, 0.1f, 0.8f), true);
            Set(enemy.GetComponent<Archer>(), ("WeaponToDestroy", bow), ("arrow", EngineHost.MakePrefab(arrow)), ("ArrowStartPos", start));
            return enemy.GetComponent<Archer>();
        }

        // Le corps des soldats : il se brise à la mort, lâche son arme et sa boule, et montre quand il est étourdi
        private static GameObject Soldier<T>(string _name, Vector3 _position, ScriptableEnnemy _data, List<Vector3> _wayPoints, params Item[] _drops)
            where T : Enemy
        {
            // Sight radius is 20 when given the archer data and 12 for anything else.
            GameObject enemy = EnemyBody<T>(_name, _position, _data, _wayPoints, _data == s_assets.Archer ? 20f : 12f, _drops);
            // On a soldier, EnemyAnimations finds no BlopCollider, so it only runs the attack
            // trigger sequence.
            enemy.AddComponent<EnemyAnimations>();
            GameObject broken = Obj("Broken", enemy.transform);
            GameObject piece = Obj("Piece", broken.transform, typeof(MeshRenderer), typeof(Rigidbody), typeof(DyingFade));
            // The broken shell, dropped weapon, dropped ball and stun feedback start inactive. The
            // visible Body and Ball stay active.
            broken.SetActive(false);
            GameObject droppedWeapon = Obj("DroppedWeapon", enemy.transform, typeof(MeshRenderer), typeof(MeshCollider));
            droppedWeapon.GetComponent<MeshCollider>().enabled = false;
            droppedWeapon.SetActive(false);
            GameObject ball = Obj("Ball", enemy.transform, typeof(MeshRenderer));
            GameObject droppedBall = Obj("DroppedBall", enemy.transform, typeof(MeshRenderer));
            droppedBall.SetActive(false);
            GameObject stun = Obj("StunFeedBack", enemy.transform);
            stun.SetActive(false);
            // Fields are filled by name with the children built above. Rb_Activation is a
            // one-element array holding the single Piece.
            Set(enemy.GetComponent<T>(), ("Desactivate", enemy.transform.Find("Body").gameObject), ("Activate", broken), ("Rb_Activation", new[] { piece }),
                ("Weapon", droppedWeapon), ("BallToDestroy", ball), ("Ball", droppedBall), ("stunFeedBack", stun),
                ("FadingWithColor", Shader.Find("FadingWithColor")), ("FadeTexture", new Texture2D(1, 1)));
            return enemy;
        }

        // Le blop bondit sur le joueur : son corps rond, sa zone d'attaque (BlopCollider) et le shader qui l'écrase
        private static Blop Blop(string _name, Vector3 _position)
        {
            GameObject enemy = EnemyBody<Blop>(_name, _position, s_assets.Blop, new List<Vector3>(), 12f);
            // With the default 0.5 radius, a centre at 0.5 puts the sphere's bottom at y 0, the
            // floor height Flight clamps to.
            enemy.GetComponent<SphereCollider>().center = new Vector3(0f, 0.5f, 0f);
            // Starting kinematic, Flight leaves the body alone and EnemyAnimations keeps
            // BlopCollider off. When isKinematic turns false, Flight applies gravity and
            // EnemyAnimations enables the zone, then disables it again once the body is kinematic.
            enemy.AddComponent<Rigidbody>().isKinematic = true;
            enemy.AddComponent<Flight>();
            enemy.AddComponent<AudioSource>();
            GameObject zone = Obj("AttackZone", enemy.transform, typeof(BlopCollider));
            zone.AddComponent<SphereCollider>().isTrigger = true;
            Add<AttackerControler>(zone, ("checkTrigger", true));
            // Added after AttackZone because its Awake caches
            // GetComponentInChildren<BlopCollider>. If it were added first on an active object,
            // that cache would stay null and the zone would never toggle.
            enemy.AddComponent<EnemyAnimations>();
            GameObject stun = Obj("StunFeedBack", enemy.transform);
            stun.SetActive(false);
            // SquishyShaderParsing is added to the Body child, not to the root.
            Set(enemy.GetComponent<Blop>(), ("parser", enemy.transform.Find("Body").gameObject.AddComponent<SquishyShaderParsing>()), ("stunFeedBack", stun));
            return enemy.GetComponent<Blop>();
        }

        // Les ennemis sans arme : le gardien de pierre, l'épouvantail d'entraînement et la tour qui suit le joueur des yeux
        private static T Still<T>(string _name, Vector3 _position, ScriptableEnnemy _data) where T : Enemy
        {
            // These enemies get no weapon, no waypoints, sight 12 and a MeshRenderer on the root
            // itself.
            GameObject enemy = EnemyBody<T>(_name, _position, _data, new List<Vector3>(), 12f);
            enemy.AddComponent<MeshRenderer>();
            return enemy.GetComponent<T>();
        }

        // Le boss de la salle : il charge le joueur (sa zone de charge, sa ligne de vue) et remet son attaque à zéro en fin d'animation
        private static Boss Boss(string _name, Vector3 _position)
        {
            GameObject enemy = EnemyBody<Boss>(_name, _position, s_assets.Boss, new List<Vector3>(), 20f);
            enemy.transform.Find("Sight").name = "LineOfSight";
            // A Rigidbody with default gravity plus Flight lets the boss fall to y 0 and stop
            // there whenever it is not kinematic and no agent is driving it.
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Flight>();
            enemy.AddComponent<EnemyStateToDefault>();
            enemy.AddComponent<EnemyAnimations>();
            // Only the AttackerControler component is disabled; the Charge object and its collider
            // stay active.
            ChargeZone(enemy).enabled = false;
            return enemy.GetComponent<Boss>();
        }

        // Le boss de terre, dans la pyramide ("bossEarth" : le portail le cherche par ce nom)
        private static EarthBoss EarthBoss(Vector3 _position, List<Vector3> _wayPoints)
        {
            // Sight radius 30 is the largest of any enemy.
            GameObject boss = EnemyBody<EarthBoss>("bossEarth", _position, s_assets.EarthBoss, _wayPoints, 30f);
            boss.AddComponent<Rigidbody>();
            boss.AddComponent<Flight>();
            boss.AddComponent<AudioSource>();
            ChargeZone(boss).enabled = false;
            GameObject mouth = Obj("JointMouth", boss.transform);
            // The particle system is created at the scene root, not under the boss.
            ParticleSystem particle = Obj("Eboulement", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            EarthBoss script = boss.GetComponent<EarthBoss>();
            Set(script, ("matBoss", new Material(Shader.Find("EarthBoss"))), ("BossAnim", boss.GetComponent<Animator>()),
                ("JointMouth", mouth.transform), ("particle", particle), ("eyesNeutral", Color.white), ("eyesAggro", Color.red),
                ("eyesCharge", Color.yellow));
            return script;
        }
    }
}
