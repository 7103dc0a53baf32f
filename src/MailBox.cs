/*
 * Shows how many mailbox presents DataManager holds, refreshing on Start and each OnEnable, and
 * hides the badge root when the list is null or empty.
 */
using UnityEngine;

public class MailBox : MonoBehaviour
{
    public UILabel count;		// mb 알림 개수.
    public UISprite countRoot;
    void Start()
    {
        setCount();
    }

    void OnEnable()
    {
        setCount();
    }

    public void setCount()
    {
        if(DataManager.instance.MbPresents == null)
        {
			countRoot.alpha = 0;
            return;
        }

        count.text = DataManager.instance.MbPresents.Count.ToString();
        if (DataManager.instance.MbPresents.Count == 0)
            countRoot.alpha = 0;
        else
            countRoot.alpha = 1;
    }
}
