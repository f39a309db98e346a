/// <summary>
/// The quiz data that ConnectionCode loads: 50 stages of 23 columns each, in the order
/// ConnectionCode fills them, and the settings that come with them.
/// </summary>
public class DataCode {
	public enum HINT_TYPE { QA, REVIEW, SHARE }
	public enum QA_ANSWER { YES, NO }
	/// <summary>
	/// Picks TWITTER_MESSAGE1 for the play screen; SuccessCode passes 2 for TWITTER_MESSAGE2.
	/// </summary>
	public enum TEXT_SOURCE { PLAY1 = 1 }
	/// <summary>
	/// data_hint of a stage whose hint 2 is open; 0 while it is not.
	/// </summary>
	public enum HINT_COUNT { SET = 1 }

	public static string[] DATA_TABLE = new string[50 * 23];

	/// <summary>
	/// Copied into MainProcessCode.ignore_count on load; PlayCode judges a submission at once
	/// while the count it takes one from stays above 0, and after IGNORE_TIMER once it does not.
	/// </summary>
	public const int IGNORE_COUNT = 3;

	public static string IOS_REVIEW_URL;
	public static string ANDROID_REVIEW_URL;
	public static int TRAP_COUNT0, TRAP_COUNT1, TRAP_COUNT2, TRAP_COUNT3, TRAP_COUNT4;
	public static float TRAP_TIME0, TRAP_TIME1, TRAP_TIME2, TRAP_TIME3, TRAP_TIME4;
	public static int INTERSTITIAL_COUNT0, INTERSTITIAL_COUNT1, INTERSTITIAL_COUNT2, INTERSTITIAL_COUNT3, INTERSTITIAL_COUNT4;
	public static int[] DIALOG_REVIEW_SHOWS = new int[10];
	public static string LOCAL_PUSH_SHORT;
	public static string LOCAL_PUSH_LONG;
	public static string TWITTER_MESSAGE0, TWITTER_MESSAGE1, TWITTER_MESSAGE2, TWITTER_MESSAGE3, TWITTER_MESSAGE4;
	public static string DIALOG_REVIEW_AUTO;
	public static string DIALOG_REVIEW_HINT;
	public static int QA_USE_MAX;
	public static float IGNORE_TIMER;
	public static int REVIEW_HINT_COUNT;

	// The survey question that ConnectionCode.setQA picked.
	public static string DATA_QA_MES = string.Empty;
	public static string DATA_QA_YES = string.Empty;
	public static string DATA_QA_NO = string.Empty;

	public static string getData_STAGE_NAME(int stage) { return DATA_TABLE[stage * 23 + 1]; }
	public static int getData_QUEST_IMG_ID(int stage) { return int.Parse(DATA_TABLE[stage * 23 + 2]); }
	public static string getData_ANS_MES(int stage) { return DATA_TABLE[stage * 23 + 4]; }
	public static string getData_HINT_MES(int stage) { return DATA_TABLE[stage * 23 + 5]; }
	public static string getData_HINT_MES_2(int stage) { return DATA_TABLE[stage * 23 + 6]; }
	public static int getData_ANS_IMG_ID(int stage) { return int.Parse(DATA_TABLE[stage * 23 + 7]); }
	public static string getData_WORD(int stage) { return DATA_TABLE[stage * 23 + 8]; }
	public static string getData_W0(int stage) { return DATA_TABLE[stage * 23 + 9]; }
	public static string getData_W1(int stage) { return DATA_TABLE[stage * 23 + 10]; }
	public static string getData_W2(int stage) { return DATA_TABLE[stage * 23 + 11]; }
	public static string getData_W3(int stage) { return DATA_TABLE[stage * 23 + 12]; }
	public static string getData_W4(int stage) { return DATA_TABLE[stage * 23 + 13]; }
	public static string getData_W5(int stage) { return DATA_TABLE[stage * 23 + 14]; }
	public static string getData_W6(int stage) { return DATA_TABLE[stage * 23 + 15]; }
	public static string getData_W7(int stage) { return DATA_TABLE[stage * 23 + 16]; }
	public static string getData_W8(int stage) { return DATA_TABLE[stage * 23 + 17]; }
	public static string getData_W9(int stage) { return DATA_TABLE[stage * 23 + 18]; }
	public static string getData_W10(int stage) { return DATA_TABLE[stage * 23 + 19]; }
	public static string getData_W11(int stage) { return DATA_TABLE[stage * 23 + 20]; }
	public static string getData_W12(int stage) { return DATA_TABLE[stage * 23 + 21]; }
	public static string getData_W13(int stage) { return DATA_TABLE[stage * 23 + 22]; }
}
