/*
 * Shows queued text notifications, each with an optional sprite, in a viewport that holds at most
 * five at once. Notify only enqueues; Update moves one entry per frame into a new prefab instance
 * that destroys itself after five seconds. It also shows, names, fills and hides a large health
 * bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationSystem : MonoBehaviour
{
    public static NotificationSystem instance;

    private bool isNotifying = false;

    public class Notif
    {
        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        private Sprite img;
        public Sprite Img
        {
            get { return img; }
            set { img = value; }
        }

        public Notif(string _text, Sprite _img)
        {
            text = _text;
            img = _img;
        }
    }

    Queue<Notif> notifications;
    [SerializeField]
    private GameObject NotificationPrefab;
    [SerializeField]
    private RectTransform Viewport;
    [SerializeField]
    private GameObject BigHpBar;
    [SerializeField]
    private Sprite testsprite;

    private void Awake()
    {
        if(instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        // Starts with an empty queue and clears anything left under the viewport.
        notifications = new Queue<Notif>();
        
       for(int i = 0; i < Viewport.childCount; i++)
        {
            Destroy(Viewport.GetChild(i).gameObject);
        }
    }

    void Update()
    {
        if(notifications.Count > 0)
        {
            displayNotification();
        }
    }

    void displayNotification()
    {
        // While five are shown, entries stay queued. Since Destroy is deferred, an expired
        // notification still counts until the end of its frame.
        if(Viewport.childCount < 5)
        {
            GameObject notification = Instantiate(NotificationPrefab, Viewport);
            Notif current = notifications.Dequeue();
            notification.GetComponentInChildren<Text>().text = current.Text;
            // The image child is hidden when no sprite is given.
            if(current.Img != null)
            {
                notification.GetComponentInChildren<Image>().gameObject.SetActive(true);
                notification.GetComponentInChildren<Image>().sprite = current.Img;
            }
            else
            {
                notification.GetComponentInChildren<Image>().gameObject.SetActive(false);
            }
            Destroy(notification, 5f);
        }
    }

    public void Notify(string text, Sprite img = null)
    {
        notifications.Enqueue(new Notif(text, img));
    }

    public void DisplayBigHPBar(string NameToDisplay)
    {
        BigHpBar.SetActive(true);
        BigHpBar.GetComponentInChildren<Text>().text = NameToDisplay;
    }

    public void setPercentageBigHPBar(float percent)
    {
        // Fills the bar's third child; fillAmount is a 0 to 1 fraction, so 0.5 shows half.
        BigHpBar.transform.GetChild(2).GetComponent<Image>().fillAmount = percent;
    }

    public void HideBigHPBat()
    {
        BigHpBar.SetActive(false);
    }

}
