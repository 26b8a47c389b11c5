/*
 * Drives one NPC. At start its PNJType sets its layer and whether its sphere trigger is on. Each
 * frame it walks a looping waypoint list through its NavMeshAgent and cycles animator states on
 * random timers. On interaction it opens a scripted or random dialog, or its trade screen. A
 * Stalker instead chases the player inside its trigger and opens the dialog on arrival. Every
 * dialog path calls DialogManager.setPNJ before setPhrase, which sets the type to Useless until
 * the dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AnimationRoutine cycles Talking, Quest and Idle; patrol movement sets Walk.
/// </summary>
public enum Status { Talking, Quest, Idle, Walk }

[RequireComponent(typeof(Inventory))]
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class PNJManager : MonoBehaviour, IInteractable
{
    bool wantToTalk = false;

    //Contain the list of porchaine wayPoints
    [Header("WayPoint")]
    [SerializeField]
    public List<Vector3> wayPointList;
    //next waypoint to reach
    int indexNextWaypoint = 0;

    public PNJType type = PNJType.Useless;

    /// <summary>
    /// Index into phrasesIndexes that selects the Phrase requested from TextsLoadingManager when a
    /// dialog starts.
    /// </summary>
    [SerializeField]
    [Tooltip("The current index of the list of indexes the pnj use for talks")]
    int startIndex = 0;
    [SerializeField]
    [Tooltip("The list of indexes (in the TextsLoadingManager) that the pnj uses for talks")]
    List<int> phrasesIndexes = new List<int>();


    /// <summary>
    /// Looked up on each access; RequireComponent keeps an Inventory on the object.
    /// </summary>
    public Inventory Inventory
    {
        get
        {
            return GetComponent<Inventory>();
        }
    }

    public LayerMask lm;

    Status currentStatus;

    public bool canWalk;
    float timerForAnimationChange;
    float randomTimeNeeded;

    void Start()
    {
        // Stalkers keep their sphere trigger on and stay off the Interactable layer. Interactable
        // and Random NPCs sit on that layer with the trigger off. Useless NPCs have neither.
        switch (type)
        {
            case PNJType.Stalker:
                gameObject.layer = 0;
                if(GetComponent<SphereCollider>())
                {
                    GetComponent<SphereCollider>().enabled = true;
                }
                break;
            case PNJType.Interactable:
                gameObject.layer = LayerMask.NameToLayer("Interactable");
                if (GetComponent<SphereCollider>())
                {
                    GetComponent<SphereCollider>().enabled = false;
                }
                break;
            case PNJType.Useless:
                gameObject.layer = 0;
                if (GetComponent<SphereCollider>())
                {
                    GetComponent<SphereCollider>().enabled = false;
                }
                break;
            case PNJType.Random:
                gameObject.layer = LayerMask.NameToLayer("Interactable");
                if (GetComponent<SphereCollider>())
                {
                    GetComponent<SphereCollider>().enabled = false;
                }
                break;
            default:
                break;
        }

        // The first animation switch happens after 1 to 6 seconds.
        randomTimeNeeded = Random.Range(1f, 6f);
    }

    void Update()
    {
        // Patrol runs only with waypoints, canWalk set and the agent placed on a NavMesh.
        if (wayPointList.Count > 0 && canWalk)
        {
            Debug.Log(GetComponent<UnityEngine.AI.NavMeshAgent>().isOnNavMesh);
            if (GetComponent<UnityEngine.AI.NavMeshAgent>().isOnNavMesh)
            {
                GetComponent<UnityEngine.AI.NavMeshAgent>().destination = wayPointList[indexNextWaypoint];
                if (GetComponent<UnityEngine.AI.NavMeshAgent>().remainingDistance <= GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance && !GetComponent<UnityEngine.AI.NavMeshAgent>().pathPending)
                {
                    // Advances once the agent is within stopping distance with no pending path;
                    // with three waypoints the index runs 0, 1, 2, 0.
                    indexNextWaypoint = (indexNextWaypoint + 1) % wayPointList.Count;
                }
                // Nothing in this class sets the status back from Walk, so AnimationRoutine stops
                // cycling once the NPC has walked.
                currentStatus = Status.Walk;
            }
        }
        AnimationRoutine();
    }

    public void AnimationRoutine()
    {
        // Outside Walk, the status steps from Talking to Quest to Idle and back to Talking every 1
        // to 6 random seconds. Stepping past Idle reaches Walk, which wraps to Talking.
        if (currentStatus != Status.Walk)
        {
            timerForAnimationChange += Time.deltaTime;
            if (timerForAnimationChange >= randomTimeNeeded)
            {
                currentStatus += 1;
                if (currentStatus >= Status.Walk)
                {
                    currentStatus = Status.Talking;
                }
                randomTimeNeeded = Random.Range(1f, 6f);
                timerForAnimationChange = 0;
            }

        }

        // Talking and Quest set their trigger on every frame they last; Idle and Walk only toggle
        // the walking bool.
        switch (currentStatus)
        {
            case Status.Talking:
                GetComponent<Animator>().SetTrigger("speak");
                break;
            case Status.Quest:
                GetComponent<Animator>().SetTrigger("quest");
                break;
            case Status.Idle:
                GetComponent<Animator>().SetBool("walking", false);
                break;
            case Status.Walk:
                GetComponent<Animator>().SetBool("walking", true);
                break;
            default:
                break;
        }
    }

    void IInteractable.Interact()
    {


        // An NPC with scripted talks opens the dialog only when it is Interactable, no dialog is
        // open and the game is not paused. While its dialog is open, setPNJ has made it Useless,
        // so further interactions do nothing.
        if (phrasesIndexes.Count > 0)
        {
            if (!GUIManager.instance.IsOpen(INTERFACE.DIALOG) && type == PNJType.Interactable && !GUIManager.instance.CheckPaused())
            {
                GUIManager.instance.ShowInterface(INTERFACE.DIALOG);
                DialogManager.instance.setPNJ(this);
                DialogManager.instance.setPhrase(TextsLoadingManager.instance.requestPhrase(phrasesIndexes[startIndex]));
                gameObject.layer = LayerMask.NameToLayer("Interactable");
                // Turns the NPC to face the player on the horizontal plane. Yaw becomes the signed
                // angle from world forward to the player about the up axis, so a player due +X
                // gives 90 degrees; pitch and roll keep their values.
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, Vector3.SignedAngle(Vector3.forward, PlayerManager.Instance.transform.position - transform.position, Vector3.up), transform.rotation.eulerAngles.z);
            }
        }
        else if (type == PNJType.Random)
        {
            GUIManager.instance.ShowInterface(INTERFACE.DIALOG);
            DialogManager.instance.setPNJ(this);
            Phrase p = new Phrase();
            // Random.Range with ints excludes the maximum, so the key is one of RandomPhrasePNJ0
            // to RandomPhrasePNJ8.
            p.phrases.Add(LocalizationManager.getString("RandomPhrasePNJ" + Random.Range(0, 9)));
            DialogManager.instance.setPhrase(p);
            gameObject.layer = LayerMask.NameToLayer("Interactable");
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, Vector3.SignedAngle(Vector3.forward, PlayerManager.Instance.transform.position - transform.position, Vector3.up), transform.rotation.eulerAngles.z);
        }
        else
        {
            // NPCs with no talks that are not Random act as merchants: trade opens if they hold
            // items, otherwise a notification says there is nothing to sell.
            if (Inventory.ItemCount > 0)
            {
                if (GUIManager.instance.ShowInterface(INTERFACE.TRADE))
                {
                    TradeUI.instance.setPnjToManage(this);
                }
            }
            else
            {
                NotificationSystem.instance.Notify(LocalizationManager.getString("DialogNoInventory"));
            }
        }

    }

    private void OnTriggerStay(Collider other)
    {

        // Runs every physics step while the player stays in a Stalker's trigger, re-aiming the
        // agent at the player. Once the agent arrives it opens the dialog, and setPNJ turns the
        // type to Useless so this stops until the dialog ends.
        if (other.tag == "Player" && type == PNJType.Stalker)
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(PlayerManager.Instance.transform.position);
            if (GetComponent<UnityEngine.AI.NavMeshAgent>().remainingDistance <= GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance && !GetComponent<UnityEngine.AI.NavMeshAgent>().pathPending)
            {
                Debug.Log(GetComponent<UnityEngine.AI.NavMeshAgent>().remainingDistance + " <= " + GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance + " && " + !GetComponent<UnityEngine.AI.NavMeshAgent>().pathPending);
                if (!GUIManager.instance.CheckPaused())
                {
                    GUIManager.instance.ShowInterface(INTERFACE.DIALOG);
                    DialogManager.instance.setPNJ(this);
                    DialogManager.instance.setPhrase(TextsLoadingManager.instance.requestPhrase(phrasesIndexes[startIndex]));
                    gameObject.layer = LayerMask.NameToLayer("Interactable");
                }
            }
        }

    }

    /// <summary>
    /// Enter and exit track whether the player is within a Stalker's trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && type == PNJType.Stalker)
        {
            wantToTalk = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && type == PNJType.Stalker)
        {
            wantToTalk = false;
        }
    }


    private void OnDrawGizmosSelected()
    {
        // Draws each waypoint and a line to the next, closing the loop from the last back to the
        // first to match the patrol wrap in Update.
        if (wayPointList.Count > 0)
        {
            Gizmos.color = Color.cyan;
            for (int i = 0; i < wayPointList.Count; i++)
            {
                Gizmos.DrawSphere(wayPointList[i], 1);
                Gizmos.DrawLine(wayPointList[i], wayPointList[(i + 1) % wayPointList.Count]);
            }
        }
    }


    public void addWayPoint(Vector3 _Position)
    {
        // Creates the list on first use when it has not been set.
        if (wayPointList == null)
        {
            wayPointList = new List<Vector3>();
        }
        wayPointList.Add(_Position);
    }
}
