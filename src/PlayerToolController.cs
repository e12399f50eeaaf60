using UnityEngine;

/// <summary>
/// The ice tool: LevelManager grows and shrinks its localScale between the bounds while the screen
/// is held; its length is the reach of the swing.
/// </summary>
public class PlayerToolController : MonoBehaviour
{
    public float m_MaxLocalScale;
    public float m_MinLocalScale;
    // true while shrinking
    public bool m_ToolScaleMode;
    // where the last swing struck
    public Vector3 currentToolRayPoint;
}
