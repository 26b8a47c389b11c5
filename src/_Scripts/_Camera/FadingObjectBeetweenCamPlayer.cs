using UnityEngine;
using System.Collections.Generic;

public class FadingObjectBeetweenCamPlayer : MonoBehaviour
{
    #region VARIABLES
    [SerializeField] Shader AlphaShader;
    [SerializeField] Texture AlphaTex;

    Camera cam;

    public class CustomObject
    {
        public GameObject obj;
        public FadeoutInfo info;
        public float Timer;

        public CustomObject(GameObject obj, FadeoutInfo info)
        {
            this.obj = obj;
            this.info = info;
        }

        public bool Compare (GameObject _go)
        {
            if (_go == obj)
                return true;
            else
                return false;
        }
    }

    List<CustomObject> AllObjectToFade = new List<CustomObject>();

    private Transform raycastPos;
    public LayerMask mask;

    public struct FadeoutInfo
    {
        public MeshRenderer renderer;
        public Material originMat;
        public Material alphaMat;
        public bool shouldFade;
        public Vector2 Coord;
    }

    FadeoutInfo fadedOutObjects;
    #endregion

    #region UPDATES

    void Start()
    {
        cam = GetComponent<Camera>();
        if (PlayerManager.Instance != null)
            raycastPos = PlayerManager.Instance.transform;
        else
            Debug.LogError("No PlayerManager Instance Found !");
    }

    void LateUpdate()
    {
        List<CustomObject> TempToRemove = new List<CustomObject>();
        foreach (CustomObject O in AllObjectToFade)
        {
            O.info.shouldFade = false;
        }

        Vector3 direction;
        if (raycastPos != null)
            direction = raycastPos.position - transform.position;
        else
        {
            direction = Vector3.forward;
            raycastPos = PlayerManager.Instance.transform.Find("Center");
        }
        Ray ray = new Ray(transform.position, direction);
        RaycastHit[] Hits = Physics.SphereCastAll(ray, 1.3f, direction.magnitude - 2, mask);
        Debug.DrawRay(transform.position, direction, Color.red);

        foreach (RaycastHit H in Hits)
        {
            AddObjectToList(H.collider.gameObject);
        }

        foreach (CustomObject O in AllObjectToFade)
        {
            if (O.info.shouldFade)
            {
                Vector3 v = cam.WorldToScreenPoint(raycastPos.position);

                O.info.alphaMat.SetVector("_PlayerPosition", new Vector4(v.x, v.y, v.z, 0));
                O.info.alphaMat.SetTexture("_Alpha", AlphaTex);
                O.Timer += Time.deltaTime;
                O.Timer = O.Timer > 1 ? 1 : O.Timer;
                O.info.alphaMat.SetFloat("_Timer", O.Timer);
                O.info.renderer.material = O.info.alphaMat;
            }
            else
            {
                if (O.Timer > 0)
                {
                    Vector3 v = cam.WorldToScreenPoint(raycastPos.position);
                    O.info.alphaMat.SetVector("_PlayerPosition", new Vector4(v.x, v.y, v.z, 0));

                    O.Timer -= Time.deltaTime;
                    O.info.alphaMat.SetTexture("_Alpha", AlphaTex);
                    O.info.alphaMat.SetFloat("_Timer", O.Timer);
                    O.info.renderer.material = O.info.alphaMat;
                }
                else
                {
                    O.info.renderer.material = O.info.originMat;
                    Destroy(O.info.alphaMat);
                    TempToRemove.Add(O);
                }
            }

        }

        foreach (CustomObject TO in TempToRemove)
        {
            if (AllObjectToFade.Contains(TO))
            {
                AllObjectToFade.Remove(TO);
            }
        }
    }
    #endregion

    #region PRIVATES
    void AddObjectToList(GameObject _go)
    {
        int SameGameObjectCount = 0;
        foreach (CustomObject O in AllObjectToFade)
        {
            if (O.Compare(_go))
            {
                SameGameObjectCount++;
                O.info.shouldFade = true;
            }
        }

        if (SameGameObjectCount <= 0)
        {
            MeshRenderer renderer = _go.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                FadeoutInfo info = new FadeoutInfo();
                info.renderer = renderer;
                info.originMat = renderer.material;
                info.shouldFade = true;
                info.alphaMat = new Material(AlphaShader);
                info.alphaMat.mainTexture = info.originMat.mainTexture;
                info.alphaMat.mainTextureOffset = info.originMat.mainTextureOffset;
                info.alphaMat.mainTextureScale = info.originMat.mainTextureScale;
                AllObjectToFade.Add(new CustomObject(_go, info));
            }
        }
    }
    #endregion
}
