// Stand-in for Behavior Designer: a BehaviorTree component that ticks a tree loaded from a data
// file (ExternalBehavior) once a frame while active and starts it over when it ends; shared
// variables by name; the task base classes, and the composites and Wait that the data files use.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class ExternalBehavior : ScriptableObject
    {
        public Task root;
    }

    [Serializable]
    public class SharedFloat
    {
        public string name;
        public float value;
        internal BehaviorTree tree;

        /// <summary>The tree variable named by name, else the value of its own.</summary>
        public float Value { get { return string.IsNullOrEmpty(name) ? value : Convert.ToSingle(tree.Variable(name)); } }
    }

    public class BehaviorTree : MonoBehaviour
    {
        ExternalBehavior external;
        Dictionary<string, object> variables;
        bool running;
        public bool StartWhenEnabled = true;

        public ExternalBehavior ExternalBehavior
        {
            get { return external; }
            set { external = value; running = false; }
        }

        public void SetVariableValue(string name, object value) { (variables = variables ?? new Dictionary<string, object>())[name] = value; }
        internal object Variable(string name) { return variables[name]; }

        public void EnableBehavior()
        {
            if (external == null) return;
            Bind(external.root);
            running = true;
        }

        void Bind(Task task)
        {
            task.transform = transform;
            task.gameObject = gameObject;
            foreach (FieldInfo f in task.GetType().GetFields())
                if (f.GetValue(task) is SharedFloat shared) shared.tree = this;
            foreach (Task child in (task as Composite)?.children ?? new List<Task>()) Bind(child);
            task.OnAwake();
        }

        void OnEnable()
        {
            if (StartWhenEnabled && !running) EnableBehavior();
        }

        void Update()
        {
            if (running) external.root.Tick();
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        protected internal Transform transform;
        protected internal GameObject gameObject;
        bool running;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        internal TaskStatus Tick()
        {
            if (!running) OnStart();
            TaskStatus status = OnUpdate();
            running = status == TaskStatus.Running;
            return status;
        }
    }

    public abstract class Action : Task { }
    public abstract class Conditional : Task { }

    public abstract class Composite : Task
    {
        public List<Task> children = new List<Task>();
        int index;

        /// <summary>Runs the children in turn until one ends with stopOn; Running pauses there.</summary>
        protected TaskStatus Run(TaskStatus stopOn)
        {
            for (; index < children.Count; index++)
            {
                TaskStatus status = children[index].Tick();
                if (status == TaskStatus.Running) return status;
                if (status == stopOn)
                {
                    index = 0;
                    return status;
                }
            }
            index = 0;
            return stopOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    /// <summary>Succeeds when every child succeeds, in order.</summary>
    public class Sequence : Composite
    {
        public override TaskStatus OnUpdate() { return Run(TaskStatus.Failure); }
    }

    /// <summary>Succeeds at the first child that succeeds.</summary>
    public class Selector : Composite
    {
        public override TaskStatus OnUpdate() { return Run(TaskStatus.Success); }
    }

    /// <summary>Waits waitTime seconds, or a random time up to it.</summary>
    public class Wait : Action
    {
        public SharedFloat waitTime;
        public bool randomWait;
        float left;

        public override void OnStart() { left = randomWait ? UnityEngine.Random.Range(0f, waitTime.Value) : waitTime.Value; }

        public override TaskStatus OnUpdate()
        {
            return (left -= Time.deltaTime) <= 0 ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
