/*
 * Toggles between front and back Vuforia cameras. The stored direction starts false, so the first
 * SetCamera selects the front camera. Each call stops, deinitialises, reinitialises with the new
 * direction and restarts the device, in that order.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class CameraDeviceChange : MonoBehaviour
    {
        //true:front camera;false:back camera
        private bool m_cameradirction;

        // Use this for initialization
        void Start()
        {

        }
        public void SetCamera()
        {
            m_cameradirction = !m_cameradirction;
            CameraDevice.CameraDirection cam = m_cameradirction ? CameraDevice.CameraDirection.CAMERA_FRONT : CameraDevice.CameraDirection.CAMERA_BACK;
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            CameraDevice.Instance.Init(cam);
            CameraDevice.Instance.Start();
        }
    }
}
