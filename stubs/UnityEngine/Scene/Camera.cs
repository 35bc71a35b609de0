// Stand-in for Unity's UnityEngine.Camera (engine not available here): no renderer, a plain pinhole model.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;

        /// <summary>Where the camera would draw; nothing is drawn here.</summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>First enabled camera tagged "MainCamera" on an active scene object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in allCameras)
                {
                    if (cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Every enabled camera on an active scene object, in creation order.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera cam = o as Camera;
                    if (cam != null && cam.isActiveAndEnabled)
                    {
                        list.Add(cam);
                    }
                }
                return list.ToArray();
            }
        }

        public static int allCamerasCount
        {
            get { return allCameras.Length; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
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
            float halfW = pixelWidth * 0.5f;
            float halfH = pixelHeight * 0.5f;
            if (orthographic)
            {
                float perUnit = halfH / orthographicSize;
                return new Vector3(halfW + local.x * perUnit, halfH + local.y * perUnit, local.z);
            }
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
            float halfW = pixelWidth * 0.5f;
            float halfH = pixelHeight * 0.5f;
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                float unitsPerPixel = orthographicSize / halfH;
                Vector3 offset = new Vector3((pos.x - halfW) * unitsPerPixel, (pos.y - halfH) * unitsPerPixel, 0f);
                return new Ray(transform.position + rot * offset, rot * new Vector3(0f, 0f, 1f));
            }
            float focal = halfH / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = new Vector3((pos.x - halfW) / focal, (pos.y - halfH) / focal, 1f);
            return new Ray(transform.position, rot * dir);
        }
    }
}
