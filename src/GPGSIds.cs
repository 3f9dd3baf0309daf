/// <summary>
/// Holds the achievement identifiers as string constants, one per achievement, so code can refer to
/// achievements by name instead of repeating literal identifier strings. Because they are const,
/// each value is copied into every compiled caller, so a changed value only takes effect after the
/// code that uses it is rebuilt. The class is static with no state or behaviour; adding an
/// achievement means adding another public const string here.
/// </summary>
public static class GPGSIds
{
    public const string achievement_senior_resignation = "ACHIEVEMENT_ID_SENIOR_RESIGNATION";
    public const string achievement_voluntary_resignation = "ACHIEVEMENT_ID_VOLUNTARY_RESIGNATION";
    public const string achievement_outcast = "ACHIEVEMENT_ID_OUTCAST";
    public const string achievement_this_is_the_social_life = "ACHIEVEMENT_ID_THIS_IS_THE_SOCIAL_LIFE";
    /// <summary>
    /// The constant's name is longer than its value's suffix; callers use the name, and only the
    /// value decides which achievement is meant.
    /// </summary>
    public const string achievement_the_commute_to_work_is_half_an_hour_fasthalf_an_hour_late_for_work = "ACHIEVEMENT_ID_THE_COMMUTE_TO_WORK";
    public const string achievement_quick_dismissal = "ACHIEVEMENT_ID_QUICK_DISMISSAL";
    public const string achievement_empty_end = "ACHIEVEMENT_ID_EMPTY_END";
    public const string achievement_its_not_me = "ACHIEVEMENT_ID_ITS_NOT_ME";
    public const string achievement_neglect_of_duty = "ACHIEVEMENT_ID_NEGLECT_OF_DUTY";
    public const string achievement_reemployment_war = "ACHIEVEMENT_ID_REEMPLOYMENT_WAR";
    public const string achievement_write_false_information = "ACHIEVEMENT_ID_WRITE_FALSE_INFORMATION";
    public const string achievement_did_i_do_wrong = "ACHIEVEMENT_ID_DID_I_DO_WRONG";
    public const string achievement_thank_you_for_downloading = "ACHIEVEMENT_ID_THANK_YOU_FOR_DOWNLOADING";
    public const string achievement_i_dont_remember_last_night = "ACHIEVEMENT_ID_I_DONT_REMEMBER_LAST_NIGHT";
    public const string achievement_great_mistake = "ACHIEVEMENT_ID_GREAT_MISTAKE";
    public const string achievement_idea_thief = "ACHIEVEMENT_ID_IDEA_THIEF";
    /// <summary>
    /// The two monitoring constants differ only in their numeric suffix, so each caller must pick
    /// the right one explicitly.
    /// </summary>
    public const string achievement_monitoring01 = "ACHIEVEMENT_ID_MONITORING01";
    public const string achievement_monitoring02 = "ACHIEVEMENT_ID_MONITORING02";
    public const string achievement_thank_you_for_playing = "ACHIEVEMENT_ID_THANK_YOU_FOR_PLAYING";
    public const string achievement_silent_intern = "ACHIEVEMENT_ID_SILENT_INTERN";
    public const string achievement_there_is_no_such_thing_as_privacy = "ACHIEVEMENT_ID_THERE_IS_NO_SUCH_THING_AS_PRIVACY";
    public const string achievement_what_is_a_sense = "ACHIEVEMENT_ID_WHAT_IS_A_SENSE";
    public const string achievement_broken_heart = "ACHIEVEMENT_ID_BROKEN_HEART";
    public const string achievement_my_bosss_fault_is_also_mine = "ACHIEVEMENT_ID_MY_BOSSS_FAULT_IS_ALSO_MINE";
}
