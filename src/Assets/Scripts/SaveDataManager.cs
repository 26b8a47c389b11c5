/*
 * A single instance finds ISaveable components on the active scene's root objects and calls Save
 * or Load on each of them. F1 rescans and saves, and F5 loads, but F5 works only after an F1 in
 * this session. SaveMainScene clears all PlayerPrefs, records the scene name that
 * PlayerPrefsSup.LoadIsActive checks, saves every object and writes to disk. The auto-save and
 * main-load methods reuse whatever list the last scan built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveDataManager : MonoBehaviour {

    private const string dataPath = "Assets/Save/";
    [SerializeField]
    private List<ISaveable> saveableObjects;


    bool quickSave;
    int autoSaveCount;
    static SaveDataManager instance = null;
    public static SaveDataManager Instance { get { return instance; } }

    void Awake()
    {
        // The first instance registers itself and scans; any later one removes only this component
        // with Destroy(this), leaving its GameObject in place.
        if (instance == null)
        {
            instance = this;

            saveableObjects = new List<ISaveable>();

            SeekSaveableObject();
        }
        else
            Destroy(this);
    }

    void Start ()
    {

    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SeekSaveableObject();
            SavePlayerPref("QuickSave");
            quickSave = true;
        }
        if(Input.GetKeyDown(KeyCode.F5) && quickSave)
        {
            Debug.Log("Quick Load");
            LoadPlayerPref("QuickSave");
        }
    }

    private void SeekSaveableObject()   
    {
        // Clearing first keeps repeated scans from adding the same object twice.
        saveableObjects.Clear();

        GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();

        foreach (GameObject rootObject in rootObjects)
        {
            // Only root objects are checked, not their children, and GetComponent returns at most
            // one ISaveable per root.
            ISaveable saveable = rootObject.GetComponent(typeof(ISaveable)) as ISaveable;
            if (saveable != null)
            {
                saveableObjects.Add(saveable);
            }
        }
    }

    private void SavePlayerPref(string saveName)
    {
        foreach (ISaveable saveableObject in saveableObjects)
        {
            saveableObject.Save();
        }
    }

    private void LoadPlayerPref(string saveName)
    {

        foreach (ISaveable saveableObject in saveableObjects)
        {
            saveableObject.Load();
        }
    }

    private void DeletePlayerPref(string saveName)
    {
        foreach (ISaveable saveableObject in saveableObjects)
        {
        }
    }

    public void SaveMainScene()
    {
        Debug.Log("Save MainSave");
        // DeleteAll wipes every stored key, not just those of the saveables, before the new save
        // is written.
        PlayerPrefs.DeleteAll();
        SeekSaveableObject();
        PlayerPrefs.SetString("MainSaveScene", SceneManager.GetActiveScene().name);
        SavePlayerPref("MainSave");
        PlayerPrefs.Save();
        NotificationSystem.instance.Notify("Save with sucess");
    }

    public void LoadMainSave()
    {
        NotificationSystem.instance.Notify("Game has been saved");
        LoadPlayerPref("MainSave");
        NotificationSystem.instance.Notify("Load with sucess");
    }

    public void LoadAutoSave()
    {
        Debug.Log("Load Auto-Save");
        LoadPlayerPref("AutoSave");
    }

    public void SaveAutoSave()
    {
        Debug.Log("Auto-Save");
        SavePlayerPref("AutoSave");
    }
}
