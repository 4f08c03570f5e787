/*
 * Supplies CarController's input from touch controls. Awake lays out the spin area and then, by
 * InputHud mode (0 wheel, 1 tilt, 2 arrows), either sets up the steering-wheel geometry or removes
 * the arrow textures. It finishes by starting LateResize, which resizes the buttons after a
 * second. GetInput builds a steering value for the active mode, scans every touch for pedal,
 * reverse and camera buttons, turns forward or backward wishes into a one-step gear change, and
 * springs the released wheel back to centre. All touch handling and wheel drawing stay off until
 * hudVisibility(true) sets enableControls and wheelDraw.
 */
using UnityEngine;
using System.Collections;

public class MobileCarController : CarController
{
    [System.Serializable]
    public class TouchButton
    {
        public GUITexture texture;
        public float alphaButtonDown = 0.2f;
        public float alphaButtonReleased = 0.3f;
    }

    [System.Serializable]
    public class MobileSteeringWheel
    {
        public Texture2D texture;
        public float size;
        public float maximumAngle = 500;
        public float wheelFreeSpeed = 500;
        public bool draw = true;
        public Vector2 cornerOffset = Vector2.zero;
        public Vector2 deltaPivot = Vector2.zero;
    }

    public TouchButton throttleButton;
    public TouchButton brakeButton;
    public TouchButton reverseButton;
    public TouchButton steerArrowLeft;
    public TouchButton steerArrowRight;
    public TouchButton camReset;
    public TouchButton camTop;
    public CameraController cam;
    public Texture2D showSpinRect;
   
    public MobileSteeringWheel steeringWheel;

    /// <summary>
    /// Wheel rotation in degrees, kept within ±maximumAngle; OnGUI draws it and convertedWheelAngle
    /// turns it into steering.
    /// </summary>
    private float wheelAngle = 0.0f;
    private float wheelAngleConverted = 0.0f;
    private bool wheelBeingHeld = false;
    private Rect wheelPosition;
    private Rect wheelTouchArea;
    /// <summary>
    /// -1 means no finger holds the wheel; the id also keeps the wheel finger from spinning the
    /// camera.
    /// </summary>
    private int wheelTouchId = -1;
    private Vector2 wheelCenter;
    private float wheelTempAngle;
    private bool wheelDraw;
    private int inputType;
    private Rect spinTouchArea;
    /// <summary>
    /// False until hudVisibility(true), so every control check in GetInput fails before that.
    /// </summary>
    private bool enableControls;
    private CarBehavior cb;

    void Awake()
    {
        // get the size of the buttons from the settings
        bool isHD = GlobalInit.Setting.IsHD;

        inputType = GlobalInit.Setting.InputHud; // 0== WHEEL ; 1==ACCERELOMETER ; 2 == ARROWS

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        // input spin touch area
        spinTouchArea = new Rect((screenWidth / 2f) - (screenWidth / 8f), screenHeight - (screenHeight / 3f), screenWidth / 4f, screenHeight / 3f);
        
        if (showSpinRect != null)
        {
            GameObject go = new GameObject("showSpin");
            go.AddComponent<GUITexture>();
            go.transform.localScale = new Vector3(0, 0, 1);
            go.GetComponent<GUITexture>().texture = showSpinRect;
            go.GetComponent<GUITexture>().pixelInset = spinTouchArea;
        }

        switch(inputType){
        case 0:
            float ssMul = GlobalInit.Setting.SizeMul;
            // Size grows by floor(6·SizeMul) pixels per ControlWheelSize step; for example,
            // SizeMul 1 with step 3 gives 240 + 18 = 258.
            steeringWheel.size = (240 * ssMul) + Mathf.FloorToInt(6 * ssMul) * GlobalInit.Setting.ControlWheelSize;
            // When MirrorHud is non-zero, the wheel moves to the right-hand corner, 25·SizeMul in
            // from the edge.
            steeringWheel.cornerOffset = (GlobalInit.Setting.MirrorHud != 0) ? new Vector2(Screen.width - steeringWheel.size - 25 * ssMul, 25 * ssMul) : new Vector2(25 * ssMul, 25 * ssMul);
            wheelBeingHeld = false;
            // wheelPosition is in GUI coordinates, with y counted from the top, so the wheel sits
            // at the bottom; wheelCenter flips y back to touch coordinates (height 720, size 258,
            // offset 25 gives GUI y 437 and centre y 154).
            wheelPosition = new Rect(steeringWheel.cornerOffset.x, screenHeight - steeringWheel.size - steeringWheel.cornerOffset.y, steeringWheel.size, steeringWheel.size);
            wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, screenHeight - wheelPosition.y - wheelPosition.height * 0.5f);
            wheelAngle = 0.0f;

            // The grab area is a square 1.4 times the wheel size around its centre, in GUI
            // coordinates, which is why touch y is flipped before the Contains test.
            float reach = steeringWheel.size * 1.4f;
            wheelTouchArea = new Rect(wheelPosition.center.x - reach * 0.5f, wheelPosition.center.y - reach * 0.5f, reach, reach);

            // Wheel and tilt modes destroy the arrow objects; only arrow mode (2) keeps them.
            Destroy(steerArrowLeft.texture.gameObject);
            Destroy(steerArrowRight.texture.gameObject);
            break;    
        case 1:
            Destroy(steerArrowLeft.texture.gameObject);
            Destroy(steerArrowRight.texture.gameObject);
        break;
        }
        
        cb = GetComponent<CarBehavior>();

        StartCoroutine(LateResize());
    }

    override protected void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
    {
        clutchInput = 0.0f;
        startEngineInput = false;

        switch (inputType)
        {           
            case 0:
                convertedWheelAngle();
                steerInput = wheelAngleConverted; // / steer axis       
                break;

            case 1: // accel
                if (enableControls)
                {
                    // Tilt within ±0.025 gives no steering; beyond that, the clamped tilt is
                    // raised to the power 1.5 with its sign kept and then scaled: tilt 0.25 gives
                    // 0.125 × 3.45 ≈ 0.43, and full tilt gives 3.45.
                    float tiltInput = Input.acceleration.x;
                    float driftZone = 0.025f;
                    float driftZonePos = Mathf.Clamp(tiltInput, driftZone, 1f);
                    float driftZoneNeg = Mathf.Clamp(tiltInput, -1f, -driftZone);
                    float clampedTilt = (tiltInput < -driftZone) ? driftZoneNeg : driftZonePos;
                    float filteredTilt = (tiltInput >= -driftZone && tiltInput <= driftZone) ? 0f : clampedTilt;

                    float axisPow = (filteredTilt >= 0f) ? Mathf.Pow(filteredTilt, 1.5f) : -Mathf.Pow(-filteredTilt, 1.5f);    // steering curve  
                    steerInput = axisPow * 3.45f; //fixesd steer value
                    
                }  
                else
                {
                    steerInput = 0f;
                }
                
                break;

            case 2:
                // Arrow mode starts each call at 0, and touches below set ±1; if both arrows are
                // held, right wins because it is checked last.
                steerInput = 0;

                break;
            default:
                steerInput = 0f;
                break;
        }

      
        throttleInput = 0.0f;
        brakeInput = 0.0f;
        handbrakeInput = 0.0f;
        bool wantToGoForward = false;
        bool wantToGoBackwards = false;

        // Analyze multiple phones touchs.
        foreach (Touch touch in Input.touches)
        {
            // Throttle
            if (enableControls && touch.phase != TouchPhase.Ended && throttleButton.texture.enabled && throttleButton.texture.HitTest(touch.position))
            {
                // A throttle touch brakes while the gear is below 1 and speed is over 1; a gear
                // below 2 asks for a shift up; otherwise it gives full throttle scaled by
                // CarBehavior's overrideThrottle.
                if (drivetrain.gear < 1 && drivetrain.velo > 1.0f)
                {
                    brakeInput = 1f;
                }
                else if (drivetrain.gear < 2)
                {
                    wantToGoForward = true;
                }
                else
                {
                    throttleInput = 1f * cb.overrideThrottle;
                }
            }

            // Brake
            if (enableControls && touch.phase != TouchPhase.Ended && brakeButton.texture.enabled && brakeButton.texture.HitTest(touch.position))
            {
                brakeInput = 1f;
            }

            // Reverse
            if (enableControls && touch.phase != TouchPhase.Ended && reverseButton.texture.enabled && reverseButton.texture.HitTest(touch.position))
            {
                // This mirrors the throttle logic: it brakes while moving in gear 1 or higher,
                // asks for a downshift when slow and not in gear 0, and in gear 0 gives throttle.
                if (drivetrain.gear >= 1 && drivetrain.velo > 1.0f)
                {
                    brakeInput = 1f;
                }
                else if (drivetrain.gear != 0 && drivetrain.velo < 2.0f)
                {
                    wantToGoBackwards = true;
                }
                else if (drivetrain.gear == 0)
                {
                    throttleInput = 1f;
                }
            }

            switch (inputType)
            {
                case 0:
                    // Steering Wheel
                    if (enableControls && touch.phase == TouchPhase.Began)
                    {
                        // Touch y is flipped to GUI coordinates to match wheelTouchArea.
                        if (wheelTouchArea.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                        {
                            // Vector2.Angle is unsigned (0 to 180), so the finger's side of the
                            // centre decides the sign at the next step; the starting angle is
                            // stored so only later movement turns the wheel.
                            wheelTempAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);
                            wheelTouchId = touch.fingerId;
                            wheelBeingHeld = true;
                        }
                    }

                    if (enableControls && wheelBeingHeld && touch.fingerId == wheelTouchId)
                    {
                        float touchAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);

                        // Within 20 pixels of the centre the angle jumps too easily, so no turn is
                        // applied; wheelTempAngle is still updated. Example: 30° to 40° right of
                        // centre subtracts 10 from wheelAngle.
                        if (Vector2.Distance(touch.position, wheelCenter) > 20)
                        {
                            if (touch.position.x > wheelCenter.x)
                                wheelAngle -= (touchAngle - wheelTempAngle);
                            else
                                wheelAngle += (touchAngle - wheelTempAngle);
                        }

                        if (wheelAngle > steeringWheel.maximumAngle)
                            wheelAngle = steeringWheel.maximumAngle;
                        else if (wheelAngle < -steeringWheel.maximumAngle)
                            wheelAngle = -steeringWheel.maximumAngle;

                        wheelTempAngle = touchAngle;
                    }

                    // Lifting the wheel finger releases the wheel, which allows the spring-back
                    // below.
                    if (touch.phase == TouchPhase.Ended && touch.fingerId == wheelTouchId)
                    {
                        wheelBeingHeld = false;
                        wheelTouchId = -1;
                    }
                    break;       

                case 2:
                    //Steering Arrows
                    if (enableControls && touch.phase != TouchPhase.Ended && steerArrowLeft.texture.enabled && steerArrowLeft.texture.HitTest(touch.position))
                    {
                        steerInput = -1f;
                    }

                    if (enableControls && touch.phase != TouchPhase.Ended && steerArrowRight.texture.enabled && steerArrowRight.texture.HitTest(touch.position))
                    {
                        steerInput = 1f;
                    }
                    break;
            }

            // Rotation around our target vehicle.
            if (enableControls && touch.phase != TouchPhase.Ended && spinTouchArea.Contains(touch.position) && touch.fingerId != wheelTouchId)
            {
                // Yaw changes by at most 15 per touch per call, and the finger holding the wheel
                // is ignored here.
                cam.yawAngle += Mathf.Clamp(touch.deltaPosition.x, -15, 15); // Limit the spin speed.               
            }

            // Cam Reset Button
            if (enableControls && touch.phase == TouchPhase.Began && camReset.texture.enabled && camReset.texture.HitTest(touch.position))
            {
                cam.topView = false;
                cam.yawAngle = 0.0f;
            }

            // Cam Top Button
            if (enableControls && touch.phase == TouchPhase.Began && camTop.texture.enabled && camTop.texture.HitTest(touch.position))
            {
                cam.topView = true;
                cam.yawAngle = 0.0f;
            }
        } //for each

        // Gears
        targetGear = drivetrain.gear;

        // If both a forward and a backward wish are present, they cancel and the gear stays.
        if (wantToGoForward && !wantToGoBackwards)
        {
            targetGear++;
        }
        else if (wantToGoBackwards && !wantToGoForward)
        {
            targetGear--;
        }

        // A released wheel returns toward 0 at wheelFreeSpeed degrees per second; at 500 and 0.02
        // s the step is 10, so an angle of 6 snaps to 0 and the method returns.
        if (inputType==0 && !wheelBeingHeld && !Mathf.Approximately(0.0f, wheelAngle))
        {
            float returnStep = steeringWheel.wheelFreeSpeed * Time.deltaTime;

            if (Mathf.Abs(returnStep) > Mathf.Abs(wheelAngle))
            {
                wheelAngle = 0.0f;
                return;
            }

            if (wheelAngle > 0.0f)
                wheelAngle -= returnStep;
            else
                wheelAngle += returnStep;            
        }
    }

    void convertedWheelAngle()
    {       
        // steerPerDegree works out to 1/maximumAngle, so the result is -wheelAngle/max: with max
        // 500, -250 gives 0.5 and +500 gives -1.
        float angleSpan = (-steeringWheel.maximumAngle - steeringWheel.maximumAngle);
        float steerSpan = -2;
        float steerPerDegree = steerSpan / angleSpan;
        wheelAngleConverted = -wheelAngle * steerPerDegree;
    }

    void OnGUI()
    {
        if (inputType == 0 && wheelDraw == true)
        {
            // The GUI matrix is saved and restored so the rotation applies only to the wheel
            // texture.
            Matrix4x4 svMat = GUI.matrix;
            GUIUtility.RotateAroundPivot(-wheelAngle, wheelPosition.center + steeringWheel.deltaPivot);
            GUI.DrawTexture(wheelPosition, steeringWheel.texture);
            GUI.matrix = svMat;
        }
    }

    public void hudVisibility(bool show)
    {   
        // Visible controls are mid grey at 0.4 alpha; hidden ones get zero alpha and their touches
        // are also disabled.
        Color hudColor = new Color(0.5f, 0.5f, 0.5f, (show == true) ? 0.4f : 0);
        throttleButton.texture.color = hudColor;
        brakeButton.texture.color = hudColor;
        reverseButton.texture.color = hudColor;
        camReset.texture.color = hudColor;
        camTop.texture.color = hudColor;
        // The arrows are only recoloured in arrow mode, since other modes destroyed them in Awake.
        if (GlobalInit.Setting.InputHud == 2)
        {
            steerArrowLeft.texture.color = hudColor;
            steerArrowRight.texture.color = hudColor;
        }
        wheelDraw = show;
        enableControls = show;
    }

    IEnumerator LateResize()
    {
        Vector2 _screen = new Vector2(Screen.width, Screen.height);
        float _ssMul = GlobalInit.Setting.SizeMul;
        // Size is floor(112·SizeMul) + floor(6·SizeMul) × ControlButtonSize; SizeMul 1.5 with step
        // 2 gives 168 + 18 = 186, and the rect is centred on each element's position.
        int _bntSize = Mathf.FloorToInt(112 * _ssMul) + Mathf.FloorToInt(6 * _ssMul) * GlobalInit.Setting.ControlButtonSize;

        Rect _fixedRect = new Rect(-(_bntSize / 2f), -(_bntSize / 2f), _bntSize, _bntSize);

        yield return new WaitForSeconds(1.0f);

        if (throttleButton.texture)
            throttleButton.texture.pixelInset = _fixedRect;

        if (brakeButton.texture)
            brakeButton.texture.pixelInset = _fixedRect;

        if (reverseButton.texture)
            reverseButton.texture.pixelInset = _fixedRect;

        // Unity objects that were destroyed test false, so arrows removed in Awake are skipped.
        if (steerArrowLeft.texture)
            steerArrowLeft.texture.pixelInset = _fixedRect;

        if (steerArrowRight.texture)
            steerArrowRight.texture.pixelInset = _fixedRect;
    }
}
