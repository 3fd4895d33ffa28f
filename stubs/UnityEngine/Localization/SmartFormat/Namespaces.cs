// Stand-in for the Unity engine: localization package, namespaces of its smart strings that callers import (see README).
namespace UnityEngine.Localization.SmartFormat.Core.Extensions
{
    public partial interface ISelectorInfo
    {
    }
}

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public partial interface IVariable
    {
        object GetSourceValue(UnityEngine.Localization.SmartFormat.Core.Extensions.ISelectorInfo selector);
    }
}
