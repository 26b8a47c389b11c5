/*
 * Objects that SaveManager saves and loads; AutoSave adds transform and active state.
 */
using UnityEngine;


public interface ISaveable
{
    bool AutoSave { get; }

    void Save();
    void Load();
}
