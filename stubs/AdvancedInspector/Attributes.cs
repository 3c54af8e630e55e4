// Stand-in for AdvancedInspector's inspector attributes (editor extension not shipped): they only decorate the inspector, so they hold their arguments and do nothing.
using System;

namespace AdvancedInspector
{
    public enum RestrictDisplay
    {
        List,
        Toolbox
    }

    public enum HelpType
    {
        Info
    }

    public class AdvancedInspectorAttribute : Attribute
    {
        public AdvancedInspectorAttribute(bool order = true, bool indices = true)
        {
            this.order = order;
            this.indices = indices;
        }

        public bool order { get; private set; }
        public bool indices { get; private set; }

        // Asks the inspector to redraw; there is no inspector here, so nothing happens.
        public static void Refresh(bool all)
        {
        }
    }

    public class InspectAttribute : Attribute
    {
        public InspectAttribute() { }

        public InspectAttribute(int priority)
        {
            Priority = priority;
        }

        public InspectAttribute(string condition, bool inverted = false, int priority = 0)
        {
            Condition = condition;
            Inverted = inverted;
            Priority = priority;
        }

        public string Condition { get; private set; }
        public bool Inverted { get; private set; }
        public int Priority { get; set; }
    }

    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name, int priority = 0, float r = 1f, float g = 1f, float b = 1f)
            : this(name, string.Empty, priority, r, g, b)
        {
        }

        public GroupAttribute(string name, string description, int priority, float r, float g, float b)
        {
            Name = name;
            Description = description;
            Priority = priority;
            R = r;
            G = g;
            B = b;
            Expandable = true;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public float R { get; private set; }
        public float G { get; private set; }
        public float B { get; private set; }
        public int Priority { get; set; }
        public bool Expandable { get; set; }
    }

    public class ExpandableAttribute : Attribute
    {
        public ExpandableAttribute() : this(true, false) { }

        public ExpandableAttribute(bool expandable, bool expanded = false)
        {
            Expandable = expandable;
            Expanded = expanded;
        }

        public bool Expandable { get; set; }
        public bool Expanded { get; set; }
    }

    public class RangeValueAttribute : Attribute
    {
        public RangeValueAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Min { get; private set; }
        public float Max { get; private set; }
    }

    public class RestrictAttribute : Attribute
    {
        public RestrictAttribute(string methodName, RestrictDisplay display = RestrictDisplay.List)
        {
            MethodName = methodName;
            Display = display;
        }

        public string MethodName { get; private set; }
        public RestrictDisplay Display { get; private set; }
    }

    public class DescriptorAttribute : Attribute
    {
        public DescriptorAttribute(string name, string description = "")
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
    }

    public class BackgroundAttribute : Attribute
    {
        public BackgroundAttribute(float r, float g, float b)
        {
            R = r;
            G = g;
            B = b;
        }

        public float R { get; private set; }
        public float G { get; private set; }
        public float B { get; private set; }
    }

    public class CollectionAttribute : Attribute
    {
        public CollectionAttribute()
        {
            Sortable = true;
        }

        public CollectionAttribute(Type enumType) : this()
        {
            EnumType = enumType;
        }

        public Type EnumType { get; set; }
        public bool ExpandElements { get; set; }
        public bool Sortable { get; set; }
    }

    public class ConstructorAttribute : Attribute
    {
        public ConstructorAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }

    public class DontAllowSceneObjectAttribute : Attribute
    {
    }

    public class SpacingAttribute : Attribute
    {
        public SpacingAttribute(int before, int after = 0)
        {
            Before = before;
            After = after;
        }

        public int Before { get; private set; }
        public int After { get; private set; }
    }

    public class ReadOnlyAttribute : Attribute
    {
        public ReadOnlyAttribute() { }

        public ReadOnlyAttribute(string condition)
        {
            Condition = condition;
        }

        public string Condition { get; private set; }
    }

    public class HelpAttribute : Attribute
    {
        public HelpAttribute(HelpType type, string message)
        {
            Type = type;
            Message = message;
        }

        public HelpType Type { get; private set; }
        public string Message { get; private set; }
    }

    public class DisplayAsParentAttribute : Attribute
    {
        public DisplayAsParentAttribute(bool displayAsParent = true)
        {
            DisplayAsParent = displayAsParent;
        }

        public bool DisplayAsParent { get; private set; }
    }
}
