/*
 * Sends look input to the player's third-person camera every LateUpdate. Start fetches the
 * v3rdPersonCamera from GameManager.player_Cam. OnEnable sets Mobile input, so unless inputType is
 * changed later, the cross-platform touch axes are used.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Invector;

public class PlayerCamera : MonoBehaviour {

    [HideInInspector]
    public vThirdPersonInput.InputType inputType;
    [HideInInspector]
    public v3rdPersonCamera tpCamera;
	private GameManager gm;

    void Start()
    {
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        tpCamera = gm.player_Cam.GetComponent<v3rdPersonCamera>();
    }

    void OnEnable()
    {
            // OnEnable runs before Start and again on every re-enable, so it overwrites any
            // earlier change to inputType.
            inputType = vThirdPersonInput.InputType.Mobile;
    }

    void CameraInput ()
    {
        if (inputType == vThirdPersonInput.InputType.Mobile)
        {
            tpCamera.RotateCamera(CrossPlatformInputManager.GetAxis("Mouse X"), CrossPlatformInputManager.GetAxis("Mouse Y"));
            
        }
        else if (inputType == vThirdPersonInput.InputType.Standalone)
        {
            tpCamera.RotateCamera(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            // Only the Standalone path zooms; the mobile and controller paths rotate only.
            tpCamera.Zoom(Input.GetAxis("Mouse ScrollWheel"));
        }
        else if (inputType == vThirdPersonInput.InputType.Controler)
        {
            tpCamera.RotateCamera(Input.GetAxis("RightAnalogHorizontal"), Input.GetAxis("RightAnalogVertical"));
        }
        
        
    }
    void LateUpdate()
    {
        // Runs in LateUpdate, so rotation is applied after the frame's Update calls.
        CameraInput();
    }
}
