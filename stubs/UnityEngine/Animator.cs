// Stand-in for Unity's Animator and legacy Animation (no engine, no controller asset): parameters and
// the current state only; written from the callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return !string.IsNullOrEmpty(state) && state == name;
        }
    }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;

        // Kept in one object that knows its owner, so a copy made by Instantiate starts afresh
        // (parameters unset, no state) instead of sharing the original's.
        private sealed class Data
        {
            public Animator owner;
            public Dictionary<int, float> values = new Dictionary<int, float>();
            public string state = "", pending;
        }

        private Data data;

        private Data D
        {
            get
            {
                if (data == null || !ReferenceEquals(data.owner, this))
                {
                    data = new Data { owner = this };
                }
                return data;
            }
        }

        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => D.values[id] = value ? 1f : 0f;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => D.values[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => D.values[id] = value;
        // No transitions consume a trigger here, so it stays set (GetBool reads it).
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => D.values[id] = 1f;

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0f;
        }

        public float GetFloat(string name)
        {
            float v;
            D.values.TryGetValue(StringToHash(name), out v);
            return v;
        }

        public void Play(string stateName)
        {
            D.pending = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            D.pending = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = D.state };
        }

        internal override void EngineUpdate()
        {
            if (enabled && D.pending != null)
            {
                data.state = data.pending;
                data.pending = null;
            }
        }
    }

    public class Animation : Behaviour
    {
        // Nothing is animated here.
        public void Play(string animation)
        {
        }
    }
}
