/*
 * Tests for the HUD match the screen text returned by the game commands against expected lines for
 * prompts, notifications, the key count, boss and enemy bars, and the world map of each scene.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J17 : le HUD, les notifications, les barres des ennemis et la carte du monde
    /// </summary>
    public class HudTests : WorldTest
    {
        [Fact]
        public void PromptNamesWhatIsInReachAndTheKeyIsCountedAndNotified()
        {
            // Near KR3 the prompt offers to use a key, and interacting with it gives the found-key
            // notification.
            Assert.Contains("prompt: Use Key", ToVillage("goto KR3"));
            Assert.Contains("notification: You have found key !", Play("press Interact", "frames 2"));
            // The key counter goes from 0 to 1 once Key is picked up.
            Assert.Contains("keys 0 x", Play("goto Key"));
            Assert.Contains("keys 1 x", Play("press Interact", "frames 2"));
            Assert.Contains("prompt: Take Potion", Play("goto ItemObject(Clone)"));
        }

        [Fact]
        public void NotificationsShowAtMostFiveForFiveSecondsEach()
        {
            ToVillage();
            // Seven notifications are sent, and only the first one has an icon.
            for (int i = 0; i < 7; i++)
            {
                NotificationSystem.instance.Notify("n" + i, i == 0 ? new Sprite() : null);
            }
            // At most five show at once: n0 to n4 are visible and n5 waits.
            string screen = Play("frames 10");
            Assert.Contains("notification: n4", screen);
            Assert.DoesNotContain("n5", screen);
            Assert.True(GameObject.Find("Viewport").transform.GetChild(0).Find("Icon").gameObject.activeSelf);
            Assert.False(GameObject.Find("Viewport").transform.GetChild(1).Find("Icon").gameObject.activeSelf);

            // After 5 seconds the first five expire, and n5 and n6 take their place.
            screen = Play("seconds 5");
            Assert.DoesNotContain("n4", screen);
            Assert.Contains("notification: n5\nnotification: n6", screen);
        }

        [Fact]
        public void BossBarShowsOnceTheBossSpotsThePlayerAndFollowsItsHealth()
        {
            string boss = ToVillage("goto ToPyramid", "seconds 4", "goto bossEarth", "seconds 1", "press Attack", "seconds 1");
            // One attack brings the golem to 98%, shown both on the boss bar and on its own enemy
            // bar.
            Assert.Contains("boss: Golem 98%\nenemy bossEarth: Golem 98%", boss);
        }

        [Fact]
        public void WorldMapShowsThePlayerOnTheSceneMapPansAndZooms()
        {
            ToVillage("goto Fountain");
            Vector3 p = PlayerManager.Instance.transform.position;
            string map = Play("press Menu", "press MenuNext", "frames 1");
            // The player mark is the world x and z doubled; for example, a player at (10, 0, 5) is
            // marked at (20, 10).
            Assert.Contains(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "map: WorldMap 400x400 at (150, 150), player mark at ({0:0.#}, {1:0.#})", p.x * 2f, p.z * 2f), map);
            // Holding Horizontal for three frames pans the map from x 150 to 142, and scroll 3
            // enlarges it from 400 to 440.
            Assert.Contains("map: WorldMap 400x400 at (142, 150)", Play("axis Horizontal 1", "frames 3", "axis Horizontal 0"));
            Assert.Contains("map: WorldMap 440x440", Play("scroll 3"));

            Play("press Cancel", "frames 1", "goto ToPyramid", "seconds 4");
            // At the pyramid start (0, 0, -40), the mark is at (0, -132), which is -40 times 3.3,
            // on the 330-wide map.
            Assert.Contains("map: PyramideMap 330x330 at (115, 115), player mark at (0, -132)", Play("press Menu", "press MenuNext", "frames 1"));

            Play("press Cancel", "frames 1", "goto ToVillage", "seconds 4", "goto ToDonjon", "seconds 4");
            Assert.Contains("map: Donjon2Map 330x330", Play("press Menu", "press MenuNext", "frames 1"));
        }
    }
}
