/*
 * A trigger that asks the shared save manager for an auto-save the first time something enters it;
 * isUsed blocks every later entry.
 */
using UnityEngine;

public class AutoSave : MonoBehaviour {

    bool isUsed;

	void Start () {
		if ( SaveDataManager.Instance == null)
            Debug.LogError("SaveDataManager.Instance is NULL");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isUsed == false && SaveDataManager.Instance != null)
        {
            SaveDataManager.Instance.SaveAutoSave();
            isUsed = true;
        }
    }
}
