using UnityEngine;

/// <summary>
/// Trap screen after a wrong answer: a popup with the NG sound, and one button back to the same
/// stage.
/// </summary>
[System.Serializable]
public class TrapCode : MonoBehaviour 
{
    [System.NonSerialized]
    public static MainProcessCode mainProcessCode;

    [System.NonSerialized]
    public static GameObject objectTrapBase;

//////////////////////////////////////////////////

    public virtual void Start()
    {
        mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
    }

    public virtual void init() 
    {
        mainProcessCode.destroyAll();

        MainProcessCode.main_state = (int)MainProcessCode.MAIN_STATE.TRAP_INIT;
        MainProcessCode.sub_state = (int)SCENE_STATE.MAIN;
        MainProcessCode.wait_timer = 0;

        objectTrapBase = Instantiate( Resources.Load( "Prefabs/prefabTrapBase" , typeof(GameObject ) ) ) as GameObject;

        SoundCode.playSE( (int)SoundCode.SE.CHECK_NG , false );
        mainProcessCode.setAnimation( ((Animation)objectTrapBase.transform.FindChild("popupShow/anim").GetComponent(typeof(Animation))) , "popup_in" );
    }

    public virtual void destroy() 
    {
        Destroy( objectTrapBase );
        objectTrapBase = null;
        Resources.UnloadAsset(objectTrapBase);
    }

    public virtual void process() 
    {
        // The stage_selected that was played is kept, so the same stage starts again.
        if( mainProcessCode.checkInput( (int)MainProcessCode.INPUT_NEXT_CODE.INPUT_BUTTON_A  )  )
        {
            SoundCode.playSE((int)SoundCode.SE.NORMAL_OPEN,true);
            mainProcessCode.setChangeState( (int)MainProcessCode.MAIN_STATE.PLAY_INIT , (int)SCENE_STATE.MAIN );
        }
    }
}
