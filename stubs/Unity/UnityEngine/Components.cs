// Stand-in for the Unity engine's components that only keep values here: AudioSource (plays
// nothing), Animator, MeshRenderer; and the webcam (one device, no picture).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;

        /// <summary>
        /// Plays nothing in this stub, and PlayOneShot and Stop below are empty too; Unity's Play
        /// starts the assigned clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
    }

    public class MeshRenderer : Component
    {
        Material shared;

        public Material material
        {
            // Gives a blank Material, made on first read and then kept; Unity instead returns an
            // instance copied from the renderer's shared material.
            get { return shared ?? (shared = new Material()); }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            // Lists a new array with one fixed device, named as here, on each read, whatever
            // cameras exist; Unity lists the machine's real devices.
            get { return new[] { new WebCamDevice { name = "Camera" } }; }
        }

        public bool isPlaying { get; private set; }

        public int videoRotationAngle
        {
            // Fixed at 0 in this stub; Unity reports the camera's rotation.
            get { return 0; }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
