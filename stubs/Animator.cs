// Stand-in for Unity's UnityEngine.Animator: records the parameters and speed the game sets;
// no animation playback. The host can attach to a trigger what the clip's event would send.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly List<(string Trigger, string MethodName, float Delay)> _triggerEvents =
            new List<(string Trigger, string MethodName, float Delay)>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        // A trigger reads as a set bool: no transition consumes it here.
        public bool GetBool(string name)
        {
            return _parameters.TryGetValue(name, out var value) && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return _parameters.TryGetValue(name, out var value) ? (int)value : 0;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            foreach (var e in _triggerEvents)
            {
                if (e.Trigger == name)
                {
                    Host.Schedule(this, e.Delay, () => gameObject.SendMessage(e.MethodName));
                }
            }
        }

        // Stand-in only, for the host: when the trigger is set, the clip it starts sends
        // methodName to this object after delay seconds of scaled time.
        public void AddTriggerEvent(string trigger, string methodName, float delay)
        {
            _triggerEvents.Add((trigger, methodName, delay));
        }
    }
}
