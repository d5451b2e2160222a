using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// This class is used on the main menu camera to move it slightly in response to the device orientation
    /// </summary>
    public class CameraRoller : MonoBehaviour
    {
        [SerializeField]
        private float m_LowPassFactor = 0.01f;

        [SerializeField]
        private float m_RollFactorX = -4f;

        [SerializeField]
        private float m_RollFactorY = 3f;

        private Vector3 m_Rotation = Vector3.zero;

        private Vector3 m_LowPassValue = Vector3.zero;
        void Start()
        {
            // Seeding the filter with the current reading avoids a swing from zero at start.
            m_LowPassValue = (Input.acceleration);
        }

        // Update is called once per frame
        void Update()
        {
            // Low-pass filter applied per frame, so it depends on frame rate. With factor 0.01 it
            // covers about 1% of the remaining gap each frame.
            m_LowPassValue = Vector3.Lerp(m_LowPassValue, Input.acceleration, m_LowPassFactor);

            // Axes are crossed: tilt along y pitches the camera about x. For example, y = -0.5
            // times -4 gives 2 degrees.
            m_Rotation.x = m_LowPassValue.y * m_RollFactorX;
            m_Rotation.y = m_LowPassValue.x * m_RollFactorY;

            transform.rotation = Quaternion.Euler(m_Rotation);
        }
    }
}
