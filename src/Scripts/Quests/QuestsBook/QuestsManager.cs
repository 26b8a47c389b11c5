/*
 * Keeps one scene-wide register of quests. Quests lists the QuestInfo assets that can still be
 * started, and questBook holds the live Quest copies the player has taken on. AddQuestToBook turns
 * an asset into a Quest with its own Objective copies. SetObjective advances those copies, unlocks
 * chained objectives and posts notifications. EndQuest drops the quest from both lists, and the
 * lookups here all match on the quest name.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestsManager : MonoBehaviour, ISaveable
{
    public static QuestsManager instance;
    [SerializeField]
    private List<Quest> questBook = new List<Quest>();

    public bool DebugMode = false;

    public QuestInfo[] Quests;

    /// <summary>
    /// The first instance wins. A later copy destroys its whole GameObject and returns before
    /// registering the notification strings again.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "QuestNotificationAdd1", "La quete \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "QuestNotificationAdd1", "Quest \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "QuestNotificationAdd2", "\" a été ajoutée au livre de quetes.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "QuestNotificationAdd2", "\" added to book.");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "ObjectiveNotificationComplete1", "L'objectif \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "ObjectiveNotificationComplete1", "Objective \"");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "ObjectiveNotificationComplete2", "\" est terminé.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "ObjectiveNotificationComplete2", "\" has ended");
    }

    public List<Quest> QuestBook
    {
        get { return questBook; }
    }

    public bool BookContain(QuestInfo q)
    {
        foreach (Quest quest in questBook)
        {
            if (quest.nom == q.nom)
            {
                return true;
            }
        }
        return false;
    }

    public QuestInfo GetInfo(string questName)
    {
        foreach (QuestInfo qi in Quests)
        {
            if (qi.nom == questName)
            {
                return qi;
            }
        }
        return null;
    }

    /// <summary>
    /// The passed QuestInfo is used only for its name: the matching entry of Quests replaces it, so
    /// the book entry is built from the asset this manager holds. Returns false, with no
    /// notification, when the book already has that name or Quests has no match.
    /// </summary>
    public bool AddQuestToBook(QuestInfo q)
    {
        if (!BookContain(q))
        {
            //recherche a partir du nom pour reactiver le lien entre la quete et les evenements d'objectifs
            foreach (QuestInfo questInfo in Quests)
            {
                if (questInfo.nom.ToString() == q.nom.ToString())
                {
                    q = questInfo;
                    Quest quest = new Quest(q);
                    questBook.Add(quest);
                    NotificationSystem.instance.Notify(LocalizationManager.getString("QuestNotificationAdd1") + q.nom + LocalizationManager.getString("QuestNotificationAdd2"));
                    return true;
                }
            }
        }
        return false;
    }

    public Quest getQuestFromBook(QuestInfo qI)
    {
        foreach (Quest q in questBook)
        {
            if (qI.nom == q.nom)
            {
                return q;
            }
        }
        return null;
    }


    /// <summary>
    /// Does nothing when no asset in Quests has that name. Otherwise it rebuilds Quests one entry
    /// shorter, copying entries before the match and shifting later ones left, so ending B in [A,
    /// B, C] gives [A, C]. If the quest was never in the book, getQuestFromBook yields null and
    /// Remove drops nothing.
    /// </summary>
    public void EndQuest(QuestInfo info)
    {
        if (System.Array.Find(Quests, qi => qi.nom == info.nom) == null)
        {
            return;
        }
        QuestInfo[] results = new QuestInfo[Quests.Length - 1];
        bool shift = false;
        for (int i = 0; i < Quests.Length - 1; i++)
        {
            if (Quests[i].nom == info.nom)
            {
                shift = true;
            }
            if (shift)
            {
                results[i] = Quests[i + 1];
            }
            else
            {
                results[i] = Quests[i];
            }
        }
        Quests = results;
        questBook.Remove(getQuestFromBook(info));
    }
    #region ImplISaveableMethods
    bool ISaveable.AutoSave
    {
        get { return false; }//met en pause l'autosave pour arreter le pre-load !!
    }

    void ISaveable.Save()
    {

    }

    void ISaveable.Load()
    {
    }
    #endregion ImplISaveableMethods
}

/// <summary>
/// A quest as the player holds it, built from a QuestInfo. Its objective list holds new Objective
/// instances, so progress written here leaves the asset's objective entries untouched.
/// </summary>
[System.Serializable]
public class Quest
{
    public LocalisedString nom;
    public LocalisedString description;
    public List<Objective> objectives;

    public Quest(QuestInfo infos)
    {
        nom = infos.nom;
        description = infos.description + string.Empty; //copie avec toutes les langues
        objectives = new List<Objective>();
        foreach (Objective o in infos.objectives)
        {
            objectives.Add(new Objective(o));
        }
    }

    /// <summary>
    /// Averages each objective's progress ratio, giving 0 to 1 for valid progress; the result is
    /// used as an Image fillAmount. With objectives at 1/2 and 3/3 it returns (0.5 + 1) / 2 = 0.75.
    /// </summary>
    public float getProgressPercent()
    {
        float result = 0.0f;
        foreach (Objective o in objectives)
        {
            result += ((float)o.progress / (float)o.maxProgress);
        }
        return result / objectives.Count;
    }

    public bool IsEnded()
    {
        for (int i = 0; i < objectives.Count; i++)
        {
            if (objectives[i].progress < objectives[i].maxProgress)
            {
                return false;
            }
        }
        return true;
    }

    public int getObjectiveProgress(int i)
    {
        if (objectives.Count > i)
        {
            return objectives[i].progress;
        }
        return -1;
    }

    /// <summary>
    /// Writes only when i is in range, this instance is in the book, newValue does not exceed
    /// maxProgress and the objective is not waiting; otherwise it returns false and changes
    /// nothing. Lower values are accepted, which lets an item counter follow the inventory down.
    /// With maxProgress 3, setting 3 stores it, notifies and unlocks objective i + 1; setting 4
    /// returns false.
    /// </summary>
    public bool SetObjective(int i, int newValue)
    {
        if (i < objectives.Count)
        {
            // Quest does not override Equals, so Contains compares references and a separate Quest
            // with the same name is rejected.
            if (QuestsManager.instance.QuestBook.Contains(this))
            {
                if (newValue <= objectives[i].maxProgress)
                {
                    if (!objectives[i].WaitingPreviousObjective)
                    {
                        objectives[i].progress = newValue;
                        if (objectives[i].progress == objectives[i].maxProgress)
                        {
                            NotificationSystem.instance.Notify(LocalizationManager.getString("ObjectiveNotificationComplete1") + objectives[i].description + LocalizationManager.getString("ObjectiveNotificationComplete2"));
                            if (i + 1 < objectives.Count)
                            {
                                if (objectives[i + 1].WaitingPreviousObjective)
                                {
                                    objectives[i + 1].WaitingPreviousObjective = false;
                                }
                            }
                        }

                        return true;
                    }
                }
            }
        }
        return false;
    }
}

[System.Serializable]
public class Objective
{
    public LocalisedString description;
    public int progress;
    public int maxProgress;
    public bool WaitingPreviousObjective;

    public Objective(Objective copy) : base()
    {
        description = copy.description;
        progress = copy.progress;
        maxProgress = copy.maxProgress;
        WaitingPreviousObjective = copy.WaitingPreviousObjective;
    }
}
