// Replacement for the maker's framework, written from its callers: the node, a behaviour that is created and destroyed, pauses, and plays its own tweens.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Melvero
{
    public class Node : MonoBehaviour
    {
        public struct States
        {
            public bool create;
        }

        public struct PauseState
        {
            public bool state;
        }

        [NonSerialized] public States states;
        [NonSerialized] public PauseState pause;

        // The colour of a node with no camera or renderer to hold it (a text, a button).
        [SerializeField] internal Color color = Color.white;

        readonly List<DG.Tweening.Sequence> tweens = new List<DG.Tweening.Sequence>();
        NodeComponents components;
        Vector3 pausedVelocity;
        bool pausedKinematic;

        public Node Create() => Create(true);

        public Node Create(bool animation)
        {
            gameObject.SetActive(true);
            states.create = true;
            OnCreate();
            return this;
        }

        public void Destroy() => Destroy(true);

        public void Destroy(bool animation)
        {
            StopTweens(false);
            gameObject.SetActive(false);
            if (states.create)
            {
                states.create = false;
                OnDestroy();
            }
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnBecameVisible()
        {
        }

        protected virtual void OnBecameInvisible()
        {
        }

        public virtual void Pause()
        {
            if (pause.state)
                return;
            pause.state = true;
            foreach (Tween tween in tweens)
                tween.Pause();
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
            {
                pausedVelocity = body.velocity;
                pausedKinematic = body.isKinematic;
                body.isKinematic = true;
            }
        }

        public virtual void Resume()
        {
            if (!pause.state)
                return;
            pause.state = false;
            foreach (Tween tween in tweens)
                tween.Play();
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = pausedKinematic;
                body.velocity = pausedVelocity;
            }
        }

        // One sequence of the steps in order; Tweener_Misc.Name and Loops mark it instead of playing.
        public DG.Tweening.Sequence Sequence(params Tween[] steps)
        {
            DG.Tweening.Sequence sequence = DOTween.Sequence();
            foreach (Tween step in steps)
            {
                if (step is Marker marker)
                {
                    if (marker.name != null)
                        sequence.SetId(marker.name);
                    if (marker.endless)
                        sequence.SetLoops(-1);
                }
                else
                    sequence.Append(step);
            }
            Keep(sequence);
            return sequence;
        }

        // The sequences already play: they run side by side.
        public void Spawn(params Tween[] sequences)
        {
            foreach (Tween tween in sequences)
                if (tween is DG.Tweening.Sequence sequence && !tweens.Contains(sequence))
                    Keep(sequence);
        }

        public void StopTweens(bool complete)
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Kill(complete);
            tweens.Clear();
        }

        public void StopTween(string name)
        {
            foreach (Tween tween in tweens.ToArray())
                if (Equals(tween.id, name))
                    tween.Kill();
            tweens.RemoveAll(tween => !tween.IsActive());
        }

        public Tween GetTween(string name)
        {
            return tweens.Find(tween => tween.IsActive() && Equals(tween.id, name));
        }

        public NodeComponents GetComponents()
        {
            if (components == null)
            {
                components = new NodeComponents
                {
                    meshRenderer = GetComponent<MeshRenderer>(),
                    renderer = GetComponent<Renderer>(),
                    spriteRenderer = GetComponent<SpriteRenderer>(),
                    trailRenderer = GetComponent<TrailRenderer>(),
                    camera = GetComponent<Camera>(),
                    rigidbody = GetComponent<Rigidbody>(),
                    audioSource = GetComponent<AudioSource>(),
                    particleSystem = GetComponent<ParticleSystem>(),
                };
            }
            return components;
        }

        void Keep(DG.Tweening.Sequence sequence)
        {
            tweens.RemoveAll(tween => !tween.IsActive());
            tweens.Add(sequence);
        }
    }

    public class NodeComponents
    {
        public MeshRenderer meshRenderer;
        public Renderer renderer;
        public SpriteRenderer spriteRenderer;
        public TrailRenderer trailRenderer;
        public Camera camera;
        public Rigidbody rigidbody;
        public AudioSource audioSource;
        public ParticleSystem particleSystem;
    }

    // A step that only marks its sequence: a name, or endless loops.
    class Marker : Tweener
    {
        public string name;
        public bool endless;

        internal Marker() : base(0f, null)
        {
        }
    }
}
