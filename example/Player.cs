/*
 * Builds the player, the camera rig, each scene's main camera and the skill set in code. Player
 * creates its children in a fixed order and then adds PlayerManager. It then tunes the components
 * that appear with PlayerManager and adds the inventory, interaction, collider, animation driver
 * and jump skills. Skills turns the breath, fireball and ball objects into prefabs with
 * EngineHost.MakePrefab and gives them to the skill components. MainCamera and Skills look up
 * YouAreDead and MainUI by name, so those UI objects must already exist and be active.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Le joueur, sa caméra et ses compétences comme leurs prefabs les décrivent
    /// </summary>
    public static partial class Scenes
    {
        private static void Player(Image _moneyImage)
        {
            // The player starts at (0, 0, -20), the same point where CameraRig places the rig.
            GameObject player = Obj("Player", null, new Vector3(0f, 0f, -20f));
            player.tag = "Player";
            player.layer = LayerMask.NameToLayer("Player");

            // L'ordre des enfants est celui que les scripts lisent (GetChild(8) : les sons)
            Transform fixedPoint = Obj("Fixed Point", player.transform).transform;
            fixedPoint.localPosition = new Vector3(0f, 1.6f, 0f);
            Obj("Center", player.transform).transform.localPosition = new Vector3(0f, 1f, 0f);
            GameObject trails = Obj("Trails", player.transform);
            trails.SetActive(false);
            GameObject chargedTrails = Obj("ChargedTrails", player.transform);
            chargedTrails.SetActive(false);

            GameObject sword = Obj("Sword", player.transform, typeof(MeshFilter), typeof(MeshRenderer));
            sword.transform.localPosition = new Vector3(0.4f, 1f, 1f);
            Box(sword, Vector3.zero, new Vector3(0.3f, 0.3f, 1.5f), true);
            AttackerControler attacker = Add<AttackerControler>(sword, ("checkTrigger", true));
            GameObject shield = Obj("Shield", player.transform, typeof(MeshFilter), typeof(MeshRenderer));
            shield.transform.localPosition = new Vector3(-0.5f, 1f, 0.8f);
            Box(shield, Vector3.zero, new Vector3(1f, 1.5f, 0.3f), true);
            ProtectorControler protector = Add<ProtectorControler>(shield, ("protectedGameObject", player));
            GameObject kick = Obj("Kick", player.transform);
            kick.transform.localPosition = new Vector3(0f, 0.5f, 0.8f);
            Box(kick, Vector3.zero, new Vector3(0.5f, 0.5f, 1f), true);
            // The kick deals 5 damage of STUN type. Animations.Kick turns its collider on and off.
            AttackerControler kicker = Add<AttackerControler>(kick, ("checkTrigger", true), ("damage", 5), ("damageType", AttackerControler.DAMAGE_TYPE.STUN));
            Obj("Body", player.transform);
            // Counting Fixed Point as 0, Sounds is the child at index 8. Inserting any child above
            // it shifts that index.
            GameObject sounds = Obj("Sounds", player.transform);
            // Six AudioSource children are created in this order under Sounds.
            foreach (string sound in new[] { "StepSound", "HitSound", "LockSound", "JumpSound", "FallSound", "DashSound" })
            {
                Obj(sound, sounds.transform, typeof(AudioSource));
            }

            // PlayerManager ajoute ses composants requis, qui s'éveillent avant lui
            Add<PlayerManager>(player, ("Trails", trails), ("ChargedTrails", chargedTrails));
            // These GetComponent calls come after Add<PlayerManager> because the components appear
            // only once PlayerManager is added; called earlier, Set would get null. Each mask is
            // cast to LayerMask because GetMask returns an int.
            Set(player.GetComponent<PlayerMoveControler>(), ("jumpForce", 6f), ("jumpAddingForceFactor", 0.5f), ("jumpAddingForceDuration", 0.3f),
                ("jumpingDuration", 0.5f), ("airForce", 4f), ("fallingGravityScale", 2f), ("groundCheckRadius", 0.3f),
                ("onJumpGroundCheckRadius", 0.4f), ("dashCouldown", 1f), ("groundCheckShift", Vector3.zero),
                ("onJumpGroundCheckShift", new Vector3(0f, -0.2f, 0f)), ("groundLayers", (LayerMask)LayerMask.GetMask("Ground")));
            // The equipped weapon and shield are the WeaponObject and ShieldObject assets of
            // Khopesh and Aegis. If Get returns null for either name, reading .equipement throws.
            Set(player.GetComponent<PlayerFightControler>(), ("weapon", s_assets.Get("Khopesh").equipement), ("shield", s_assets.Get("Aegis").equipement),
                ("weaponObject", sword), ("shieldObject", shield), ("attackerControler", attacker), ("protectorControler", protector),
                ("kickControler", kicker));
            // The mask is every layer except Player, IgnoreCamera and Ignore Raycast, so the
            // enemies' sight spheres are left out.
            Set(player.GetComponent<EnemyLocker>(), ("enemyCheckMask", (LayerMask)~LayerMask.GetMask("Player", "IgnoreCamera", "Ignore Raycast")),
                ("maxLockDistance", 25f), ("worldDistanceFitnessWeight", 1f), ("screenAngleFitnessWeight", 1f), ("screenDistanceFitnessWeight", 1f));
            Set(player.GetComponent<PlayerInfo>(), ("maxHealth", 100), ("maxStamina", 100), ("maxMana", 50), ("invincibleDuration", 1f));

            // The starting bag holds one Khopesh, one Aegis and two potions, with 20 money shown
            // through _moneyImage.
            Add<Inventory>(player, ("m_items", new List<Item>
            {
                new Item(s_assets.Get("Khopesh"), 1), new Item(s_assets.Get("Aegis"), 1), new Item(s_assets.Get("Potion"), 2),
            }), ("m_WeightMax", 50f), ("m_money", 20f), ("m_imageMoney", _moneyImage));
            Add<PlayerInteraction>(player, ("mask", (LayerMask)LayerMask.GetMask("Interactable")), ("offset", new Vector2(1.5f, -1f)));
            // The capsule has centre 1 and height 2, so it spans y 0 to 2 from the player's feet.
            CapsuleCollider body = player.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            body.height = 2f;
            // Animations drives movement through PlayerManager.Instance.Rigidbody and Flight.Move
            // with gravity on, so the player is held at floor height 0.
            player.AddComponent<Animations>();
            Add<MegaJump>(player, ("sprite", new Sprite { name = "MegaJump" }), ("jumpSpeed", 8f));
            Add<SkillMegaJump>(player, ("jumpSpeed", 8f));
        }

        private static void CameraRig()
        {
            GameObject rig = Obj("CameraRig", null, new Vector3(0f, 0f, -20f), typeof(Animator));
            GameObject mixing = Obj("Mixing Camera", rig.transform, typeof(CinemachineMixingCamera), typeof(CinemachineCollider));
            // Both virtual cameras start 3 above and 6 behind the player's spawn point.
            Obj("Camera FreeLook", mixing.transform, new Vector3(0f, 3f, -26f), typeof(CinemachineFreeLook));
            Obj("Camera LockedLook", mixing.transform, new Vector3(0f, 3f, -26f), typeof(CinemachineVirtualCamera));
            // The target group starts with two empty target slots.
            Add<CinemachineTargetGroup>(Obj("Target Group", rig.transform), ("m_Targets", new CinemachineTargetGroup.Target[2]));
            Obj("Lock Target", rig.transform);
            Add<PlayerCameraControler>(rig, ("lockLerpDuration", 0.3f), ("defaultTargetIndex", 0), ("defaultYAxisValue", 0.5f));
        }

        // La caméra de chaque scène, avec le rendu de la mort (DeadRenderer) ; hors du rig que Block désactive
        private static GameObject MainCamera(Vector3 _position)
        {
            GameObject camera = Obj("Main Camera", null, _position, typeof(Camera));
            // The MainCamera tag is what Camera.main looks up.
            camera.tag = "MainCamera";
            // GameObject.Find only returns active objects. If no active YouAreDead exists, the
            // GetComponent call on null throws.
            Add<DeadRenderer>(camera, ("deathCamera", camera), ("FXMaterial", new Material(Shader.Find("FX/Death"))),
                ("Displayed_UI", GameObject.Find("YouAreDead").GetComponent<CanvasGroup>()));
            return camera;
        }

        private static void Skills()
        {
            GameObject skills = Obj("SkillManager", null, typeof(LineRenderer));
            Obj("BreathSound", skills.transform, typeof(AudioSource));

            // Rigidbody gravity is on by default, so Flight drops the fireball in an arc until it
            // reaches y 0.
            GameObject fireball = Obj("FireBall", null, typeof(Rigidbody), typeof(FireBall), typeof(Flight));
            fireball.tag = "FireBall";
            fireball.AddComponent<SphereCollider>().radius = 0.3f;
            GameObject breath = Obj("AreaBreath", null, typeof(Flight));
            // With gravity off, Flight carries the breath in a straight line at whatever velocity
            // it is given.
            breath.AddComponent<Rigidbody>().useGravity = false;
            BoxCollider area = breath.AddComponent<BoxCollider>();
            area.isTrigger = true;
            // The 3 × 2 × 2 trigger box is centred 1 ahead, so it covers 0 to 2 metres in front of
            // the breath's origin.
            area.center = new Vector3(0f, 0f, 1f);
            area.size = new Vector3(3f, 2f, 2f);
            Add<ExplosiveBreathTrigger>(breath, ("force", 10f), ("lifeDuration", 0.5f));
            // Le souffle frappe aussi ce qu'il traverse : ses coups spéciaux brisent rochers, murs fêlés et torches
            Add<AttackerControler>(breath, ("checkTrigger", true), ("ignoreProtector", true), ("damageType", AttackerControler.DAMAGE_TYPE.SPECIAL));
            GameObject particles = Obj("AreaBreathParticles", null, typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy));
            particles.GetComponent<ParticleSystem>().main.loop = false;
            particles.GetComponent<ParticleSystem>().main.duration = 1f;
            GameObject ball = Obj("BallPlayer", null, typeof(Rigidbody), typeof(Flight));
            ball.AddComponent<SphereCollider>().radius = 1f;
            Add<BallSkillControler>(ball, ("speed", 1f), ("jumpSpeed", 1f), ("jumpForce", 300f), ("airControl", 0.5f), ("groundCheckRadius", 0.3f),
                ("MaxSpeed", 20f), ("rayonCercleAppro", 1f), ("groundLayers", (LayerMask)LayerMask.GetMask("Ground")));

            // Les ISkill dans l'ordre que lit UISkillSwap : le souffle (0), la boule de feu (1), puis la boule et les jumelles ;
            // le SkillManager après elles, pour qu'une compétence lancée sur un appui ne lise cet appui qu'à la frame suivante
            Add<SkillExplosiveBreath>(skills, ("sprite", new Sprite { name = "Breath" }), ("AreaBreathPrefab", EngineHost.MakePrefab(breath)),
                ("AreaBreathParticles", EngineHost.MakePrefab(particles)));
            Add<SkillFireball>(skills, ("sprite", new Sprite { name = "Fireball" }), ("FireBallPrefab", EngineHost.MakePrefab(fireball)));
            Add<SkillBall>(skills, ("sprite", new Sprite { name = "Ball" }), ("BallPlayer", EngineHost.MakePrefab(ball)));
            GameObject firstPerson = Obj("Camera FirstPerson", skills.transform, typeof(CinemachineVirtualCamera), typeof(CinemachinePOV));
            firstPerson.SetActive(false);
            // BinocularFilter is put under MainUI, which GameObject.Find must find active, and it
            // starts hidden.
            GameObject filter = Picture("BinocularFilter", GameObject.Find("MainUI").transform).gameObject;
            filter.SetActive(false);
            Add<SkillBinocular>(skills, ("sprite", new Sprite { name = "Binocular" }), ("firstPersonCamera", firstPerson.GetComponent<CinemachineVirtualCamera>()),
                ("BinocularFilter", filter));
            // SkillManager is added after the four ISkill components.
            Add<SkillManager>(skills);
        }
    }
}
