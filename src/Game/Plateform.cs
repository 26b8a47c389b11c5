/*
 * Moves a platform back and forth along world Z, between its start position and a point five units
 * further on. The speed tier in typePlateform sets how long each leg takes. The tier is re-read
 * every frame, so changing it at runtime takes effect at once.
 */
using UnityEngine;

public class Plateform : MonoBehaviour
{
    public enum EPLATEFORM
    {
        LOW,
        NORMAL,
        SPEEDY
    }

    public enum ETYPEPLATEFORM
    {
        HORI,
        VERTI
    }
    EPLATEFORM eplat;
    ETYPEPLATEFORM Etype;

    [SerializeField]
    private int typePlateform;
    [SerializeField]
    private float Platvelocity;
    private float time = 0;
    private bool isBack;

    private float posZPlat;
    private float posXPlat;
    private float posYPlat;


    [Range(1, 3)]
    [SerializeField] private float ScaleTime = 1;

    // Start is called before the first frame update
    private void Start()
    {
        posZPlat = transform.position.z;
    }

    // Update is called once per frame
    private void Update()
    {
        // Values outside 1 to 3 leave eplat unchanged. It starts as LOW, the enum's default.
        switch (typePlateform)
        {
            case 1:
                eplat = EPLATEFORM.LOW;
                break;
            case 2:
                eplat = EPLATEFORM.NORMAL;
                break;
            case 3:
                eplat = EPLATEFORM.SPEEDY;
                break;
        }

        // ScaleTime is seconds per leg: 3 for LOW, 2 for NORMAL and 1 for SPEEDY. This replaces
        // the inspector value every frame.
        switch (eplat)
        {
            case EPLATEFORM.LOW:
                ScaleTime = 3f;
                break;
            case EPLATEFORM.NORMAL:
                ScaleTime = 2f;
                break;
            case EPLATEFORM.SPEEDY:
                ScaleTime = 1f;
                break;
            default:
                break;
        }

                // time runs from 0 to 1 and back, and it can pass either bound by one frame's
                // step. Mathf.Lerp clamps that overshoot.
                if (time >= 1)
                {
                    isBack = true;
                }
                else if (time <= 0)
                {
                    isBack = false;
                }

                if (isBack)
                {
                    time -= Time.deltaTime / ScaleTime;
                }
                else
                {
                    time += Time.deltaTime / ScaleTime;
                }


               // With ScaleTime 2 and time 0.5, z sits 2.5 units from the start, one second into
               // the leg. x and y are left unchanged.
               transform.position = new Vector3(transform.position.x,transform.position.y , Mathf.Lerp(posZPlat, posZPlat + 5, time));

    }
}
