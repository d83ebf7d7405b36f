/*
 * Routes pointer queries through one static, swappable IPointer: Awake records the instance and
 * installs a mouse-backed pointer, and GetRay and GetScreenPos forward to whatever pointer is
 * current. MousePointer reads mouse buttons 0, 1 and 2 and maps positions through Camera.main.
 */
using UnityEngine;

public class PointingSystem : MonoBehaviour
{
    public static IPointer GetPointer()
    {
        return PointingSystem.pointer;
    }

    private void Awake()
    {
        PointingSystem.inst = this;
        // The pointer starts unset, so GetRay and GetScreenPos need this Awake to have run first.
        PointingSystem.ReplacePointer(new MousePointer());
    }

    /// <summary>
    /// The field is static, so the new pointer takes effect for all callers at once.
    /// </summary>
    public static void ReplacePointer(IPointer _pointer)
    {
        PointingSystem.pointer = _pointer;
    }

    public static Ray GetRay()
    {
        return PointingSystem.GetPointer().GetRay();
    }

    public static Vector3 GetScreenPos(Vector3 worldPos)
    {
        return PointingSystem.GetPointer().GetScreenPos(worldPos);
    }

    public static PointingSystem inst;

    private static IPointer pointer;
}

internal class MousePointer : IPointer
{
    public bool GetPrimaryDown()
    {
        return Input.GetMouseButtonDown(0);
    }

    public bool GetPrimaryDownThisFrame()
    {
        return Input.GetMouseButton(0);
    }

    public bool GetPrimaryUp()
    {
        return Input.GetMouseButtonUp(0);
    }

    public bool GetSecondaryDown()
    {
        return Input.GetMouseButtonDown(1);
    }

    public bool GetSecondaryUp()
    {
        return Input.GetMouseButtonUp(1);
    }

    public bool GetTertiaryDown()
    {
        return Input.GetMouseButtonDown(2);
    }

    public bool GetTertiaryUp()
    {
        return Input.GetMouseButtonUp(2);
    }

    public Ray GetRay()
    {
        // Depends on Camera.main, so a camera tagged MainCamera must exist.
        return Camera.main.ScreenPointToRay(this.GetMousePos());
    }

    public Vector3 GetScreenPos(Vector3 worldPos)
    {
        return Camera.main.WorldToScreenPoint(worldPos);
    }

    public Vector3 GetMousePos()
    {
        return Input.mousePosition;
    }
}
