// Stand-in for the Unity engine: TextCore's MarkToMarkAdjustmentRecord (see README).
namespace UnityEngine.TextCore
{
    public partial struct MarkToMarkAdjustmentRecord
    {
    }
}
