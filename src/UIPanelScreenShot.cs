/*
 * Scene singleton exposing TakeScreenshot, which accepts any object and has an empty body.
 */
using UnityEngine;


public class UIPanelScreenShot : SingletonMonoBehaviour<UIPanelScreenShot> {
    public void TakeScreenshot(object name)
    {
    }
}
