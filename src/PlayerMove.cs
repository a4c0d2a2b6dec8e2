/*
 * Drives a rigidbody character from the active InControl device's left stick and three action
 * buttons. Update probes the ground, handles jump and attack presses, advances the land vertical
 * speed and turns the body, while FixedUpdate adds buoyancy in water and writes the rigidbody
 * velocity through Move. On land, vertical motion does not come from gravity: JumpSpeed keeps
 * velocityCurrent, and Move copies it into the velocity's y each physics step.
 * DetermineGroundedState writes the shared DetermineGround instance, whose currentlyCollision flag
 * gates jumping and picks the fall limit. SetState and SetSkinState make the body kinematic,
 * disable its collider and switch touch controls off, and they undo all three when called with
 * false.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using InControl;

public class PlayerMove : MonoBehaviour
{
    public Animator playerAnimator;
    private Rigidbody rig;                      // A reference to the main rigidbody
    /// <summary>
    /// Disabled together with kinematic mode in SetState and SetSkinState.
    /// </summary>
    private CapsuleCollider col;
    /// <summary>
    /// Start refills this and MeshRender from all children, replacing any Inspector assignment;
    /// SetSkinState toggles them to hide or show the character.
    /// </summary>
    public SkinnedMeshRenderer[] SkinRender;
    public MeshRenderer[] MeshRender;
    public Transform BasketBallPos;
    public Transform SoccerBallPos;
    [Header("Speed ----------")]
    public float velocity = 10;
    /// <summary>
    /// Vertical speed used on land: Jump sets it to jumpVelocity times the multiplier, JumpSpeed
    /// lowers or eases it, and Move writes it into the rigidbody's y velocity unless in water.
    /// </summary>
    public float velocityCurrent;
    public float jumpVelocity = 5;
    [SerializeField]
    private float velocityLimit = -8;
    [SerializeField]
    public float velocityLimitMax = -8;
    [SerializeField]
    public float velocityLimitMin = -.5f;
    [HideInInspector]
    public float onWallvelocity = 5;
    [HideInInspector]
    public float jumpDecrease = 2;

    /// <summary>
    /// Time.time of the last ground jump; DetermineGroundedState ignores ground hits for 0.2 s
    /// after it, so the launch frames are not read as a landing.
    /// </summary>
    private float jumpTime = 0;
    [Header("JudgeValue -----------")]
    public bool IsJump = false;
    /// <summary>
    /// Lets the JumpDown trigger fire only once per jump, when velocityCurrent first reaches zero.
    /// </summary>
    private bool IsJumpDown = false;
    public bool IsInWater = false;
    public int JumpCount = 0;
    /// <summary>
    /// Any collider's contact sets it, ground included; Move reads it only while IsJump is true.
    /// </summary>
    public bool IsForwardCollision = false;
    /// <summary>
    /// While true, Update and FixedUpdate return at once.
    /// </summary>
    public bool IsInCar = false;
    public bool IsCanControl = true;


    [Header("Water -----------")]
    public float waterLevel;                          // Water level, derived from the water game object's Y position
    public float floatHeight;                        // This value works the same as Archemedies' principle -- the higher it is, the faster the water will push the car up
    public float bounceDamp;                         // Like normal buoyancy forces, the upwards push of the water will scale based on depth. You can change this to get different effects.
    public float idleTime;
    public Vector3 buoyancyCentreOffset;             // Offset that's used to raise and lower the both of the buoyancy forces from the boat's rigidbody center of mass.

    [Header("Effect ----------")]
    public GameObject DustJump;
    public GameObject DustDoubleJump;
    [Header("Audio -----------")]
    public AudioSource AudioSet;
    public AudioClip JumpClip;
    public AudioClip AttackClip;
    /// <summary>
    /// Velocity built by Move each physics step and assigned to the rigidbody.
    /// </summary>
    public Vector3 MoveVec;
    private Vector3 actionPoint = Vector3.zero;
    private Vector3 uplift = Vector3.zero;
    private float forceFactor;
    /// <summary>
    /// Stick x value passed from Update to ApplyExtraTurnRotation.
    /// </summary>
    private float m_TurnAmount;

    /// <summary>
    /// Probe settings plus the grounded result; DetermineGroundedState writes currentlyCollision,
    /// and Jump, IsCanJump and JumpSpeed read it.
    /// </summary>
    public DetermineGround GroundedData;


    // Use this for initialization
    void Start()
    {
        // Searched only when none was assigned, so an explicit Animator is kept.
        if (playerAnimator == null)
        {
            playerAnimator = GetComponentInChildren<Animator>();
        }
		// Later methods dereference rig and col directly, so the object needs both components.
		rig = GetComponent<Rigidbody> ();
        col = GetComponent<CapsuleCollider>();
        MeshRender = GetComponentsInChildren<MeshRenderer>();
        SkinRender = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

	void FixedUpdate()
	{
        if (IsInCar)
        {
            return;
        }
        float h = 0;
        float v = 0;
        // The stick is read every step, but its values are used only while
        // TouchManager.ControlsEnabled is true; otherwise Move gets zero input and only vertical
        // speed is applied.
        var leftStick = InputManager.ActiveDevice.LeftStick;
        if (TouchManager.ControlsEnabled)
        {
            h = leftStick.X;
            v = leftStick.Y;
        }
        else
        {
            h = 0;
            v = 0;
        }
        if (IsInWater)
        {
            // Buoyancy acts at a point offset from the object's position and rotated with it.
            actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
            // forceFactor is 1 at the surface and changes by 1 per floatHeight of depth; e.g.
            // floatHeight 2 with the point 1 below the surface gives 1 - (-1 / 2) = 1.5, while 2
            // above gives 0 and no force.
            forceFactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

            if (forceFactor > 0)
            {
                // The push opposes gravity, scaled by depth and reduced as upward speed grows;
                // e.g. gravity -9.81, forceFactor 1.5, vy 2 and bounceDamp 0.1 give 9.81 × (1.5 -
                // 0.2) ≈ 12.75 upward.
                uplift = -Physics.gravity * (forceFactor - rig.velocity.y * bounceDamp);
                rig.AddForceAtPosition(uplift, actionPoint);
            }
        }


        // In water Move keeps rig.velocity.y, so the force added above is what changes vertical
        // speed; on land velocityCurrent replaces it.
        Move (h, v);
	}

    void Update()
    {
        if (IsInCar)
        {
            return;
        }
        // Grounding is probed before the button checks, so Jump sees this frame's contact state.
        DetermineGroundedState();
        var leftStick = InputManager.ActiveDevice.LeftStick;
        float h = leftStick.X;
        float v = leftStick.Y; 
        // Action2 is checked only when Action1 was not pressed this frame, while Action3 is
        // checked on its own.
        if (InputManager.ActiveDevice.Action1.WasPressed)
        {
            Jump(1);
        
        }
        else if(InputManager.ActiveDevice.Action2.WasPressed)
        {
            Attack(1);
        }
        if(InputManager.ActiveDevice.Action3.WasPressed)
        {
            Attack(2);
        }
        // In water vertical speed comes from physics, so velocityCurrent stays frozen until the
        // character leaves the water.
        if (!IsInWater)
        {
            JumpSpeed();
        }

        // Turning is applied here each frame; forward motion comes from Move in FixedUpdate.
        if (h != 0 || v != 0)
        {
			
            m_TurnAmount = h;
            ApplyExtraTurnRotation();
        }
    }
    void SetMoveAni(float Speed)
    {
        // MoveSpeed is zero while IsJump is set or a layer 0 state tagged Jump plays, so the run
        // blend rests in the air.
        if (IsJump || playerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
        {
            playerAnimator.SetFloat("MoveSpeed", 0);
        }
        else
        {
            playerAnimator.SetFloat("MoveSpeed", Speed);
        }


    }
    void Move(float h, float v)
    {
        if (h != 0 || v != 0)
        {
            // When forward input is within ±0.02, the absolute sideways value drives the
            // animation, so turning in place still animates; e.g. h = -0.6, v = 0 gives MoveSpeed
            // 0.6. Otherwise the signed v is used, negative when backing up.
            if (v <= 0.02f && v >= -0.02f)
            {
                if(h < 0)
                {
                    SetMoveAni(-h);
                }
                else
                {
                    SetMoveAni(h);
                }
            }
            else
            {
                SetMoveAni(v);
            }
            // Horizontal motion runs only along transform.forward; h only turns the body in
            // Update.
            if (IsJump && IsForwardCollision)
            {
                MoveVec = Vector3.zero;
            }
            else
            {
                // Swimming uses a fifth of land speed; e.g. velocity 10 at full stick gives 10 on
                // land and 2 in water.
                if (IsInWater)
                    MoveVec = transform.forward * v * velocity * 0.2f;
                else
                    MoveVec = transform.forward * v * velocity;
            }
            // y comes from physics in water and from velocityCurrent on land, overriding what
            // gravity did on land.
            if (IsInWater)
            {
            	MoveVec.y = rig.velocity.y;
            }
            else
            {
                MoveVec.y = velocityCurrent;
            }
			rig.velocity = MoveVec;
		}
		else {
			// With no input the horizontal velocity drops to zero at once, with no slide.
			MoveVec.Set (0, velocityCurrent, 0);
            if (IsInWater)
            {
                MoveVec.y = rig.velocity.y;
            }
			rig.velocity = MoveVec;
            SetMoveAni(0);
		}
		playerAnimator.SetBool ("InWater", IsInWater);
	}
	
    /// <summary>
    /// Applies the extra turn rotation.通过控制摇杆旋转方向
    /// </summary>
    void ApplyExtraTurnRotation()
    {

        // Lerp clamps t to 1, so the factor is always 100. Called from Update, so a full stick
        // (h = 1) turns 100 degrees a second at any frame rate.
        transform.Rotate(0, m_TurnAmount * Mathf.Lerp(50, 100, 5) * Time.deltaTime, 0);
    }

    /// <summary>
    /// Same test as Jump's ground branch, without its water branch.
    /// </summary>
    public bool IsCanJump()
    {
        if (GroundedData.currentlyCollision && !IsJump)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 跳跃时垂直速度的变化
    /// </summary>
    void JumpSpeed()
    {
        // The fall limit follows the contact state from this frame's probe.
        if (GroundedData.currentlyCollision)
        {
            velocityLimit = velocityLimitMin;
        }
        else
        {
            velocityLimit = velocityLimitMax;
        }
        // While jumping and above the limit, speed drops linearly; e.g. jumpVelocity 5 and
        // jumpDecrease 3 take 15 per second, so a jump from 5 peaks after about a third of a
        // second and keeps falling to the limit.
        if (velocityCurrent > velocityLimit && IsJump)
        {
            velocityCurrent -= Time.deltaTime * jumpVelocity * jumpDecrease;
        }
        else if (GroundedData.currentlyCollision)
        {
            velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 5);
        }
        else
        {
            velocityCurrent = Mathf.Lerp(velocityCurrent, velocityLimit, Time.deltaTime * 2);
        }
        // Fires once at the apex, when rising speed first reaches zero.
        if (IsJump && !IsJumpDown && velocityCurrent <= 0)
        {
            IsJumpDown = true;
            playerAnimator.SetTrigger("JumpDown");
        }
    }
	
    /// <summary>
    /// 跳起时设定速度的方法 speedValue为速度的倍数
    /// </summary>
    /// <param name="speedValue">Speed value.</param>
    public void Jump(float speedValue)
    {
        // The ground branch is tested first, so a grounded character in water gets the
        // velocityCurrent jump, not the impulse.
        if(!IsJump && GroundedData.currentlyCollision)
		{
			IsJump = true;
            IsJumpDown = false;
            velocityCurrent = jumpVelocity * speedValue;
            jumpDecrease = 3;
            AudioSet.PlayOneShot(JumpClip);
            playerAnimator.SetTrigger("Jump");
            jumpTime = Time.time;
        }
        else if (IsInWater)
        {
            IsJump = true;
            IsJumpDown = false;
            rig.AddForce(Vector3.up * 50, ForceMode.Impulse);
            AudioSet.PlayOneShot(JumpClip);
            playerAnimator.SetTrigger("Jump");		
        }

    }
    void Attack(int type)
    {
        // Ignored while layer 0 is in, or moving into, a state tagged Attack, so presses during an
        // attack do not queue.
        if(playerAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || playerAnimator.GetNextAnimatorStateInfo(0).IsTag("Attack"))
        {
            return;
        }
        // type 1 fires Attack and any other value fires AttackDown, both with the same clip.
        if (type == 1)
        {
            AudioSet.PlayOneShot(AttackClip);
            playerAnimator.SetTrigger("Attack");
        }
        else
        {
            AudioSet.PlayOneShot(AttackClip);
            playerAnimator.SetTrigger("AttackDown");
        }

    }

    void DetermineGroundedState()
    {       
        RaycastHit hit;
        // Centre of the probe grid, pushed forward along the facing by CenterOffset.
        Vector3 tr = transform.position + transform.forward * GroundedData.CenterOffset;
        // Both offsets are rebuilt on every call: each line starts maxGroundedHeight along the
        // body's up axis and ends maxGroundedDistance straight down in world space.
        GroundedData.maxGroundedHeight2 = transform.up * GroundedData.maxGroundedHeight;
        // The lines form a 5 by 3 grid at forward offsets -2, -1, 0, 1, 2 times maxGroundedRadius
        // and sideways offsets -2, 0, 2 times maxGroundedRadius2; with the 0.2 defaults that spans
        // 0.8 each way, and the || chain stops at the first line that hits.
        GroundedData.maxGroundedDistanceDown = Vector3.down * GroundedData.maxGroundedDistance;
        //The following Linecasts get a total of 15 Line scans above the Position of the
        //Character as you can see in this picture ( https://docs.unity3d.com/uploads/Main/RaycastTheory.png ) 
		if (Physics.Linecast(tr+transform.forward*(GroundedData.maxGroundedRadius*2)+transform.right*(GroundedData.maxGroundedRadius2*2) + GroundedData.maxGroundedHeight2, tr+transform.forward*(GroundedData.maxGroundedRadius*2)+transform.right*(GroundedData.maxGroundedRadius2*2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr + transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr + transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(tr+transform.right*(GroundedData.maxGroundedRadius2*2) + GroundedData.maxGroundedHeight2, tr+transform.right*(GroundedData.maxGroundedRadius2*2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr - transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr - transform.forward * GroundedData.maxGroundedRadius + transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr - transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr - transform.forward * (GroundedData.maxGroundedRadius * 2) + transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(tr + transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedHeight2, tr + transform.forward * (GroundedData.maxGroundedRadius * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr + transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedHeight2, tr + transform.forward * GroundedData.maxGroundedRadius +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(tr + GroundedData.maxGroundedHeight2, tr +
                        GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr - transform.forward * GroundedData.maxGroundedRadius + GroundedData.maxGroundedHeight2, tr - transform.forward * GroundedData.maxGroundedRadius +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr - transform.forward * (GroundedData.maxGroundedRadius * 2) + GroundedData.maxGroundedHeight2, tr - transform.forward * (GroundedData.maxGroundedRadius * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast (tr + transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr + transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) +
                            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr + transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr + transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(tr - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr - transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
                        Physics.Linecast(tr - transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr - transform.forward * GroundedData.maxGroundedRadius - transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers) ||
            Physics.Linecast(tr - transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) + GroundedData.maxGroundedHeight2, tr - transform.forward * (GroundedData.maxGroundedRadius * 2) - transform.right * (GroundedData.maxGroundedRadius2 * 2) +
            GroundedData.maxGroundedDistanceDown, out hit, GroundedData.CollisionLayers))
        {
            //This should only be called if there is a potential collision
            //it checks if you are falling or jumping
            //If you are in the middle of playing a jump or land animation
            //it will prevent you from playing that animation again
            if (!IsJump || (IsJump && (Time.time - jumpTime >= 0.2f)))
            {
                //Set State to not Jumping/Falling
                if (IsJump)
                {
                    if (!playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Land"))
                    {
                        if (!playerAnimator.GetNextAnimatorStateInfo(0).IsName("Land"))
                        {
                            playerAnimator.SetTrigger("Land");
                        }
                    }
                }
                IsJump = false;
                // Within 0.2 s of a ground jump a hit runs neither branch, so currentlyCollision
                // keeps its earlier value and only a miss clears it.
                GroundedData.currentlyCollision = true;
                playerAnimator.SetBool("Grounded", true);
            }
        }
        else
        {  //if there is no Collision it will set the State to false     
            // One frame with no line hitting clears contact, which also switches JumpSpeed to the
            // airborne limit.
            GroundedData.currentlyCollision = false;
            playerAnimator.SetBool("Grounded", false);
        }
    }
    void OnCollisionStay(Collision collision)
    {
        IsForwardCollision = true;
    }
    void OnCollisionExit(Collision collision)
    {
        // Cleared when any one contact ends, even if others remain.
        IsForwardCollision = false;
    }
    void OnTriggerEnter(Collider other)
    {
        // The lake: swimming starts, with the water level at the water object's height.
        if (other.CompareTag("Water"))
        {
            IsInWater = true;
            waterLevel = other.transform.position.y;
        }
    }
    void OnTriggerExit(Collider other)
    {
        // waterLevel keeps its last value after leaving.
        if (other.CompareTag("Water"))
            IsInWater = false;
    }
    /// <summary>
    /// true freezes physics, removes the collider and disables touch input; false restores all
    /// three.
    /// </summary>
    public void SetState(bool isInCar)
    {
        if (isInCar)
        {
            IsInCar = true;
            rig.isKinematic = true;
            col.enabled = false;
            // This static flag is the one FixedUpdate checks before using the stick.
            TouchManager.ControlsEnabled = false;
        }
        else
        {
            IsInCar = false;
            rig.isKinematic = false;
            col.enabled = true;
            TouchManager.ControlsEnabled = true;
        }
    }

    /// <summary>
    /// Hides the character for true and shows it for false, with the same physics and touch changes
    /// as SetState plus IsCanControl; IsInCar is untouched, so Update and FixedUpdate keep running.
    /// </summary>
    public void SetSkinState(bool state)
    {
        if (state)
        {
            rig.isKinematic = true;
            col.enabled = false;
            IsCanControl = false;
            for (int i = 0; i < MeshRender.Length; i++)
            {
                // Mesh renderers on inactive objects are skipped both ways, so their enabled flag
                // is left as it was.
                if(MeshRender[i].gameObject.activeSelf)
                    MeshRender[i].enabled = false;
            }
            for (int i = 0; i < SkinRender.Length; i++)
            {
                // Skinned renderers are toggled whether or not their objects are active.
                SkinRender[i].enabled = false;
            }
            TouchManager.ControlsEnabled = false;
        }
        else
        {
            rig.isKinematic = false;
            col.enabled = true;
            IsCanControl = true;
            for (int i = 0; i < MeshRender.Length; i++)
            {
                if (MeshRender[i].gameObject.activeSelf)
                    MeshRender[i].enabled = true;
            }
            for (int i = 0; i < SkinRender.Length; i++)
            {
                SkinRender[i].enabled = true;
            }
            TouchManager.ControlsEnabled = true;
        }
    }

}
/// <summary>
/// Serializable so its settings show inside PlayerMove in the Inspector.
/// </summary>
[System.Serializable]
public class DetermineGround
{
    public LayerMask CollisionLayers = -277;//Layers of Theses Objects can be ground objects this is important to set this
    /// <summary>
    /// Its starting value lasts only until the first probe outside a jump window.
    /// </summary>
    public bool currentlyCollision = true;
    public float maxGroundedRadius = 0.2f;//These values decide the size and distance of the linecasts that will be made from the Character
    /// <summary>
    /// Sideways spacing of the probe grid, separate from the forward spacing set by
    /// maxGroundedRadius.
    /// </summary>
    public float maxGroundedRadius2 = 0.2f;
    public float maxGroundedHeight = 0.2f;
    public float maxGroundedDistance = 0.2f;
    /// <summary>
    /// Forward shift of the grid centre.
    /// </summary>
    public float CenterOffset = 0.08f;
    [HideInInspector]
    public Vector3 maxGroundedHeight2; //Those values are only calculated so we don't need to calculte it every frame
    [HideInInspector]
    public Vector3 maxGroundedDistanceDown;
}
