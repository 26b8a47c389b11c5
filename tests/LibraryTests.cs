/*
 * Checks library pieces that run without a loaded scene: angle clamping and Bezier math, the arrow
 * launch velocity, camera visibility, frame-driven and coroutine-driven lerps, localised strings
 * with the per-language key table, dialogue XML files and jump steps. Tests that depend on time
 * advance the engine themselves with EngineHost.Step or EngineHost.Seconds before reading values,
 * so each assertion depends on how much simulated time has passed. The localisation test writes
 * the static current language and leaves it on French, and it registers keys in the manager's
 * shared table.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J28 : les pièces de la bibliothèque qui tournent sans scène
    /// </summary>
    public class LibraryTests : WorldTest
    {
        /// <summary>
        /// Empty component whose only role is to give the async lerps a MonoBehaviour to run their
        /// coroutines on.
        /// </summary>
        private class Holder : MonoBehaviour { }

        [Fact]
        public void MathLibClampsAnglesAndFollowsCurves()
        {
            // 725 degrees is two full turns plus 5, which already lies inside [-90, 90]. -400 is
            // one turn below -40, which is outside [-30, 30], so the expected result is the lower
            // bound -30. Both values are compared to three decimals.
            Assert.Equal(5f, MathLib.ClampAngle(725f, -90f, 90f), 3);
            Assert.Equal(-30f, MathLib.ClampAngle(-400f, -30f, 30f), 3);
            // At t = 0.5 the quadratic weights are 0.25, 0.5 and 0.25, so the point is 0.5·(1, 2,
            // 0) + 0.25·(2, 0, 0) = (1, 1, 0).
            Vector3 mid = MathLib.PosAtForQuadraticBezierCurve(Vector3.zero, new Vector3(1f, 2f, 0f), new Vector3(2f, 0f, 0f), 0.5f);
            Assert.Equal(new Vector3(1f, 1f, 0f), mid);
            // At t = 1 a cubic curve must return its last control point exactly, whatever the
            // middle points are.
            Assert.Equal(new Vector3(2f, 0f, 0f), MathLib.PosAtForCubicBezierCurve(Vector3.zero, Vector3.up, Vector3.one, new Vector3(2f, 0f, 0f), 1f));
        }

        [Fact]
        public void ArrowVelocityLandsOnTheTarget()
        {
            Vector3 from = Vector3.zero;
            Vector3 target = new Vector3(10f, 0f, 0f);
            // The arc value is both the input the velocity is solved for and the launch elevation
            // checked below.
            Vector3 v = MathLib.VelocityForArrow(from, target, MathLib.archeryArc);

            // Vol balistique sous la gravité du moteur jusqu'à la verticale de la cible
            float t = target.x / v.x;
            // Vertical position after covering the horizontal distance at constant horizontal
            // speed. It uses the engine's own gravity, whose y is negative, so the check follows
            // any change to Physics.gravity.
            float height = v.y * t + 0.5f * Physics.gravity.y * t * t;
            // Ending at the target's height (0 here) within two decimals shows that the velocity
            // accounts for gravity over the whole flight.
            Assert.Equal(target.y, height, 2);
            // The angle between the velocity and its horizontal projection is the launch
            // elevation, which must match archeryArc within one decimal.
            Assert.Equal(MathLib.archeryArc, Vector3.Angle(new Vector3(v.x, 0f, v.z), v), 1);
        }

        [Fact]
        public void IsOnCameraOnlyForPointsInFrontAndInsideTheScreen()
        {
            // A fresh camera sits at the origin looking down +z with default settings. The points
            // tested are in front, behind, and in front but far to the side, outside the view.
            Camera cam = new GameObject("Camera").AddComponent<Camera>();
            Assert.True(MathLib.IsOnCamera(cam, new Vector3(0f, 0f, 10f)));
            Assert.False(MathLib.IsOnCamera(cam, new Vector3(0f, 0f, -10f)));
            Assert.False(MathLib.IsOnCamera(cam, new Vector3(50f, 0f, 10f)));
        }

        [Fact]
        public void DynamicLerpFollowsTheTargetOverTheFrames()
        {
            // Built with 1 as its rate, so travelling 2 units lasts 2 seconds, as the note below
            // says.
            DynamicLerp lerp = new DynamicLerp(1f);
            // Durée proportionnelle à l'écart : 2 unités -> 2 secondes
            for (int i = 0; i < 50; i++)
            {
                // Fifty engine steps are expected to make up one second, so the value should sit
                // halfway, at 1.
                EngineHost.Step();
                lerp.Update(2f);
            }
            Assert.Equal(1f, lerp.Value, 2);

            // Une nouvelle cible est ignorée tant que le lerp en cours n'est pas fini
            lerp.Update(-5f, 1f);
            Assert.Equal(2f, lerp.Value, 3);
            // Even with the previous lerp ended, a target only 0.005 away still reads as 2 to
            // three decimals.
            lerp.Update(2.005f, 1f);
            Assert.Equal(2f, lerp.Value, 3);

            // Setting Value directly and then asking for the same target must leave it exactly at
            // 7, with no drift.
            lerp.Value = 7f;
            lerp.Update(7f, 1f);
            Assert.Equal(7f, lerp.Value);
        }

        [Fact]
        public void DynamicVector3LerpWithConstantDuration()
        {
            // With constant duration the 0.5 s span no longer scales with distance, so each 0.25 s
            // update covers exactly half the path: first (10, -4, 1) / 2 = (5, -2, 0.5), then the
            // full target.
            DynamicVector3Lerp lerp = new DynamicVector3Lerp(0.5f);
            lerp.UseConstantDuration = true;
            lerp.Update(new Vector3(10f, -4f, 1f), 0.25f);
            Assert.Equal(new Vector3(5f, -2f, 0.5f), lerp.Value);
            lerp.Update(new Vector3(10f, -4f, 1f), 0.25f);
            Assert.Equal(new Vector3(10f, -4f, 1f), lerp.Value);
        }

        [Fact]
        public void AsyncLerpsRunOnTheBehavioursCoroutine()
        {
            Holder holder = new GameObject("Holder").AddComponent<Holder>();
            AsyncLerp lerp = new AsyncLerp();
            AsyncVector3Lerp vectorLerp = new AsyncVector3Lerp();
            lerp.StartLerp(holder, 0f, 10f, 1f);
            vectorLerp.StartLerp(holder, Vector3.zero, new Vector3(0f, 4f, 0f), 1f);

            // At half of the 1 s duration, 0 → 10 reads 5 and 0 → 4 reads 2, both compared to
            // whole units.
            EngineHost.Seconds(0.5f);
            Assert.True(lerp.Running);
            Assert.Equal(5f, lerp.Value, 0);
            Assert.Equal(2f, vectorLerp.Value.y, 0);

            // Stopping the vector lerp through the holder must leave the other lerp on that same
            // holder running.
            vectorLerp.StopLerp(holder);
            float stopped = vectorLerp.Value.y;
            // After 1.1 s in total, the float lerp has ended exactly on 10. The stopped vector
            // lerp keeps the value it had when it was stopped.
            EngineHost.Seconds(0.6f);
            Assert.False(lerp.Running);
            Assert.Equal(10f, lerp.Value);
            Assert.False(vectorLerp.Running);
            Assert.Equal(stopped, vectorLerp.Value.y);
        }

        [Fact]
        public void LocalisedStringFollowsTheLanguage()
        {
            // Entries are indexed by language: French first, English second, as the assertions
            // below show.
            LocalisedString hello = new LocalisedString(new List<string> { "Bonjour", "Hello" });
            LocalisedString world = new LocalisedString(new List<string> { " monde" });

            LocalizationManager.CurrentLangue = LocalizationManager.Language.Francais;
            // Concatenation keeps each part localised and resolves the parts at conversion time.
            // With English selected, the French-only part adds nothing, which gives "Hello !".
            Assert.Equal("Bonjour monde !", (string)(hello + world + " !"));
            LocalizationManager.CurrentLangue = LocalizationManager.Language.English;
            Assert.Equal("Hello !", (string)(hello + world + " !"));
            Assert.Equal(string.Empty, world.ToString());

            // Each key holds one string per language. A key with no entry at all gives an empty
            // string.
            LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "TestKey", "Oui");
            LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "TestKey", "Yes");
            Assert.Equal("Yes", LocalizationManager.getString("TestKey"));
            Assert.Equal("", LocalizationManager.getString("MissingKey"));
            LocalizationManager.CurrentLangue = LocalizationManager.Language.Francais;
            Assert.Equal("Oui", LocalizationManager.getString("TestKey"));
            // Une clé sans la langue choisie ne donne rien ; un objet du moteur donne son nom
            LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "EnglishOnly", "Only");
            Assert.Equal("", LocalizationManager.getString("EnglishOnly"));
            // Implicit conversion from a GameObject takes the object's name.
            LocalisedString named = new GameObject("Torch");
            Assert.Equal("Torch", named.ToString());
        }

        [Fact]
        public void DialogueXmlRoundTrip()
        {
            // A GUID in the name keeps this temporary file apart from any other run's.
            string file = Path.Combine(Path.GetTempPath(), "dialog-" + System.Guid.NewGuid() + ".xml");
            Phrase longPhrase = new Phrase();
            longPhrase.phrases.Add("Bienvenue au village d'Azur, voyageur venu de loin !");
            Answer answer = new Answer { text = "Qui es-tu ?", type = AnswerType.Default, result = new Phrase() };
            answer.result.phrases.Add("Le marchand.");
            longPhrase.answers.Add(answer);

            // Réécrire un texte plus court à la place d'un plus long le laisse lisible
            DialogManager.WriteXml(file, longPhrase);
            Phrase shortPhrase = new Phrase();
            shortPhrase.phrases.Add("Salut.");
            // The second, shorter write goes over the longer first file. The read below only
            // passes if none of the longer document remains after the new one.
            DialogManager.WriteXml(file, shortPhrase);
            Assert.Equal(new[] { "Salut." }, DialogManager.ReadXml(file).phrases);

            DialogManager.WriteXml(file, longPhrase);
            Phrase read = DialogManager.ReadXml(file);
            // The file is deleted before the assertions, so a failing check doesn't leave it in
            // the temp folder.
            File.Delete(file);
            Assert.Equal(longPhrase.phrases, read.phrases);
            Assert.Equal("Qui es-tu ?", read.answers[0].text);
            Assert.Equal("Le marchand.", read.answers[0].result.phrases[0]);
            // A quest id never set on the answer comes back as -1 after the round trip.
            Assert.Equal(-1, read.answers[0].questID);
        }

        [Fact]
        public void JumpStepPicksTheLatestStepReached()
        {
            // The steps are given out of time order (0, 0.5, 0.2), so the lookup must pick the
            // latest start time reached, not the last array entry. At 0.3 that is the 0.2 step
            // (force 7). At exactly 0.5 it is the 0.5 step (force 4), so the bound is inclusive.
            // Before 0 there is no step, which gives null.
            JumpStep[] steps = { Step(0f, 10f), Step(0.5f, 4f), Step(0.2f, 7f) };
            Assert.Equal(7f, JumpStep.GetStep(steps, 0.3f).Force);
            Assert.Equal(4f, JumpStep.GetStep(steps, 0.5f).Force);
            Assert.Null(JumpStep.GetStep(steps, -0.1f));
        }

        /// <summary>
        /// Writes the non-public fields time and force by reflection. Renaming either field fails
        /// at run time with a null FieldInfo rather than at compile time.
        /// </summary>
        private static JumpStep Step(float _time, float _force)
        {
            JumpStep step = new JumpStep();
            typeof(JumpStep).GetField("time", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(step, _time);
            typeof(JumpStep).GetField("force", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(step, _force);
            return step;
        }
    }
}
