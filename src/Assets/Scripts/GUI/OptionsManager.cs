/*
 * Backs the options menu. One instance fills the language dropdown from the Language enum and
 * keeps a control selected for keyboard or pad navigation. It routes slider values to exposed
 * AudioMixer parameters and to the free-look camera's axis speeds. Volumes are cached in fields:
 * each setter writes both mixer and cache, and OnDisable reads the mixer back into the cache.
 * OnEnable then pushes the cache to the mixer and onto the sliders named General, Environement,
 * Voices and Music.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static LocalizationManager;
using static TextsLoadingManager;

public class OptionsManager : MonoBehaviour, ISaveable
{
    public static OptionsManager instance;

    [SerializeField]
    AudioMixer mixer;
    [SerializeField]
    Transform audioSliders;

    [SerializeField]
    Dropdown languageDropDown;

    float mainV;
    float musicV;
    float voicesV;
    float envV;

    public float CameraSensitivityX;
    public float CameraSensitivityY;

    GameObject lastSelectedGameObject;

    public void Awake()
    {
        // A second instance destroys only this component, not its GameObject.
        if (instance == null ) {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
   
    }

    bool ISaveable.AutoSave => false;

    void Start()
    {
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        // Options are added in enum order up to nmbLanguages, so a dropdown index equals the
        // Language value that ChangeLanguage casts it back to.
        for (int x = 0; x < (int)LocalizationManager.Language.nmbLanguages; x++)
        {
            options.Add(new Dropdown.OptionData(((LocalizationManager.Language)x).ToString()));
        }
        languageDropDown.AddOptions(options);
        languageDropDown.value = (int)LocalizationManager.CurrentLangue;
    }

    // Update is called once per frame
    void Update()
    {
        // Falls back to the first slider, and reselects the last known control whenever the
        // selection is lost.
        if (lastSelectedGameObject == null)
            lastSelectedGameObject = audioSliders.GetComponentInChildren<Slider>().gameObject;
        if (EventSystem.current != null)
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
            }
            else
            {
                lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
                // Only trading buttons are scrolled into view within their parent.
                if (lastSelectedGameObject.GetComponent<TradingButton>() != null)
                {
                    GUIManager.ScrollReposition(EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>(), EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<RectTransform>());

                }
            }
        }
    }

    private void OnEnable()
    {
        lastSelectedGameObject = audioSliders.GetComponentInChildren<Slider>().gameObject;
        EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);

        mixer.SetFloat("MainVolume", mainV);

        mixer.SetFloat("MusicVolume", musicV);
        mixer.SetFloat("VoicesVolume", voicesV);
        mixer.SetFloat("EnvVolume", envV);
        // Sliders are matched by GameObject name; a slider with any other name is left as it is.
        foreach (Slider tempSlider in audioSliders.GetComponentsInChildren<Slider>())
        {
            switch (tempSlider.name)
            {
                case "General":
                    tempSlider.value = mainV;
                    break;
                case "Environement":
                    tempSlider.value = envV;
                    break;
                case "Voices":
                    tempSlider.value = voicesV;
                    break;
                case "Music":
                    tempSlider.value = musicV;
                    break;
                default:
                    break;
            }
        }


    }

    private void OnDisable()
    {

        WhenFinish();
    }

    public void WhenFinish()
    {
        // Reads the mixer's current values into the cache so OnEnable can restore them next time.
        mixer.GetFloat("MainVolume", out mainV);

        mixer.GetFloat("MusicVolume", out musicV);
        mixer.GetFloat("VoicesVolume", out voicesV);
        mixer.GetFloat("EnvVolume", out envV);
    }

    public void setCameraSensitivityX(float value)
    {
        CameraSensitivityX = value;
        // The speed is always stored, but applied only when PlayerCameraControler.Instance exists.
        if(PlayerCameraControler.Instance)
            PlayerCameraControler.Instance.FreeLookCamera.m_XAxis.m_MaxSpeed = CameraSensitivityX;
    }

    public void setCameraSensitivityY(float value)
    {
        CameraSensitivityY = value;
        if (PlayerCameraControler.Instance)
            PlayerCameraControler.Instance.FreeLookCamera.m_YAxis.m_MaxSpeed = CameraSensitivityY;
    }

    public void setMasterVolume(float value)
    {
        mixer.SetFloat("MainVolume", value);
        mainV = value;
    }

    public void setMusicVolume(float value)
    {
        mixer.SetFloat("MusicVolume", value);
       musicV = value;
    }

    public void setVoicesVolume(float value)
    {
        mixer.SetFloat("VoicesVolume", value);
        voicesV = value;
    }

    public void setEnvVolume(float value)
    {
        mixer.SetFloat("EnvVolume", value);
        envV = value;
    }

    public void ChangeLanguage(int value)
    {
        LocalizationManager.CurrentLangue = (Language)value;
    }

    void ISaveable.Save()
    {

    }

    void ISaveable.Load()
    {

    }
}
