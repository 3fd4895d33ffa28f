// Stand-in for the SearchableEnum inspector plug-in: an empty attribute (see README).
using System;

namespace RoboRyanTron.SearchableEnum
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class SearchableEnumAttribute : Attribute
    {
    }
}
