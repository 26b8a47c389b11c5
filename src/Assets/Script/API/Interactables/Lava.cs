/*
 * While the player is inside the trigger, shows a separate camera and blocks movement through
 * GUIManager.canMove and PlayerManager.Block; leaving hides the camera and unblocks the player.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    [SerializeField]
    private GameObject camera;

    void Start()
    {
        this.camera.SetActive(false);
    }//end Start()

    void OnTriggerEnter(Collider _other)
    {
        // Compares against the player's own GameObject, so other colliders, including colliders on
        // the player's child objects, are ignored.
        if (_other.gameObject == PlayerManager.Instance.gameObject)
        {
            this.camera.SetActive(true);
            GUIManager.instance.canMove = false;
            PlayerManager.Instance.Block();
        }
    }

    void OnTriggerExit(Collider _other)
    {
        if (_other.gameObject == PlayerManager.Instance.gameObject)
        {
            this.camera.SetActive(false);
            GUIManager.instance.canMove = true;
            PlayerManager.Instance.Unblock();
        }
    }
}
