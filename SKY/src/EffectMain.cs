/*
 * Sets up the effect editor scene and handles its view. Start loads the GUI skin and game
 * database, registers tokens, finds the camera and the EffectEditor object, builds the editor and
 * points the camera at that object. Each frame, holding the right mouse button turns the target
 * object along with every effect parented under it, and the scroll wheel moves the camera along
 * its own forward axis.
 */
using UnityEngine;
using SKY;

public class EffectMain : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY,
        MouseX,
        MouseY
    }

    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -90F;
    public float maximumY = 90F;

    public float zoomSpeed = 30.0f;


    private GameObject _camera_obj;
    private GameObject _look_at_obj;
    private float rotationY = 0F;   //当前竖直方向的旋转角度
    private EffectEditor _editor;
    // 摄像机重置时竖直角度也归零
    public void ResetPitch()
    {
        rotationY = 0;
    }
    /// <summary>
    /// Effects played by the editor are parented here, so the mouse rotation applied to this object
    /// turns them too.
    /// </summary>
    public GameObject root
    {
        get
        {
            return _look_at_obj;
        }
    }

    void Start()
    {
        GUISkin skin = (GUISkin)Resources.Load("guiSkin", typeof(GUISkin));
        GuiScreen.I().desktop.skin = skin;

        Singleton<SqliteDB>.Instance.Load(@"game.db", true);
        // the help lists the game's tokens
        TokenRegedit.RegeditGame();

        _camera_obj = GameObject.Find("Main Camera");
        _look_at_obj = GameObject.Find("EffectEditor");
        // Created after the skin, database and tokens are set up, because its constructor already
        // builds the panel, reads the help text and loads the effect table.
        _editor = new EffectEditor(this);

        _camera_obj.transform.LookAt(_look_at_obj.transform);

        // Stops physics from rotating the target, so only the mouse turns it.
        if (_look_at_obj.GetComponent<Rigidbody>())
            _look_at_obj.GetComponent<Rigidbody>().freezeRotation = true;
    }

    void OnGUI()
    {
        _editor.OnGUI();
        GuiScreen.I().Render();
    }

    void Update()
    {
        GuiScreen.I().Update();

        if (Input.GetMouseButton(1))
        {    //右键环绕查看
            if (axes == RotationAxes.MouseXAndY)
            {   //Look around
                // Yaw builds on the object's current angle, while pitch is kept in rotationY and
                // clamped between minimumY and maximumY rather than read back from Euler angles.
                float rotationX = _look_at_obj.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);  //限制这个值的范围
                _look_at_obj.transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                _look_at_obj.transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);  //限制这个值的范围
                _look_at_obj.transform.localEulerAngles = new Vector3(-rotationY, _look_at_obj.transform.localEulerAngles.y, 0);
            }
        }

        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel != 0)
        {
            // Wheel up gives a negative dis, so Translate moves the camera forward. A wheel value
            // of 0.1 with zoomSpeed 30 moves it 3 units forward.
            float dis = -wheel * zoomSpeed;
            float ndis = this._camera_obj.transform.position.y + dis;
            dis = ndis - this._camera_obj.transform.position.y;
            _camera_obj.transform.Translate(0, 0, -dis);
        }
    }
}
