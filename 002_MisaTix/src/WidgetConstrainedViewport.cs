using UnityEngine;

/// <summary>
/// Attach this script to an orthographic camera to always have its viewport to be within the boundaries
/// of the specified widget.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class WidgetConstrainedViewport : MonoBehaviour
{
    /// <summary>
    /// The source camera that will be used to calculate the viewport.
    /// </summary>
    public Camera sourceCamera;

    /// <summary>
    /// The widget's four corners will be used to calculate the viewport rectangle.
    /// </summary>
    public UIWidget container;

    /// <summary>
    /// Alternatively, "viewport by anchors" can be used. If the transforms are set, the corners will be found by transforming the anchor positions
    /// into the source camera's coordinates (sourceCamera must also be set in this case).
    /// </summary>
    public Transform topLeft, bottomRight;

    /// <summary>
    /// The orthographic size used when the viewport spans the full screen height. It is scaled by
    /// the rect height so content keeps the same on-screen scale.
    /// </summary>
    public float fullSize = 1f;

    /// <summary>
    /// Gets the relative viewport rectangle. X = left, Y = bottom, W = width, H = height.
    /// </summary>
    public Rect rect { get; private set; }

    Camera mCam;

    /// <summary>
    /// Cache the camera component.
    /// </summary>

    void Start()
    {
        mCam = GetComponent<Camera>();

        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }

    /// <summary>
    /// Recalculate the camera's viewport rectangle, constraining it to the parent widget's boundaries.
    /// </summary>

    void LateUpdate()
    {
        // The anchor transforms take priority over container when both are set.
        if (topLeft != null && bottomRight != null)
        {
            Vector3 x0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 x1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen pixels are normalized to viewport 0..1. On a 1000x500 screen, with the
            // top-left at (100,400) and the bottom-right at (600,100), this gives x 0.1, y 0.2, w
            // 0.5, h 0.6.
            rect = new Rect(
                x0.x / Screen.width,
                x1.y / Screen.height,
                (x1.x - x0.x) / Screen.width,
                (x0.y - x1.y) / Screen.height
                );


            float newOrthographicSize = fullSize * rect.height;

            // Values are written only when they change, so unchanged frames leave the camera
            // untouched.
            if (rect != mCam.rect)
            {
                mCam.rect = rect;
            }

            if (mCam.orthographicSize != newOrthographicSize)
            {
                mCam.orthographicSize = newOrthographicSize;
            }

            return;
        }

        Vector3[] corners = container.worldCorners;

        // NGUI orders worldCorners bottom-left, top-left, top-right, bottom-right, so index 1 is
        // top-left and index 3 is bottom-right.
        Vector3 p0 = sourceCamera.WorldToScreenPoint(corners[1]);
        Vector3 p1 = sourceCamera.WorldToScreenPoint(corners[3]);

        rect = new Rect(
            p0.x / Screen.width,
            p1.y / Screen.height,
            (p1.x - p0.x) / Screen.width,
            (p0.y - p1.y) / Screen.height
        );

        float orthographicSize = fullSize * rect.height;

        if (rect != mCam.rect)
        {
            mCam.rect = rect;
        }

        if (mCam.orthographicSize != orthographicSize)
        {
            mCam.orthographicSize = orthographicSize;
        }
    }
}
