// Stand-in for the Unity engine (not the engine itself): effects, sound, materials, UI, navigation and
// scene loading. These hold their values; no sound is made and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float speed;
        public bool isEmitting { get; private set; }
        public MainModule main => new MainModule { system = this };
        public void Play() => isEmitting = true;
        public void Stop() => isEmitting = false;

        public struct MainModule
        {
            internal ParticleSystem system;

            public float startSpeed
            {
                get => system.speed;
                set => system.speed = value;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1, pitch = 1;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Projector : Component
    {
        public Material material;
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        const float Speed = 3.5f;
        public Vector3 destination;

        public void SetDestination(Vector3 target) => destination = target;
        public void Move(Vector3 offset) => transform.position = transform.position + offset;

        internal void Walk(float deltaTime)
        {
            Vector3 way = destination - transform.position;
            Move(way.magnitude <= Speed * deltaTime ? way : way.normalized * (Speed * deltaTime));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            new List<GameObject>(Engine.objects).ForEach(Engine.Remove);
            sceneBuilders[sceneBuildIndex]();
        }
    }
}
