/*
 * Runs the title screen. init clears the previous screen through the shared MainProcessCode, sets
 * the global state to 2000 and resets its timers, spawns the intro prefab, syncs the sound toggle,
 * reopens the review prompt if flagged, and starts BGM. process is then polled to react to inputs:
 * start goes to STAGE, another opens the review, and two more mute or unmute and save. Start must
 * run before init, because init uses the mainProcessCode it caches.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;


[Serializable]
public class IntroCode : MonoBehaviour {
	/// <summary>
	/// Static, so every IntroCode instance shares one reference, which Start fills.
	/// </summary>
	[NonSerialized] public static MainProcessCode mainProcessCode;
	[NonSerialized] public static GameObject objectIntroBase;


	public void Start() {
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}


	public void init() {
		mainProcessCode.destroyAll();


		// MenuCode passes this same value to setChangeState to return here.
		MainProcessCode.main_state = 2000;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;


		objectIntroBase = Instantiate(Resources.Load("Prefabs/prefabIntroBase", typeof(GameObject))) as GameObject;


		// ステータス設定
		setStatus();


		if (MainProcessCode.show_review) {
			mainProcessCode.showReview(true);
		}


		// BGM再生
		if (0 != SoundCode.checkBGM()) {
			SoundCode.playBGM(0, true);
		}
	}


	public void setStatus() {
		// Exact float match: only 1.0 shows the ON button, and any other value, 0.5 for example,
		// shows OFF.
		if (MainProcessCode.data_volume == 1.0f) {
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
		}
		else {
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
			objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
		}
	}


	public void destroy() {
		Object.Destroy(objectIntroBase);
		objectIntroBase = null;
		Resources.UnloadAsset(objectIntroBase);
	}


	public void process() {
		// A
		if (mainProcessCode.checkInput(20000003)) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);


			mainProcessCode.setChangeState((int)MainProcessCode.MAIN_STATE.STAGE, 0);
		}


		// 説明
		if (mainProcessCode.checkInput(20000000)) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
			mainProcessCode.reviewCall();
		}


		// 消音
		if (mainProcessCode.checkInput(20000001)) {
			// Both channels get the same volume, then it is saved and the toggle is refreshed to
			// match.
			MainProcessCode.data_volume = 0.0f;
			SoundCode.setBGMVolume(MainProcessCode.data_volume);
			SoundCode.setSEVolume(MainProcessCode.data_volume);


			mainProcessCode.saveData();
			setStatus();
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
		}


		// 消音解除
		if (mainProcessCode.checkInput(20000002)) {
			MainProcessCode.data_volume = 1.0f;
			SoundCode.setBGMVolume(MainProcessCode.data_volume);
			SoundCode.setSEVolume(MainProcessCode.data_volume);


			mainProcessCode.saveData();
			setStatus();
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
		}
	}
}
