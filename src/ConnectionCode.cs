/*
 * Downloads a JSON question table as a coroutine and copies its fields into static DataCode
 * members. connectionDataTable sets connection_status to CONNECTION_START, waits for the request
 * through startWWWTimeout for up to 20 seconds, then parses. Any request error, missing key, bad
 * cast or parse failure lands in the catch and sets CONNECTION_ERROR; otherwise the status becomes
 * CONNECTION_SUCCESS. Callers poll the shared static status and connection_progress. The "data_qa"
 * section is kept in keep_dict_qa, so setQA works only after a download that got past that step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConnectionCode : MonoBehaviour {
	public const string API_DATA_TABLE = "https://quiz-data.example/app_master/antiword.json";//問題データ

	/// <summary>
	/// Holds one of the four CONNECTION_ codes below; being static, every instance and caller sees
	/// the same value.
	/// </summary>
	public static int connection_status = CONNECTION_NULL;
	public static MainProcessCode mainProcessCode;

	public void Start() {
		// Looked up by scene path when this component starts; stored statically, so it is shared
		// across instances.
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}

	public const int CONNECTION_NULL = 0;
	public const int CONNECTION_START = 1000;
	public const int CONNECTION_SUCCESS = 2000;
	public const int CONNECTION_ERROR = 3000;
	/// <summary>
	/// Latest progress sampled by startWWWTimeout while the request runs.
	/// </summary>
	public static float connection_progress;

	public IEnumerator connectionDataTable() {
		int i;
		string str = string.Empty;

		connection_status = CONNECTION_START;
		WWW www = new WWW( API_DATA_TABLE );
		// Resumes when the request finishes or after 20 seconds, whichever comes first.
		yield return StartCoroutine( startWWWTimeout(www, 20.0f) );
		try{
			// Throwing here sends request errors down the same catch path as parse failures.
			if(!string.IsNullOrEmpty(www.error)) {
				throw new System.Exception();
			}

			Debug.Log("a"+www.text);
			Dictionary<string, object> dict = MiniJSON_Old.Json.Deserialize(www.text) as Dictionary<string, object>;
			Dictionary<string, object> dict_data = dict["data"] as Dictionary<string, object>;

			// Rows element0 to element49 are flattened into DATA_TABLE at 23 slots per row, so
			// DATA_TABLE needs at least 1150 entries. For example, element2's STAGE_ID goes to
			// index 46 and its W13 to index 68.
			for(i=0; i<50; i++) {
				Dictionary<string, object> dict_data_element = dict_data["element" + i] as Dictionary<string, object>;

				DataCode.DATA_TABLE[i * 23 + 0] = (string)dict_data_element["STAGE_ID"];
				DataCode.DATA_TABLE[i * 23 + 1] = (string)dict_data_element["STAGE_NAME"];
				DataCode.DATA_TABLE[i * 23 + 2] = (string)dict_data_element["QUEST_IMG_ID"];
				DataCode.DATA_TABLE[i * 23 + 3] = (string)dict_data_element["QUEST_MES"];
				DataCode.DATA_TABLE[i * 23 + 4] = (string)dict_data_element["ANS_MES"];
				DataCode.DATA_TABLE[i * 23 + 5] = (string)dict_data_element["HINT_MES"];
				DataCode.DATA_TABLE[i * 23 + 6] = (string)dict_data_element["HINT_MES_2"];
				DataCode.DATA_TABLE[i * 23 + 7] = (string)dict_data_element["ANS_IMG_ID"];
				DataCode.DATA_TABLE[i * 23 + 8] = (string)dict_data_element["WORD"];
				DataCode.DATA_TABLE[i * 23 + 9] = (string)dict_data_element["W0"];
				DataCode.DATA_TABLE[i * 23 + 10] = (string)dict_data_element["W1"];
				DataCode.DATA_TABLE[i * 23 + 11] = (string)dict_data_element["W2"];
				DataCode.DATA_TABLE[i * 23 + 12] = (string)dict_data_element["W3"];
				DataCode.DATA_TABLE[i * 23 + 13] = (string)dict_data_element["W4"];
				DataCode.DATA_TABLE[i * 23 + 14] = (string)dict_data_element["W5"];
				DataCode.DATA_TABLE[i * 23 + 15] = (string)dict_data_element["W6"];
				DataCode.DATA_TABLE[i * 23 + 16] = (string)dict_data_element["W7"];
				DataCode.DATA_TABLE[i * 23 + 17] = (string)dict_data_element["W8"];
				DataCode.DATA_TABLE[i * 23 + 18] = (string)dict_data_element["W9"];
				DataCode.DATA_TABLE[i * 23 + 19] = (string)dict_data_element["W10"];
				DataCode.DATA_TABLE[i * 23 + 20] = (string)dict_data_element["W11"];
				DataCode.DATA_TABLE[i * 23 + 21] = (string)dict_data_element["W12"];
				DataCode.DATA_TABLE[i * 23 + 22] = (string)dict_data_element["W13"];
			}

			Dictionary<string, object> dict_data_qa = dict["data_qa"] as Dictionary<string, object>;
			// Kept for later lookups by setQA.
			keep_dict_qa = dict_data_qa;

			DataCode.IOS_REVIEW_URL = (string)dict["ios_review_url"];
			DataCode.ANDROID_REVIEW_URL = (string)dict["android_review_url"];
			// Numbers arrive as JSON strings and are cast before parsing; a non-string value
			// throws InvalidCastException and ends in CONNECTION_ERROR.
			str = (string)dict["trap_count0"];
			DataCode.TRAP_COUNT0 = int.Parse(str);
			str = (string)dict["trap_count1"];
			DataCode.TRAP_COUNT1 = int.Parse(str);
			str = (string)dict["trap_count2"];
			DataCode.TRAP_COUNT2 = int.Parse(str);
			str = (string)dict["trap_count3"];
			DataCode.TRAP_COUNT3 = int.Parse(str);
			str = (string)dict["trap_count4"];
			DataCode.TRAP_COUNT4 = int.Parse(str);
			str = (string)dict["trap_time0"];
			DataCode.TRAP_TIME0 = float.Parse(str);
			str = (string)dict["trap_time1"];
			DataCode.TRAP_TIME1 = float.Parse(str);
			str = (string)dict["trap_time2"];
			DataCode.TRAP_TIME2 = float.Parse(str);
			str = (string)dict["trap_time3"];
			DataCode.TRAP_TIME3 = float.Parse(str);
			str = (string)dict["trap_time4"];
			DataCode.TRAP_TIME4 = float.Parse(str);
			str = (string)dict["interstitial_count0"];
			DataCode.INTERSTITIAL_COUNT0 = int.Parse(str);
			str = (string)dict["interstitial_count1"];
			DataCode.INTERSTITIAL_COUNT1 = int.Parse(str);
			str = (string)dict["interstitial_count2"];
			DataCode.INTERSTITIAL_COUNT2 = int.Parse(str);
			str = (string)dict["interstitial_count3"];
			DataCode.INTERSTITIAL_COUNT3 = int.Parse(str);
			str = (string)dict["interstitial_count4"];
			DataCode.INTERSTITIAL_COUNT4 = int.Parse(str);
			str = (string)dict["dialog_review_shows"];
			// Expects at least ten comma-separated integers, such as "1,3,5,7,9,11,13,15,17,19";
			// fewer throw and end in CONNECTION_ERROR, and extra entries are ignored.
			string[] sprit_str = str.Split(","[0]);
			for(i=0; i<10; ++i) {
				DataCode.DIALOG_REVIEW_SHOWS[i] = int.Parse(sprit_str[i]);
			}
			DataCode.LOCAL_PUSH_SHORT = (string)dict["local_push_short"];
			DataCode.LOCAL_PUSH_LONG = (string)dict["local_push_long"];
			DataCode.TWITTER_MESSAGE0 = (string)dict["twitter_message0"];
			DataCode.TWITTER_MESSAGE1 = (string)dict["twitter_message1"];
			DataCode.TWITTER_MESSAGE2 = (string)dict["twitter_message2"];
			DataCode.TWITTER_MESSAGE3 = (string)dict["twitter_message3"];
			DataCode.TWITTER_MESSAGE4 = (string)dict["twitter_message4"];
			DataCode.DIALOG_REVIEW_AUTO = (string)dict["dialog_review_auto"];
			str = (string)dict["qa_use_max"];
			DataCode.QA_USE_MAX = int.Parse(str);
			str = (string)dict["ignore_timer"];
			DataCode.IGNORE_TIMER = float.Parse(str);
			str = (string)dict["review_hint_count"];
			DataCode.REVIEW_HINT_COUNT = int.Parse(str);
			DataCode.DIALOG_REVIEW_HINT = (string)dict["dialog_review_hint"];

			// Reached only when every field parsed. DataCode values written before a failure stay
			// changed, because nothing is rolled back.
			connection_status = CONNECTION_SUCCESS;
		} catch(System.Exception) {
			connection_status = CONNECTION_ERROR;
		}
		// Runs after both success and error, so the request is released either way.
		if(www != null) {
			www.Dispose();
			www = null;
			System.GC.Collect();
		}
	}

	/// wwwにtimeout付き
	/// timeoutした場合はwww.textが入っていないのでwww.isDoneでnullチェックする
	public IEnumerator startWWWTimeout(WWW www, float timeout) {
		float requestTime = Time.time;
		// Polls once per frame until the request completes or the timeout passes.
		while (!www.isDone) {
			connection_progress = www.progress;
			// A progress of exactly 0.5 is reported to callers as 0.
			if(Mathf.Approximately(connection_progress, 0.5f)) {
				connection_progress = 0.0f;
			}
			if(www.isDone){
				Debug.Log("www isDone");
				break;
			}
			else if(Time.time - requestTime < timeout){
				yield return null;
			}
			else{
				Debug.Log("www Timeout");
				break;
			}
		}
		// Waits one more frame before control returns to connectionDataTable.
		yield return null;
	}

	/// <summary>
	/// Sets the status back to its idle value, so a later request can be told apart from this one.
	/// </summary>
	public void connectionNull() {
		connection_status = CONNECTION_NULL;
	}
	public float connectionProgress() {
		return connection_progress;
	}
	public void resetConnectionProgress() {
		connection_progress = 0;
	}

	public static string[] urls;

	public static Dictionary<string, object> keep_dict_qa;
	/// <summary>
	/// Needs keep_dict_qa from a completed download. An index with no "element" key throws
	/// KeyNotFoundException.
	/// </summary>
	public static void setQA(int index) {
		Dictionary<string, object> dict_data_qa_element = keep_dict_qa["element" + index] as Dictionary<string, object>;

		DataCode.DATA_QA_MES = (string)dict_data_qa_element["MES"];
		DataCode.DATA_QA_YES = (string)dict_data_qa_element["YES"];
		DataCode.DATA_QA_NO = (string)dict_data_qa_element["NO"];
	}

	/// <summary>
	/// Uses empty strings rather than null for the question, yes and no texts.
	/// </summary>
	public static void clearQA() {
		DataCode.DATA_QA_MES = string.Empty;
		DataCode.DATA_QA_YES = string.Empty;
		DataCode.DATA_QA_NO = string.Empty;
	}
}
