using UnityEngine;

// Reward popup (prefab "PopupReward"): filled by MenuControl.showRewardPopup; its button pays the reward to the
// receiver, which closes the popup, then records which reward it was.
public class PopupReward : MonoBehaviour
{
	// Order matches flagMessages.
	public enum RewardType
	{
		Reward_FBLogin_Soul,
		Reward_VOD_Blood,
		Reward_GReview_Blood,
		Reward_FBLike_Blood,
		Reward_ReservedCode
	}

	static readonly string[] flagMessages = {"receivedRewardFBLogin", "receivedRewardVOD", "receivedRewardGReview", "receivedRewardFBLike", "receivedRewardReserve"};

	public UILabel titleLabel;
	public UILabel rewardLabel;
	public UILabel btnLabel;
	public UISprite icon;
	public UISprite btnBack;
	GameObject receiver;
	RewardType rewardType;
	int rewardValue;

	public void setReceiver(GameObject receiver)
	{
		this.receiver = receiver;
	}

	public void setTitleLabel(string title)
	{
		titleLabel.text = title;
	}

	public void setRewardLabel(string desc)
	{
		rewardLabel.text = desc;
	}

	public void setBtnLabel(string label)
	{
		btnLabel.text = label;
	}

	public void setIcon(string spriteName)
	{
		icon.spriteName = spriteName;
	}

	public void setBtnBack(string spriteName)
	{
		btnBack.spriteName = spriteName;
	}

	public void setRewardType(RewardType type)
	{
		rewardType = type;
	}

	public void setRewardValue(int value)
	{
		rewardValue = value;
	}

	// Button: only the Facebook login reward is souls; the others (coupon code too) are blood.
	public void receive()
	{
		receiver.SendMessage(rewardType == RewardType.Reward_FBLogin_Soul ? "receivedSoul" : "receivedBlood", rewardValue);
		receiver.SendMessage(flagMessages[(int)rewardType]);
	}
}
