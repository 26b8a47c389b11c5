/*
 * Drives the player through scripted host commands in the village and checks movement, jump and
 * dash, sword, shield and kick, lock-on, damage and healing, and the cameras. ToVillage starts a
 * run with commands such as axis, press, hold, release, goto, frames and seconds, and Play
 * continues in the same world. Both return the host's text output, which several assertions
 * search. Health, mana and enemy percentages are read after those commands, so each test depends
 * on the order of its steps.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J7-J11, J27 : déplacement, saut et dash, combat, verrouillage, vie et dégâts, caméras
    /// </summary>
    public class PlayerTests : WorldTest
    {
        private static PlayerManager Player
        {
            get { return PlayerManager.Instance; }
        }

        /// <summary>
        /// Looks an enemy up by object name on each call. A missing name gives null from
        /// GameObject.Find, and the component lookup then throws.
        /// </summary>
        private static EnemyData Enemy(string _name)
        {
            return GameObject.Find(_name).GetComponent<EnemyData>();
        }

        [Fact]
        public void AxesRunThePlayerAlongTheCamera()
        {
            ToVillage("axis Vertical 1", "seconds 1");
            // One second on the forward axis moves the player past z = -35 and brings the animator
            // speed close to 1.
            Assert.True(Player.transform.position.z > -35f);
            Assert.True(Player.Animator.GetFloat("speed") > 0.9f);
            Assert.True(Player.Animator.GetBool("onGround"));

            Play("axis Vertical 0", "axis Horizontal 1", "seconds 1");
            Assert.True(Player.transform.position.x > 4f);

        }

        [Fact]
        public void JumpRisesHigherWhileHeldAndLandsWithItsSound()
        {
            ToVillage("press Jump", "frames 1");
            Assert.True(Player.Animator.GetBool("jump"));
            Assert.True(Player.Rigidbody.velocity.y > 5f);
            // This is the height reached after a single-frame press; the held jump must beat it by
            // more than 0.3.
            float tap = MaxHeight();

            Play("hold Jump", "frames 1");
            float held = MaxHeight();
            Play("release Jump");
            Assert.True(held > tap + 0.3f);
            Assert.True(Player.Animator.GetBool("onGround"));
            // The landing sound is found through child indexes 8 then 4, so reordering the
            // player's children breaks this check.
            Assert.True(Player.transform.GetChild(8).GetChild(4).GetComponent<AudioSource>().isPlaying);
        }

        /// <summary>
        /// Runs 100 engine steps and returns the highest y seen. Because it starts at 0, a fall
        /// below 0 never lowers the result. The world keeps advancing, so the next call starts
        /// where this one ended.
        /// </summary>
        private static float MaxHeight()
        {
            float max = 0f;
            for (int i = 0; i < 100; i++)
            {
                EngineHost.Step();
                max = Mathf.Max(max, Player.transform.position.y);
            }
            return max;
        }

        [Fact]
        public void LockedJumpWithADirectionDashesOncePerCooldown()
        {
            // With a target locked, a horizontal direction plus Jump gives a dash whose animator
            // direction matches the axis value 1.
            ToVillage("goto Guardian", "press LockTarget", "axis Horizontal 1", "press Jump", "frames 12");
            Assert.Equal(1f, Player.Animator.GetFloat("dashHorizontal"));
            Vector3 afterDash = Player.transform.position;

            // A second dash inside the cooldown neither moves the player 2 units nor makes it
            // jump: vertical speed stays exactly 0.
            Play("press Jump", "frames 12");
            Assert.True(Vector3.Distance(afterDash, Player.transform.position) < 2f);
            Assert.Equal(0f, Player.Rigidbody.velocity.y);
        }

        [Fact]
        public void SwordHitsTheEnemyChargedAttackHitsHarderAndKickStuns()
        {
            // One swing leaves the enemy at 80%; the charged attack, held for 10 frames, takes it
            // down to 22%.
            Assert.Contains("enemy Guardian: Gardien 80%", ToVillage("goto Guardian", "press Attack", "seconds 1"));
            Assert.Contains("enemy Guardian: Gardien 22%", Play("hold Attack", "frames 10", "release Attack", "seconds 1"));

            Play("axis Kick 1", "frames 20", "axis Kick 0");
            Assert.True(GameObject.Find("Guardian").GetComponent<Fighter>().istunned);
        }

        [Fact]
        public void ShieldTakesItsProtectionOffTheDamageAndTheWeaponSetsTheSword()
        {
            // Blocking for a second ends at 95 health, where the unshielded hit in the damage test
            // leaves 90. The shield therefore absorbs 5 of the 10 points.
            ToVillage("goto Guardian", "hold ShieldKeyboard", "seconds 1");
            Assert.Equal(95, Player.Info.Health);
            Assert.True(Player.FightControler.GetComponentInChildren<ProtectorControler>().Collider.enabled);

            WeaponObject sabre = (WeaponObject)Example.Scenes.Assets.Get("Sabre").equipement;
            // Assigning the weapon pushes its damage (15 for this sabre) into the attacker
            // component and swaps the sword mesh.
            Player.FightControler.Weapon = sabre;
            Assert.Equal(15, Player.GetComponentInChildren<AttackerControler>().damage);
            Assert.Equal("Sabre", Player.transform.Find("Sword").GetComponent<MeshFilter>().mesh.name);
        }

        [Fact]
        public void LockOnSwitchesWithTheStickPassesOnFromTheDeadAndUnlocks()
        {
            Assert.Contains("enemy Guardian: Gardien 100% (locked)", ToVillage("goto Guardian", "press LockTarget"));
            // Pushing the camera stick for two frames moves the lock to the next enemy.
            Assert.Contains("enemy Sentinel: Gardien 100% (locked)", Play("axis CameraHorizontal 1", "frames 2", "axis CameraHorizontal 0"));

            // Zero health kills the locked enemy. Within five frames the lock passes to the
            // remaining enemy instead of dropping.
            Enemy("Sentinel").healthPoint = 0;
            Play("frames 5");
            Assert.Equal("Guardian", Player.EnemyLocker.LockedEnemy.name);
            Play("press LockTarget");
            // Pressing lock again clears both the player's locker and the camera controller.
            Assert.False(Player.EnemyLocker.OnLockMode);
            Assert.False(PlayerCameraControler.Instance.OnLockMode);
        }

        [Fact]
        public void HitsFlashAndLeaveAMomentOfInvincibilityFlamesBurnAndTheFountainHeals()
        {
            ToVillage("goto Guardian", "seconds 1");
            Assert.Equal(90, Player.Info.Health);
            Assert.True(Player.Animator.GetBool("damage"));
            // Reads the non-public FXMaterial through Example.Build.Get to check the fade of the
            // damage flash.
            Material fx = (Material)Example.Build.Get(DeadRenderer.Instance, "FXMaterial");
            Assert.True(fx.GetFloat("_Fade_Damage") > 0f);

            IDamageable damageable = Player;
            // A second hit straight after the first is ignored during the invincibility moment, so
            // health stays at 90.
            damageable.TakeDammage(new FightFeedBack.DamageFeedBack { damage = 10 });
            Assert.Equal(90, Player.Info.Health);

            Play("goto FlameThrower", "seconds 1");
            // One second in the flames takes more than 40 health.
            Assert.True(Player.Info.Health < 50);

            Player.Info.UseMana(20);
            // The fountain restores health to 100 and mana from 30 back to 50.
            Play("goto Fountain", "press Interact");
            Assert.Equal(100, Player.Info.Health);
            Assert.Equal(50, Player.Info.Mana);
        }

        [Fact]
        public void CameraRigFollowsTheLockAndJumpsAndTheVillageCameraFollowsThePlayer()
        {
            ToVillage("goto Guardian", "press LockTarget", "frames 1");
            Transform lockTarget = PlayerCameraControler.Instance.transform.Find("Lock Target");
            Assert.Equal(GameObject.Find("Guardian").transform.position, lockTarget.position);
            Assert.True(PlayerCameraControler.Instance.GetComponent<Animator>().GetBool("locked"));
            Play("press LockTarget", "press Jump", "frames 10");
            Assert.True(PlayerCameraControler.Instance.GetComponent<Animator>().GetBool("jumping"));

            Play("seconds 2", "goto Fountain", "frames 1");
            // The village camera should sit 1.6 up and 6 behind the player, within half a unit.
            Vector3 behind = Player.transform.position + new Vector3(0f, 1.6f, -6f);
            Assert.True(Vector3.Distance(behind, Camera.main.transform.position) < 0.5f);
            Assert.Equal("Fountain", CameraFocusPointManager.Instance.GetClosestPoint(Player.transform.position).name);
        }

        [Fact]
        public void ObjectsBetweenCameraAndPlayerFadeOutAndBack()
        {
            ToVillage();
            MeshRenderer pillar = GameObject.Find("Pillar").GetComponent<MeshRenderer>();
            // The pillar between camera and player starts faded. After walking forward and
            // waiting, it gets its normal shader back.
            Assert.Equal("AlphaFade", pillar.material.shader.name);
            Play("axis Vertical 1", "seconds 1", "axis Vertical 0", "seconds 2");
            Assert.NotEqual("AlphaFade", pillar.material.shader.name);
        }
    }
}
