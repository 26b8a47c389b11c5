using UnityEngine;

/// <summary>
/// Component that only carries a Phrase; its Start and Update do nothing.
/// </summary>
public class DialogButton : MonoBehaviour
{
    public Phrase p;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
