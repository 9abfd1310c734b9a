using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Keeps a showcase model turning slowly around its up axis.
    /// </summary>
    public class ScaleAndRotate : MonoBehaviour
    {
        public float mDegreesPerSecond = 30f;

        void Update()
        {
            transform.Rotate(new Vector3(0f, mDegreesPerSecond * Time.deltaTime, 0f));
        }
    }
}
