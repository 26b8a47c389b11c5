/*
 * When the player's own object enters this trigger, the checkpoint deactivates itself, so it fires
 * once, and asks Saver to save.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CheckPoint : MonoBehaviour {
    void OnTriggerEnter(Collider _collider)
    {
        if (_collider.gameObject == PlayerManager.Instance.gameObject)
        {
            gameObject.SetActive(false);
            Saver.Instance.Save();
        }
    }
}
