using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float Timer = 3;
    // Start is called before the first frame update
    void Start()
    {
        // The object is removed Timer seconds after Start, so Timer must be set before Start runs.
        Destroy(gameObject, Timer);
    }
}
