/*
 * Runs a start-up ARM check on Android and then either moves on or blocks the app. Start defaults
 * the state to success. It switches to waiting only when running on Android with an index that
 * selects one of the configured ARM parameters. Update then polls ARMUtil each frame while
 * waiting. On failure it shows the result text and quits on the next touch; on success it loads
 * the loading scene, or, if none is named, shows a success message and quits on touch.
 */
using UnityEngine;

public class CheckARM : MonoBehaviour {
    public string _loadingScene;
    public GUIText _messageGUIText;
    public SpriteText _messageSpriteText;
    public int  _selectedArmIndex = -1;
    public ARMUtil.ARMParam[] _armParams;

    protected StateEnum _curState;

    public enum StateEnum {
        NONE,
        ARM_WAITING,
        ARM_FAILED,
        ARM_SUCCESS,
    }

    void Start() {
        _curState = StateEnum.ARM_SUCCESS;
        if (null != _messageGUIText) {
            _messageGUIText.text = "Check ARM...";
        }
        if (null != _messageSpriteText) {
            _messageSpriteText.Text = "ARM을 체크중...";
        }

        if (Application.platform != RuntimePlatform.Android) { return; }
        // The default index of -1, or any index outside the array, skips the check and leaves the
        // state at success.
        if (0 <= _selectedArmIndex && _selectedArmIndex < _armParams.Length) {
            ARMUtil.StartARM(_armParams[_selectedArmIndex]);
            _curState = StateEnum.ARM_WAITING;
        }
    }

    void CheckArm() {
        ARMUtil.StateEnum state = ARMUtil.GetARMState();

        // Any other ARM state leaves the state at ARM_WAITING, so polling repeats on the next
        // frame.
        switch (state) {
            case ARMUtil.StateEnum.FAILED:
            case ARMUtil.StateEnum.COMMERR: {
                _curState = StateEnum.ARM_FAILED;
                if (null != _messageGUIText) {
                    _messageGUIText.text = ARMUtil.GetARMResult();
                }
                if (null != _messageSpriteText) {
                    _messageSpriteText.gameObject.SetActiveRecursively(true);
                    _messageSpriteText.Text = ARMUtil.GetARMResultKR();
                }
                break;
            }
            case ARMUtil.StateEnum.SUCCESS: {
                _curState = StateEnum.ARM_SUCCESS;
                break;
            }

            default:
                break;
        }
    }

    void Update() {
        switch (_curState) {
            case StateEnum.ARM_WAITING: {
                CheckArm();
                break;
            }
            case StateEnum.ARM_FAILED: {
                // Only the first finger's touch in its Began phase triggers the exit.
                if (1 <= Input.touchCount && Input.touches[0].phase == TouchPhase.Began) {
                    ARMUtil.Vibrate(100);
                    ARMUtil.Finish();
                    Application.Quit();
                }
                break;
            }
            case StateEnum.ARM_SUCCESS: {
                // An empty scene name means staying on this screen and waiting for a touch to
                // quit.
                if (0 < _loadingScene.Length) {
                    Application.LoadLevel(_loadingScene);
                }
                else {
                    if (null != _messageGUIText) { _messageGUIText.text = "ARM Success"; }
                    if (null != _messageSpriteText) { _messageSpriteText.Text = "ARM 성공"; }
                    if (1 <= Input.touchCount && Input.touches[0].phase == TouchPhase.Began) {
                        ARMUtil.Finish();
                        CommonAction.Quit();
                    }
                }
                break;
            }
            default: {
                break;
            }
        }
    }
}
