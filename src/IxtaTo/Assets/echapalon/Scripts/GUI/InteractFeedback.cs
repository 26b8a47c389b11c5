/*
 * Shows a prompt such as "Take  Name" for the first interactable collider that PlayerInteraction
 * reports. It shows or hides all of its child objects depending on whether any text was built.
 * Start registers French and English strings for the verbs and object names with
 * LocalizationManager. Update clears and rebuilds the text each frame, except while a pausing menu
 * is open, when the previous prompt is left as it was. Object names are cut at the first
 * underscore before lookup, e.g. "Chain_02" becomes "Chain".
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractFeedback : MonoBehaviour
{
    private PlayerInteraction interactZone;
    private Text infoText;
    private bool isActive = false;

    // Use this for initialization
    void Start ()
    {
        // Outside the lobby both references are looked up now; Update looks them up again later if
        // either is still null.
        if (!LoadSceneManager.IsLobby)
        {
            interactZone = GameObject.FindObjectOfType<PlayerInteraction>();
            infoText = GetComponentInChildren<Text>(true);
        }
        InitTranslateObject();

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Use", "Utiliser");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "Use", "Use");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Take", "Prendre");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "Take", "Take");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Pull", "Tirer");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "Pull", "Pull");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Speak", "Parler");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "Speak", "Speak");
    }

    void Update ()
    {
        // While one of the first three menus is open, the text and the children's active state are
        // left untouched.
        if (GUIManager.instance.SomeoneIsOpen())
        {
            return;
        }

        isActive = false;

        if (infoText == null)
        {
            // On the frame infoText is first found, its text is not cleared.
            infoText = GetComponentInChildren<Text>(true);
        }
        else
        {
            infoText.text = string.Empty;
        }
        
        if (interactZone != null)
        {
            // Stops at the first collider that produces a prompt. Colliders that produce nothing,
            // such as a used chest, fall through to the next one.
            foreach (Collider col in interactZone.FindInteractObject())
            {
                ItemObject _item = null;

                //Look at if find a item
                _item = col.GetComponent<ItemObject>();              

                // Priority without an ItemObject: RotateObject, then PNJManager, then SinkChain,
                // then any other collider unless it is a used Chest. RotateObject and PNJManager
                // show the parsed name as is; the other two translate it through
                // LocalizationManager.
                if (_item == null)
                {
                    SinkChain chain = col.GetComponent<SinkChain>();
                    RotateObject rot = col.GetComponent<RotateObject>();
                    Chest chest = col.GetComponent<Chest>();
                    PNJManager pnj = col.GetComponent<PNJManager>();

                    if (rot != null)
                    {
                        infoText.text += LocalizationManager.getString("Take");
                        infoText.text += "  ";
                        infoText.text += ParseName(col.name);
                        isActive = true;
                        break;
                    }

                    if (pnj != null)
                    {
                        infoText.text += LocalizationManager.getString("Speak");
                        infoText.text += "  ";
                        infoText.text += ParseName(col.name);
                        isActive = true;
                        break;
                    }

                    if (chain != null)
                    {
                        infoText.text += LocalizationManager.getString("Pull");
                        infoText.text += "  ";
                        infoText.text += LocalizationManager.getString(ParseName(col.name));
                        isActive = true;
                        break;
                    }
                    else if (chest == null || (chest != null && !chest.IsUsed))
                    {
                        infoText.text += FeedbackText(true);
                        infoText.text += " ";
                        infoText.text += LocalizationManager.getString(ParseName(col.name));
                        isActive = true;
                        break;
                    }
                }
                else
                {
                    // Items get the "Take" verb followed by their data name, which is not
                    // translated.
                    infoText.text += FeedbackText(false);
                    infoText.text += " ";
                    infoText.text += _item.data.nom;
                    isActive = true;
                    break;
                }
            }

        }
        else
        {
            // Until a PlayerInteraction exists, the search is repeated every frame and the prompt
            // stays empty.
            interactZone = GameObject.FindObjectOfType<PlayerInteraction>();
        }

        // The children are shown only when a prompt was written this frame.
        SetActivePrefabs(infoText.text != string.Empty);
    }

    /// <summary>
    /// true gives the localized "Use", false gives "Take".
    /// </summary>
    string FeedbackText(bool isUse)
    {
        return isUse ? LocalizationManager.getString("Use") : LocalizationManager.getString("Take");
    }

    /// <summary>
    /// Keys are the name prefixes that ParseName produces, e.g. an object named "KR3_x" looks up
    /// "KR3".
    /// </summary>
    void InitTranslateObject()
    {
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "ChestStone", "Coffre en Pierre");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "ChestStone", "Stone Chest");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "LeverWall", "Levier");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "LeverWall", "Lever");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Chain", "Chaîne");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "Chain", "Sink Chain");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Serrure", "Serrure");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "Serrure", "Lock");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "Fountain", "Fontaine");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "Fountain", "Fountain");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "KR3", "Cle");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,  "KR3", "Key");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "KR10", "Cle");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "KR10", "Key");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "KR11", "Cle");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "KR11", "Key");
    }

    /// <summary>
    /// Toggles every direct child, not this object itself, so Update keeps running.
    /// </summary>
    void SetActivePrefabs(bool _isActive)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(_isActive);
        }
    }

    /// <summary>
    /// Returns the characters before the first underscore, the whole name if there is none, and an
    /// empty string if the name starts with one.
    /// </summary>
    string ParseName(string name)
    {
        string result = string.Empty;

        foreach (char c in name)
        {
            if (c == '_')
                break;

            result += c;
        }

        return result;
    }
}
