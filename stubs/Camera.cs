// Stand-in for Unity's UnityEngine.Camera (orthographic, unrotated, as the 2D game uses it) and
// UnityEngine.Screen. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; } = 5f;

        // The viewport part of the screen, in 0..1.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float aspect => rect.width * Screen.width / (rect.height * Screen.height);

        public static Camera main
        {
            get
            {
                var camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera ? camera.GetComponent<Camera>() : null;
            }
        }

        // Screen pixels to world units; position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var viewportX = (position.x - rect.x * Screen.width) / (rect.width * Screen.width);
            var viewportY = (position.y - rect.y * Screen.height) / (rect.height * Screen.height);
            var centre = transform.position;
            return new Vector3(
                centre.x + (2f * viewportX - 1f) * orthographicSize * aspect,
                centre.y + (2f * viewportY - 1f) * orthographicSize,
                centre.z + position.z);
        }
    }

    public static class Screen
    {
        // The game's own 9:16 shape; the host may set another size.
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }
}
