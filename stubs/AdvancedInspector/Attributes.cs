// Stand-in for the AdvancedInspector editor extension: the inspector-layout attributes the game puts on its members (editor metadata only).
using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class AdvancedInspectorAttribute : Attribute
    {
        public AdvancedInspectorAttribute() { }
        public bool InspectDefaultItems { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class InspectAttribute : Attribute
    {
        public InspectAttribute() { }
        public InspectAttribute(int priority) { Priority = priority; }
        public int Priority { get; set; }
        public string MethodName { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name) { Name = name; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public bool Expandable { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ReadOnlyAttribute : Attribute
    {
        public ReadOnlyAttribute() { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ExpandableAttribute : Attribute
    {
        public ExpandableAttribute() : this(true) { }
        public ExpandableAttribute(bool expandable) { Expandable = expandable; }
        public bool Expandable { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class RestrictAttribute : Attribute
    {
        public RestrictAttribute(string methodName) { MethodName = methodName; }
        public string MethodName { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ConstructorAttribute : Attribute
    {
        public ConstructorAttribute(string methodName) { MethodName = methodName; }
        public string MethodName { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class DescriptorAttribute : Attribute
    {
        public DescriptorAttribute() { }
        public string Name { get; set; }
    }

    public delegate void GenericEventHandler();

    public interface IDataChanged
    {
    }
}
