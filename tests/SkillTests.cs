/*
 * Checks skill unlocking, the selection wheel, mana costs, the fireball in aimed and locked modes,
 * the explosive breath, the rolling ball, the binoculars and the mega jump. Tests reach a skill
 * either through host commands (picking up a spell object, SkillSwap, or the wheel opened and
 * closed with Menu) or by setting SkillManager flags directly. The indexes used here are 0 for the
 * breath, 1 for the fireball and 2 for the ball. As the assertions show, mana starts at 50, the
 * breath and the fireball each cost 10, and the ball costs 2.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J18-J21 : le choix des compétences, la boule de feu, le souffle explosif, la boule, les jumelles et le méga saut
    /// </summary>
    public class SkillTests : WorldTest
    {
        private static SkillManager Skills
        {
            get { return SkillManager.Instance; }
        }

        private static PlayerInfo Info
        {
            get { return PlayerManager.Instance.Info; }
        }

        // Le souffle ramassé au village ; la boule de feu, que montre le boss de terre vaincu, débloquée comme son sort le fait
        private static void UnlockBothSpells()
        {
            // The breath is picked up in the village; the fireball flag is set directly, so no
            // boss fight is needed.
            ToVillage("goto Spell_Breath", "press Interact");
            Skills.FireballLock = true;
        }

        [Fact]
        public void SpellsUnlockTheSkillsAndSkillSwapSelectsTheFireball()
        {
            Assert.Contains("skill: Breath  breath unlocked\n", ToVillage("goto Spell_Breath", "press Interact", "frames 1"));
            // The first swap only shows the unlock notification and keeps the breath selected.
            Assert.Contains("notification: Unlock explosive breath !", Play("press SkillSwap", "frames 2"));
            Assert.Equal(0, Skills.SelectedSkillIndex);

            Play("goto ToPyramid", "seconds 4", "goto bossEarth", "seconds 1");
            // While the earth boss lives, the spell ball's light keeps a wide spot angle.
            Assert.False(GameObject.Find("SpellBall").transform.GetChild(0).GetComponent<Light>().spotAngle < 30f);
            GameObject.Find("bossEarth").GetComponent<EnemyData>().healthPoint = 0;
            Play("seconds 4", "goto Spell_Fireball", "press Interact", "frames 1");
            // Picking up the fireball spell removes the volumetric light.
            Assert.Null(GameObject.Find("VolumetricLight"));
            Assert.Contains("skill: Fireball  breath unlocked  fireball unlocked", Play("press SkillSwap", "frames 2"));
        }

        [Fact]
        public void SkillCircleSelectsByStickDirectionWhenItCloses()
        {
            // Holding the stick down for five frames, then opening and closing the wheel with two
            // Menu presses, makes the selection on close. Down gives index 2 and left gives index
            // 1.
            ToVillage("axis CameraVertical -1", "frames 5", "axis CameraVertical 0", "press Menu", "press Menu");
            Assert.Equal(2, Skills.SelectedSkillIndex);
            Play("axis CameraHorizontal -1", "frames 5", "axis CameraHorizontal 0", "press Menu", "press Menu");
            Assert.Equal(1, Skills.SelectedSkillIndex);
        }

        [Fact]
        public void SkillsNeedTheirUnlockAndMana()
        {
            // Nothing is unlocked yet, so Activate spends no mana.
            ToVillage("press Activate", "seconds 1");
            Assert.Equal(50, Info.Mana);
            Play("goto Spell_Breath", "press Interact");
            // 5 mana is below the breath's cost of 10, so the cast is refused and no breath area
            // spawns.
            Info.UseMana(45);
            Play("press Activate", "seconds 1");
            Assert.Equal(5, Info.Mana);
            Assert.Null(GameObject.Find("AreaBreath(Clone)"));
        }

        [Fact]
        public void AimedFireballFollowsItsLineThenFliesLightsATorchAndCancelDropsIt()
        {
            UnlockBothSpells();
            Play("press SkillSwap", "frames 1", "press Activate", "frames 2");
            // Play with no commands returns the current output, where the aiming fireball reports
            // its position.
            Assert.Contains("fireball at (0, 1, -36.5) aiming", Play());
            Assert.True(Skills.GetComponent<LineRenderer>().enabled);
            Assert.Equal("TargetCameraFireball", PlayerCameraControler.Instance.LockedTarget.name);
            // Aiming costs nothing; mana is only taken when the fireball leaves.
            Assert.Equal(50, Info.Mana);

            // Au clavier, Cancel ouvre aussi le menu système : on le referme
            string cancelled = Play("press Cancel", "frames 2");
            // Cancel drops the aimed fireball without spending mana.
            Assert.DoesNotContain("fireball", cancelled);
            Assert.Contains("open: SYSTEM", cancelled);
            Assert.Equal(50, Info.Mana);

            // The first Cancel closes the system menu. Activate then aims and a second Activate
            // fires, which costs 10, lights the torch and releases the camera lock.
            Play("press Cancel", "press Activate", "frames 2", "press Activate", "seconds 1");
            Assert.Equal(40, Info.Mana);
            Assert.True(GameObject.Find("Torch").GetComponent<TorcheFireball>().isOn);
            Assert.False(PlayerCameraControler.Instance.OnLockMode);
        }

        [Fact]
        public void LockedFireballFliesStraightAtOnce()
        {
            UnlockBothSpells();
            // With an enemy locked, a single Activate fires at once with no arc: vertical speed is
            // 0 and mana is already 40.
            Play("press SkillSwap", "frames 1", "goto Guardian", "press LockTarget", "press Activate", "frames 2");
            FireBall ball = Object.FindObjectOfType<FireBall>();
            Assert.True(ball.isLocked);
            Assert.Equal(0f, ball.GetComponent<Rigidbody>().velocity.y);
            Assert.Equal(40, Info.Mana);
        }

        [Fact]
        public void ExplosiveBreathStunsAndPushesTheEnemyInFront()
        {
            ToVillage("goto Spell_Breath", "press Interact", "goto Guardian", "press Activate", "seconds 0.5");
            Assert.Equal(40, Info.Mana);
            // Ses particules partent dans l'axe du joueur, en radians
            ParticleSystem particles = GameObject.Find("AreaBreathParticles(Clone)").GetComponent<ParticleSystem>();
            // The particles' Y start rotation is the player's yaw converted from degrees to
            // radians, matched to three decimals.
            Assert.Equal(PlayerManager.Instance.transform.eulerAngles.y * Mathf.Deg2Rad, particles.main.startRotationY.constant, 3);
            Fighter guardian = GameObject.Find("Guardian").GetComponent<Fighter>();
            Assert.True(guardian.istunned);
            // The enemy in front is stunned and thrown at more than 50 units per second.
            Assert.True(guardian.GetComponent<Rigidbody>().velocity.magnitude > 50f);
        }

        [Fact]
        public void BallRollsAndGivesThePlayerBackWhereItStops()
        {
            ToVillage("axis CameraVertical -1", "frames 5", "axis CameraVertical 0", "press Menu", "press Menu");
            // This leaves 5 mana. The ball still launches and costs 2, ending at 3.
            Info.UseMana(45);
            Play("press Activate", "frames 2");
            // The player object is switched off while the ball rolls in its place.
            Assert.False(PlayerManager.Instance.gameObject.activeSelf);
            GameObject ball = GameObject.Find("BallPlayer(Clone)");
            Assert.Equal(3, Info.Mana);

            Play("axis Vertical 1", "seconds 0.5", "axis Vertical 0");
            Assert.True(ball.transform.position.z > -38f);
            // Freiner ralentit fort dans tous les sens
            ball.GetComponent<Rigidbody>().velocity = new Vector3(-25f, 0f, 0f);
            Play("axis Vertical -1", "axis Vertical 0");
            // One brake input cuts a sideways speed of 25 units per second to below 21.
            Assert.True(ball.GetComponent<Rigidbody>().velocity.x > -21f);
            Play("seconds 0.5", "press Jump", "frames 1");
            Assert.True(ball.GetComponent<Rigidbody>().velocity.y > 0f);
            // Activate again ends the ball. The player comes back where the ball stopped, past z =
            // -38, and the ball is destroyed, which Unity's == reports as null.
            Play("press Activate", "frames 1");
            Assert.True(PlayerManager.Instance.gameObject.activeSelf);
            Assert.True(PlayerManager.Instance.transform.position.z > -38f);
            Assert.True(ball == null);
            // The scene change then places the player at the pyramid's arrival point (0, 0, -40).
            Assert.Contains("scene: Pyramide  player at (0, 0, -40)", Play("goto ToPyramid", "seconds 4"));
        }

        [Fact]
        public void BinocularZoomsAndBlocksTheMenusUntilCancelled()
        {
            // Pushing the stick right before closing the wheel selects the binoculars.
            ToVillage("axis CameraHorizontal 1", "frames 5", "axis CameraHorizontal 0", "press Menu", "press Menu", "press Activate", "frames 1");
            Assert.NotNull(GameObject.Find("BinocularFilter"));
            // While the binoculars are in use, the Menu press opens no inventory.
            Assert.DoesNotContain("open: INVENTORY", Play("axis Vertical 1", "frames 5", "axis Vertical 0", "press Menu"));
            // The POV is searched among inactive children too.
            Cinemachine.CinemachinePOV pov = Skills.GetComponentInChildren<Cinemachine.CinemachinePOV>(true);
            // Zoomed in, the view turns slower than 50 and narrows below 40 degrees. Cancel brings
            // these back to 100 and 40.
            Assert.True(pov.m_HorizontalAxis.m_MaxSpeed < 50f);
            Cinemachine.CinemachineVirtualCamera view = pov.GetComponent<Cinemachine.CinemachineVirtualCamera>();
            Assert.True(view.m_Lens.FieldOfView < 40f);

            Play("press Cancel", "frames 1");
            Assert.Null(GameObject.Find("BinocularFilter"));
            Assert.Equal(100f, pov.m_HorizontalAxis.m_MaxSpeed);
            Assert.Equal(40f, view.m_Lens.FieldOfView);
        }

        [Fact]
        public void MegaJumpChargesWhileHeld()
        {
            // Holding for one second charges a launch of about 16 units per second upwards,
            // compared to whole units.
            ToVillage("hold MegaJump", "seconds 1", "release MegaJump", "frames 1");
            Assert.Equal(16f, PlayerManager.Instance.Rigidbody.velocity.y, 0);
            Play("frames 30");
            Assert.True(PlayerManager.Instance.transform.position.y > 4f);
        }
    }
}
