/*
 * ScriptableObject holding a public Value and a multiline note; SetValue takes either a raw value
 * or another variable's current Value.
 */
using UnityEngine;

namespace RaldeFen.Variables
{
    public abstract class Variable<T> : ScriptableObject
    {
        [Multiline]
        public string DeveloperDescription = "";

        public T Value;

        public void SetValue(T value) => Value = value;

        public void SetValue(Variable<T> value) => Value = value.Value;
    }
}
