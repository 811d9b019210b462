using UnityEngine;

/// <summary>
/// Ground and wall checks: each frame a circle at an offset from this object's position is tested
/// against the ground layer.
/// </summary>
public class PhysicsCheck : MonoBehaviour
{
    [Header("检测参数")]
    public Vector2 bottomOffset;
    public Vector2 leftOffset;
    public Vector2 rightOffset;
    public float checkRadius;
    public LayerMask groundLayer;

    [Header("状态")]
    public bool isGround;
    public bool touchLeftWall;
    public bool touchRightWall;

    private void Update()
    {
        Vector2 position = transform.position;
        isGround = Physics2D.OverlapCircle(position + bottomOffset, checkRadius, groundLayer);
        touchLeftWall = Physics2D.OverlapCircle(position + leftOffset, checkRadius, groundLayer);
        touchRightWall = Physics2D.OverlapCircle(position + rightOffset, checkRadius, groundLayer);
    }
}
