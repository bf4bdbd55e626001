/*
 * Moves the player across a grid by swipes. OnDown records the press point on the ground plane.
 * OnDrag turns a long enough drag into one of four directions. MoveFinishPoint slides along that
 * direction to the cell before a wall or finish cell, and Movement animates the move. Init must
 * run before the first drag because it sets the field and transform references. A stop next to a
 * finish cell triggers a finish attempt; any other stop plays a move sound. A separate coroutine
 * triggers blinks at random intervals.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public float MinBlinkDelay;
    public float MaxBlinkDelay;

    private Animator animator;

    private FieldManager field;

    private Vector2Int playerPos;

    private Vector3 clickPos;

    private bool isMoving;

    /// <summary>
    /// Drag length in world units needed for a swipe, scaled by the larger field side. Example: a
    /// 10x6 field gives 0.1 * 10 = 1 unit.
    /// </summary>
    private float minDragDist;

    private Transform thisT;

    const float c_minDragBase = 0.1f;

    const int c_maxMoveDist = 100;

    public void Init(Vector2Int startPos)
    {
        Instance = this;
        thisT = transform;
        field = FieldManager.Instance;
        playerPos = startPos;
        isMoving = false;
    }

    private void OnEnable()
    {
        Vector2Int size = FieldManager.GetFieldSize();
        int max = Mathf.Max(size.x, size.y);
        minDragDist = c_minDragBase * max;

        UIProc.Instance.OnDown += OnDown;
        UIProc.Instance.OnDrag += OnDrag;
        StartCoroutine(BlinkRoutine());
    }

    private void OnDisable()
    {
        UIProc.Instance.OnDown -= OnDown;
        UIProc.Instance.OnDrag -= OnDrag;
    }

    private void OnDown(Vector3 screenPosition)
    {
        clickPos = MouseController.GetWorldPositionOnPlane(screenPosition);
    }

    private void OnDrag(Vector3 screenPosition)
    {
        Vector3 currentPos = MouseController.GetWorldPositionOnPlane(screenPosition);
        Vector3 dragVec3 = currentPos - clickPos;
        Vector2 dragVec2 = new Vector2(dragVec3.x, dragVec3.z);

        // Drags made during a move are ignored, not queued.
        if (isMoving || dragVec2.magnitude < minDragDist)
        {
            return;
        }

        // Moving the anchor to the current point means a continuing drag must cover minDragDist
        // again before it starts another move.
        clickPos = currentPos;

        Vector2Int finishPoint = MoveFinishPoint(dragVec2);

        // When the first cell in that direction is blocked, no move starts.
        if (finishPoint == playerPos) { return; }
        playerPos = finishPoint;
        Vector3 dest = new Vector3(finishPoint.x, 0, finishPoint.y);
        StartCoroutine(Movement(dest, 0.2f));
    }

    private Vector2Int MoveFinishPoint(Vector2 direction)
    {
        float dragX = Mathf.Abs(direction.x);
        float dragY = Mathf.Abs(direction.y);
        
        Vector2Int moveVec = Vector2Int.zero;
        
        // Equal components choose vertical. Example: a drag of (0.5, 0.5) gives moveVec (0, 1).
        if (dragX > dragY)
        {
            moveVec.x = (int)Mathf.Sign(direction.x);
        }
        else
        {
            moveVec.y = (int)Mathf.Sign(direction.y);
        }
        
        // Example: a player at (2,3) moving right with a wall at (5,3) is blocked at i=3 and stops
        // at (4,3). Finish cells stop the slide the same way, so the player ends beside them.
        for (int i = 1; i < c_maxMoveDist; i++)
        {
            Vector2Int nextPos = playerPos + moveVec * i;

            if (field.IsWall(nextPos) || field.IsFinish(nextPos))
            {
                return nextPos - moveVec;
            }
        }

        // Used only when nothing blocks the path up to i = 99; the player then moves 100 cells.
        return playerPos + moveVec * c_maxMoveDist;
    }

    /// <summary>
    /// playerPos already holds the target cell when this starts, so the finish check below uses the
    /// new cell.
    /// </summary>
    IEnumerator Movement(Vector3 destination, float moveTime)
    {
        isMoving = true;
        float timer = 0f;
        Vector3 start = thisT.position;

        while (timer <= 1f)
        {
            // The timer goes from 0 to 1 over moveTime seconds. The last step can overshoot, so
            // the position is set exactly after the loop.
            timer += Time.deltaTime / moveTime;
            thisT.position = Vector3.Lerp(start, destination, timer);

            yield return null;
        }

        thisT.position = destination;

        // Only the four direct neighbours count, not diagonals.
        if (field.IsFinish(playerPos + Vector2Int.up) || field.IsFinish(playerPos + Vector2Int.right)
            || field.IsFinish(playerPos + Vector2Int.down) || field.IsFinish(playerPos + Vector2Int.left))
        {
            FinishPointScript.Instance.FinishAttempt();
        }
        else
        {
            SoundManager.Play("move");
        }
        Vibro.Light();
        isMoving = false;
    }

    IEnumerator BlinkRoutine()
    {
        // Uses the Animator on the third child, so the player object needs at least three
        // children.
        animator = transform.GetChild(2).GetComponent<Animator>();

        while (true)
        {
            yield return new WaitForSeconds(Random.Range(MinBlinkDelay, MaxBlinkDelay));
            animator.SetTrigger("Blink");
        }
    }
}
