/*
 * Keeps the door's "Open" parameter false until every listed monster is dead, then opens it and
 * plays its sound once. Each frame, Update drops monsters whose EnemyData health is zero or below,
 * and an empty list means open. Save copies the current list; Load restores a non-empty copy and
 * closes the door again.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorWithMonster : MonoBehaviour, ISaveable
{

    [SerializeField]
    private List<GameObject> monsters = null;

    private AudioSource audio;
    bool OneAudio;

    private List<GameObject> monstreSave;

    /// <summary>
    /// Null entries report not dead, so they stay in the list and keep the door closed.
    /// </summary>
    private bool CheckDeath(GameObject _Monster)
    {
        if (_Monster != null)
        {
            if (_Monster.GetComponent<EnemyData>().healthPoint <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
  
    void Awake()
    {
        audio = this.transform.GetComponentInChildren<AudioSource>();
      
    }
    void Start()
    {
        gameObject.GetComponent<Animator>().SetBool("Open", false);
    }

    void Update()
    {

        int count = monsters.Count;
        for (int i = 0; i < count; i++)
        {
            if (CheckDeath(monsters[i]))
            {
                monsters.Remove(monsters[i]);
                // After a removal, i becomes 0 and the loop raises it to 1, so an entry moved into
                // index 0 is checked on the next frame.
                i = 0;
                count = monsters.Count;

            }

        }
        if (monsters.Count == 0)
        {
            gameObject.GetComponent<Animator>().SetBool("Open", true);
            if (OneAudio == false)
            {
                this.OneAudio = true;
                audio.Play();


            }
        }

    }

    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
        this.monstreSave = new List<GameObject>();
        foreach (GameObject monster in this.monsters)
        {
            this.monstreSave.Add(monster);
        }
    }

    void ISaveable.Load()
    {
        // A snapshot taken with no monsters left is ignored, leaving the current list and door
        // unchanged.
        if (this.monstreSave != null && this.monstreSave.Count > 0)
        {
            this.monsters = new List<GameObject>();
            foreach (GameObject monster in this.monstreSave)
            {
                this.monsters.Add(monster);
            }
            gameObject.GetComponent<Animator>().SetBool("Open", false);
        }
    }
}
