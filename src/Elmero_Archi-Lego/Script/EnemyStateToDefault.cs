using UnityEngine;

public class EnemyStateToDefault : MonoBehaviour
{
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Clears the Animator's attack flag, looking the Animator up on every call.
    /// </summary>
    public void SetBoolToFalse()
    {
        GetComponent<Animator>().SetBool("attack", false);
    }
    
}
