/*
 * Breaks on contact with any object on a layer included in mask. While active, it spawns go at its
 * own position and rotation and then deactivates itself. Its save hooks do nothing.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour, ISaveable
{
    [SerializeField]
    GameObject go;

    public LayerMask mask;
    void OnCollisionEnter(Collision collision)
    {
        if(gameObject.activeSelf)
        {
            // Builds the bit for the colliding layer and tests it against the mask. For example,
            // layer 8 gives bit 256.
            if((1 << collision.gameObject.layer & mask) != 0)
            {
                Instantiate(go, transform.position, transform.rotation);
                gameObject.SetActive(false);
            }
        }
    }

    #region ISaveable
    //Properties
    bool ISaveable.AutoSave => true;

    //Methods
    void ISaveable.Save()
    {
    }

    void ISaveable.Load()
    {
    }

    #endregion
}
