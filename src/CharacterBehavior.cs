/*
 * Queues inverse-kinematics targets for an animated character and applies them during the
 * Animator's IK pass. Callers add goals with ApplyIK. OnAnimatorIK then writes each queued goal's
 * weights, position and rotation to the Animator and empties the queue, so targets must be
 * submitted again before every IK pass to persist.
 */
using Boxophobic;
using Boxophobic.StyledGUI;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBehavior : MonoBehaviour
{
    Animator animator;
    /// <summary>
    /// Filled by ApplyIK and cleared after each IK pass. It is created in Start, so ApplyIK needs
    /// Start to have run first.
    /// </summary>
    List<PartIK> IK_list;

    void Start()
    {
        animator = GetComponent<Animator>();
        IK_list = new List<PartIK>();
    }

    public class PartIK
    {
        public AvatarIKGoal part;
        public Vector3 position;
        public Quaternion rotation;

        public float positionWeight;
        public float rotationWeight;

        public PartIK(AvatarIKGoal part, Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight)
        {
            this.part = part;

            this.position = position;
            this.rotation = rotation;

            this.positionWeight = positionWeight;
            this.rotationWeight = rotationWeight;
        }

        /// <summary>
        /// Equality and the hash use only the goal, so two entries for the same limb with different
        /// targets compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != typeof(PartIK))
            {
                return false;
            }

            PartIK Pobj = (PartIK)obj;

            return part == Pobj.part;
        }

        public override int GetHashCode()
        {
            return part.GetHashCode();
        }
    }

    public void ApplyIK(AvatarIKGoal part, Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight)
    {
        // Entries are appended, not replaced. If two calls name the same goal, both are applied in
        // order and the later call's values stay on the Animator.
        IK_list.Add(new PartIK(part, position, rotation, positionWeight, rotationWeight));
    }

    void OnAnimatorIK()
    {
        if (animator)
        {
            foreach (PartIK partIK in IK_list)
            {
                animator.SetIKPositionWeight(partIK.part, partIK.positionWeight);
                animator.SetIKRotationWeight(partIK.part, partIK.rotationWeight);

                animator.SetIKPosition(partIK.part, partIK.position);
                animator.SetIKRotation(partIK.part, partIK.rotation);
            }

            IK_list.Clear();
        }
    }
}
