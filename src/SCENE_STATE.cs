/*
 * Sub-state values; SuccessCode passes MAIN, value 0, as its sub-state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



[System.Serializable]
public enum SCENE_STATE
{
    MAIN,
    QUIT_WAIT,
    QUIT,
    END
}
