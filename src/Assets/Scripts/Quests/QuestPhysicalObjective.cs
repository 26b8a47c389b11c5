using UnityEngine;

public enum QuestObjectiveType { GetItem, KillEnemy, GoToZone }

/// <summary>
/// Feeds one objective (objectiveIndex) of the quest that matches targetQuest. It does nothing
/// until that quest is in the book.
/// </summary>
public class QuestPhysicalObjective : MonoBehaviour
{
    public QuestObjectiveType objectiveType;
    public Item item;
    private Inventory inv;
    private Enemy EnemyToKill;
    private bool EnemyCounted;

    public QuestInfo targetQuest;
    private Quest quest;
    public int objectiveIndex;

    // Start is called before the first frame update
    void Start()
    {
        switch (objectiveType)
        {
            case QuestObjectiveType.GetItem:
                inv = PlayerManager.Instance.GetComponent<Inventory>();
                if (inv == null)
                {
                    Debug.LogError("Error : No player inventory found on objectiveType GetItems");
                }
                break;
            case QuestObjectiveType.KillEnemy:
                // The Enemy must be on this same GameObject, not on a child or parent.
                EnemyToKill = GetComponent<Enemy>();
                if (EnemyToKill == null)
                {
                    Debug.LogError("Error : No enemy found on objectiveType killEnemy");
                }
                break;
            default:
                break;
        }       
    }

    // Update is called once per frame
    void Update()
    {
        if (targetQuest == null)
        {
            Debug.LogError("targetQuest is not referenced");
        }
        if (quest == null)//si la quete n'est pas liée on essaye de la lier 
        {
            quest = QuestsManager.instance.getQuestFromBook(targetQuest);//cette ligne renvoie null tant qu'elle n'est pas initialisée
        }
        // Until the quest is linked, nothing is recorded. GetItem catches up afterwards because it
        // resyncs from the inventory each frame, and a dead enemy is still counted once the quest
        // is linked.
        if (quest == null)
        {
            return;
        }
        switch (objectiveType)
        {
            case QuestObjectiveType.GetItem:
                // The inventory count is copied as it is, so dropping items lowers progress. A
                // count above maxProgress is rejected and retried every frame.
                if (inv.getItemByName(item.Name).quantity != quest.getObjectiveProgress(objectiveIndex))//si la quantité actuelle d'item est differente de la valeur enregistrée dans la quete
                {
                    quest.SetObjective(objectiveIndex, inv.getItemByName(item.Name).quantity);
                }
                break;
            case QuestObjectiveType.KillEnemy:
                if (EnemyToKill.isDead && !EnemyCounted)//detection pour l'enemie et comptabilité
                {
                    // EnemyCounted makes one death add exactly one. A refused update leaves it
                    // false, so it is retried next frame.
                    if (!quest.SetObjective(objectiveIndex, quest.getObjectiveProgress(objectiveIndex) + 1))
                    {
                        Debug.LogError("Bad input for QuestPhysicalObjective :" + objectiveType.ToString() + "," + objectiveIndex);
                    }
                    else
                    {
                        EnemyCounted = true;
                    }
                }
                break;
            default:
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (objectiveType == QuestObjectiveType.GoToZone && other.GetComponent<PlayerManager>() != null)//si le personnage p entre dans la zone définie par le collider, alors on met a jour la quete
        {
            // Each entry writes exactly 1, so re-entering repeats the same value. Entries before
            // the quest is linked are lost.
            if (quest != null && !quest.SetObjective(objectiveIndex, 1))
            {       
                Debug.LogError("Bad input for QuestPhysicalObjective :" + objectiveType.ToString() + "," + objectiveIndex);
            }
        }
    }
}
