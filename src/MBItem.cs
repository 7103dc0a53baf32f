using UnityEngine;

// Mailbox row (prefab "MBItem"): shows one gift; its receive button claims it through the mailbox.
public class MBItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descLabel;
	public int Index;
	GameObject receiver;

	public void setItemInfo(GameObject receiver, int index, MbPresent.MBItemType mbItemType, MbPresent.AchieveType achieveType, string title, string desc)
	{
		this.receiver = receiver;
		Index = index;
		titleLabel.text = title;
		descLabel.text = desc;
	}

	// Receive button.
	public void receive()
	{
		receiver.SendMessage("receive", Index);
		receiver.SendMessage("removeItem", gameObject);
	}
}
