/*
 * Interactable chest. Interact plays the Open animation and schedules a drop dropDelay seconds
 * later on the fixed-time clock. When that time passes, Update enlarges the box collider and
 * scatters the Inventory's items. It also adds the chest's Money to the player's Inventory and
 * sets IsUsed. After that, the optional light's range fades from its start value to zero over
 * about three seconds, and the light object is destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(Inventory))]
public class Chest : MonoBehaviour, IInteractable
{
    [SerializeField]
    private float dropDelay = 0;
    private float dropTimer = 0;
    [SerializeField]
    [Tooltip("Light")]
    private Light VolumetricLight = null;
    private float startSpotRange;
    private float TimerLight;

    private bool haveBeenUsed = false;

    private AudioSource audio;

    private float Delay;
    private Inventory inventory;
    private Animator Anim;

    bool isUsed = false;

    public bool IsUsed { get { return isUsed; } }

    void IInteractable.Interact()
    {
        Anim.SetTrigger("Open");

        // A dropTimer of 0 means nothing is scheduled, which is why Update tests it against 0.
        dropTimer = Time.fixedTime + dropDelay;

        haveBeenUsed = true;
    }

    private void Awake()
    {
        audio = transform.GetComponentInChildren<AudioSource>();

        Anim = GetComponent<Animator>();
        inventory = GetComponent<Inventory>();

        if (VolumetricLight != null)
        {
            startSpotRange = VolumetricLight.range;
        }
    }

    private void Update()
    {
        if (dropTimer != 0 && Time.fixedTime > dropTimer)
        {
            BoxCollider col = GetComponent<BoxCollider>();
            col.center = new Vector3(0f, 1.25f, 0f);
            col.size = new Vector3(1.7f, 2.75f, 1.7f);

            inventory.DropAllItemOnGround(Vector3.up, Inventory.GetRandomExplosion(new Vector3(6f, 10f, 6f)));

            // The sound plays only when there is money to hand over.
            if(inventory.Money > 0 && audio != null)
            {
                audio.Play();
            }
            PlayerManager.Instance.GetComponent<Inventory>().Money += inventory.Money;
            inventory.Money = 0;
            isUsed = true;

            dropTimer = 0;
        }

        // The fade waits until the drop has happened and dropTimer is back to 0.
        if (haveBeenUsed && VolumetricLight != null && dropTimer == 0)
        {
            VolumetricLight.range = Mathf.Lerp(startSpotRange, 0f, TimerLight);
            // At 0.33 per second TimerLight reaches 1 after about 3 s. For example, a start range
            // of 10 is about 5 at 1.5 s.
            TimerLight += Time.deltaTime * 0.33f;

            if (TimerLight > 1f)
            {

                Destroy(VolumetricLight.gameObject);
            }
        }
    }
}
