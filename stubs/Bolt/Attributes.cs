// Stand-in for Bolt's unit and port attributes (Bolt visual scripting not shipped): titles, category and order shown in the graph editor.
using System;

namespace Bolt
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class UnitCategoryAttribute : Attribute
    {
        public UnitCategoryAttribute(string fullName)
        {
            this.fullName = fullName;
        }

        public string fullName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class UnitOrderAttribute : Attribute
    {
        public UnitOrderAttribute(int order)
        {
            this.order = order;
        }

        public int order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UnitTitleAttribute : Attribute
    {
        public UnitTitleAttribute(string title)
        {
            this.title = title;
        }

        public string title { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UnitShortTitleAttribute : Attribute
    {
        public UnitShortTitleAttribute(string title)
        {
            this.title = title;
        }

        public string title { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UnitSubtitleAttribute : Attribute
    {
        public UnitSubtitleAttribute(string subtitle)
        {
            this.subtitle = subtitle;
        }

        public string subtitle { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class UnitSurtitleAttribute : Attribute
    {
        public UnitSurtitleAttribute(string surtitle)
        {
            this.surtitle = surtitle;
        }

        public string surtitle { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PortLabelAttribute : Attribute
    {
        public PortLabelAttribute(string label)
        {
            this.label = label;
        }

        public string label { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PortLabelHiddenAttribute : Attribute
    {
    }
}

namespace Ludiq
{
    // Marks a member that the graph serializer skips (ports are rebuilt by Definition instead).
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DoNotSerializeAttribute : Attribute
    {
    }
}
