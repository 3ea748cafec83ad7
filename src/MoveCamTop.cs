using UnityEngine;

public class MoveCamTop : MonoBehaviour
{
	//Small code to move a camera top down in any direction you need and with zoom in and out
	//simple code for demonstration.
    public float speed;
    public float distance;
    private Camera Cam;
    // Use this for initialization
    void Start()
    {
        Cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        //Mouvement camera top down
        float H = Input.GetAxis("Horizontal") * speed;
        float V = Input.GetAxis("V2") * speed;
        //Zoom In and Out
        distance = Input.GetAxis("Zoom");
        // The Zoom axis value is halved and added every frame, so a positive axis grows the
        // orthographic size, which zooms out.
        Cam.orthographicSize += distance / 2;

        // World space keeps movement flat whatever the camera's rotation; the V2 axis drives world
        // Z.
        this.transform.Translate(H, 0, V, Space.World);

    }
}
