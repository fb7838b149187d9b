// A plain stand-in for the Unity engine, not the engine: components that only hold state. There is no
// physics, screen or speaker, so what a player would see or hear is printed as one line.
using System;

namespace UnityEngine
{
    // Nothing moves by itself: a force only adds to the velocity.
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force) { velocity = velocity + force; }
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useLimits = true;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class SpriteRenderer : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect { width = 1, height = 1 };
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Console.WriteLine(gameObject.name + ": " + name); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine(gameObject.name + " at " + transform.position); }
    }

    // A named blank: there is no sound.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("music: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("music stops");
        }
    }
}
