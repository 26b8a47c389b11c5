/*
 * Checks keys and doors, the lever, chain and dome puzzles, traps, fire and breath effects on the
 * world, moving parts, the object pool and fading debris. Most tests go from the village to the
 * temple with Temple, script the player with host commands, and read door states from each door's
 * Animator booleans. Fireball and Breath unlock and select a skill directly on SkillManager, walk
 * to a target and cast, so selection and mana carry over between calls within a test. Waits in
 * seconds or frames before each check give animations, triggers and physics time to act.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J24-J26 : les clés et les portes, les énigmes, les pièges et les pièces mobiles
    /// </summary>
    public class WorldObjectTests : WorldTest
    {
        /// <summary>
        /// Goes through the temple entrance and waits 4 seconds for the scene change before running
        /// the given commands. It returns only the output of those commands.
        /// </summary>
        private static string Temple(params string[] _lines)
        {
            ToVillage("goto ToTemple", "seconds 4");
            return Play(_lines);
        }

        /// <summary>
        /// Reads one boolean from a door's Animator. Most doors use Open, while locks and traps
        /// pass Locked or TrapActivated.
        /// </summary>
        private static bool Open(string _door, string _parameter = "Open")
        {
            return GameObject.Find(_door).GetComponent<Animator>().GetBool(_parameter);
        }

        /// <summary>
        /// Index 1 is the fireball: the first Activate aims, the second fires, and the next second
        /// lets it fly.
        /// </summary>
        private static void Fireball(string _target)
        {
            SkillManager.Instance.FireballLock = true;
            SkillManager.Instance.SelectSkill(1);
            Play("goto " + _target, "press Activate", "frames 2", "press Activate", "seconds 1");
        }

        /// <summary>
        /// Index 0 is the breath, cast with a single Activate.
        /// </summary>
        private static void Breath(string _target)
        {
            SkillManager.Instance.ExplosiveBreathLock = true;
            SkillManager.Instance.SelectSkill(0);
            Play("goto " + _target, "press Activate", "seconds 1");
        }

        [Fact]
        public void TheThreeBossKeyPartsOpenTheBossDoor()
        {
            // The foot and head parts alone don't open the boss door.
            Temple("goto KeyBoss_Foot", "press Interact", "goto KeyBoss_Head", "press Interact", "goto BossLock", "press Interact", "frames 1");
            Assert.False(Open("BossDoor"));

            // The lever combination 1, 2, 5 reveals the body part, which completes the key.
            Play("goto Lever1", "press Interact", "goto Lever2", "press Interact", "goto Lever5", "press Interact", "frames 1",
                "goto KeyBoss_Body", "press Interact", "frames 1");
            Assert.True(KeyBunch.Instance.HaveBossKey);
            // Using the lock with all three parts opens the door, clears the lock's Locked flag
            // and shows the third piece of key feedback.
            Assert.Contains("notification: You have found a fragment of key !", Play("goto BossLock", "press Interact", "frames 1"));
            Assert.True(Open("BossDoor"));
            Assert.False(Open("BossLock", "Locked"));
            Assert.True(GameObject.Find("BossKeyFeedback").transform.GetChild(2).gameObject.activeSelf);
        }

        [Fact]
        public void KeyDoorOpensWithItsKeyAndLoadingTheSaveClosesItAgain()
        {
            ToVillage("goto Serrure", "press Interact", "frames 1");
            Assert.False(Open("KeyDoor"));
            // Saving happens before the key is taken, so the save holds no key and keeps KR3 in
            // place.
            Play("press Save", "goto Key", "press Interact", "goto KR3", "press Interact", "goto Serrure", "press Interact", "frames 1");
            Assert.True(Open("KeyDoor"));
            // Loading restores that state: zero keys, KR3 back, the door shut and the lock locked
            // again.
            Assert.Contains("keys 0 x", Play("press Load", "frames 1"));
            Assert.NotNull(GameObject.Find("KR3"));
            Assert.False(Open("KeyDoor"));
            Assert.True(Open("Serrure", "Locked"));
        }

        [Fact]
        public void LeverOpensAndClosesItsDoor()
        {
            ToVillage("goto LeverWall", "press Interact", "frames 1");
            Assert.True(Open("LeverDoor"));
            // A second use of the same lever closes the door.
            Play("press Interact", "frames 1");
            Assert.False(Open("LeverDoor"));
        }

        [Fact]
        public void KeyWithoutDestroyGivesAFragmentAtEachUse()
        {
            // This key stays in the world, so each use adds another fragment: two presses give a
            // count of 2.
            Temple("goto KeyBoss_Head", "press Interact", "press Interact");
            Assert.True(KeyBunch.Instance.HaveKeyWithCount("KeyBoss_Head", 2));
            Assert.NotNull(GameObject.Find("KeyBoss_Head"));
        }

        [Fact]
        public void DoorsOpenOnTheirZoneTheirMonsterAndTheirTorches()
        {
            // Entering the zone opens the trigger door on its own.
            Temple("goto DoorZone", "frames 2");
            Assert.True(Open("TriggerDoor"));
            Assert.False(Open("TorchDoor"));
            Breath("TorchA");
            Breath("TorchB");
            // Breath on both torches opens the torch door; the breath test below shows that breath
            // puts a torch out.
            Assert.True(Open("TorchDoor"));
            Assert.False(Open("FireDoor"));
            // Lighting TorchC with a fireball opens the fire door.
            Fireball("TorchC");
            Assert.True(Open("FireDoor"));

            Assert.True(Open("BossGate"));
            AudioSource gateSound = GameObject.Find("BossGate").GetComponentInChildren<AudioSource>();
            Assert.False(gateSound.isPlaying);
            // Walking in shuts the open boss gate and plays its sound. Killing the warden then
            // opens the monster door, and 3.5 seconds later the gate is open again.
            Play("goto BossGate", "frames 2");
            Assert.False(Open("BossGate"));
            Assert.True(gateSound.isPlaying);
            Assert.False(Open("MonsterDoor"));
            GameObject.Find("Warden").GetComponent<EnemyData>().healthPoint = 0;
            Play("frames 2");
            Assert.True(Open("MonsterDoor"));
            Play("seconds 3.5");
            Assert.True(Open("BossGate"));
        }

        [Fact]
        public void LeverEnigmaShowsItsRewardOnlyForItsCombination()
        {
            // Levers 1 and 2 alone leave the puzzle unsolved and the reward hidden.
            Temple("goto Lever1", "press Interact", "goto Lever2", "press Interact", "frames 1");
            Assert.False(EnigmaLever.Instance.IsFinnish);
            Assert.Null(GameObject.Find("KeyBoss_Body"));
            Play("goto Lever5", "press Interact", "frames 1");
            // Adding lever 5 solves the puzzle, which shows the key part and camera shot 3.
            Assert.True(EnigmaLever.Instance.IsFinnish);
            Assert.NotNull(GameObject.Find("KeyBoss_Body"));
            Assert.True(GameObject.Find("CameraFeedback").transform.GetChild(3).gameObject.activeSelf);
            // Pulling lever 3 afterwards breaks the combination, so the puzzle counts as unsolved
            // again.
            Play("goto Lever3", "press Interact", "frames 1");
            Assert.False(EnigmaLever.Instance.IsFinnish);
        }

        [Fact]
        public void PulledChainOpensItsDoorUnderItsCameraShotAndWindsBack()
        {
            // Holding Interact grabs the chain, and pulling back for 4.5 seconds finishes it, with
            // the pull animation and camera shot 1 on.
            Temple("goto Chain", "hold Interact", "frames 2", "axis Vertical -1", "seconds 4.5", "axis Vertical 0");
            SinkChain chain = GameObject.Find("Chain").GetComponent<SinkChain>();
            Assert.True(chain.IsFinnish);
            Assert.True(PlayerManager.Instance.Animator.GetBool("leverPull"));
            Assert.True(GameObject.Find("CameraFeedback").transform.GetChild(1).gameObject.activeSelf);
            Play("seconds 2");
            // The door opens two seconds later, after the shot.
            Assert.True(Open("ChainDoor"));

            // La séquence finie ne rend plus la main au joueur toutes les cinq secondes, pendant un autre plan
            Play("seconds 2");
            // Another shot holds the player by blocking movement. After six more seconds, the
            // player camera must still be off.
            GUIManager.instance.canMove = false;
            PlayerManager.Instance.Block();
            Play("seconds 6");
            Assert.False(PlayerCameraControler.Instance.gameObject.activeSelf);
            // Movement is handed back so that the release below can act.
            GUIManager.instance.canMove = true;

            float pulled = chain.offset_BackChain;
            Play("release Interact", "seconds 1");
            // Letting go winds the chain back, so its offset shrinks.
            Assert.True(chain.offset_BackChain < pulled);
            Assert.False(PlayerManager.Instance.Animator.GetBool("leverPull"));
        }

        [Fact]
        public void ChainThatFollowsThePlayerWindsBackWhenLetGo()
        {
            Temple("goto ChainDyn", "hold Interact", "axis Vertical -1", "seconds 1", "axis Vertical 0");
            Transform chain = GameObject.Find("ChainDyn").transform;
            // The chain follows the player: after a second of pulling it is past z = 4.5, and the
            // player stays 1.75 ahead of it in z.
            Assert.True(chain.position.z > 4.5f);
            Assert.Equal(chain.position.z + 1.75f, PlayerManager.Instance.transform.position.z, 3);
            Play("release Interact", "seconds 0.5");
            // Winding back is gradual: half a second after release the chain is still past 4.2,
            // and two seconds after release it rests at 4 with its end at (26, 2, 0).
            Assert.True(chain.position.z > 4.2f);
            Play("seconds 1.5");
            Assert.Equal(4f, chain.position.z, 3);
            Assert.Equal(new Vector3(26f, 2f, 0f), GameObject.Find("ChainEnd").transform.position);
            // The player's body is handed back to physics.
            Assert.False(PlayerManager.Instance.Rigidbody.isKinematic);
        }

        [Fact]
        public void BreathBreaksRocksAndWallsAndBlowsOutTorches()
        {
            Temple();
            Breath("Rock");
            Play("seconds 1");
            // The rock is gone a second after the breath.
            Assert.Null(GameObject.Find("Rock"));
            Breath("Boulder");
            // The boulder and the cracked wall each release their first piece to physics.
            Assert.False(GameObject.Find("Boulder").transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);
            Breath("CrackedWall");
            Assert.False(GameObject.Find("CrackedWall").transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);
            Breath("TorchA");
            Assert.False(GameObject.Find("TorchA").GetComponent<TorcheFireball>().isOn);
        }

        [Fact]
        public void StatueRolledIntoTheDomeOpensItsDoor()
        {
            Temple();
            Breath("Statue");
            // Until polls the condition for up to 4 seconds while the pushed statue rolls into the
            // dome.
            Assert.True(Until(() => GameObject.Find("CoupoleZone").GetComponent<CoupoleTrigger>().IsFinnish, 4f));
            // Son plan de caméra tient le joueur, même sans l'énigme des leviers finie
            Play("frames 2");
            // Its camera shot switches off the player camera for a while, and the door is open 1.5
            // seconds later.
            Assert.False(PlayerCameraControler.Instance.gameObject.activeSelf);
            Play("seconds 1.5");
            Assert.True(Open("CoupoleDoor"));
        }

        [Fact]
        public void FireballsBurnTheRopeTheBushTheBrazierAndTheWoodenDoorAndBreakPillars()
        {
            Temple();
            Fireball("RopePost");
            // The rope is burning. Three seconds later its first knot is gone and the bridge has
            // come down to y = 0.
            Assert.True(GameObject.Find("Rope").GetComponent<FireAble>().isInFire > 0);
            Play("seconds 3");
            Assert.Null(GameObject.Find("Knot0"));
            Assert.Equal(0f, GameObject.Find("Bridge").transform.position.y);

            Fireball("DryBush");
            // A burned bush turns almost fully black in its material.
            Assert.True(GameObject.Find("DryBush").GetComponent<MeshRenderer>().material.GetFloat("Blackness") > 0.9f);
            Fireball("Wick");
            Assert.True(GameObject.Find("Brazier").transform.GetChild(0).gameObject.activeSelf);
            Fireball("WoodenDoor");
            Play("seconds 4");
            // After burning, the wooden door's second child collider becomes a trigger, so it no
            // longer blocks; by then the wick is gone.
            Assert.True(GameObject.Find("WoodenDoor").transform.GetChild(1).GetComponent<BoxCollider>().isTrigger);
            Assert.Null(GameObject.Find("Wick"));

            Fireball("Pilier1");
            // A fireball replaces the pillar with its destruction object and starts the rumble
            // sound.
            Assert.Null(GameObject.Find("Pilier1"));
            Assert.NotNull(Object.FindObjectOfType<PilierDestruction>());
            Assert.True(GameObject.Find("Rumble").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void TrapsSpringWhenThePlayerSteps()
        {
            // Stepping on the spikes sets them off, and leaving them resets them.
            Temple("goto Spikes", "frames 2");
            Assert.True(Open("Spikes", "TrapActivated"));
            Play("goto Hole", "frames 2");
            Assert.False(Open("Spikes", "TrapActivated"));
            Assert.True(Open("Hole"));
            Play("goto Crumble", "frames 2");
            Assert.Null(GameObject.Find("Roof"));
            Play("goto Dalle", "frames 5");
            // A pressed slab sinks below 0.2 and goes back up to its 0.3 rest height once the
            // player moves on.
            Assert.True(GameObject.Find("Dalle").transform.position.y < 0.2f);
            // Les dalles remontent à leur place quand le joueur s'en va
            Play("goto Slab", "frames 5");
            Assert.Equal(0.3f, GameObject.Find("Dalle").transform.position.y, 3);
            Assert.True(GameObject.Find("Slab").transform.position.y < 0.2f);
            Play("goto Hole", "frames 2");
            Assert.Equal(0.3f, GameObject.Find("Slab").transform.position.y, 3);
        }

        [Fact]
        public void LavaFreezesThePlayerUnderItsCamera()
        {
            // Lava puts the player under its own camera and blocks movement, so a second of
            // forward input doesn't move it.
            ToVillage("goto ToVolcano", "seconds 4", "goto Lava", "frames 2");
            Assert.NotNull(GameObject.Find("LavaCamera"));
            Assert.False(GUIManager.instance.canMove);
            Vector3 at = PlayerManager.Instance.transform.position;
            Play("axis Vertical 1", "seconds 1");
            Assert.Equal(at, PlayerManager.Instance.transform.position);
        }

        [Fact]
        public void MovingPartsTurnSlideAndPull()
        {
            // After four seconds, every moving part checked here has left its starting state.
            Temple("seconds 4");
            Assert.Null(GameObject.Find("Smoke"));
            Assert.NotEqual(60f, GameObject.Find("Platform").transform.position.z);
            Assert.NotEqual(0f, GameObject.Find("Fan").transform.eulerAngles.y);
            // The inverted fan turns the other way: its yaw equals 360 minus the first fan's, to
            // two decimals.
            Assert.Equal(360f - GameObject.Find("Fan").transform.eulerAngles.y, GameObject.Find("FanInv").transform.eulerAngles.y, 2);
            Assert.NotEqual(Vector3.zero, GameObject.Find("Wheel").transform.eulerAngles);
            Assert.InRange(GameObject.Find("Floater").transform.position.y, 0f, 1f);
            Assert.NotEqual(new Vector3(34f, 0f, 80f), GameObject.Find("Crate").transform.position);
            Assert.NotEqual(new Vector3(30f, 0f, 80f), GameObject.Find("Tornado").transform.position);
            Assert.NotEqual(1f, GameObject.Find("TorchA").GetComponentInChildren<Light>().intensity);

            // The light zone swaps the off lamp for the on lamp.
            Play("goto LightZone", "frames 2");
            Assert.NotNull(GameObject.Find("LampOn"));
            Assert.Null(GameObject.Find("LampOff"));
            Play("goto CameraZone", "frames 2");
            Assert.True(GameObject.Find("CameraZone").GetComponent<TriggerForCameraFeedback>().isEnter);
        }

        [Fact]
        public void PoolHandsOutItsCopiesAndTakesThemBack()
        {
            Temple();
            Pool pool = GameObject.Find("ArrowPool").GetComponent<Pool>();
            // The pool holds three copies as children. Grab hands out an active copy, and Drop
            // with a 1 s delay switches it off after that time. The count stays at 3, so copies
            // are reused rather than added.
            Assert.Equal(3, pool.transform.childCount);
            GameObject arrow = pool.Grab();
            Assert.True(arrow.activeSelf);
            pool.Drop(arrow, 1f);
            Play("seconds 1.1");
            Assert.False(arrow.activeSelf);
            Assert.Equal(3, pool.transform.childCount);
        }

        [Fact]
        public void BrokenPiecesAndBreathParticlesFadeAway()
        {
            Temple("goto Warden");
            GameObject.Find("Warden").GetComponent<EnemyData>().healthPoint = 0;
            Play("frames 2");
            // A dead enemy's broken pieces appear under Broken; one second later, the first
            // material's fade is past 0.5.
            GameObject piece = GameObject.Find("Warden").transform.Find("Broken/Piece").gameObject;
            Play("seconds 1");
            Assert.True(piece.GetComponent<MeshRenderer>().materials[0].GetFloat("_Fade") > 0.5f);

            Breath("Spikes");
            // Breath spawns a particle system that removes itself: within six seconds no such
            // component remains.
            Assert.NotNull(Object.FindObjectOfType<ParticleSystemAutoDestroy>());
            Play("seconds 6");
            Assert.Null(Object.FindObjectOfType<ParticleSystemAutoDestroy>());
        }
    }
}
