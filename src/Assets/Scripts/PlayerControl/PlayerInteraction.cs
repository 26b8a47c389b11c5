/*
 * Pressing "Interact" triggers every IInteractable found in a sphere ahead of and below the
 * player, unless the GUI reports the game paused. The same button also advances or closes an open
 * dialog.
 */
using UnityEngine;

public class PlayerInteraction : MonoBehaviour 
{
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private float radius = 0.75f;
    [SerializeField]
    private Vector2 offset = new Vector2(1.5f, 2);

    private void Update()
    {
        // With no GUIManager in the scene, the pause check is skipped and interaction is allowed.
        if (Input.GetButtonDown("Interact") && (GUIManager.instance == null || !GUIManager.instance.CheckPaused()))
        {
            foreach(Collider collider in FindInteractObject())
            {
                IInteractable interactable = collider.GetComponent<IInteractable>();
                if(interactable != null)
                {
                    interactable.Interact();
                }
            }
        }

        if (GUIManager.instance != null )
        {
            // The same press can trigger interactables above and also reach this branch in the
            // same frame. It closes the dialog when DialogManager has marked it ready to close,
            // and otherwise sets CancelTyping.
            if(GUIManager.instance.IsOpen(INTERFACE.DIALOG) && Input.GetButtonDown("Interact")){
                if(DialogManager.instance.toClose){
                    GUIManager.instance.HideInterface(INTERFACE.DIALOG);
                    DialogManager.instance.toClose = false;
                }else{
                    DialogManager.instance.CancelTyping = true;
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position + transform.forward * offset.x - transform.up * offset.y, radius);
    }

    public Collider[] FindInteractObject()
    {
        // Queries only colliders on the layer named "Interactable". The sphere's centre is the
        // same one the gizmo draws: offset.x forward and offset.y down from the player.
        return Physics.OverlapSphere(transform.position + transform.forward * offset.x - transform.up * offset.y,
                                     radius,
                                     LayerMask.GetMask("Interactable"));
    }
}
