/*
 * Shows the menu or HUD and turns input into camera moves and ant orders. While the menu is up,
 * OnGUI draws the title screen with Play and Exit and the camera's Blur is on; otherwise OnGUI
 * shows the Anthill's level, food, material and ant count, and Update handles zoom, pan and
 * left-click orders. Escape and Play flip the same flag, and blur.enabled follows it.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class CameraControl : MonoBehaviour
{

    public float mouseSensitivity = 1;
    public float minCamSize = 10;
    public float maxCamSize = 30;

    /// <summary>
    /// Pan scale per pixel is orthographicSize / 45, so at size 45 one pixel of drag moves one unit
    /// times mouseSensitivity.
    /// </summary>
    private const float PAN_ZOOM_FACTOR = 45.0f;
    private Vector3 lastMousePos;
    public GameObject orderFX;


    private Blur blur;
    private Anthill anthill;
    private Camera cam;
    public Texture logo;
    public Texture anthillIcon;
    public Texture foodIcon;
    public Texture matIcon;
    public Texture antIcon;
    /// <summary>
    /// Starts true, so the game opens on the menu; nothing here pauses the Anthill behind it.
    /// </summary>
    private bool menu = true;

    private void Start()
    {
        menu = true;
        blur = GetComponent<Blur>();
        anthill = GameObject.Find("Anthill").GetComponent<Anthill>();
        cam = GetComponent<Camera>();
    }

    void OnGUI()
    {
        if (menu)
        {
        GUI.DrawTexture(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 340, 500, 200), logo, ScaleMode.ScaleToFit, true, 10.0F);
         GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height /2-140, 400, 70), "Made by Sample Studio team for GlobalGameJam2017\n");
         GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 90, 400, 70), "ErrAnt is a survival RTS about ants with only one type of control - spread the waves of fear. ");
         GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 30, 400, 70), "Your goal is to maintain an anthill: gather food and resources to grow, and defend it from ravenous neighbors and other dangers. To achieve this, you have to master the wave-like type of communication between ants.\n\n");
        GUI.Label(new Rect(Screen.width - 350,Screen.height - 120,400,110), "Credits:\nAlex \"Falcon\" Sample - project architecture, code\nJordan \"Pixel\" Example - gamedesign, code\nCasey Placeholder - art, animation\nRiley \"Echo\" Demo - gamedesign, audio\nMorgan \"Spark\" Tester - gamedesign, direction\n\n");
             if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height /2 +40, 90, 30), "Play"))
            {
                menu = !menu;
                blur.enabled = menu;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height /2 +80, 90, 30), "Exit"))
            {
                Application.Quit();
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(10, 10, 15, 15), anthillIcon, ScaleMode.ScaleToFit, true);
            GUI.DrawTexture(new Rect(10, 30, 15, 15), foodIcon, ScaleMode.ScaleToFit, true);
            GUI.DrawTexture(new Rect(10, 50, 15, 15), matIcon, ScaleMode.ScaleToFit, true);
            GUI.DrawTexture(new Rect(10, 70, 15, 15), antIcon, ScaleMode.ScaleToFit, true);
            // Level is zero-based, so the first level shows as 1.
            GUI.Label(new Rect(30, 10, 200, 50), "Anthill level: " + (anthill.getLevel() + 1).ToString());
            GUI.Label(new Rect(30, 30, 200, 50), "Food: " + Mathf.Round(anthill.getFood()).ToString());
            GUI.Label(new Rect(30, 50, 200, 50), "Material: " + Mathf.Round(anthill.getMaterial()).ToString());
            GUI.Label(new Rect(30, 70, 200, 50), "Ants: " + anthill.getAntsCount().ToString());
        }
       
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            menu = !menu;
            blur.enabled = menu;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space recentres the camera to (0, 10, 0), even with the menu open.
            transform.position = new Vector3(0f, 10f, 0f);
        }

        if (!menu)
        {
            // Zoom is proportional: a scroll of 0.1 shrinks the size by 10%, then it is clamped to
            // minCamSize and maxCamSize.
            cam.orthographicSize -= Input.GetAxis("Mouse ScrollWheel") * cam.orthographicSize;
            if (cam.orthographicSize < minCamSize)
            {
                cam.orthographicSize = minCamSize;
            }
            if (cam.orthographicSize > maxCamSize)
            {
                cam.orthographicSize = maxCamSize;
            }

            // The drag origin is reset on press and after each move, so each frame pans by that
            // frame's mouse motion, against its direction.
            if (Input.GetMouseButtonDown(1))
            {
                lastMousePos = Input.mousePosition;
            }
            if (Input.GetMouseButton(1))
            {
                var mouseDelta = lastMousePos - Input.mousePosition;
                mouseDelta *= cam.orthographicSize / PAN_ZOOM_FACTOR;
                transform.Translate(mouseDelta.x * mouseSensitivity, mouseDelta.y * mouseSensitivity, 0);
                lastMousePos = Input.mousePosition;
            }

            checkClick();
        }
    }

	/// <summary>
	/// Runs every frame the left button is held, so a held click keeps spawning orderFX and
	/// reissuing the order. A hit within 15 units places the effect at height 4 above it.
	/// </summary>
	private void checkClick() {
		if (Input.GetMouseButton(0)) {
			var ray = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			Debug.DrawRay(ray.origin, ray.direction * 10, Color.red);
			RaycastHit hit;
			if (Physics.Raycast(ray.origin, ray.direction, out hit, 15)) {
				GameObject.Instantiate(orderFX, new Vector3(hit.point.x, 4f, hit.point.z), Quaternion.identity);
				anthill.sendAntOrder(hit.point);
			}
		}
	}
}
