// Stand-in for the Unity engine (UnityEngine): Animator and AnimationEvent.
// No clips are played: a state is a length on the simulated clock plus its clip events, which the
// scene sets with SetState (host side). At an event's time after Play the function is sent to the
// object's components with SendMessage, as an animation event is. An unknown state ends at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class State
        {
            public string name;
            public float length;
            public List<AnimationEvent> events = new List<AnimationEvent>();
        }

        class Playing
        {
            public State state;
            public float time;
            public bool done;
        }

        [SerializeField] List<State> states = new List<State>();
        readonly Dictionary<int, Playing> layers = new Dictionary<int, Playing>();

        /// <summary>Host: gives a state its length and clip events.</summary>
        public void SetState(string state, float length, params AnimationEvent[] events)
        {
            states.RemoveAll(s => s.name == state);
            states.Add(new State { name = state, length = length, events = new List<AnimationEvent>(events) });
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            var state = states.Find(s => s.name == stateName) ?? new State { name = stateName };
            layers[Mathf.Max(layer, 0)] = new Playing { state = state, time = normalizedTime * state.length };
        }

        void Update()
        {
            foreach (var layer in new List<int>(layers.Keys))
            {
                var p = layers[layer];
                if (p.done) continue;
                float from = p.time, to = p.time + Time.deltaTime;
                p.done = to >= p.state.length;
                p.time = p.done ? p.state.length : to;
                foreach (var e in p.state.events.ToArray())
                {
                    if (e.time >= from && (e.time < to || p.done))
                        gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                    if (layers[layer] != p) break;
                }
            }
        }
    }
}
