using System.Collections;

using UnityEngine;

public class PlayerMovement : Pausable
{
    #region Miscellaneous
    public static bool draw = true; //Turns on and off GUI layout visibility. (camera clipping issues, etc.)
    #endregion

    #region Configuration
    public State state; //Current state of the character.
    public bool lockControls; //Meant to disable controls when in dialogues from level-end triggers, etc.
    public Facing facing; //Direction which the character is facing.
    private Facing prevFacing; //The direction which the character faced before interacting with a climbable object.

    private MovementOverride movementOverride; //The type of physics override that is being currently applied by external sources (springs, taking damage, etc.)
    private Vector3 movementOverrideValues; //The values to be passed to explicit physics engine overrides.

    public float speed; //Horizontal movement speed. If modified to zero, locks all horizontal movement. A negative value inverts the controls (left becomes right).
    public float maxSpeed; //Maximum horizontal movement speed. (That the player can reach without external boosts.)
    public float jumpPower; //Vertical movement speed (upwards). If modified to zero, locks all vertical movement.
    public float gravity; //Gravity, or how quickly the character falls back down to the ground (or free falls). If modified to zero, the character becomes a balloon which never floats back to the ground. A negative value sends the character upward indefinitely.
    public float maxGrav; //Terminal velocity.
    public float maxFloatTime; //Maximum amount of floating time.
    #endregion

    #region Physics
    public Vector3 velocity; //Velocity/momentum vector. As the name gives away, it defines which direction and speed the character is moving.
    public Vector3 windAreaInfluence; //Influence of wind zones and fans on the character.
    #endregion

    #region Bandanna

    public InteractiveCloth bandanna; //The interactive pieces of cloth at the character's back.

    #endregion

    #region Input
    private GameObject attachedTo; //Any surface the character is attached to. Climbable object, or platform.

    private float inputX; //X axis (horizontal) input values.
    private float inputY; //Y axis (vertical) input values.
    private bool inputJump; //Button to jump.
    private bool inputFloat; //Button to float.

    private float secondsSinceLastInput; //Time between currentTime and time the last input was received.

    private bool jumpEnabled; //Jump should only trigger once per input. This flag is set to true by the physics engine when the jump button is released, after consecutive jumps, etc.
    private bool climbEnabled; //Climb should only trigger once per input. This flag is set to true by the physics engine when the climb button is released, after the character leaves the climbable object, after consecutive jumps, etc.
    #endregion

    #region Jumping and floating
    public float floatTime; //Time the character can stay afloat when propelled upwards by a spring.
    #endregion

    #region GUI
    public Texture2D barIcon;
    public Texture2D barTexture; // Floating bar (List of 1 pixels in varying colors)
    public Texture2D barBkg;
    public Texture2D barFrg;

    public Rect barIconPos;
    public Rect barTexturePos;
    public Rect barBkgPos;
    public Rect barFrgPos;
    #endregion

    #region Sound
    public AudioClip bounce;
    #endregion

    private CharacterController controller; //Cached version of character controller component.

    #region Enums and serializable objects

    public enum Facing
    {
        LEFT, //Currently facing left.
        RIGHT, //Currently facing right.
        FRONT //Currently facing front.
    }

    private enum MovementOverride
    {
        SPRING, //Being launched into the air by a spring.
        HURT, //Just hurt by damaging object, thus flinching.
        RECOVER //Doing any sort of recovery animation / status, either when respawning after losing a life or when eating a candy to recover health.
    }

    public enum State
    {
        STATIC, //Complete lock of all controls and physics.
        STANDING, //Not moving (the usual).
        JUMPING, //In the air, moving or not.
        CLIMBING_VERTICAL, //Climbing a vertical climbable object.
        CLIMBING_HORIZONTAL, //Climbing a horizontal climbable object.
        MOVEMENT_OVERRIDEN //Unable to use controls or automatic movement (CharacterController) physics, currently underway by forceful external stimulus.
    }

    #endregion

    /// <summary> Scene Start method. </summary>
    private void Start()
    {
        GameMaster.playerMovement = this;

        jumpEnabled = false;
        climbEnabled = true;

        state = State.JUMPING;

        windAreaInfluence = Vector3.zero;

        floatTime = 0.0f;

        secondsSinceLastInput = 0.0f;

        lockControls = false;

        controller = GetComponent<CharacterController>();

        bandanna = GetComponentInChildren<InteractiveCloth>();

        barIconPos = new Rect(barIconPos.x, barIconPos.y, barIcon.width, barIcon.height);

        barBkgPos = new Rect(barBkgPos.x, barBkgPos.y, barBkg.width, barBkg.height);
    }

    /// <summary> Main loop. Runs every frame. </summary>
    private void Update()
    {

        if (isPaused) return;


        #region Controls

        if (!lockControls)
        {
            if (Input.GetButton("Mouse Click"))
            {
                if (Input.mousePosition.x < Screen.width / 2) inputX = -1;
                else inputX = 1;
            }
            else
            {
                inputX = Input.GetAxis("Horizontal");

                inputY = Input.GetAxis("Vertical");
            }

            inputJump = Input.GetButton("Jump");

            inputFloat = Input.GetButton("Float");
        }

        #endregion
    }

    /// <summary> Main physics loop. Runs at consistent framerate. </summary>
    private void FixedUpdate()
    {

        if (isPaused) return;

        #region Static check
        if (state == State.STATIC) return;
        #endregion

        #region Movement Override check
        // An override set by a trigger or a collision is applied on the next physics step. Each
        // case reverts to JUMPING, so the override lasts for exactly one step.
        if (state == State.MOVEMENT_OVERRIDEN)
        {

            switch (movementOverride)
            {
                case MovementOverride.SPRING: //Being launched into the air by a spring.

                    jumpEnabled = false;
                    state = State.JUMPING;
                    // For SPRING and HURT the stored vector replaces velocity entirely, discarding
                    // current momentum.
                    velocity = movementOverrideValues;

                    break;

                case MovementOverride.HURT: //Just hurt by a damaging object, thus flinching.

                    jumpEnabled = false;
                    state = State.JUMPING;
                    velocity = movementOverrideValues;

                    break;

                case MovementOverride.RECOVER: //Doing any sort of recovery animation / status, either when respawning after losing a life or when eating a candy to recover health.

                    jumpEnabled = false;
                    state = State.JUMPING;
                    velocity = Vector3.zero;

                    break;

                default: //Not meant to be accessed.
                    break;
            }

        }
        #endregion

        #region State machine

        switch (state)
        {
            case State.STANDING: //Not moving (the usual).

                #region Velocity

                #region Horizontal Status

                if (inputX > 0)
                {
                    secondsSinceLastInput = 0;

                    if (velocity.x < 0)
                    {
                        // Reversing direction uses double acceleration, so the turn-around brakes
                        // twice as fast as normal acceleration.
                        velocity.x += speed * Time.deltaTime * 2;
                    }
                    else if (velocity.x <= maxSpeed)
                    {
                        // Accelerates toward +maxSpeed without overshooting it. With speed 20, a
                        // step of 0.02 and velocity.x at 9.9 of a maxSpeed of 10, the step adds
                        // min(0.4, 0.1) = 0.1, landing exactly on 10.
                        velocity.x += Mathf.Min(speed * Time.deltaTime, maxSpeed - velocity.x);
                    }
                    else
                    { //Speed decay. Sonic boosts usually decay slowly.
                        // Above maxSpeed (after a spring or other boost) holding the same
                        // direction only bleeds speed off at half rate, and the Min keeps it from
                        // crossing zero in one step.
                        velocity.x -= Mathf.Min(speed / 2 * Time.deltaTime, velocity.x);
                    }
                }
                else if (inputX < 0)
                {
                    secondsSinceLastInput = 0;

                    if (velocity.x > 0)
                    {
                        velocity.x -= speed * Time.deltaTime * 2;
                    }
                    else if (velocity.x >= -maxSpeed)
                    {
                        // Mirror of the rightward case: maxSpeed + velocity.x is the room left
                        // before reaching -maxSpeed, so the step never overshoots it.
                        velocity.x -= Mathf.Min(speed * Time.deltaTime, maxSpeed + velocity.x);
                    }
                    else
                    { //Speed decay. Sonic boosts usually decay slowly.
                        velocity.x += Mathf.Min(speed / 2 * Time.deltaTime, -velocity.x);
                    }
                }
                else
                {
                    if (velocity.x > 0)
                    {
                        // With no horizontal input, friction decays speed at half the acceleration
                        // rate, and the Min stops exactly at zero instead of flipping sign.
                        velocity.x -= Mathf.Min(speed / 2 * Time.deltaTime, velocity.x);
                    }
                    else if (velocity.x < 0)
                    { //Slowing down.
                        velocity.x += Mathf.Min(speed / 2 * Time.deltaTime, -velocity.x);
                    }
                }

                if (inputX < 0 && facing != Facing.LEFT)
                {
                    StartCoroutine(Turn(Facing.LEFT)); //Rotate character if facing the opposite of the desired direction.
                }

                if (inputX > 0 && facing != Facing.RIGHT)
                {
                    StartCoroutine(Turn(Facing.RIGHT)); //Rotate character if facing the opposite of the desired direction.
                }

                #endregion

                velocity += windAreaInfluence / 2 * Time.deltaTime;
                velocity.y -= gravity * Time.deltaTime;

                // While grounded, upward velocity is discarded so wind or leftover momentum cannot
                // lift the character; only Jump() sets a positive velocity.y here.
                if (velocity.y > 0) velocity.y = 0;

                #region Vertical Status

                // Jump must be released before it can fire again, so holding the button does not
                // chain jumps on landing.
                if (!inputJump && !jumpEnabled)
                {
                    jumpEnabled = true;
                }

                if (inputJump && jumpEnabled)
                {
                    secondsSinceLastInput = 0;

                    // A moving platform keeps a reference to the player, so it has to be cleared
                    // before leaving or the platform would keep carrying the character.
                    if (attachedTo != null)
                    { //Notify attached platform that the character is leaving, in case it's a moving platform.
                        MovingPlatform attachedToMovingPlatform = attachedTo.GetComponent<MovingPlatform>();
                        if (attachedToMovingPlatform != null)
                        { //It's a moving platform!
                            attachedToMovingPlatform.AssignPlayer(null);
                        }

                        attachedTo = null; //Let go of whatever it was attached to.
                    }

                    StartCoroutine(Jump());
                }

                #endregion

                #endregion

                break;

            case State.JUMPING: //In the air, moving or not.

                #region Velocity

                #region Horizontal Status

                if (inputX > 0)
                {
                    if (velocity.x <= maxSpeed)
                    {
                        velocity.x += Mathf.Min(speed * Time.deltaTime, maxSpeed - velocity.x);
                    }
                    else
                    { //Speed decay. Sonic boosts usually decay slowly.
                        velocity.x -= Mathf.Min(speed / 2 * Time.deltaTime, velocity.x);
                    }
                }
                else if (inputX < 0)
                {
                    if (velocity.x >= -maxSpeed)
                    {
                        velocity.x -= Mathf.Min(speed * Time.deltaTime, maxSpeed + velocity.x);
                    }
                    else
                    { //Speed decay. Sonic boosts usually decay slowly.
                        velocity.x += Mathf.Min(speed / 2 * Time.deltaTime, -velocity.x);
                    }
                }
                else
                {
                    if (velocity.x > 0)
                    {
                        velocity.x -= Mathf.Min(speed / 2 * Time.deltaTime, velocity.x);
                    }
                    else if (velocity.x < 0)
                    { //Slowing down.
                        velocity.x += Mathf.Min(speed / 2 * Time.deltaTime, -velocity.x);
                    }
                }

                if (inputX < 0 && facing != Facing.LEFT)
                {
                    StartCoroutine(Turn(Facing.LEFT)); //Rotate character if facing the opposite of the desired direction.
                }

                if (inputX > 0 && facing != Facing.RIGHT)
                {
                    StartCoroutine(Turn(Facing.RIGHT)); //Rotate character if facing the opposite of the desired direction.
                }

                #endregion

                velocity += windAreaInfluence / 2 * Time.deltaTime;

                #region Vertical Status

                // Floating needs both the button and remaining floatTime. Once floatTime hits
                // zero, the character falls normally until it is refilled elsewhere.
                if (inputFloat && floatTime > 0)
                { //Floating after jump power runs out (or after spring effect), activated by the player.
                    // The Min keeps floatTime from going below zero, which keeps the float bar
                    // width non-negative.
                    floatTime -= Mathf.Min(Time.deltaTime, floatTime);
                    // Wind is applied a second time while floating, so the character drifts twice
                    // as much as when falling normally.
                    velocity += windAreaInfluence / 2 * Time.deltaTime;

                    if (velocity.y < 0)
                    {
                        // Descending while floating uses one sixth of gravity, and the fall speed
                        // is capped at one sixth of maxGrav. With maxGrav 30, a float descends at
                        // no more than 5 units per second.
                        velocity.y -= gravity / 6 * Time.deltaTime;

                        if (velocity.y < -maxGrav / 6)
                        {
                            velocity.y = -maxGrav / 6;
                        }
                    }
                    else
                    {
                        // While still rising, floating gives no lift, so full gravity applies
                        // until the apex.
                        velocity.y -= gravity * Time.deltaTime;
                    }
                }
                else
                { //Jump not active, falling.
                    velocity.y -= gravity * Time.deltaTime;
                }

                if (velocity.y < -maxGrav)
                { //Falling at max speed.
                    velocity.y = -maxGrav;
                }

                #endregion

                // A new climb can only start after the vertical input returns to zero, so holding
                // up does not regrab a ladder right after leaving it.
                if (inputY == 0 && !climbEnabled)
                {
                    climbEnabled = true;
                }

                #endregion

                break;

            case State.CLIMBING_VERTICAL: //Climbing a vertical climbable object.

                #region Velocity

                // The climbable's localScale.y is used as a half-extent around its pivot, so the
                // climb stops once the character passes pivot ± scale.y.
                if ((inputY > 0 && transform.position.y < attachedTo.transform.position.y + attachedTo.transform.localScale.y))
                { //Up.
                    velocity.y = speed / 4;
                }
                else if ((inputY < 0 && transform.position.y > attachedTo.transform.position.y - attachedTo.transform.localScale.y))
                { //Down.
                    velocity.y = -speed / 4;
                }
                else
                { //Stop at the end of the surface.
                    velocity.y = 0;
                }

                #region Vertical Status

                if (!inputJump && !jumpEnabled)
                {
                    jumpEnabled = true;
                }

                // Jumping off a ladder does not clear climbEnabled, so releasing the vertical
                // input is still needed before grabbing again.
                if (inputJump && jumpEnabled)
                {
                    attachedTo = null; //Detach from current climbing surface.
                    StartCoroutine(Jump());

                    StartCoroutine(Turn(prevFacing)); //Return to original orientation.
                }

                if (controller.isGrounded)
                {
                    attachedTo = null;
                    StartCoroutine(Turn(prevFacing)); //Change direction.
                    state = State.STANDING;
                }

                #endregion

                #endregion

                break;

            case State.CLIMBING_HORIZONTAL: //Climbing a horizontal climbable object.

                #region Velocity

                // The horizontal extent also reads localScale.y, not x, so the reach along the bar
                // is pivot ± scale.y.
                if ((inputX > 0 && transform.position.x < attachedTo.transform.position.x + attachedTo.transform.localScale.y))
                { //Right.
                    velocity.x = speed / 5;
                }
                else if ((inputX < 0 && transform.position.x > attachedTo.transform.position.x - attachedTo.transform.localScale.y))
                { //Left.
                    velocity.x = -speed / 5;
                }
                else
                { //Stop at the end of the surface.
                    velocity.x = 0;
                }

                if (inputX < 0 && facing != Facing.LEFT)
                {
                    StartCoroutine(Turn(Facing.LEFT)); //Rotate character if facing the opposite of the desired direction.
                }

                if (inputX > 0 && facing != Facing.RIGHT)
                {
                    StartCoroutine(Turn(Facing.RIGHT)); //Rotate character if facing the opposite of the desired direction.
                }

                #region Vertical Status

                if (!inputJump && !jumpEnabled)
                {
                    jumpEnabled = true;
                }

                if (inputJump && jumpEnabled)
                { //Jumping above the climbable surface.
                    attachedTo = null; //Detach from current climbing surface.

                    // Holding Down while pressing Jump drops off the bar without the jump impulse.
                    if (inputY >= 0) StartCoroutine(Jump()); //Disable jump when pressing the Jump button while already pressing Down.

                    // This is set after Jump(), whose first synchronous step already sets
                    // jumpEnabled false and state JUMPING.
                    jumpEnabled = false; //Back into the physics loop.
                    state = State.JUMPING;
                }

                if (controller.isGrounded)
                { //Returned to surface, fell off, etc.

                    attachedTo = null;
                    StartCoroutine(Turn(prevFacing)); //Return to original orientation.
                    state = State.STANDING;
                }

                #endregion

                #endregion

                break;

            default: //Not meant to be accessed.
                break;
        }

        #endregion

        #region CharacterController Movement

        #region Controller Movement

        // The position before Move is kept so the velocity actually achieved can be measured
        // afterwards.
        Vector3 oldPosition = transform.position;

        controller.Move(velocity * Time.deltaTime); //CharacterController physics engine movement

        #endregion

        #region Forcing z-axis position

        // Movement is confined to the z = 0 plane, whatever the controller resolves from
        // collisions.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        #endregion

        #region Velocity Recheck

        // Velocity is replaced by the real displacement, so hitting a wall or ceiling cancels that
        // component instead of building up. This divides by Time.deltaTime, which must be
        // non-zero.
        velocity = (transform.position - oldPosition) / Time.deltaTime; //Recheck velocity after CharacterController physics movement.

        #endregion

        #endregion

        #region Predictive Movement

        switch (state)
        {
            case State.STANDING: //Not moving (the usual).

                #region Falling check

                if (!controller.isGrounded)
                { //If left platform, falls off.
                    if (attachedTo != null)
                    { //Notify attached platform that the character is leaving, in case it's a moving platform.
                        MovingPlatform attachedToMovingPlatform = attachedTo.GetComponent<MovingPlatform>();
                        if (attachedToMovingPlatform != null)
                        { //It's a moving platform!
                            attachedToMovingPlatform.AssignPlayer(null);
                        }

                        attachedTo = null; //Let go of whatever it was attached to.
                    }

                    jumpEnabled = false;
                    state = State.JUMPING;
                }

                #endregion

                secondsSinceLastInput += Time.deltaTime;

                // The idle timer only advances while STANDING and resets on movement or jump
                // input. After 15 seconds it plays "Tired" and starts counting again.
                if (secondsSinceLastInput > 15)
                { //If player is idle for over 15 seconds, toggle break animation.
                    secondsSinceLastInput = 0;

                    GameMaster.playerAnimation.Animate("Tired");
                }

                break;

            case State.JUMPING: //In the air, moving or not.

                #region Ground test

                if (controller.isGrounded)
                {
                    state = State.STANDING;
                }

                #endregion

                #region Platform test

                RaycastHit hit = new RaycastHit();
                // A downward ray of half the controller height from its centre finds a platform
                // just under the feet even when isGrounded is false this step.
                if (Physics.Raycast(transform.position + controller.center, Vector3.down, out hit, controller.height / 2))
                {
                    MovingPlatform platform = hit.collider.gameObject.GetComponent<MovingPlatform>();

                    if (platform != null)
                    { //It's a moving platform!
                        Vector3 appropriatePosition = hit.point; //Position appropriately and predictively above it in case the platform is falling down.
                        // The character is snapped so its feet sit 0.02 above the hit point, plus
                        // the platform's vertical movement for this step, so a descending platform
                        // does not leave it floating.
                        appropriatePosition.y += controller.height / 2 - controller.center.y + 0.02f + platform.velocity.y * Time.deltaTime;
                        transform.position = appropriatePosition;

                        // The velocity from this step is applied again after the snap, so the
                        // controller resolves overlap with a rising platform.
                        controller.Move(velocity * Time.deltaTime); //Character again moved predictively on controller in case the platform is rising up.

                        attachedTo = hit.collider.gameObject; //Currently attached to platform.
                        platform.AssignPlayer(gameObject); //Let platform know the character is attached to it.
                        state = State.STANDING; //Don't fall off of it.
                    }
                }

                #endregion

                break;

            default: //Not meant to be accessed.
                break;
        }

        #endregion
    }

    #region OnTriggerStay

    /// <summary> On character collider trigger stay. </summary>
    /// <param name="collider">The Collider collider which triggered OnTriggerStay.</param>
    private void OnTriggerStay(Collider collider)
    {

        // Contacts are ignored while controls are forced or the character is frozen, so scripted
        // sequences are not interrupted.
        if (lockControls || state == State.STATIC) return;

        switch (collider.tag) //Collider is tagged as ...
        {
            case "Climbable": //A climbable surface.

                if (state != State.CLIMBING_VERTICAL)
                {
                    // climbEnabled is cleared so staying in the trigger does not reattach every
                    // step. It is only set again from JUMPING once the vertical input is zero.
                    if (inputY != 0 && climbEnabled)
                    { ///Climb only if pressing up/down and INTO the surface (Y axis), trigger only once per input.

                        climbEnabled = false; //Back off until a new Up/Down input is received.

                        attachedTo = collider.gameObject;
                        state = State.CLIMBING_VERTICAL;

                        #region Shifting the character towards the climbable surface.

                        Vector3 updatedPosition = transform.position;
                        // The character is centred on the climbable's x so that the climbing
                        // bounds checks line up.
                        updatedPosition.x = attachedTo.transform.position.x;
                        transform.position = updatedPosition;

                        #endregion

                        velocity = Vector3.zero;

                        StartCoroutine(Turn(Facing.FRONT)); //Rotate character so it faces front.
                    }
                }

                break;

            case "PassablePlatform": //A platform which is passable from the bottom part and lets the character stand upon the upper part instead.

                #region Collider detection

                // Below the platform's top (both half heights added to its centre), the child box
                // colliders become triggers so the character can pass up through them. Above it
                // they become solid.
                if (transform.position.y < collider.transform.position.y + (transform.localScale.y / 2) + (collider.transform.localScale.y / 2))
                { //Below it.
                    foreach (Transform t in collider.transform)
                    {
                        t.GetComponent<BoxCollider>().isTrigger = true; //Disable collisions.
                    }
                }
                else
                {
                    foreach (Transform t in collider.transform)
                    {
                        t.GetComponent<BoxCollider>().isTrigger = false; //Enable collisions.
                    }
                }

                #endregion

                break;
            case "Enemy": //An enemy
                // Touching an enemy trigger always bounces the character straight up by jumpPower.
                // Health loss is handled separately in PlayerTakeDamage.
                movementOverrideValues = new Vector3(0, jumpPower, 0); //Launch into the air (from bounce on the head)
                state = State.MOVEMENT_OVERRIDEN;
                movementOverride = MovementOverride.HURT;

                break;

            default: //Not meant to be accessed.
                break;
        }

    }

    #endregion

    #region OnTriggerExit

    /// <summary> On character collider trigger exit. </summary>
    /// <param name="collider">The Collider collider which triggered OnTriggerExit.</param>
    private void OnTriggerExit(Collider collider)
    {

        if (lockControls || state == State.STATIC) return;

        switch (collider.tag) //Collider is tagged as ...
        {
            case "HorizontalClimbable":

                #region Attach when falling or walking off of it

                // The character only hangs from a horizontal climbable after falling out of its
                // trigger, not after moving up or sideways out of it.
                if ((velocity.y < 0)) //Condition for when the character will cross the surface thereby leaving the surface (attach to it).
                {
                    attachedTo = collider.gameObject;
                    state = State.CLIMBING_HORIZONTAL;

                    #region Shifting the character downwards the climbable surface.

                    Vector3 updatedPosition = transform.position;
                    // The character is placed below the bar: its half height plus the bar's full
                    // height beneath the bar's pivot.
                    updatedPosition.y = attachedTo.transform.position.y - gameObject.collider.bounds.size.y / 2 - attachedTo.collider.bounds.size.y;
                    transform.position = updatedPosition;

                    #endregion

                    velocity = Vector3.zero;
                }

                #endregion

                break;

            default: //Not meant to be accessed.
                break;
        }

    }

    #endregion

    #region OnControllerColliderHit

    /// <summary> On character character controller collider hit. </summary>
    /// <param name="hit">The ControllerColliderHit hit which triggered OnControllerColliderHit.</param>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (lockControls || state == State.STATIC) return;

        switch (hit.collider.name) //Game object with collider component is titled/named ...
        {
            case "SphereSpring": //A spring object which has a charged area beneath it, which when touched to trigger correctly, gives the specified boost.

                // A dot product below -0.1 means the movement points against the spring's up axis,
                // that is, landing onto it. Brushing its side does not launch.
                if (Vector3.Dot(hit.moveDirection, hit.transform.up) < -0.1)
                { //Checks if the character is hitting the object from above, allowing the bounce effect.

                    // The boost is springPower along the spring's own up axis, so a tilted spring
                    // launches at an angle.
                    int springPower = hit.collider.GetComponent<SpringBehaviour>().springPower;
                    Vector3 boostVector = hit.collider.transform.up;
                    boostVector *= springPower;

                    movementOverrideValues = boostVector; //Send character flying in boost direction.
                    state = State.MOVEMENT_OVERRIDEN;
                    movementOverride = MovementOverride.SPRING;

                    AudioSource.PlayClipAtPoint(bounce, transform.position, GameMaster.gameVolume.gameSFXVolume / 10f);

                }

                break;

            case "MovingPlatform": //A platform that follows a determined pre-designed linear path.

                #region Attachment to the platform

                MovingPlatform platform = hit.gameObject.GetComponent<MovingPlatform>(); //It's a moving platform.

                // Attaching only when moving downward onto the platform prevents side or underside
                // contacts from attaching.
                if (platform != null && Vector3.Dot(hit.moveDirection, Vector3.up) < -0.1)
                { //Arrived to the platform and upon it from above.

                    attachedTo = hit.gameObject; //Currently attached to platform.
                    platform.AssignPlayer(gameObject); //Let platform know the character is attached to it.

                }

                #endregion

                break;

            case "Water Damage":
            case "Spikes":

                #region Damage

                if (Vector3.Dot(hit.moveDirection, hit.transform.up) < -0.1)
                { //Checks if the character is hitting the object from above, allowing the bounce effect.

                    // Hazards knock the character back along the hazard's up axis with jumpPower.
                    // Damage itself is applied in PlayerTakeDamage.
                    movementOverrideValues = jumpPower * hit.transform.up; //Send character flying in boost direction.
                    state = State.MOVEMENT_OVERRIDEN;
                    movementOverride = MovementOverride.HURT;

                }

                break;
                #endregion

            default: //Not meant to be accessed.
                break;
        }

    }

    #endregion

    #region Turn

    /// <summary> Rotate orientation facing based on a specified direction. </summary>
    /// <param name="direction">Direction to perform the rotation.</param>
    IEnumerator Turn(Facing direction)
    {
        // prevFacing stores the facing from just before this turn, which is what the climb states
        // return to when they leave.
        prevFacing = facing;
        facing = direction;

        float progress = 0; //Amount of rotation progress.

        Quaternion currentRotation = transform.rotation; //Rotation at the beginning of Turn.

        Quaternion targetRotation = currentRotation;

        #region Rotating to...

        if (direction == Facing.LEFT)
        { // ... the left.
            targetRotation.eulerAngles = new Vector3(currentRotation.eulerAngles.x, 270, currentRotation.eulerAngles.z);
        }
        else if (direction == Facing.RIGHT)
        { // ... the right.
            targetRotation.eulerAngles = new Vector3(currentRotation.eulerAngles.x, 90, currentRotation.eulerAngles.z);
        }
        else
        { // ... the front.
            targetRotation.eulerAngles = new Vector3(currentRotation.eulerAngles.x, 0, currentRotation.eulerAngles.z);
        }

        #endregion

        while (progress < 1) //While rotating to the desired facing
        {

            // A newer Turn call changes facing, so the older coroutine stops and does not fight
            // over the rotation.
            if (facing != direction)
            { //Abort turn if another direction was detected before the first rotation finished.
                break;
            }

            // A full turn takes about one sixth of a second, and the Min keeps progress from going
            // past 1.
            progress += Mathf.Min(Time.deltaTime * 6, 1 - progress);
            transform.rotation = Quaternion.Lerp(currentRotation, targetRotation, progress); //Lerp instead of RotateTowards to achieve a "courtly" reorientation.

            yield return null;
        }
    }

    #endregion

    #region Jump

    /// <summary> Jump action. </summary>
    IEnumerator Jump()
    {

        jumpEnabled = false;

        state = State.JUMPING;
        // The first frame sets half of jumpPower. Each later frame the button is held sets the
        // full jumpPower, for up to 0.2 s, so a short tap gives a lower jump.
        velocity.y = jumpPower / 2; //Initial impulse is controlable; 
        float jumpDuration = 0;

        while (jumpDuration < 0.2f)
        {

            // The yield comes before the input check, so the half impulse always applies for at
            // least one frame.
            yield return null;

            if (!inputJump)
            { //Play short jump.
                break;
            }

            jumpDuration += Time.deltaTime;

            velocity.y = jumpPower; //Unstoppable boost for a brief initial instant
        }

    }

    #endregion

    #region Misc

    #region Force Input

    /// <summary> Forces input axes on local variables for the movement routine. </summary>
    /// <param name = "newInputX">New input value for the horizontal axis.</param>
    /// <param name = "newInputY">New input value for the vertical axis.</param>
    /// <param name = "newInputJump">New input value for the jump action.</param>
    /// <param name = "newInputFloat">New input value for the float action.</param>
    public void ForceInput(float newInputX, float newInputY, bool newInputJump, bool newInputFloat)
    {
        // Forcing input also locks controls, so Update stops overwriting these values until
        // Restore clears the lock.
        lockControls = true;
        inputX = newInputX;
        inputY = newInputY;
        inputJump = newInputJump;
        inputFloat = newInputFloat;
    }

    #endregion

    #region Move To Checkpoint

    /// <summary> Moves the player character to the latest checkpoint in the level. </summary>
    public void Restore()
    {
        // Translating by the offset first, then setting the position, moves the character by the
        // full checkpoint distance in a way the cloth simulation follows.
        transform.Translate(GameMaster.playerTakeDamage.checkpoint - transform.position, Space.World); //Sync bandanna simulation movement with character movement
        gameObject.transform.position = GameMaster.playerTakeDamage.checkpoint;
        state = State.MOVEMENT_OVERRIDEN;
        movementOverride = MovementOverride.RECOVER;

        lockControls = false;
    }

    #endregion

    #region GUI Draw

    /// <summary> Draws the GUILayout bit. </summary>
    void OnGUI()
    {
        if (draw)
        {

            GUI.depth = 3;

            #region Floating bar

            GUI.color = Color.white;
            GUI.DrawTexture(barBkgPos, barBkg, ScaleMode.ScaleToFit);
            // The bar width scales with floatTime / maxFloatTime. For example, 0.5 s of 2 s shows
            // a quarter of barTexturePos.width. maxFloatTime must be non-zero.
            GUI.DrawTexture(new Rect(barTexturePos.x, barTexturePos.y, barTexturePos.width * floatTime / maxFloatTime, barTexturePos.height), barTexture, ScaleMode.StretchToFill);
            GUI.DrawTexture(barFrgPos, barFrg, ScaleMode.ScaleToFit);
            GUI.DrawTexture(barIconPos, barIcon, ScaleMode.ScaleToFit);
            #endregion
        }
    }

    #endregion

    #endregion

}
