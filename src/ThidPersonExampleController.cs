/*
 * Moves the player from joystick input on a scrolling stage. It turns the character toward the
 * input, keeps it inside a fixed rectangle and splits horizontal motion between the character and
 * the background object bg. While bg's x lies between -1280 and 0, the background scrolls and the
 * character moves slowly. Outside that range the character moves at full speed and bg can be
 * snapped back to an edge. Nothing moves while V_GAME is starting or ending, or while b_attack is
 * set.
 */
using UnityEngine;
using CnControls;

[RequireComponent (typeof (CharacterController))]
public class ThidPersonExampleController : MonoBehaviour {

    public static ThidPersonExampleController instance = null;

    private Transform _mainCameraTransform;
    private Transform _transform;
    private CharacterController _characterController;

    public GameObject bg;
    public bool b_attack;
    public bool b_suffer;
    public bool b_auto;
    public float MovementSpeed = 10F;

    public float f_char_speed_first = 0.4f;
    /// <summary>
    /// Current horizontal speed factor: Update switches it between f_char_speed_first and 1,
    /// depending on where bg is.
    /// </summary>
    public float f_char_speed = 0.4f;


	// Use this for initialization
	void Awake()
    {
        if(!instance)
        {
            instance = this;
        }
	}

    void OnEnable()
    {
        // These references are taken in OnEnable, so Camera.main must exist whenever the object is
        // enabled.
        _mainCameraTransform = Camera.main.GetComponent<Transform>();
        _characterController = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
    }

    void Start()
    {
        
    }

    public void Update()
    {
        if (V_GAME.instance.m_b_ending || V_GAME.instance.m_b_starting)
        {
            return;
        }

        Vector3 rawInput = new Vector3(CnInputManager.GetAxis("Vertical"), CnInputManager.GetAxis("Horizontal"));
        Vector3 transformedInput = Vector3.zero;
        if (rawInput.sqrMagnitude > 0.001f)
        {
            transformedInput = _mainCameraTransform.TransformDirection(rawInput);
            // Only the z part of the camera-space direction is kept, so after normalizing it is 1,
            // -1 or zero, and the bg edge checks below compare it to exactly ±1.
            transformedInput.y = 0;
            transformedInput.x = 0;
            transformedInput.Normalize();
            _transform.forward = transformedInput;
        }

        // Resets the active character's hp child to identity rotation every frame, after the
        // facing change above.
        transform.GetChild(G_CLIENT_DATA.instance.g_i_gamePlay_char).transform.Find("hp").transform.GetComponent<M_ROTATIONY>().rotateY();

        if (!b_attack)
        {
			// While b_suffer is set, movement is cut to 5 percent; the x clamp holds the player at ±1.5.
			float f_rate = 0.05f;
			if (!b_suffer)
			{
				f_rate = 1.0f;
			}

            if (_characterController.transform.position.x > 1.5f)
            {
                _characterController.transform.position = new Vector3(1.5f, _characterController.transform.position.y);
            }
            else if (_characterController.transform.position.x < -1.5f)
            {
                _characterController.transform.position = new Vector3(-1.5f, _characterController.transform.position.y);
            }

            if (_characterController.transform.position.y > 0.1f)
            {
                _characterController.transform.position = new Vector3(_characterController.transform.position.x, 0.1f);
            }
            else if (_characterController.transform.position.y < -0.9f)
            {
                _characterController.transform.position = new Vector3(_characterController.transform.position.x, -0.9f);
            }

            // While bg's x is in (-642, -640], the character can move only vertically.
            if (bg.transform.localPosition.x <= -640 && bg.transform.localPosition.x > -642)
            {
				_characterController.transform.Translate(0, CnInputManager.GetAxis("Vertical") * Time.deltaTime * 0.6f * f_rate, 0);
            }
            else
            {
				// Horizontal input is squared here, so both stick directions move the same way:
				// input -0.5 gives 0.25 × deltaTime × f_char_speed along positive local x.
				_characterController.transform.Translate(CnInputManager.GetAxis("Horizontal") * CnInputManager.GetAxis("Horizontal") * Time.deltaTime * f_char_speed, CnInputManager.GetAxis("Vertical") * Time.deltaTime * 0.6f * f_rate, 0);
            }

            if (bg.transform.localPosition.x >= -1280 && bg.transform.localPosition.x <= 0)
            {
                f_char_speed = f_char_speed_first;
				bg.transform.Translate(-CnInputManager.GetAxis("Horizontal") * Time.deltaTime * 0.8f * f_rate, 0, 0);
            }
            else
            {
                f_char_speed = 1;

                // bg snaps back only when it has overshot and the input direction z is exactly -1
                // or 1 respectively.
                if (bg.transform.localPosition.x < -1280 && transformedInput.z == -1)
                {
                    bg.transform.localPosition = new Vector3(-1280, 0, 0);
                }
                else if (bg.transform.localPosition.x > 0 && transformedInput.z == 1)
                {
                    bg.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
        }
    }
}
