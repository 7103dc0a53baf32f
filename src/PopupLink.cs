using UnityEngine;

// Script of the prefabs "PopupVod", "PopupGReview", "PopupFBLike" and "PopupDailyRw": the open button shows the
// page (if any) and tells the receiver; the close button tells the receiver to close it. Each prefab sets the fields.
public class PopupLink : MonoBehaviour
{
	public string url;			// empty for the daily reward
	public string openMessage;	// e.g. "openedVodURL", "receiveDailyRw"
	public string closeMessage;	// e.g. "closeVodPopup", "closeDailyPopup"
	GameObject receiver;

	public void setReceiver(GameObject receiver)
	{
		this.receiver = receiver;
	}

	public void open()
	{
		if(!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
		receiver.SendMessage(openMessage);
	}

	public void close()
	{
		receiver.SendMessage(closeMessage);
	}
}
