/*
 * Keeps a persisted activity feed on screen. Each ActivityFeedItemSerializable in
 * serializableItemList has a matching instantiated GameObject at the same index in itemList, and
 * every change is applied to both lists. New items arrive through
 * EventManager.onActivityFeedActionE, are placed by type, and are shown as panels under
 * tableTransform; after each change the whole list is serialized as XML into PlayerPrefs. On Start
 * the feed is rebuilt from that saved XML. After each change, a bubble label and a PlayMaker FSM
 * are updated with the count of unseen or active items.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ActivityFeedManager : MonoBehaviour 
{
    public List<ActivityFeedItemSerializable> serializableItemList = new List<ActivityFeedItemSerializable>();

    public List<GameObject> itemList = new List<GameObject>();

	public Transform tableTransform;

    public UITable table;

	public GameObject feedItem;

    public CheckBoxTweenSprite[] pageButtons;

    public int itemsUnseen;

    public UILabel notificationBubbleLabel;

    public PlayMakerFSM notificationBubbleFSM;

    private int _unviewedNotificationsCount;

    #region Singleton
    private static ActivityFeedManager _instance = null;
    #endregion

    public void SetAllItemsAsSeen()
    {
        foreach (ActivityFeedItemSerializable thisItem in serializableItemList)
            thisItem.hasBeenSeen = true;

        UpdatePlayerPrefs();
        RefreshNotificationBubble();
    }

    /// <summary>
    /// Items of type active are counted even when seen, so SetAllItemsAsSeen cannot clear them from
    /// the bubble. The FSM event sent depends only on whether the count is above zero.
    /// </summary>
    public void RefreshNotificationBubble()
    {
        int unviewedItemCount = 0;
        foreach (ActivityFeedItemSerializable thisItem in serializableItemList)
            if (!thisItem.hasBeenSeen  || thisItem.itemType == ActivityFeedItemType.active)
                unviewedItemCount++;

        _unviewedNotificationsCount = unviewedItemCount;
        notificationBubbleLabel.text = _unviewedNotificationsCount.ToString();

        if (_unviewedNotificationsCount > 0)
            notificationBubbleFSM.Fsm.Event("OnNotificationReceived");
        else
            notificationBubbleFSM.Fsm.Event("OnNoNotifications");

    }

    public void OnNewFeedItem(ActivityFeedItemSerializable newSerializableItem)
    {
        Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX OnNewFeedItem start");

		// Once the list holds more than 15 items, index 0 is removed from both lists before
		// inserting, so the count peaks at 16: 16 items drop to 15, and the new item makes 16
		// again.
		if (serializableItemList.Count > 15)
		{
			serializableItemList.RemoveAt(0);

			GameObject childToDestroy = itemList[0];
			itemList.RemoveAt(0);
			Destroy(childToDestroy);
		}

        // Both calls compute the same index because CreateUIPanel changes only itemList, which
        // keeps the two lists aligned.
        CreateUIPanel(ListInsertPointForItem(newSerializableItem), newSerializableItem);

        serializableItemList.Insert(ListInsertPointForItem(newSerializableItem), newSerializableItem);
        UpdatePlayerPrefs();

        RefreshNotificationBubble();
    }

    /// <summary>
    /// An active item goes just before the first existing active item, or at the end if there is
    /// none; any other type is appended. For types [other, active, active], a new active item goes
    /// to index 1 and a new other item to index 3.
    /// </summary>
    private int ListInsertPointForItem(ActivityFeedItemSerializable thisItem)
    {
        return thisItem.itemType == ActivityFeedItemType.active ? startOfPassiveItems : startOfActiveItems;
    }

	private int startOfActiveItems
	{
		get
		{
			return serializableItemList.Count;
		}
	}

	private int startOfPassiveItems
	{
		get
		{
			int i = 0;
			foreach (ActivityFeedItemSerializable thisItem in serializableItemList)
			{
                if (thisItem.itemType == ActivityFeedItemType.active)
					return i;

				i++;
			}

			return i;
		}
	}

    /// <summary>
    /// thisItem must be in itemList, because its index there also removes the matching serializable
    /// entry. A GameObject not in the list gives -1, and RemoveAt then throws.
    /// </summary>
    public void DestroyItem(GameObject thisItem)
    {
        int index = itemList.IndexOf(thisItem);
        serializableItemList.RemoveAt(index);
        itemList.RemoveAt(index);
        thisItem.SetActive(false);
        Destroy(thisItem);
        UpdatePlayerPrefs();

        RefreshNotificationBubble();
        ResetListItemNumbering();
        ResetTablePositions();
    }


    public void GoToTargetMenuPage(MenuPage targetMenuPage)
    {
        pageButtons[(int)targetMenuPage].SetToggleActive();
    }

    public void ResetTablePositions()
    {
        table.repositionNow = true;
    }

	/// <summary>
	/// Names panels in descending order using Mathd.IntAsThreeDigitString: with three items, the
	/// first is named from 3 and the last from 1.
	/// </summary>
	public void ResetListItemNumbering()
	{
		int i = itemList.Count;

		foreach (GameObject feedItem in itemList)
		{
			feedItem.name = Mathd.IntAsThreeDigitString(i);
			i--;
		}
	}

    public void ClearFeedItems()
    {
    }

    void OnEnable()
    {
        EventManager.onActivityFeedActionE += OnNewFeedItem;
    }

    void OnDisable()
    {
        EventManager.onActivityFeedActionE -= OnNewFeedItem;
    }

    private void UpdatePlayerPrefs()
    {
        // Saves the full list on every change under one key, replacing the previous XML.
        ActivityFeedItemSerializable[] serializableArray = ToArray(serializableItemList);
        PlayerPrefs.SetString("ActivityFeedItemList", XMLTools.XmlSerializeToString(serializableArray));
    }

    private ActivityFeedItemSerializable[] ToArray(List<ActivityFeedItemSerializable> theList)
    {
        ActivityFeedItemSerializable[] serializableArray = new ActivityFeedItemSerializable[theList.Count];

        int i = 0;
        foreach (ActivityFeedItemSerializable thisItem in theList)
        {
            serializableArray[i] = thisItem;
            i++;
        }

        return serializableArray;
    }

    private List<ActivityFeedItemSerializable> ToList(ActivityFeedItemSerializable[] theArray)
    {
        List<ActivityFeedItemSerializable> serializableList = new List<ActivityFeedItemSerializable>();

        foreach (ActivityFeedItemSerializable thisSerializable in theArray)
            serializableList.Add(thisSerializable);

        return serializableList;
    }

	private void CreateUIPanel(int insertionPoint, ActivityFeedItemSerializable newSerializableItem)
	{
		// Spawns the panel at x 0 on the table's y and z. localScale is reset after reparenting
		// because setting parent keeps the world scale.
		Transform activityFeedUIPanelTransform = ((GameObject)Instantiate(feedItem, new Vector3(0f, tableTransform.position.y, tableTransform.position.z), tableTransform.rotation)).transform;
		itemList.Insert(insertionPoint, activityFeedUIPanelTransform.gameObject);
		activityFeedUIPanelTransform.parent = tableTransform;
		activityFeedUIPanelTransform.localScale = Vector3.one;

		ActivityFeedItem itemScript = activityFeedUIPanelTransform.GetComponent<ActivityFeedItem>();
        itemScript.name = newSerializableItem.name;
        itemScript.byLine = newSerializableItem.byLine;
        itemScript.serializableItem = newSerializableItem;
        itemScript.hasBeenSeen = newSerializableItem.hasBeenSeen;
        itemScript.timeMade = newSerializableItem.timeMade;
        itemScript.itemType = newSerializableItem.itemType;
        itemScript.targetChallenge = newSerializableItem.targetChallenge;

        ResetListItemNumbering();
        ResetTablePositions();
	}

    private void ReconsructActivityFeedFromPlayerPrefs()
    {
        string xmlData = PlayerPrefs.GetString("ActivityFeedItemList");

        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run skips
        // deserialization and shows an empty feed.
        if (xmlData != null && xmlData != string.Empty)
        {
            ActivityFeedItemSerializable[] itemArray = XMLTools.XmlDeserializeFromString
                <ActivityFeedItemSerializable[]>(xmlData);

            serializableItemList = ToList(itemArray);

            foreach (ActivityFeedItemSerializable thisItem in itemArray)
            {
                // Appending at itemList.Count rebuilds the panels in stored order, matching
                // serializableItemList index for index.
                CreateUIPanel(itemList.Count, thisItem);
            }
        }

        RefreshNotificationBubble();
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void Start()
    {
        ReconsructActivityFeedFromPlayerPrefs();
    }


    public static ActivityFeedManager Instance { get { return _instance; } }

}
