/*
 * Positions a moving car along one axis, x or z as set by inZDirection, using a predicted meeting
 * point with the player's car. From the gap to the player and both speeds, it works out where the
 * two would meet at constant speed. It then shifts itself by the offset between its spawn
 * coordinate and that point. The full shift happens once per spawn, one frame after Start or
 * OnSpawn; Obstacle-tagged cars may then be nudged every physics step, within maxAutoCorrection.
 * The debug branch only redraws the prediction from the rigidbody's actual velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Vehicles.Car {
    public class CollisionKi : MonoBehaviour {
        CarController p_Car;
        carGameController cGC;
        GameObject p_obj;

        /// <summary>
        /// distance, my_speed, p_speed, d_speed and collision are scratch values shared by every
        /// calculation below; each pass overwrites them.
        /// </summary>
        float distance = 0;
        public float my_speed;
        public float p_speed;
        float d_speed;
        float collision;

        moveScriptXYZ my_move;

        bool useAvoidance;
        GameObject spawned;

        /// <summary>
        /// True once the one-time placement has run for the current spawn.
        /// </summary>
        bool first = false;

        float targetspeed;
        float targetDistance;

        public Vector3 spawnPosition;

        /// <summary>
        /// Despite the name, this holds the whole target position; only the active axis is
        /// computed.
        /// </summary>
        Vector3 targetXcollision;

        public bool autoHomogenize = true;

        public bool smoothRecalculation = true;
        /// <summary>
        /// Largest shift per FixedUpdate in smooth mode, in world units.
        /// </summary>
        public float maxAutoCorrection = 0.25f;

        public bool debugLines;

        /// <summary>
        /// Read only by the smooth pass: when true, it uses cGC.oldMidSpeed instead of the car's
        /// current axis speed.
        /// </summary>
        public bool useMeanSpeedValues = true;

        //whether the car controller scripts should check in Z or X axis
        public bool inZDirection = true;

        bool started;

        Rigidbody m_Rigidbody;
        float speedFactor = 1.0f;
        // Use this for initialization
        void Start() {
            // Requires a Player-tagged object that carries both CarController and
            // carGameController.
            p_obj = GameObject.FindGameObjectWithTag("Player");
            p_Car = p_obj.GetComponent<CarController>();
            cGC = p_obj.GetComponent<carGameController>();
            distance = 0;
            my_move = this.gameObject.GetComponent<moveScriptXYZ>();
            spawnPosition = this.transform.position;
            speedFactor = p_Car.getSpeedFactor();

            m_Rigidbody = this.GetComponent<Rigidbody>();

            //super hacky, but the easiest way to say
            //t multiplication factor is in effect
            StartCoroutine(shortDelay());
        }

        IEnumerator shortDelay()
        {
            // A zero wait still resumes no earlier than the next frame, so started turns true
            // after this object's first frame.
            yield return new WaitForSeconds(0);
            started = true;
        }

        /// <summary>
        /// Re-records the spawn point, so the next placement starts from the new location.
        /// </summary>
        protected virtual void OnSpawn() {
            first = false;
            distance = 0;
            spawnPosition = this.transform.position;
            StartCoroutine(shortDelay());
        }

        /// <summary>
        /// Clearing started keeps placement from running until the next spawn's delay completes.
        /// </summary>
        protected virtual void OnDespawn() {
            first = false;
            started = false;
            // Clearing first allows one fresh placement after the next spawn, from its new position.
            this.transform.position = Vector3.zero;
        }

        /// <summary>
        /// Runs every physics step for Obstacle-tagged cars. Unlike the one-time placement, it
        /// limits each move to maxAutoCorrection and pins the other two coordinates to their spawn
        /// values.
        /// </summary>
        void doSmoothRecalculation() {

            if (inZDirection == false) {
                distance = p_obj.transform.position.x - this.transform.position.x;

                my_speed = my_move.speed.x * my_move.direction.x;

                if (useMeanSpeedValues == true)
                {
                    p_speed = cGC.oldMidSpeed;
                } 
                else
                {
                    p_speed = p_Car.worldUnitSpeedX;
                }

                

                // Player speeds under 0.1, including reverse, are treated as 1.
                if (p_speed < 0.1f) {
                    p_speed = 1;
                }

                d_speed = my_speed - p_speed;

                // Solving self + my_speed*t = player + p_speed*t gives t = distance / d_speed;
                // collision is where the player is at that time.
                collision = p_obj.transform.position.x + ((distance / d_speed) * p_speed);


                targetXcollision = this.transform.position;
                targetXcollision.x = spawnPosition.x - (collision - this.transform.position.x);

                // Example with maxAutoCorrection 0.25: a target 50 units ahead becomes a move of
                // just 0.25, so a large correction is spread over many steps.
                if (targetXcollision.x > this.transform.position.x + maxAutoCorrection) {
                    targetXcollision.x = this.transform.position.x + maxAutoCorrection;
                } else if (targetXcollision.x < this.transform.position.x - maxAutoCorrection) {
                    targetXcollision.x = this.transform.position.x - maxAutoCorrection;
                }

                targetXcollision.y = spawnPosition.y;
                targetXcollision.z = spawnPosition.z;

                this.transform.position = targetXcollision;
            } else {
                distance = p_obj.transform.position.z - this.transform.position.z;

                my_speed = my_move.speed.z * my_move.direction.z;

                if (useMeanSpeedValues == true)
                {
                    p_speed = cGC.oldMidSpeed;
                } 
                else
                {
                    p_speed = p_Car.worldUnitSpeedZ;
                }

                if (p_speed < 0.1f) {
                    p_speed = 1;
                }

                d_speed = my_speed - p_speed;

                collision = p_obj.transform.position.z + ((distance / d_speed) * p_speed);

                // Same steps as the x branch, but on z, with x and y held at their spawn values.
                targetXcollision = this.transform.position;
                targetXcollision.z = spawnPosition.z - (collision - this.transform.position.z);

                if (targetXcollision.z > this.transform.position.z + maxAutoCorrection) {
                    targetXcollision.z = this.transform.position.z + maxAutoCorrection;
                } else if (targetXcollision.z < this.transform.position.z - maxAutoCorrection) {
                    targetXcollision.z = this.transform.position.z - maxAutoCorrection;
                }

                targetXcollision.y = spawnPosition.y;
                targetXcollision.x = spawnPosition.x;

                this.transform.position = targetXcollision;
            }
        }

        void FixedUpdate() {
            if (inZDirection == false) {

                // One-time placement. Example: the player is at x 0 with speed 10 and the car
                // spawned at x 100 moving at -10. Then distance is -100, d_speed is -20 and t is
                // 5, so collision is 50. The car moves to 100 - (50 - 100) = 150.
                if (autoHomogenize == true && started == true && first == false) {

                    distance = p_obj.transform.position.x - this.transform.position.x;

                    my_speed = my_move.speed.x * my_move.direction.x;

                    p_speed = p_Car.worldUnitSpeedX;

                    if (p_speed < 0.1f) {
                        p_speed = 1;
                    }

                    d_speed = my_speed - p_speed;

                    collision = p_obj.transform.position.x + ((distance / d_speed) * p_speed);

                    Debug.DrawLine(this.transform.position, new Vector3(collision, 0, -5.5f), Color.red);

                    targetXcollision = this.transform.position;
                    targetXcollision.x = spawnPosition.x - (collision - this.transform.position.x);
                    this.transform.position = targetXcollision;

                    first = true;
                }

                // Also requires autoHomogenize, so switching that off disables both passes.
                if (smoothRecalculation == true && autoHomogenize == true && this.gameObject.tag == "Obstacle") {
                    doSmoothRecalculation();
                }

                // Visual only: recomputes with the rigidbody speed and the player's total speed
                // and draws lines without moving the car, but it does overwrite the shared scratch
                // fields.
                if (debugLines == true) {

                    distance = p_obj.transform.position.x - this.transform.position.x;

                    my_speed = m_Rigidbody.velocity.magnitude * my_move.direction.x;
                    p_speed = p_Car.worldUnitSpeed;

                    if (p_speed < 0.1f) {
                        p_speed = 1;
                    }

                    d_speed = my_speed - p_speed;

                    collision = p_obj.transform.position.x + ((distance / d_speed) * p_speed);

                    Debug.DrawLine(this.transform.position, new Vector3(collision, 0, -5.5f), Color.red);

                    Debug.DrawLine(spawnPosition, new Vector3(collision, spawnPosition.y, -5.5f), Color.red);
                }
            } else {
                if (autoHomogenize == true && started == true && first == false) {
                    distance = p_obj.transform.position.z - this.transform.position.z;

                    my_speed = my_move.speed.z * my_move.direction.z;

                    p_speed = p_Car.worldUnitSpeedZ;

                    if (p_speed < 0.1f) {
                        p_speed = 1;
                    }

                    d_speed = my_speed - p_speed;

                    collision = p_obj.transform.position.z + ((distance / d_speed) * p_speed);

                    Debug.DrawLine(this.transform.position, new Vector3(5.5f, 0, (collision)), Color.red);

                    targetXcollision = this.transform.position;
                    targetXcollision.z = spawnPosition.z - (collision - this.transform.position.z);
                    this.transform.position = targetXcollision;

                    first = true;
                }

                if (smoothRecalculation == true && autoHomogenize == true && this.gameObject.tag == "Obstacle") {
                    doSmoothRecalculation();
                }

                if (debugLines == true) {

                    distance = p_obj.transform.position.z - this.transform.position.z;

                    my_speed = m_Rigidbody.velocity.magnitude * my_move.direction.z;
                    p_speed = p_Car.worldUnitSpeed;

                    if (p_speed < 0.1f) {
                        p_speed = 1;
                    }

                    d_speed = my_speed - p_speed;

                    collision = p_obj.transform.position.z + ((distance / d_speed) * p_speed);

                    Debug.DrawLine(this.transform.position, new Vector3(5.5f, 0, collision), Color.red);

                    Debug.DrawLine(spawnPosition, new Vector3(5.5f, spawnPosition.y, collision), Color.red);
                }
            }
        }

        void OnDrawGizmos() {
            // Marks the recorded spawn position in the Scene view.
            Gizmos.DrawSphere(spawnPosition, 1f);
        }

        // Update is called once per frame
        void Update() {
        }
    }
}
