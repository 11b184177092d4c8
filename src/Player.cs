/*
 * First-person controller: Update stores raw movement axes and mouse deltas, yaws the body and
 * pitches the camera child, while FixedUpdate moves the body along the stored axes in its local
 * space.
 */
using UnityEngine;

public class Player : MonoBehaviour
{

    public float speed = 2.0f;

    public float MouseSensitivity = 10;
    public GameObject cam;

    private float horizontal = 0.0f;

    private float vertical = 0.0f;

    private float mouseX = 0.0f;

    private float mouseY = 0.0f;

    private float cameraRotationY = 0.0f;

    Vector3 velocity = new Vector3();

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        GetInputs();
        CameraLook();
    }

    void FixedUpdate()
    {
        CalculateVelocity();
    }

    void CalculateVelocity()
    {
        // Normalising keeps diagonals from being faster: input (1, 0, 1) becomes about (0.707, 0,
        // 0.707) before scaling by speed.
        velocity = new Vector3(horizontal, 0.0f, vertical).normalized * speed * Time.deltaTime;
        transform.Translate(velocity);
    }

    void CameraLook()
    {
        transform.Rotate(Vector3.up, mouseX * MouseSensitivity);
        cameraRotationY -= mouseY * MouseSensitivity;
        // The clamp keeps the camera from pitching past straight up or straight down.
        cameraRotationY = Mathf.Clamp(cameraRotationY, -90.0f, 90.0f);
        cam.transform.localRotation = Quaternion.Euler(cameraRotationY, 0, 0);
    }

    void GetInputs()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");

        mouseX = Input.GetAxis("Mouse X");
        mouseY = Input.GetAxis("Mouse Y");
    }
}
