using UnityEngine;

public class BlopCollider : MonoBehaviour
{
    private AttackerControler attackCtrl;

    // Start is called before the first frame update
    void Start()
    {
        attackCtrl = GetComponent<AttackerControler>();
    }

    /// <summary>
    /// Switch the AttackerControler on this object on and off.
    /// </summary>
    public void EnableCol()
    {
        attackCtrl.enabled = true;
    }

    public void DisableCol()
    {
        attackCtrl.enabled = false;
    }
}
