// Stand-in for Unity's UnityEngine.Camera (engine not available here): no renderer, a plain pinhole model.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>Where the camera would draw; nothing is drawn here.</summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>First enabled camera tagged "MainCamera" on an active scene object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = (Camera)o;
                    if (cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>There is no renderer: this draws nothing and leaves the target as it is.</summary>
        public void Render()
        {
        }

        /// <summary>
        /// Screen pixels (origin bottom-left) of a world point; z is the distance in front of the camera
        /// along its forward axis.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW = Screen.width * 0.5f;
            float halfH = Screen.height * 0.5f;
            if (local.z == 0f)
            {
                return new Vector3(halfW, halfH, 0f);
            }
            float focal = halfH / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(halfW + local.x / local.z * focal, halfH + local.y / local.z * focal, local.z);
        }

        /// <summary>
        /// The ray from the camera through a screen pixel. The screen centre gives the camera's forward
        /// direction; WorldToScreenPoint of any point on the ray gives the pixel back.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float halfW = Screen.width * 0.5f;
            float halfH = Screen.height * 0.5f;
            Quaternion rot = transform.rotation;
            float focal = halfH / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = new Vector3((pos.x - halfW) / focal, (pos.y - halfH) / focal, 1f);
            return new Ray(transform.position, rot * dir);
        }
    }
}
