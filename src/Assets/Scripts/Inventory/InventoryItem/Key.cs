/*
 * Serializable record of a key assembled from fragments; a new key starts with one fragment.
 */
using UnityEngine;

[System.Serializable]
public class Key {

    public int nbrFragment;
    public int nbrMaxFragment;
    public string name;

    public Key(string _name, int _nbrMaxFragment)
    {
        name = _name;
        nbrFragment = 1;
        nbrMaxFragment = _nbrMaxFragment;
    }
}
