using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The game camera's transform, set when the game camera is bound; null before.
    /// </summary>
    public class CameraManager : Singleton<CameraManager>
    {
        public Transform Camera { get; set; }
    }
}
