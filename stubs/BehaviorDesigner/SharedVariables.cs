// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): a value holder per type, made from the value.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable<T>
    {
        T value;
        // Host side: a variable the tree maps to a property (as its inspector does) reads it through this.
        public System.Func<T> Mapping;
        public T Value { get => Mapping != null ? Mapping() : value; set => this.value = value; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
    }

    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
    }

    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) { return new SharedString { Value = value }; }
    }

    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value) { return new SharedTransform { Value = value }; }
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; }
    }
}
