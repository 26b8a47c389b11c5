/*
 * Turns XML TextAssets into Phrase objects, either all at once for the current language or one at
 * a time on request. Start picks the mode from loadingMethod; requestPhrase then serves cached
 * entries and parses a text the first time its slot is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public enum TextLoadingMethod { loadOnStart, saveOnStart, lazyLoad }

public class TextsLoadingManager : MonoBehaviour
{

    public static TextsLoadingManager instance;
    public TextLoadingMethod loadingMethod;

    /// <summary>
    /// With DTD processing prohibited and no resolver, a text carrying a DOCTYPE makes Deserialize
    /// throw instead of expanding entities or fetching external files.
    /// </summary>
    private static readonly XmlReaderSettings safeXmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

    [SerializeField]
    private List<TextAsset> texts;
    [SerializeField]
    private List<Phrase> phrases;

    public List<TextAsset> Texts { get { return texts; } }
    public List<Phrase> Phrases { get { return phrases; } }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
    void Start()
    {
        switch (loadingMethod)
        {
            // Only texts whose asset name contains the current language name are parsed, so a
            // phrase's index here need not match its index in texts.
            case TextLoadingMethod.loadOnStart:
                phrases = new List<Phrase>();
                for (int i = 0; i < texts.Count; i++)
                {
                    if (texts[i].name.Contains(LocalizationManager.CurrentLangue.ToString()))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(Phrase));
                        TextReader tr = new StringReader(texts[i].text);

                        Phrase loaded = (Phrase)ser.Deserialize(XmlReader.Create(tr, safeXmlSettings));
                        phrases.Add(loaded);
                    }
                }
                break;
            // phrases keeps whatever list was serialized in the inspector.
            case TextLoadingMethod.saveOnStart:
                break;
            // One null slot per text lets requestPhrase use a text's index directly and parse it
            // on first use.
            default:
                phrases = new List<Phrase>();
                foreach (TextAsset textAsset in texts)
                {
                    phrases.Add(null);//initializing the table
                }
                break;
        }
    }

    /// <summary>
    /// Indices at or past phrases.Count return null, and a filled slot is returned without reading
    /// texts.
    /// </summary>
    public Phrase requestPhrase(int index)
    {
        if (index < phrases.Count)
        {
            if (phrases[index] == null)
            {
                XmlSerializer ser = new XmlSerializer(typeof(Phrase));
                TextReader tr = new StringReader(texts[index].text);

                Phrase loaded = (Phrase)ser.Deserialize(XmlReader.Create(tr, safeXmlSettings));
                phrases[index] = loaded;
                return loaded;
            }
            else
            {
                return phrases[index];
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Rebuilds phrases the same way as loadOnStart, for whatever language is current at the time
    /// of the call.
    /// </summary>
    public void forceLoadTexts()
    {
        phrases = new List<Phrase>();
        for (int i = 0; i < texts.Count; i++)
        {
            if (texts[i].name.Contains(LocalizationManager.CurrentLangue.ToString()))
            {
                XmlSerializer ser = new XmlSerializer(typeof(Phrase));
                TextReader tr = new StringReader(texts[i].text);

                Phrase loaded = (Phrase)ser.Deserialize(XmlReader.Create(tr, safeXmlSettings));
                phrases.Add(loaded);
            }
        }
    }
}
