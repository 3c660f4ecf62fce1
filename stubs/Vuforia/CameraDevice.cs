// Stand-in for Vuforia's CameraDevice (a device, not here): it remembers which camera was
// initialised and whether it runs.
namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection
        {
            CAMERA_DEFAULT,
            CAMERA_BACK,
            CAMERA_FRONT
        }

        public static readonly CameraDevice Instance = new CameraDevice();

        public CameraDirection Direction { get; private set; }
        public bool IsInitialized { get; private set; }
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Unlike Vuforia's Init, which starts the device and can fail, this one only records the
        /// direction and always returns true.
        /// </summary>
        public bool Init(CameraDirection direction)
        {
            Direction = direction;
            IsInitialized = true;
            return true;
        }

        public bool Deinit()
        {
            IsInitialized = false;
            return true;
        }

        public bool Start()
        {
            IsRunning = IsInitialized;
            return IsRunning;
        }

        public bool Stop()
        {
            IsRunning = false;
            return true;
        }
    }
}
