/*
 * Runs the stage-select screen. init clears the previous screen, sets the state to STAGE, spawns
 * the menu prefab, resets counter to 0 and counter_timer to 0.2, and calls setStatus. process
 * calls updateCounter every call, returns to state 2000 on the back input, and on a UI button
 * index stores it in stage_selected and switches to PLAY_INIT. destroy releases the menu prefab
 * and all 50 cell slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


[Serializable]
public partial class MenuCode : MonoBehaviour {
	public GameObject prefabCellBase;
	/// <summary>
	/// Fixed at 50 slots, which destroy walks in full.
	/// </summary>
	[NonSerialized] public static GameObject[] objectCellBase = new GameObject[50];

	[NonSerialized] public static MainProcessCode mainProcessCode;
	[NonSerialized] public static GameObject objectMenuBase;

	[NonSerialized] public static int counter;
	[NonSerialized] public static float counter_timer;


	public void Start() {
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}


	public void init() {
		mainProcessCode.destroyAll();


		MainProcessCode.main_state = (int)MainProcessCode.MAIN_STATE.STAGE;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;


		objectMenuBase = Instantiate(Resources.Load("Prefabs/prefabMenuBase", typeof(GameObject))) as GameObject;


		// カウンターリセット
		counter = 0;
		counter_timer = 0.2f;


		// ステータス設定
		setStatus();
	}


	public void destroy() {
		int i;


		Object.Destroy(objectMenuBase);
		objectMenuBase = null;
		Resources.UnloadAsset(objectMenuBase);


		for (i = 0; i < 50; i++) {
			Object.Destroy(objectCellBase[i]);
			objectCellBase[i] = null;
			Resources.UnloadAsset(objectCellBase[i]);
		}
	}


	public void process() {
		var i = 0;


		updateCounter();


		// 戻る
		if (mainProcessCode.checkInput(20000004)) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);


			mainProcessCode.setChangeState(2000, 0);
		}


		// データ選択判定
		i = mainProcessCode.checkUIButtonInput();
		// -1 means no button was hit; an index such as 3 becomes stage_selected = 3.
		if (-1 != i) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
			MainProcessCode.stage_selected = i;
			mainProcessCode.setChangeState((int)MainProcessCode.MAIN_STATE.PLAY_INIT, 0);
		}
	}
}
