/*
 * Writes its inspector-set code into MainProcessCode.ui_button_input_status whenever
 * UIButtonInputListener is invoked.
 */
using UnityEngine;

[System.Serializable]
public class UIButtonInputListenerCode : MonoBehaviour 
{
    public int code;
    
    public virtual void UIButtonInputListener()
    {
        MainProcessCode.ui_button_input_status = code;
    }

}
