/*
 * Holds one mailbox reward entry: its item kind, reward currency, amount, achievement id, title
 * and description. The constructor stores the values and builds the title from the item kind,
 * picking Korean or English wording for achievement rewards by the device's system language. The
 * nested enums define the allowed kinds, currencies and achievement ids, and the properties expose
 * every field for reading and writing.
 */
using UnityEngine;

[System.Serializable]
public class MbPresent
{
    MBItemType mbItemType;
    PresentType presentType;
    AchieveType achieveType;
    int rwValue;        //보상수량
    string strTitle;    //제목
    string strDesc;     //내용

    public MbPresent(int _id, MBItemType _mbItemType, PresentType _presentType, int _rwValue, string title, string desc)
    {
        // The numeric id is cast straight to AchieveType, so 7 becomes bronze_medal, and an id
        // outside 0 to 25 is kept as an unnamed enum value.
        achieveType = (AchieveType)_id;
        mbItemType = _mbItemType;
        presentType = _presentType;
        rwValue = _rwValue;
        strDesc = desc;

        switch(_mbItemType)
        {
            case MBItemType.ACHIEVEMENT:
                strTitle = null;

                // Any system language other than Korean gets English titles; for example, a Soul
                // reward of 50 yields "Reward - 50 Souls", and a Blood reward of 50 yields "Reward
                // - 50 Blood".
                if (Application.systemLanguage.ToString() == "Korean")
                {
                    if (presentType == PresentType.Soul)
                    {
                        strTitle = "업적보상 - " + _rwValue + " 소울";
                    }
                    else if (presentType == PresentType.Blood)
                    {
                        strTitle = "업적보상 - " + _rwValue + " 블러드";
                    }
                }
                else
                {
                    if (presentType == PresentType.Soul)
                    {
                        strTitle = "Reward - " + _rwValue + " Souls";
                    }
                    else if (presentType == PresentType.Blood)
                    {
                        strTitle = "Reward - " + _rwValue + " Blood";
                    }
                }
                
                break;
            case MBItemType.SOULFROMFRIEND:
                // For friend gifts, the title argument is used as the sender's name followed by a
                // Korean suffix, whatever the system language; achievement rewards ignore the
                // title argument.
                strTitle = title + "님이";
                break;
        }
    }

    #region Property
    public MBItemType mMbItemType
    {
        get { return mbItemType; }
        set { mbItemType = value; }
    }

    public PresentType mPresentType
    {
        get { return presentType; }
        set { presentType = value; }
    }

    public AchieveType mAchieveType
    {
        get { return achieveType; }
        set { achieveType = value; }
    }

    public int RwValue
    {
        get { return rwValue; }
        set { rwValue = value; }
    }
    public string StrTitle
    {
        get { return strTitle; }
        set { strTitle = value; }
    }

    public string StrDesc
    {
        get { return strDesc; }
        set { strDesc = value; }
    }
    #endregion

    #region Nested Enum
    public enum MBItemType
    {
        ACHIEVEMENT, SOULFROMFRIEND
    }
    
    public enum PresentType
    {
        Soul, Blood
    }

    /// <summary>
    /// Values run consecutively from 0, so the id passed to the constructor selects the member with
    /// that number; NONE is the last one, at 25.
    /// </summary>
    public enum AchieveType
    {
        do_you_understand_the_game = 0,
        soul = 1,
        novice_runner = 2,
        soul_shards = 3,
        run = 4,
        souls_are_a_good_thing = 5,
        athlete = 6,
        bronze_medal = 7,
        basic_power = 8,
        super_power = 9,
        resurrection = 10,
        two_times_resurrection = 11,
        item_power = 12,
        steady_run = 13,
        seonyeong_is_weird = 14,
        you_became_the_demon = 15,
        i_am_fearless = 16,
        playing_doctor = 17,
        i_also_used_to_be_a_student = 18,
        silver_medal = 19,
        gold_medal = 20,
        novice_in_escape = 21,
        beginning_expert = 22,
        accepted_expert = 23,
        accepted_legend = 24,
        NONE = 25
    }
    #endregion
}
