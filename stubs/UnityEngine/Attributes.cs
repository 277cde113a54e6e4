// A plain stand-in for the Unity engine: the attributes and options that the project's files use.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class ExecuteInEditMode : Attribute {}

    public class HideInInspector : Attribute {}

    public class SerializeField : Attribute {}

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub; Unity's RangeAttribute keeps them as its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string name)
        {
        }
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver
    }
}
