/*
 * Stores vectors and quaternions in PlayerPrefs as one float key per component, formed by
 * appending "_X", "_Y", "_Z" and, for quaternions, "_W" to a base name, and reads or deletes them
 * by the same keys.
 */
using UnityEngine;

public class PlayerPrefsSup
{
    /// <summary>
    /// True once a main save has written the "MainSaveScene" key; a missing key reads as an empty
    /// string, which gives false.
    /// </summary>
    static public bool LoadIsActive()
    {
        return PlayerPrefs.GetString("MainSaveScene") != string.Empty;
    }

    static public void SetVector3(string _name,Vector3 _vector)
    {
        PlayerPrefs.SetFloat(_name + "_X", _vector.x);
        PlayerPrefs.SetFloat(_name + "_Y", _vector.y);
        PlayerPrefs.SetFloat(_name + "_Z", _vector.z);
    }

    static public void SetQuaternion(string _name, Quaternion _quaternion)
    {
        PlayerPrefs.SetFloat(_name + "_X", _quaternion.x);
        PlayerPrefs.SetFloat(_name + "_Y", _quaternion.y);
        PlayerPrefs.SetFloat(_name + "_Z", _quaternion.z);
        PlayerPrefs.SetFloat(_name + "_W", _quaternion.w);
    }

    /// <summary>
    /// Each component falls back to its default on its own, so if only "Pos_X" exists the result
    /// takes x from storage and y and z from the default.
    /// </summary>
    static public Vector3 GetVector3(string _name, Vector3 _defaultPosition)
    {
        return new Vector3()
        {
            x = PlayerPrefs.GetFloat(_name + "_X", _defaultPosition.x),
            y = PlayerPrefs.GetFloat(_name + "_Y", _defaultPosition.y),
            z = PlayerPrefs.GetFloat(_name + "_Z", _defaultPosition.z)
        };
    }

    static public Quaternion GetQuaternion(string _name, Quaternion _defaultQuaternion)
    {
        return new Quaternion()
        {
            x = PlayerPrefs.GetFloat(_name + "_X", _defaultQuaternion.x),
            y = PlayerPrefs.GetFloat(_name + "_Y", _defaultQuaternion.y),
            z = PlayerPrefs.GetFloat(_name + "_Z", _defaultQuaternion.z),
            w = PlayerPrefs.GetFloat(_name + "_W", _defaultQuaternion.w)
        };
    }

    /// <summary>
    /// Removes the three keys SetVector3 writes for this name.
    /// </summary>
    static public void DeleteVector3(string _name)
    {
        PlayerPrefs.DeleteKey(_name + "_X");
        PlayerPrefs.DeleteKey(_name + "_Y");
        PlayerPrefs.DeleteKey(_name + "_Z");
    }

    static public void DeleteQuaternion(string _name)
    {
        PlayerPrefs.DeleteKey(_name + "_X");
        PlayerPrefs.DeleteKey(_name + "_Y");
        PlayerPrefs.DeleteKey(_name + "_Z");
        PlayerPrefs.DeleteKey(_name + "_W");
    }
}
