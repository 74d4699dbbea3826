// Stand-in for Unity Standard Assets' Cameras.FreeLookCam (outside package): the concrete rig on the game's PivotBasedCameraRig.
namespace UnityStandardAssets.Cameras
{
    /// <summary>A camera rig whose camera and pivot PivotBasedCameraRig finds on Awake; it adds nothing the game calls.</summary>
    public class FreeLookCam : PivotBasedCameraRig
    {
    }
}
