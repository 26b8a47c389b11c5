/*
 * Fills a quest-book screen from QuestsManager. Each time the object is enabled, it wipes and
 * rebuilds one button per quest in the book, and clicking a button rebuilds the detail panel for
 * that button's quest. The first quest's details are shown and its button is selected up front.
 * Update reselects that button whenever the event system loses its selection, so gamepad
 * navigation keeps a focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class QuestsBookUI : MonoBehaviour
{
    private QuestsManager qm;

    [SerializeField]
    private Transform QuestList;

    [SerializeField]
    private Transform Details;

    [SerializeField]
    private GameObject QuestItemPrefab;

    [SerializeField]
    private GameObject ObjectiveItemPrefab;

    /// <summary>
    /// Registers the empty-book message in both languages here, because Awake runs before the first
    /// OnEnable that reads it.
    /// </summary>
    private void Awake()
    {
        qm = QuestsManager.instance;

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "NoQuestAvailable", "Aucune quete disponible.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "NoQuestAvailable", "No quest available.");
    }

    void OnEnable()
    {
        SetupQuestList();
    }

    void Update()
    {
        if (qm != null && EventSystem.current.currentSelectedGameObject == null)
        {
            if (qm.QuestBook.Count > 0)
            {
                EventSystem.current.SetSelectedGameObject(QuestList.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop walks
    /// it. The objective rows live under the first child of the detail panel's third child.
    /// </summary>
    private void ClearDetails()
    {
        Details.GetChild(0).GetComponent<Text>().text = string.Empty;
        Transform objectiveList = Details.GetChild(2).GetChild(0);
        for (int i = 0; i < objectiveList.childCount; i++)
        {
            Destroy(objectiveList.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Objectives still waiting for the previous one are skipped, so only unlocked steps get a row.
    /// For progress 3 of 4 the bar fill is 0.75 and the label reads "3/4 (75%)".
    /// </summary>
    private void SetupDetails(Quest q)
    {
        Details.Find("Name").GetComponent<Text>().text = q.nom;
        Details.Find("Description").GetComponent<Text>().text = q.description;
        Transform objectiveList = Details.GetChild(2).GetChild(0);
        foreach (Objective o in q.objectives)
        {
            if (!o.WaitingPreviousObjective)
            {
                GameObject instance = Instantiate(ObjectiveItemPrefab, objectiveList);
                instance.transform.GetChild(0).GetComponent<Text>().text = o.description;
                instance.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = (((float)o.progress / (float)o.maxProgress));
                instance.transform.GetChild(1).GetChild(0).GetComponentInChildren<Text>().text =
                    (o.progress) + "/" + (o.maxProgress) + " (" + Mathf.Round(((float)o.progress / (float)o.maxProgress) * 100f) + "%)";
            }
        }
    }

    /// <summary>
    /// Besides removing the buttons, this puts the "no quest" text in the detail panel's second
    /// child. It stays there when the book is empty, since SetupDetails then never runs.
    /// </summary>
    private void ClearQuestList()
    {
        for (int i = 0; i < QuestList.childCount; i++)
        {
            Destroy(QuestList.GetChild(i).gameObject);
        }
        Details.GetChild(0).GetComponent<Text>().text = string.Empty;
        Details.GetChild(1).GetComponent<Text>().text = LocalizationManager.getString("NoQuestAvailable");
    }

    private void SetupQuestList()
    {
        ClearQuestList();
        ClearDetails();
        qm = QuestsManager.instance;
        if (qm != null)
        {
            foreach (Quest q in qm.QuestBook)
            {
                GameObject instance = Instantiate(QuestItemPrefab, QuestList);
                instance.name = q.nom;
                instance.GetComponentInChildren<Text>().text = q.nom;
                instance.GetComponentInChildren<Image>().fillAmount = q.getProgressPercent();
                instance.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
                // foreach gives each iteration its own q, so each button's lambda opens the quest
                // it was built for.
                instance.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    ClearDetails();
                    SetupDetails(q);
                });
            }
            if (qm.QuestBook.Count > 0)
            {
                ClearDetails();
                SetupDetails(qm.QuestBook[0]);
                EventSystem.current.SetSelectedGameObject(QuestList.GetChild(0).gameObject);
            }
        }
    }
}
