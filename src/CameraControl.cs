/*
 * Drives a Cinemachine virtual camera. It plays a normal or strong impulse shake when the shake
 * event fires. On start and after each load event, it points the Confiner2D at the object tagged
 * "Bounce". While the player and enemy colliders are both enabled, it resizes the lens and eases
 * the offset toward the pair's midpoint. Event handlers are attached in OnEnable and removed in
 * OnDisable.
 */
using Cinemachine;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera; // 指向你的虚拟摄像机
    private CinemachineConfiner2D confiner2D;
    private CinemachineCameraOffset cameraOffset2D;

    public CinemachineImpulseSource impulseSource;
    public CinemachineImpulseSource strongImpulseSource;
    public float zoomDuration;

    [Header("镜头大小设置")]
    public float minOrthoSize;

    public float maxOrthoSize;
    public float maxOffsetX;
    public float minOffsetX;
    public float maxOffsetY;
    public float minOffsetY;
    public float xSmoothSpeed;

    [Header("事件监听")]
    public BoxCollider2D playerColl;

    public BoxCollider2D enemyColl;

    [Header("事件监听")]
    public VoidEvent cameraShakeEvent;

    public VoidEvent afterLoadedEvent;

    private void Awake()
    {
        if (virtualCamera != null)
        {
            // Both extensions are looked up on this object itself, and only when virtualCamera is
            // assigned.
            cameraOffset2D = GetComponent<CinemachineCameraOffset>();
            confiner2D = GetComponent<CinemachineConfiner2D>();
        }
    }

    private void OnEnable()
    {
        cameraShakeEvent.OnEventRaised += OnCameraShakeEvent;
        cameraShakeEvent.OnHeavyAttackEventRaised += OnCameraStrongShakeEvent;
        afterLoadedEvent.OnEventRaised += OnAfterLoadedEvent;
    }

    private void OnAfterLoadedEvent()
    {
        GetNewCameraBounce();
    }

    private void OnDisable()
    {
        cameraShakeEvent.OnEventRaised -= OnCameraShakeEvent;
        cameraShakeEvent.OnHeavyAttackEventRaised -= OnCameraStrongShakeEvent;
        afterLoadedEvent.OnEventRaised -= OnAfterLoadedEvent;
    }

    private void OnCameraStrongShakeEvent()
    {
        strongImpulseSource.GenerateImpulse();
    }

    private void OnCameraShakeEvent()
    {
        impulseSource.GenerateImpulse();
    }

    void Update()
    {
        if (playerColl != null && enemyColl != null && playerColl.enabled && enemyColl.enabled)
        {
            // Size is 55 plus a tenth of the two colliders' summed vertical offsets; offsets 10
            // and 20 give 58.
            virtualCamera.m_Lens.OrthographicSize = 55 + (playerColl.offset.y + enemyColl.offset.y) / 10;
            float middleX = (playerColl.transform.position.x + enemyColl.transform.position.x) / 2f;
            float middleY = 6 + (playerColl.offset.y + enemyColl.offset.y) / 10;
            // A Lerp factor of deltaTime times xSmoothSpeed covers a fraction of the remaining gap
            // each frame; at 60 fps with speed 6 that fraction is 10%.
            cameraOffset2D.m_Offset.x = Mathf.Lerp(cameraOffset2D.m_Offset.x, middleX, Time.deltaTime * xSmoothSpeed);
            cameraOffset2D.m_Offset.y = Mathf.Lerp(cameraOffset2D.m_Offset.y, middleY, Time.deltaTime * xSmoothSpeed);
        }
    }

    private void Start()
    {
        cameraOffset2D.m_Offset.y = minOffsetY;
        virtualCamera.m_Lens.OrthographicSize = minOrthoSize;

        GetNewCameraBounce();
    }

    // 动态切换相机场景范围
    private void GetNewCameraBounce()
    {
        // When no object has the tag, the current bounding shape stays in place.
        var obj = GameObject.FindGameObjectWithTag("Bounce"); if (obj == null) { return; }
        confiner2D.m_BoundingShape2D = obj.GetComponent<Collider2D>();
        // InvalidateCache makes the confiner recompute its bounds from the new shape.
        confiner2D.InvalidateCache();
    }
}
