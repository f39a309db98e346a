using UnityEngine;
using UnityEngine.UI;


public partial class MenuCode {
	/// <summary>
	/// Builds the 50 stage cells: number, name and cleared mark; a cell's button reports its stage
	/// index and can be pressed only when the stage is open or cleared.
	/// </summary>
	public void setStatus() {
		int i;
		Transform content = objectMenuBase.transform.FindChild("anim/base/Scroll View/Viewport/Content");


		for (i = 0; i < 50; i++) {
			objectCellBase[i] = Instantiate(prefabCellBase) as GameObject;
			objectCellBase[i].transform.SetParent(content, false);
			objectCellBase[i].transform.FindChild("number").GetComponent<Text>().text = (i + 1).ToString();
			objectCellBase[i].transform.FindChild("name").GetComponent<Text>().text = DataCode.getData_STAGE_NAME(i);
			objectCellBase[i].transform.FindChild("clear").gameObject.SetActive(MainProcessCode.data_clear[i] == 2);
			objectCellBase[i].GetComponent<UIButtonInputListenerCode>().code = i;
			objectCellBase[i].GetComponent<Button>().interactable = (MainProcessCode.data_clear[i] != 0);
		}
	}


	/// <summary>
	/// Counts counter up by one each time counter_timer runs out, until it reaches the number of
	/// cleared stages, and shows it.
	/// </summary>
	public void updateCounter() {
		int i;
		int cleared = 0;


		for (i = 0; i < 50; i++) {
			if (MainProcessCode.data_clear[i] == 2) cleared++;
		}

		counter_timer -= Time.deltaTime;
		if (counter_timer <= 0 && counter < cleared) {
			counter++;
			counter_timer = 0.2f;
		}

		objectMenuBase.transform.FindChild("anim/base/counter").GetComponent<Text>().text = counter + "/50";
	}
}
