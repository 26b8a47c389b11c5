using System;
using Example;
using UnityEngine;
using Xunit;

// Les scripts gardent leurs singletons en statiques : les tests passent un par un
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Chaque test part d'un monde vide et finit sans exception levée par un script
    /// </summary>
    public abstract class WorldTest : IDisposable
    {
        protected WorldTest()
        {
            // Scripts keep their singletons in statics, so the world is reset before every test.
            // English is fixed so the screen text matches the expected strings.
            EngineHost.Reset();
            LocalizationManager.CurrentLangue = LocalizationManager.Language.English;
        }

        // Joue les entrées comme tapées dans l'exemple ; renvoie l'écran qui suit
        protected static string Play(params string[] _lines)
        {
            foreach (string line in _lines)
            {
                // A message from any line fails the test on the line that caused it.
                Assert.Null(Program.Run(line));
            }
            return Program.Screen();
        }

        // Laisse tourner le jeu jusqu'à ce que la condition tienne, au plus _seconds
        protected static bool Until(Func<bool> _condition, float _seconds)
        {
            // The condition is checked before each step and once more at the end, so a condition
            // met on the last frame still counts. With zero seconds, no step is taken.
            for (float t = 0f; t < _seconds && !_condition(); t += EngineHost.FrameTime)
            {
                EngineHost.Step();
            }
            return _condition();
        }

        // Du menu de départ jusqu'au village, par la scène d'arrivée
        protected static string ToVillage(params string[] _lines)
        {
            Scenes.Start();
            // Three seconds cover the intro scene and four cover loading the village.
            Play("click Play", "seconds 3", "goto ToVillage", "seconds 4");
            return Play(_lines);
        }

        public void Dispose()
        {
            // Any error logged by a script fails the test, even when every assertion passed.
            Assert.Empty(EngineHost.Errors);
        }
    }
}
