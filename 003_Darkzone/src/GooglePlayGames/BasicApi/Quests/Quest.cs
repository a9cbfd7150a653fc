namespace GooglePlayGames.BasicApi.Quests
{
    using System;
    
    /// <summary>
    /// Represents a quest in Google Play Games.
    /// </summary>
    public interface IQuest
    {
        /// <summary>
        /// Gets the Id of this quest.
        /// </summary>
        /// <returns>The Id.</returns>
        string Id { get; }

        /// <summary>
        /// Gets the name of this quest.
        /// </summary>
        /// <returns>The name.</returns>
        string Name { get; }

        /// <summary>
        /// Gets the description of this quest.
        /// </summary>
        /// <returns>The description.</returns>
        string Description { get; }

        /// <summary>
        /// Gets the banner image URL for this quest.
        /// </summary>
        /// <returns>The banner image URL.</returns>
        string BannerUrl { get; }

        /// <summary>
        /// Gets the icon image URL for this quest.
        /// </summary>
        /// <returns>The icon image URL.</returns>
        string IconUrl { get; }

        /// <summary>
        /// Gets the start time for the event.
        /// <returns>The start time.</returns>
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// Gets the end time for the event.
        /// <returns>The end time.</returns>
        /// </summary>
        DateTime ExpirationTime { get; }

        /// <summary>
        /// Gets the quest acceptance time, if this quest is Accepted, Completed, or
        /// CompletedNotClaimed. Otherwise, this returns null.
        /// <returns>The accepted time, or null if this quest is not in Accepted,
        /// Completed, or CompletedNotClaimed state.</returns>
        /// </summary>
        DateTime? AcceptedTime { get; }

        /// <summary>
        /// Gets the milestone of this quest.
        /// </summary>
        /// <returns>the milestone.</returns>
        IQuestMilestone Milestone { get; }

        /// <summary>
        /// Gets the state of this quest.
        /// </summary>
        /// <returns>The quest state.</returns>
        QuestState State { get; }
    }

    /// <summary>
    /// milestone of a quest.
    /// 
    /// A quest will always have only one milestone at any time.
    /// </summary>
    public interface IQuestMilestone
    {
        /// <summary>
        /// Gets the ID of the milestone.
        /// </summary>
        /// <returns>The ID.</returns>
        string Id { get; }

        /// <summary>
        /// Gets the event ID of the quest.
        /// </summary>
        /// <returns>The event id.</returns>
        string EventId { get; }

        /// <summary>
        /// Gets the quest ID of the event.
        /// </summary>
        /// <returns>The quest id.</returns>
        string QuestId { get; }

        /// <summary>
        /// Gets how many times the event of this quest is fulfilled in the users current state.
        /// </summary>
        /// <returns>The current count.</returns>
        ulong CurrentCount { get; }

        /// <summary>
        /// Gets how many times the event of this quest must be fulfilled for this quest to be
        /// complete.
        /// </summary>
        /// <returns>The target count.</returns>
        ulong TargetCount { get; }

        /// <summary>
        /// Gets completion reward data associated with this quest.
        /// </summary>
        /// <returns>The completion reward data.</returns>
        byte[] CompletionRewardData { get; }

        /// <summary>
        /// Gets the state of this quest.
        /// </summary>
        /// <returns>The quest milestone state.</returns>
        MilestoneState State { get; }
    }

    /// <summary>
    /// Represents the return status for LoadQuests function.
    /// </summary>
    public enum QuestUiResult
    {
        /// <summary>User requests QUEST ACCEPTANCE. All fields are valid.</summary>
        UserRequestsQuestAcceptance,

        /// <summary>
        /// User requests MILESTONE CLAIMING. All fields are valid and a new milestone is also
        /// include. In order to complete claiming for the previous milestone, your game must
        /// call ClaimMilestone again with the new milestone.
        /// </summary>
        UserRequestsMilestoneClaiming,

        // Verification error when retrieving quest, event ID or milestone ID.
        BadInput,

        /// <summary>Fatal internal error occurred on retrieval.</summary>
        InternalError,

        /// <summary>User canceled retrieval.</summary>
        UserCanceled,

        /// <summary>User is not authorized to see quest.</summary>
        NotAuthorized,

        /// <summary>Game version is out of date.</summary>
        VersionUpdateRequired,

        /// <summary>Timeout on retrieving quest.</summary>
        Timeout,

        /// <summary>UI is busy. Maybe a quest UI request is still in progress.</summary>
        UiBusy
    }

    /// <summary>
    /// The state of a Quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// The quest is upcoming and therefore cannot yet be accepted.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// The quest is already released and can be accepted if the user so desires.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The quest has been accepted, but all milestones are not yet completed.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// The quest is completed, i.e. all milestones are fulfilled.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The quest is expired because it passed its expiration time and therefore can no
        /// longer be accepted or completed.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// The quest failed because the user passed the failingCount contained in the question.
        /// </summary>
        Failed = 6
    }

    /// <summary>
    /// A bit-mask of possible quest states. Used in FetchList.
    /// </summary>
    [Flags]
    public enum QuestFetchFlags
    {
        /// <summary>
        /// Quests which have not yet started.
        /// </summary>
        Upcoming = 0x01,
        
        /// <summary>
        /// Quests which are open and may be accepted.
        /// </summary>
        Open = 0x02,
        
        /// <summary>
        /// Quests which have been accepted.
        /// </summary>
        Accepted = 0x04,
        
        /// <summary>
        /// Quests which are completed.
        /// </summary>
        Completed = 0x08,
        
        /// <summary>
        /// Quests which are completed, but for which a milestone was not yet awarded.
        /// </summary>
        CompletedNotClaimed = 0x10,
        
        /// <summary>
        /// Quests which have expired.
        /// </summary>
        Expired = 0x20,
        
        /// <summary>
        /// Quests which are expiring within the next 30 days.
        /// </summary>
        EndingSoon = 0x40,
        
        /// <summary>
        /// Quests which failed.
        /// </summary>
        Failed = 0x80,
        
        /// <summary>
        /// All Quests.
        /// </summary>
        All = -1
    }

    /// <summary>
    /// Return statuses for Quests.Accept().
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>No error occurred.</summary>
        Success,

        /// <summary>Accept failed due to invalid quest ID.</summary>
        BadInput,

        /// <summary>Accepted with fatal internal error.</summary>
        InternalError,

        /// <summary>User is not authorized to accept quest.</summary>
        NotAuthorized,

        /// <summary>Accept timed out.</summary>
        Timeout,

        /// <summary>The quest is no longer available.</summary>
        QuestNoLongerAvailable,

        /// <summary>The quest is not yet available for acceptance.</summary>
        QuestNotStarted
    }

    /// <summary>
    /// Return statuses for Quests.ClaimMilestone().
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>No error occured. Reward protobuf will be set in claim.</summary>
        Success,

        /// <summary>Claim milestone failed due to invalid quest ID.</summary>
        BadInput,

        /// <summary>Claimed with fatal internal error.</summary>
        InternalError,

        /// <summary>User is not authorized to claim milestone.</summary>
        NotAuthorized,

        /// <summary>Accept timed out.</summary>
        Timeout,

        /// <summary>The milestone was already claimed.</summary>
        MilestoneAlreadyClaimed,

        /// <summary>The milestone has been completed, but not awarded.</summary>
        MilestoneClaimFailed
    }

    /// <summary>
    /// Return statuses for quest milestones.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>The quest is not started yet or is still in upcoming state.</summary>
        NotStarted = 1,

        /// <summary>The quest milestone has been achieved this time.</summary>
        NotCompleted = 2,

        /// <summary>Quest has completed but not yet claimed.</summary>
        CompletedNotClaimed = 3,

        /// <summary>Quest completion has been claimed and reward received.</summary>
        Claimed = 4
    }
}
