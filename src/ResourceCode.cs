/*
 * Runs a loading step that fetches a data table through the connection component, copies its
 * counts into shared game state, and then moves the main state to 2000. Start caches the two
 * system components in static fields, and init relies on them: it clears earlier objects, sets the
 * main state to 1000 with sub-state and timer at zero, and spawns the resource prefab. process is
 * then called repeatedly and steps through sub_state. Sub-state 0 starts the request, 1 polls its
 * status, 2 applies the data and leaves, and 3 waits on an error popup whose retry returns to 0.
 */
using UnityEngine;

[System.Serializable]
public class ResourceCode : MonoBehaviour 
{
    /// <summary>
    /// Static and filled in Start; init and process dereference it, so Start must have run before
    /// either is called.
    /// </summary>
    [System.NonSerialized]
    public static MainProcessCode mainProcessCode;

    [System.NonSerialized]
    public static ConnectionCode connectionCode;

    /// <summary>
    /// Created by init; the error popup and its retry button are found under it by path, so those
    /// paths must exist in the prefab.
    /// </summary>
    [System.NonSerialized]
    public static GameObject objectResourceBase;

//////////////////////////////////////////////////

    public virtual void Start()
    {
        mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
        connectionCode = (ConnectionCode)GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode));        
    }

    public virtual void init() 
    {
        mainProcessCode.destroyAll();

        MainProcessCode.main_state = 1000;
        MainProcessCode.sub_state = 0;
        MainProcessCode.wait_timer = 0;

        objectResourceBase = Instantiate( Resources.Load( "Prefabs/prefabResourceBase" , typeof(GameObject ) ) ) as GameObject;
    }

    public virtual void destroy() 
    {
        Destroy( objectResourceBase );
        objectResourceBase = null;
        Resources.UnloadAsset(objectResourceBase);
    }

    public virtual void process()
    {
        int i = 0;

        switch( MainProcessCode.sub_state )
        {
            case 0:
                // The coroutine runs over later frames, and moving straight to 1 means each pass
                // through 0 starts exactly one request.
                StartCoroutine(connectionCode.connectionDataTable());
                MainProcessCode.sub_state = 1;
                break;

            case 1:
                // While the status is neither CONNECTION_SUCCESS nor CONNECTION_ERROR, this case does nothing and polls
                // again next frame.
                if( ConnectionCode.connection_status == ConnectionCode.CONNECTION_SUCCESS )
                {
                    MainProcessCode.sub_state = 2;
                    MainProcessCode.wait_timer = 0;
                    // Called on both outcomes, only after the status has been read.
                    connectionCode.connectionNull();
                }
                else if( ConnectionCode.connection_status == ConnectionCode.CONNECTION_ERROR )
                {
                    MainProcessCode.sub_state = 3;
                    connectionCode.connectionNull();
                    // Case 3 then waits for button A while this popup is shown.
                    mainProcessCode.setAnimation( ((Animation)objectResourceBase.transform.FindChild("popupError/anim").GetComponent(typeof(Animation))) , "popup_in" );
                }

                break;

            case 2:
                // Five trap counts and five interstitial counts are copied from DataCode, so both
                // shared arrays need at least five entries.
                MainProcessCode.trap_counts[0] = DataCode.TRAP_COUNT0;
                MainProcessCode.trap_counts[1] = DataCode.TRAP_COUNT1;
                MainProcessCode.trap_counts[2] = DataCode.TRAP_COUNT2;
                MainProcessCode.trap_counts[3] = DataCode.TRAP_COUNT3;
                MainProcessCode.trap_counts[4] = DataCode.TRAP_COUNT4;

                MainProcessCode.interstitial_counts[0] = DataCode.INTERSTITIAL_COUNT0;
                MainProcessCode.interstitial_counts[1] = DataCode.INTERSTITIAL_COUNT1;
                MainProcessCode.interstitial_counts[2] = DataCode.INTERSTITIAL_COUNT2;
                MainProcessCode.interstitial_counts[3] = DataCode.INTERSTITIAL_COUNT3;
                MainProcessCode.interstitial_counts[4] = DataCode.INTERSTITIAL_COUNT4;

                MainProcessCode.ignore_count = DataCode.IGNORE_COUNT;

                int ret = 0;

                // Only when data_is_review is 0, all 10 entries of DIALOG_REVIEW_SHOWS are
                // compared with firebase_launch_count. For example, with entries {3, 10, ...} and
                // a launch count of 10, ret becomes 1, show_review is set with type 0, and
                // LoadTTAD is not sent. With a launch count of 4 and no match, ret stays 0 and
                // LoadTTAD is sent.
                if( MainProcessCode.data_is_review == 0 )
                {
                    for( i = 0 ; i < 10 ; i++ )
                    {
                        if( DataCode.DIALOG_REVIEW_SHOWS[i] == MainProcessCode.firebase_launch_count )
                            ret = 1;
                    }
                    if( ret == 0 )
                    {
                        GameObject.Find( "TTADCode" ).SendMessage("LoadTTAD");
                    }
                    else if( ret == 1 )
                    {
                        MainProcessCode.show_review = true;
                        MainProcessCode.show_review_type = 0;
                    }

                }

                // Sent whatever the branch above chose; an object named ADGenerationMovieCode must
                // exist, or Find returns null.
                GameObject.Find("ADGenerationMovieCode").SendMessage( "callInitVAMP" );

                mainProcessCode.setChangeState(2000,0);
                break;

            case 3:
                // Setting sub_state back to 0 starts a fresh request on the next call while
                // popup_out hides the popup.
                if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_A  )  )
                {
                    SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);
                    MainProcessCode.sub_state = 0;
                    mainProcessCode.setAnimation( ((Animation)objectResourceBase.transform.FindChild("popupError/anim").GetComponent(typeof(Animation))) , "popup_out" );
                }
                break;

            default:
                break;
        }
    }

    public virtual void error_RESET_BUTTONS()
    {
        // A zero scale hides the retry button; error_INPUT_BUTTON_RETRY animates the same path
        // with button_in.
        objectResourceBase.transform.FindChild("popupError/anim/base/INPUT_BUTTON_RETRY" ).localScale = Vector2.zero;
    }

    public virtual void error_INPUT_BUTTON_RETRY()
    {
        mainProcessCode.setAnimation( ((Animation)objectResourceBase.transform.FindChild("popupError/anim/base/INPUT_BUTTON_RETRY").GetComponent(typeof(Animation))) , "button_in" );
    }

}
