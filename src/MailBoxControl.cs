/*
 * Shows the pending presents in DataManager.MbPresents as a vertical list of MBItem rows and pays
 * them out into the soul and blood totals. Each row is built with this object and its list index.
 * receive uses that index to look up the present, credit it, remove it from the list and save.
 * Removing a row shifts later entries down, so removeItem and rePositionGrid keep row positions
 * and indexes in step with the list. allReceive credits every present at once and empties both the
 * list and the grid.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MailBoxControl : MonoBehaviour
{
	/// <summary>
	/// Object told to close the mail box; set through setReceiver.
	/// </summary>
	public GameObject receiver;
	public GameObject itemsGrid;
	public GameObject mbItem;

	void Start()
	{
        setMBItems();
	}

	void OnDestroy()
	{
		removeItemList();
	}

	public void setReceiver(GameObject _receiver)
	{
		receiver = _receiver;
	}

	private void removeItemList()
	{
		if (itemsGrid.transform.childCount > 0) {
			// Destroy takes effect at the end of the frame, so the children are still there while
			// this loop walks them.
			foreach (Transform child in itemsGrid.transform) {
				GameObject.Destroy(child.gameObject);
			}
		}
	}

	private void setMBItems()
	{
        // With no present list the grid is left as it is.
        if (null == DataManager.instance.MbPresents) {
			return;
        }

		removeItemList();

		int index = 0;

		var obj = Resources.Load("MBItem", typeof(GameObject)) as GameObject;

        foreach (MbPresent present in DataManager.instance.MbPresents)
        {
			GameObject item = NGUITools.AddChild(itemsGrid, obj);
            item.GetComponent<MBItem>().setItemInfo(this.gameObject, index, present.mMbItemType, present.mAchieveType, present.StrTitle, present.StrDesc);

			// Rows are stacked 180 units apart going down: index 0 sits at y 0, index 2 at y -360.
			item.transform.localPosition = new Vector3(000, -180 * index, 0);
			item.transform.localScale = new Vector3(1, 1, 1);

			index++;
		}

		itemsGrid.GetComponent<UIGrid>().ConstrainWithinPanel();

		Resources.UnloadUnusedAssets();
	}

	public void receive(int index)
	{
		// index must be valid for MbPresents; it comes from the row's MBItem.Index, which
		// rePositionGrid keeps aligned with the list.
		MbPresent mbPresent = DataManager.instance.MbPresents[index];

		// Presents of any other type are removed without adding to either total.
		if (MbPresent.PresentType.Soul == mbPresent.mPresentType) {
			DataManager.instance.TotalSoul += mbPresent.RwValue;
			MenuControl.i.soulQty.text = DataManager.instance.TotalSoul.ToString();
		}
        else if (mbPresent.mPresentType == MbPresent.PresentType.Blood) {
            DataManager.instance.TotalBlood += mbPresent.RwValue;
			MenuControl.i.bloodQty.text = DataManager.instance.TotalBlood.ToString();
		}

        // Removing shifts later entries: taking index 1 out of three presents moves the old index
        // 2 to index 1.
        DataManager.instance.MbPresents.RemoveAt(index);

		DataManager.instance.SaveMbPresents();
	}

	public void removeItem(GameObject _object)
	{
		// Detaching first drops childCount at once, since Destroy is deferred, so rePositionGrid
		// sees only the remaining rows.
		_object.transform.parent = null;
		GameObject.Destroy(_object);
		rePositionGrid();
	}

	public void rePositionGrid()
	{
		// Rows go back to 180 units apart from the top, as setMBItems places them. Index is reset
		// to the row's position to match the shifted MbPresents.
		for (int i=0; i<itemsGrid.transform.childCount; i++) {
			Transform tr = itemsGrid.transform.GetChild(i);
			tr.localPosition = new Vector3(tr.localPosition.x, -180 * i, tr.localPosition.z);
			tr.GetComponent<MBItem>().Index = i;
		}
	}

	public void close()
	{
		receiver.SendMessage("closeMailBox");
	}

	public void allReceive()
	{
        if (null == DataManager.instance.MbPresents) {
			return;
        }

        for (int i = 0; i < DataManager.instance.MbPresents.Count; i++)
        {
            MbPresent mbPresent = DataManager.instance.MbPresents[i];

            if (MbPresent.PresentType.Soul == mbPresent.mPresentType)
            {
                DataManager.instance.TotalSoul += mbPresent.RwValue ;
                MenuControl.i.soulQty.text = DataManager.instance.TotalSoul.ToString();
            }
            else if (mbPresent.mPresentType == MbPresent.PresentType.Blood)
            {
                DataManager.instance.TotalBlood += mbPresent.RwValue ;
                MenuControl.i.bloodQty.text = DataManager.instance.TotalBlood.ToString();
            }
        }

        // The list is cleared only after the loop, so indexes stay valid while the presents are
        // credited.
        DataManager.instance.MbPresents.Clear();
		DataManager.instance.SaveMbPresents();

		DcUtil.removeAllChild(itemsGrid);
	}
	
}
