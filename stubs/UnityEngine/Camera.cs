// Stand-in for the Unity engine (UnityEngine): Screen (a 720 × 1280 portrait phone), Camera and Ray.
// Every camera maps the screen (Screen.width × Screen.height) as an orthographic camera looking along +z:
// world = position + (screen − centre) · 2·orthographicSize / Screen.height; z = position.z + screen z.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    if (cam.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var o = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(o.x + (position.x - Screen.width * 0.5f) * k, o.y + (position.y - Screen.height * 0.5f) * k, o.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var o = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - o.x) / k + Screen.width * 0.5f, (position.y - o.y) / k + Screen.height * 0.5f, position.z - o.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
