/*
 * Picks a tile sprite for a block based on which of its four neighbours are occupied. Start
 * box-casts once at the left, right, up and down marker positions and stores one flag per side.
 * Every LateUpdate then maps those flags to one of sixteen sprites, one per combination. Because
 * the flags are measured only in Start, blocks added or removed later do not change the choice.
 */
using UnityEngine;

public class blockRespriter : MonoBehaviour
{
    [SerializeField] private Sprite Base;
    [SerializeField] private Sprite All;
    [SerializeField] private Sprite Left;
    [SerializeField] private Sprite Right;
    [SerializeField] private Sprite Up;
    [SerializeField] private Sprite Down;
    [SerializeField] private Sprite LeftRight;
    [SerializeField] private Sprite UpDown;
    [SerializeField] private Sprite LeftUp;
    [SerializeField] private Sprite LeftDown;
    [SerializeField] private Sprite LeftUpDown;
    [SerializeField] private Sprite LeftRightDown;
    [SerializeField] private Sprite LeftRightUp;
    [SerializeField] private Sprite RightUp;
    [SerializeField] private Sprite RightDown;
    [SerializeField] private Sprite RightUpDown;
    [SerializeField] private bool renderHits;
    [SerializeField] private Transform leftPos;
    [SerializeField] private Transform rightPos;
    [SerializeField] private Transform upPos;
    [SerializeField] private Transform downPos;

    [SerializeField] private LayerMask block;
    
    /// <summary>
    /// Serialized, so the detected sides show in the inspector and can be toggled there; setSprite
    /// reads them every frame.
    /// </summary>
    [SerializeField]private bool right; 
    [SerializeField]private bool left;
    [SerializeField]private bool up;
    [SerializeField]private bool down;

    private SpriteRenderer renderer;
    
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        
        // Each probe is a zero-distance box cast, so it only tests overlap at its marker. The box
        // is 95% of the block's scale on each axis, so a 1×1 block probes with 0.95×0.95.
        RaycastHit2D rightHit =
            Physics2D.BoxCast(rightPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f),
                0f, rightPos.position, 0f, block);
        RaycastHit2D leftHit =
            Physics2D.BoxCast(leftPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f),
                0f, leftPos.position, 0f, block);
        RaycastHit2D upHit =
            Physics2D.BoxCast(upPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f),
                0f, upPos.position, 0f, block);
        RaycastHit2D downHit =
            Physics2D.BoxCast(downPos.position, new Vector2(transform.localScale.x * 0.95f, transform.localScale.y * 0.95f),
                0f, downPos.position, 0f, block);

        // RaycastHit2D converts to true when it hit a collider, so each flag means a block on that
        // side.
        right = rightHit;

        left = leftHit;

        up = upHit;

        down = downHit;
    }

    private void LateUpdate()
    {
        setSprite();
    }

    /// <summary>
    /// The chain covers all sixteen combinations of the four flags without overlap, so exactly one
    /// branch assigns a sprite. For example, right and down set with left and up clear selects
    /// RightDown.
    /// </summary>
    private void setSprite()
    {
        if (right && left && up && down)
        {
            renderer.sprite = All;
        }
        else if(!right && !left && !up && !down)
        {
            // With no neighbours, the block shows the Base sprite.
            renderer.sprite = Base;
        }
        else if(right && !left && !up && !down)
        {
            renderer.sprite = Right;
        }
        else if(!right && left && !up && !down)
        {
            renderer.sprite = Left;
        }
        else if(!right && !left && up && !down)
        {
            renderer.sprite = Up;
        }
        else if(!right && !left && !up && down)
        {
            renderer.sprite = Down;
        }
        else if(right && left && !up && !down)
        {
            renderer.sprite = LeftRight;
        }
        else if(right && !left && up && !down)
        {
            renderer.sprite = RightUp;
        }
        else if(right && !left && !up && down)
        {
            renderer.sprite = RightDown;
        }
        else if(!right && left && !up && down)
        {
            renderer.sprite = LeftDown;
        }
        else if(!right && left && up && !down)
        {
            renderer.sprite = LeftUp;
        }
        else if(right && left && up && !down)
        {
            renderer.sprite = LeftRightUp;
        }
        else if(right && left && !up && down)
        {
            renderer.sprite = LeftRightDown;
        }
        else if(right && !left && up && down)
        {
            renderer.sprite = RightUpDown;
        }
        else if(!right && !left && up && down)
        {
            renderer.sprite = UpDown;
        }
        else if(!right && left && up && down)
        {
            renderer.sprite = LeftUpDown;
        }
    }

    private void OnDrawGizmos()
    {
        if (renderHits)
        {
            Gizmos.color = Color.yellow;
        
            // Draws the same 95% probe boxes that Start casts.
            Gizmos.DrawCube(leftPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(rightPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(upPos.position, transform.localScale * 0.95f);
            Gizmos.DrawCube(downPos.position, transform.localScale * 0.95f);
        }
    }
}
