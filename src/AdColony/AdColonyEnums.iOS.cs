#if UNITY_IOS

using System;

namespace AdColony {
    public enum AdOrientationType {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    }
    public enum AdZoneType {
        AdColonyZoneTypeInterstitial = 0,
        AdColonyZoneTypeBanner = 1,
        AdColonyZoneTypeNative = 2
    }
    public enum AdsIAPEngagementType {
        AdColonyIAPEngagementEndCard,
        AdColonyIAPEngagementOverlay
    }
    public enum AdMetadataGenderType {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
    public enum AdMetadataMaritalStatusType {
        Unknown = 0,
        Single = 1,
        Married = 2
    }
    public enum AdMetadataEducationLevelType {
        Unknown = 0,
        GradeSchool = 1,
        SomeHighSchool = 2,
        HighSchool = 3,
        SomeCollege = 4,
        AssociateDegree = 5,
        BachelorDegree = 6,
        GraduateDegree = 7
    }
}
#endif
