/*
 * Keeps a list of named player positions, loaded from and saved to a text file under
 * Application.dataPath/Save, and moves the player and camera to them. Each entry name is a scene
 * name, an underscore, and a type such as Start or Respawn. The first instance becomes the
 * singleton, places the player at the active scene's Start entry and saves. Respawn prefers the
 * scene's Respawn entry and falls back to Start.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


[System.Serializable]
public class ScenePosition
{
    [SerializeField]
    string sceneName;
    [SerializeField]
    Vector3 position;


    public ScenePosition(string _name, Vector3 _position)
    {
        sceneName = _name;
        position = _position;
    }


    public string SceneName
    {
        get { return sceneName; }
        set { sceneName = value; }
    }

    public Vector3 Position
    {
        get { return position; }
        set { position = value; }
    }
}


[ExecuteInEditMode]
public class PlayerScenePosition : MonoBehaviour
{
    struct PspInfo
    {
        public string sceneName;
        public string type;
    }

    /// <summary>
    /// Lookups scan this list in order, so when two entries share a scene and type, the first one
    /// wins.
    /// </summary>
    public List<ScenePosition> scenePositionList = new List<ScenePosition>();

    static PlayerScenePosition singleton = null;


    public static PlayerScenePosition Instance { get => singleton; }
    public int ElementQuantity { get => scenePositionList.Count; }
    public bool isInit { get => scenePositionList != null; }



    /// <summary>
    /// This reloads from disk on every enable and replaces the in-memory list, including any
    /// changes that were not saved.
    /// </summary>
    private void OnEnable()
    {
        LoadData();
    }

    private void Start()
    {
        if (singleton == null)
        {
            singleton = this;
            LoadData();
            LaunchStart();

            if (Saver.Instance != null)
            {
                Saver.Instance.Save();
            }
        }
        else
        {
            // A later copy destroys its whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Splits a name at its last underscore. "Level_1_Start" gives scene "Level" and type "1"; then
    /// the second underscore appends "_1" to the scene, and "Start" becomes the type. A name with
    /// no underscore gets a null type.
    /// </summary>
    PspInfo ParseName(string name)
    {
        PspInfo info;
        info.sceneName = string.Empty;
        info.type = null;

        bool firstPart = true;

        foreach (char c in name)
        {
            if (c == '_')
            {
                if (!firstPart)
                {
                    info.sceneName += '_' + info.type;
                    info.type = null;
                }
                firstPart = false;
            }
            else if (firstPart)
            {
                info.sceneName += c;
            }
            else
            {
                info.type += c;
            }
        }

        return info;
    }

    /// <summary>
    /// Moves the player and camera to the active scene's Respawn entry and returns true, or returns
    /// false when no such entry exists.
    /// </summary>
    bool RespawnPosition()
    {
        foreach (ScenePosition sp in scenePositionList)
        {
            var info = ParseName(sp.SceneName);

            if (info.sceneName == SceneManager.GetActiveScene().name && info.type == "Respawn")
            {
                if (PlayerManager.Instance != null)
                {
                    PlayerManager.Instance.transform.position = sp.Position;
                }

                if (PlayerCameraControler.Instance != null)
                {
                    PlayerCameraControler.Instance.transform.position = sp.Position;
                }

                PlayerManager.Instance.StopDeathAnim();

                // On respawn, enemies flagged dead are deactivated.
                Enemy[] enemies = FindObjectsOfType<Enemy>();

                foreach (Enemy e in enemies)
                {
                    if (e.isDead)
                    {
                        e.gameObject.SetActive(false);
                    }
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Does the same as RespawnPosition for the Start entry, without the death animation or enemy
    /// handling.
    /// </summary>
    bool StartPosition()
    {
        foreach (ScenePosition sp in scenePositionList)
        {
            var info = ParseName(sp.SceneName);

            if (info.sceneName == SceneManager.GetActiveScene().name && info.type == "Start")
            {
                if (PlayerManager.Instance != null)
                {
                    PlayerManager.Instance.transform.position = sp.Position;
                }

                if (PlayerCameraControler.Instance != null)
                {
                    PlayerCameraControler.Instance.transform.position = sp.Position;
                }

                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Stores the player's current position as the active scene's Respawn entry. It overwrites the
    /// existing entry or appends a new "&lt;scene&gt;_Respawn" one.
    /// </summary>
    public void SetRespawnPosition()
    {
        int i = 0;

        foreach (ScenePosition sp in scenePositionList)
        {
            var info = ParseName(sp.SceneName);

            if (info.sceneName == SceneManager.GetActiveScene().name && info.type == "Respawn")
            {
                scenePositionList[i].Position = PlayerManager.Instance.transform.position;
                return;
            }

            ++i;
        }

        scenePositionList.Add(new ScenePosition(SceneManager.GetActiveScene().name + "_Respawn", PlayerManager.Instance.transform.position));
    }


    public ScenePosition GetScenePosition(int key)
    {
        return scenePositionList[key];
    }


    /// <summary>
    /// The key must be a valid list index; the list indexer throws otherwise.
    /// </summary>
    public void GoToPosition(int key)
    {
        PlayerManager.Instance.transform.position = scenePositionList[key].Position;
    }

    /// <summary>
    /// Only the player moves here, not the camera. A missing entry logs a warning and returns
    /// false.
    /// </summary>
    public bool GoToPosition(string scenePositionName, string type)
    {
        foreach (ScenePosition sp in scenePositionList)
        {
            var info = ParseName(sp.SceneName);

            if (info.sceneName == scenePositionName && info.type == type)
            {
                PlayerManager.Instance.transform.position = sp.Position;
                return true;
            }
        }

        Debug.LogWarning("That postion doesn't exist...");
        return false;
    }

    public void LaunchStart()
    {
        // In the lobby, the player is left where it is.
        if(SceneManager.GetActiveScene().name == LoadSceneManager.LobbyScene)
        {
            return;
        }

        StartPosition(); 
        // The rotation resets even when the scene has no Start entry.
        PlayerManager.Instance.transform.rotation = Quaternion.identity;
    }

    public void Respawn()
    {
        if (!RespawnPosition())
        {
            StartPosition();
        }
    }

    public void SaveData()
    {
        // An empty list writes nothing, so an existing file keeps its old contents.
        if (scenePositionList.Count <= 0)
        {
            return;
        }

        // Passing false overwrites the file instead of appending to it.
        StreamWriter writer = new StreamWriter(Application.dataPath + "/Save/PlayerScenePosition.txt", false);

        foreach (ScenePosition sp in scenePositionList)
        {
            var info = ParseName(sp.SceneName);

            // Puts back the separator that ParseName removed. Each line becomes the name, then x,
            // y and z in invariant culture, each followed by a space, for example "Level_1_Start
            // 1.5 0 -3 ".
            info.sceneName += '_';

            writer.WriteLine(info.sceneName + info.type + ' ' + sp.Position.x.ToString(CultureInfo.InvariantCulture) + ' ' + sp.Position.y.ToString(CultureInfo.InvariantCulture) + ' ' + sp.Position.z.ToString(CultureInfo.InvariantCulture) + ' ');
        }

        writer.Close();
    }

    public void LoadData()
    {
        // The list is replaced before the file check, so a missing file leaves it empty.
        scenePositionList = new List<ScenePosition>();

        string path = Application.dataPath + "/Save/PlayerScenePosition.txt";
        if (!File.Exists(path))
        {
            return;
        }

        using StreamReader reader = new StreamReader(path);

        string line = null;

        do
        {
            line = reader.ReadLine();

            if (line != null)
            {
                scenePositionList.Add(ParseLine(line));
            }
        }
        while (line != null);

        reader.Close();
    }

    /// <summary>
    /// Reads a name and three coordinates. A space before the name is finished counts as a
    /// separator only if at most four space-separated pieces follow. In "My Level_Start 1 2 3 ",
    /// the first space is followed by five pieces, so it stays in the name.
    /// </summary>
    ScenePosition ParseLine(string _line)
    {
        ScenePosition sp = new ScenePosition(null, Vector3.zero);

        int countWord = 0;
        string word = string.Empty;

        float x = 0;
        float y = 0;
        float z = 0;

        for (int i = 0; i < _line.Length; ++i)
        {
            // A word is stored only when a space follows it, so z is read only thanks to the
            // trailing space that SaveData writes.
            if (_line[i] == ' ' && (countWord > 0 || _line.Substring(i + 1).Split(' ').Length <= 4))
            {
                switch (countWord)
                {
                    case 0:
                        sp.SceneName = word;
                        break;
                    case 1:
                        x = float.Parse(word, CultureInfo.InvariantCulture);
                        break;
                    case 2:
                        y = float.Parse(word, CultureInfo.InvariantCulture);
                        break;
                    case 3:
                        z = float.Parse(word, CultureInfo.InvariantCulture);
                        break;
                }

                ++countWord;
                word = string.Empty;
            }
            else
            {
                word += _line[i];
            }
        }

        // Coordinates that were never parsed stay 0.
        sp.Position = new Vector3(x, y, z);
        return sp;
    }
}
