using UnityEngine;

[System.Serializable]
public class SuccessCode : MonoBehaviour 
{
    [System.NonSerialized]
    public static MainProcessCode mainProcessCode;

    [System.NonSerialized]
    public static GameObject objectSuccessBase;

    /// <summary>
    /// Chooses which buttons process polls; init sets it true, and dismissing the popup sets it
    /// false.
    /// </summary>
    [System.NonSerialized]
    public static bool popupShow;

//////////////////////////////////////////////////

    public virtual void Start()
    {
        mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
    }

    public virtual void init() 
    {
        mainProcessCode.destroyAll();

        MainProcessCode.main_state = (int)MainProcessCode.MAIN_STATE.CLEAR_INIT;
        MainProcessCode.sub_state = (int)SCENE_STATE.MAIN;
        MainProcessCode.wait_timer = 0;

        objectSuccessBase = Instantiate( Resources.Load( "Prefabs/prefabSuccessBase" , typeof(GameObject ) ) ) as GameObject;

        objectSuccessBase.transform.FindChild("popupShow").gameObject.SetActive( true );
        popupShow = false;
        SoundCode.playSE(2,false);
        // It is set false and then true within this call, so process only ever sees true after
        // init.
        popupShow = true;
        mainProcessCode.setAnimation( ((Animation)objectSuccessBase.transform.FindChild("popupShow/anim").GetComponent(typeof(Animation))) , "popup_moment_in" );

        mainProcessCode.initRectangle();
        mainProcessCode.showRectangle( 2 , DataCode.TRAP_TIME0 , 0);

        setStatus();

        ((ParticleSystem)objectSuccessBase.transform.FindChild("popupShow/anim/base/effect_for_ronpa").GetComponent(typeof(ParticleSystem))).Play();
    }

    /// <summary>
    /// Both lookups are keyed on stage_selected; the answer image id indexes spriteA.
    /// </summary>
    public virtual void setStatus()
    {
        ((UnityEngine.UI.Text)objectSuccessBase.transform.FindChild("anim/base/Canvas/Scroll View/Viewport/Content/Text").GetComponent(typeof(UnityEngine.UI.Text))).text = DataCode.getData_ANS_MES( MainProcessCode.stage_selected );
        ((SpriteRenderer)objectSuccessBase.transform.FindChild("anim/base/answer_sprite").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteA[ DataCode.getData_ANS_IMG_ID( MainProcessCode.stage_selected) ];
    }

    public virtual void destroy() 
    {
        Destroy( objectSuccessBase );
        objectSuccessBase = null;
        Resources.UnloadAsset(objectSuccessBase);
    }

    public virtual void process() 
    {
        int i = 0;

        if( popupShow )
        {
            if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_H  ) || 
                mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_I  )  )
            {
                SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);
                // Passes stage_selected plus one.
                mainProcessCode.firebaseClear(MainProcessCode.stage_selected+1);

                popupShow = false;
                mainProcessCode.setAnimation( ((Animation)objectSuccessBase.transform.FindChild("popupShow/anim").GetComponent(typeof(Animation))) , "popup_moment_out" );
                mainProcessCode.showRectangle( 0 , 0 , 0);

                // Each dismissal lowers the counter; at 0 or below an interstitial is shown and
                // the counter is reset to INTERSTITIAL_COUNT0. For example, with a count of 3 the
                // third dismissal shows one. interstitial_load false tells the F button to load
                // the next one.
                MainProcessCode.interstitial_counts[0] = MainProcessCode.interstitial_counts[0] - 1;

                if( MainProcessCode.interstitial_counts[0] <= 0 )
                {
                    MainProcessCode.interstitial_counts[0] = DataCode.INTERSTITIAL_COUNT0;
                    GameObject.Find( "AdMobInterstitialCode" ).SendMessage("ShowInterstitial");
                    MainProcessCode.interstitial_load = false;
                }

                // クリア情報を更新
                i = MainProcessCode.stage_selected;
                // This stage is marked 2, and the next one is raised from 0 to 1, while a higher
                // value is left alone. For stage 49, i reaches 50 and no further stage is touched.
                MainProcessCode.data_clear[i] = 2;
                i++;
                if( i >= 50 )
                {
                    
                }
                else if( MainProcessCode.data_clear[i] == 0 )
                    MainProcessCode.data_clear[i] = 1;

                // Saved after both clear values are updated.
                mainProcessCode.saveData();
            }
        }
        else
        {
            if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_B  )  )
            {
                SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);

                mainProcessCode.hideRectangle();
                mainProcessCode.setChangeState( (int)MainProcessCode.MAIN_STATE.STAGE , (int)SCENE_STATE.MAIN );
            }
            if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_C  )  )
            {
                SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);
                mainProcessCode.shareCall(2,MainProcessCode.stage_selected);
            }
            if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_F  )  )
            {
                SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);
                // Wraps from 49 back to 0.
                MainProcessCode.stage_selected++;
                if( MainProcessCode.stage_selected >= 50 )
                    MainProcessCode.stage_selected = 0;

                // リフレッシュ
                mainProcessCode.hideRectangle();

                // Reloads only after an interstitial was shown, destroying the old one before
                // loading and then marking it loaded.
                if( MainProcessCode.interstitial_load == false  )
                {
                    GameObject.Find( "AdMobInterstitialCode" ).SendMessage("DestroyInterstitial");
                    GameObject.Find( "AdMobInterstitialCode" ).SendMessage("LoadInterstitial");
                    MainProcessCode.interstitial_load = true;
                }
                // PLAY_INIT starts with the stage_selected just advanced.
                mainProcessCode.setChangeState( (int)MainProcessCode.MAIN_STATE.PLAY_INIT , (int)SCENE_STATE.MAIN );
            }
        }
    }


}
