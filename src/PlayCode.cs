/*
 * Runs the word-puzzle play screen: init builds the board from the prefab and the selected stage's
 * data, and process then turns checked inputs into board moves and popup changes. Tapping a
 * candidate word moves it into the first empty answer slot, and tapping a slot sends its word
 * back. Once every slot is filled, the fix panel lets the player submit, which ends in a clear or
 * trap state change. A chain of static popup flags decides which popup, if any, receives input,
 * and the hint popups can lead through review, share or a questionnaire loop before hint 2 opens.
 * All state is static, so every instance shares it, and Start must have cached the system
 * components before init runs.
 */
using UnityEngine;

public class PlayCode : MonoBehaviour {

	/// <summary>
	/// Cached by Start from the scene object System/MainProcessCode; each method here that calls
	/// through it needs Start to have run first.
	/// </summary>
	public static MainProcessCode mainProcessCode;
	public static ConnectionCode connectionCode;

	// player prefab
	public static GameObject objectPlayBase;

	// マックスとる
	public const int WORD_SHOW_MAX = 7;
	/// <summary>
	/// Number of candidate word buttons, INPUT_BUTTON_INPUT_WORD0 to 13, matching the fourteen
	/// getter cases in getDataWord.
	/// </summary>
	public const int WORD_INPUT_MAX = 14;
	/// <summary>
	/// Status markers stored in show_word_status and input_word_status: 0 means filled or taken and
	/// 1000 means empty or available; the code only ever tests for equality with them.
	/// </summary>
	public const int WORD_USE = 0;
	public const int WORD_UNUSE = 1000;
	/// <summary>
	/// Per answer slot, WORD_USE when filled and WORD_UNUSE when empty; only the first
	/// show_word_max entries matter for a stage.
	/// </summary>
	public static int[] show_word_status = new int[WORD_SHOW_MAX];
	/// <summary>
	/// Per answer slot, the candidate index that fills it. A freed slot resets this to 0, which is
	/// also a valid index, so whether a slot is filled must be read from show_word_status.
	/// </summary>
	public static int[] show_word_index = new int[WORD_SHOW_MAX];
	/// <summary>
	/// Per candidate button, WORD_USE while its word sits in a slot, so process ignores further
	/// taps on it until the word is returned.
	/// </summary>
	public static int[] input_word_status = new int[WORD_INPUT_MAX];

	// ステータス
	public static bool popupConfig;
	public static bool popupHintCheck;
	public static bool popupHint1;
	public static bool popupHint2;
	public static bool popupQA;
	public static bool popupQANext;
	/// <summary>
	/// True while all answer slots are filled; it is set by checkFix and cleared by initPlay.
	/// </summary>
	public static bool fix;

	/// <summary>
	/// Chooses both the prompt text in setStatusPopupHintCheck and the branch taken when that
	/// popup's NEXT button is pressed.
	/// </summary>
	public static int hint_type;

	/// <summary>
	/// Slot count for the stage, equal to the character length of its answer string.
	/// </summary>
	public static int show_word_max;
	/// <summary>
	/// Slot most recently filled by setInputToShowWord; the RESET button empties this slot.
	/// </summary>
	public static int show_word_last_index;
	public static int input_word_max;
	/// <summary>
	/// Questions answered in the current questionnaire run; it is reset to 0 when a run starts and
	/// compared with DataCode.QA_USE_MAX to end the run.
	/// </summary>
	public static int qa_count;
	public static int qa_select;

	public void Start () {

		// Both lookups go through scene paths, so the objects System/MainProcessCode and
		// System/ConnectionCode must exist when this component starts.
		mainProcessCode = GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode)) as MainProcessCode;
		connectionCode = GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode)) as ConnectionCode;
	}

	// 表示
	public void init () {
		// Clears whatever the previous screen left and puts the main state machine at PLAY_INIT
		// with its sub state and timer reset before the board is built.
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = (int)MainProcessCode.MAIN_STATE.PLAY_INIT;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;

		objectPlayBase = Instantiate(Resources.Load("Prefabs/prefabPlayBase", typeof(GameObject))) as GameObject;

		// Each popup object is switched active here; which popup takes input is decided by the
		// flags cleared below, not by whether it is active.
		objectPlayBase.transform.FindChild("popupConfig").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHint1").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHint2").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHintCheck").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupQA").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupQANext").gameObject.SetActive(true);

		// With every flag false, the first call to process goes straight to the board branch.
		popupConfig = false;
		popupHintCheck = false;
		popupHint1 = false;
		popupHint2 = false;
		popupQA = false;
		popupQANext = false;

		// initPlay and setStatus both read objectPlayBase, so they must follow the Instantiate
		// above.
		initPlay();
		setStatus();

		// Sends callLoad to the scene object named ADGenerationMovieCode; GameObject.Find returns
		// null if no such object exists, and this call would then throw.
		GameObject.Find("ADGenerationMovieCode").SendMessage("callLoad");
	}

	/// <summary>
	/// Fills the stage content: the question sprite chosen by the stage's image id, and the two
	/// hint texts.
	/// </summary>
	public void setStatus() {
		((SpriteRenderer)objectPlayBase.transform.FindChild("anim/base/question_sprite").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteQ[DataCode.getData_QUEST_IMG_ID(MainProcessCode.stage_selected)];

		((UnityEngine.UI.Text)objectPlayBase.transform.FindChild("popupHint1/anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = DataCode.getData_HINT_MES(MainProcessCode.stage_selected);
		((UnityEngine.UI.Text)objectPlayBase.transform.FindChild("popupHint2/anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = DataCode.getData_HINT_MES_2(MainProcessCode.stage_selected);
	}

	public void setStatusPopupConfig() {

		// Shows the ON button only when data_volume is exactly 1f; any other value, including the
		// 0f set by SOUND1, shows the OFF button.
		if (MainProcessCode.data_volume == 1f) {
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
		}else{
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
		}
	}

	public void setStatusPopupHintCheck() {
		// An unknown hint_type falls through to default and leaves the popup text empty.
		string s = string.Empty;

		switch (hint_type){
		case (int)DataCode.HINT_TYPE.QA:
			s = "アンケートに答えると\nヒントを見ることができます！";
			break;
		case (int)DataCode.HINT_TYPE.REVIEW:
			s = "レビューするとヒントを見ることができます。";
			break;
		case (int)DataCode.HINT_TYPE.SHARE:
			s = "シェアするとヒントを見ることができます。";
			break;
		default:
			break;
		}

		((UnityEngine.UI.Text)objectPlayBase.transform.FindChild("popupHintCheck/anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = s;
	}

	public void setStatusPopupQA() {
		int res;
		
		((TextMesh)objectPlayBase.transform.FindChild("popupQA/anim/base/text_count").GetComponent(typeof(TextMesh))).text = (qa_count + 1) + "/" + DataCode.QA_USE_MAX;

		// Unity's integer Random.Range excludes the upper bound, so res is 0 to 359; it is passed
		// to ConnectionCode.setQA before the question and answer texts are read from DataCode.
		res = Random.Range(0, 360);
		ConnectionCode.setQA(res);
		
		((UnityEngine.UI.Text)objectPlayBase.transform.FindChild("popupQA/anim/base/Canvas/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = DataCode.DATA_QA_MES;

		((TextMesh)objectPlayBase.transform.FindChild("popupQA/anim/base/text_yes").GetComponent(typeof(TextMesh))).text = DataCode.DATA_QA_YES;
		((TextMesh)objectPlayBase.transform.FindChild("popupQA/anim/base/text_no").GetComponent(typeof(TextMesh))).text = DataCode.DATA_QA_NO;

	}

	public void setStatusPopupQANext() {

		// Echoes the chosen answer; a qa_select that is neither YES nor NO leaves the previous
		// text in place.
		if (qa_select == (int)DataCode.QA_ANSWER.YES){
			((TextMesh)objectPlayBase.transform.FindChild("popupQANext/anim/base/text").GetComponent(typeof(TextMesh))).text = DataCode.DATA_QA_YES;
		}
		if(qa_select == (int)DataCode.QA_ANSWER.NO){
			((TextMesh)objectPlayBase.transform.FindChild("popupQANext/anim/base/text").GetComponent(typeof(TextMesh))).text = DataCode.DATA_QA_NO;
		}

		// qa_count has already been incremented by the YES/NO handler, so with a maximum of 3 the
		// third answer gives 3 >= 3 and swaps NEXT for END with the closing text.
		if(qa_count >= DataCode.QA_USE_MAX){
			objectPlayBase.transform.FindChild("popupQANext/anim/base/INPUT_BUTTON_NEXT").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("popupQANext/anim/base/INPUT_BUTTON_END").gameObject.SetActive(true);
			((TextMesh)objectPlayBase.transform.FindChild("popupQANext/anim/base/text_sub").GetComponent(typeof(TextMesh))).text = "アンケートにご協力頂き\nありがとうございました！";
		}else{
			objectPlayBase.transform.FindChild("popupQANext/anim/base/INPUT_BUTTON_NEXT").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("popupQANext/anim/base/INPUT_BUTTON_END").gameObject.SetActive(false);
			((TextMesh)objectPlayBase.transform.FindChild("popupQANext/anim/base/text_sub").GetComponent(typeof(TextMesh))).text = "次の質問をお答えください！";
		}
	}

	// 消す
	public void destroy() {
		// After this, objectPlayBase is null, and init must run again before any method here uses
		// the board.
		Destroy (objectPlayBase);
		objectPlayBase = null;
		Resources.UnloadAsset (objectPlayBase);
	}

	/// <summary>
	/// Resets the board for the selected stage: slot state, the slot row position, which slot and
	/// candidate buttons are shown, and candidate availability.
	/// </summary>
	public void initPlay () {
		int i;
		int j;
		float f;
		string s = string.Empty;

		fix = false;
		objectPlayBase.transform.FindChild("anim/base/show_base").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("anim/base/input_base").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("anim/base/fix_base").gameObject.SetActive(false);

		// j first holds the answer's character count, which sets both the slot count and how many
		// slot buttons stay visible; the answer must fit within WORD_SHOW_MAX characters, the size
		// of the slot arrays.
		j = DataCode.getData_WORD(MainProcessCode.stage_selected).Length;

		// 回答をはめる欄
		show_word_max = j;
		for (i = 0;i < show_word_max;i++) {
			show_word_status[i] = WORD_UNUSE;
			show_word_index[i] = 0;
		}

		// ボタンオブジェクトの座標移動
		f = -0.375f * (j - 1);
		// The row's x is -0.375 * (j - 1), so 1 slot gives x = 0 and 5 slots give x = -1.5.
		Vector3 pos = objectPlayBase.transform.FindChild("anim/base/show_base").transform.localPosition;
		pos.x = f;
		objectPlayBase.transform.FindChild("anim/base/show_base").transform.localPosition = pos;

		// questionボタンの配置
		for (i = 0; i < WORD_SHOW_MAX; ++i) {
			// All seven slot buttons have their text cleared; those at index j and above are
			// hidden, so a 4-character answer shows slots 0 to 3.
			objectPlayBase.transform.FindChild("anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + i + "/text").GetComponent<TextMesh>().text = string.Empty;
			if (i >= j) {
				objectPlayBase.transform.FindChild("anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + i).gameObject.SetActive(false);
			} else {
				objectPlayBase.transform.FindChild("anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + i).gameObject.SetActive(true);
			}
		}

		// 回答ボタンの配置
		j = 0;
		// Each of the 14 candidate buttons shows its word, or is hidden when the stage's word at
		// that index is empty; j now counts the shown buttons.
		for (i = 0; i < WORD_INPUT_MAX; ++i) {
			s = getDataWord(i);
			if (s == string.Empty) {
				objectPlayBase.transform.FindChild("anim/base/input_base/INPUT_BUTTON_INPUT_WORD" + i).gameObject.SetActive(false);
				continue;
			}
			j++;

			objectPlayBase.transform.FindChild("anim/base/input_base/INPUT_BUTTON_INPUT_WORD" + i).gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("anim/base/input_base/INPUT_BUTTON_INPUT_WORD" + i + "/text").GetComponent<TextMesh>().text = s;
		}
		input_word_max = j;

		// 選択ボタン初期化
		for (i = 0;i < WORD_INPUT_MAX;i++) input_word_status[i] = WORD_UNUSE;
	}

	/// <summary>
	/// Maps a button index to the stage's word through one getter per index; any index outside 0 to
	/// 13 returns the empty string, which initPlay treats as no word.
	/// </summary>
	public string getDataWord(int index) {
		string res = string.Empty;

		switch (index) {
		case 0: res = DataCode.getData_W0(MainProcessCode.stage_selected); break;
		case 1: res = DataCode.getData_W1(MainProcessCode.stage_selected); break;
		case 2: res = DataCode.getData_W2(MainProcessCode.stage_selected); break;
		case 3: res = DataCode.getData_W3(MainProcessCode.stage_selected); break;
		case 4: res = DataCode.getData_W4(MainProcessCode.stage_selected); break;
		case 5: res = DataCode.getData_W5(MainProcessCode.stage_selected); break;
		case 6: res = DataCode.getData_W6(MainProcessCode.stage_selected); break;
		case 7: res = DataCode.getData_W7(MainProcessCode.stage_selected); break;
		case 8: res = DataCode.getData_W8(MainProcessCode.stage_selected); break;
		case 9: res = DataCode.getData_W9(MainProcessCode.stage_selected); break;
		case 10: res = DataCode.getData_W10(MainProcessCode.stage_selected); break;
		case 11: res = DataCode.getData_W11(MainProcessCode.stage_selected); break;
		case 12: res = DataCode.getData_W12(MainProcessCode.stage_selected); break;
		case 13: res = DataCode.getData_W13(MainProcessCode.stage_selected); break;
		default: break;
		}

		return res;
	}

	// 回答を作る
	public void setInputToShowWord(int index) {
		int i;
		string s = string.Empty;

		// 文字の設定
		s = getDataWord(index);

		// 答えさせる場所を探す
		for (i = 0; i < show_word_max; i++) {
			if (show_word_status[i] != WORD_UNUSE) continue;

			// 入力されたワードを出力ワードへ
			show_word_status[i] = WORD_USE;
			show_word_index[i] = index;
			objectPlayBase.transform.FindChild("anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + i + "/text").GetComponent<TextMesh>().text = s;

			// 入力されたワードを利用できなくする(ループ防止)
			input_word_status[index] = WORD_USE;
			objectPlayBase.transform.FindChild("anim/base/input_base/INPUT_BUTTON_INPUT_WORD" + index).gameObject.SetActive(false);

			// RESETボタン用
			show_word_last_index = i;

			// break stops after one slot, so a single tap fills only one.
			break;
		}
	}

	// 回答を戻す
	public void setShowToInputWord(int index) {
		int i;

		// index is a slot number; the candidate index stored in it must be read before the slot is
		// cleared, because clearing sets it to 0.
		i = show_word_index[index];

		// 入力されたワードを利用できるようにする
		input_word_status[i] = WORD_UNUSE;
		objectPlayBase.transform.FindChild("anim/base/input_base/INPUT_BUTTON_INPUT_WORD" + i).gameObject.SetActive(true);

		// 回答させている場所を戻す
		show_word_status[index] = WORD_UNUSE;
		show_word_index[index] = 0;
		objectPlayBase.transform.FindChild("anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + index + "/text").GetComponent<TextMesh>().text = string.Empty;
	}

	public void checkFix() {
		int i;
		int j;

		j = 0;
		// Counts the filled slots. With all show_word_max filled, the input panel is swapped for
		// the fix panel; otherwise the panels are swapped back. A stage with zero slots counts 0
		// == 0 and shows the fix panel at once.
		for (i = 0;i < show_word_max;i++) if (show_word_status[i] == WORD_USE) j++;

		if (j == show_word_max) {
			fix = true;
			objectPlayBase.transform.FindChild("anim/base/input_base").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("anim/base/fix_base").gameObject.SetActive(true);
		}else{
			fix = false;
			objectPlayBase.transform.FindChild("anim/base/input_base").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("anim/base/fix_base").gameObject.SetActive(false);
		}
	}

	public bool checkAnswer() {
		int i;
		string s = string.Empty;
		bool res = false;

		// Joins the slot words in slot order and compares them with the stage answer. For example,
		// slots holding candidates 3, 0 and 5 build W3 + W0 + W5, so the same words in another
		// order fail.
		for (i = 0;i < show_word_max;i++) s += getDataWord(show_word_index[i]);

		if (s == DataCode.getData_WORD(MainProcessCode.stage_selected)) res = true;

		return res;
	}

	// プレイ！
	public void process () {
		int res;

		// PopupConfig
		if (popupConfig){
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP1_CLOSE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupConfig = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation))), "popup_out");
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP1_REVIEW)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				mainProcessCode.reviewCall();
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP1_SHARE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				mainProcessCode.shareCall((int)DataCode.TEXT_SOURCE.PLAY1, MainProcessCode.stage_selected);
			}
			// SOUND1 mutes and SOUND2 restores full volume; each one sets both BGM and SE volume,
			// saves, and refreshes the ON/OFF buttons.
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP1_SOUND1)) {
				MainProcessCode.data_volume = 0f;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				mainProcessCode.saveData();
				setStatusPopupConfig();
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP1_SOUND2)) {
				MainProcessCode.data_volume = 1f;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				mainProcessCode.saveData();
				setStatusPopupConfig();
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
			}
		}else if (popupHintCheck){
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP2_CLOSE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupHintCheck = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation))), "popup_out");
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP2_NEXT)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupHintCheck = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation))), "popup_out");
				// QA starts a fresh run at qa_count 0 and opens the first question; review and
				// share make their call and then unlock hint 2 at once.
				if (hint_type == (int)DataCode.HINT_TYPE.QA){
					qa_count = 0;
					qa_select = (int)DataCode.QA_ANSWER.YES;
					setStatusPopupQA();
					popupQA = true;
					mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQA/anim").GetComponent(typeof(Animation))), "popup_in");
					// ポイント
					mainProcessCode.initRectangle();
					mainProcessCode.showRectangle((int)MainProcessCode.GET_POINT_TYPE.PLAYBASE, 0f, (int)MainProcessCode.COUNT_POINT_TYPE.ONE);
				}else if (hint_type == (int)DataCode.HINT_TYPE.REVIEW){
					mainProcessCode.reviewCall();
					openHint2 ();
				}else if (hint_type == (int)DataCode.HINT_TYPE.SHARE){
					mainProcessCode.shareCall((int)DataCode.TEXT_SOURCE.PLAY1, MainProcessCode.stage_selected);
					openHint2 ();
				}
			}
		}else if (popupHint1){
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP3_CLOSE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupHint1 = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHint1/anim").GetComponent(typeof(Animation))), "popup_out");
			}
		}else if (popupHint2){
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUP3_CLOSE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupHint2 = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHint2/anim").GetComponent(typeof(Animation))), "popup_out");
			}
		}else if (popupQA){
			// YES and NO differ only in qa_select; both count the answer, swap QA for QANext with
			// the moment animations, and show the rectangle using DataCode.TRAP_TIME1.
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUPQA_BUTTON_YES)) {
				SoundCode.playSE((int)SoundCode.SE.CHECK_NG, true);
				qa_count++;
				qa_select = (int)DataCode.QA_ANSWER.YES;

				popupQA = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQA/anim").GetComponent(typeof(Animation))), "popup_moment_out");

				setStatusPopupQANext();
				popupQANext = true;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQANext/anim").GetComponent(typeof(Animation))), "popup_moment_in");

				// ポイント
				mainProcessCode.initRectangle();
				mainProcessCode.showRectangle((int)MainProcessCode.GET_POINT_TYPE.PLAYBASE_QA, DataCode.TRAP_TIME1, (int)MainProcessCode.COUNT_POINT_TYPE.ONE);
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUPQA_BUTTON_NO)) {
				SoundCode.playSE((int)SoundCode.SE.CHECK_NG, true);
				qa_count++;
				qa_select = (int)DataCode.QA_ANSWER.NO;

				popupQA = false;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQA/anim").GetComponent(typeof(Animation))), "popup_moment_out");

				setStatusPopupQANext();
				popupQANext = true;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQANext/anim").GetComponent(typeof(Animation))), "popup_moment_in");

				// ポイント
				mainProcessCode.initRectangle();
				mainProcessCode.showRectangle((int)MainProcessCode.GET_POINT_TYPE.PLAYBASE_QA, DataCode.TRAP_TIME1, (int)MainProcessCode.COUNT_POINT_TYPE.ONE);
			}
		}else if (popupQANext){
			// NEXT and END share one handler, and qa_count alone decides whether the run ends with
			// hint 2 or goes on to another question.
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUPQANEXT_BUTTON_NEXT)
			|| mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_POPUPQANEXT_BUTTON_END)) {
				if (qa_count >= DataCode.QA_USE_MAX) {
					popupQANext = false;
					mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQANext/anim").GetComponent(typeof(Animation))), "popup_out");
					mainProcessCode.hideRectangle();
					openHint2 ();
				}else{
					popupQANext = false;
					mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQANext/anim").GetComponent(typeof(Animation))), "popup_moment_out");
					setStatusPopupQA();
					popupQA = true;
					mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupQA/anim").GetComponent(typeof(Animation))), "popup_moment_in");
					// ポイント
					mainProcessCode.initRectangle();
					mainProcessCode.showRectangle((int)MainProcessCode.GET_POINT_TYPE.PLAYBASE, 0f, (int)MainProcessCode.COUNT_POINT_TYPE.ONE);
				}
			}

		}else{
			// Each check may overwrite res, so if several report at once, the highest index wins;
			// the tap is dropped when that word is already in a slot.
			res = -1;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT0)) res = 0;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT1)) res = 1;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT2)) res = 2;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT3)) res = 3;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT4)) res = 4;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT5)) res = 5;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT6)) res = 6;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT7)) res = 7;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT8)) res = 8;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT9)) res = 9;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT10)) res = 10;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT11)) res = 11;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT12)) res = 12;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_INPUT13)) res = 13;
			if ((res != -1) && (input_word_status[res] == WORD_UNUSE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
				setInputToShowWord(res);
				checkFix();
			}
			res = -1;
			// Slot taps act only on filled slots and return their word to its candidate button.
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW0)) res = 0;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW1)) res = 1;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW2)) res = 2;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW3)) res = 3;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW4)) res = 4;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW5)) res = 5;
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_SHOW6)) res = 6;
			if ((res != -1) && (show_word_status[res] == WORD_USE)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN, true);
				setShowToInputWord(res);
				checkFix();
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_FIX_WORD)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				// ignore_count drops on each submission; once it is 0 or below, the answer check
				// is delayed by DataCode.IGNORE_TIMER seconds, otherwise it is invoked with zero
				// delay.
				MainProcessCode.ignore_count--;
				if (MainProcessCode.ignore_count <= 0){
					Invoke("invoke_CHECK_ANSWER", DataCode.IGNORE_TIMER);
				}else{
					Invoke("invoke_CHECK_ANSWER", 0.0f);
				}
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_RESET)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				// RESET empties only the last-filled slot; if that slot is already empty, only
				// checkFix runs.
				if (show_word_status[show_word_last_index] == WORD_USE) setShowToInputWord(show_word_last_index);
				checkFix();
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_HINT1)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				popupHint1 = true;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHint1/anim").GetComponent(typeof(Animation))), "popup_in");
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_HINT0)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				// An unlocked stage opens hint 2 directly. Otherwise free uses, counted by
				// data_hint_count up to REVIEW_HINT_COUNT, unlock it and save. After that,
				// data_is_review equal to VIEW leads to the questionnaire hint check popup, and
				// any other value leads to the review screen.
				if (MainProcessCode.data_hint[MainProcessCode.stage_selected] == (int)DataCode.HINT_COUNT.SET) {
					openHint2 ();
				}else{
					if (MainProcessCode.data_hint_count < DataCode.REVIEW_HINT_COUNT){
						MainProcessCode.data_hint_count++;
						mainProcessCode.saveData();
						openHint2 ();
					}else {
						if (MainProcessCode.data_is_review == (int)MainProcessCode.REVIEW_TYPE.VIEW) {
							hint_type = (int)DataCode.HINT_TYPE.QA;
							setStatusPopupHintCheck();
							popupHintCheck = true;
							mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHintCheck/anim").GetComponent(typeof(Animation))), "popup_in");
						}else{
							hint_type = (int)DataCode.HINT_TYPE.REVIEW;
							MainProcessCode.show_review = true;
							MainProcessCode.show_review_type = (int)MainProcessCode.SHOW_REVIEW_TYPE.VIEW;
							mainProcessCode.showReview(true);
						}
					}
				}
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_CONFIG)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				setStatusPopupConfig();
				popupConfig = true;
				mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation))), "popup_in");
			}
			if (mainProcessCode.checkInput((int)MainProcessCode.INPUT_REQUIRE.PLAYBASE_MENU)) {
				SoundCode.playSE((int)SoundCode.SE.NORMAL_CLOSE, true);
				// Leaves play for ENDING_INIT with the ONLY_ONE sub state.
				mainProcessCode.setChangeState((int)MainProcessCode.MAIN_STATE.ENDING_INIT, (int)MainProcessCode.ENDING_SUB_STATE.ONLY_ONE);
			}
		}
	}

	public void openHint2() {
		popupHint2 = true;
		mainProcessCode.setAnimation(((Animation)objectPlayBase.transform.FindChild("popupHint2/anim").GetComponent(typeof(Animation))), "popup_in");
		// Marks the stage as unlocked and saves, so later HINT0 presses come straight here.
		MainProcessCode.data_hint[MainProcessCode.stage_selected] = (int)DataCode.HINT_COUNT.SET;
		mainProcessCode.saveData();
	}

	public void invoke_CHECK_ANSWER() {

		// Runs through Invoke by its method name, so renaming it breaks the FIX_WORD handler; a
		// correct answer goes to CLEAR_INIT and anything else goes to TRAP_INIT.
		if (checkAnswer()) {
			mainProcessCode.setChangeState((int)MainProcessCode.MAIN_STATE.CLEAR_INIT, (int)MainProcessCode.COMMON_SUB_STATE.NEW);
		}else{
			mainProcessCode.setChangeState((int)MainProcessCode.MAIN_STATE.TRAP_INIT, (int)MainProcessCode.COMMON_SUB_STATE.NEW);
		}
	}
}
