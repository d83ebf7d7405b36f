/*
 * Editor-only mouse pointer for the pointing system: in the editor outside VR it replaces the
 * active pointer, and otherwise it disables itself. Each query reads Unity's mouse input and
 * caches the result. F6 toggles Locked, after which every query returns its last cached value,
 * freezing button states and position while a cursor image marks the frozen spot.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public class DebugMousePointer : MonoBehaviour, IPointer
{
  public RectTransform cursor;

  [HideInInspector]
  public bool Locked;
  private Vector3 lastMouse;

  /// <summary>
  /// Cached button states by index (0 primary, 1 secondary, 2 tertiary), written only while
  /// unlocked.
  /// </summary>
  bool[] buttonsDown = new bool[3];
  bool[] buttonsUp = new bool[3];

  void Start()
  {
    if (Application.isEditor && !VR.inVR)
      PointingSystem.ReplacePointer(this);
    else
      enabled = false;
  }

  public bool GetPrimaryDown()
  {
    if (Locked)
      return buttonsDown[0];
    return buttonsDown[0] = Input.GetMouseButtonDown(0);
  }

  public bool GetPrimaryDownThisFrame()
  {
    if (Locked)
      return buttonsDown[0];
    // Reads the held state rather than the press, into the same slot as GetPrimaryDown, so
    // whichever of the two ran last decides the frozen value.
    return buttonsDown[0] = Input.GetMouseButton(0);
  }

  public bool GetPrimaryUp()
  {
    if (Locked)
      return buttonsUp[0];
    return buttonsUp[0] = Input.GetMouseButtonUp(0);
  }

  public bool GetSecondaryDown()
  {
    if (Locked)
      return buttonsDown[1];
    return buttonsDown[1] = Input.GetMouseButtonDown(1);
  }

  public bool GetSecondaryUp()
  {
    if (Locked)
      return buttonsUp[1];
    return buttonsUp[1] = Input.GetMouseButtonUp(1);
  }

  public bool GetTertiaryDown()
  {
    if (Locked)
      return buttonsDown[2];
    return buttonsDown[2] = Input.GetMouseButtonDown(2);
  }

  public bool GetTertiaryUp()
  {
    if (Locked)
      return buttonsUp[2];
    return buttonsUp[2] = Input.GetMouseButtonUp(2);
  }

  public Ray GetRay()
  {
    return Camera.main.ScreenPointToRay(GetMousePos());
  }

  public Vector3 GetMousePos()
  {
    if (Locked)
      return lastMouse;
    return lastMouse = Input.mousePosition;
  }

  public Vector3 GetScreenPos(Vector3 p)
  {
    return Camera.main.WorldToScreenPoint(p);
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.F6))
    {
      // Locked is flipped first, so GetMousePos below returns the cached position rather than the
      // live one.
      Locked = !Locked;
      if (Locked)
      {
        var canvas = cursor.parent.GetComponent<Canvas>();
        Vector2 localPoint;
        // Converts the screen position into the canvas rect's local space and then back to world
        // space, placing the cursor over the frozen point.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, GetMousePos(), canvas.worldCamera, out localPoint);
        cursor.transform.position = canvas.transform.TransformPoint(localPoint);
      }
      cursor.GetComponent<Image>().enabled = Locked;
    }
  }
}
