/*
 * Stores one string per language, indexed by the Language enum's integer value, and resolves to
 * the current language's entry whenever it is turned into text. Operators concatenate per
 * language, and implicit conversions let plain strings and Unity objects stand in for it;
 * comparisons and searches work on the resolved text only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Classe pour créer des strings localisés.
/// Chaque élément de la liste correspondant a une langue dans l'enum LocalizationManager.Language
/// </summary>
[Serializable]
public class LocalisedString
{
	[SerializeField]private List<string> strings; 
	public LocalisedString()
	{
		strings = new List<string>();
	}
	/// <summary>
	/// Makes _i empty slots; zero or a negative count gives an empty list.
	/// </summary>
	public LocalisedString(int _i)
	{
		strings = new List<string>();
		while (_i > 0)
		{
			strings.Add(string.Empty);
			_i--; 
		}
	}
    /// <summary>
    /// Fills only slot 0, so the text shows for Francais and ToString yields empty for other
    /// languages.
    /// </summary>
    public LocalisedString(string str)
    {
        strings = new List<string>();
        strings.Add(str);
    }
    public LocalisedString(List<string> list)
    {
		//copie de la liste pour ne pas modifier le pointeur
		string[] copiedList = new string[list.Count]; 
		list.CopyTo(copiedList); 
        strings = new List<string>(copiedList);
    }
	public override string ToString()
	{
		// A language beyond the stored entries resolves to an empty string rather than throwing.
		if((int)LocalizationManager.CurrentLangue < strings.Count)
		{
			return strings[(int)LocalizationManager.CurrentLangue]; 
		}
		return string.Empty; 
	}

	public static LocalisedString operator +(LocalisedString str1, LocalisedString str2)
	{
        List<string> list = new List<string>();

		// Pads the shorter side with empty strings: ["a","b"] + ["c"] gives ["ac","b"].
		for (int i = 0; i < Mathf.Max(str1.strings.Count, str2.strings.Count); i++)
		{
			string s1 = i >= str1.strings.Count || str1.strings[i] == null? string.Empty : str1.strings[i]; 
			string s2 = i >= str2.strings.Count || str2.strings[i] == null? string.Empty : str2.strings[i]; 
            list.Add(s1 + s2);
		}
		return new LocalisedString(list); 
	}
    public static LocalisedString operator +(LocalisedString str1, string str2)
    {
        List<string> list = new List<string>();

        // Appends str2 to every language; an instance with no entries stays empty and str2 is
        // dropped.
        for (int i = 0; i < str1.strings.Count; i++)
        {
            string s1 = str1.strings[i] == null ? string.Empty : str1.strings[i];
            string s2 = str2 == null ? string.Empty : str2;
            list.Add(s1 + s2);
        }

        return new LocalisedString(list);
    }

    public static LocalisedString operator +( string str1, LocalisedString str2)
    {
        List<string> list = new List<string>();

        // Prefixes str1 to every language, with the same empty-instance case as above.
        for (int i = 0; i < str2.strings.Count; i++)
        {
            string s1 = str2.strings[i] == null ? string.Empty : str2.strings[i];
            string s2 = str1 == null ? string.Empty : str1;
            list.Add(s2 + s1);
        }

        return new LocalisedString(list);
    }

    public static implicit operator string(LocalisedString str2)
    {
        return str2.ToString();
    }

    public static implicit operator LocalisedString(string str)
    {
        return new LocalisedString(str);
    }
    /// <summary>
    /// Uses the object's name as the single, slot-0 text.
    /// </summary>
    public static implicit operator LocalisedString(UnityEngine.Object v)
    {
        return new LocalisedString(v.name);
    }

    /// <summary>
    /// Compares only the current language's text of both sides.
    /// </summary>
    public int CompareTo(LocalisedString str)
    {
        return ToString().CompareTo(str.ToString());
    }

    public bool Contains(LocalisedString str)
    {
        return ToString().Contains(str.ToString());
    }

    public char[] ToCharArray()
    {
        return ToString().ToCharArray();
    }
}
