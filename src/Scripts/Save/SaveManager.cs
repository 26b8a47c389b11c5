/*
 * Snapshots and restores saveable objects. Save rebuilds the registry from the ISaveable
 * components on all active GameObjects and reuses earlier snapshot holders. It then records
 * transform, parent and active state for AutoSave entries and calls each object's own Save. Load
 * walks the registry from the last Save, skips destroyed objects, restores the snapshots and calls
 * each object's Load; before any Save has run, Load does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SaveManager
{
    private static Dictionary<ISaveable, SaveableData> saveables = null;

    public class SaveableData
    {
        private Transform parent;
        private bool enable = true;
        private Vector3 position = Vector3.zero;
        private Quaternion rotation = Quaternion.identity;
        private Vector3 scale = Vector3.zero;

        public SaveableData() { }

        public void Save(ISaveable _saveable)
        {
            if (_saveable != null)
            {
                GameObject self = (_saveable as MonoBehaviour).gameObject;
                if (self != null)
                {
                    enable = self.activeSelf;
                    position = self.transform.position;
                    rotation = self.transform.rotation;
                    scale = self.transform.localScale;
                    parent = self.transform.parent;
                }
            }
        }

        public void Load(ISaveable _saveable)
        {
            if (_saveable != null)
            {
                GameObject self = (_saveable as MonoBehaviour).gameObject;
                if (self != null)
                {
                    self.SetActive(enable);
                    self.transform.position = position;
                    self.transform.rotation = rotation;
                    self.transform.localScale = scale;
                    // Assigning the parent keeps the world transform, so the position and rotation
                    // restored above survive the reparent.
                    self.transform.parent = parent;
                }
            }
        }
    }

    public static void Save()
    {
        saveables = GetAllSaveables();
        foreach (KeyValuePair<ISaveable, SaveableData> _saveData in saveables)
        {
            if (_saveData.Key.AutoSave && _saveData.Value != null)
            {
                _saveData.Value.Save(_saveData.Key);
            }
            _saveData.Key.Save();
        }
    }

    public static void Load()
    {
        if (saveables != null)
        {
            foreach (KeyValuePair<ISaveable, SaveableData> _saveData in saveables)
            {
                // The cast to UnityEngine.Object uses Unity's null check, which also treats
                // destroyed objects as null.
                if (_saveData.Key as Object != null)
                {
                    if (_saveData.Key.AutoSave && _saveData.Value != null)
                    {
                        _saveData.Value.Load(_saveData.Key);
                    }
                    _saveData.Key.Load();
                }
            }
        }
    }

    private static Dictionary<ISaveable, SaveableData> GetAllSaveables()
    {
        Dictionary<ISaveable, SaveableData> _dict = new Dictionary<ISaveable, SaveableData>();
        // Only active GameObjects are found, so saveables on inactive objects drop out of the
        // registry at each Save.
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            ISaveable[] saveables = go.GetComponents<ISaveable>();
            if (saveables != null && saveables.Length > 0)
            {
                for (int i = 0; i < saveables.Length; ++i)
                {
                    // The holder from the previous Save is reused, so its snapshot survives the
                    // rebuild. A new object gets a fresh holder only if AutoSave is set; otherwise
                    // it gets null.
                    if (SaveManager.saveables != null && SaveManager.saveables.ContainsKey(saveables[i]))
                    {
                        _dict.Add(saveables[i], SaveManager.saveables[saveables[i]]);
                    }
                    else
                    {
                        _dict.Add(saveables[i], saveables[i].AutoSave ? new SaveableData() : null);
                    }
                }
            }
        }
        return _dict;
    }
}
