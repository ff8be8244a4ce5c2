/*
 * Drives the car automatically along one of two lane lines, Spur1 or Spur2, switched by a tap, a
 * click, changeLane or the Horizontal axis. Each FixedUpdate picks the lane, then setSpur turns a
 * point on that lane into a normalized steer value, setSpeed turns the gap to targetSpeed into
 * throttle or brake, and updateCar passes both to CarController.Move. driveEnable gates this, and
 * its value from the previous step, old_driveEnable, lets setSpeed react to its edges: a delayed
 * tap enable on switch-on and a one-step handbrake on switch-off. A coroutine samples speed once a
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car{
    public class carGameController : MonoBehaviour
    {
        public Vector3 driveDirection;
        public Vector3 Spur1;
        public Vector3 Spur2;
        /// <summary>
        /// Lane targets for the current step: Spur1 and Spur2 shifted along driveDirection by
        /// steeringFactor times current speed, rebuilt in every FixedUpdate.
        /// </summary>
        private Vector3 _spur1;
        private Vector3 _spur2;
        private Vector3 selectedSpur;

        [Range(-0.05f, 0.3f)]
        [SerializeField] private float steeringFactor = 0.03f;
        [Range(0.001f, 1.0f)]
        [SerializeField] private float accelFactor = 1f;
        [Range(10f,300)]
        [SerializeField] public float targetSpeed = 75f;

        /// <summary>
        /// True selects the Spur1 lane, false the Spur2 lane.
        /// </summary>
        bool left = true;

        public AudioClip[] SoundOnChangeSpur;
        private Vector3 target;
        private float targetAngle;
        private Vector3 localTarget;
        public float actSpeed;

        public bool driveEnable = true;
        public float timeUntilTapEnabled = 2f;
        public bool old_driveEnable;
        /// <summary>
        /// Set only by delayedTabEnable; until then Update ignores mouse presses.
        /// </summary>
        public bool __tapEnabled;

        public CarController m_Car;
        private float accel;
        private float brake;
        public float steer;
        private float h_brake;
        private float direction;
        public bool useMouseInputForLaneChange = true;
        public bool mouseTouchActive;
        private bool oldMouseTouch;
        private bool click;

        public bool __exernalControlled;

        public float oldSpeed1;
        public float oldSpeed2;
        public float oldMidSpeed;

        public Challenge_switchLane c_sl;

        void Start()
        {
            m_Car = GetComponent<CarController>();
            selectedSpur = Spur1;
            old_driveEnable = false;
            StartCoroutine(sampleSpeeds());
        }

        /// <summary>
        /// Keeps the last two one-second samples of actSpeed and their mean; e.g. samples 70 then
        /// 80 give oldMidSpeed 75. actSpeed is refreshed by setSpeed only while driveEnable is
        /// true.
        /// </summary>
        private IEnumerator sampleSpeeds()
        {
            while (true)
            {
                oldSpeed2 = oldSpeed1;
                oldSpeed1 = actSpeed;
                oldMidSpeed = (oldSpeed1 + oldSpeed2) / 2f;

                yield return new WaitForSeconds(1);
            }
        }

        public void setClick(bool val)
        {
            click = val;
        }

        public void changeLane()
        {
            click = true;
        }


        void Update()
        {
            // Turns mouse button 0 into a single click on its press edge; holding the button sets
            // click once, since oldMouseTouch then matches mouseTouchActive.
            if (!__exernalControlled && __tapEnabled && useMouseInputForLaneChange)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    mouseTouchActive = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    mouseTouchActive = false;
                }

                if (!oldMouseTouch && mouseTouchActive)
                {
                    click = true;
                }

                oldMouseTouch = mouseTouchActive;
            }
        }

        void setSpur()
        {
            if (driveEnable)
            {
                // Projects the car's position onto driveDirection and adds the lane offset; with
                // driveDirection (0,0,1) and the car at z 200, target becomes (0,0,200) plus
                // selectedSpur.
                target.x = driveDirection.x * transform.position.x;
                target.z = driveDirection.z * transform.position.z;
                target.y = 0;
                target += selectedSpur;
                localTarget = transform.InverseTransformPoint(target);

                // Angle of the target in the car's local frame in degrees, positive when the
                // target lies to the right.
                targetAngle = -Mathf.Atan2(-localTarget.x, localTarget.z) * Mathf.Rad2Deg;


                direction = transform.eulerAngles.y;
                // eulerAngles.y lies in 0 to 360; values above 90 are shifted down so headings
                // just left of forward become small negatives, e.g. 350 becomes -10.
                if (direction > 90f)
                {
                    direction -= 360f;
                }
                steer = targetAngle - direction;
                // Normalizes by the car's maximum steer angle; with targetAngle 5, a heading of
                // 350 (-10) and a maximum of 25, steer is 15 / 25 = 0.6.
                steer = steer / m_Car.m_MaximumSteerAngle;
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawSphere(target, 2);
        }


        void setSpeed()
        {
            if (driveEnable)
            {
                actSpeed = m_Car.worldUnitSpeed;
                // Throttle grows with how far below targetSpeed the car is, braking with how far
                // above; e.g. at 60 with target 75, accel is 15 times accelFactor and brake 0.
                if (actSpeed < targetSpeed)
                {
                    accel = (targetSpeed - actSpeed);
                    brake = 0;
                }
                else
                {
                    accel = 0;
                    brake = (actSpeed - targetSpeed);
                }

                accel *= accelFactor;

                h_brake = 0f;
            }
            else
            {
                accel = 0;
                brake = 0;
                h_brake = 0;

                // The handbrake is applied only on the step where driveEnable goes from true to
                // false, because old_driveEnable is updated at the end of FixedUpdate.
                if (old_driveEnable && !driveEnable)
                {
                    h_brake = 1;
                }
            }


            // Rising edge of driveEnable; since Start sets old_driveEnable false, this also fires
            // on the first step if the car starts enabled.
            if (!old_driveEnable && driveEnable)
            {
                StartCoroutine(delayedTabEnable());
            }
        }

        IEnumerator delayedTabEnable()
        {
            yield return new WaitForSeconds(timeUntilTapEnabled);

            __tapEnabled = true;
        }

        void updateCar()
        {
            // Brake is passed negated as the third argument.
            m_Car.Move(steer, accel, -brake, h_brake);
        }

        void FixedUpdate()
        {
            // Horizontal beyond ±0.1 picks a lane directly, right for Spur2 and left for Spur1; a
            // pending click then toggles whatever that chose.
            float v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");

            if (driveEnable)
            {
                if (v > 0.1f) left = false;
                if (v < -0.1f) left = true;
                if (click)
                {
                    left = !left;
                    click = false;

                    // Plays one clip chosen at random; Random.Range with int bounds excludes len,
                    // so every index is valid.
                    if (SoundOnChangeSpur != null && SoundOnChangeSpur.Length > 0)
                    {
                        int len = SoundOnChangeSpur.Length;
                        int ind = UnityEngine.Random.Range(0, len);
                        AudioSource.PlayClipAtPoint(SoundOnChangeSpur[ind], transform.position);
                    }

                    if (c_sl != null)
                    {
                        c_sl.switchingLane();
                    }
                }
            }

            // Moves each lane target ahead along driveDirection in proportion to speed, so the car
            // aims further ahead the faster it goes.
            _spur1 = Spur1 + (steeringFactor * driveDirection * m_Car.CurrentSpeed);
            _spur2 = Spur2 + (steeringFactor * driveDirection * m_Car.CurrentSpeed);

            if (left)
            {
                selectedSpur = _spur1;

            }
            else
            {
                selectedSpur = _spur2;
            }


            setSpur();
            setSpeed();
            updateCar();

            // Must stay last so setSpeed compares this step's driveEnable with the previous one.
            old_driveEnable = driveEnable;
        }
    }
}
