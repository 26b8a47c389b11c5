/*
 * Fades out meshes standing between the camera and the player. Each LateUpdate it clears every
 * tracked object's shouldFade flag, sphere-casts from the camera toward the player, and flags the
 * entry of each hit, creating one for new objects that have a MeshRenderer. Flagged objects raise
 * a per-object timer up to 1 and show an alpha material built from AlphaShader. Unflagged ones
 * lower it, and once it reaches 0 they get their original material back and are dropped from the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadingObjectBeetweenCamPlayer : MonoBehaviour
{
    #region VARIABLES
    [SerializeField] Shader AlphaShader;
    [SerializeField] Texture AlphaTex;

    Camera cam;

    /// <summary>
    /// info is a struct held in a field of this class, so writes through fadingObject.info reach
    /// the stored copy.
    /// </summary>
    public class CustomObject
    {
        public GameObject obj;
        public FadeoutInfo info;
        /// <summary>
        /// Fade progress: rises by deltaTime while the object is hit, capped at 1, and falls while
        /// it is not.
        /// </summary>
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
        // Entries are collected here and removed after the loop, since a List can't be changed
        // while it is being enumerated.
        List<CustomObject> objectsToRemove = new List<CustomObject>();
        foreach (CustomObject fadingObject in AllObjectToFade)
        {
            fadingObject.info.shouldFade = false;
        }

        Vector3 direction;
        if (raycastPos != null)
            direction = raycastPos.position - transform.position;
        else
        {
            // Without a player transform from Start, this frame casts forward and looks up a child
            // named "Center" for the following frames.
            direction = Vector3.forward;
            raycastPos = PlayerManager.Instance.transform.Find("Center");
        }
        Ray ray = new Ray(transform.position, direction);
        // Radius 1.3, stopping 2 units short of the player, so geometry right around the player is
        // not hit.
        RaycastHit[] hits = Physics.SphereCastAll(ray, 1.3f, direction.magnitude - 2, mask);
        Debug.DrawRay(transform.position, direction, Color.red);

        foreach (RaycastHit hit in hits)
        {
            AddObjectToList(hit.collider.gameObject);
        }

        foreach (CustomObject fadingObject in AllObjectToFade)
        {
            if (fadingObject.info.shouldFade)
            {
                // The shader receives the player's screen position and the timer every frame the
                // object is faded.
                Vector3 playerScreenPosition = cam.WorldToScreenPoint(raycastPos.position);

                fadingObject.info.alphaMat.SetVector("_PlayerPosition", new Vector4(playerScreenPosition.x, playerScreenPosition.y, playerScreenPosition.z, 0));
                fadingObject.info.alphaMat.SetTexture("_Alpha", AlphaTex);
                fadingObject.Timer += Time.deltaTime;
                fadingObject.Timer = fadingObject.Timer > 1 ? 1 : fadingObject.Timer;
                fadingObject.info.alphaMat.SetFloat("_Timer", fadingObject.Timer);
                fadingObject.info.renderer.material = fadingObject.info.alphaMat;
            }
            else
            {
                if (fadingObject.Timer > 0)
                {
                    Vector3 playerScreenPosition = cam.WorldToScreenPoint(raycastPos.position);
                    fadingObject.info.alphaMat.SetVector("_PlayerPosition", new Vector4(playerScreenPosition.x, playerScreenPosition.y, playerScreenPosition.z, 0));

                    // Can drop below 0 for one frame; the next frame then takes the restore
                    // branch.
                    fadingObject.Timer -= Time.deltaTime;
                    fadingObject.info.alphaMat.SetTexture("_Alpha", AlphaTex);
                    fadingObject.info.alphaMat.SetFloat("_Timer", fadingObject.Timer);
                    fadingObject.info.renderer.material = fadingObject.info.alphaMat;
                }
                else
                {
                    fadingObject.info.renderer.material = fadingObject.info.originMat;
                    // The alpha material was made for this entry alone in AddObjectToList, so it
                    // is destroyed together with the entry.
                    Destroy(fadingObject.info.alphaMat);
                    objectsToRemove.Add(fadingObject);
                }
            }

        }

        foreach (CustomObject objectToRemove in objectsToRemove)
        {
            if (AllObjectToFade.Contains(objectToRemove))
            {
                AllObjectToFade.Remove(objectToRemove);
            }
        }
    }
    #endregion

    #region PRIVATES
    /// <summary>
    /// Flags every tracked entry for this GameObject and creates a new one only when none exists;
    /// objects without a MeshRenderer are skipped and retried on each later hit.
    /// </summary>
    void AddObjectToList(GameObject _go)
    {
        int SameGameObjectCount = 0;
        foreach (CustomObject fadingObject in AllObjectToFade)
        {
            if (fadingObject.Compare(_go))
            {
                SameGameObjectCount++;
                fadingObject.info.shouldFade = true;
            }
        }

        if (SameGameObjectCount <= 0)
        {
            MeshRenderer renderer = _go.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                FadeoutInfo info = new FadeoutInfo();
                info.renderer = renderer;
                // renderer.material yields this renderer's own material instance, which is put
                // back when the fade ends.
                info.originMat = renderer.material;
                info.shouldFade = true;
                info.alphaMat = new Material(AlphaShader);
                // Copies the main texture along with its offset and scale so the faded object
                // keeps its look.
                info.alphaMat.mainTexture = info.originMat.mainTexture;
                info.alphaMat.mainTextureOffset = info.originMat.mainTextureOffset;
                info.alphaMat.mainTextureScale = info.originMat.mainTextureScale;
                AllObjectToFade.Add(new CustomObject(_go, info));
            }
        }
    }
    #endregion
}
