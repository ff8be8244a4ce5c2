using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Raises the target and top speed to ActiveBoostSpeed for a while, counted in scaled time; a
    /// Boost pickup also makes the car invulnerable for as long.
    /// </summary>
    public class PowerUpBoost : MonoBehaviour
    {
        public float ActiveBoostSpeed = 150f;
        public float DurationOfBoost = 5f;
        public float __originalTopspeed;
        public float __originalCarMaxSpeed;

        public ChallengeTimer cT;

        private carGameController cGC;
        private CarController cC;
        private OnCollisionActivate oca;
        private bool __boostActive;
        private float __boostTimeLeft;

        void Start()
        {
            cGC = GetComponent<carGameController>();
            cC = GetComponent<CarController>();
            oca = GetComponent<OnCollisionActivate>();
            // The garage writes the same values, so it does not matter whose Start runs first.
            __originalTopspeed = cGC.targetSpeed;
            __originalCarMaxSpeed = cC.m_Topspeed;
        }

        /// <summary>
        /// A call during a boost only extends it when it would end later.
        /// </summary>
        public void speedUpOnly(float seconds)
        {
            if (seconds > __boostTimeLeft)
                __boostTimeLeft = seconds;
            __boostActive = true;
            cGC.targetSpeed = ActiveBoostSpeed;
            cC.m_Topspeed = ActiveBoostSpeed;
        }

        public void jumpBoost(float seconds)
        {
            speedUpOnly(seconds);
            oca.setLimitedInvulnerability(seconds);
        }

        void Update()
        {
            if (__boostActive)
            {
                __boostTimeLeft -= Time.deltaTime;
                if (__boostTimeLeft <= 0f)
                {
                    __boostActive = false;
                    cGC.targetSpeed = __originalTopspeed;
                    cC.m_Topspeed = __originalCarMaxSpeed;
                }
            }
        }

        void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.tag == "Boost")
            {
                jumpBoost(DurationOfBoost);
                Destroy(collider.gameObject);
                if (cT != null)
                    cT.gameObject.SendMessage("boosted");
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (__boostActive && collision.gameObject.tag == "Obstacle")
            {
                if (cT != null)
                    cT.gameObject.SendMessage("boostCrash");
            }
        }
    }
}
