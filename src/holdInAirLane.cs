/*
 * Checks the object's height on every physics step to switch between grounded and airborne. In the
 * air it freezes the sideways axis and applies a set tilt, which shrinks as the object falls.
 * Above maxHeight it pushes vertical speed down and holds forward speed at the value captured at
 * take-off. On the step it leaves the ground, it starts the jump boost, adds fuel, saves
 * cGC.oldMidSpeed, and notifies cT. The grounded flag is copied to cC on every step.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class holdInAirLane : MonoBehaviour
{
    private Rigidbody m_rigid;
    private PowerUpBoost boost;
    public Vector3 inAirRotation;
    private Vector3 __actualRotation;

    private Vector3 oldPosition;
    public bool falling;
    private fuelManager fM;
    public float __JumpXvelocity;

    public carGameController cGC;
    public CarController cC;

    public ChallengeTimer cT;

    public bool grounded = true;
    private bool old_grounded = true;
    public float boostTimeInAir = 15;
    public float maxHeight = 10;
    public float heightActivation = 1f;
    public float heightDeactivation = 0.3f;
    public float dynamicRotationHeight = 1.75f;
    public float fuelOnJump = 0.25f;

    public bool inZDirection = true;
    
    private void Start()
    {
        m_rigid = GetComponent<Rigidbody>();
        boost = GetComponent<PowerUpBoost>();
        fM = GetComponent<fuelManager>();

        __actualRotation = inAirRotation;
    }

    private void FixedUpdate()
    {
     
        // Heights between heightDeactivation and heightActivation keep the previous state; with
        // the defaults of 0.3 and 1, a height of 0.6 changes nothing.
        if (transform.position.y < heightDeactivation)
        {
            grounded = true;
            m_rigid.constraints = RigidbodyConstraints.None;
        }
        if (transform.position.y > heightActivation)
        {
            grounded = false;
            if (!inZDirection)
            {
                m_rigid.constraints = RigidbodyConstraints.FreezePositionZ;
            }
            else
            {
                m_rigid.constraints = RigidbodyConstraints.FreezePositionX;
            }

            

            // falling and __actualRotation here were set on the previous step, because they are
            // updated further down.
            if (falling)
            {
                transform.rotation = Quaternion.Euler(__actualRotation);
            }
            else
            {
                transform.rotation = Quaternion.Euler(inAirRotation);
            }
        }
        
        // Compares the height with the previous step's position; on the first step oldPosition is
        // still zero.
        if (oldPosition.y > transform.position.y)
        {
            falling = true;
            float xRot = transform.position.y;

            // Maps the height to a value from 0 to 1 between dynamicRotationHeight and twice that
            // height. With the default 1.75, y = 2.625 gives 0.5, which is half of inAirRotation.
            if (transform.position.y < dynamicRotationHeight)
            {
                xRot = 0;
            }
            else if (transform.position.y > 2 * dynamicRotationHeight)
            {
                xRot = 1;
            }
            else
            {
                xRot = (transform.position.y - dynamicRotationHeight) / dynamicRotationHeight;
            }

            __actualRotation = inAirRotation * xRot;

        }
        else
        {
            falling = false;
        }

        if(transform.position.y > maxHeight)
        {
            Vector3 vel = m_rigid.velocity;
               // Takes 0.1 off the vertical speed on each step spent above maxHeight.
               vel.y -= 0.1f;

           if (!inZDirection)
           {
               vel.x = __JumpXvelocity;
           }
           else
           {
               vel.z = __JumpXvelocity;
           }
            
            
            m_rigid.velocity = vel;
        }

        

        // True only on the step where the object goes from grounded to airborne, so each jump
        // gives a boost and fuel once.
        if (!grounded && old_grounded)
        {
            boost.jumpBoost(boostTimeInAir);
            fM.addFuel(fuelOnJump);
            __JumpXvelocity = cGC.oldMidSpeed;

            if (cT != null)
            {
                cT.gameObject.SendMessage("jumped");
            }
        }

        old_grounded = grounded;
        cC.grounded = grounded;
        
        oldPosition = transform.position;
    }
    
    
}
