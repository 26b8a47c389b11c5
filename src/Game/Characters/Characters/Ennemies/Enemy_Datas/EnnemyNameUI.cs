using UnityEngine;
using UnityEngine.UI;

public class EnnemyNameUI : MonoBehaviour
{
    TextMesh text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMesh>();
        text.text = GetComponentInParent<EnemyData>().ennemyName;
    }

    // Update is called once per frame
    void Update()
    {
        // Matches the camera's forward every frame so the name stays readable.
        transform.forward = Camera.main.transform.forward;
    }
}
