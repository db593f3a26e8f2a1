// Stand-in for Unity's Animator: int parameters and a current state, "Idle" at rest. The host
// gives each trigger the state it enters and how long that state lasts before "Idle" comes back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> integers;
        Dictionary<string, KeyValuePair<string, float>> triggers;
        string state = "Idle";
        float stateLeft;

        public void AddTrigger(string trigger, string enters, float seconds)
        {
            (triggers = triggers ?? new Dictionary<string, KeyValuePair<string, float>>())[trigger] = new KeyValuePair<string, float>(enters, seconds);
        }

        public void SetInteger(string parameter, int value) { (integers = integers ?? new Dictionary<string, int>())[parameter] = value; }

        public void SetTrigger(string trigger)
        {
            if (triggers != null && triggers.TryGetValue(trigger, out KeyValuePair<string, float> entry))
            {
                state = entry.Key;
                stateLeft = entry.Value;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

        void Update()
        {
            if (stateLeft > 0 && (stateLeft -= Time.deltaTime) <= 0) state = "Idle";
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }
}
