// Stands in for UnityEngine's Camera (a top-down orthographic view) and Input (the pointer the host sets).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Screen x, y stand over world x, z: the ray starts at the camera's height and points straight down.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
