/*
 * Drives a two-tab shop panel. setSoulStore and setBloodStore each show one store root, hide the
 * other, and colour the tabs so the active one is white and the inactive one is grey. Soul packs
 * are paid from the local blood balance in DataManager, after which the receiver is told to
 * refresh its coin display, the soul data is saved, a sound plays and slot-0 state is flagged and
 * saved. Blood packs are passed to IABControl as a product index. The receiver must be assigned
 * before close or any successful soul purchase, because both send it a message.
 */
using UnityEngine;

public class ShopControl : MonoBehaviour 
{
    /// <summary>
    /// Gets the "closeShop" and "reFreshCoinsUI" messages through SendMessage. It is set by
    /// setReceiver or assigned on the object itself.
    /// </summary>
    public GameObject receiver;
    public GameObject soulStoreRoot;
    public GameObject bloodStoreRoot;

    public UISprite btnSoulBack;
    public UISprite btnSoulIcon;
    public UILabel btnSoulLabel;

    public UISprite btnBloodBack;
    public UISprite btnBloodIcon;
    public UILabel btnBloodLabel;

    public void setReceiver(GameObject _receiver)
    {
        receiver = _receiver;
    }

    public void setSoulStore()
    {
        soulStoreRoot.SetActive(true);
        bloodStoreRoot.SetActive(false);
        // The active tab's back, icon and label are set to full white. On the inactive tab the
        // back and icon use 0.39 grey and the label uses a lighter 0.59 grey. setBloodStore
        // mirrors these values.
        btnSoulBack.color = new Color(1f, 1f, 1f);
        btnSoulIcon.color = new Color(1f, 1f, 1f);
        btnSoulLabel.color = new Color(1f, 1f, 1f);

        btnBloodBack.color = new Color(0.39f, 0.39f, 0.39f);
        btnBloodIcon.color = new Color(0.39f, 0.39f, 0.39f);
        btnBloodLabel.color = new Color(0.59f, 0.59f, 0.59f);
    }

    public void setBloodStore()
    {
        soulStoreRoot.SetActive(false);
        bloodStoreRoot.SetActive(true);
        btnSoulBack.color = new Color(0.39f, 0.39f, 0.39f);
        btnSoulIcon.color = new Color(0.39f, 0.39f, 0.39f);
        btnSoulLabel.color = new Color(0.59f, 0.59f, 0.59f);

        btnBloodBack.color = new Color(1f, 1f, 1f);
        btnBloodIcon.color = new Color(1f, 1f, 1f);
        btnBloodLabel.color = new Color(1f, 1f, 1f);
    }

    public void close()
    {
        receiver.SendMessage("closeShop");
    }

    public void buySoul5()
    {
        // Every soul pack trades at 1000 soul per blood, so 5 blood gives 5000 soul and 500 blood
        // gives 500000. When the balance is short, nothing happens at all: there is no message,
        // sound or save.
        if (DataManager.instance.TotalBlood >= 5)
        {
            // Both balances are changed before the UI refresh and SaveSoulData, so the display and
            // the saved data already include this trade.
            DataManager.instance.TotalBlood -= 5;
            DataManager.instance.TotalSoul += 5000;

            receiver.SendMessage("reFreshCoinsUI");
            DataManager.instance.SaveSoulData();
            SoundControl.i.bonusSoul.Play();
            // This object is registered as the GGC event receiver and the slot-0 flag is set
            // before SaveGGCSlot0 runs.
            DataManager.instance.GGcEventReceiver = gameObject;
            DataManager.instance.ReceiveGGCSlot0Failed = true;
            DataManager.instance.SaveGGCSlot0();
        }
    }

    public void buySoul50()
    {
        if (DataManager.instance.TotalBlood >= 50)
        {
            DataManager.instance.TotalBlood -= 50;
            DataManager.instance.TotalSoul += 50000;

            receiver.SendMessage("reFreshCoinsUI");
            DataManager.instance.SaveSoulData();
            SoundControl.i.bonusSoul.Play();
            DataManager.instance.GGcEventReceiver = gameObject;
            DataManager.instance.ReceiveGGCSlot0Failed = true;
            DataManager.instance.SaveGGCSlot0();
        }
    }

    public void buySoul150()
    {
        if (DataManager.instance.TotalBlood >= 150)
        {
            DataManager.instance.TotalBlood -= 150;
            DataManager.instance.TotalSoul += 150000;

            receiver.SendMessage("reFreshCoinsUI");
            DataManager.instance.SaveSoulData();
            SoundControl.i.bonusSoul.Play();
            DataManager.instance.GGcEventReceiver = gameObject;
            DataManager.instance.ReceiveGGCSlot0Failed = true;
            DataManager.instance.SaveGGCSlot0();
        }
    }

    public void buySoul500()
    {
        if (DataManager.instance.TotalBlood >= 500)
        {
            DataManager.instance.TotalBlood -= 500;
            DataManager.instance.TotalSoul += 500000;

            receiver.SendMessage("reFreshCoinsUI");
            DataManager.instance.SaveSoulData();
            SoundControl.i.bonusSoul.Play();
            DataManager.instance.GGcEventReceiver = gameObject;
            DataManager.instance.ReceiveGGCSlot0Failed = true;
            DataManager.instance.SaveGGCSlot0();
        }
    }

    public void buyBlood5()
    {
        // Indices 1 to 4 follow the 5, 50, 150 and 500 blood packs in method order. No blood is
        // credited here.
        IABControl.i.Purchase(1);
    }

    public void buyBlood50()
    {
        IABControl.i.Purchase(2);
    }

    public void buyBlood150()
    {
        IABControl.i.Purchase(3);
    }

    public void buyBlood500()
    {
        IABControl.i.Purchase(4);
    }
}
