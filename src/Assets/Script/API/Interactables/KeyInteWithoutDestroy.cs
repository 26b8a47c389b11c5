/*
 * Adds nbFragment key fragments under Keyname on every interaction and stays in the scene; Update
 * renames the object to Keyname each frame, which Interact then checks.
 */
using UnityEngine;

public class KeyInteWithoutDestroy : MonoBehaviour, IInteractable

{
    [SerializeField]
    private string Keyname;
    [SerializeField]
    private int nbFragment;

    void Start()
    {

    }

    void Update()
    {
        this.gameObject.name = Keyname;
    }

    void IInteractable.Interact()
    {
        if (this.gameObject.name == Keyname)
        {
            KeyBunch.Instance.AddKey(this.Keyname, this.nbFragment);
        }
    }
}
