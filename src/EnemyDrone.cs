/*
 * Drives a patrolling enemy that speeds up in its facing direction while walking, slows down in
 * any other state, falls under gravity and turns around at walls or ledges. FixedUpdate integrates
 * velocity, moves the CharacterController, pins z to 0 and then recomputes velocity from the
 * distance actually moved. While walking it probes ahead with two rays and starts the Turn
 * coroutine when one of them triggers. When paused, the animator freezes and all movement is
 * skipped.
 */
using UnityEngine;
using System.Collections;

public class EnemyDrone : Pausable
{
    public enum EnemyState { IDLE, WALKING, FALLING, TURNING, DYING };
    public enum EnemyDirection { LEFT, RIGHT };

    public EnemyState state = EnemyState.IDLE;
    public EnemyDirection direction;
    
    public float speed;
    public float maxSpeed;
    public float gravity;
    public int health;
    public Vector3 velocity = Vector3.zero;
    public float detectionRange;
    
    private CharacterController controller;
    private Animator animator;
    private SphereCollider damageCollider;
    private int physicsLayer;
    public AudioClip walk;
    
    void Awake()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        damageCollider = GetComponentInChildren<SphereCollider>();
        // Mask of every layer except Enemy, so the probe rays pass through colliders on that
        // layer.
        physicsLayer = ~(1 << LayerMask.NameToLayer("Enemy"));
    }
    
    void FixedUpdate()
    {
        if(isPaused)
            animator.speed = 0.0f;
        else
            animator.speed = 1.0f;
                
        if(controller.enabled && !isPaused)
        {
            if(state == EnemyState.WALKING)
            {
                if(direction == EnemyDirection.RIGHT)
                {
                    // Moving against the facing direction, it brakes at twice the acceleration.
                    // Within the limit, it accelerates but is clamped so velocity.x stops at
                    // maxSpeed. Above the limit, it slows at half rate, and never past zero.
                    if(velocity.x < 0) {
                        velocity.x += speed * Time.deltaTime * 2.0f;
                    }
                    else if(velocity.x <= maxSpeed) {
                        velocity.x += Mathf.Min(speed * Time.deltaTime, maxSpeed - velocity.x);
                    }
                    else {
                        velocity.x -= Mathf.Min((speed / 2.0f) * Time.deltaTime, velocity.x);
                    }
                }
                else if(direction == EnemyDirection.LEFT)
                {
                    if(velocity.x > 0) {
                        velocity.x -= speed * Time.deltaTime * 2.0f;
                    }
                    else if(velocity.x >= -maxSpeed) {
                        // Mirror of the right-facing case. maxSpeed + velocity.x is the room left
                        // before reaching -maxSpeed: with maxSpeed 4 and velocity.x -3, at most 1
                        // more is subtracted.
                        velocity.x -= Mathf.Min(speed * Time.deltaTime, maxSpeed + velocity.x);
                    }
                    else {
                        velocity.x += Mathf.Min((speed / 2.0f) * Time.deltaTime, -velocity.x);
                    }
                }
            }
            else
            {
			    // Every non-walking state, TURNING included, bleeds horizontal speed toward zero
			    // without crossing it.
			    if(velocity.x > 0)
                {
				    velocity.x -= Mathf.Min(speed * Time.deltaTime, velocity.x);
			    }
			    else if (velocity.x < 0)
                {
				    velocity.x += Mathf.Min(speed * Time.deltaTime, -velocity.x);
			    }
            }

            velocity.y -= gravity * Time.deltaTime;

            Vector3 oldPosition = transform.position;
            
            controller.Move(velocity * Time.deltaTime);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);

            // Deriving velocity from the real displacement cancels speed that a collision blocked,
            // so vertical speed does not keep building while the drone rests on ground.
            velocity = (transform.position - oldPosition) / Time.deltaTime;

            if(state == EnemyState.WALKING)
            {
                Vector3 direct = transform.position;
                direct.y -= controller.height / 3.0f;
                Vector3 directHorizontal = direct;
                
                if(direction == EnemyDirection.LEFT)
                    directHorizontal.x -= detectionRange;
                else
                    directHorizontal.x += detectionRange;

                // The first ray finds an obstacle within detectionRange ahead. The second finds no
                // ground within one controller height below the point detectionRange ahead, which
                // is a ledge. Turn sets TURNING at once, so this check stops while a turn runs.
                if(Physics.Raycast(direct, directHorizontal - direct, detectionRange, physicsLayer) ||
                    !Physics.Raycast(directHorizontal, Vector3.down, controller.height, physicsLayer))
                {
                    StartCoroutine(Turn());
                }
            }
        }
    }

    IEnumerator Turn()
    {
        state = EnemyState.TURNING;

        float progress = 0.0f;

        Quaternion currentRotation = transform.rotation;
        Quaternion targetRotation   = currentRotation;

        if (direction == EnemyDirection.LEFT)
        {
            direction = EnemyDirection.RIGHT;
            targetRotation.eulerAngles = new Vector3(currentRotation.eulerAngles.x, 90.0f, currentRotation.eulerAngles.z);
        }
        else
        {
            direction = EnemyDirection.LEFT;
            targetRotation.eulerAngles = new Vector3(currentRotation.eulerAngles.x, 270.0f, currentRotation.eulerAngles.z);
        }
     
        while (progress < 1.0f)
        {
            // If another piece of code changes state during the turn, the rotation is abandoned
            // and the check below leaves state as it is.
            if(state != EnemyState.TURNING)
                break;

            progress += Mathf.Min(Time.deltaTime * 2.0f, 1.0f - progress);
            transform.rotation = Quaternion.Lerp(currentRotation, targetRotation, progress);
            yield return null;
        }

        // Only a turn that finished returns the drone to WALKING.
        if(progress == 1.0f)
        {
            state = EnemyState.WALKING;
        }
        
        yield break;
    }

    public void TakeDamage(int damage)
    {
        // Once health reaches zero or below, disabling the controller stops FixedUpdate's movement
        // block, and the child sphere collider is disabled as well.
        --health;
        if(health <= 0)
        {
            controller.enabled = false;
            damageCollider.enabled = false;
        }
    }
}
