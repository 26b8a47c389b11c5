/*
 * Marks the object as auto-saved through ISaveable. Its Save and Load do nothing.
 */
using UnityEngine;

public class BallToRoll : MonoBehaviour, ISaveable
{
    #region ISaveable

    //Properties
    bool ISaveable.AutoSave => true;

    //Methods
    void ISaveable.Load()
    {
    }

    void ISaveable.Save()
    {
    }

    #endregion
}
