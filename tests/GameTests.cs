/*
 * Drives the game end to end through its own input codes and reads back static state, found
 * GameObjects, saved PlayerPrefs and captured console output. Launch resets or keeps saved
 * progress, points the data loader at a directory through WWW_ROOT, redirects the console and
 * builds the scene. Spell picks free tiles by letter, Solve spells and submits the stage's word,
 * and ClearAndPlayNext also leaves the clear screen for the next stage. DataRoot copies the sample
 * data with one text replaced into a temp directory so a launch can load altered data. Tests share
 * static state, so parallel runs are disabled.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using INPUT = MainProcessCode.INPUT_REQUIRE;
using NEXT = MainProcessCode.INPUT_NEXT_CODE;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays as the player does: a scene built as at a launch, then taps and waits; it reads
/// the game's own state and objects back.
/// </summary>
public class GameTests {
	/// <summary>
	/// Hierarchy path prefixes for GameObject.Find; Unity names instantiated prefabs with a (Clone)
	/// suffix, so each path matches only while that screen exists.
	/// </summary>
	const string TITLE = "prefabIntroBase(Clone)/anim/base/";
	const string PLAY = "prefabPlayBase(Clone)/";
	const string SUCCESS = "prefabSuccessBase(Clone)/";
	const string REVIEW_TEXT = "prefabReviewBase(Clone)/anim/base/Canvas/Text";
	/// <summary>
	/// Resolves stubs/www four levels above the test binaries' folder. DataFile is the sample that
	/// DataRoot copies and the retry test restores.
	/// </summary>
	static readonly string WwwRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/www"));
	const string DATA_PATH = "quiz-data.example/app_master/antiword.json";
	static readonly string DataFile = Path.Combine(WwwRoot, DATA_PATH);
	/// <summary>
	/// Launch redirects the console here, so tests can search the log for calls such as
	/// Application.OpenURL or ShowInterstitial. xUnit builds a new instance per test, but a second
	/// Launch in the same test keeps appending, so Contains also sees earlier output.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	// A launch, the first one unless firstRun is false; the data loads and the title shows.
	void Launch(bool firstRun = true, string root = null) {
		// With firstRun false, saved prefs and bgm_index carry over, which lets tests check
		// persistence across a relaunch.
		if (firstRun) {
			PlayerPrefs.DeleteAll();
			SoundCode.bgm_index = -1;
		}
		// As in a new process, the progress comes back only from what was saved.
		Array.Clear(MainProcessCode.data_clear);
		Array.Clear(MainProcessCode.data_hint);
		// A null root falls back to the sample directory.
		Environment.SetEnvironmentVariable("WWW_ROOT", root ?? WwwRoot);
		Console.SetOut(output);
		// The one-second wait lets startup run before the caller asserts.
		Player.Build();
		Player.Wait(1);
	}

	// A data server whose file is the made-up one with from replaced by to.
	static string DataRoot(string from, string to) {
		// The GUID keeps each call's directory separate; the calling test deletes it.
		string root = Path.Combine(Path.GetTempPath(), "quiz-www-" + Guid.NewGuid());
		string file = Path.Combine(root, DATA_PATH);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// Replace changes every occurrence of from, and leaves the copy identical to the sample
		// when from is absent.
		File.WriteAllText(file, File.ReadAllText(DataFile).Replace(from, to));
		return root;
	}

	void PlayFirstStage() {
		Launch();
		// The same two taps elsewhere are shown to set stage_selected to 0.
		Player.Tap(20000003);
		Player.Tap(0);
	}

	/// <summary>
	/// The enum overloads cast to the int code Player.Tap takes, so named and raw codes go through
	/// one input path.
	/// </summary>
	static void Tap(INPUT code) { Player.Tap((int)code); }
	static void Tap(NEXT code) { Player.Tap((int)code); }
	/// <summary>
	/// GameObject.Find returns null for a missing path, so the call then throws and fails the test
	/// there.
	/// </summary>
	static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static bool Active(string path) { return GameObject.Find(path).activeSelf; }
	/// <summary>
	/// For example, slot 1 reads the text under INPUT_BUTTON_SHOW_WORD1/text.
	/// </summary>
	static string Slot(int slot) { return Find<TextMesh>(PLAY + "anim/base/show_base/INPUT_BUTTON_SHOW_WORD" + slot + "/text").text; }

	// Taps, for each letter, the first free tile that holds it.
	static void Spell(string word) {
		PlayCode play = GameObject.Find("System/PlayCode").GetComponent<PlayCode>();
		foreach (char letter in word) {
			// Tile codes are treated as consecutive from PLAYBASE_INPUT0, so adding i selects tile
			// i. The WORD_UNUSE check skips placed tiles, so a repeated letter takes the next tile
			// holding it. First throws if no free tile has the letter.
			Tap(INPUT.PLAYBASE_INPUT0 + Enumerable.Range(0, PlayCode.input_word_max).First(i => play.getDataWord(i) == letter.ToString() && PlayCode.input_word_status[i] == PlayCode.WORD_UNUSE));
		}
	}

	static void Solve() {
		// The answer comes from the loaded data for the selected stage, so Solve works on any
		// stage.
		Spell(DataCode.getData_WORD(MainProcessCode.stage_selected));
		Tap(INPUT.PLAYBASE_FIX_WORD);
		// Waiting IGNORE_TIMER plus one frame lets the delay measured in the wrong-answer test
		// pass before the next tap.
		Player.Wait(DataCode.IGNORE_TIMER + Player.FRAME_TIME);
	}

	static void ClearAndPlayNext() {
		Solve();
		// The clear test shows H is the tap that saves the clear; F then starts the next stage.
		Tap(NEXT.INPUT_BUTTON_H);
		Tap(NEXT.INPUT_BUTTON_F);
	}

	[Fact]
	public void StartLoadsTheTitleAndAListedLaunchAsksForAReview() {
		Launch();
		// The log must show the LoadTTAD call made at startup.
		Assert.Equal(2000, MainProcessCode.main_state);
		Assert.True(Find<AudioSource>("System/AudioBGM").isPlaying);
		Assert.Contains("TTADCode.LoadTTAD", output.ToString());

		// Prefs survive this launch, so the dialog with DIALOG_REVIEW_AUTO appears. Button D then
		// opens the store URL, sets data_is_review to VIEW and destroys the dialog prefab.
		Launch(firstRun: false);
		Assert.Equal(DataCode.DIALOG_REVIEW_AUTO, Find<Text>(REVIEW_TEXT).text);
		// While the dialog is up, this tap leaves main_state at 2000.
		Player.Tap(20000003);
		Assert.Equal(2000, MainProcessCode.main_state);
		Tap(NEXT.INPUT_BUTTON_D);
		Assert.Contains("Application.OpenURL " + DataCode.ANDROID_REVIEW_URL, output.ToString());
		Assert.Equal((int)MainProcessCode.REVIEW_TYPE.VIEW, MainProcessCode.data_is_review);
		Assert.Null(GameObject.Find("prefabReviewBase(Clone)"));
	}

	[Fact]
	public void TitleSoundChoiceSwapsTheButtonsAndSurvivesARestart() {
		Launch();
		// The choice sets the source volumes and swaps the title buttons at once. The relaunch
		// checks that it was saved.
		Player.Tap(20000001);
		Assert.Equal(0f, Find<AudioSource>("System/AudioSE0").volume);
		Assert.True(Active(TITLE + "INPUT_BUTTON_SOUND_OFF"));
		Assert.False(Active(TITLE + "INPUT_BUTTON_SOUND_ON"));

		Launch(firstRun: false);
		// Button E closes the launch dialog and leaves data_is_review at 0, unlike D.
		Tap(NEXT.INPUT_BUTTON_E);
		Assert.Equal(0, MainProcessCode.data_is_review);
		Assert.Equal(0f, Find<AudioSource>("System/AudioBGM").volume);
		Assert.True(Active(TITLE + "INPUT_BUTTON_SOUND_OFF"));
		Player.Tap(20000002);
		Assert.Equal(1f, Find<AudioSource>("System/AudioBGM").volume);
		Assert.True(Active(TITLE + "INPUT_BUTTON_SOUND_ON"));

		// Code 20000000 logs the same URL as button D, then 20000003 moves to state 3000.
		Player.Tap(20000000);
		Assert.Contains("Application.OpenURL " + DataCode.ANDROID_REVIEW_URL, output.ToString());
		Player.Tap(20000003);
		Assert.Equal(3000, MainProcessCode.main_state);
	}

	[Fact]
	public void StageSelectListsTheStagesAndOpensOnlyAnOpenOne() {
		Launch();
		Player.Tap(20000003);
		// Cell 49 is the last of 50, and its label must match the data for index 49.
		Assert.Equal(DataCode.getData_STAGE_NAME(49), MenuCode.objectCellBase[49].transform.FindChild("name").GetComponent<Text>().text);
		// On a first run the tap on cell 1 leaves the state at 3000, while cell 0 moves to 5000.
		Player.Tap(1);
		Assert.Equal(3000, MainProcessCode.main_state);
		Player.Tap(20000004);
		Assert.Equal(2000, MainProcessCode.main_state);
		Player.Tap(20000003);
		Player.Tap(0);
		Assert.Equal(5000, MainProcessCode.main_state);
		Assert.Equal(0, MainProcessCode.stage_selected);
	}

	[Fact]
	public void PlayMovesTilesToSlotsAndBackAndARightAnswerClearsAtOnce() {
		PlayFirstStage();
		string word = DataCode.getData_WORD(0);
		Assert.Equal("question" + DataCode.getData_QUEST_IMG_ID(0), Find<SpriteRenderer>(PLAY + "anim/base/question_sprite").sprite.name);
		Assert.Equal(DataCode.getData_HINT_MES(0), Find<Text>(PLAY + "popupHint1/anim/base/Canvas/Text").text);
		Assert.Equal(DataCode.getData_HINT_MES_2(0), Find<Text>(PLAY + "popupHint2/anim/base/Canvas/Text").text);

		// Two letters fill slots 0 and 1 in order. SHOW0 then empties slot 0 and RESET the rest.
		Spell(word.Substring(0, 2));
		Assert.Equal(word.Substring(1, 1), Slot(1));
		Tap(INPUT.PLAYBASE_SHOW0);
		Tap(INPUT.PLAYBASE_RESET);
		Assert.Equal("", Slot(0) + Slot(1));

		Spell(word);
		// Placing every letter swaps the input panel for the fix panel. A right word reaches 7000
		// at once, without the wait Solve adds.
		Assert.True(Active(PLAY + "anim/base/fix_base"));
		Assert.False(Active(PLAY + "anim/base/input_base"));
		Tap(INPUT.PLAYBASE_FIX_WORD);
		Assert.Equal(7000, MainProcessCode.main_state);
	}

	[Fact]
	public void ATileFillsTheFirstFreeSlotAndOnlyOne() {
		PlayFirstStage();
		Tap(INPUT.PLAYBASE_INPUT0);
		Tap(INPUT.PLAYBASE_INPUT1);
		// The repeat tap on tile 0 does not fill slot 2.
		Tap(INPUT.PLAYBASE_INPUT0);
		Assert.Equal(PlayCode.WORD_UNUSE, PlayCode.show_word_status[2]);
		// Tile 0 stays in use after two RESETs. Tile 1 and then SHOW0 free it, and tile 2 fills
		// the freed slot 0, so the slots hold tiles 2 and 1.
		Tap(INPUT.PLAYBASE_RESET);
		Tap(INPUT.PLAYBASE_RESET);
		Assert.Equal(PlayCode.WORD_USE, PlayCode.input_word_status[0]);
		Tap(INPUT.PLAYBASE_INPUT1);
		Tap(INPUT.PLAYBASE_SHOW0);
		Assert.Equal(PlayCode.WORD_UNUSE, PlayCode.input_word_status[0]);
		Tap(INPUT.PLAYBASE_INPUT2);
		Assert.Equal(new[] { 2, 1 }, PlayCode.show_word_index.Take(2));

		// A tile after an empty one can be placed, on a first play and on the next.
		string root = DataRoot("\"W1\":\"K\"", "\"W1\":\"\"");
		Launch(root: root);
		Player.Tap(20000003);
		Player.Tap(0);
		Tap(INPUT.PLAYBASE_INPUT6);
		Tap(INPUT.PLAYBASE_MENU);
		Player.Tap(0);
		Tap(INPUT.PLAYBASE_INPUT6);
		Assert.Equal(DataCode.getData_W6(0), Slot(0));
		Directory.Delete(root, true);
	}

	[Fact]
	public void AWrongAnswerTrapsBackToTheStageAndLaterSubmissionsWait() {
		PlayFirstStage();
		// Reversing the answer gives the submission the loop expects to be wrong.
		string wrong = new string(DataCode.getData_WORD(0).Reverse().ToArray());
		// Each of the first IGNORE_COUNT minus one submissions goes to 6000 with clip se3, and
		// button A returns to stage 0 in state 5000.
		for (int submission = 1; submission < DataCode.IGNORE_COUNT; submission++) {
			Spell(wrong);
			Tap(INPUT.PLAYBASE_FIX_WORD);
			Assert.Equal(6000, MainProcessCode.main_state);
			Assert.Equal("se3", Find<AudioSource>("System/AudioSE3").clip.name);
			Tap(NEXT.INPUT_BUTTON_A);
			Assert.Equal(5000, MainProcessCode.main_state);
			Assert.Equal(0, MainProcessCode.stage_selected);
		}
		// The IGNORE_COUNT-th submission stays in 5000 until IGNORE_TIMER plus a frame has passed.
		Spell(wrong);
		Tap(INPUT.PLAYBASE_FIX_WORD);
		Assert.Equal(5000, MainProcessCode.main_state);
		Player.Wait(DataCode.IGNORE_TIMER + Player.FRAME_TIME);
		Assert.Equal(6000, MainProcessCode.main_state);
	}

	[Fact]
	public void HintTwoIsFreeThenWantsAReviewThenTheSurveyAndStaysOpen() {
		PlayFirstStage();
		// On the first stage, HINT1 opens popupHint1 and HINT0 opens popupHint2 with no dialog.
		Tap(INPUT.PLAYBASE_HINT1);
		Assert.True(PlayCode.popupHint1);
		Tap(INPUT.PLAYBASE_POPUP3_CLOSE);
		Assert.False(PlayCode.popupHint1);
		Tap(INPUT.PLAYBASE_HINT0);
		Assert.True(PlayCode.popupHint2);
		Tap(INPUT.PLAYBASE_POPUP3_CLOSE);

		ClearAndPlayNext();
		// On the next stage HINT0 first shows DIALOG_REVIEW_HINT, and the hint opens only after
		// button D.
		Tap(INPUT.PLAYBASE_HINT0);
		Assert.Equal(DataCode.DIALOG_REVIEW_HINT, Find<Text>(REVIEW_TEXT).text);
		Assert.False(PlayCode.popupHint2);
		Tap(NEXT.INPUT_BUTTON_D);
		Assert.Contains("Application.OpenURL " + DataCode.ANDROID_REVIEW_URL, output.ToString());
		Assert.True(PlayCode.popupHint2);
		Tap(INPUT.PLAYBASE_POPUP3_CLOSE);

		ClearAndPlayNext();
		// On the third stage, POPUP2_NEXT leads to QA_USE_MAX questions. The counter reads
		// question/max, for example 1/2 when the sample's qa_use_max of 2 loads, and END replaces
		// NEXT only on the last question.
		Tap(INPUT.PLAYBASE_HINT0);
		Tap(INPUT.PLAYBASE_POPUP2_NEXT);
		for (int question = 1; question <= DataCode.QA_USE_MAX; question++) {
			Assert.Equal(question + "/" + DataCode.QA_USE_MAX, Find<TextMesh>(PLAY + "popupQA/anim/base/text_count").text);
			Assert.False(PlayCode.popupHint2);
			Tap(INPUT.PLAYBASE_POPUPQA_BUTTON_NO);
			bool last = question == DataCode.QA_USE_MAX;
			Assert.Equal(last, Active(PLAY + "popupQANext/anim/base/INPUT_BUTTON_END"));
			Tap(last ? INPUT.PLAYBASE_POPUPQANEXT_BUTTON_END : INPUT.PLAYBASE_POPUPQANEXT_BUTTON_NEXT);
		}
		Assert.True(PlayCode.popupHint2);

		// Launch clears data_hint, so stage 1 opening the hint at once shows the unlock came from
		// saved prefs.
		Launch(firstRun: false);
		Player.Tap(20000003);
		Player.Tap(1);
		Tap(INPUT.PLAYBASE_HINT0);
		Assert.True(PlayCode.popupHint2);
	}

	[Fact]
	public void ConfigPopupSwapsTheSoundButtonsAtOnceAndReviewsAndShares() {
		const string CONFIG = PLAY + "popupConfig/anim/base/";
		PlayFirstStage();
		Tap(INPUT.PLAYBASE_CONFIG);
		Assert.True(Active(CONFIG + "INPUT_BUTTON_SOUND_ON"));
		Tap(INPUT.PLAYBASE_POPUP1_SOUND1);
		Assert.Equal(0f, Find<AudioSource>("System/AudioBGM").volume);
		Assert.True(Active(CONFIG + "INPUT_BUTTON_SOUND_OFF"));
		Assert.False(Active(CONFIG + "INPUT_BUTTON_SOUND_ON"));
		Tap(INPUT.PLAYBASE_POPUP1_SOUND2);
		Assert.True(Active(CONFIG + "INPUT_BUTTON_SOUND_ON"));

		Tap(INPUT.PLAYBASE_POPUP1_REVIEW);
		Assert.Contains("Application.OpenURL " + DataCode.ANDROID_REVIEW_URL, output.ToString());
		Tap(INPUT.PLAYBASE_POPUP1_SHARE);
		// The share text is logged URL-escaped, so the message formatted with stage 1 is escaped
		// the same way.
		Assert.Contains(Uri.EscapeDataString(string.Format(DataCode.TWITTER_MESSAGE1, 1)), output.ToString());
		Tap(INPUT.PLAYBASE_POPUP1_CLOSE);
		Assert.False(PlayCode.popupConfig);
	}

	[Fact]
	public void MenuButtonReturnsToTheStageSelect() {
		PlayFirstStage();
		Tap(INPUT.PLAYBASE_MENU);
		Assert.Equal(3000, MainProcessCode.main_state);
		Assert.NotNull(GameObject.Find("prefabMenuBase(Clone)"));
	}

	[Fact]
	public void ClearScreenShowsTheAnswerSavesTheClearAndOpensTheNextStage() {
		PlayFirstStage();
		Solve();
		Assert.True(Find<Animation>(SUCCESS + "popupShow/anim").IsPlaying("popup_moment_in"));
		Assert.True(Find<ParticleSystem>(SUCCESS + "popupShow/anim/base/effect_for_ronpa").isPlaying);
		Assert.Equal(DataCode.getData_ANS_MES(0), Find<Text>(SUCCESS + "anim/base/Canvas/Scroll View/Viewport/Content/Text").text);
		Assert.Equal("answer" + DataCode.getData_ANS_IMG_ID(0), Find<SpriteRenderer>(SUCCESS + "anim/base/answer_sprite").sprite.name);

		Tap(NEXT.INPUT_BUTTON_H);
		// After H, the saved value is 2 for stage 0 and 1 for stage 1.
		Assert.Equal(2, PlayerPrefs.GetInt("data_clear0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("data_clear1", 0));
		Tap(NEXT.INPUT_BUTTON_C);
		Assert.Contains(Uri.EscapeDataString(string.Format(DataCode.TWITTER_MESSAGE2, 1)), output.ToString());
		Tap(NEXT.INPUT_BUTTON_B);
		// Half a second lets the stage select build before its counter is read; one clear gives
		// 1/50.
		Player.Wait(0.5f);
		Assert.Equal("1/50", GameObject.Find("prefabMenuBase(Clone)/anim/base/counter").GetComponent<Text>().text);
		Player.Tap(1);
		Assert.Equal(1, MainProcessCode.stage_selected);
	}

	[Fact]
	public void ClearingEveryStageShowsAnAdEveryFewClearsWrapsToTheFirstAndIsKept() {
		PlayFirstStage();
		// Fifty clears from stage 0 wrap back to 0. The expected ad count uses integer division,
		// so a value of 3 would expect 16 calls.
		for (int stage = 0; stage < 50; stage++) ClearAndPlayNext();
		Assert.Equal(0, MainProcessCode.stage_selected);
		Assert.Equal(50 / DataCode.INTERSTITIAL_COUNT0, output.ToString().Split("ShowInterstitial").Length - 1);

		Launch(firstRun: false);
		Tap(NEXT.INPUT_BUTTON_E);
		Player.Tap(20000003);
		// Twelve seconds pass before the counter is read as 50/50.
		Player.Wait(12);
		Assert.Equal("50/50", GameObject.Find("prefabMenuBase(Clone)/anim/base/counter").GetComponent<Text>().text);
	}

	/// <summary>
	/// The cases rename the last element key, turn qa_use_max from a string to a number, or shorten
	/// dialog_review_shows. Each must leave sub_state 3 with the error popup playing popup_in.
	/// </summary>
	[Theory]
	[InlineData("\"element49\":{\"STAGE_ID\"", "\"element50\":{\"STAGE_ID\"")]
	[InlineData("\"qa_use_max\":\"2\"", "\"qa_use_max\":2")]
	[InlineData("\"dialog_review_shows\":\"2,5,10,20,30,40,50,60,70,80\"", "\"dialog_review_shows\":\"2,5,10\"")]
	public void ABrokenDataFileEndsInTheRetryPopup(string from, string to) {
		string root = DataRoot(from, to);
		string file = Path.Combine(root, DATA_PATH);
		Launch(root: root);
		Assert.Equal(3, MainProcessCode.sub_state);
		Assert.True(Find<Animation>("prefabResourceBase(Clone)/popupError/anim").IsPlaying("popup_in"));

		// Restoring the sample and tapping A retries the load, which reaches 2000 after a second.
		File.Copy(DataFile, file, true);
		Tap(NEXT.INPUT_BUTTON_A);
		Player.Wait(1);
		Assert.Equal(2000, MainProcessCode.main_state);
		Directory.Delete(root, true);
	}
}
