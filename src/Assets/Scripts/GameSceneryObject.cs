/*
 * Places and animates a scenery object tied to a grid cell. Start picks an Animation component,
 * plays an optional start clip, caches the transform and, for moving objects, sets their position
 * for time zero. Each frame, a moving object whose cell equals GameData.PlayerCurrentCell plays
 * its activate clip and is repositioned from GameData.PlayerTimer. It slides along its cell's
 * direction axis, or along the other horizontal axis on a crossroad. A nonzero Rotation spins it
 * every frame.
 */
using UnityEngine;

public class GameSceneryObject : MonoBehaviour
{
    public stCell CurrentCell;
    public bool IsMoving;
    public bool IsOnCrossroad;
    public float OffsetMultiplier = 1.0f;
    public float Rotation;

    public Vector3 PositionOffset = Vector3.zero;
    
    public string AnimationToPlayOnActivate = string.Empty;
    public string AnimationToPlayOnStart = string.Empty;

    private Vector3 m_Position;
    private Transform m_Transform;

    private Animation currentAnimation;

    private void Start()
    {
        if (this.animation == null)
        {
            // When this object has no Animation of its own, the first one found on it or its
            // children is used.
            currentAnimation = this.transform.GetComponentInChildren<Animation>();
        }
        else
        {
            currentAnimation = this.animation;
        }
        if (AnimationToPlayOnStart != string.Empty)
        {
            currentAnimation.Play(AnimationToPlayOnStart);
        }

        // Must be cached before the UpdatePositionForTime call below, which writes through
        // m_Transform.
        m_Transform = this.transform;

        if (IsMoving)
            UpdatePositionForTime(0.0f);
    }

    private void Update()
    {
        if (IsMoving)
        {
            if (CurrentCell == GameData.PlayerCurrentCell)
            {
                if (AnimationToPlayOnActivate != string.Empty)
                {
                    currentAnimation.Play(AnimationToPlayOnActivate);
                }
                UpdatePositionForTime(GameData.PlayerTimer);
            }
        }
        
        // Rotation is in degrees per second about the local x axis, because it is scaled by
        // Time.deltaTime.
        if (Rotation != 0.0f)
            m_Transform.Rotate((Rotation * Time.deltaTime), 0.0f, 0.0f);
    }

    private void UpdatePositionForTime(float time)
    {
        // Recalculate position
        m_Position = CurrentCell.CellPosition;

        // Determine animation progress and multiply it with our agreed upon distance for moving objects.
        float AnimationProgress = (((1.0f - time) * 6.0f) - 3.0f);
        // Progress runs from +3 at time 0 through 0 at time 0.5 to -3 at time 1; OffsetMultiplier
        // scales that sweep, so 0.5 gives +1.5 down to -1.5.
        AnimationProgress *= OffsetMultiplier;

        if (!IsOnCrossroad)
        {
            switch (CurrentCell.CellDirection)
            {
                case enCellDir.North:
                    m_Position.z += AnimationProgress;
                    break;

                case enCellDir.South:
                    m_Position.z -= AnimationProgress;
                    break;

                case enCellDir.East:
                    m_Position.x += AnimationProgress;
                    break;

                case enCellDir.West:
                    m_Position.x -= AnimationProgress;
                    break;
            }
        }
        else
        {
            // On a crossroad the axes are swapped, so a North cell moves along x instead of z.
            switch (CurrentCell.CellDirection)
            {
                case enCellDir.North:
                    m_Position.x += AnimationProgress;
                    break;

                case enCellDir.South:
                    m_Position.x -= AnimationProgress;
                    break;

                case enCellDir.East:
                    m_Position.z += AnimationProgress;
                    break;

                case enCellDir.West:
                    m_Position.z -= AnimationProgress;
                    break;
            }
        }

        // PositionOffset is added after the slide, so it shifts the whole path.
        m_Transform.position = m_Position + PositionOffset;
    }
}
