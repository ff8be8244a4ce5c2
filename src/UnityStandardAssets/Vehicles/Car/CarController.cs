using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Drives the car's Rigidbody. Move turns the car about y toward steering times
    /// m_MaximumSteerAngle and sets the velocity along the new heading, keeping the vertical part.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        public float m_MaximumSteerAngle = 25f;
        public float m_Topspeed = 200f;
        public bool grounded = true;

        // Speed change per second at full accel or full footbrake.
        [SerializeField] private float m_Acceleration = 40f;
        [SerializeField] private float m_BrakeDeceleration = 40f;
        // Each step closes this part of the gap to the wanted heading, at most m_MaxTurnPerStep
        // degrees.
        [SerializeField] private float m_SteerLerp = 0.25f;
        [SerializeField] private float m_MaxTurnPerStep = 4f;
        [SerializeField] private float m_SpeedFactor = 1f;

        private Rigidbody m_Rigidbody;

        public float worldUnitSpeed { get { return m_Rigidbody.velocity.magnitude; } }
        public float worldUnitSpeedX { get { return m_Rigidbody.velocity.x; } }
        public float worldUnitSpeedZ { get { return m_Rigidbody.velocity.z; } }
        public float CurrentSpeed { get { return worldUnitSpeed * m_SpeedFactor; } }

        void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        public float getSpeedFactor()
        {
            return m_SpeedFactor;
        }

        /// <summary>
        /// Called every physics step; does nothing while the car is in the air.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1f, 1f);
            accel = Mathf.Clamp(accel, 0f, 1f);
            footbrake = Mathf.Clamp(footbrake, -1f, 0f);
            handbrake = Mathf.Clamp(handbrake, 0f, 1f);

            if (!grounded)
                return;

            // eulerAngles.y runs 0..360; above 180 it is moved below zero, so 350 becomes -10.
            float heading = transform.eulerAngles.y;
            if (heading > 180f)
                heading -= 360f;
            float turn = (steering * m_MaximumSteerAngle - heading) * m_SteerLerp;
            heading += Mathf.Clamp(turn, -m_MaxTurnPerStep, m_MaxTurnPerStep);
            transform.rotation = Quaternion.Euler(0f, heading, 0f);

            Vector3 velocity = m_Rigidbody.velocity;
            float speed = new Vector3(velocity.x, 0f, velocity.z).magnitude;
            speed += (accel * m_Acceleration + footbrake * m_BrakeDeceleration) * Time.deltaTime;
            speed *= 1f - handbrake;
            // Keeps CurrentSpeed at or below m_Topspeed.
            speed = Mathf.Clamp(speed, 0f, m_Topspeed / m_SpeedFactor);

            Vector3 forward = transform.forward * speed;
            m_Rigidbody.velocity = new Vector3(forward.x, velocity.y, forward.z);
        }
    }
}
