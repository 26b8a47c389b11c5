/*
 * Starts the host from its menu, plays through to the intro scene, and checks the stalker's
 * dialogue and the host's command errors. Program.Run executes one command and returns null on
 * success or an error message otherwise; Program.Screen returns the current screen text.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le démarrage : l'hôte construit le menu, Play mène à la scène d'arrivée, le rôdeur vient parler
    /// </summary>
    public class StartTests : WorldTest
    {
        [Fact]
        public void PlayLeadsToIntroSceneWhereTheStalkerComesToTalk()
        {
            Scenes.Start();
            Assert.Contains("menu: Play | Options | Credits | Quit", Program.Screen());

            Assert.Null(Program.Run("click Play"));
            // Two seconds give the scene load time to finish before the scene is checked.
            EngineHost.Seconds(2f);
            Assert.Equal("IntroScene", SceneManager.GetActiveScene().name);
            Assert.Equal(Vector3.zero, PlayerManager.Instance.transform.position);

            Program.Run("goto Stalker");
            EngineHost.Seconds(2f);
            Assert.True(GUIManager.instance.IsOpen(INTERFACE.DIALOG));
            Assert.Contains("Stalker: Hey, you! Wait! Have you seen the pyramid?\n  answers: Not yet", Program.Screen());
        }

        [Fact]
        public void InputsWithoutTheirNumberAreReportedAndTheHostGoesOn()
        {
            Scenes.Start();
            // A malformed command returns its message, and the host keeps accepting commands, as
            // the last valid one shows.
            Assert.Equal("frames needs a whole number", Program.Run("frames"));
            Assert.Equal("seconds needs a number", Program.Run("seconds soon"));
            Assert.Equal("axis needs a name and a number", Program.Run("axis Horizontal"));
            Assert.Null(Program.Run("frames 1"));
        }
    }
}
