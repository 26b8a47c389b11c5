/*
 * Tests for enemy AI and each enemy kind drive the game with text commands passed to ToVillage,
 * Donjon and Play, then check scene objects, AI state names and the player's health. StateOf and
 * Health read live values on each call, so a check made after a Play call sees that call's result.
 * Each test starts from the village, and Donjon first travels on to the dungeon. Expected health
 * values count down from the full 100 points the HUD shows at the start, so each one is 100 minus
 * the hits taken.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J22-J23 : l'IA des ennemis et chaque sorte d'ennemi, jusqu'aux boss
    /// </summary>
    public class EnemyTests : WorldTest
    {
        /// <summary>
        /// Returns the name of the state asset held by the named object's StateController, such as
        /// "Patrol" or "Attack". GameObject.Find returns null for a missing or inactive object, so
        /// the call throws instead of returning a name.
        /// </summary>
        private static string StateOf(string _enemy)
        {
            return GameObject.Find(_enemy).GetComponent<StateController>().currentState.name;
        }

        /// <summary>
        /// Reads the player's health again on every access, so the value must not be cached across
        /// Play calls.
        /// </summary>
        private static int Health
        {
            get { return PlayerManager.Instance.Info.Health; }
        }

        private static string Donjon(params string[] _lines)
        {
            ToVillage("goto ToDonjon", "seconds 4");
            return Play(_lines);
        }

        [Fact]
        public void GuardianPatrolsSpotsChasesAttacksAndGoesBack()
        {
            ToVillage();
            EnemyData guardian = GameObject.Find("Guardian").GetComponent<EnemyData>();
            // Later tests lower healthPoint to 1 so that a single attack is enough to kill the
            // guardian.
            Assert.Equal(40, guardian.maxHealthPoint);
            // Reading x before any frame runs lets the next check prove that the patrol has moved
            // the guardian.
            float x = guardian.transform.position.x;
            Play("seconds 2");
            Assert.Equal("Patrol", StateOf("Guardian"));
            Assert.NotEqual(x, guardian.transform.position.x);
            // Son animation suit la vitesse de sa marche
            Assert.Equal(2f, guardian.GetComponent<Animator>().GetFloat("speed"), 1);

            // Walking up to the guardian turns patrol into attack. Within 2 seconds it has struck,
            // so health is below 100.
            Play("goto Guardian", "seconds 2");
            Assert.Equal("Attack", StateOf("Guardian"));
            Assert.True(Health < 100);

            // Once the player is out at the checkpoint, 3 seconds are enough for the guardian to
            // be back in Patrol.
            Play("goto CheckPoint", "seconds 3");
            Assert.Equal("Patrol", StateOf("Guardian"));
        }

        [Fact]
        public void TransitionWhoseDecisionFailsGoesToItsFalseState()
        {
            ToVillage();
            StateController guardian = GameObject.Find("Guardian").GetComponent<StateController>();
            // A state built in code, with no actions and one transition, isolates the transition
            // rule. The guardian is unhurt, so the dying decision fails and the controller must
            // switch to falseState.
            State waiting = ScriptableObject.CreateInstance<State>();
            waiting.actions = new ActionAI[0];
            waiting.transitions = new[] { new Transition { decision = ScriptableObject.CreateInstance<DyingDecision>(), falseState = Scenes.Assets.Patrol } };
            guardian.currentState = waiting;
            // One frame is enough for the controller to evaluate the transition and move to
            // Patrol.
            Play("frames 1");
            Assert.Equal("Patrol", StateOf("Guardian"));
        }

        [Fact]
        public void KickedEnemyIsStunnedThenChasesAgain()
        {
            // The Kick axis is held for 20 frames next to the guardian, then released.
            ToVillage("goto Guardian", "frames 5", "axis Kick 1", "frames 20", "axis Kick 0");
            Assert.Equal("Stunned", StateOf("Guardian"));
            // The stun also turns on the StunFeedBack child object.
            Assert.True(GameObject.Find("Guardian").transform.Find("StunFeedBack").gameObject.activeSelf);
            // After 6 seconds the stun has worn off and the AI is in some other state.
            Play("seconds 6");
            Assert.NotEqual("Stunned", StateOf("Guardian"));
        }

        [Fact]
        public void DeadEnemyBreaksDropsItsInventoryAndIsGoneAfterThreeSeconds()
        {
            ToVillage("goto Guardian");
            // With 1 health point left, a single attack kills the guardian, and the returned text
            // shows its bar at 0%.
            GameObject.Find("Guardian").GetComponent<EnemyData>().healthPoint = 1;
            Assert.Contains("enemy Guardian: Gardien 0%", Play("press Attack", "frames 20"));
            Assert.Equal("Dead", StateOf("Guardian"));
            Assert.True(GameObject.Find("Guardian").transform.Find("Broken").gameObject.activeSelf);
            // The Potion dropped from its inventory is matched by name and by a z position above
            // 10.
            Assert.Contains(Object.FindObjectsOfType<ItemObject>(), i => i.data.name == "Potion" && i.transform.position.z > 10f);
            Play("seconds 3");
            // Three seconds after death the object is gone, so GameObject.Find returns null.
            Assert.Null(GameObject.Find("Guardian"));
        }

        [Fact]
        public void EnemyLoadedAfterItsDeathDropsItsWeaponWhereItDiesAgain()
        {
            // The save is taken before the fight, while the guardian is alive and its weapon is in
            // place.
            ToVillage("press Save", "goto Guardian");
            EnemyData guardian = GameObject.Find("Guardian").GetComponent<EnemyData>();
            guardian.healthPoint = 1;
            // Waiting 3.5 seconds outlasts the 3-second removal, and then Load brings the guardian
            // back. The reference kept from before is active again, so Load reused the same
            // object.
            Play("press Attack", "frames 20", "seconds 3.5", "press Load");
            Transform weapon = guardian.transform.Find("DroppedWeapon");
            Assert.True(guardian.gameObject.activeSelf);
            // Loading returns the dropped weapon to the guardian's own origin.
            Assert.Equal(Vector3.zero, weapon.localPosition);

            guardian.healthPoint = 1;
            Play("goto Guardian", "press Attack", "frames 20");
            Assert.Equal("Dead", StateOf("Guardian"));
            // On the second death the weapon drops again within 2 units of the guardian.
            Assert.True(Vector3.Distance(weapon.position, guardian.transform.position) < 2f);
        }

        [Fact]
        public void ArcherShootsArrowsThatHurt()
        {
            Donjon("goto Archer");
            // The archer fires by itself; the test allows up to 3 seconds for the first Arrow to
            // exist.
            Assert.True(Until(() => Object.FindObjectOfType<Arrow>() != null, 3f));
            Arrow arrow = Object.FindObjectOfType<Arrow>();
            // The arrow deals 8 damage, so one hit takes health from 100 to 92.
            Assert.Equal(8, arrow.GetComponent<AttackerControler>().damage);
            Assert.True(arrow.GetComponent<Rigidbody>().velocity.magnitude > 1f);
            // Unity's overloaded null check turns true once the arrow is destroyed on hitting the
            // player.
            Assert.True(Until(() => arrow == null, 1f));
            Assert.Equal(92, Health);
        }

        [Fact]
        public void BlopLeapsSquishesFlashesAndFadesOut()
        {
            Donjon("goto Blop");
            Blop blop = GameObject.Find("Blop").GetComponent<Blop>();
            Material body = blop.transform.Find("Body").GetComponent<Renderer>().material;
            // The Rigidbody is not kinematic while the blop is in the air. _Squish is 0 during the
            // leap and 1 once it lands kinematic again.
            Assert.True(Until(() => !blop.GetComponent<Rigidbody>().isKinematic, 3f));
            Assert.Equal(0f, body.GetFloat("_Squish"));
            Assert.True(Until(() => blop.GetComponent<Rigidbody>().isKinematic, 2f));
            Assert.Equal(1f, body.GetFloat("_Squish"));
            // The landing cost the player 6 points, taking health from 100 to 94.
            Assert.Equal(94, Health);

            Play("press Attack");
            // A hit drives the _Hit shader value to 1 within half a second.
            Assert.True(Until(() => body.GetFloat("_Hit") == 1f, 0.5f));
            Assert.Equal(10, blop.GetComponent<EnemyData>().healthPoint);
            // Setting health to 0 causes death without further attacks. After 1.5 seconds _Fade
            // has passed 0.4.
            blop.GetComponent<EnemyData>().healthPoint = 0;
            Play("seconds 1.5");
            Assert.True(body.GetFloat("_Fade") > 0.4f);
        }

        [Fact]
        public void GardianTowerAndScareCrowTakeHitsEachTheirWay()
        {
            Donjon("goto Gardian", "press Attack", "frames 20");
            // One attack leaves the Gardian at 54 health and sets the damage flag on its Animator.
            Assert.Equal(54, GameObject.Find("Gardian").GetComponent<EnemyData>().healthPoint);
            Assert.True(GameObject.Find("Gardian").GetComponent<Animator>().GetBool("damage"));

            Play("goto Tower", "seconds 1");
            Transform tower = GameObject.Find("Tower").transform;
            // The direction to the player is flattened to y = 0, so the tower only has to face the
            // player on the horizontal plane, within 1 degree.
            Vector3 toPlayer = PlayerManager.Instance.transform.position - tower.position;
            Assert.True(Vector3.Angle(tower.forward, new Vector3(toPlayer.x, 0f, toPlayer.z)) < 1f);

            // With ExplosiveBreathLock set, Activate next to the scarecrow must leave it
            // unstunned.
            SkillManager.Instance.ExplosiveBreathLock = true;
            Play("goto ScareCrow", "press Activate", "seconds 0.5");
            ScareCrow crow = GameObject.Find("ScareCrow").GetComponent<ScareCrow>();
            Assert.False(crow.istunned);
            // Like the blop, the scarecrow fades on death: _Fade passes 0.4 after 1.5 seconds.
            crow.GetComponent<EnemyData>().healthPoint = 0;
            Play("seconds 1.5");
            Assert.True(crow.GetComponent<MeshRenderer>().material.GetFloat("_Fade") > 0.4f);
        }

        [Fact]
        public void BossChargesThroughThePlayerBlindAndGetsItsSightBack()
        {
            // The player backs away with the Vertical axis at -1 for one second and then stands
            // still.
            Donjon("goto Boss", "axis Vertical -1", "seconds 1", "axis Vertical 0");
            Boss boss = GameObject.Find("Boss").GetComponent<Boss>();
            // A charge is detected by a speed above 49 within 4 seconds; during the charge the
            // LineOfSight child is off.
            Assert.True(Until(() => boss.GetComponent<Rigidbody>().velocity.magnitude > 49f, 4f));
            Assert.False(boss.transform.Find("LineOfSight").gameObject.activeSelf);
            // The charge hits for 20 points, taking health from 100 to 80.
            Assert.True(Until(() => Health == 80, 1f));
            // Within 4.5 seconds the LineOfSight child is on again, and the NavMeshAgent is
            // enabled.
            Assert.True(Until(() => boss.transform.Find("LineOfSight").gameObject.activeSelf, 4.5f));
            Assert.True(boss.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        }

        [Fact]
        public void EarthBossChargeHurtsAndTheWallStunsIt()
        {
            ToVillage("goto ToPyramid", "seconds 4", "goto bossEarth", "axis Vertical -1", "seconds 1", "axis Vertical 0");
            // Sa bouche tourne en chargeant, d'un pas à la fois
            Rigidbody boss = GameObject.Find("bossEarth").GetComponent<Rigidbody>();
            // The earth boss counts as charging once its speed exceeds 20, which may take up to 7
            // seconds.
            Assert.True(Until(() => boss.velocity.magnitude > 20f, 7f));
            Transform mouth = boss.transform.Find("JointMouth");
            // Comparing the mouth's forward vector one frame apart checks that it turns by less
            // than 1 degree per frame.
            Quaternion before = mouth.rotation;
            Play("frames 1");
            Assert.True(Vector3.Angle(before * Vector3.forward, mouth.forward) < 1f);

            // The charge ends in the Stunned state against the wall, short of z = 22. The player
            // has taken 30 damage, from 100 to 70.
            Assert.True(Until(() => StateOf("bossEarth") == "Stunned", 6f));
            Assert.Equal(70, Health);
            Assert.True(GameObject.Find("bossEarth").transform.position.z < 22f);
        }

        [Fact]
        public void EarthBossShowsItsBarAgainAfterALoadThatBringsItBack()
        {
            // The save is made at the pyramid start while the boss is alive. Its bar shows 100%
            // once the player is near it.
            Assert.Contains("boss: Golem 100%", ToVillage("goto ToPyramid", "seconds 4", "press Save", "goto bossEarth", "seconds 1"));
            GameObject.Find("bossEarth").GetComponent<EnemyData>().healthPoint = 0;
            // Four seconds after its health reaches 0, no boss line remains in the screen text.
            Assert.DoesNotContain("boss:", Play("seconds 4"));
            // After Load, one frame and a return to the boss, the bar shows 100% again.
            Assert.Contains("boss: Golem 100%", Play("press Load", "frames 1", "goto bossEarth", "seconds 1"));
        }

        [Fact]
        public void GiantLeavesABossKeyPart()
        {
            Donjon("goto Giant");
            GameObject.Find("Giant").GetComponent<EnemyData>().healthPoint = 0;
            // After 3.5 seconds the key fragment the giant leaves can be reached; interacting with
            // it adds KeyBoss_Head to the key bunch.
            Play("seconds 3.5", "goto KeyBoss_Head", "press Interact");
            Assert.True(KeyBunch.Instance.HaveKey("KeyBoss_Head"));
            Assert.Contains("notification: You have found a fragment of key !", Play("frames 1"));
        }

        [Fact]
        public void VolcanoBossRainsFireAndGoesThroughItsStepsAsTheTotemsBurn()
        {
            // Ses attaques tirent au hasard : une pluie de feu peut manquer le joueur avant que la boule suivante ne le vise
            ToVillage("goto ToVolcano", "seconds 4");
            // Fire rain and fireballs aim at random, so up to 12 seconds are allowed for the first
            // hit.
            Assert.True(Until(() => Health < 100, 12f));
            Transform shadow = Object.FindObjectOfType<BossFireballScale>().transform;
            // The shadow's x scale is its grandparent's plus one; for example, a grandparent scale
            // of 3 gives 4.
            Assert.Equal(shadow.parent.parent.localScale.x + 1f, shadow.localScale.x);

            // With the fireball lock set and skill 1 selected, Activate next to Totem1 lights it.
            SkillManager.Instance.FireballLock = true;
            SkillManager.Instance.SelectSkill(1);
            Play("goto Totem1", "press Activate", "frames 2", "press Activate", "seconds 1");
            Assert.True(GameObject.Find("Totem1").GetComponent<Totems>().isOn);

            BossVolcan boss = GameObject.Find("BossVolcan").GetComponent<BossVolcan>();
            Totems[] totems = Object.FindObjectsOfType<Totems>();
            // Turning on the first child of every totem lights all of them in one step.
            foreach (Totems totem in totems)
            {
                totem.transform.GetChild(0).gameObject.SetActive(true);
            }
            Play("frames 2");
            // SecondStep is read from the boss by name. Once it is set, every totem's first child
            // has been switched off again.
            Assert.True((bool)Build.Get(boss, "SecondStep"));
            Assert.All(totems, t => Assert.False(t.transform.GetChild(0).gameObject.activeSelf));
            // L'onde de choc touche le joueur (ou une boule de feu l'a touché juste avant) : il est invincible un moment
            Assert.True(Until(() => Object.FindObjectOfType<ShockWave>() != null, 3.5f));
            // Two frames after a shock wave exists, the player is invincible, whether from the
            // wave or from an earlier fireball.
            Play("frames 2");
            Assert.True(PlayerManager.Instance.Info.IsInvincible);

            // After Alpha3 is pressed for one frame, all totems are lit a second time, and that
            // ends with isDead set on the boss.
            Play("key Alpha3", "frames 1");
            foreach (Totems totem in totems)
            {
                totem.transform.GetChild(0).gameObject.SetActive(true);
            }
            Play("frames 2");
            Assert.True((bool)Build.Get(boss, "isDead"));
        }
    }
}
