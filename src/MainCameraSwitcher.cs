/*
 * Switches between two cameras by enabling one, disabling the other and moving the MainCamera tag
 * and higher depth to the active one.
 */
using BeatemUp;
using UnityEngine;

public class MainCameraSwitcher : MonoBehaviour
{
    public Camera MainCamera;
    public Camera SelectedPlayerCamera;

    public void SetActiveMainCamera()
    {
        // The tag decides which camera Camera.main returns.
        MainCamera.tag = "MainCamera";
        SelectedPlayerCamera.tag = "Untagged";
        
        SelectedPlayerCamera.enabled = false;
        MainCamera.enabled = true;
        SelectedPlayerCamera.depth = 0;
        MainCamera.depth = 10;
    }

    public void SetActiveSelectPlayerCamera()
    {
        MainCamera.tag = "Untagged";
        SelectedPlayerCamera.tag = "MainCamera";
        
        MainCamera.enabled = false;
        SelectedPlayerCamera.enabled = true;
        MainCamera.depth = 0;
        SelectedPlayerCamera.depth = 10;
    }
}
