/*
 * Free-flying debug camera that Update drives in one of two modes. In FreeLook, mouse and WASD
 * input move and turn the transform, and the digit keys save or restore ten camera poses. A first
 * press of R records a start pose and a second press records an end pose. Playback then loops the
 * camera between those two poses on a selectable easing curve until R returns to FreeLook. Yaw and
 * pitch live in theta and phi and are rebuilt into a rotation whenever they change; the component
 * disables itself in Start, so it only runs once other code enables it.
 */
using System;
using UnityEngine;


/// <summary>
/// Saved pose for one digit slot: Theta is the yaw fed to Euler y and Phi the pitch fed to Euler x.
/// </summary>
public class CameraState
{
    public CameraState()
    {
    }


    public Vector3 Position { get; set; }
    public float Theta { get; set; }
    public float Phi { get; set; }
}

public class DebugCam : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start so other code can reach the instance, for example to enable it.
    /// </summary>
    public static DebugCam inst;
    private float theta;
    private float phi;

    /// <summary>
    /// Defaults to FreeLook, the enum's first member, so a fresh camera starts in free movement.
    /// </summary>
    private Mode mode;
    private enum Mode
    {
        FreeLook,Playback,
    }

    private InterpMode interpMode;
    private enum InterpMode
    {
        /// <summary>
        /// NumModes is not a curve; it marks the end of the list so the I-key cycle can wrap back
        /// to Linear.
        /// </summary>
        Linear,SmoothStep,Square,Sqrt,NumModes
    }

    /// <summary>
    /// One slot per digit key: slot i answers to the key named i.ToString(), so slot 3 is key "3".
    /// </summary>
    private CameraState[] saveStates=new CameraState[10];


    private void Start()
    {
        inst = this;
        // Disabling here stops Update until something re-enables the component, and OnEnable then
        // runs again to pick up the current orientation.
        enabled = false;
        for(int i=0;i<saveStates.Length;i++)
        {
            saveStates[i] = new CameraState();
        }
    }

    private void OnEnable()
    {
        // Reseeding yaw and pitch from the live rotation stops the view from snapping when mouse
        // look next rebuilds the rotation from theta and phi.
        Vector3 euler = transform.rotation.eulerAngles;
        theta = euler.y;
        phi = euler.x;
    }

    private bool recording=false;
    private Vector3 startRecLoc;
    private Vector3 endRecLoc;
    private Quaternion startRecRot;
    private Quaternion endRecRot;

    private float playbackTime=0;
    private float playbackSpeed=1;
    /// <summary>
    /// Seconds the camera holds the end pose before the loop restarts; see the wrap test in
    /// Playback.
    /// </summary>
    private float WaitTime=1;


    private Vector3 mouseStartScreen;

    private void Update()
    {

        // Axes and position are read before any input is applied, so this frame's movement uses
        // the orientation from before mouse look or a slot load.
        Vector3 f = transform.forward;
        Vector3 r = transform.right;
        Vector3 pos = transform.position;


        switch(mode)
        {
            case Mode.FreeLook:
                {
                    if(Input.GetMouseButtonDown(1))
                    {
                        // Resetting the anchor on press keeps the first drag frame from jumping by
                        // however far the cursor moved since the last drag.
                        mouseStartScreen = Input.mousePosition;
                    }



                    // Unscaled time keeps the camera working while a zero time scale pauses the
                    // game.
                    float dt = Time.unscaledDeltaTime;
                    float speed = 2;

                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        // Base speed is 2 units per second; holding Left Shift raises it to 20.
                        speed *= 10;
                    }


                    float dtSpeed = dt * speed;

                    if (Input.GetMouseButton(1))
                    {
                        Vector3 d = Input.mousePosition-mouseStartScreen;

                        // d is the cursor movement since the last frame because the anchor is
                        // reset below; 10 pixels right at dt 0.016 adds 10*0.016*7 = 1.12 degrees
                        // of yaw, and moving the cursor up lowers phi, which tilts the view up.
                        theta += d.x*dt*7;
                        phi -= d.y*dt*7;
                        transform.rotation = Quaternion.Euler(phi, theta, 0);
                        mouseStartScreen = Input.mousePosition;
                    }

                    for(int i=0;i<saveStates.Length;i++)
                    {
                        if(Input.GetKeyDown((i).ToString()))
                        {
                            // Either Control key plus a digit saves; a digit alone loads.
                            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                            {
                                //Save
                                saveStates[i].Position = transform.position;
                                saveStates[i].Theta = theta;
                                saveStates[i].Phi = phi;
                            }
                            else
                            {
                                // A zero position marks an empty slot, so a pose saved exactly at
                                // the world origin is never loaded. The loaded position goes into
                                // pos, and the movement keys below still add to it before it
                                // reaches the transform.
                                if(saveStates[i].Position!=Vector3.zero)
                                {
                                    //Load
                                    pos = saveStates[i].Position;
                                    theta = saveStates[i].Theta;
                                    phi = saveStates[i].Phi;
                                    transform.rotation = Quaternion.Euler(phi, theta, 0);
                                }
                            }
                        }
                    }

                    // Only Left Control switches to planar movement: forward is flattened, so W
                    // and S keep the camera's height.
                    if (Input.GetKey(KeyCode.LeftControl))
                    {

                        Vector3 x = f;
                        x.y = 0;
                        x.Normalize();
                        // For a flattened forward of (0,0,1), the cross product with up gives
                        // (-1,0,0), which points left, so A adds y and D subtracts it. When
                        // looking straight up or down, forward flattens to zero and these keys do
                        // not move the camera.
                        Vector3 y = Vector3.Cross(x, new Vector3(0,1,0));
                        if(Input.GetKey(KeyCode.W))
                        {
                            pos += x * dtSpeed;
                        }
                        if(Input.GetKey(KeyCode.S))
                        {
                            pos -= x * dtSpeed; 
                        }


                        if(Input.GetKey(KeyCode.A))
                        {
                            pos += y * dtSpeed;
                        }
                        if(Input.GetKey(KeyCode.D))
                        {
                            pos -= y * dtSpeed;
                        }
                    }
                    else
                    {
                        if(Input.GetKey(KeyCode.W))
                        {
                            pos += f * dtSpeed;
                        }
                        if(Input.GetKey(KeyCode.S))
                        {
                            pos -= f * dtSpeed; 
                        }


                        if(Input.GetKey(KeyCode.A))
                        {
                            pos -= r * dtSpeed;
                        }
                        if(Input.GetKey(KeyCode.D))
                        {
                            pos += r * dtSpeed;
                        }
                    }





                    // Written once, after a load and every movement key have added to pos.
                    transform.position = pos;

                    if(Input.GetKeyDown(KeyCode.R))
                    {
                        if(!recording)
                        {
                            recording = true;
                            startRecLoc = transform.position;
                            startRecRot = transform.rotation;
                        }
                        else
                        {
                            recording = false;
                            endRecLoc = transform.position;
                            endRecRot = transform.rotation;

                            mode = Mode.Playback;
                        }
                    }
                    break;
                }
            case Mode.Playback:
                {
                    // playbackTime is not reset on entering Playback, so a new recording's loop
                    // starts wherever the last one stopped.
                    playbackTime += Time.unscaledDeltaTime*playbackSpeed;
                    // The wrap point grows with speed, so the hold lasts WaitTime seconds at any
                    // speed. At speed 2 and WaitTime 1, time gains 2 per second and wraps at 3,
                    // giving 0.5 s of motion and 1 s at the end pose; at speed 0, time stops.
                    if(playbackTime>1+WaitTime*playbackSpeed)
                    {
                        playbackTime = 0;
                    }
                    if(Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Equals))
                    {
                        // Plus or equals raises the speed by 0.05 per press, and minus lowers it
                        // by the same step.
                        playbackSpeed += (1.0f / 20.0f);
                    }
                    if(Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus))
                    {
                        playbackSpeed -= (1.0f / 20.0f);
                    }


                    // Clamping keeps t at 1 during the wait segment after the move finishes.
                    float t = Mathf.Clamp01(playbackTime);

                    // Easing reshapes t; at t = 0.5, SmoothStep gives 0.5, Square gives 0.25 (slow
                    // start) and Sqrt gives about 0.707 (fast start).
                    if (interpMode == InterpMode.SmoothStep)
                    {
                        t = Mathf.SmoothStep(0, 1, t);
                    }
                    if (interpMode == InterpMode.Square)
                    {
                        t *= t;
                    }
                    if (interpMode == InterpMode.Sqrt)
                    {
                        t = (float)Math.Sqrt(t);
                    }


                    transform.position = Vector3.Lerp(startRecLoc,endRecLoc,t);
                    // Position lerps and rotation slerps with the same t, so both reach the
                    // recorded end pose together.
                    transform.rotation = Quaternion.Slerp(startRecRot, endRecRot, t);

                    if(Input.GetKeyDown(KeyCode.R))
                    {
                        mode = Mode.FreeLook;
                    }

                    if(Input.GetKeyDown(KeyCode.I))
                    {
                        // Stepping past Sqrt lands on NumModes, which wraps back to Linear.
                        interpMode = (InterpMode)((int)interpMode + 1);
                        if (interpMode == InterpMode.NumModes)
                        {
                            interpMode = InterpMode.Linear;
                        }
                    }

                    break;
                }
        }
    }
}
