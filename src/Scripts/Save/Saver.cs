/*
 * Forwards save and load requests to SaveManager, whether they come from code, from the configured
 * input buttons, or after a delay through a coroutine. The first instance becomes the static
 * Instance and can save at once in Awake; later copies destroy their GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Saver : MonoBehaviour
{
    [SerializeField]
    private bool saveOnAwake;
    [SerializeField]
    private string saveButton;
    [SerializeField]
    private string loadButton;
    
    private static Saver instance = null;
    public static Saver Instance => instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            if (saveOnAwake)
            {
                Save();
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Empty button names are skipped, and save wins when both buttons go down in the same
        // frame.
        if (saveButton != null && saveButton.Length > 0 && Input.GetButtonDown(saveButton))
        {
            Save();
        }
        else if (loadButton != null && loadButton.Length > 0 && Input.GetButtonDown(loadButton))
        {
            Load();
        }
    }

    public void Save()
    {
        SaveManager.Save();
    }

    public void Load()
    {
        SaveManager.Load();
    }

    public void Load(float _t)
    {
        StartCoroutine(LoadCoroutine(_t));
    }

    IEnumerator LoadCoroutine(float _t)
    {
        yield return new WaitForSeconds(_t);
        Load();
    }
}
