using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start and OnRenderImage also run in the editor, so Start resets the material's fade values there
/// too.
/// </summary>
[ExecuteInEditMode]
public class DeadRenderer : MonoBehaviour {

    // Camera
    [SerializeField]
    GameObject deathCamera;

    // FX
    [SerializeField]
    Material FXMaterial;

    // Feedback
    [SerializeField]
    CanvasGroup Hiding_UI;
    [SerializeField]
    CanvasGroup Displayed_UI;

    bool isActive = false;
    bool isAlreadyDeath = false;

    [SerializeField]
    float backgoundCoTimer = 5.0f;

    [SerializeField]
    float respawnCoTimer = 2.0f;

    [SerializeField]
    float deadLerpingTimer = 2.0f;
    static DeadRenderer instance = null;

    public static DeadRenderer Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A later copy destroys its whole GameObject, not just this component.
        if (instance == null) instance = this;
        else if (instance != this)
            Destroy(this.gameObject);
    }


    void Start ()
    {
        // Both fades are reset so the screen starts without damage or death tint.
        FXMaterial.SetFloat("_Fade_Damage", 0);
        FXMaterial.SetFloat("_Fade_Death", 0);

        if (GUIManager.instance != null)
        {
            // When GUIManager exists, its CanvasGroup replaces the serialized Hiding_UI.
            Hiding_UI = GUIManager.instance.GetComponent<CanvasGroup>();
        }
        if (Hiding_UI != null)
        {
            Hiding_UI.alpha = 1;
        }
        if (Displayed_UI != null)
        {
            Displayed_UI.alpha = 0;
        }
    }

    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, FXMaterial);
    }

    public void PlayerIsDead ()
    {
        // The flag stops a second death from restarting the sequence. The call is ignored entirely
        // if either CanvasGroup is missing.
        if (!isAlreadyDeath)
            if (Displayed_UI != null && Hiding_UI != null)
            {
                isAlreadyDeath = true;

                Cursor.lockState = CursorLockMode.None;

                StartCoroutine(DeathLerping(backgoundCoTimer));
            }
    }

    public void PlayerIsTakingDamage ()
    {
        StartCoroutine(DamageLerping(1));
    }

    public void StopDeathFadeForRespawn()
    {
        StartCoroutine(Respawning(respawnCoTimer));
    }

    /// <summary>
    /// Sequence: fade to death, then YouAreDeadLerping, which starts Respawning and calls
    /// Saver.Load. isAlreadyDeath is cleared only after that.
    /// </summary>
    IEnumerator DeathLerping(float _t)
    {
        float Timer = 0;

        while (Timer < _t)
        {
            // Advances by one physics step per fixed update. While Time.timeScale is 0, no fixed
            // update runs and the fade stalls.
            Timer += Time.fixedDeltaTime;

            FXMaterial.SetFloat("_Fade_Death", Mathf.Lerp(0, 1, Timer / _t));
            // The hidden UI fades from 1 to 0 as the death effect goes from 0 to 1.
            Hiding_UI.alpha = Mathf.Lerp(0, 1, 1.0f - Timer / _t);
            
            yield return new WaitForFixedUpdate();
        }

        StartCoroutine(YouAreDeadLerping(deadLerpingTimer));

        yield return 0;
    }

    IEnumerator DamageLerping(float _t)
    {
        float Timer = 0;

        while (Timer < _t)
        {
            Timer += Time.fixedDeltaTime;
            
            // sin(Timer/_t·π) goes 0→1→0 over _t, so damage peaks at 0.75 halfway through. The
            // last step can overshoot _t, hence the explicit reset to 0 afterwards.
            FXMaterial.SetFloat("_Fade_Damage", Mathf.Lerp(0, 0.75f, Mathf.Sin(Timer / _t * Mathf.PI)));

            yield return new WaitForFixedUpdate();
        }
        FXMaterial.SetFloat("_Fade_Damage", 0);
        yield return 0;
    }

    IEnumerator YouAreDeadLerping(float _t)
    {
        float Timer = 0;

        while (Timer < _t)
        {
            Timer += Time.fixedDeltaTime;

            Displayed_UI.alpha = Mathf.Lerp(0, 1, Timer / _t);

            yield return new WaitForFixedUpdate();
        }
        // Respawning runs alongside the save load rather than after it.
        StartCoroutine(Respawning(respawnCoTimer));

        Saver.Instance.Load();

        isAlreadyDeath = false;

        yield return 0;
    }

    IEnumerator Respawning(float _t)
    {
        float Timer = 0;

        while (Timer < _t)
        {
            Timer += Time.fixedDeltaTime;

            Displayed_UI.alpha = Mathf.Lerp(0, 1, 1.0f - Timer / _t);
            FXMaterial.SetFloat("_Fade_Death", Mathf.Lerp(0, 1, 1.0f - Timer / _t));
            Hiding_UI.alpha = Mathf.Lerp(0, 1, Timer / _t);

            yield return new WaitForFixedUpdate();
        }

        yield return 0;
    }
}
