// Stand-in for the Unity engine's built-in components: Camera, Rigidbody with gravity and no
// collisions, SphereCollider, TrailRenderer, Animator (parameters and IK goals kept), AudioSource,
// and UnityEngine.Audio's mixer, groups and snapshots (values kept).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Renders nothing; projects points by perspective.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.components.OfType<Camera>()
            .FirstOrDefault(c => c && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = Screen.height / 2f / Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad) / (local.z == 0 ? 1e-5f : local.z);
            return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>Gravity and velocity move every non-kinematic body; nothing collides.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Engine.components.OfType<Rigidbody>().Where(b => b && !b.isKinematic && b.gameObject.activeInHierarchy).ToList())
            {
                body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                float speed = body.angularVelocity.magnitude;
                if (speed > 0)
                    body.transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class TrailRenderer : Component
    {
        /// <summary>
        /// Does nothing in this stub; Unity's Clear removes every point the trail has laid down.
        /// </summary>
        public void Clear() { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>Plays nothing; keeps the parameters and IK goals set on it.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<AvatarIKGoal, (Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight)> goals =
            new Dictionary<AvatarIKGoal, (Vector3, Quaternion, float, float)>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { var g = Goal(goal); g.position = position; goals[goal] = g; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { var g = Goal(goal); g.rotation = rotation; goals[goal] = g; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.positionWeight = value; goals[goal] = g; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.rotationWeight = value; goals[goal] = g; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => Goal(goal).position;

        (Vector3 position, Quaternion rotation, float positionWeight, float rotationWeight) Goal(AvatarIKGoal goal) =>
            goals.TryGetValue(goal, out var g) ? g : (Vector3.zero, Quaternion.identity, 0, 0);
    }

    /// <summary>Plays nothing; it is playing from Play until Stop, or until a non-looping clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        float playedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time < playedAt + clip.length);

        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Ignores its clip in this stub, while Unity plays the clip once at the source's volume
        /// alongside whatever the source already plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the values set on its parameters.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Stores any name and returns true here; Unity returns false and changes nothing when the
        /// mixer exposes no parameter by that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }

    /// <summary>Mixes nothing here.</summary>
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// Changes no AudioMixer values in this stub; Unity moves the mixer's parameters to this
        /// snapshot's values over timeToReach seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}
