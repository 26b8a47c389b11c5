using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Stock tout les objets "clé" dans l'inventaire du joueur, la liste est en  singleton
/// </summary>
public class KeyBunch : MonoBehaviour, ISaveable
{
    /// <summary>
    /// The first KeyBunch to wake becomes the shared instance.
    /// </summary>
    private static KeyBunch instance;
    #region ISaveable implementation
    [SerializeField]
    private List<Key> keyBunch;
    List<Key> savedBunch;
    /// <summary>
    /// Starts true and is set again on every add, delete and load; Save never clears it.
    /// </summary>
    private bool isDirty = true;
    #endregion

    public static KeyBunch Instance
    {
        get { return instance; }
    }

    public bool IsDirty
    {
        get
        {
            return isDirty;
        }

        set
        {
            isDirty = value;
        }
    }

    private void Awake()
    {
        if (instance == null) //verifie si l'instance manager est nulle
            instance = this;
        else
            Destroy(this);
    }

    bool ISaveable.AutoSave
    {
        get
        {

            // Always reports false for AutoSave.
            return false;
        }
    }

    #region SaveKeyBunch
    void ISaveable.Save()
    {
        // Builds new Key objects so that later fragment changes on keyBunch do not alter the saved
        // snapshot.
        savedBunch = new List<Key>();

        foreach (Key key in keyBunch)
        {
            savedBunch.Add(new Key(key.name, key.nbrMaxFragment) { nbrFragment = key.nbrFragment });
        }
    }

    #endregion


    #region LoadKeyBunch
    void ISaveable.Load()
    {
        // Copies again, so changes made after loading leave the snapshot intact and it can be
        // loaded again.
        keyBunch = new List<Key>();
        // savedBunch is only assigned in Save, so Save must have run before Load.
        foreach (Key key in savedBunch)
        {
            keyBunch.Add(new Key(key.name, key.nbrMaxFragment) { nbrFragment = key.nbrFragment });
        }
        IsDirty = true;
    }
    #endregion



    #region gestion bunch

    public void AddKey(string _name, int _nbrMaxFragment)
    {
        bool haveIt = false;
        // An existing key gains one fragment per call, and _nbrMaxFragment is only used when the
        // key is new. The loop does not stop at the first match, so every entry with that name is
        // incremented.
        foreach (Key key in keyBunch)
        {
            if (key.name == _name)
            {
                // Nothing here bounds nbrFragment by nbrMaxFragment.
                key.nbrFragment++;
                haveIt = true;
            }
        }
        if (!haveIt)
        {
            keyBunch.Add(new Key(_name, _nbrMaxFragment));
        }
        IsDirty = true;
    }

    /// <summary>
    /// verifie si on a la cle en question dans la liste
    /// </summary>
    public bool HaveKey(string _name)
    {
        foreach (Key key in keyBunch)
        {
            if (key.name == _name)
                return true;
        }
        return false;
    }

    /// <summary>
    /// verifie si on a la cle en question dans la liste
    /// </summary>
    public bool HaveKeyWithCount(string _name,int nbKey)
    {
        foreach (Key key in keyBunch)
        {
            if (key.name == _name)
            {
                // Exact match only: a key holding more fragments than nbKey returns false. A name
                // that is not held also returns false.
                if (nbKey == key.nbrFragment)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// compte le nbr de cle _name et les fragments differents
    /// </summary>
    /// <param name="_name">nom de la cle a chercher</param>
    /// <returns>le nbr de cle _name</returns>
    public int HowKey(string _name)
    {
        // Counts entries, not fragments. AddKey never adds a second entry with the same name, so
        // through AddKey alone this is 0 or 1.
        int i = 0;
        foreach (Key key in keyBunch)
        {
            if (key.name == _name)
            {
                i++;
            }
        }
        return i;
    }

    /// <summary>
    /// delete la cle correspondante, si elle n'existe pas renvoi false
    /// </summary>
    /// <param name="_name">Name.</param>
    public bool DeleteKey(string _name)
    {
        // Removes only the first entry with this name, together with all its fragments. IsDirty is
        // left unchanged when nothing matches.
        for (int i = 0; i < keyBunch.Count; i++)
        {
            if (keyBunch[i].name == _name)
            {
                keyBunch.RemoveAt(i);
                IsDirty = true;
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Query Key State
    public bool HaveBossKey
    {
        get
        {
            // All three part keys must be held; their fragment counts are not checked.
            return (HaveBossKeyFoot && HaveBossKeyHead && HaveBossKeyBody);
        }
    }
    public bool HaveBossKeyFoot
    {
        get
        {
            return HaveKey("KeyBoss_Foot");
        }
    }
    public bool HaveBossKeyBody
    {
        get
        {
            return HaveKey("KeyBoss_Body");
        }
    }
    public bool HaveBossKeyHead
    {
        get
        {
            return HaveKey("KeyBoss_Head");
        }
    }
    #endregion
    private bool CheckFragment(Key _key)
    {
        if (_key.nbrFragment > 0 && _key.nbrFragment <= _key.nbrMaxFragment)
            return true;
        else
            return false;
    }
}
