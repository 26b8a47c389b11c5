/*
 * Builds the temple scene in code: a camera, the ground and a way to the village, then keys and
 * doors, the lever, chain, dome, rock, pillar, rope and fire puzzles, and a set of inactive
 * virtual cameras handed to a feedback manager, before Traps adds the traps and moving parts.
 * Objects made early are kept in locals and passed to later components, so the order of the
 * sections matters: the warden, the chain, the coupole trigger and the camera key must exist
 * before the manager that receives them. Torch and Pieces are small builders reused for the
 * torches and for the frozen pieces of breakable objects.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Le temple : les portes et leurs clés, les énigmes (leviers, chaîne, coupole, torches, rochers, corde, piliers),
    /// les pièges et les pièces mobiles, et le gestionnaire des plans de caméra qui suit leur résolution
    /// </summary>
    public static partial class Scenes
    {
        private static void Temple()
        {
            MainCamera(new Vector3(0f, 3f, -46f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 300f));
            Way("ToVillage", new Vector3(-60f, 2f, -40f), "Village");

            // Les clés et les portes
            GiveKey cameraKey = Interactable("KeyCam", new Vector3(-10f, 0f, -30f)).AddComponent<GiveKey>();
            // This GiveKey is flagged as the camera key and is handed to Camera_FeedBack_Manager
            // as Key at the end of Temple, so it must stay the object created on the line above.
            cameraKey.ifCameraKey = true;
            Add<GiveKeyBoss>(Interactable("KeyBossFoot", new Vector3(-14f, 0f, -30f)), ("Key", "KeyBoss_Foot"), ("nbFragment", 1), ("haveToSave", true));
            // The head fragment uses KeyInteWithoutDestroy, whose key field is named Keyname
            // rather than Key, and unlike the foot and body fragments it gets no haveToSave pair;
            // each fragment counts as one.
            Add<KeyInteWithoutDestroy>(Interactable("KeyBossHead", new Vector3(-18f, 0f, -30f)), ("Keyname", "KeyBoss_Head"), ("nbFragment", 1));
            GameObject bossDoor = Obj("BossDoor", null, new Vector3(10f, 0f, -30f), typeof(Animator));
            GameObject bossLock = Interactable("BossLock", new Vector3(10f, 0f, -30f), typeof(Animator));
            // The lock sits at the door's own position and becomes its child, so the lock and its
            // Unlocked, Left, Right and sound children move with the door.
            bossLock.transform.SetParent(bossDoor.transform);
            // Unlocked starts hidden; the other children stay active.
            Obj("Unlocked", bossLock.transform).SetActive(false);
            Obj("Left", bossLock.transform);
            Obj("Right", bossLock.transform);
            Obj("OpenSound", bossLock.transform, typeof(AudioSource));
            Obj("LockSound", bossLock.transform, typeof(AudioSource));
            // DoorWithBossKey is added only once every child of the lock is in place.
            bossLock.AddComponent<DoorWithBossKey>();

            // The warden's point list holds only its own spawn point. This one Fighter is the
            // monster the MonsterDoor waits on, the boss of the gate and the Boss given to the
            // camera feedback manager, so removing it touches all three.
            Fighter warden = Fighter("Warden", new Vector3(20f, 0f, -14f), s_assets.Fighter, new List<Vector3> { new Vector3(20f, 0f, -14f) });
            GameObject monsterDoor = Obj("MonsterDoor", null, new Vector3(26f, 0f, -14f), typeof(Animator));
            Obj("Sound", monsterDoor.transform, typeof(AudioSource));
            Add<DoorWithMonster>(monsterDoor, ("monsters", new List<GameObject> { warden.gameObject }));
            GameObject gate = Obj("BossGate", null, new Vector3(20f, 0f, -22f), typeof(Animator));
            Obj("Sound", gate.transform, typeof(AudioSource));
            Box(gate, new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 2f), true);
            Add<DoorBossWithTrigger>(gate, ("boss", warden.gameObject));
            GameObject triggerDoor = Obj("TriggerDoor", null, new Vector3(0f, 0f, -14f), typeof(Animator));
            GameObject doorZone = Obj("DoorZone", triggerDoor.transform, typeof(DoorWithTrigger));
            Box(doorZone, new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 4f), true);

            GameObject torchA = Torch("TorchA", new Vector3(-6f, 0f, -20f), true);
            GameObject torchB = Torch("TorchB", new Vector3(-10f, 0f, -20f), true);
            Add<DoorWithTorche>(Obj("TorchDoor", null, new Vector3(-8f, 0f, -16f), typeof(Animator)), ("Torches", new List<GameObject> { torchA, torchB }));
            // TorchC is built unlit, unlike A and B; it is the only torch of the FireDoor, the one
            // door flagged isFireDoor, while the TorchDoor lists the two lit torches.
            GameObject torchC = Torch("TorchC", new Vector3(-16f, 0f, -20f), false);
            DoorWithTorche fireDoor = Add<DoorWithTorche>(Obj("FireDoor", null, new Vector3(-16f, 0f, -16f), typeof(Animator)),
                ("Torches", new List<GameObject> { torchC }));
            fireDoor.isFireDoor = true;

            // L'énigme des leviers (1, 2 et 5 levés) : elle garde la part du corps de la clé du boss
            GameObject enigma = Obj("Enigma", null, new Vector3(-30f, 0f, 0f));
            Obj("RewardSound", enigma.transform, typeof(AudioSource));
            // Pairs are gathered in a fixed order, levier1 to levier5 and then go for the body
            // fragment, and EnigmaLever receives them all in one Add call, so the body must exist
            // before that call.
            List<(string, object)> levers = new List<(string, object)>();
            for (int i = 1; i <= 5; i++)
            {
                // Levers stand in a row at x = -30, one every four units: i = 1 gives z = 4 and i
                // = 5 gives z = 20.
                GameObject lever = Interactable("Lever" + i, new Vector3(-30f, 0f, i * 4f), typeof(Animator), typeof(LeverForEnigma));
                lever.transform.SetParent(enigma.transform);
                levers.Add(("levier" + i, lever));
            }
            GameObject body = Interactable("KeyBossBody", new Vector3(-26f, 0f, 0f));
            // The body fragment is a child of the enigma next to its levers, and like the foot it
            // is given haveToSave.
            body.transform.SetParent(enigma.transform);
            Add<GiveKeyBoss>(body, ("Key", "KeyBoss_Body"), ("nbFragment", 1), ("haveToSave", true));
            levers.Add(("go", body));
            Add<EnigmaLever>(enigma, levers.ToArray());

            // La chaîne à tirer qui ouvre sa porte, la chaîne qui revient seule, la coupole où rouler la statue
            GameObject chainDoor = Obj("ChainDoor", null, new Vector3(30f, 0f, 10f), typeof(Animator));
            GameObject chain = Interactable("Chain", new Vector3(20f, 0f, 0f));
            foreach (string sound in new[] { "DoorSound", "ChainSound", "TimeSound" })
            {
                Obj(sound, chain.transform, typeof(AudioSource));
            }
            // The chain door's Animator is shared: SinkChain, SinkChainDyn and the camera feedback
            // manager, as Door4to5, all receive the same one. Pull and return times are both 5
            // seconds; the pair name forwadPos is kept as spelled.
            Add<SinkChain>(chain, ("Door", chainDoor.GetComponent<Animator>()), ("forwadPos", Vector3.forward), ("offset_Chain", 1.5f),
                ("endZPosition", -25f), ("pullTime", 5f), ("backTime", 5f));
            GameObject chainEnd = Obj("ChainEnd", null, new Vector3(26f, 2f, 0f));
            // The dynamic chain gets a Rigidbody and the ChainEnd object built just above it.
            Add<SinkChainDyn>(Interactable("ChainDyn", new Vector3(26f, 0f, 4f), typeof(Rigidbody)),
                ("Door", chainDoor.GetComponent<Animator>()), ("ChainEnd", chainEnd));

            GameObject coupoleDoor = Obj("CoupoleDoor", null, new Vector3(0f, 0f, 40f), typeof(Animator));
            GameObject coupole = Obj("Coupole", null, new Vector3(0f, 0f, 32f), typeof(MeshRenderer));
            GameObject statue = Obj("Statue", null, new Vector3(0f, 0f, 20f), typeof(MeshRenderer), typeof(BallToRoll), typeof(Flight));
            statue.tag = "Statue";
            // Freezing the Y position keeps the statue at floor height while it still moves in X
            // and Z; its sphere collider is raised half a unit.
            statue.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            statue.AddComponent<SphereCollider>().center = new Vector3(0f, 0.5f, 0f);
            GameObject zone = Obj("CoupoleZone", coupole.transform);
            Obj("EnigmaSound", zone.transform, typeof(AudioSource));
            Obj("BallSound", zone.transform, typeof(AudioSource));
            SphereCollider dome = zone.AddComponent<SphereCollider>();
            dome.isTrigger = true;
            dome.radius = 8f;
            // The trigger component is kept in a local because the camera feedback manager
            // receives it as Coupole.
            CoupoleTrigger coupoleTrigger = Add<CoupoleTrigger>(zone, ("Balltoroll", statue));

            // Ce que le souffle brise, ce que le feu brûle
            GameObject rock = Obj("Rock", null, new Vector3(8f, 0f, 20f), typeof(Animator), typeof(AudioSource), typeof(DestroyAnimation));
            Box(rock, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            // The inner Block box is slightly smaller than the rock's own box, 1.8 against 2
            // units; DestroyableRock is added after both exist.
            Box(Obj("Block", rock.transform), new Vector3(0f, 1f, 0f), new Vector3(1.8f, 1.8f, 1.8f));
            rock.AddComponent<DestroyableRock>();
            GameObject boulder = Obj("Boulder", null, new Vector3(14f, 0f, 20f));
            Box(boulder, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            // Two frozen pieces wait inside the boulder for DestroyablePhysicRock, which gets
            // force 10 and radius 5.
            Pieces(boulder.transform, 2);
            Add<DestroyablePhysicRock>(boulder, ("explosionForce", 10f), ("explosionRadius", 5f));
            GameObject wall = Obj("CrackedWall", null, new Vector3(-8f, 0f, 20f), typeof(BreakableWall));
            Box(wall, new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 0.5f), true);
            Pieces(wall.transform, 3);

            // A single Debris object is built with no position; MakePrefab is called on it once
            // per pillar and each BreakableObject receives that result, along with a mask holding
            // only the Default layer.
            GameObject debris = Obj("Debris", null, typeof(Rigidbody), typeof(MeshRenderer), typeof(PilierDestruction));
            List<(string, object)> pillars = new List<(string, object)>();
            for (int i = 1; i <= 4; i++)
            {
                // Pillars stand four units apart at z = 30: x = -20 + 4i gives -16, -12, -8 and
                // -4.
                GameObject pillar = Obj("Pilier" + i, null, new Vector3(-20f + i * 4f, 0f, 30f), typeof(Rigidbody));
                pillar.GetComponent<Rigidbody>().isKinematic = true;
                Box(pillar, new Vector3(0f, 1.5f, 0f), new Vector3(1f, 3f, 1f));
                Add<BreakableObject>(pillar, ("go", EngineHost.MakePrefab(debris)), ("mask", (LayerMask)LayerMask.GetMask("Default")));
                pillars.Add(("Pilier" + i, pillar));
            }
            // SoundBoss receives the four pillars under Pilier1 to Pilier4, the same names the
            // objects carry.
            Add<SoundBoss>(Obj("Rumble", null, new Vector3(-10f, 0f, 30f), typeof(AudioSource)), pillars.ToArray());

            // La corde se brûle depuis son poteau : la boule de feu lancée de là traverse son premier nœud
            Obj("RopePost", null, new Vector3(20f, 0f, 27f));
            GameObject rope = Obj("Rope", null, new Vector3(20f, 1.2f, 28.5f));
            for (int i = 0; i < 3; i++)
            {
                GameObject piece = Obj("Knot" + i, rope.transform, typeof(ConfigurableJoint), typeof(Rigidbody));
                // Knots stack upward every 0.6 units, the height of their boxes, so Knot0 at 0,
                // Knot1 at 0.6 and Knot2 at 1.2 touch end to end; each has a hidden Burning
                // effect.
                piece.transform.localPosition = new Vector3(0f, i * 0.6f, 0f);
                piece.GetComponent<Rigidbody>().isKinematic = true;
                Box(piece, Vector3.zero, new Vector3(1f, 0.6f, 1f));
                Obj("Burning", piece.transform, typeof(ParticleSystem)).SetActive(false);
            }
            // FireAble starts with an empty history list, with timeForSpread 0.5 and
            // timeBeforeDestroy 2.
            Add<FireAble>(rope, ("history", new List<int>()), ("timeForSpread", 0.5f), ("timeBeforeDestroy", 2f));
            GameObject bridge = Obj("Bridge", null, new Vector3(20f, 3f, 34f), typeof(Flight));
            bridge.AddComponent<Rigidbody>().isKinematic = true;
            // The bridge holds Knot0 as Corde1; GetChild(0) relies on the knots being created in
            // order under the rope.
            Add<PontLevis>(bridge, ("Corde1", rope.transform.GetChild(0).gameObject));

            GameObject bush = Obj("DryBush", null, new Vector3(-20f, 0f, 40f), typeof(MeshFilter), typeof(MeshRenderer));
            Box(bush, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            // Only vertices are set on the bush's mesh: origin, up and right.
            bush.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
            Add<Flamable>(bush, ("firePrefab", EngineHost.MakePrefab(Obj("Fire", null, typeof(ParticleSystem)))));
            GameObject brazier = Obj("Brazier", null, new Vector3(-26f, 0f, 40f));
            Obj("Fire", brazier.transform).SetActive(false);
            GameObject wick = Obj("Wick", brazier.transform, typeof(IsFireAble));
            Box(wick, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
            GameObject woodenDoor = Obj("WoodenDoor", null, new Vector3(-32f, 0f, 40f), typeof(MeshRenderer));
            Obj("Fire", woodenDoor.transform).SetActive(false);
            Box(Obj("Planks", woodenDoor.transform), new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 0.5f));
            // The wooden door has a hidden Fire child and a Planks box 0.5 deep, and its own box 1
            // deep around them; DoorWithFire is added after all of these.
            Box(woodenDoor, new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 1f), true);
            woodenDoor.AddComponent<DoorWithFire>();

            // Les plans de caméra des énigmes résolues
            GameObject shots = Obj("CameraFeedback", null);
            // Seven virtual cameras, Shot0 to Shot6, start inactive under CameraFeedback; Shot11
            // is built apart at the root, also inactive, and reaches the manager only through
            // virtualCameraS11.
            for (int i = 0; i < 7; i++)
            {
                Obj("Shot" + i, shots.transform, typeof(CinemachineVirtualCamera)).SetActive(false);
            }
            Obj("Sound", shots.transform, typeof(AudioSource));
            GameObject shot11 = Obj("Shot11", null, typeof(CinemachineVirtualCamera));
            shot11.SetActive(false);
            // The manager is wired last because it needs objects from every earlier section: the
            // coupole and chain door animators, the coupole trigger, the SinkChain, the camera key
            // and the warden. The chest is an empty object created inline.
            Add<Camera_FeedBack_Manager>(shots, ("Door2to4", coupoleDoor.GetComponent<Animator>()), ("Door4to5", chainDoor.GetComponent<Animator>()),
                ("Coupole", coupoleTrigger), ("SinkChain", chain.GetComponent<SinkChain>()), ("Chest", Obj("Cheststones8", null)),
                ("Key", cameraKey.gameObject), ("Boss", warden.gameObject), ("virtualCameraS11", shot11));

            Traps();
        }

        // Les pièges et les pièces mobiles
        private static void Traps()
        {
            GameObject spikes = Obj("Spikes", null, new Vector3(0f, 0f, 60f), typeof(Animator));
            Obj("Sound", spikes.transform, typeof(AudioSource));
            Box(spikes, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 2f), true);
            spikes.AddComponent<TrapPic>();
            GameObject hole = Obj("Hole", null, new Vector3(6f, 0f, 60f), typeof(Animator), typeof(TrapHole));
            Box(hole, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 2f), true);
            GameObject crumble = Obj("Crumble", null, new Vector3(12f, 0f, 60f));
            Box(crumble, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            // The crumbling trap is given a Roof object four units above it.
            Add<TrapCrumbling>(crumble, ("roof", Obj("Roof", null, new Vector3(12f, 4f, 60f))));
            foreach (System.Type slab in new[] { typeof(Dalle), typeof(Slab) })
            {
                // Each slab object takes its type's name, Dalle or Slab, and that type as a
                // component; Dalle goes to x = -6 and Slab to x = -12, both 0.3 up.
                GameObject tile = Obj(slab.Name, null, new Vector3(slab == typeof(Dalle) ? -6f : -12f, 0.3f, 60f), slab);
                Box(tile, Vector3.zero, new Vector3(4f, 0.2f, 4f), true);
            }
            Add<Plateform>(Obj("Platform", null, new Vector3(-20f, 1f, 60f)), ("typePlateform", 2));
            Add<Rotate>(Obj("Wheel", null, new Vector3(0f, 2f, 70f)), ("axe", Rotate.AXE.Y), ("speed", 1f));
            // These three components get their speeds set on the field after creation rather than
            // through Add pairs: 90 for both fans and speedX 45 for the floater.
            Obj("Fan", null, new Vector3(4f, 2f, 70f), typeof(RotateObject)).GetComponent<RotateObject>().speed = 90f;
            Obj("FanInv", null, new Vector3(8f, 2f, 70f), typeof(RotateObjectInv)).GetComponent<RotateObjectInv>().speed = 90f;
            Obj("Floater", null, new Vector3(12f, 0f, 70f), typeof(RotateAndYMove)).GetComponent<RotateAndYMove>().speedX = 45f;

            GameObject tornado = Obj("Tornado", null, new Vector3(30f, 0f, 80f), typeof(Flight));
            tornado.AddComponent<Rigidbody>().useGravity = false;
            GameObject vortex = Obj("Vortex", tornado.transform);
            // The tornado body has no gravity and its Vortex child holds a trigger capsule of
            // radius 6.
            CapsuleCollider funnel = vortex.AddComponent<CapsuleCollider>();
            funnel.isTrigger = true;
            funnel.radius = 6f;
            // SpeedByDistance goes from 3 at distance 0 to 0 at distance 6, the same as the
            // capsule's radius, so the curve ends at the edge of the trigger.
            Add<Tornado>(vortex, ("SpeedByDistance", new AnimationCurve(new Keyframe(0f, 3f), new Keyframe(6f, 0f))), ("tornadeSpeed", 2f));
            GameObject crate = Obj("Crate", null, new Vector3(34f, 0f, 80f), typeof(Flight));
            // The crate also floats free of gravity and carries Flight, like the tornado.
            crate.AddComponent<Rigidbody>().useGravity = false;
            Box(crate, new Vector3(0f, 0.5f, 0f), Vector3.one);

            GameObject lampOn = Obj("LampOn", null, new Vector3(-6f, 3f, 80f), typeof(Light));
            // LampOn starts inactive and LampOff active; LightActiver holds one array of lamps to
            // switch on and one to switch off.
            lampOn.SetActive(false);
            GameObject lampOff = Obj("LampOff", null, new Vector3(-8f, 3f, 80f), typeof(Light));
            GameObject lights = Obj("LightZone", null, new Vector3(-6f, 0f, 76f));
            Box(lights, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 2f), true);
            Add<LightActiver>(lights, ("ToActivateLight", new[] { lampOn }), ("ToDesactivateLight", new[] { lampOff }));
            GameObject cameraZone = Obj("CameraZone", null, new Vector3(-12f, 0f, 76f), typeof(TriggerForCameraFeedback));
            Box(cameraZone, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 2f), true);
            Obj("Smoke", null, new Vector3(0f, 1f, 80f), typeof(Destroy));
            // The 3u suffix makes initSize a uint rather than an int, since the pair carries it as
            // an object.
            Add<Pool>(Obj("ArrowPool", null, new Vector3(0f, 0f, 90f)), ("model", EngineHost.MakePrefab(Obj("PooledArrow", null))), ("initSize", 3u));
        }

        // Une torche : sa flamme (que le souffle éteint) vacille ; une boule de feu l'allume
        private static GameObject Torch(string _name, Vector3 _position, bool _lit)
        {
            GameObject torch = Obj(_name, null, _position, typeof(TorcheFireball));
            // The torch body is a 1 by 2 by 1 box centred one unit up, so its top is at height 2,
            // where the Flame child sits.
            Box(torch, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
            GameObject flame = Obj("Flame", torch.transform, typeof(Light), typeof(FlammeFlickering), typeof(TorcheFusRoDa));
            flame.transform.localPosition = new Vector3(0f, 2f, 0f);
            Box(flame, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true);
            // Only the flame's active state depends on _lit; the torch body with TorcheFireball is
            // active either way and is what callers receive.
            flame.SetActive(_lit);
            return torch;
        }

        // Les morceaux figés d'un objet brisable, que le coup libère
        private static void Pieces(Transform _parent, int _count)
        {
            for (int i = 0; i < _count; i++)
            {
                GameObject piece = Obj("Piece" + i, _parent, typeof(MeshRenderer), typeof(Flight));
                // Pieces are one unit apart, shifted left by half the count: for _count = 2, x = i
                // - 1 gives -1 and 0; for 3, x = i - 1.5 gives -1.5, -0.5 and 0.5, all one unit
                // up.
                piece.transform.localPosition = new Vector3(i - _count / 2f, 1f, 0f);
                // Each piece starts with a kinematic Rigidbody, so physics does not move it.
                piece.AddComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
}
