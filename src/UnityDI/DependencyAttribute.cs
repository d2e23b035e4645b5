using System;

namespace UnityDI
{
    /// <summary>
    /// Marks a property for Container.BuildUp. The name selects a registration made with that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
