/*
 * Moves a platform around its starting position along a line, a circle or a pendulum arc, and
 * carries an assigned player along by the same offset each step. FixedUpdate computes the new
 * position from progress and an accumulated gameTime, moves the rigidbody and stores the
 * displacement in velocity, which is added directly to the player's position. AssignPlayer
 * attaches and detaches riders. progress also sets the starting phase, because Awake copies it
 * into gameTime.
 */
using UnityEngine;

public class MovingPlatform : Pausable
{
    public enum MovementType { DISABLED, LINE, CIRCULAR_CLOCKWISE, CIRCULAR_COUNTERCLOCKWISE, PENDULAR }

    public MovementType movementType = MovementType.DISABLED;
    private Vector3 root;
    public float progress = 0.0f;
    private float gameTime = 0.0f;
    
    public float speed;
    public float magnitudeX;
    public float magnitudeY;
    
    public float pendularOffset;
    public float pendularMagnitude;
    
    public Vector3 velocity;
    public GameObject player;
    public PlayerMovement playerMovement;
    
    void Awake()
    {
        root = transform.position;
        gameTime = progress;

        player = null;
        playerMovement = null;
    }

    void FixedUpdate()
    {
        if(isPaused)
            return;

        Vector3 oldPosition = transform.position;
        Vector3 newPosition = transform.position;

        gameTime += Time.deltaTime;
        switch(movementType)
        {
            case MovementType.LINE:
                // The sine is mapped to 0..1, sweeping the platform from root minus magnitude to
                // root plus magnitude and back; progress 0.5 puts it at root.
                progress = (Mathf.Sin(speed * gameTime) + 1.0f) / 2.0f;
                newPosition.x = root.x + Mathf.Lerp(-magnitudeX, magnitudeX, progress);
                newPosition.y = root.y + Mathf.Lerp(-magnitudeY, magnitudeY, progress);
                break;
            case MovementType.CIRCULAR_CLOCKWISE:
                progress += speed * Time.deltaTime;
                if(progress > 1.0f) {
                    progress -= 1;
                }
                // progress is the fraction of a lap. At 0 the platform is at the top (sin 0, cos
                // 1) and at 0.25 it is at the right edge, so increasing progress moves it
                // clockwise.
                newPosition.x = root.x + Mathf.Sin(progress * 2.0f * Mathf.PI) * magnitudeX;
                newPosition.y = root.y + Mathf.Cos(progress * 2.0f * Mathf.PI) * magnitudeY;
                break;
            case MovementType.CIRCULAR_COUNTERCLOCKWISE:
                progress -= speed * Time.deltaTime;
                if(progress < 0.0f) {
                    progress += 1;
                }
                newPosition.x = root.x + Mathf.Sin(progress * 2.0f * Mathf.PI) * magnitudeX;
                newPosition.y = root.y + Mathf.Cos(progress * 2.0f * Mathf.PI) * magnitudeY;
                break;            
            case MovementType.PENDULAR:
                // progress swings between pendularOffset and pendularMagnitude, both read as
                // fractions of a full turn on the same ellipse the circular modes use.
                progress = pendularOffset + (pendularMagnitude - pendularOffset) * ((Mathf.Sin(speed * gameTime) + 1.0f) / 2.0f);
                newPosition.x = root.x + Mathf.Sin(progress * 2.0f * Mathf.PI) * magnitudeX;
                newPosition.y = root.y + Mathf.Cos(progress * 2.0f * Mathf.PI) * magnitudeY;
                break;
            default:
                // DISABLED, no modifications applied to platform position
                break;
        }

        // Displacement for this step, not per second; it is zero when the platform is DISABLED.
        velocity = (newPosition - oldPosition);
        rigidbody.MovePosition(newPosition);

        if (player != null)
        {
            player.transform.position += velocity;
        }
    }

    public void AssignPlayer(GameObject newReference)
    {
        player = newReference;
        if(newReference != null)
        {
            playerMovement = GameMaster.playerMovement;
        }
    }
}
