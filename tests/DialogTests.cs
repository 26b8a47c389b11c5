/*
 * These tests drive the village scene with scripted commands such as goto, press, click, seconds
 * and frames. Each test except LazyTextsLoadOnlyWhenAsked starts with ToVillage and carries on
 * with Play, and both return a text transcript that the asserts search. Between commands, the
 * tests also read live scene objects found by name and manager singletons. Together they cover
 * dialog answers, typed text and language, how each PNJ type reacts, idle animations, lazily
 * loaded texts and a quest from its start to its end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J15-J16 : les dialogues des habitants et les quêtes
    /// </summary>
    public class DialogTests : WorldTest
    {
        /// <summary>
        /// Build.Get reads the private "notifications" field of NotificationSystem.instance, so the
        /// test sees notices still waiting in the queue even when the transcript does not show
        /// them.
        /// </summary>
        private static IEnumerable<string> Queued()
        {
            return ((Queue<NotificationSystem.Notif>)Build.Get(NotificationSystem.instance, "notifications")).Select(n => n.Text);
        }

        [Fact]
        public void ElderAnswersLeadToSubPhrasesAndClosingRestoresHim()
        {
            // Asking about the pyramid opens a sub-phrase whose only answer is Goodbye, and while
            // it is shown the elder's type reads Useless.
            Assert.Contains("Elder: Monsters came out of the pyramid and wounded my people. I need potions to heal them.\n"
                + "  answers: I will bring you three | Tell me about the pyramid | Goodbye", ToVillage("goto Elder", "press Interact", "seconds 3"));
            Assert.Contains("Elder: Nobody has come back from it for years.\n  answers: Goodbye", Play("click Tell me about the pyramid", "seconds 2"));
            PNJManager elder = GameObject.Find("Elder").GetComponent<PNJManager>();
            Assert.Equal(PNJType.Useless, elder.type);

            // Goodbye followed by Interact closes the dialog, and the elder must get back both his
            // Interactable type and the Interactable layer.
            Play("click Goodbye", "press Interact");
            Assert.False(GUIManager.instance.IsOpen(INTERFACE.DIALOG));
            Assert.Equal(PNJType.Interactable, elder.type);
            Assert.Equal(LayerMask.NameToLayer("Interactable"), elder.gameObject.layer);
        }

        [Fact]
        public void InteractWhileTypingShowsTheWholeLineInTheChosenLanguage()
        {
            LocalizationManager.CurrentLangue = LocalizationManager.Language.Francais;
            // Six frames stop the typing partway, so only a prefix of the French line is visible.
            // Interact then shows the full line together with the French answer.
            Assert.Contains("Merchant: Bienv", ToVillage("goto Merchant", "press Interact", "frames 6"));
            Assert.Contains("Merchant: Bienvenue dans ma boutique, voyageur !\n  answers: Suivant", Play("press Interact"));
        }

        [Fact]
        public void RandomWalkerAndTextlessPnjsBehaveByType()
        {
            string random = ToVillage("goto Villager", "press Interact", "seconds 3");
            // The offset 10 is the length of "Villager: ". For example, "…Villager: Hello\n
            // answers: Exit" gives "Hello", the text up to the first newline.
            string line = random.Substring(random.IndexOf("Villager: ") + 10).Split('\n')[0];
            string[] lines = Enumerable.Range(0, 9).Select(i => LocalizationManager.getString("RandomPhrasePNJ" + i)).ToArray();
            Assert.Contains(line, lines);
            // If one of the nine texts were empty, an empty extracted line would pass the Contains
            // check without proving anything.
            Assert.DoesNotContain(string.Empty, lines);

            // The Peddler opens the trade interface instead of a dialog. The Beggar only queues
            // the DialogNoInventory notice, which Queued checks.
            Play("click Exit", "press Interact", "goto Peddler", "press Interact");
            Assert.True(GUIManager.instance.IsOpen(INTERFACE.TRADE));
            Play("click Close", "goto Beggar", "press Interact");
            Assert.Contains(LocalizationManager.getString("DialogNoInventory"), Queued());

            // The Walker's position is taken before and after two seconds, and the two must
            // differ.
            Vector3 walker = GameObject.Find("Walker").transform.position;
            Play("seconds 2");
            Assert.NotEqual(walker, GameObject.Find("Walker").transform.position);
        }

        [Fact]
        public void IdlePnjsCycleTheirAnimations()
        {
            ToVillage("seconds 15");
            Animator merchant = GameObject.Find("Merchant").GetComponent<Animator>();
            // The merchant may be at either step of his idle cycle after 15 seconds, so either
            // flag is accepted, but he must never be walking.
            Assert.True(merchant.GetBool("speak") || merchant.GetBool("quest"));
            Assert.False(merchant.GetBool("walking"));
            Assert.True(GameObject.Find("Walker").GetComponent<Animator>().GetBool("walking"));
        }

        [Fact]
        public void LazyTextsLoadOnlyWhenAsked()
        {
            // Ordinal sorting gives a culture-independent file order, so a phrase index such as 1
            // always points to the same text.
            List<TextAsset> english = Directory.GetFiles(Application.dataPath + "/Texts", "*_English.xml").OrderBy(f => f, System.StringComparer.Ordinal)
                .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToList();
            TextsLoadingManager texts = EngineHost.Build(() => Build.Add<TextsLoadingManager>(new GameObject("Texts"),
                ("loadingMethod", TextLoadingMethod.lazyLoad), ("texts", english)));
            EngineHost.Step();
            // With lazyLoad, one engine step loads no phrase at all, so every slot is still null.
            Assert.All(texts.Phrases, p => Assert.Null(p));

            Phrase merchant = texts.requestPhrase(1);
            Assert.Equal("Welcome to my shop, traveller!", merchant.phrases[0]);
            // Asking again returns the same instance, and slot 0 stays null, so only the requested
            // phrase was loaded.
            Assert.Same(merchant, texts.requestPhrase(1));
            Assert.Null(texts.Phrases[0]);
            Assert.Null(texts.requestPhrase(3));
        }

        [Fact]
        public void ElderQuestIsAddedAdvancedByItsObjectivesAndEnded()
        {
            Assert.Contains("notification: Quest \"The elder's remedy\" added to book.",
                ToVillage("goto Elder", "press Interact", "seconds 3", "click I will bring you three", "seconds 3", "click Exit", "press Interact"));

            // Each objective is completed by its own event: picking up the item, setting the
            // Guardian's health to zero, and entering PyramidZone.
            string village = Play("goto ItemObject(Clone)", "press Interact", "frames 2");
            Assert.Contains("notification: Objective \"Gather 3 potions\" has ended", village);
            GameObject.Find("Guardian").GetComponent<EnemyData>().healthPoint = 0;
            Assert.Contains("notification: Objective \"Defeat a guardian\" has ended", Play("frames 5"));
            Assert.Contains("notification: Objective \"Reach the pyramid\" has ended", Play("goto PyramidZone", "frames 2"));

            // Menu then MenuNext opens the quest book page, which lists each objective with its
            // count and percentage.
            string book = Play("press Menu", "press MenuNext", "frames 1");
            Assert.Contains("quests: The elder's remedy\n  details: The elder's remedy | The elder needs potions to heal his people. | Gather 3 potions | 3/3 (100%) | Defeat a guardian | 1/1 (100%)", book);

            Play("press Cancel", "goto Elder", "press Interact", "seconds 3");
            Assert.Contains("notification: Quest \"The elder's remedy\" ended and removed from book.", Play("click End quest\"The elder's remedy\"", "frames 1"));
            Assert.Empty(QuestsManager.instance.QuestBook);
        }

        [Fact]
        public void PhraseWhoseQuestAnswersAreAllGoneStillOffersAnExit()
        {
            ToVillage("goto Elder", "press Interact", "seconds 3", "click I will bring you three", "seconds 3");
            // The phrase's only answer carries questID 0, which was already taken in the dialog
            // above, so the dialog must still fall back to an Exit answer.
            Phrase phrase = new Phrase();
            phrase.phrases.Add("Back already?");
            phrase.answers.Add(new Answer { text = "I will bring you three", result = new Phrase(), questID = 0 });
            DialogManager.instance.setPhrase(phrase);
            Assert.Contains("Elder: Back already?\n  answers: Exit", Play("seconds 2"));
        }

        [Fact]
        public void WaitingObjectivesCountOnlyOnceUnlockedAndTheQuestDoorOpensWithTheQuest()
        {
            ToVillage("goto PyramidDoor", "press Interact");
            Assert.False(GameObject.Find("PyramidDoor").GetComponent<Animator>().GetBool("OpenPyra"));

            QuestsManager.instance.AddQuestToBook(Scenes.Assets.Quests[0]);
            Play("goto PyramidZone", "frames 2");
            Quest quest = QuestsManager.instance.QuestBook[0];
            // The quest was added straight to the book, so visiting the zone must not yet count
            // for objective 2.
            Assert.Equal(0, quest.getObjectiveProgress(2));
            Assert.Equal(2, quest.getObjectiveProgress(0));

            // Once the quest is in the book, interacting with the door sets OpenPyra.
            Play("goto PyramidDoor", "press Interact");
            Assert.True(GameObject.Find("PyramidDoor").GetComponent<Animator>().GetBool("OpenPyra"));
        }
    }
}
