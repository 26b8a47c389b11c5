/*
 * Keeps every localized text in a static table keyed by text key, then by language, with a static
 * current language, so entries outlive any component instance. Missing keys or languages log a
 * message and yield an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static Dictionary<string, Dictionary<Language, string>> strings = new Dictionary<string, Dictionary<Language, string>>();
    public enum Language
    {
        Francais,
        English,
        nmbLanguages
    }
    /// <summary>
    /// Only the first instance to wake is kept; later ones remove this component, not their
    /// GameObject.
    /// </summary>
    public static LocalizationManager instance;
    [SerializeField] static Language currentLanguage;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }

    public static Language CurrentLangue
    {
        get
        {
            return currentLanguage;
        }
        set
        {
            currentLanguage = value;
        }
    }

    /// <summary>
    /// Resolves with the current language; a missing key only logs a warning here, while a key
    /// lacking that language reaches the error in the method below.
    /// </summary>
    public static string getString(string _key)
    {
        if (strings.ContainsKey(_key))
        {
            return getStringFromLangue(currentLanguage, _key);
        }
        else
        {
            Debug.LogWarning("The localisation manager doesn't have the specified key : " + _key);
            return ("");
        }
    }

    public static string getStringFromLangue(Language _langue, string _key)
    {
        if (strings.ContainsKey(_key))
        {
            if (strings[_key].ContainsKey(_langue))
            {
                return strings[_key][_langue];
            }
            else
            {
                Debug.LogError("The localisation manager doesn't have the specified language : " + _langue);
                return ("");
            }
        }
        else
        {
            Debug.LogError("The localisation manager doesn't have the specified key : " + _key);
            return ("");
        }
    }

    /// <summary>
    /// The first value written for a key and language wins: a repeat only warns and keeps the old
    /// text, so registering the same labels on every Awake is harmless.
    /// </summary>
    public static void setStringToLangue(Language _langue, string _key, string _value)
    {
        if (strings.ContainsKey(_key))
        {
            if (strings[_key].ContainsKey(_langue))
            {
                Debug.LogWarning("The localisation manager already have the specified key for the specified language : " + _key + " " + _langue);
            }
            else
            {
                strings[_key].Add(_langue, _value);
            }
        }
        else
        {
            strings.Add(_key, new Dictionary<Language, string> { { _langue, _value } });
        }
    }

}
