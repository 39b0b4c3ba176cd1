/*
 * Window identifiers used by the window factory, window service and prefab lookup.
 */
namespace Code.Gameplay.Windows
{
    public enum WindowId
    {
        /// <summary>
        /// Members take implicit values from zero in declaration order, so inserting one in the
        /// middle renumbers every member after it. This matters wherever ids are stored as
        /// integers.
        /// </summary>
        TestingFeatureWindow,
        TestStatesUI,
        HeroDetails,
        EndGame,
        OfferСhestСourage,
        MessageInfo,
        GameWinResult,
        GameLoseResult,
        RoundLose,
        RoundWin,
        RoundScoringSummon,
        GameWinReward,
        GameLoseReward,
        ConfirmExitGame,
        OpenedChestWindow,
        Settings,
        Languages,
        Profile,
        NicknameChange,
        AvatarChange,
        LoadingWindow,
        NoConnectionWindow,
        Welcome,
        Policy,
        TermsOfUse,
        HintNotEnoughToken,
        HintNoFreeCells,
        HintWaitingEnemy,
        EnemyReactionMiniGame,
        Message,
    }
}
