/*
 * Moves a persistent, single-instance orthographic camera from touch input: one finger pans it
 * inside world bounds, and two fingers pinch to change its orthographic size. Awake registers the
 * first instance and caches the Camera on the same object, which Update and
 * moveCameraToStartPosition both use. Any touch count other than one or two is ignored.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    public static CameraControl instance;

    /** used for moving mobile */
    private Vector2 lastPanPosition;
    private int panFingerId;
    /** used for zooming in/out mobile */
    private Camera cam;

    public float orthoZoomSpeed = 0.2f;
    /// <summary>
    /// Clamp below uses zoomMax as the lower limit and zoomMin as the upper one, so the size stays
    /// between 4, the closest view, and 9.6, the widest.
    /// </summary>
    public float zoomMax = 4f;
    public float zoomMin = 9.6f;
    public float moveSepeed = 8f;

    public float boundLeft = -5f;
    public float boundRight = 5f;
    public float boundTop = 5f;
    public float boundBottom = -5f;

    public Vector3 startCameraPosition = new Vector3(0f, 0f, -10f);

    private void Awake() {

        if (instance == null) {
            instance = this;
        }
        if(instance != this) {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);

        cam = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start () {
    }
    
    void Update() {
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase) {
                case TouchPhase.Began:
                    lastPanPosition = touch.position;
                    panFingerId = touch.fingerId;
                    break;

                case TouchPhase.Moved:

                    if (touch.fingerId == panFingerId) {
                        // The pixel delta becomes a viewport fraction, so pan speed doesn't depend
                        // on resolution: a 100-pixel drag right on a 1000-pixel-wide full-screen
                        // camera gives -0.1, and times 8 moves the camera -0.8 units, so the view
                        // follows the finger.
                        Vector3 delta = cam.ScreenToViewportPoint(lastPanPosition - touch.position);
                        Vector3 movement = new Vector3(delta.x * moveSepeed, delta.y * moveSepeed, 0);
                        transform.Translate(movement, Space.World);
                        
                        Vector3 position = transform.position;
                        position.x = Mathf.Clamp(transform.position.x, boundLeft, boundRight);
                        position.y = Mathf.Clamp(transform.position.y, boundBottom, boundTop);
                        position.z = -10f;

                        transform.position = position;

                        lastPanPosition = touch.position;
                    }
                    break;
            }
        } else if (Input.touchCount == 2) { // Pinch to Zoom
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers close: a gap shrinking from 300 to 280 pixels adds 20 ×
            // 0.2 = 4 to the size, zooming out.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            cam.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, zoomMax, zoomMin);
        }
    }

    public void moveCameraToStartPosition() {
        transform.position = startCameraPosition;
        cam.orthographicSize = zoomMin;
    }
}
