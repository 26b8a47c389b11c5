/*
 * Runs the on-screen conversation with one NPC. A single instance finds its text, name and answer
 * UI by name, types each line of the current Phrase letter by letter, then builds answer buttons.
 * Those buttons advance the line, open another Phrase, start or end a quest, open trade, or raise
 * the toClose flag. setPNJ must be called before setPhrase, because setPhrase starts the typing
 * coroutine, which reads pnj.name before its first yield. The NPC's type is parked as Useless
 * during the talk and restored in OnDisable. Phrase and Answer form the tree that ReadXml and
 * WriteXml load from and save to XML files.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogManager : MonoBehaviour
{
    public static DialogManager instance;

    private Text UItext;
    private Transform UIanswers;
    private Text UINamePnj;
    public Transform UIanswerPrefab;

    [Range(0, 50)]
    public float typeSpeed;

    PNJManager pnj;
    Phrase currentConv;
    PNJType oldType;
    public bool toClose = false;

    int currentLine = -1;
    bool isTyping = false;
    bool cancelTyping = false;

    private void Awake()
    {
        
        // Only the first instance survives; a duplicate destroys its GameObject and returns before
        // it can look up UI or register strings.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        // GameObject.Find only sees active objects, so these three UI objects must be active in
        // the scene when Awake runs.
        UItext = GameObject.Find("UI_Dialog_Text").GetComponent<Text>();
        UIanswers = GameObject.Find("UI_Dialog_Answers").transform;
        UINamePnj = GameObject.Find("UI_PNJ_Name").GetComponent<Text>();

        // Registers the French and English texts used for buttons and notifications; setupAnswers,
        // EndQuest and startTradeInstance look them up by key.
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogNoInventory", "Cette personne n'a rien a vendre.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogNoInventory", "This person have nothing to sell.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogEndQuest", "Terminer \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogEndQuest", "End quest\"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogEndQuestNotif1", "La quete \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogEndQuestNotif1", "Quest \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogEndQuestNotif2", "\" est terminée");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogEndQuestNotif2", "\" ended and removed from book.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogNextButton", "Suivant");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogNextButton", "Next");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "DialogExitButton", "Partir");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "DialogExitButton", "Exit");
    }

    /// <summary>
    /// Write-only. A true value stops the current typing loop after its next wait, and only while a
    /// line is being typed; false is ignored, so callers cannot clear a pending cancel through it.
    /// </summary>
    public bool CancelTyping
    {
        set
        {
            if(value && isTyping)
                cancelTyping = value;
        }
    }

    /// <summary>
    /// Each time the dialog is shown again, typing state is reset and the line index goes back to
    /// the first line.
    /// </summary>
    void OnEnable()
    {
        isTyping = false;
        cancelTyping = true;
        currentLine = 0;
    }

    private void Update()
    {
        // Passes the selected answer to GUIManager.ScrollReposition together with the answer list;
        // when nothing is selected, the first answer is selected so keyboard or pad navigation has
        // a focus.
        if(EventSystem.current.currentSelectedGameObject != null)
        {
            GUIManager.ScrollReposition(EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>(), UIanswers.GetComponent<RectTransform>() );
        }
        else
        {
            if(UIanswers.childCount > 0)
            {
                EventSystem.current.SetSelectedGameObject(UIanswers.GetChild(0).gameObject);
            }
        }
    }

    IEnumerator TextScroll()
    {
        if (UINamePnj != null)
            UINamePnj.text = pnj.name;
        // Destroy is deferred to the end of the frame, so DetachChildren empties UIanswers right
        // away; otherwise the old buttons would still be counted by childCount and GetChild(0) in
        // setupAnswers.
        for(int i = 0; i < UIanswers.childCount; i++)
        {
            Destroy(UIanswers.GetChild(i).gameObject);
        }
        UIanswers.DetachChildren();
        // A null conversation, or a line index past the end, leaves the text untouched and only
        // clears the buttons.
        if (currentConv != null && currentConv.phrases.Count > currentLine)
        {

            int letter = 0;
            UItext.text = string.Empty;
            cancelTyping = false;
            // Each step shows one more letter and waits 1/typeSpeed real seconds, so time scale
            // does not slow it. For "Hello" at typeSpeed 20 it shows "", "H", "He" and "Hel" 0.05
            // s apart, then the full line below. isTyping turns true only after the first wait, so
            // CancelTyping is ignored before that.
            while (!cancelTyping && letter < currentConv.phrases[currentLine].Length - 1)
            {
                UItext.text = currentConv.phrases[currentLine].Substring(0, letter);
                letter++;
                yield return new WaitForSecondsRealtime(1/typeSpeed);
                isTyping = true;
            }

                UItext.text = currentConv.phrases[currentLine];
                setupAnswers();
            isTyping = false;
            cancelTyping = false;
        }
        yield return null;
    }

    void setupAnswers()
    {
        // Any line but the last gets a single Next button that advances currentLine and retypes;
        // only the last line shows the Phrase's answers.
        if(currentLine < currentConv.phrases.Count - 1)
        {
            Transform answerButton = Instantiate(UIanswerPrefab, UIanswers);
            answerButton.GetComponentInChildren<Text>().text = LocalizationManager.getString("DialogNextButton");
            answerButton.GetComponent<Button>().onClick.AddListener(()=> { currentLine++; StartCoroutine(TextScroll()); });
        }
        else
        {
            for (int i = 0; i < currentConv.answers.Count; i++)
            {
                Transform answerButton = Instantiate(UIanswerPrefab, UIanswers);

                answerButton.GetComponentInChildren<Text>().text = currentConv.answers[i].text;
                answerButton.GetComponent<Button>().onClick.RemoveAllListeners();
                // A quest answer becomes a start button if the quest is not in the book, and an
                // end button if it is in the book and ended. It is removed if the quest is still
                // in progress or the ID has no quest. The type-based listener below is added on
                // top of the quest listener.
                if(currentConv.answers[i].questID > -1)
                {
                    if (QuestsManager.instance.Quests.Length > currentConv.answers[i].questID && QuestsManager.instance.Quests[currentConv.answers[i].questID] != null)
                    {
                        QuestInfo q = QuestsManager.instance.Quests[currentConv.answers[i].questID];
                        if (!QuestsManager.instance.BookContain(q))
                        {
                            answerButton.GetComponent<Button>().onClick.AddListener(() => { StartQuest(q); });
                        }
                        else
                        {
                            if (QuestsManager.instance.getQuestFromBook(q).IsEnded())
                            {
                                answerButton.GetComponent<Button>().onClick.AddListener(() => { EndQuest(q); });
                                answerButton.GetComponentInChildren<Text>().text = LocalizationManager.getString("DialogEndQuest") + q.nom + "\"";
                            }
                            else
                            {
                                // SetParent(null) takes the destroyed button out of UIanswers at
                                // once, so the childCount check below does not count it.
                                Destroy(answerButton.gameObject);
                                answerButton.SetParent(null);
                            }
                        }
                    }
                    else
                    {
                        Destroy(answerButton.gameObject);
                        answerButton.SetParent(null);
                    }

                }


                if (answerButton != null)
                {
                    switch (currentConv.answers[i].type)
                    {
                        case AnswerType.Trade:
                            answerButton.GetComponent<Button>().onClick.AddListener(() => { startTradeInstance(); });
                            break;
                        case AnswerType.Exit:
                            answerButton.GetComponent<Button>().onClick.AddListener(() => { leave(); });
                            break;
                        default:
                            // A default answer leads to its result Phrase if that has lines;
                            // otherwise it ends the talk.
                            if (currentConv.answers[i].result.phrases.Count > 0)
                            {
                                Phrase nextPhrase = currentConv.answers[i].result;
                                answerButton.GetComponent<Button>().onClick.AddListener(() => { setPhrase(nextPhrase); });
                            }
                            else
                            {
                                answerButton.GetComponent<Button>().onClick.AddListener(() => { leave(); });
                            }
                            break;
                    }
                }
            }
            // If every answer was removed or the Phrase has none, a lone Exit button keeps the
            // dialog closable.
            if (UIanswers.childCount <= 0)
            {
                    Transform exitButton = Instantiate(UIanswerPrefab, UIanswers);

                exitButton.GetComponentInChildren<Text>().text = LocalizationManager.getString("DialogExitButton");
                exitButton.GetComponent<Button>().onClick.RemoveAllListeners();
                exitButton.GetComponent<Button>().onClick.AddListener(() => { leave(); });
            }
        }
        // Both branches leave at least one button under UIanswers, so child 0 exists here.
        EventSystem.current.SetSelectedGameObject(UIanswers.GetChild(0).gameObject);
    }

    void OnDisable()
    {
        // Undoes setPNJ: restores the NPC's saved type, puts it back on the Interactable layer and
        // disables its sphere trigger, so a Stalker's trigger no longer fires right after the
        // talk.
        if (pnj != null)
        {
            pnj.type = oldType;
            pnj.gameObject.layer = LayerMask.NameToLayer("Interactable");
            if (pnj.GetComponent<SphereCollider>())
            {
                pnj.GetComponent<SphereCollider>().enabled = false;
            }
        }
    }



    public void setPNJ(PNJManager newPnj)
    {
        // Saves the NPC's type and sets it to Useless for the talk. PNJManager's Interact and
        // OnTriggerStay both check the type, so neither can start the dialog again while it is
        // open.
        pnj = newPnj;
        oldType = pnj.type;
        pnj.type = PNJType.Useless; 
    }

    public void setPhrase(Phrase newPhrase)
    {
        cancelTyping = true;
        isTyping = false;
        currentLine = 0;
        currentConv = newPhrase;
        StartCoroutine(TextScroll());
    }

    public void StartQuest(QuestInfo q)
    {
       QuestsManager.instance.AddQuestToBook(q);
    }
    public void EndQuest(QuestInfo q)
    {
        QuestsManager.instance.EndQuest(q);
        NotificationSystem.instance.Notify(LocalizationManager.getString("DialogEndQuestNotif1") + q.nom + LocalizationManager.getString("DialogEndQuestNotif2"));
    }

    /// <summary>
    /// Only raises toClose; nothing in this class closes the dialog or resets the flag.
    /// </summary>
    public void leave()
    {
        toClose = true;
    }

    public void startTradeInstance()
    {
        // The dialog is flagged to close whether or not trade opens. Trade opens only for an NPC
        // with items, and only when ShowInterface reports success.
        toClose = true;

        if(pnj.Inventory.ItemCount > 0)
        {
            if(GUIManager.instance.ShowInterface(INTERFACE.TRADE))
        {
            TradeUI.instance.setPnjToManage(pnj);
        }
        }
        else
        {
            NotificationSystem.instance.Notify(LocalizationManager.getString("DialogNoInventory"));
        }

    }

    public static void WriteXml(string fileName, Phrase p)
    {
        // FileMode.Create replaces any existing file with the serialized Phrase tree.
        XmlSerializer xs = new XmlSerializer(typeof(Phrase));
        using (StreamWriter wr = new StreamWriter(new FileStream(fileName, FileMode.Create)))
        {
            xs.Serialize(wr, p);
        }
    }

    public static Phrase ReadXml(string fileName)
    {
        XmlSerializer xs = new XmlSerializer(typeof(Phrase));
        // The XmlReader rejects DTDs and resolves no external resources while reading the Phrase
        // tree.
        using (StreamReader rd = new StreamReader(new FileStream(fileName, FileMode.Open)))
        using (XmlReader xr = XmlReader.Create(rd, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
            return xs.Deserialize(xr) as Phrase;
        }
    }
}



[System.Serializable]
public class Phrase
{
    /// <summary>
    /// A Phrase's lines are shown in order; its answers appear only after the last line.
    /// </summary>
    [XmlArray("Phrases")]
    public List<string> phrases;
    [XmlArray("Answers")]
    public List<Answer> answers;

    public Phrase()
    {
        phrases = new List<string>();
        answers = new List<Answer>();
    }
}

[System.Serializable]
public class Answer
{
    [XmlElement("Text")]
    public string text;
    [XmlElement("Result")]
    public Phrase result;
    public AnswerType type;
    /// <summary>
    /// -1 marks an answer with no quest; any other value indexes QuestsManager.instance.Quests.
    /// </summary>
    public int questID = -1;
}
