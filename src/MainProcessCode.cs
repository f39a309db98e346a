using UnityEngine;

/// <summary>
/// The main loop: loads and saves the player's data, takes the button pressed each frame and runs
/// the process() of the screen that main_state names. It also holds the review prompt, sharing and
/// the calls to the ads and analytics.
/// </summary>
public class MainProcessCode : MonoBehaviour {

	public enum MAIN_STATE { STAGE = 3000, PLAY_INIT = 5000, TRAP_INIT = 6000, CLEAR_INIT = 7000, ENDING_INIT = 9000 }
	public enum INPUT_NEXT_CODE { INPUT_BUTTON_A = 10000000, INPUT_BUTTON_B, INPUT_BUTTON_C, INPUT_BUTTON_D, INPUT_BUTTON_E, INPUT_BUTTON_F, INPUT_BUTTON_H, INPUT_BUTTON_I }
	public enum INPUT_REQUIRE {
		PLAYBASE_POPUP1_CLOSE = 30000000, PLAYBASE_POPUP1_REVIEW, PLAYBASE_POPUP1_SHARE, PLAYBASE_POPUP1_SOUND1, PLAYBASE_POPUP1_SOUND2,
		PLAYBASE_POPUP2_CLOSE, PLAYBASE_POPUP2_NEXT, PLAYBASE_POPUP3_CLOSE,
		PLAYBASE_POPUPQA_BUTTON_YES, PLAYBASE_POPUPQA_BUTTON_NO, PLAYBASE_POPUPQANEXT_BUTTON_NEXT, PLAYBASE_POPUPQANEXT_BUTTON_END,
		PLAYBASE_INPUT0, PLAYBASE_INPUT1, PLAYBASE_INPUT2, PLAYBASE_INPUT3, PLAYBASE_INPUT4, PLAYBASE_INPUT5, PLAYBASE_INPUT6,
		PLAYBASE_INPUT7, PLAYBASE_INPUT8, PLAYBASE_INPUT9, PLAYBASE_INPUT10, PLAYBASE_INPUT11, PLAYBASE_INPUT12, PLAYBASE_INPUT13,
		PLAYBASE_SHOW0, PLAYBASE_SHOW1, PLAYBASE_SHOW2, PLAYBASE_SHOW3, PLAYBASE_SHOW4, PLAYBASE_SHOW5, PLAYBASE_SHOW6,
		PLAYBASE_FIX_WORD, PLAYBASE_RESET, PLAYBASE_HINT0, PLAYBASE_HINT1, PLAYBASE_CONFIG, PLAYBASE_MENU
	}
	public enum COMMON_SUB_STATE { NEW }
	public enum ENDING_SUB_STATE { ONLY_ONE }
	public enum GET_POINT_TYPE { PLAYBASE, PLAYBASE_QA }
	public enum COUNT_POINT_TYPE { ONE }
	/// <summary>
	/// data_is_review once the review page has been opened; 0 before.
	/// </summary>
	public enum REVIEW_TYPE { VIEW = 1 }
	/// <summary>
	/// show_review_type of the prompt that the play screen's hint asks for; 0 is the prompt at launch.
	/// </summary>
	public enum SHOW_REVIEW_TYPE { VIEW = 1 }

	public Sprite[] spriteQ = new Sprite[50];
	public Sprite[] spriteA = new Sprite[50];

	public static int main_state;
	public static int sub_state;
	public static float wait_timer;
	public static int stage_selected;

	// Saved data
	public static float data_volume;
	/// <summary>
	/// Per stage: 0 locked, 1 open, 2 cleared.
	/// </summary>
	public static int[] data_clear = new int[50];
	public static int[] data_hint = new int[50];
	public static int data_hint_count;
	public static int data_is_review;
	public static int firebase_launch_count;

	public static bool show_review;
	public static int show_review_type;
	public static int[] trap_counts = new int[5];
	public static int[] interstitial_counts = new int[5];
	public static bool interstitial_load;
	public static int ignore_count;

	/// <summary>
	/// The button that UIButtonInputListenerCode reported since the last frame; -1 for none.
	/// </summary>
	public static int ui_button_input_status = -1;

	ResourceCode resourceCode;
	IntroCode introCode;
	MenuCode menuCode;
	PlayCode playCode;
	SuccessCode successCode;
	TrapCode trapCode;

	GameObject objectReviewBase;
	int input_status = -1;
	bool first_frame = true;

	public void Start() {
		resourceCode = (ResourceCode)GameObject.Find("System/ResourceCode").GetComponent(typeof(ResourceCode));
		introCode = (IntroCode)GameObject.Find("System/IntroCode").GetComponent(typeof(IntroCode));
		menuCode = (MenuCode)GameObject.Find("System/MenuCode").GetComponent(typeof(MenuCode));
		playCode = (PlayCode)GameObject.Find("System/PlayCode").GetComponent(typeof(PlayCode));
		successCode = (SuccessCode)GameObject.Find("System/SuccessCode").GetComponent(typeof(SuccessCode));
		trapCode = (TrapCode)GameObject.Find("System/TrapCode").GetComponent(typeof(TrapCode));

		loadData();
		// Counted for the review prompt, which shows on the launches listed in DIALOG_REVIEW_SHOWS.
		firebase_launch_count++;
		saveData();
	}

	public void Update() {
		// The sound sources are found in SoundCode.Start, so the volume is set on the first frame.
		if (first_frame) {
			first_frame = false;
			SoundCode.setBGMVolume(data_volume);
			SoundCode.setSEVolume(data_volume);
			setChangeState(1000, 0);
		}

		input_status = ui_button_input_status;
		ui_button_input_status = -1;

		// The review prompt takes the frame's button while it is up.
		if (objectReviewBase != null) {
			processReview();
			return;
		}

		switch (main_state) {
		case 1000: resourceCode.process(); break;
		case 2000: introCode.process(); break;
		case (int)MAIN_STATE.STAGE: menuCode.process(); break;
		case (int)MAIN_STATE.PLAY_INIT: playCode.process(); break;
		case (int)MAIN_STATE.TRAP_INIT: trapCode.process(); break;
		case (int)MAIN_STATE.CLEAR_INIT: successCode.process(); break;
		default: break;
		}
	}

	/// <summary>
	/// Builds the screen for main and takes sub as its sub_state. ENDING_INIT, from the play
	/// screen's MENU button, is the stage select.
	/// </summary>
	public void setChangeState(int main, int sub) {
		switch (main) {
		case 1000: resourceCode.init(); break;
		case 2000: introCode.init(); break;
		case (int)MAIN_STATE.STAGE:
		case (int)MAIN_STATE.ENDING_INIT: menuCode.init(); break;
		case (int)MAIN_STATE.PLAY_INIT: playCode.init(); break;
		case (int)MAIN_STATE.TRAP_INIT: trapCode.init(); break;
		case (int)MAIN_STATE.CLEAR_INIT: successCode.init(); break;
		default: break;
		}
		sub_state = sub;
	}

	public void destroyAll() {
		resourceCode.destroy();
		introCode.destroy();
		menuCode.destroy();
		playCode.destroy();
		successCode.destroy();
		trapCode.destroy();
	}

	public bool checkInput(int code) {
		return input_status == code;
	}

	/// <summary>
	/// The stage cell (0 to 49) pressed this frame, else -1.
	/// </summary>
	public int checkUIButtonInput() {
		if (input_status >= 0 && input_status < 50) return input_status;
		return -1;
	}

	public void setAnimation(Animation anim, string clip) {
		anim.Play(clip);
	}

	// 読み込み: a first run has the sound on and stage 1 open.
	void loadData() {
		int i;

		data_volume = PlayerPrefs.GetFloat("data_volume", 1.0f);
		for (i = 0; i < 50; i++) {
			data_clear[i] = PlayerPrefs.GetInt("data_clear" + i, (i == 0) ? 1 : 0);
			data_hint[i] = PlayerPrefs.GetInt("data_hint" + i, 0);
		}
		data_hint_count = PlayerPrefs.GetInt("data_hint_count", 0);
		data_is_review = PlayerPrefs.GetInt("data_is_review", 0);
		firebase_launch_count = PlayerPrefs.GetInt("firebase_launch_count", 0);
	}

	// 保存
	public void saveData() {
		int i;

		PlayerPrefs.SetFloat("data_volume", data_volume);
		for (i = 0; i < 50; i++) {
			PlayerPrefs.SetInt("data_clear" + i, data_clear[i]);
			PlayerPrefs.SetInt("data_hint" + i, data_hint[i]);
		}
		PlayerPrefs.SetInt("data_hint_count", data_hint_count);
		PlayerPrefs.SetInt("data_is_review", data_is_review);
		PlayerPrefs.SetInt("firebase_launch_count", firebase_launch_count);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Opens the review prompt, with the hint's text when show_review_type is VIEW and the launch's
	/// text otherwise; false closes it.
	/// </summary>
	public void showReview(bool show) {
		if (show) {
			objectReviewBase = Instantiate(Resources.Load("Prefabs/prefabReviewBase", typeof(GameObject))) as GameObject;
			((UnityEngine.UI.Text)objectReviewBase.transform.FindChild("anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = (show_review_type == (int)SHOW_REVIEW_TYPE.VIEW) ? DataCode.DIALOG_REVIEW_HINT : DataCode.DIALOG_REVIEW_AUTO;
			setAnimation((Animation)objectReviewBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "popup_in");
		}else{
			Destroy(objectReviewBase);
			objectReviewBase = null;
			show_review = false;
		}
	}

	// Review opens the store page, and the hint 2 that asked for it; later just closes the prompt.
	void processReview() {
		if (checkInput((int)INPUT_NEXT_CODE.INPUT_BUTTON_D)) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
			showReview(false);
			reviewCall();
			if (show_review_type == (int)SHOW_REVIEW_TYPE.VIEW) playCode.openHint2();
		}
		if (checkInput((int)INPUT_NEXT_CODE.INPUT_BUTTON_E)) {
			SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
			showReview(false);
		}
	}

	public void reviewCall() {
#if UNITY_IOS
		Application.OpenURL(DataCode.IOS_REVIEW_URL);
#else
		Application.OpenURL(DataCode.ANDROID_REVIEW_URL);
#endif
		data_is_review = (int)REVIEW_TYPE.VIEW;
		saveData();
	}

	/// <summary>
	/// Shares TWITTER_MESSAGE0 to 4, picked by source, with the stage's number in place of {0}.
	/// </summary>
	public void shareCall(int source, int stage) {
		string[] messages = { DataCode.TWITTER_MESSAGE0, DataCode.TWITTER_MESSAGE1, DataCode.TWITTER_MESSAGE2, DataCode.TWITTER_MESSAGE3, DataCode.TWITTER_MESSAGE4 };

		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(string.Format(messages[source], stage + 1)));
	}

	public void initRectangle() {
		RectangleAd.Init();
	}

	public void showRectangle(int type, float time, int count) {
		RectangleAd.Show(type, time, count);
	}

	public void hideRectangle() {
		RectangleAd.Hide();
	}

	public void firebaseClear(int stage) {
		Firebase.Analytics.FirebaseAnalytics.LogEvent("stage_clear", "stage", stage);
	}
}
