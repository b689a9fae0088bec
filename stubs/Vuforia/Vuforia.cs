// Stand-in for the Vuforia AR camera library: the camera device with a back camera that has a torch
// and a front camera without one, and the abstract behaviour bases as plain MonoBehaviours.
using UnityEngine;

namespace Vuforia
{
	public class CameraDevice
	{
		public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

		static CameraDevice instance;

		public static CameraDevice Instance
		{
			get { return instance ??= new CameraDevice(); }
		}

		public CameraDirection direction { get; private set; } = CameraDirection.CAMERA_BACK;
		public bool running { get; private set; }
		public bool torch { get; private set; }

		/// <summary>
		/// Opens the camera of that direction, with its torch off.
		/// </summary>
		public bool Init(CameraDirection cameraDirection)
		{
			direction = cameraDirection;
			torch = false;
			return true;
		}

		public bool Start()
		{
			running = true;
			return true;
		}

		public bool Stop()
		{
			running = false;
			return true;
		}

		/// <summary>
		/// Sets the torch and returns true only where the camera in use has one.
		/// </summary>
		public bool SetFlashTorchMode(bool on)
		{
			if (direction == CameraDirection.CAMERA_FRONT)
				return false;
			torch = on;
			return true;
		}
	}

	public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
	public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
	public abstract class CylinderTargetAbstractBehaviour : MonoBehaviour { }
	public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }
	public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }
	public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
	public abstract class ImageTargetAbstractBehaviour : MonoBehaviour { }
}
