using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Lets a save file name only the game's own types and the plain system types they hold (numbers, text,
    /// arrays and lists), so a replaced or shared file cannot make the formatter build any other type.
    /// </summary>
    public class SaveFileBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsSaveType(type))
            {
                throw new SerializationException("A save file can not hold " + typeName);
            }

            return type;
        }

        private static bool IsSaveType(Type type)
        {
            if (type.IsArray)
            {
                return IsSaveType(type.GetElementType());
            }

            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSaveType(type.GetGenericArguments()[0]);
            }

            return type.Assembly == typeof(SaveFileBinder).Assembly || type.IsPrimitive || type == typeof(string);
        }
    }
}
