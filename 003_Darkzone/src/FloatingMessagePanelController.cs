/*
 * Queues floating messages and releases at most one per frame, and only once messageDelaySeconds
 * have passed since the last one. Two parallel lists hold each message's text and value at the
 * same index. AddMessage stores a value of zero, while AddResourceGain stores a currency name and
 * amount. Update instantiates the message prefab under this panel and tints it from a currency
 * colour map, or white. For a positive value it builds a "+ amount name" line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;


public class FloatingMessagePanelController : MonoBehaviour
{

    public GameObject floatingMessageText;

    public float messageDelaySeconds = 1.25f;

    List<string> pendingMessagesText = new List<string>();
    List<long> pendingMessagesValue = new List<long>();

    /// <summary>
    /// Starting at -1 means that with the default 1.25 s delay, the first queued message can appear
    /// once Time.time passes 0.25.
    /// </summary>
    float lastMessageTime = -1.0f;

    Dictionary<string, Color> colorMap = new Dictionary<string, Color>();


    // Use this for initialization
    void Start()
    {

        colorMap.Add("~currency3", Color.green);
        colorMap.Add("~currency4", Color.yellow);
        colorMap.Add("~currency5", Color.red);
        colorMap.Add("~currency6", Color.grey);
        colorMap.Add("~currency7", Color.cyan);
    }

    // Update is called once per frame
    void Update()
    {
        float timeSinceLastMessage = Time.time - lastMessageTime;
        if (timeSinceLastMessage > messageDelaySeconds && pendingMessagesText.Count > 0)
        {
            string nextMessage = pendingMessagesText[0];
            long nextValue = pendingMessagesValue[0];

            GameObject createdMessage = Instantiate(floatingMessageText);
            Color col;
            // The colour is looked up with the raw queued text, so only resource gains keyed by a
            // currency name get a colour.
            if (colorMap.TryGetValue(nextMessage, out col))
            {
                createdMessage.GetComponent<Text>().color = col;
            }
            else
            {
                createdMessage.GetComponent<Text>().color = Color.white;
            }

            if (nextValue > 0)
			{
                // Example: a value of 1500 becomes "+ ", then the shortened value, a space and the
                // localized currency name; a zero value shows the text unchanged.
                nextMessage = "+ " + TextUtils.DisplayShortenedValue(nextValue) + " " + LanguageContext.GetServerLanguageEntry(nextMessage);
			}

            createdMessage.GetComponent<Text>().text = nextMessage;

            createdMessage.transform.SetParent(gameObject.transform, false);

            // Both lists drop their first entry together so text and value stay paired.
            pendingMessagesText.RemoveAt(0);
            pendingMessagesValue.RemoveAt(0);

            lastMessageTime = Time.time;
        }
    }

    public void AddMessage(string message)
    {
        pendingMessagesText.Add(message);
        pendingMessagesValue.Add(0);
    }

    public void AddResourceGain(string name, long value)
    {
        pendingMessagesText.Add(name);
        pendingMessagesValue.Add(value);
    }

}
