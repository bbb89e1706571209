/*
 * Moves the player with a CharacterController from Move and Sprint input. Each Update reads input
 * once into a MovementState, then sets horizontal velocity, turns the body model, applies gravity
 * and updates stamina, in that order, and finally calls Move once with the combined velocity.
 * Sprinting drains runEnergy; reaching zero starts an exhausted state that blocks running until
 * energy has fully refilled.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    public bool allowMovement;

    [Header("Movement Settings")]
    [Tooltip("Normal walking speed")]
    public float moveSpeed = 5;

    [Tooltip("Speed while running/sprinting")]
    public float runSpeed = 10;

    [Tooltip("How quickly the player accelerates to their target speed")]
    public float accelerationMult = 6;

    [Header("Rotation Settings")]
    public bool rotateToDirection = true;
    public float rotationSpeed = 10;
    public float wobblesPerSecond = 0.6f; // Waddle forth
    public float wobbleAmount = 20; // When going forth

    [Header("UI")]
    public Slider staminaSlider;
    public Image staminaSliderFillImage; // Gimme color

    [Header("Stamina Settings")]
    [Tooltip("Ratio of energy consumed per second while running")]
    public float runEnergyConsumptionRate = 0.3f;

    [Tooltip("Ratio of energy recovered per second while not running")]
    public float runEnergyRecoveryRate = 0.2f;

    [Header("Gravity Settings")]
    [Tooltip("If true, gravity will accelerate naturally over time. If false, a constant gravity value will be applied.")]
    public bool naturalGravityAcceleration = true;

    [Tooltip("Gravity force applied to the player")]
    public float gravity = -30;

    [Header("References")]
    public GameObject bodyObject;

    private InputSystem_Actions playerInput;
    private CharacterController controller;

    private double phase = 0;
    private Vector3 velocity = Vector3.zero;

    private float runEnergy = 1; // 0 to 1
    private bool isExhausted = false;

    void OnEnable()
    {
        allowMovement = true;

        playerInput = new InputSystem_Actions();

        playerInput.Enable();
        playerInput.Player.Enable();

        controller = GetComponent<CharacterController>();
    }

    private void OnDisable()
    {
        playerInput.Player.Disable();
        playerInput.Disable();
    }

    void Update()
    {
        if (!allowMovement)
        {
            return;
        }

        phase += Time.deltaTime;

        MovementState movementState = GetMovementState();

        HandleMovement(movementState);
        HandleRotation(movementState);
        HandleGravity(movementState);
        HandleStamina(movementState);

        // Velocity is stored per second and carried across frames, and it is scaled only here, so
        // acceleration and gravity build on the previous frame's value.
        controller.Move(velocity * Time.deltaTime);
    }

    private MovementState GetMovementState()
    {
        MovementState movementState = new MovementState();

        InputSystem_Actions.PlayerActions playerActions = playerInput.Player;

        Vector2 moveInput = playerActions.Move.ReadValue<Vector2>();
        bool sprintInput = playerActions.Sprint.IsPressed();

        const float moveDeadzone = 0.08f;
        const float runDeadzone = 0.8f;

        movementState.moveInput = moveInput;
        movementState.isGrounded = controller.isGrounded;
        // Below 0.08 the stick counts as idle and its input is zeroed, so velocity eases to a
        // stop. Running also needs the stick pushed past 0.8, sprint held, no exhaustion and
        // energy above zero.
        movementState.isMoving = moveInput.magnitude > moveDeadzone;
        movementState.isRunning = sprintInput && moveInput.magnitude > runDeadzone && !isExhausted && runEnergy > 0;

        if (!movementState.isMoving)
        {
            movementState.moveInput = Vector2.zero;
        }

        return movementState;
    }

    private void HandleMovement(MovementState movementState)
    {
        Vector2 moveInput = movementState.moveInput;

        float moveSpeedActual = movementState.isRunning ? this.runSpeed : this.moveSpeed;

        Vector3 localMoveVelocity = transform.right * moveInput.x + transform.forward * moveInput.y;
        // Normalizing means any input past the deadzone asks for full walk or run speed; the stick
        // only chooses the direction.
        Vector3 intendedVelocity = localMoveVelocity.normalized * moveSpeedActual;

        // Squaring the multiplier gives the rate: 6 becomes 36 units per second squared, so
        // walking speed 5 is reached from rest in about 0.14 s. X and Z change independently.
        float acceleration = this.accelerationMult * this.accelerationMult * Time.deltaTime;

        velocity.x = Mathf.MoveTowards(velocity.x, intendedVelocity.x, acceleration);
        velocity.z = Mathf.MoveTowards(velocity.z, intendedVelocity.z, acceleration);
    }


    private void HandleRotation(MovementState movementState)
    {
        Quaternion rotationTo = Quaternion.identity;

        if (rotateToDirection && movementState.isMoving)
        {
            Vector3 rotatingVelocity = new Vector3(velocity.x, 0.0f, velocity.z);
            // The body faces along the negated horizontal velocity. When the player is idle or
            // this rotation is off, the target stays the identity rotation and the body eases back
            // to it.
            rotationTo = Quaternion.LookRotation(-rotatingVelocity.normalized);

            // Running scales the waddle by runSpeed over moveSpeed: 10 / 5 doubles the default 20
            // degree swing to 40, and at 0.6 swings per second one swing takes about 1.67 s.
            float additionalWaddle = movementState.isRunning ? runSpeed / moveSpeed : 1.0f;

            rotationTo *= Quaternion.Euler(0.0f, Mathf.Sin((float)(phase * wobblesPerSecond * 2 * Mathf.PI)) * wobbleAmount * additionalWaddle, 0.0f);
        }

        // rotationSpeed counts turns per second: 10 allows 3600 degrees per second, so the body
        // turns almost at once.
        bodyObject.transform.rotation = Quaternion.RotateTowards(bodyObject.transform.rotation, rotationTo, rotationSpeed * 360.0f * Time.deltaTime);
    }

    private void HandleStamina(MovementState movementState)
    {

        Vector2 moveInput = movementState.moveInput;

        bool sprintInput = movementState.isRunning;


        // Energy refills while exhausted or not running; at 0.2 per second, going from empty to
        // full takes 5 s.
        if (isExhausted || !sprintInput)
        {
            runEnergy += runEnergyRecoveryRate * Time.deltaTime;
        }
         
        // Yellow marks exhaustion until the bar is full again. Draining at 0.3 per second times
        // the stick magnitude empties a full bar in about 3.3 s at full tilt.
        if (isExhausted)
        {
            staminaSliderFillImage.color = Color.yellow;
        }
        else if (sprintInput)
        {
            // Slower in consumption while standing still
            runEnergy -= runEnergyConsumptionRate * moveInput.magnitude * Time.deltaTime;

            staminaSliderFillImage.color = Color.green;
        }

        // Reaching full clears exhaustion and clamps the overshoot from the last recovery step;
        // hitting zero sets exhaustion, which stops isRunning in the next GetMovementState.
        if (runEnergy >= 1.0f) // Reset exhaust 
        {
            isExhausted = false;
            runEnergy = 1.0f;
            staminaSliderFillImage.color = Color.green;
        }
        else if (runEnergy <= 0.0f && !isExhausted) // Should cap energy and go into exhaustion
        {
            isExhausted = true;
            runEnergy = 0.0f;
        }

        staminaSlider.value = runEnergy;
    }

    private void HandleGravity(MovementState movementState)
    {
        bool isGrounded = movementState.isGrounded;

        if (!isGrounded && naturalGravityAcceleration)
        {
            // Natural mode adds gravity every second so the fall speed grows; constant mode below
            // pins vertical velocity to the gravity value itself.
            velocity.y += gravity * Time.deltaTime;
        }
        else if (!isGrounded && !naturalGravityAcceleration)
        {
            velocity.y = gravity;
        }
        else if (isGrounded && velocity.y < 0)
        {
            // A small downward value while grounded keeps the controller pressed onto the ground
            // so isGrounded keeps reporting true; an upward velocity on the ground is left
            // unchanged.
            velocity.y = -2f;
        }
    }

    /// <summary>
    /// A snapshot taken once per frame, so every handler works from the same input read and
    /// grounded state.
    /// </summary>
    private struct MovementState
    {
        public Vector2 moveInput;
        public bool isGrounded;
        public bool isMoving;
        public bool isRunning;
    }

}
