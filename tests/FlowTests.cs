/*
 * Tests for the start menu, travel between scenes, the pause and options menus, checkpoints, death
 * and saving drive the game with text commands. They then check the returned screen text, the
 * active scene, the player's position and stored data. A test that needs a main save sets the
 * MainSaveScene key itself. The culture test puts the position file and the culture back in a
 * finally block, so later code reads the original data.
 */
using System.Globalization;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J1-J6 : menu de départ, voyages, menus de pause, options, points de sauvegarde, mort, sauvegardes
    /// </summary>
    public class FlowTests : WorldTest
    {
        /// <summary>
        /// Looked up on every access, so after a respawn or load it reflects the guardian as it is
        /// then.
        /// </summary>
        private static EnemyData Guardian
        {
            get { return GameObject.Find("Guardian").GetComponent<EnemyData>(); }
        }

        [Fact]
        public void StartMenuLoadShowsOnlyWithAMainSaveAndLeadsToItsScene()
        {
            Scenes.Start();
            // Without a MainSaveScene entry the menu offers no Load button.
            Assert.Contains("menu: Play | Options | Credits | Quit", Play("frames 1"));

            // Setting that key alone makes Load appear on the next frame, and it leads to the
            // Village start at (0, 0, -40).
            PlayerPrefs.SetString("MainSaveScene", "Village");
            Play("frames 1", "click Load", "seconds 4");
            Assert.Equal("Village", SceneManager.GetActiveScene().name);
            Assert.Equal(new Vector3(0f, 0f, -40f), PlayerManager.Instance.transform.position);
        }

        [Fact]
        public void StartMenuOpensOptionsAndCreditsCancelReturnsQuitQuits()
        {
            Scenes.Start();
            // Options opens the OPTION interface with an empty menu line, and Cancel closes it and
            // brings back the four buttons.
            Assert.Contains("menu: \nopen: OPTION", Play("click Options"));
            Assert.Contains("menu: Play | Options | Credits | Quit", Play("press Cancel"));
            Assert.False(GUIManager.instance.IsOpen(INTERFACE.OPTION));
            Assert.Contains("menu: Back", Play("click Credits"));
            // Cancel also leaves the credits, after which Quit ends the application.
            Assert.Contains("menu: Play | Options | Credits | Quit", Play("press Cancel", "click Quit"));
            Assert.True(Application.HasQuit);
        }

        [Fact]
        public void TriggerHidesTheHudThenPlacesAndSavesThePlayerAtTheSceneStart()
        {
            Scenes.Start();
            // While the scene loads, the screen text shows "loading..." and no HUD line.
            string loading = Play("click Play", "seconds 3", "goto ToVillage");
            Assert.Contains("loading...", loading);
            Assert.DoesNotContain("hud:", loading);

            // Four seconds later the player stands at the Village start and the HUD is back.
            Assert.Contains("scene: Village  player at (0, 0, -40)\nhud: hp 100/100", Play("seconds 4"));
            Play("goto Fountain");
            // Loading after a walk to the fountain returns the player to the start, so arriving
            // through the trigger saved that position.
            Saver.Instance.Load();
            Assert.Equal(new Vector3(0f, 0f, -40f), PlayerManager.Instance.transform.position);
        }

        [Fact]
        public void PyramidPortalLeadsToTheVillageThenToTheOutroOnceTheEarthBossIsDead()
        {
            // While the earth boss is alive, the portal leads back to the Village.
            ToVillage("goto ToPyramid", "seconds 4", "goto Portal", "press Interact", "seconds 4");
            Assert.Equal("Village", SceneManager.GetActiveScene().name);

            // Le boss tombe en plein combat (son combat est celui de J23)
            Play("goto ToPyramid", "seconds 4", "goto bossEarth", "seconds 1");
            // With the boss's health at 0, the same portal leads to OutroScene.
            GameObject.Find("bossEarth").GetComponent<EnemyData>().healthPoint = 0;
            Play("goto Portal", "press Interact", "seconds 4");
            Assert.Equal("OutroScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PauseMenusStopTimeBlockThePlayerAndCycle()
        {
            // An open menu stops time, so Time.timeScale is 0.
            string inventory = ToVillage("press Menu", "axis Vertical 1", "frames 10");
            Assert.Contains("scene: Village  player at (0, 0, -40)\nopen: INVENTORY", inventory);
            Assert.Equal(0f, Time.timeScale);

            // Three MenuNext presses go from INVENTORY to SYSTEM, and a fourth wraps back to
            // INVENTORY. MenuPrevious steps the other way.
            Assert.Contains("open: SYSTEM", Play("axis Vertical 0", "press MenuNext", "press MenuNext", "press MenuNext"));
            Assert.Contains("open: INVENTORY", Play("press MenuNext"));
            Assert.Contains("open: SYSTEM", Play("press MenuPrevious"));
            // Cancel closes every menu and sets timeScale back to 1.
            Assert.Contains("hud: hp 100/100", Play("press Cancel"));
            Assert.False(GUIManager.instance.SomeoneIsOpen());
            Assert.Equal(1f, Time.timeScale);
            // Cancel during play opens the SYSTEM menu directly, with its five buttons.
            Assert.Contains("open: SYSTEM: Resume | SaveGame | LoadGame | Lobby | QuitGame", Play("frames 1", "press Cancel"));
        }

        [Fact]
        public void OptionsSetVolumesSensitivityAndLanguageKeptAcrossClosing()
        {
            LocalizationManager.CurrentLangue = LocalizationManager.Language.Francais;
            Scenes.Start();
            // Values set before Cancel must still be shown when Options is opened again.
            Play("click Options", "set General -20", "set SensitivityY 3", "set Language English", "press Cancel");
            Assert.Contains("General -20  Music 0", Play("click Options"));
            ((AudioMixer)Build.Get(OptionsManager.instance, "mixer")).GetFloat("MainVolume", out float volume);
            Assert.Equal(-20f, volume);
            // The Y sensitivity becomes the maximum speed of the free-look camera's Y axis.
            Assert.Equal(3f, PlayerCameraControler.Instance.FreeLookCamera.m_YAxis.m_MaxSpeed);
            Assert.Equal(LocalizationManager.Language.English, LocalizationManager.CurrentLangue);
            // In English, the "Use" key translates to itself.
            Assert.Equal("Use", LocalizationManager.getString("Use"));
        }

        [Fact]
        public void DeathRespawnsAtTheLastCheckpointWithFullHealthAndEnemiesReset()
        {
            // The checkpoint is touched first, and the guardian is then hit so that it is hurt
            // before the player dies.
            ToVillage("goto CheckPoint", "frames 2", "goto Guardian", "press Attack", "seconds 1");
            Assert.True(Guardian.healthPoint < Guardian.maxHealthPoint);

            // After 15 seconds near the guardian the player is dead, shown by DEAD.
            Assert.Contains("  DEAD", Play("seconds 15"));
            // Five seconds later the player is back at the checkpoint at z = -26.5 with 100 health
            // and 50 mana.
            Assert.Contains("player at (0, 0, -26.5)\nhud: hp 100/100  mana 50/50", Play("seconds 5"));
            // The respawn also heals the guardian to its maximum, and one second later it is
            // moving again.
            Assert.Equal(Guardian.maxHealthPoint, Guardian.healthPoint);
            Vector3 guardian = Guardian.transform.position;
            Play("seconds 1");
            Assert.NotEqual(guardian, Guardian.transform.position);
            // Entering the pyramid still places the player at that scene's start, not at the
            // village checkpoint.
            Assert.Contains("scene: Pyramide  player at (0, 0, -40)", Play("goto ToPyramid", "seconds 4"));
        }

        [Fact]
        public void RespawnGoesToTheSetRespawnPositionElseToTheSceneStart()
        {
            ToVillage("goto Fountain");
            // With no respawn position set, Respawn uses the scene start.
            PlayerScenePosition.Instance.Respawn();
            Assert.Equal(new Vector3(0f, 0f, -40f), PlayerManager.Instance.transform.position);

            Play("goto Fountain");
            Vector3 fountain = PlayerManager.Instance.transform.position;
            // The fountain becomes the respawn point, so Respawn brings the player back there from
            // the guardian.
            PlayerScenePosition.Instance.SetRespawnPosition();
            Play("goto Guardian");
            PlayerScenePosition.Instance.Respawn();
            Assert.Equal(fountain, PlayerManager.Instance.transform.position);
        }

        [Fact]
        public void ScenePositionsKeepTheirNumbersWhateverTheCultureAndStartEmptyWithoutTheirFile()
        {
            ToVillage();
            // The file's text is kept so that the finally block can restore it.
            string file = Application.dataPath + "/Save/PlayerScenePosition.txt";
            string saved = File.ReadAllText(file);
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // fr-FR writes decimals with a comma. Saving under it and loading under the
                // invariant culture must still give 1.5 and -2.25, so the stored numbers cannot
                // depend on the culture.
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                PlayerManager.Instance.transform.position = new Vector3(1.5f, 0f, -2.25f);
                PlayerScenePosition.Instance.SetRespawnPosition();
                PlayerScenePosition.Instance.SaveData();
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                PlayerScenePosition.Instance.LoadData();
                Play("goto Guardian");
                PlayerScenePosition.Instance.Respawn();
                Assert.Equal(new Vector3(1.5f, 0f, -2.25f), PlayerManager.Instance.transform.position);

                // Without the file, LoadData leaves zero entries.
                File.Delete(file);
                PlayerScenePosition.Instance.LoadData();
                Assert.Equal(0, PlayerScenePosition.Instance.ElementQuantity);
            }
            finally
            {
                // The culture and the file are restored even when an assertion fails.
                CultureInfo.CurrentCulture = culture;
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void PlayerPrefsSupKeepsVectorsAndTellsWhetherAMainSaveExists()
        {
            // LoadIsActive follows whether MainSaveScene is set.
            Assert.False(PlayerPrefsSup.LoadIsActive());
            PlayerPrefs.SetString("MainSaveScene", "Village");
            Assert.True(PlayerPrefsSup.LoadIsActive());

            PlayerPrefsSup.SetVector3("Pos", new Vector3(1f, 2f, 3f));
            Assert.Equal(new Vector3(1f, 2f, 3f), PlayerPrefsSup.GetVector3("Pos", Vector3.zero));
            // After deletion, GetVector3 returns the default it is given, here Vector3.one.
            PlayerPrefsSup.DeleteVector3("Pos");
            Assert.Equal(Vector3.one, PlayerPrefsSup.GetVector3("Pos", Vector3.one));
            // Quaternions round-trip through the same storage.
            PlayerPrefsSup.SetQuaternion("Rot", new Quaternion(0f, 1f, 0f, 0f));
            Assert.Equal(new Quaternion(0f, 1f, 0f, 0f), PlayerPrefsSup.GetQuaternion("Rot", Quaternion.identity));
        }

        [Fact]
        public void SaverButtonsSaveAndLoadTheSaveables()
        {
            // Save at the fountain; a Load after walking to the guardian brings the player back
            // there.
            ToVillage("goto Fountain", "press Save");
            Vector3 fountain = PlayerManager.Instance.transform.position;
            Play("goto Guardian");
            Assert.NotEqual(fountain, PlayerManager.Instance.transform.position);
            Play("press Load");
            Assert.Equal(fountain, PlayerManager.Instance.transform.position);
        }

        [Fact]
        public void QuickLoadRestoresTheQuickSaveOnly()
        {
            // This F5 comes before any F1, and the guardian stays hurt.
            ToVillage("goto Guardian", "press Attack", "seconds 1", "key F5");
            Assert.True(Guardian.healthPoint < Guardian.maxHealthPoint);

            // The second F5 follows a quick save made with F1, and afterwards the guardian is at
            // full health.
            Play("key F1", "press Attack", "seconds 1", "key F5");
            Assert.Equal(Guardian.maxHealthPoint, Guardian.healthPoint);
        }

        [Fact]
        public void MainSaveRecordsTheSceneForTheStartMenuAndNotifies()
        {
            // Cancel opens the SYSTEM menu, and its SaveGame writes the main save and records
            // Village as the scene.
            Assert.Contains("notification: Save with sucess", ToVillage("press Cancel", "click SaveGame"));
            Assert.Equal("Village", PlayerPrefs.GetString("MainSaveScene"));
            // The LoadGame notification appears within three frames.
            Assert.Contains("notification: Load with sucess", Play("click LoadGame", "frames 3"));
        }
    }
}
