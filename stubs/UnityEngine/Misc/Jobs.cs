// Stand-in for the Unity engine: the job system; only the namespace is used, by `using Unity.Jobs;` (see README).
namespace Unity.Jobs
{
    public partial struct JobHandle { }
}
