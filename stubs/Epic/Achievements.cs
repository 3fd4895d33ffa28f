// Stand-in for Epic Online Services' Achievements interface: the service cannot be reached, so queries and
// unlocks answer NoConnection through their callbacks and nothing is unlocked (see README).
namespace Epic.OnlineServices.Achievements
{
    public partial struct QueryDefinitionsOptions
    {
        public ProductUserId LocalUserId { get; set; }
    }

    public partial struct OnQueryDefinitionsCompleteCallbackInfo
    {
        public Result ResultCode { get; set; }
    }

    public delegate void OnQueryDefinitionsCompleteCallback(ref OnQueryDefinitionsCompleteCallbackInfo data);

    public partial struct GetAchievementDefinitionCountOptions
    {
    }

    public partial struct CopyAchievementDefinitionByIndexOptions
    {
        public uint AchievementIndex { get; set; }
    }

    public partial struct Definition
    {
        public Utf8String AchievementId { get; set; }
        public Utf8String DisplayName { get; set; }
    }

    public partial struct UnlockAchievementsOptions
    {
        public ProductUserId UserId { get; set; }
        public Utf8String[] AchievementIds { get; set; }
    }

    public partial struct OnUnlockAchievementsCompleteCallbackInfo
    {
        public Result ResultCode { get; set; }
    }

    public delegate void OnUnlockAchievementsCompleteCallback(ref OnUnlockAchievementsCompleteCallbackInfo data);

    public partial class AchievementsInterface
    {
        public void QueryDefinitions(ref QueryDefinitionsOptions options, object clientData, OnQueryDefinitionsCompleteCallback completionDelegate)
        {
            OnQueryDefinitionsCompleteCallbackInfo info = new OnQueryDefinitionsCompleteCallbackInfo { ResultCode = Result.NoConnection };
            if (completionDelegate != null)
            {
                // The callback runs at once, inside this call. The EOS SDK queries the service and
                // calls back later, from the platform's Tick.
                completionDelegate(ref info);
            }
        }

        public uint GetAchievementDefinitionCount(ref GetAchievementDefinitionCountOptions options)
        {
            // Always 0 in this stub; the SDK returns the number of definitions cached by an
            // earlier query.
            return 0;
        }

        public Result CopyAchievementDefinitionByIndex(ref CopyAchievementDefinitionByIndexOptions options, ref Definition? outDefinition)
        {
            outDefinition = null;
            return Result.NotFound;
        }

        public void UnlockAchievements(ref UnlockAchievementsOptions options, object clientData, OnUnlockAchievementsCompleteCallback completionDelegate)
        {
            OnUnlockAchievementsCompleteCallbackInfo info = new OnUnlockAchievementsCompleteCallbackInfo { ResultCode = Result.NoConnection };
            if (completionDelegate != null)
            {
                completionDelegate(ref info);
            }
        }
    }
}
