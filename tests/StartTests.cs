using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le démarrage : l'hôte construit le menu, Play mène à la scène d'arrivée, le marchand parle
    /// </summary>
    public class StartTests : WorldTest
    {
        [Fact]
        public void PlayLeadsToIntroSceneWhereTheMerchantTalks()
        {
            Scenes.Start();
            Assert.Contains("menu: Play | Options | Credits | Quit", Program.Screen());

            Assert.Null(Program.Run("click Play"));
            EngineHost.Seconds(2f);
            Assert.Equal("IntroScene", SceneManager.GetActiveScene().name);
            Assert.Equal(Vector3.zero, PlayerManager.Instance.transform.position);

            Program.Run("goto Merchant");
            Program.Run("press Interact");
            EngineHost.Seconds(2f);
            Assert.True(GUIManager.instance.IsOpen(INTERFACE.DIALOG));
            Assert.Contains("Merchant: Welcome to my shop, traveller!\n  answers: Next", Program.Screen());
        }
    }
}
